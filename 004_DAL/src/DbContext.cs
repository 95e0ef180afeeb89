/*
 * Keeps one open database connection, chosen either from app.config or from a given database type
 * and connection string, and rewrites SQL text for the target database before handing out
 * commands. Each constructor first runs an Init overload, which picks the connection-string
 * settings and builds the DatabaseFactory. The constructor then creates the connection from that
 * factory and opens it with retries. Callers build commands and parameters through the context,
 * read column values with its Get helpers, and call GetIdentity on the same context right after an
 * INSERT. Disposing closes and releases the connection.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;
using Cylerio.CommonLibrary.Database;
using Cylerio.CommonLibrary.Extensions;
using DatabaseType = Cylerio.CommonLibrary.Database.DatabaseType;

namespace DAL
{
  public class DbContext : IDisposable
  {
    /// <summary>
    /// Init sets this from the chosen entry's name, and the same value builds _dbf, whose
    /// DatabaseType drives the SQL rewriting in CreateDbCommand and the conversion in GetBool.
    /// </summary>
    public DatabaseType CurrentDatabaseType { get; private set; }

    public DbConnection Connection { get; private set; }

    /// <summary>
    /// Settings whose ConnectionString the constructors apply; both Init overloads reset it to null
    /// and fill it before the constructor reads it.
    /// </summary>
    private ConnectionStringSettings _connectionStringSettings;

    /// <summary>
    /// Provider factory for connections, commands and parameters; Init builds it last, so it exists
    /// only after a settings entry was found.
    /// </summary>
    private DatabaseFactory _dbf;


    public DbContext()
    {
      Init();

      // The connection string must be set before Open, which needs it to connect.
      Connection = _dbf.CreateDbConnection();
      Connection.ConnectionString = _connectionStringSettings.ConnectionString;
      try
      {
        Open();
      }
      catch (Exception excep)
      {
        // Any failure left after Open's retries surfaces as ApplicationException with the same
        // message and the original as inner exception.
        throw new ApplicationException(excep.Message, excep);
      }
    }


    /// <summary>
    /// When connectionString is not IsNullOrBlanc it replaces the app.config entry for
    /// databaseType; otherwise that entry is used as it stands.
    /// </summary>
    public DbContext(DTO.Enums.DatabaseType databaseType, string connectionString = "")
    {
      Init(databaseType, connectionString);

      Connection = _dbf.CreateDbConnection();
      Connection.ConnectionString = _connectionStringSettings.ConnectionString;
      try
      {
        Open();
      }
      catch (Exception excep)
      {
        throw new ApplicationException(excep.Message, excep);
      }
    }


    private void Init()
    {
      _connectionStringSettings = null;
      _dbf = null;

      var connectionstringSettingsCollection = ConfigurationManager.ConnectionStrings;
      // An empty collection fails early with its own message; entries that exist but don't match
      // fall through to the null check below.
      if (connectionstringSettingsCollection.Count == 0)
        throw new ApplicationException("no connectionstringsettings found in app.config");

      // The first entry whose name parses case-insensitively as a member of the DTO database type
      // enum wins, and later entries are ignored.
      foreach (ConnectionStringSettings connectionStringSettings in connectionstringSettingsCollection)
      {
        if (Enum.TryParse(connectionStringSettings.Name, true, out DTO.Enums.DatabaseType _))
        {
          _connectionStringSettings = connectionStringSettings;
          break;
        }
      }
      if (_connectionStringSettings == null)
        throw new ApplicationException("no valid connectionstringsettings found in app.config");

      // The name must also be a member of the library DatabaseType enum, since it was checked only
      // against the DTO enum; otherwise Enum.Parse throws ArgumentException.
      CurrentDatabaseType =
        (DatabaseType)Enum.Parse(typeof(DatabaseType), _connectionStringSettings.Name, true);

      _dbf = new DatabaseFactory(CurrentDatabaseType);
    }


    private void Init(DTO.Enums.DatabaseType databaseType, string connectionString = "")
    {
      _connectionStringSettings = null;
      _dbf = null;

      ConnectionStringSettings existingConnectionSettings = null;
      try
      {
        // Looks up the entry named exactly databaseType.ToString(); a missing entry gives null
        // here instead of throwing.
        existingConnectionSettings = ConfigurationManager.ConnectionStrings[databaseType.ToString()];
      }
      catch (Exception excep)
      {
        throw new ApplicationException("no valid connectionstringsettings found in app.config",excep);
      }

      if (!connectionString.IsNullOrBlanc())
      {
        // If an entry exists, its ProviderName is kept and only the connection string is swapped;
        // otherwise the settings are built from the name and string alone.
        if (existingConnectionSettings == null)
          _connectionStringSettings = new ConnectionStringSettings(databaseType.ToString(), connectionString);
        else
          _connectionStringSettings = new ConnectionStringSettings(databaseType.ToString(),
            connectionString, existingConnectionSettings.ProviderName);
      }
      else
      {
        _connectionStringSettings = existingConnectionSettings;
      }
      
      // Both branches name the settings databaseType.ToString(), so this maps the DTO member onto
      // the library member with the same name.
      CurrentDatabaseType =
        (DatabaseType)Enum.Parse(typeof(DatabaseType), _connectionStringSettings.Name, true);

      _dbf = new DatabaseFactory(CurrentDatabaseType);
    }





    /// <summary>
    /// Tries Connection.Open up to three times and sleeps one second after each of the first two
    /// failures. Trace: i becomes 2 (fail, sleep), then 1 (fail, sleep), then 0 (fail, rethrow). A
    /// successful Open ends the loop, because State becomes Open.
    /// </summary>
    private void Open()
    {
      var i = 3;
      while (Connection.State != ConnectionState.Open)
      {
        i--;
        try
        {
          Connection.Open();
        }
        catch (Exception)
        {
          if (i > 0)
          {
            Thread.Sleep(1000);
            continue;
          }
          throw;
        }
      }
    }


    public void Dispose()
    {
      if (Connection != null)
      {
        // Close repeats until State reports Closed; the connection is then disposed and the
        // property nulled, so a second Dispose call does nothing.
        while (Connection.State != ConnectionState.Closed)
          Connection.Close();
        Connection.Dispose();
        Connection = null;
      }
    }


    /// <summary>
    /// creates a command
    /// </summary>
    internal DbCommand CreateDbCommand(string commandText)
    {
      var dbCommand = _dbf.CreateDbCommand();

      // Bracketed identifiers become backtick-quoted and the neutral type words are rewritten.
      // Each regex needs a non-word character on both sides, so a keyword at the very start or end
      // of the text stays unchanged. Example: " ([Done] YESNO)" becomes " (`Done` TINYINT(4))",
      // and "WHERE [Done] = TRUE " becomes "WHERE `Done` > 0 ".
      if (_dbf.DatabaseType == DatabaseType.MySql)
      {
        commandText = commandText.Replace("[", "`").Replace("]", "`");
        commandText = Regex.Replace(commandText, @"(\W)(ALTER\sCOLUMN)(\W)", "$1MODIFY COLUMN$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(AUTOINCREMENT\sPRIMARY\sKEY)(\W)", "$1int NOT NULL AUTO_INCREMENT$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(YESNO)(\W)", "$1TINYINT(4)$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(\=\sTRUE)(\W)", "$1> 0$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(MEMO)(\W)", "$1LONGTEXT$3", RegexOptions.IgnoreCase);
      }

      // For MsSql the brackets stay and the same words map to IDENTITY, BIT, "= 1" and
      // NVARCHAR(MAX); any other database type gets its text unchanged.
      if (_dbf.DatabaseType == DatabaseType.MsSql)
      {
        commandText = Regex.Replace(commandText, @"(\W)(AUTOINCREMENT\sPRIMARY\sKEY)(\W)", "$1int PRIMARY KEY IDENTITY$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(YESNO)(\W)", "$1BIT$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(\=\sTRUE)(\W)", "$1= 1$3", RegexOptions.IgnoreCase);
        commandText = Regex.Replace(commandText, @"(\W)(MEMO)(\W)", "$1NVARCHAR(MAX)$3", RegexOptions.IgnoreCase);
      }
      dbCommand.CommandText = commandText;
      // Each command is bound to this context's connection, so it can run only while the context
      // is not disposed.
      dbCommand.Connection = Connection;

      return dbCommand;
    }


    internal DbParameter CreateParameter(string parameterName, DbType dbType, bool isNullable, object value)
    {
      // A null value is sent as DBNull.Value, so a null DTO field becomes SQL NULL.
      if (value == null)
        value = DBNull.Value;
      // Size, precision and scale are passed as 0 with an empty source column; isNullable is
      // passed through unchanged.
      return _dbf.CreateParameter(parameterName, dbType, 0, ParameterDirection.Input, 0, 0, "", DataRowVersion.Current, isNullable, value);
    }


    internal bool GetBool(object readerItem)
    {
      // For MySql the item is unboxed as sbyte, so it must arrive as exactly that type or the cast
      // throws. For MsSql an as-cast turns DBNull or any non-bool into false. Other types unbox
      // straight to bool.
      if (_dbf.DatabaseType == DatabaseType.MySql)
        return (sbyte)readerItem != 0;
      if (_dbf.DatabaseType == DatabaseType.MsSql)
      {
        var nullableResult = readerItem as bool?;
        if (!nullableResult.HasValue)
          return false;
        return nullableResult.GetValueOrDefault(false);
      }

      return (bool)readerItem;
    }


    internal DateTime? GetDateNullable(object readerItem)
    {
      if (readerItem == null || readerItem is DBNull)
        return null;
      // A non-null value is converted through its text with DateTime.Parse, which follows the
      // current culture.
      return DateTime.Parse(readerItem.ToString());
    }


    internal int GetInt(object readerItem)
    {
      // The value goes through ToString, so any boxed integer type works; DBNull prints as an
      // empty string and makes int.Parse throw FormatException.
      return int.Parse(readerItem.ToString());
    }


    internal int? GetIntNullable(object readerItem)
    {
      if (readerItem == null || readerItem is DBNull)
        return null;
      return int.Parse(readerItem.ToString());
    }


    internal string GetMemo(object readerItem)
    {
      // Same as GetString: DBNull yields an empty string, never null.
      return readerItem.ToString();
    }


    internal string GetString(object readerItem)
    {
      return readerItem.ToString();
    }


    internal int GetIdentity()
    {
      // ConnectionState is a flags enum, hence HasFlag.
      if (!Connection.State.HasFlag(ConnectionState.Open))
        throw new ApplicationException("connection not open; unable to retrieve identity");

      object retval;
      // Reads @@Identity on this context's connection, so it must run on the context that executed
      // the INSERT. A null or DBNull result throws. The scalar is parsed from its text, so a boxed
      // 42 of any numeric type returns 42.
      using (var cmd = CreateDbCommand("SELECT @@Identity"))
      {
        retval = cmd.ExecuteScalar();

        if (retval == null || retval == DBNull.Value)
          throw new ApplicationException("Identity not available");
      }

      if (!int.TryParse(retval.ToString(), out var identity))
        throw new ApplicationException("Unable to retrieve identity from new database-record");

      return identity;
    } //GetIdentity
  }
}
