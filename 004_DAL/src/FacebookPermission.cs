/*
 * Reads every row of the FacebookPermission table, sorted by permission name, into a list of
 * DTO.FacebookPermission objects. The public overload opens a context and passes it to the private
 * overload, which runs the query and maps each row through ReaderToDto.
 */
using System;
using System.Collections.Generic;
using DTO;
using System.Data.Common;

namespace DAL
{
    public static class FacebookPermission
    {
        #region Select rutines

        public static IEnumerable<DTO.FacebookPermission> GetAllOrderByPermission()
        {
            using (DbContext db = DataBaseSupport.CreateDbContext())
            {
                // The list is filled completely before it is returned, so the caller still has all
                // the data after the context is disposed.
                return GetAllOrderByPermission(db);
            }
        }

        private static IEnumerable<DTO.FacebookPermission> GetAllOrderByPermission(DbContext dbContext)
        {
            List<DTO.FacebookPermission> result = new List<DTO.FacebookPermission>();
            const string queryString = "SELECT " +
                                               "[ID],        " +
                                               "[Permission],        " +
                                               "[DefaultValue] " +
                                       "  FROM [FacebookPermission] " +
                                       " ORDER BY [Permission]";

            using (DbCommand cmd = dbContext.CreateDbCommand(queryString))
            {
                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReaderToDto(reader, dbContext));
                        }
                        // An empty table gives an empty list, not null.
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while executing, reading or mapping rows is rethrown as
                    // ApplicationException, keeping the message and the original exception as the
                    // inner exception.
                    throw new ApplicationException(ex.Message, ex);
                }
            }

        }

        private static DTO.FacebookPermission ReaderToDto(DbDataReader reader, DbContext dbContext)
        {
            DTO.FacebookPermission list = new DTO.FacebookPermission
            {
                Id = dbContext.GetInt(reader["ID"]),
                Permission = dbContext.GetString(reader["Permission"]),
                DefaultValue = dbContext.GetBool(reader["DefaultValue"]),
            };
            return list;
        }

        #endregion
    }
}
