/*
 * Keeps key/value configuration rows in the MainConfiguration table and decrypts flagged values as
 * they are read. Public overloads open their own DbContext through DataBaseSupport and delegate to
 * internal overloads that take the caller's context, so several statements can share one
 * connection. Every read maps rows through ReaderToDto, which copes with tables that have or lack
 * an Encrypted column. Writes store values exactly as given; nothing here encrypts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Cylerio.CommonLibrary.Extensions;

namespace DAL
{
  public static class MainConfiguration
  {
    /// <summary>
    /// Key passed to the Decrypted extension in ReaderToDto; no code here encrypts with it.
    /// </summary>
    private const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";


    /// <summary>
    /// Uses the caller's context and checks only HasRows, so a key stored twice still returns true;
    /// database errors are wrapped in ApplicationException.
    /// </summary>
    public static bool KeyExists(string key, DbContext dbContext)
    {
      const string sql = "SELECT [ID] FROM [MainConfiguration] WHERE [Key] = @par1 ";
      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, key));

        try
        {
          using (var dr = cmd.ExecuteReader())
          {
            return dr.HasRows;
          }
        }
        catch (Exception excep)
        {
          throw new ApplicationException(excep.Message, excep);
        }
      }
    }


    public static DTO.MainConfiguration GetByKey(string key, string defaultValue = null)
    {
      // Opens and disposes its own context around the internal overload.
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
        return GetByKey(key, dbContext, defaultValue);
    }


    /// <summary>
    /// retrieves item with <paramref name="key"/>; throws exception if key not found
    /// </summary>
    internal static DTO.MainConfiguration GetByKey(string key, DbContext dbContext, string defaultValue = null)
    {
      const string sql = "SELECT * FROM [MainConfiguration] WHERE [Key] = @par1 ";
      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, key));

        using (var dr = cmd.ExecuteReader())
        {
          // Only the first matching row is read. With no match, a null defaultValue throws, while
          // any other default returns an unsaved DTO with Id -1 and that value. Database errors
          // here propagate unwrapped.
          if (!dr.Read())
          {
            if (defaultValue == null)
              throw new ApplicationException("requested configurationkey [" + key + "] not found");
            return new DTO.MainConfiguration { Id = -1, Key = key, Value = defaultValue };
          }
          return ReaderToDto(dr, dbContext);
        }
      }
    }


    /// <summary>
    /// inserts a new row
    /// </summary>
    internal static void Insert(DTO.MainConfiguration dtoMainConfiguration, DbContext dbContext)
    {
      const string sql = "INSERT INTO MainConfiguration (" +
                         "[Key], " +
                         "[Value], " +
                         "[Encrypted])" +
                         " VALUES (" +
                         "@par1, " + // Key,
                         "@par2, " + // Value,
                         "@par3" + // Encrypted
                         ") ";

      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, dtoMainConfiguration.Key));
        cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, dtoMainConfiguration.Value));
        cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.Boolean, false, dtoMainConfiguration.Encrypted));

        try
        {
          cmd.ExecuteNonQuery();
          // GetIdentity runs on the same context right after the INSERT, so Id becomes the new
          // row's key; Value is stored as given even when Encrypted is true.
          dtoMainConfiguration.Id = dbContext.GetIdentity();
        }
        catch (Exception excep)
        {
          throw new ApplicationException(excep.Message, excep);
        }
      }
    }




    /// <summary>
    /// inserts a new row
    /// </summary>
    internal static void Insert06(DTO.MainConfiguration dtoMainConfiguration, DbContext dbContext)
    {
      // Like Insert but without the Encrypted column, for a table layout that lacks it;
      // ReaderToDto reports rows of such a table as not encrypted.
      const string sql = "INSERT INTO MainConfiguration (" +
                         "[Key], " +
                         "[Value])" +
                         " VALUES (" +
                         "@par1, " + // Key,
                         "@par2" + // Value,
                         ") ";

      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, dtoMainConfiguration.Key));
        cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, dtoMainConfiguration.Value));

        try
        {
          cmd.ExecuteNonQuery();
          dtoMainConfiguration.Id = dbContext.GetIdentity();
        }
        catch (Exception excep)
        {
          throw new ApplicationException(excep.Message, excep);
        }
      }
    }


    /// <summary>
    /// updates existing row
    /// </summary>
    public static void UpdateValue(DTO.MainConfiguration mainConfiguration)
    {
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
        UpdateValue(mainConfiguration, dbContext);
    }


    /// <summary>
    /// updates existing row
    /// </summary>
    internal static void UpdateValue(DTO.MainConfiguration mainConfiguration, DbContext dbContext)
    {
      // Matches on Key. A missing key updates nothing and raises no error, and the Encrypted flag
      // and ID stay as they are.
      const string sql = "UPDATE MainConfiguration SET [Value] = @par1 WHERE [Key] = @par2";
      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, mainConfiguration.Value));
        cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, mainConfiguration.Key));

        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (Exception excep)
        {
          throw new ApplicationException(excep.Message, excep);
        }
      }
    }


    /// <summary>
    /// returns all rows from <see cref="MainConfiguration"/>
    /// </summary>
    public static List<DTO.MainConfiguration> GetAll()
    {
      var result = new List<DTO.MainConfiguration>();
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        // Every row, in whatever order the database returns.
        using (var cmd = dbContext.CreateDbCommand("SELECT * FROM [MainConfiguration]"))
        {
          try
          {
            using (var dr = cmd.ExecuteReader())
            {
              while (dr.Read())
                result.Add(ReaderToDto(dr, dbContext));
            }
          }
          catch (Exception excep)
          {
            throw new ApplicationException(excep.Message, excep);
          }
        }
      }

      return result;
    }


    private static DTO.MainConfiguration ReaderToDto(DbDataReader reader, DbContext dbContext)
    {
      // Encrypted is read only when the row has exactly four columns, as with SELECT * on a table
      // that has that column; any other count means false, so adding a column to the table changes
      // this test.
      var mainConfiguration = new DTO.MainConfiguration
      {
        Id = dbContext.GetInt(reader["ID"]),
        Key = dbContext.GetString(reader["Key"]),
        Value = dbContext.GetString(reader["Value"]),
        Encrypted = reader.FieldCount == 4 ? dbContext.GetBool(reader["Encrypted"]) : false
      };

      // Value comes from GetString and is never null, so StartsWith can run before the blank
      // check. Blank values and values beginning with np$ are returned as stored; for example, an
      // encrypted row holding "np$abc" stays "np$abc".
      if (mainConfiguration.Encrypted && !mainConfiguration.Value.StartsWith("np$") && !mainConfiguration.Value.IsNullOrBlanc())
      {
        mainConfiguration.Value = mainConfiguration.Value.Decrypted(EncryptionKey);
      }

      return mainConfiguration;
    }


    /// <summary>
    /// deletes row for <paramref name="key"/>
    /// </summary>
    public static void DeleteKey(string key, DbContext dbContext)
    {
      // Removes every row with that key, and an absent key deletes nothing. Uses the caller's
      // context and leaves errors unwrapped.
      const string sql = "DELETE FROM [MainConfiguration] WHERE [Key]=@par1;";
      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, key));
        cmd.ExecuteNonQuery();
      }
    }
  }
}
