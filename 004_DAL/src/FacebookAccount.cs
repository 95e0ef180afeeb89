/*
 * Reads, inserts, updates and deletes rows of the FacebookAccount table and maps each row into a
 * DTO.FacebookAccount. Each public method gets its own context from
 * DataBaseSupport.CreateDbContext and disposes it on return. The internal overloads take the
 * caller's DbContext, so several calls can share one context. Save first looks a row up by
 * FacebookId, then calls Insert or Update. Reader rows go through ReaderToDto, and exceptions
 * raised inside each try block are rethrown as ApplicationException with the same message and the
 * original as InnerException.
 */
namespace DAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using DTO;

    public static class FacebookAccount
    {
        /// <summary>
        /// Returns the row with this ID, or null when none matches. ReaderToDto copies every field
        /// into the DTO before the context is disposed, so the result is usable afterwards.
        /// </summary>
        public static DTO.FacebookAccount GetById(int id)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetById(id, dbContext);
            }
        }

        /// <summary>
        /// Binds id as an Int32 parameter and reads only the first row the reader returns.
        /// </summary>
        internal static DTO.FacebookAccount GetById(int id, DbContext dbContext)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT [ID],");
            sql.Append("       [AccountName],");
            sql.Append("       [AccessToken],");
            sql.Append("       [FacebookId],");
            sql.Append("       [Expires]  "); 
            sql.Append("  FROM [FacebookAccount] "); 
            sql.Append(" WHERE [ID] = @par1"); 
            using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1",  DbType.Int32, false,  id));
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return ReaderToDto(reader, dbContext);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                catch (Exception error)
                {
                    // Wrapping here means a failure while executing or mapping reaches callers as
                    // ApplicationException, with the provider exception kept as InnerException.
                    throw new ApplicationException(error.Message, error);
                }
            }
        }

        public static DTO.FacebookAccount GetByFacebookId(string facebookId)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetByFacebookId(facebookId, dbContext);
            }
        }

        /// <summary>
        /// Looks a row up by its FacebookId string. If several rows share the value, only the first
        /// one read is returned. With no ORDER BY, which row that is depends on the database.
        /// </summary>
        internal static DTO.FacebookAccount GetByFacebookId(string facebookId, DbContext dbContext)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT [ID],");
            sql.Append("       [AccountName],");
            sql.Append("       [AccessToken],");
            sql.Append("       [FacebookId],");
            sql.Append("       [Expires]  ");
            sql.Append("  FROM [FacebookAccount] ");
            sql.Append(" WHERE [FacebookId] = @par1");
            using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, facebookId));
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return ReaderToDto(reader, dbContext);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                catch (Exception error)
                {
                    throw new ApplicationException(error.Message, error);
                }
            }
        }

        public static List<DTO.FacebookAccount> GetAllOrderByAccountName()
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetAllOrderByAccountName(dbContext);
            }
        }

        /// <summary>
        /// Builds a list of every row sorted by AccountName. An empty table yields an empty list,
        /// not null.
        /// </summary>
        internal static List<DTO.FacebookAccount> GetAllOrderByAccountName(DbContext dbContext)
        {
            var list = new List<DTO.FacebookAccount>();
            var sql = new StringBuilder();
            sql.Append("SELECT [ID],");
            sql.Append("       [AccountName],");
            sql.Append("       [AccessToken],");
            sql.Append("       [FacebookId],");
            sql.Append("       [Expires]  ");
            sql.Append("  FROM [FacebookAccount] ");
            sql.Append(" ORDER BY [AccountName]");
            using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
            {
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        // Each row is mapped while the reader is still open, and the loop ends at
                        // the end of the result set.
                        while (reader.Read())
                        {
                            list.Add(ReaderToDto(reader, dbContext));
                        }
                        return list;
                    }
                }
                catch (Exception error)
                {
                    throw new ApplicationException(error.Message, error);
                }
            }
        }

        public static void Save(DTO.FacebookAccount facebookAccount)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                Save(facebookAccount, dbContext);
            }
        }

	    /// <summary>
	    /// Chooses between insert and update by FacebookId, using the caller's context for the
	    /// lookup and the write.
	    /// </summary>
	    internal static void Save(DTO.FacebookAccount facebookAccount, DbContext dbContext)
	    {
            DTO.FacebookAccount old = null;
            // A null, empty or whitespace FacebookId skips the lookup, so old stays null and
            // Insert runs.
            if (!string.IsNullOrWhiteSpace(facebookAccount.FacebookId))
                old = GetByFacebookId(facebookAccount.FacebookId, dbContext);

            if (old == null)
            {
                Insert(facebookAccount, dbContext);
            }
            else
            {
                // Copies the stored ID onto the caller's DTO so it carries the database key.
                // Update itself matches on FacebookId, not on ID.
                facebookAccount.Id = old.Id;
                Update(facebookAccount, dbContext);
            }
        }

        /// <summary>
        /// Inserts all four columns and lets the database assign ID, then writes that ID back into
        /// the DTO.
        /// </summary>
        private static void Insert(DTO.FacebookAccount facebookAccount, DbContext dbContext)
        {
            var sql = new StringBuilder();
            sql.Append("INSERT INTO [FacebookAccount] (");
            sql.Append("       [AccountName],");
            sql.Append("       [AccessToken],");
            sql.Append("       [FacebookId],");
            sql.Append("       [Expires])");
            sql.Append(" VALUES (@par1, @par2, @par3, @par4) ");
            using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, facebookAccount.AccountName));
                command.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, facebookAccount.AccessToken));
                command.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, facebookAccount.FacebookId));
                // DbType.Date carries only the date part, so the time of day in AccountExpires is
                // not part of this parameter.
                command.Parameters.Add(dbContext.CreateParameter("par4", DbType.Date, false, facebookAccount.AccountExpires));
                try
                {
                    command.ExecuteNonQuery();
                    // Reads the identity from the same context right after ExecuteNonQuery. It has
                    // to come after the insert and before any other insert on this context.
                    facebookAccount.Id = dbContext.GetIdentity();
                }
                catch (Exception error)
                {
                    throw new ApplicationException(error.Message, error);
                }
            }
        }

        /// <summary>
        /// Changes AccountName, AccessToken and Expires but never the FacebookId column, which
        /// serves only as the match key. Parameters are added in the same order they appear in the
        /// SQL text, which keeps positional binding consistent.
        /// </summary>
        private static void Update(DTO.FacebookAccount facebookAccount, DbContext dbContext)
        {
            var sql = new StringBuilder();
            sql.Append("UPDATE [FacebookAccount] "); 
            sql.Append("   SET [AccountName] = @par1,"); 
            sql.Append("       [AccessToken] = @par2,"); 
            sql.Append("       [Expires] = @par3 ");
            sql.Append(" WHERE [FacebookId] = @par4;");
            using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, facebookAccount.AccountName));
                command.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, facebookAccount.AccessToken));
                command.Parameters.Add(dbContext.CreateParameter("par3", DbType.Date, false, facebookAccount.AccountExpires));
                command.Parameters.Add(dbContext.CreateParameter("par4", DbType.String, false, facebookAccount.FacebookId));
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

        public static void Delete(DTO.FacebookAccount facebookAccount)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                Delete(facebookAccount, dbContext);
            }
        }

        /// <summary>
        /// Deletes by the DTO's Id. The affected-row count is ignored, so an Id that matches no row
        /// deletes nothing and raises no error.
        /// </summary>
        internal static void Delete(DTO.FacebookAccount facebookAccount, DbContext dbContext)
        {
            var sql = new StringBuilder();
            sql.Append("DELETE FROM [FacebookAccount] WHERE [ID] = @par1");
            using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
            {
                command.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, facebookAccount.Id));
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
        /// Returns text naming a job and transformation whose Source rows point at this account, or
        /// an empty string when none do. Unlike the other methods, it has no overload that takes a
        /// caller's context.
        /// </summary>
        public static string GetFirstUsageInfoByFacebookAccount(DTO.FacebookAccount facebookAccount)
        {
            var retVal = string.Empty;
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                var sql = new StringBuilder();
                // Joins job and transformation names into one column. For example, JobName Import
                // and TransformationName Clean give "Job: Import, Transformation: Clean". DISTINCT
                // merges sources that share the same pair.
                sql.Append("SELECT DISTINCT 'Job: ' + [JobName] + ', Transformation: ' + [TransformationName] AS UsageInfo"); 
                sql.Append("  FROM [Job] ");
                sql.Append("  INNER JOIN ([Transformation] ");
                sql.Append("                INNER JOIN [Source] "); 
                sql.Append("                         ON Source.TransformationID = Transformation.ID) ");
                sql.Append("      ON Job.ID = Transformation.JobID ");
				// FacebookAccountID is left unqualified, so the database resolves it among the
				// three joined tables.
				sql.Append(" WHERE [FacebookAccountID] = @par1 ");
                using (DbCommand command = dbContext.CreateDbCommand(sql.ToString()))
                {
                    command.Parameters.Add(dbContext.CreateParameter("par1",  DbType.Int32, false,  facebookAccount.Id));
                    try
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            // Only the first row is read. With no ORDER BY, which pair comes first
                            // when several exist depends on the database.
                            if (reader.Read())
                            {
							    retVal = reader.GetString(0);
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        throw new ApplicationException(error.Message, error);
                    }
                }
            }
            return retVal;
        }
        
        /// <summary>
        /// Maps the current reader row through the context's GetInt, GetString and GetDateNullable
        /// helpers, reading columns by name. Every SELECT that feeds this method must return the
        /// columns ID, AccountName, AccessToken, FacebookId and Expires.
        /// </summary>
        private static DTO.FacebookAccount ReaderToDto(DbDataReader reader, DbContext dbContext)
        {
            var retVal = new DTO.FacebookAccount();
            retVal.Id = dbContext.GetInt(reader["ID"]);
            retVal.AccountName = dbContext.GetString(reader["AccountName"]);
            retVal.AccessToken = dbContext.GetString(reader["AccessToken"]);
            retVal.FacebookId = dbContext.GetString(reader["FacebookId"]);
            // A database NULL in Expires becomes the fixed fallback DateTime built here, so
            // AccountExpires is never null after mapping. Saving such a DTO through Insert or
            // Update writes that fallback into Expires.
            retVal.AccountExpires = dbContext.GetDateNullable(reader["Expires"]) ?? new DateTime(2000,1,1);
            return retVal;
        }
}

}
