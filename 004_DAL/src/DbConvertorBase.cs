/*
 * Base for single-step schema migrations. Each subclass sets vOld and vNew in its constructor and
 * overrides ExecuteQueries. Convert runs those queries on a new DbContext and then writes vNew
 * into the DatabaseVersion entry. For Access file databases it first copies the file to a
 * temporary backup, puts that copy back on failure and deletes it afterwards. Success is returned
 * as a bool, and the error text goes to dbInfo.CheckResult.
 */
using System;
using System.Data.Common;
using System.IO;
using Cylerio.CommonLibrary.Database;
using DTO;
using DTO.Enums;
using Enums = DTO.Enums;

namespace DAL
{
    public class DbConvertorBase
    {
        /// <summary>
        /// Default version labels; every subclass shown overwrites both.
        /// </summary>
        protected string vOld = @"0.21";
        protected string vNew = @"0.22";

		public bool Convert(DbInfo dbInfo)
		{
			var tempDb = "";
			if (dbInfo.DatabaseType == Enums.DatabaseType.Access2007 || dbInfo.DatabaseType == Enums.DatabaseType.Access)
			{
				var tempFile = Path.GetTempPath();
				var guid = Guid.NewGuid();
				tempDb = tempFile + guid + Path.GetExtension(dbInfo.DataSource);
				try
				{
					File.Copy(dbInfo.DataSource, tempDb, true);
				}
				catch (Exception ex)
				{
					// If the backup copy fails, no migration step is attempted and the partly
					// written temporary file is deleted.
					dbInfo.CheckResult = "Error converting database from " + vOld + " to " + vNew + ". Error creating backup-file: " +
										 ex.Message;
					File.Delete(tempDb);
					return false;
				}
			}

			using (var dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
			{
				try
				{
					ExecuteQueries(dbContext);
					// The version is written only after every query of the step has succeeded, so
					// a failed step keeps the old version number.
					UpdateDbVersion(vNew, dbContext);
				}
				catch (Exception ex)
				{
					dbInfo.CheckResult = "Error converting database from " + vOld + " to " + vNew + ". Error altering database: " + ex.Message;
					if (dbInfo.DatabaseType == Enums.DatabaseType.Access2007 || dbInfo.DatabaseType == Enums.DatabaseType.Access)
					{
						// Failure puts the backup copy over the database file once the connection is closed.
						dbContext.Dispose();
						File.Copy(tempDb, dbInfo.DataSource, true);
					}
					return false;
				}
				finally
				{
					// This runs after the success path and after the failure path, so the backup
					// is deleted even when it has just been copied back.
					if (dbInfo.DatabaseType == Enums.DatabaseType.Access2007 || dbInfo.DatabaseType == Enums.DatabaseType.Access)
					{
						File.Delete(tempDb);
					}
				}
			}
			return true;
		}

		protected virtual void ExecuteQueries(DbContext dbContext)
        {
		}

		/// <summary>
		/// An existing key is left untouched, so running a step again neither duplicates nor
		/// overwrites the entry.
		/// </summary>
		protected static void InsertNewMainConfiguration(DbContext dbContext, string key, string value, bool encrypted = false)
		{
			if (!MainConfiguration.KeyExists(key, dbContext))
				MainConfiguration.Insert(new DTO.MainConfiguration
				{
					Key = key,
					Value = value,
					Encrypted = encrypted
				}, dbContext);
		}

		/// <summary>
		/// Expects the DatabaseVersion entry to exist; the entry read is changed and saved back in
		/// the same context.
		/// </summary>
		private static void UpdateDbVersion(string vNew, DbContext dbContext)
        {
            var dbVersion = MainConfiguration.GetByKey(MainConfigKey.DatabaseVersion.ToString(), dbContext);
            dbVersion.Value = vNew;
            MainConfiguration.UpdateValue(dbVersion, dbContext);
        }
    }
}
