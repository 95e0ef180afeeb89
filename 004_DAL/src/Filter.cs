/*
 * Reads and writes rows of the Filter table as DTO.Filter objects, and can also load each filter's
 * properties through Property. Every query passes its reader rows to ReaderToDto. That method
 * loads properties only while childLevel is above zero, lowering it by one for each level down.
 * Saving goes SaveList, then Save, then Insert or Update, then Property.SaveList, and ends by
 * deleting stored filters that the transformation no longer lists. Deletes remove Property rows
 * before the Filter rows they point to. Only the public overload opens its own DbContext; the
 * internal methods run on the caller's context.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Data.Common;
using DTO;
using DTO.Enums;

using Cylerio.CommonLibrary.Database;
using DatabaseType = Cylerio.CommonLibrary.Database.DatabaseType;


namespace DAL
{
    public static class Filter
    {
        /// <summary>
        /// Shared by every call to SaveList in this process, so only one thread at a time runs the
        /// save-then-prune sequence.
        /// </summary>
        private static readonly Object Locker = new Object();

        /// <summary>
        /// Opens a context just for this read and disposes it once the list is built; nested
        /// property reads may still open their own contexts inside ReaderToDto.
        /// </summary>
        public static List<DTO.Filter> GetByTransformationId(int transformationId, int childLevel, ChangeDetector changeLog)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetByTransformationId(transformationId, dbContext, childLevel, changeLog);
            }
        }

        /// <summary>
        /// Returns every filter using the given definition name, or an empty list when none match.
        /// There is no ORDER BY, so the row order is whatever the database returns. Any failure is
        /// rethrown as ApplicationException with the same message and the original as inner
        /// exception.
        /// </summary>
        internal static List<DTO.Filter> GetByFilterDefName(string filterDefName, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            List<DTO.Filter> result = new List<DTO.Filter>();
            using (DbCommand cmd = dbContext.CreateDbCommand("SELECT [ID], [TransformationId], [FilterDefName], [SequenceNumber]" +
                                                                  "   FROM [Filter] " +
                                                                  "  WHERE [FilterDefName] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, filterDefName));

                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReaderToDto(reader, dbContext, childLevel, changeLog));
                        }
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Ordered by SequenceNumber, so callers get the filters in that sequence. ReaderToDto runs
        /// while this reader is still open, which is why it needs a second context on some database
        /// types.
        /// </summary>
        internal static List<DTO.Filter> GetByTransformationId(int transformationId, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            List<DTO.Filter> result = new List<DTO.Filter>();
            using (DbCommand cmd = dbContext.CreateDbCommand("SELECT [ID], [TransformationId], [FilterDefName], [SequenceNumber]" +
                                                                  "   FROM [Filter] " +
                                                                  "  WHERE [TransformationID] = @par1 " +
                                                                  "  ORDER BY SequenceNumber "
                                                                  ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));

                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReaderToDto(reader, dbContext, childLevel, changeLog));
                        }
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Id 0 or below always inserts. A positive Id inserts only when no row with that Id
        /// exists, and the insert then assigns a new Id. Properties are saved last, so they can
        /// pick up the final filter Id.
        /// </summary>
        internal static void Save(DTO.Filter filter, DbContext dbContext)
        {
            // childLevel 0 and a null changeLog make this a pure existence check, with no
            // properties or changes loaded.
            if (filter.Id > 0 && GetById(filter.Id, dbContext, 0, null) != null)
            {
                Update(filter, dbContext);
            }
            else
            {
                Insert(filter, dbContext);
            }
            // After an Insert, filter.Id already holds the new identity; Property.SaveList stamps
            // it onto every property before writing them.
            Property.SaveList(filter, dbContext);
        }

        /// <summary>
        /// Overwrites all three columns of the row with the filter's Id. The affected-row count is
        /// not read.
        /// </summary>
        private static void Update(DTO.Filter filter, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("UPDATE [Filter]" +
                                                                  " SET [TransformationId] = @par1, [FilterDefName] = @par2, [SequenceNumber] = @par3" +
                                                                  " WHERE [ID] = @par4;"
                                                                  ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, filter.TransformationId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, filter.FilterDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.Int32, false, filter.SequenceNumber));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.Int32, false, filter.Id));

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Inserts a new row, then updates filter.Id and its properties' FilterId to the generated
        /// key.
        /// </summary>
        private static void Insert(DTO.Filter filter, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("INSERT INTO [Filter] ([TransformationId], [FilterDefName], [SequenceNumber])" +
                                                                  "VALUES (@par1, @par2, @par3) "
                                                                  ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, filter.TransformationId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, filter.FilterDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.Int32, false, filter.SequenceNumber));

                try
                {
                    cmd.ExecuteNonQuery();
                    // Read right after the insert on the same context, so the generated key
                    // belongs to this row.
                    filter.Id = dbContext.GetIdentity();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }

            // Gives in-memory properties the new filter Id at once. Property.SaveList assigns the
            // same value again before saving.
            filter.Properties.ForEach(delegate (DTO.Property property)
            {
                property.FilterId = filter.Id;
            });
        }

        /// <summary>
        /// Returns null when no row matches, otherwise the first row mapped through ReaderToDto.
        /// </summary>
        private static DTO.Filter GetById(int id, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("SELECT [ID], [TransformationId], [FilterDefName], [SequenceNumber]" +
                                                                  "   FROM [Filter] " +
                                                                  "  WHERE [ID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, id));

                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return null;
                        }
                        return ReaderToDto(reader, dbContext, childLevel, changeLog);
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Properties go first because their delete finds them through a subquery on Filter. If the
        /// filters were deleted first, that subquery would match nothing and the property rows
        /// would remain.
        /// </summary>
        internal static void DeleteByTransformationId(int transformationId, DbContext dbContext)
        {
            Property.DeleteByTransformationId(transformationId, dbContext);

            using (DbCommand cmd = dbContext.CreateDbCommand("DELETE FROM [Filter] WHERE [TransformationID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Deletes the filter's properties, then the filter row itself; an Id with no row deletes
        /// nothing and raises no error.
        /// </summary>
        internal static void DeleteById(int id, DbContext dbContext)
        {
            Property.DeleteByFilterId(id, dbContext);

            using (DbCommand cmd = dbContext.CreateDbCommand("DELETE FROM [Filter] WHERE [ID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, id));

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Upserts every filter in the transformation, then reloads its stored filters and deletes
        /// those whose Id is not in the list. Example: the list holds filter 5 and a new filter
        /// that gets Id 9 on insert; the database has 5, 7 and 9, so only 7 is deleted. The reload
        /// uses childLevel int.MaxValue, so it also loads the properties of every stored filter.
        /// </summary>
        internal static void SaveList(DTO.Transformation dtoTransformation, DbContext dbContext)
        {
            lock (Locker)
            {
                foreach (DTO.Filter filter in dtoTransformation.Filters)
                {
                    DAL.Filter.Save(filter, dbContext);
                }

                // remove outdated filters
                List<DTO.Filter> dbFilters = DAL.Filter.GetByTransformationId(dtoTransformation.Id, dbContext, int.MaxValue, null);
                foreach (DTO.Filter filterInDb in dbFilters)
                {
                    // Copied to a local so the delegate below compares against this iteration's
                    // Id.
                    int idInDb = filterInDb.Id;
                    // This check runs after the saves, so newly inserted filters already carry
                    // their database Ids and are kept.
                    if (!dtoTransformation.Filters.Exists(delegate (DTO.Filter dtoFilter) { return dtoFilter.Id == idInDb; }))
                    {
                        DAL.Filter.DeleteById(idInDb, dbContext);
                    }
                }
            }
        }

        /// <summary>
        /// Maps one reader row to a filter. With childLevel above zero it loads the properties at
        /// childLevel - 1 and sorts them. FilterDef is looked up by name whatever childLevel is.
        /// </summary>
        private static DTO.Filter ReaderToDto(DbDataReader reader, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            DTO.Filter filter = new DTO.Filter(changeLog);
            filter.Id = dbContext.GetInt(reader["ID"]);
            filter.FilterDefName = dbContext.GetString(reader["FilterDefName"]);
            filter.SequenceNumber = dbContext.GetInt(reader["SequenceNumber"]);
            filter.TransformationId = dbContext.GetInt(reader["TransformationID"]);
            if (childLevel > 0)
            {
                // The other database types reuse the caller's context while the outer reader is
                // still open.
                if ((dbContext.CurrentDatabaseType == DatabaseType.MsSql) ||
                    (dbContext.CurrentDatabaseType == DatabaseType.MySql))
                {
                    // with sqlClient and mySqlClient the reader has to be finished before be can use it again. So we have to use a new db context for retrieving the properties.
                    using (DbContext dbContext2 = DataBaseSupport.CreateDbContext())
                    {
                        filter.Properties = DAL.Property.GetByFilterId(filter.Id, dbContext2, childLevel - 1, changeLog);
                    }
                }
                else
                {
                    filter.Properties = DAL.Property.GetByFilterId(filter.Id, dbContext, childLevel - 1, changeLog);
                }
                // Sorts by the definition's SequenceNumber. Properties without a definition get
                // 999 in Property.ReaderToDto, so they come after any lower number. List.Sort is
                // not stable, so properties with equal numbers may change order.
                filter.Properties.Sort(delegate (DTO.Property p1, DTO.Property p2) { return p1.PropertyDef.SequenceNumber.CompareTo(p2.PropertyDef.SequenceNumber); });
            }

            // Looked up only by name, without this context.
            filter.FilterDef = FilterDef.GetByFilterDefName(filter.FilterDefName);
            return filter;
        }
    }
}
