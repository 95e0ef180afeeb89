/*
 * Reads and writes rows of the PropertyDefault table, keyed on the filter name together with the
 * property name. Save first looks the pair up through GetByKeys and then runs either an INSERT or
 * an UPDATE on the same DbContext. DeleteAll empties the table and then resets the cached list in
 * PropertyDef. Every database error is rethrown as an ApplicationException that keeps the original
 * message and the original exception as its inner exception.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Data.Common;

    /// <summary>
    /// Data access for the PropertyDefault table: the stored default value of one filter and
    /// property pair, keyed on both names.
    /// </summary>
    public static class PropertyDefault
    {
        /// <summary>
        /// Takes the caller's context so that Save can run its existing-row check and its write on
        /// one context.
        /// </summary>
        internal static DTO.PropertyDefault GetByKeys(string filterDefName, string propertyDefName, DbContext dbContext)
        {
            using (DbCommand command = dbContext.CreateDbCommand("SELECT [FilterDefName], [PropertyDefName], [DefaultValue] FROM [PropertyDefault] WHERE [FilterDefName] = @par1 AND [PropertyDefName] = @par2"))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, filterDefName));
                command.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, propertyDefName));
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        // No matching row gives null. Save relies on that null to choose INSERT.
                        if (!reader.Read())
                            return null;
                        return new DTO.PropertyDefault
                        {
                            FilterDefName = dbContext.GetString(reader["FilterDefName"]),
                            PropertyDefName = dbContext.GetString(reader["PropertyDefName"]),
                            DefaultValue = dbContext.GetMemo(reader["DefaultValue"])
                        };
                    }
                }
                catch (Exception error)
                {
                    // Wrapping keeps the message text and still reaches the provider error through
                    // InnerException.
                    throw new ApplicationException(error.Message, error);
                }
            }
        }

        public static void Save(DTO.PropertyDefault propertyDefault)
        {
            // This public overload opens its own context and disposes it after the single save.
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                Save(propertyDefault, dbContext);
            }
        }

        /// <summary>
        /// Updates the row of the pair, or inserts it when there is none.
        /// </summary>
        internal static void Save(DTO.PropertyDefault propertyDefault, DbContext dbContext)
        {
            // Example: for a pair with no row, GetByKeys returns null and the INSERT runs. Once
            // that row exists, the UPDATE runs and changes only DefaultValue. The lookup and the
            // write are two separate commands.
            var sql = GetByKeys(propertyDefault.FilterDefName, propertyDefault.PropertyDefName, dbContext) == null
                ? "INSERT INTO [PropertyDefault] ([DefaultValue], [FilterDefName], [PropertyDefName]) VALUES (@par1, @par2, @par3)"
                : "UPDATE [PropertyDefault] SET [DefaultValue] = @par1 WHERE [FilterDefName] = @par2 AND [PropertyDefName] = @par3";
            using (DbCommand command = dbContext.CreateDbCommand(sql))
            {
                // The INSERT column list puts DefaultValue first, then the filter name, then the
                // property name. That is the same order as the UPDATE uses, so one set of par1 to
                // par3 serves both SQL texts. The third argument is true only for DefaultValue.
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, true, propertyDefault.DefaultValue));
                command.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, propertyDefault.FilterDefName));
                command.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, propertyDefault.PropertyDefName));
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    throw new ApplicationException(error.Message, error);
                }
            }
        }

        /// <summary>
        /// Removes every stored default; the catalogue in PropertyDef seeds them again on its next load.
        /// </summary>
        public static void DeleteAll()
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            using (DbCommand command = dbContext.CreateDbCommand("DELETE FROM [PropertyDefault]"))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    throw new ApplicationException(error.Message, error);
                }
            }
            // This call runs after the context is disposed, and only when the DELETE succeeded,
            // because an exception leaves the method before it.
            PropertyDef.ResetList();
        }
    }
}
