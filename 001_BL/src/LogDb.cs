/*
 * Passes result-log and event-log inserts, reads and deletes straight to the data layer. Each
 * insert first reads the MaxLogSize main configuration value as an integer and passes it to the
 * data layer with the entry, so that setting is fetched again on every insert.
 */
using System.Collections.Generic;
using Cylerio.CommonLibrary.Extensions;

namespace BL
{
    public static class ResultLog
    {
        public static void Insert(DTO.ResultLog resultLog)
        {
            DAL.ResultLog.Insert(resultLog, MainConfiguration.GetByKeyAsEnum(DTO.Enums.MainConfigKey.MaxLogSize).GetInt32Value);
        }

        public static IEnumerable<DTO.ResultLogWithParents> GetAllWithParents()
        {
            return DAL.ResultLog.GetAllWithParents();
        }

        public static void DeleteById(int id)
        {
            DAL.ResultLog.DeleteById(id);
        }

        public static void DeleteAll()
        {
            DAL.ResultLog.DeleteAll();
        }
    }

    /// <summary>
    /// Mirrors ResultLog for general entries that carry a data text; LogWriter sends messages here
    /// when they have no positive transformation id.
    /// </summary>
    public static class EventLog
    {
        public static void Insert(DTO.EventLog eventLog)
        {
            DAL.EventLog.Insert(eventLog, MainConfiguration.GetByKeyAsEnum(DTO.Enums.MainConfigKey.MaxLogSize).GetInt32Value);
        }

        public static IEnumerable<DTO.EventLog> GetAll()
        {
            return DAL.EventLog.GetAll();
        }

        public static void DeleteById(int id)
        {
            DAL.EventLog.DeleteById(id);
        }

        public static void DeleteAll()
        {
            DAL.EventLog.DeleteAll();
        }
    }
}
