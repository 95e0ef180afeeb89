/*
 * Maps rows of the Property table to DTO.Property objects and back; each row belongs to one filter
 * through FilterID. ReaderToDto attaches the PropertyDef matching the row's filter and property
 * definition names, or builds a placeholder when no definition is found. Save picks insert or
 * update for one property. SaveList saves all of a filter's properties and then deletes that
 * filter's rows whose Ids were not just saved. The two delete methods remove rows by filter or by
 * every filter of a transformation. Database errors are rethrown as ApplicationException with the
 * original as inner exception.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Data.Common;
using DTO;

using Cylerio.CommonLibrary.Database;


namespace DAL
{
    public static class Property
    {
        /// <summary>
        /// Returns null when no row has this Id, otherwise the first matching row. It is used by
        /// Save as an existence check.
        /// </summary>
        internal static DTO.Property GetById(int id, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("SELECT [ID]," +
                                                                  "        [FilterDefName]," +
                                                                  "        [PropertyDefName]," +
                                                                  "        [FilterID]," +
                                                                  "        [PropertyValue]" +
                                                                  "   FROM [Property] " +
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
                        return ReaderToDto(reader, dbContext, changeLog);
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Returns every property of the filter, or an empty list. There is no ORDER BY;
        /// Filter.ReaderToDto sorts the result by definition SequenceNumber afterwards.
        /// </summary>
        internal static List<DTO.Property> GetByFilterId(int filterId, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            List<DTO.Property> result = new List<DTO.Property>();
            using (DbCommand cmd = dbContext.CreateDbCommand("SELECT [ID]," +
                                                                  "        [FilterDefName]," +
                                                                  "        [PropertyDefName]," +
                                                                  "        [FilterId]," +
                                                                  "        [PropertyValue]" +
                                                                  "   FROM [Property] " +
                                                                  "  WHERE [FilterID] = @par1 "
                                                                  ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, filterId));

                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReaderToDto(reader, dbContext, changeLog));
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
        /// Id 0 or below inserts without querying. A positive Id is looked up first, and a missing
        /// row is inserted with a newly assigned Id instead of updated.
        /// </summary>
        public static void Save(DTO.Property property, DbContext dbContext)
        {
            DTO.Property tmp = null;
            if (property.Id > 0)
            {
                tmp = GetById(property.Id, dbContext, 0, null);
            }

            if (tmp == null)
            {
                Insert(property, dbContext);
            }
            else
            {
                Update(property, dbContext);
            }
        }

        /// <summary>
        /// Overwrites all four columns of the row with the property's Id, including FilterId, so a
        /// property can be moved to another filter.
        /// </summary>
        private static void Update(DTO.Property property, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("UPDATE [Property] " +
                                                                  "   SET [FilterDefName] = @par1," +
                                                                  "       [PropertyDefName] = @par2," +
                                                                  "       [FilterId] = @par3," +
                                                                  "       [PropertyValue] = @par4" +
                                                                  " WHERE [ID] = @par5;"
                                                                 ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, property.FilterDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, property.PropertyDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.Int32, false, property.FilterId));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.String, false, property.PropertyValue));
                cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.Int32, false, property.Id));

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
        /// The Id read back here is what SaveList later uses to decide which rows to keep.
        /// </summary>
        private static void Insert(DTO.Property property, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("INSERT INTO [Property]" +
                                                                  "       ([FilterDefName]," +
                                                                  "        [PropertyDefName]," +
                                                                  "        [FilterId]," +
                                                                  "        [PropertyValue])" +
                                                                  " VALUES (@par1, @par2, @par3, @par4) "
                                                                  ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, property.FilterDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, property.PropertyDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.Int32, false, property.FilterId));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.String, false, property.PropertyValue));

                try
                {
                    cmd.ExecuteNonQuery();
                    // Read on the same context right after the insert, so it returns this row's
                    // generated key.
                    property.Id = dbContext.GetIdentity();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Deletes the properties of every filter in the transformation through a subquery on
        /// Filter. It must run while those Filter rows still exist.
        /// </summary>
        public static void DeleteByTransformationId(int transformationId, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("DELETE FROM [Property] WHERE [Property].[FilterID] " +
                                                                  " IN (SELECT [Filter].[ID] FROM [Filter] " +
                                                                  "      WHERE [Filter].[TransformationID] = @par1)"))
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
        /// Deletes all properties of one filter; a filter with none deletes nothing and raises no
        /// error.
        /// </summary>
        public static void DeleteByFilterId(int filterId, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("DELETE FROM [Property] WHERE [Property].[FilterID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, filterId));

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
        /// Saves the filter's properties, then removes stored properties of that filter that are no
        /// longer in the list. An empty list returns before any statement runs, so that filter's
        /// existing rows are left as they are.
        /// </summary>
        internal static void SaveList(DTO.Filter filter, DbContext dbContext)
        {
            if (filter.Properties.Count == 0)
            {
                return;
            }

            // A different lock from Filter.Locker. When Filter.SaveList calls this, the thread
            // holds both locks, taken in that order.
            lock (DummyObjectForLocking)
            {
                foreach (DTO.Property p in filter.Properties)
                {
                    // Stamped before each save, so inserts and updates write the current filter Id
                    // even for properties created before the filter had one.
                    p.FilterId = filter.Id;
                    DAL.Property.Save(p, dbContext);
                }

                // Builds the keep-list from the Ids just saved. Example: Ids 4 and 11 give "4, 11,
                // 0".
                StringBuilder sb = new StringBuilder();
                foreach (DTO.Property p in filter.Properties)
                {
                    sb.Append(p.Id.ToString() + ", ");
                }
                // Completes the list after the last ", " and keeps it from being empty.
                sb.Append("0");

                // Only integers from property Ids are put into the SQL text; the filter Id is
                // passed as a parameter.
                string sSql = "DELETE FROM [Property] WHERE [FilterID] = @par1 AND [ID] NOT IN (" + sb.ToString() + ")";

                using (DbCommand cmd = dbContext.CreateDbCommand(sSql))
                {
                    cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, filter.Id));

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
        }

        /// <summary>
        /// Maps one reader row. PropertyValue is read with GetMemo, while the name columns use
        /// GetString.
        /// </summary>
        private static DTO.Property ReaderToDto(DbDataReader reader, DbContext dbContext, ChangeDetector changeLog)
        {
            DTO.Property property = new DTO.Property(changeLog);
            property.Id = dbContext.GetInt(reader["ID"]);
            property.FilterDefName = dbContext.GetString(reader["FilterDefName"]);
            property.PropertyDefName = dbContext.GetString(reader["PropertyDefName"]);
            property.FilterId = dbContext.GetInt(reader["FilterId"]);
            property.PropertyValue = dbContext.GetMemo(reader["PropertyValue"]);

            // Looked up by both definition names, without this context.
            DTO.PropertyDef propertyDef = PropertyDef.GetByDefNames(property.FilterDefName, property.PropertyDefName);
            if (propertyDef == null)
            { // create dynamicaly
                // Placeholder for a row whose definition is not found, so callers always get a
                // non-null PropertyDef. SequenceNumber 999 puts it after definitions with lower
                // numbers when Filter.ReaderToDto sorts.
                propertyDef = new DTO.PropertyDef();
                propertyDef.DataType = DTO.Enums.DataType.Unknown.ToString();
                propertyDef.DefaultValue = "";
                propertyDef.FilterDefName = property.FilterDefName;
                propertyDef.PropertyDefName = property.PropertyDefName;
                propertyDef.Label = "Unknown property";
                propertyDef.SequenceNumber = 999;
            }
            property.PropertyDef = propertyDef;

            return property;
        }
        /// <summary>
        /// Lock object for SaveList. Static initializers run before any static method of the class,
        /// so the declaration at the end does not matter.
        /// </summary>
        private static readonly Object DummyObjectForLocking = new Object();
    }
}
