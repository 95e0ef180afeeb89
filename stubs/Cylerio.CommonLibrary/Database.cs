// Stand-in for Cylerio.CommonLibrary.Database (the maker's common library, which can't be had):
// the database type names and the provider factory that the suite calls, handing on to real providers
// (MySqlConnector for MySQL, System.Data.SqlClient for SQL Server, System.Data.OleDb for Access).
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using MySqlConnector;

namespace Cylerio.CommonLibrary.Database
{
    /// <summary>Database engines; the names of one engine have equal values, so they compare equal.</summary>
    public enum DatabaseType
    {
        /// <summary>Microsoft Access through the Jet 4.0 OLE DB provider (.mdb).</summary>
        Ole = 0,
        Access = Ole,
        OleDb = Ole,
        MicrosoftAccessJETEngine = Ole,

        /// <summary>Microsoft Access through the ACE 12 OLE DB provider (.accdb).</summary>
        Jet = 1,
        Access2007 = Jet,
        MicrosoftAccessACEEngine = Jet,

        /// <summary>Microsoft SQL Server.</summary>
        Microsoft = 2,
        MsSql = Microsoft,
        Sql = Microsoft,
        SqlClient = Microsoft,
        MicrosoftSQLServer = Microsoft,

        /// <summary>MySQL / MariaDB.</summary>
        MySql = 3,
    }

    /// <summary>Creates the provider objects for one database type.</summary>
    public class DatabaseFactory
    {
        private readonly DbProviderFactory _factory;

        public DatabaseFactory(DatabaseType databaseType)
        {
            DatabaseType = databaseType;
            switch (databaseType)
            {
                case DatabaseType.MySql:
                    _factory = MySqlConnectorFactory.Instance;
                    break;
                case DatabaseType.Microsoft:
                    _factory = SqlClientFactory.Instance;
                    break;
                case DatabaseType.Ole:
                case DatabaseType.Jet:
                    _factory = OleDbFactory.Instance;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(databaseType), databaseType, "unknown database type");
            }
        }

        public DatabaseType DatabaseType { get; }

        public DbConnection CreateDbConnection() => _factory.CreateConnection();

        public DbCommand CreateDbCommand() => _factory.CreateCommand();

        public DbDataAdapter CreateDbDataAdapter() => _factory.CreateDataAdapter();

        public DbParameter CreateParameter(string parameterName, DbType dbType, int size, ParameterDirection direction,
            byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, bool isNullable, object value)
        {
            var parameter = _factory.CreateParameter();
            parameter.ParameterName = parameterName;
            parameter.DbType = dbType;
            if (size > 0)
                parameter.Size = size;
            parameter.Direction = direction;
            ((IDbDataParameter)parameter).Precision = precision;
            ((IDbDataParameter)parameter).Scale = scale;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            parameter.IsNullable = isNullable;
            parameter.Value = value;
            return parameter;
        }
    }
}
