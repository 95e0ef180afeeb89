/*
 * Reads and writes TwitterAccount rows and maps each row to a DTO.TwitterAccount. The select
 * queries share the SelectSql prefix and the private Read, which turns each row into a DTO. The
 * internal GetById takes an existing context so that Save can test for an existing row on the same
 * context it then writes with. GetFirstUsageInfoByTwitterAccount reports the job and
 * transformation of a source linked to the account. Every database error is rethrown as an
 * ApplicationException around the original.
 */
namespace DAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    /// <summary>
    /// Data access for the TwitterAccount table, in the shape of FacebookAccount. Each public method
    /// opens and disposes its own DbContext.
    /// </summary>
    public static class TwitterAccount
    {
        /// <summary>
        /// The trailing space is needed because WHERE and ORDER BY are appended directly. Without
        /// it the SQL would read "[TwitterAccount]WHERE".
        /// </summary>
        private const string SelectSql = "SELECT [ID], [AccountName], [AccessToken], [AccessTokenSecret] FROM [TwitterAccount] ";

        public static DTO.TwitterAccount GetById(int id)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetById(id, dbContext);
            }
        }

        internal static DTO.TwitterAccount GetById(int id, DbContext dbContext)
        {
            using (DbCommand command = dbContext.CreateDbCommand(SelectSql + "WHERE [ID] = @par1"))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, id));
                // A missing Id gives null, and if several rows matched, only the first is
                // returned.
                var list = Read(command, dbContext);
                return list.Count > 0 ? list[0] : null;
            }
        }

        /// <summary>
        /// Each call opens a context, reads every account sorted by name, and returns an empty list
        /// when the table is empty.
        /// </summary>
        public static List<DTO.TwitterAccount> GetAllOrderByAccountName()
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            using (DbCommand command = dbContext.CreateDbCommand(SelectSql + "ORDER BY [AccountName]"))
            {
                return Read(command, dbContext);
            }
        }

        /// <summary>
        /// Inserts when the Id is not set or has no row, else updates the row of the Id.
        /// </summary>
        public static void Save(DTO.TwitterAccount twitterAccount)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                // Example: Id 0 inserts a row. Id 7 with an existing row updates it. Id 7 without
                // a row inserts one, and the new identity replaces 7 on the object.
                var insert = twitterAccount.Id <= 0 || GetById(twitterAccount.Id, dbContext) == null;
                var sql = insert
                    ? "INSERT INTO [TwitterAccount] ([AccountName], [AccessToken], [AccessTokenSecret]) VALUES (@par1, @par2, @par3)"
                    : "UPDATE [TwitterAccount] SET [AccountName] = @par1, [AccessToken] = @par2, [AccessTokenSecret] = @par3 WHERE [ID] = @par4";
                using (DbCommand command = dbContext.CreateDbCommand(sql))
                {
                    command.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, twitterAccount.AccountName));
                    command.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, true, twitterAccount.AccessToken));
                    command.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, true, twitterAccount.AccessTokenSecret));
                    // par4 is added only for the UPDATE, because the INSERT has just three
                    // placeholders.
                    if (!insert)
                        command.Parameters.Add(dbContext.CreateParameter("par4", DbType.Int32, false, twitterAccount.Id));
                    try
                    {
                        command.ExecuteNonQuery();
                        // The identity is read on the same context right after the insert and
                        // written back into the caller's object, so the caller sees the new key.
                        if (insert)
                            twitterAccount.Id = dbContext.GetIdentity();
                    }
                    catch (Exception error)
                    {
                        throw new ApplicationException(error.Message, error);
                    }
                }
            }
        }

        /// <summary>
        /// Only the Id is used, and the other fields are ignored. An Id with no row affects nothing
        /// and raises no error.
        /// </summary>
        public static void Delete(DTO.TwitterAccount twitterAccount)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            using (DbCommand command = dbContext.CreateDbCommand("DELETE FROM [TwitterAccount] WHERE [ID] = @par1"))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, twitterAccount.Id));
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
        /// "Job: x, Transformation: y" for the first source that uses the account; empty when none does.
        /// </summary>
        public static string GetFirstUsageInfoByTwitterAccount(DTO.TwitterAccount twitterAccount)
        {
            // The query goes from Source through Transformation to Job, matched on the account's
            // Id. There is no ORDER BY, so "first" means whichever row the database returns first.
            using (var dbContext = DataBaseSupport.CreateDbContext())
            using (DbCommand command = dbContext.CreateDbCommand(
                "SELECT [Job].[JobName], [Transformation].[TransformationName] FROM [Job] " +
                "INNER JOIN ([Transformation] INNER JOIN [Source] ON [Source].[TransformationID] = [Transformation].[ID]) ON [Job].[ID] = [Transformation].[JobID] " +
                "WHERE [Source].[TwitterAccountID] = @par1"))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, twitterAccount.Id));
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first row is read, and the reader is then closed by its using
                        // block.
                        if (reader.Read())
                            return "Job: " + dbContext.GetString(reader["JobName"]) + ", Transformation: " + dbContext.GetString(reader["TransformationName"]);
                    }
                }
                catch (Exception error)
                {
                    throw new ApplicationException(error.Message, error);
                }
            }
            // Reached when no source refers to the account, and the empty string means the account
            // is unused.
            return string.Empty;
        }

        /// <summary>
        /// Shared mapper for every select. No rows give an empty list, and reading or mapping
        /// errors are wrapped like the rest.
        /// </summary>
        private static List<DTO.TwitterAccount> Read(DbCommand command, DbContext dbContext)
        {
            var list = new List<DTO.TwitterAccount>();
            try
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new DTO.TwitterAccount
                        {
                            Id = dbContext.GetInt(reader["ID"]),
                            AccountName = dbContext.GetString(reader["AccountName"]),
                            AccessToken = dbContext.GetString(reader["AccessToken"]),
                            AccessTokenSecret = dbContext.GetString(reader["AccessTokenSecret"])
                        });
                    }
                }
            }
            catch (Exception error)
            {
                throw new ApplicationException(error.Message, error);
            }
            return list;
        }
    }
}
