/*
 * Creates the ExecutedItem table, which holds a transformation ID, a unique ID string and an
 * execution date per row, and then drops FacebookPermission.
 */
using System.Data.Common;
using Cylerio.CommonLibrary.Database;

namespace DAL
{
	internal class DbConvertor23To24 : DbConvertorBase
	{
		public DbConvertor23To24()
		{
			vOld = @"0.23";
			vNew = @"0.24";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			string qry = null;

			if (dbContext.CurrentDatabaseType == DatabaseType.Microsoft)
			{
				qry = "CREATE TABLE [ExecutedItem] (ID int NOT NULL IDENTITY(1,1), TransformationID int NOT NULL, UniqueID nvarchar(255) NOT NULL, ExecutionDate DateTime NOT NULL, PRIMARY KEY(ID));";
			}
			else if (dbContext.CurrentDatabaseType == DatabaseType.MySql)
			{
				qry = "CREATE TABLE [ExecutedItem] (ID int NOT NULL AUTO_INCREMENT, TransformationID int NOT NULL, UniqueID varchar(255) NOT NULL, ExecutionDate DateTime NOT NULL, PRIMARY KEY(ID));";
			}
			else
			{
				// Any type other than SQL Server and MySQL gets Access-style DDL, with an
				// AUTOINCREMENT key and a Long column.
				qry = "CREATE TABLE [ExecutedItem] (ID AUTOINCREMENT PRIMARY KEY, TransformationID Long NOT NULL, UniqueID varchar(255) NOT NULL, ExecutionDate datetime NOT NULL);";
			}

			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.ExecuteNonQuery();
			}

			// Neither command has its own handler, so a failure goes to Convert, which records it
			// in CheckResult and leaves the version number unchanged.
			using (var cmd = dbContext.CreateDbCommand("DROP TABLE FacebookPermission;"))
			{
				cmd.ExecuteNonQuery();
			}
		}
	}
}
