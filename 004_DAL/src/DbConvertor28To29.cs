/*
 * Deletes Property rows whose FilterID matches no existing Filter row.
 */
using DTO;

namespace DAL
{
	internal class DbConvertor28To29 : DbConvertorBase
	{
		public DbConvertor28To29()
		{
			vOld = @"0.28";
			vNew = @"0.29";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			using (var cmd = dbContext.CreateDbCommand("DELETE FROM [Property] WHERE [Property].[FilterID]  NOT IN (SELECT [Filter].[ID] FROM [Filter]);"))
			{
				cmd.ExecuteNonQuery();
			}
		}
	}
}
