/*
 * Removes the Facebook account table, the FacebookAccountID column of Source and both Facebook app
 * settings, then adds a FacebookUrl setting. The URL entry is inserted only when its key is
 * missing, so an existing value survives repeated runs.
 */
using DTO;
using DTO.Enums;

namespace DAL
{
	internal class DbConvertor24To25 : DbConvertorBase
	{
		public DbConvertor24To25()
		{
			vOld = @"0.24";
			vNew = @"0.25";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			var qry = "DROP TABLE [FacebookAccount];";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.ExecuteNonQuery();
			}

			qry = "ALTER TABLE [Source] DROP COLUMN [FacebookAccountID];";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.ExecuteNonQuery();
			}

			MainConfiguration.DeleteKey(MainConfigKey.FacebookAppId.ToString(), dbContext);
			MainConfiguration.DeleteKey(MainConfigKey.FacebookAppSecret.ToString(), dbContext);

			var mc = new DTO.MainConfiguration();
			mc.Encrypted = false;
			mc.Key = MainConfigKey.FacebookUrl.ToString();
			mc.Value = "https://connect-api.example/getPosts/";
			if (!MainConfiguration.KeyExists(mc.Key, dbContext))
				MainConfiguration.Insert(mc, dbContext);
		}
	}
}
