/*
 * Adds the internet cache directory setting with a fixed default path, leaving an existing entry
 * for that key as it is.
 */
using DTO;
using DTO.Enums;

namespace DAL
{
	internal class DbConvertor22To23 : DbConvertorBase
	{
		public DbConvertor22To23()
		{
			vOld = @"0.22";
			vNew = @"0.23";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			InsertNewMainConfiguration(dbContext, MainConfigKey.InternetCacheDirectory.ToString(), @"C:\Windows\SysWOW64\config\systemprofile\AppData\Local\Microsoft\Windows\INetCache\IE");
		}
	}
}
