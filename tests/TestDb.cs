using System.Configuration;
using MySqlConnector;

namespace Tests
{
    /// <summary>
    /// The job database of the test run (entry MySql of connectionStrings.config): dropped and made
    /// anew, so a test class can start clean.
    /// </summary>
    public static class TestDb
    {
        public static string ConnectionString => ConfigurationManager.ConnectionStrings["MySql"].ConnectionString;

        /// <summary>An empty database: no tables.</summary>
        public static void Empty()
        {
            var builder = new MySqlConnectionStringBuilder(ConnectionString);
            var name = builder.Database;
            builder.Database = "";
            using (var connection = new MySqlConnection(builder.ConnectionString))
            {
                connection.Open();
                using (var command = new MySqlCommand("DROP DATABASE IF EXISTS `" + name + "`; CREATE DATABASE `" + name + "`;", connection))
                    command.ExecuteNonQuery();
            }
            MySqlConnection.ClearAllPools();
            DAL.DataBaseSupport.DbInfo = null;
            DAL.PropertyDef.ResetList();
            BL.MainConfiguration.ClearCachedValues();
        }

        /// <summary>A database at the current version, built by DAL's CreateDbTables.</summary>
        public static void Fresh()
        {
            Empty();
            DAL.DataBaseSupport.CreateDbTables(DAL.DataBaseSupport.GetDbInfo());
        }

        /// <summary>Runs SQL on the test database (for setting up states the program can't make).</summary>
        public static object Execute(string sql, params MySqlParameter[] parameters)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new MySqlCommand(sql, connection))
                {
                    command.Parameters.AddRange(parameters);
                    return command.ExecuteScalar();
                }
            }
        }
    }
}
