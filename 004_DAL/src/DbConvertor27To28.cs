/*
 * Drops the TimeoutError column of Source. On SQL Server, any default constraint on that column is
 * removed first.
 */
using System.Data.Common;
using Cylerio.CommonLibrary.Database;

namespace DAL
{
    internal class DbConvertor27To28 : DbConvertorBase
    {
        public DbConvertor27To28()
        {
            vOld = @"0.27";
            vNew = @"0.28";
        }

        protected override void ExecuteQueries(DbContext dbContext)
        {
			// Because of default constraints we have to remove the constraint first
			// Taken from
			// http://stackoverflow.com/questions/338842/remove-default-constraint-if-it-exists-mssql-2005
			string qry = null;

			if (dbContext.CurrentDatabaseType == DatabaseType.Microsoft)
			{
				// The constraint's name is not fixed, so it is looked up in
				// sys.default_constraints and dropped through a dynamic EXECUTE. When no such
				// constraint exists, the IF skips the drop.
				qry = "DECLARE @var0 nvarchar(128) SELECT @var0 = name FROM sys.default_constraints WHERE parent_object_id = object_id(N'dbo.Source') AND col_name(parent_object_id, parent_column_id) = 'TimeoutError'; IF @var0 IS NOT NULL EXECUTE('ALTER TABLE [dbo].[Source] DROP CONSTRAINT [' + @var0 + ']')";

				using (var cmd = dbContext.CreateDbCommand(qry))
				{
					cmd.ExecuteNonQuery();
				}
			}

			// This runs for every database type; only SQL Server has the constraint step before
			// it.
			qry = "ALTER TABLE [Source] DROP COLUMN [TimeoutError];";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.ExecuteNonQuery();
			}
		}
	}
}
