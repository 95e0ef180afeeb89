/*
 * Adds an empty, unencrypted WidgetApiKey setting if no entry with that key exists yet.
 */
using DTO;
using DTO.Enums;

namespace DAL
{
	internal class DbConvertor26To27 : DbConvertorBase
	{
		public DbConvertor26To27()
		{
			vOld = @"0.26";
			vNew = @"0.27";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			var mc = new DTO.MainConfiguration();
			mc.Encrypted = false;
			mc.Key = MainConfigKey.WidgetApiKey.ToString();
			mc.Value = "";
			if (!MainConfiguration.KeyExists(mc.Key, dbContext))
				MainConfiguration.Insert(mc, dbContext);
		}
	}
}
