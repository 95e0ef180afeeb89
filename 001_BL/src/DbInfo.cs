/*
 * Exposes database-info operations to the business layer by passing each call through to
 * DAL.DataBaseSupport for reading, saving, converting and creating tables. Connection strings from
 * the application configuration are tied to a database type only through their Name. The name is
 * parsed case-insensitively as a DTO.Enums.DatabaseType value. Entries whose name does not parse
 * are left out of the listing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Cylerio.CommonLibrary.Database;

namespace BL
{
    public static class DbInfo
    {
        public static DTO.DbInfo GetDbInfo()
        {
            return DAL.DataBaseSupport.GetDbInfo();
        }

        public static DTO.DbInfo GetDbInfo(ConnectionStringSettings connectionStringSettings)
        {
            // Enum.TryParse also accepts numeric text, so a connection string named with a number
            // that matches an enum value is treated as that database type.
            if (Enum.TryParse(connectionStringSettings.Name, true, out DTO.Enums.DatabaseType databaseType))
            {
                return GetDbInfo(databaseType, connectionStringSettings.ConnectionString);
            }

            // An unsupported name does not throw. It returns an Access-typed DbInfo whose
            // CheckResult holds the message, so callers must inspect CheckResult.
            DTO.DbInfo dbInfo = new DTO.DbInfo(DTO.Enums.DatabaseType.Access)
            {
                CheckResult = "Databasetype not supported [" + connectionStringSettings.Name + "]"
            };

            return dbInfo;

        }

        public static DTO.DbInfo GetDbInfo(DTO.Enums.DatabaseType databaseType, string connectString = "")
        {
            return DAL.DataBaseSupport.GetDbInfo(databaseType, connectString);
        }
       

        public static DTO.DbInfo SaveDbInfo(DTO.DbInfo dbInfo)
        {
            return DAL.DataBaseSupport.SaveDbInfo(dbInfo);
        }

        public static void TryConvert(ref DTO.DbInfo dbInfo)
        {
            DAL.DataBaseSupport.TryConvert(false, ref dbInfo);
        }

        /// <summary>
        /// Keeps configuration order and returns an empty list when no connection string name
        /// parses as a DatabaseType.
        /// </summary>
        public static List<ConnectionStringSettings> GetConnectionStringSettingses()
        {
            List<ConnectionStringSettings> connectionStringSettingses = new List<ConnectionStringSettings>();

            foreach (ConnectionStringSettings connectionStringSetting in System.Configuration.ConfigurationManager.ConnectionStrings)
            {
                if (Enum.TryParse(connectionStringSetting.Name, true, out DTO.Enums.DatabaseType databaseType))
                {
                    connectionStringSettingses.Add(connectionStringSetting);
                }
            }

            return connectionStringSettingses;
        }

        public static void CreateDbTables(DTO.DbInfo dbInfo)
        {
            DAL.DataBaseSupport.CreateDbTables(dbInfo);
        }
    }
}
