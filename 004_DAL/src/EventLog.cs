/*
 * Stores and reads event records, opening a fresh DbContext from DataBaseSupport in each public
 * call and disposing it before the call returns. Insert writes one row with retries, reads its
 * identity on the same context and passes it to Common.DeleteOverflow together with maxCount.
 * GetAll maps each row through ReaderToDto, which uses the context's Get helpers. Exceptions that
 * are not retried are wrapped in ApplicationException with the original as inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Threading;

namespace DAL
{
  public static class EventLog
  {
    /// <summary>
    /// adds an EventLog-record to database
    /// </summary>
    public static void Insert(DTO.EventLog dtoEventLog, int maxCount)
    {
      // Starts at -1, but the loop below ends only by break after GetIdentity or by throwing, so
      // DeleteOverflow always receives the new row's identity.
      int identity = -1;
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        const string sql = "INSERT INTO EventLog (" +
                           "[DateTime], " +
                           "[Info], " +
                           "[Data], " +
                           "[Severity])" +
                           " VALUES (" +
                           "@par1, " + // DateTime
                           "@par2, " + // Info,
                           "@par3, " + // Data,
                           "@par4" + // Severity
                           ") ";
        using (var cmd = dbContext.CreateDbCommand(sql))
        {
          cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.DateTime, true, dtoEventLog.DateTime));
          cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, true, dtoEventLog.Info));
          cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, true, dtoEventLog.Data));
          cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.Int32, true, dtoEventLog.Severity));

          // Up to five attempts. Each OleDbException lowers the counter and sleeps 200 ms, four
          // sleeps at most, and the fifth failure rethrows unwrapped. GetIdentity sits inside the
          // retried block, so an OleDbException there also runs ExecuteNonQuery again.
          var retryCount = 5;
          while (retryCount > 0)
          {
            try
            {
              cmd.ExecuteNonQuery();
              identity = dbContext.GetIdentity();
              break;
            }
            catch (OleDbException) // opgetreden op mijn netbook; soms geeft opvolgende command te snel een exception
            {
              retryCount--;

              if (retryCount <= 0)
                throw;
              Thread.Sleep(200);
            }
            catch (Exception excep)
            {
              // Any other exception ends the loop at once.
              throw new ApplicationException(excep.Message, excep);
            }
          }
        }

        // Runs on the same open context after the command is disposed, with the table name,
        // maxCount and the identity just read.
        Common.DeleteOverflow(dbContext, "EventLog", maxCount, identity);
      }
    }


    /// <summary>
    /// Returns all records
    /// </summary>
    public static IEnumerable<DTO.EventLog> GetAll()
    {
      var result = new List<DTO.EventLog>();
      // The query has no ORDER BY, so rows come back in whatever order the database returns them.
      const string sql = "SELECT   " +
                         "[ID],   " +
                         "[DateTime],   " +
                         "[Info],   " +
                         "[Data],   " +
                         "[Severity] " +
                         " FROM [EventLog]";
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        using (var cmd = dbContext.CreateDbCommand(sql))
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


    /// <summary>
    /// Deletes with given id
    /// </summary>
    public static void DeleteById(int id)
    {
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        // An id with no row deletes nothing and raises no error.
        using (var cmd = dbContext.CreateDbCommand("DELETE FROM EventLog WHERE [ID] = @par1"))
        {
          cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, id));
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
    }


    /// <summary>
    /// Deletes all records
    /// </summary>
    public static void DeleteAll()
    {
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        using (var cmd = dbContext.CreateDbCommand("DELETE FROM EventLog"))
        {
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
    }


    private static DTO.EventLog ReaderToDto(System.Data.Common.DbDataReader reader, DbContext dbContext)
    {
      var eventLog = new DTO.EventLog();
      eventLog.Id = dbContext.GetInt(reader["ID"]);
      // DateTime uses the typed reader accessor rather than GetDateNullable, so the column must
      // hold a value; Info and Data go through GetString, which turns NULL into an empty string.
      eventLog.DateTime = reader.GetDateTime(reader.GetOrdinal("DateTime"));
      eventLog.Info = dbContext.GetString(reader["Info"]);
      eventLog.Data = dbContext.GetString(reader["Data"]);
      eventLog.Severity = dbContext.GetInt(reader["Severity"]);
      return eventLog;
    } //ReaderToDto
  } // static class EventLog
} // namespace DAL
