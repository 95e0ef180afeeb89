/*
 * Stores and reads result-log rows tied to a transformation, opening a DbContext from
 * DataBaseSupport in each public call. Insert writes one row with retries, reads its identity on
 * the same context and hands it to Common.DeleteOverflow together with maxCount. GetAllWithParents
 * joins each log to its transformation and job inside a transaction and maps rows through
 * ReaderToDto. DeleteByTransformationId instead runs on a context the caller supplies, so it can
 * share a connection with the caller's other statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Threading;

namespace DAL
{
  public static class ResultLog
  {

    /// <summary>
    /// adds a ResultLog-record to database
    /// </summary>
    public static void Insert(DTO.ResultLog dtoResultLog, int maxCount)
    {
      int identity = -1;
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        const string sql = "INSERT INTO ResultLog (" +
                           "[TransformationID], " +
                           "[DateTime], " +
                           "[Info], " +
                           "[Severity])" +
                           " VALUES (" +
                           "@par1, " + // TransformationID
                           "@par2, " + // DateTime
                           "@par3, " + // Info,
                           "@par4" + // Severity
                           ") ";
        using (var cmd = dbContext.CreateDbCommand(sql))
        {
          // TransformationId is the only parameter marked not nullable.
          cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, dtoResultLog.TransformationId));
          cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.DateTime, true, dtoResultLog.DateTime));
          cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, true, dtoResultLog.Info));
          cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.Int32, true, dtoResultLog.Severity));

          // Five attempts. Each OleDbException lowers teller and sleeps 100 ms. Trace: teller goes
          // 5→4, 4→3, 3→2, 2→1 with a sleep each time, then 1→0 rethrows unwrapped, after 400 ms
          // of sleeps in total. GetIdentity is inside the retried block, so an OleDbException
          // there repeats the INSERT too.
          const int aantal = 5;
          var teller = aantal;
          while (teller > 0)
          {
            try
            {
              cmd.ExecuteNonQuery();
              identity = dbContext.GetIdentity();
              break;
            }
            catch (OleDbException) // opgetreden op mijn netbook soms geeft 2e the geen record terug)
            {
              teller--;

              if (teller <= 0)
                throw;
              Thread.Sleep(100);
            }
            catch (Exception excep)
            {
              // Any other exception ends the loop at once, wrapped in ApplicationException.
              throw new ApplicationException(excep.Message, excep);
            }
          }

          // Reached only after a successful insert and identity read, because the loop ends by
          // break or by throwing; it runs on the same context while the command is still in scope.
          Common.DeleteOverflow(dbContext, "ResultLog", maxCount, identity);
        }
      }
    }


    /// <summary>
    /// Returns all records
    /// </summary>
    public static IEnumerable<DTO.ResultLogWithParents> GetAllWithParents()
    {
      var result = new List<DTO.ResultLogWithParents>();
      // The inner joins drop logs whose transformation or job row is missing. The parentheses join
      // Transformation to ResultLog before Job is joined. There is no ORDER BY.
      const string sql = "SELECT        " +
                         "ResultLog.ID, " +
                         "  ResultLog.TransformationID, " +
                         "  Transformation.TransformationName, " +
                         "  Job.JobName, " +
                         "  ResultLog.DateTime, " +
                         "  ResultLog.Info," +
                         "  ResultLog.Severity" +
                         "  FROM " +
                         "  Job" +
                         "  INNER JOIN (Transformation" +
                         "  INNER JOIN ResultLog" +
                         "   ON Transformation.ID = ResultLog.TransformationID)" +
                         "    ON Job.ID = Transformation.JobID";
      using (DbContext dbContext = DataBaseSupport.CreateDbContext())
      {
        using (var cmd = dbContext.CreateDbCommand(sql))
        {
          try
          {
            // The reader runs inside a transaction on the context's connection, and Commit is
            // called only after the reader is disposed; any exception that escapes skips Commit.
            cmd.Transaction = dbContext.Connection.BeginTransaction();

            using (var dr = cmd.ExecuteReader())
            {
              while (dr.Read())
              {
                try
                {
                  // An OleDbException while mapping a row is swallowed when its message contains
                  // "locked" or "deleted", so that row is skipped and reading goes on; any other
                  // one is rethrown and then wrapped by the outer catch.
                  var resultLog = ReaderToDto(dr, dbContext);
                  result.Add(
                    resultLog);
                }
                catch (OleDbException oexcep)
                {
                  // opgetreden bij shutdown; niet meer te testen, dus wat forceren...
                  if (!oexcep.Message.Contains("locked") && !oexcep.Message.Contains("deleted"))
                    throw;
                }
              }
            }
            cmd.Transaction.Commit();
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
        using (var cmd = dbContext.CreateDbCommand("DELETE FROM ResultLog WHERE [ID] = @par1"))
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
        using (var cmd = dbContext.CreateDbCommand("DELETE FROM ResultLog"))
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


    /// <summary>
    /// Uses the caller's context and deletes every log of that transformation; when no row matches,
    /// nothing is deleted and no error is raised.
    /// </summary>
    internal static void DeleteByTransformationId(int idInDb, DbContext dbContext)
    {
      const string sql = "DELETE FROM ResultLog WHERE [TransformationID] = @par1";
      using (var cmd = dbContext.CreateDbCommand(sql))
      {
        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, idInDb));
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


    private static DTO.ResultLogWithParents ReaderToDto(System.Data.Common.DbDataReader reader, DbContext dbContext)
    {
      var resultLogWithParents = new DTO.ResultLogWithParents();
      resultLogWithParents.Id = dbContext.GetInt(reader["ID"]);
      resultLogWithParents.JobName = dbContext.GetString(reader["JobName"]);
      resultLogWithParents.TransformationName = dbContext.GetString(reader["TransformationName"]);
      resultLogWithParents.TransformationId = dbContext.GetInt(reader["TransformationId"]);
      // DateTime uses the typed accessor, so the column must hold a value; JobName,
      // TransformationName and Info go through GetString, which turns NULL into an empty string.
      resultLogWithParents.DateTime = reader.GetDateTime(reader.GetOrdinal("DateTime"));
      resultLogWithParents.Info = dbContext.GetString(reader["Info"]);
      resultLogWithParents.Severity = dbContext.GetInt(reader["Severity"]);

      return resultLogWithParents;
    }
  }
}
