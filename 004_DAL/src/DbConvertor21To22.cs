/*
 * Adds the consumption key setting, stored encrypted, and a consumption-enabled flag set to "Y";
 * each is inserted only when its key does not exist yet.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace DAL
{
	internal class DbConvertor21To22 : DbConvertorBase
	{
		public DbConvertor21To22()
		{
			vOld = @"0.21";
			vNew = @"0.22";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			InsertNewMainConfiguration(dbContext, MainConfigKey.ConsumptionKey.ToString(),
				"http://validation.licensing.example/license".Encrypted("ENCRYPTION_KEY_PLACEHOLDER"), true);
			InsertNewMainConfiguration(dbContext, MainConfigKey.ConsumptionEnabled.ToString(), "Y");
		}
	}
}
