/*
 * Carries connection settings and check results for one database, with the DatabaseType derived
 * from ConnectionName rather than stored on its own.
 */
using System;
using DTO.Enums;

namespace DTO
{
    public class DbInfo
    {
        public string ConnectionName { get; set; }
        public string ConnectionString;
        /// <summary>
        /// e.g. Microsoft SQL Server
        /// </summary>
        public string ProviderName;
        /// <summary>
        /// e.g. mssql
        /// </summary>
        public string Provider;
        public string Server;
        public int ServerPort;
        /// <summary>
        /// Database name
        /// </summary>
        public string InitialCatalog;
        /// <summary>
        /// SQL Server Name Instance
        /// </summary>
        public string DataSource;
        public string DatabasePassword;
        public string WorkgroupFile;
        public string UserId;
        public string Password;
        public string VersionRequired;
        public string VersionFound;
        public bool DbFound;
        public bool DbCanBeOpened;
        public bool DbCanBeConverted;
        public bool DbValid;
        /// <summary>
        /// Values in effect before any check writes to it: CheckResult is "unchecked" and IsSaved
        /// is true.
        /// </summary>
        public string CheckResult = "unchecked";
        public bool IsSaved = true;

        public DatabaseType DatabaseType
        {
            get
            {
                // Parses ConnectionName case-insensitively against the enum names, so the
                // constructor's value always round-trips; a null name or one that is not a member
                // throws ArgumentException.
                if(Enum.TryParse(ConnectionName, true, out DatabaseType databaseType))
                    return databaseType;
                throw new ArgumentException("Invalid ConnectionName: " + ConnectionName + " - DbInfo has not been initialized");
            }
        }

        public DbInfo(DatabaseType databaseType)
        {
            // Stores the enum name as text, so reading DatabaseType later returns databaseType
            // unless ConnectionName is reassigned.
            ConnectionName = databaseType.ToString();
        }

    }
}
