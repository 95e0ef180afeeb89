/*
 * Loads, saves and deletes a job's transformation rows through DbContext commands, and converts
 * each row to a DTO.Transformation. GetById and GetByJobId run a SELECT that joins Transformation
 * to itself to get the dependent transformation's name, then pass each row to ReaderToDto.
 * ReaderToDto loads sources, filters and the definition through ReadRelatedData, one level
 * shallower, while childLevel is above zero. Save probes for the id and picks Insert or Update;
 * for SendData definitions both store SendData as JSON in the DestinationDirectory column.
 * SaveTransformations orders a job's saves so new ids reach the transformations that depend on
 * them, and deletes remove child rows before the transformation row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Diagnostics;
using System.Data;

namespace DAL
{
    public static class Transformation
    {
        /// <summary>
        /// Process-wide lock object for SaveTransformations, so only one thread at a time runs its
        /// save loop.
        /// </summary>
        private static readonly object DummyObjectForLocking = new object();

        /// <summary>
        /// Opens its own context, runs the context-based overload and disposes the context once the
        /// DTO, with any children read to childLevel, is built.
        /// </summary>
        public static DTO.Transformation GetById(int id, int childLevel, DTO.ChangeDetector changeLog)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                return
                    GetById(id, dbContext, childLevel, changeLog);
            }
        }

        /// <summary>
        /// Returns null when no row has this id, otherwise the DTO from ReaderToDto. The reader is
        /// still open while ReaderToDto reads child rows, which is why ReaderToDto may switch to a
        /// second context. Any failure is rethrown as ApplicationException with the same message
        /// and the original as inner exception.
        /// </summary>
        internal static DTO.Transformation GetById(int id, DbContext dbContext, int childLevel, DTO.ChangeDetector changeLog)
        {
            // The LEFT JOIN keeps rows with no dependent transformation and leaves
            // DependentTransformationName null for them.
            using (DbCommand cmd = dbContext.CreateDbCommand(@"SELECT Tf.ID,
                    Tf.JobID,
                    Tf.SequenceNumber,
                    Tf.TransformationDefName,
                    Tf.TransformationName,
                    Tf.Description,
                    Tf.AutoLink,
                    Tf.DestinationDirectory,
                    Tf.FileName,
                    Tf.PollingInterval,
                    Tf.DependentTransformationID,
                    Tf.AuthenticationEnabled,
                    Tf.UserId,
                    Tf.Password,
                    Tf.CheckSourceTimestamp,
                    DepTf.TransformationName AS DependentTransformationName
                    FROM [Transformation] Tf
                    LEFT JOIN [Transformation] AS DepTf ON Tf.DependentTransformationID = DepTf.ID
                   WHERE Tf.ID = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, id));
                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        // Reads only the first row; ID is matched exactly, so at most one row is
                        // expected.
                        if (reader.Read())
                        {
                            return ReaderToDto(reader, dbContext, childLevel, changeLog);
                        }
                        else return null;
                    }
                }
                catch (Exception ex) { throw new ApplicationException(ex.Message, ex); }
            }

        }

        /// <summary>
        /// Public, but it needs an open context from the caller, unlike GetSources, which also has
        /// an overload that creates its own.
        /// </summary>
        public static List<DTO.Filter> GetFilters(DTO.Transformation dtoTransformation, DbContext dbContext, int childLevel, DTO.ChangeDetector changeLog)
        {
            return Filter.GetByTransformationId(dtoTransformation.Id, dbContext, childLevel, changeLog);
        }

        /// <summary>
        /// Convenience overload: makes a short-lived context just for reading the sources.
        /// </summary>
        public static List<DTO.Source> GetSources(DTO.Transformation dtoTransformation, int childLevel, DTO.ChangeDetector changeLog)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                return
                    GetSources(dtoTransformation, dbContext, childLevel, changeLog);
            }
        }
        /// <summary>
        /// If the transformation does not exists it will be inserted, else it will be updated.
        /// Identity-field will be updated in the transformation-object
        /// </summary>
        public static void Save(DTO.Transformation dtoTransformation, bool includeSourcesAndFilters)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                Save(dtoTransformation, dbContext, includeSourcesAndFilters);
            }
        }

        /// <summary>
        /// A non-positive Id is treated as unsaved and inserted without a query. A positive Id with
        /// no row in the database is also inserted, and Insert then overwrites Id with the new
        /// identity. The existence probe uses childLevel 0 and a null change log, so it reads no
        /// child rows.
        /// </summary>
        internal static void Save(DTO.Transformation dtoTransformation, DbContext dbContext, bool includeSourcesAndFilters)
        {
            if (dtoTransformation.Id <= 0 ||
                GetById(dtoTransformation.Id, dbContext, 0, null) == null)
            {
                Insert(dtoTransformation, dbContext, includeSourcesAndFilters);
            }
            else
            {
                Update(dtoTransformation, dbContext, includeSourcesAndFilters);
            }
        }


        internal static List<DTO.Source> GetSources(DTO.Transformation dtoTransformation, DbContext dbContext, int childLevel, DTO.ChangeDetector changeLog)
        {
            return Source.GetByTransformationId(dtoTransformation.Id, dbContext, childLevel, changeLog);
        }

        private static void Insert(DTO.Transformation dtoTransformation, DbContext dbContext, bool includeSourcesAndFilters)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand(@"INSERT INTO Transformation " +
                @"([JobId], " +
                @"[SequenceNumber], " +
                @"[TransformationDefName], " +
                @"[TransformationName], " +
                @"[Description], " +
                @"[AutoLink], " +
                @"[DestinationDirectory], " +
                @"[FileName], " +
                @"[PollingInterval], " +
                @"[DependentTransformationId], " +
                @"[AuthenticationEnabled], " +
                @"[UserId], " +
                @"[Password], " +
                @"[CheckSourceTimestamp]) VALUES (@par1, @par2, @par3, @par4, @par5, @par6, @par7, @par8, @par9, @par10, @par11, @par12, @par13, @par14) "))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, dtoTransformation.JobId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.Int32, false, dtoTransformation.SequenceNumber));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, dtoTransformation.TransformationDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.String, false, dtoTransformation.TransformationName));
                cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, dtoTransformation.Description));
                cmd.Parameters.Add(dbContext.CreateParameter("par6", DbType.Boolean, false, dtoTransformation.AutoLink));
                // Reads TransformationDef, so the DTO's definition must be set before saving, even
                // though the DTO's TransformationDefName string is written too.
                if (dtoTransformation.TransformationDef.TransformationDefNameAsEnum == DTO.Enums.TransformationDefName.SendData)
                {
                    // Serialize SendData to string and store it in the database.
                    string sendDataAsString = Newtonsoft.Json.JsonConvert.SerializeObject(dtoTransformation.SendData);
                    // The SendData JSON takes the place of the directory in the
                    // DestinationDirectory column; ReaderToDto reverses this when the definition
                    // name is SendData.
                    cmd.Parameters.Add(dbContext.CreateParameter("par7", DbType.String, true, sendDataAsString));
                }
                else
                {
                    cmd.Parameters.Add(dbContext.CreateParameter("par7", DbType.String, true, dtoTransformation.DestinationDirectory));
                }
                cmd.Parameters.Add(dbContext.CreateParameter("par8", DbType.String, true, dtoTransformation.FileName));
                // PollingInterval is nullable; the true flag lets a null value be written as
                // database NULL.
                cmd.Parameters.Add(dbContext.CreateParameter("par9", DbType.DateTime, true, dtoTransformation.PollingInterval));
                // A null DependentTransformationId stores NULL, which the SELECT's LEFT JOIN turns
                // into a null DependentTransformationName.
                cmd.Parameters.Add(dbContext.CreateParameter("par10", DbType.Int32, true, dtoTransformation.DependentTransformationId));
                cmd.Parameters.Add(dbContext.CreateParameter("par11", DbType.Boolean, false, dtoTransformation.AuthenticationEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par12", DbType.String, true, dtoTransformation.UserId));
                cmd.Parameters.Add(dbContext.CreateParameter("par13", DbType.String, true, dtoTransformation.PassWord));
                cmd.Parameters.Add(dbContext.CreateParameter("par14", DbType.Boolean, false, dtoTransformation.CheckSourceTimestamp));
                try
                {
                    cmd.ExecuteNonQuery();
                    // The identity is read on the same context right after the insert; DTOs that
                    // read Id afterwards, such as sources, filters and dependents in
                    // SaveTransformations, rely on this new value.
                    dtoTransformation.Id = dbContext.GetIdentity();
                }
                catch (Exception ex) { throw new ApplicationException(ex.Message, ex); }
            }
            // With includeSourcesAndFilters false only the transformation row is written, and the
            // child lists are left untouched.
            if (!includeSourcesAndFilters) return;

            // Child rows get the new identity before SaveList runs, so they point at the row just
            // inserted and not at the old id (zero or negative).
            dtoTransformation.Sources.ForEach(s => s.TransformationId = dtoTransformation.Id);
            dtoTransformation.Filters.ForEach(f => f.TransformationId = dtoTransformation.Id);
            // Sources are saved before filters; both SaveList calls take the whole transformation
            // and the same context.
            Source.SaveList(dtoTransformation, dbContext);
            Filter.SaveList(dtoTransformation, dbContext);

        }

        /// <summary>
        /// Same column mapping as Insert, plus par15 for the WHERE clause. If no row matches the
        /// id, the command changes nothing and no error is raised here.
        /// </summary>
        private static void Update(DTO.Transformation dtoTransformation, DbContext dbContext, bool includeSourcesAndFilters)
        {
            StringBuilder commandText = new StringBuilder("UPDATE [Transformation] SET " +
                   @"[JobID] = @par1, " +
                   @"[SequenceNumber] = @par2, " +
                   @"[TransformationDefName] = @par3, " +
                   @"[TransformationName] = @par4, " +
                   @"[Description] = @par5, " +
                   @"[AutoLink] = @par6, " +
                   @"[DestinationDirectory] = @par7, " +
                   @"[FileName] = @par8, " +
                   @"[PollingInterval] = @par9, " +
                   @"[DependentTransformationId] = @par10, " +
                   @"[AuthenticationEnabled] = @par11, " +
                   @"[UserId] = @par12, " +
                   @"[Password] = @par13, " +
                   @"[CheckSourceTimestamp] = @par14 " +
                   @"WHERE [ID] = @par15;");
            using (DbCommand cmd = dbContext.CreateDbCommand(commandText.ToString()))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, dtoTransformation.JobId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.Int32, false, dtoTransformation.SequenceNumber));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, dtoTransformation.TransformationDefName));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.String, false, dtoTransformation.TransformationName));
                cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, dtoTransformation.Description));
                cmd.Parameters.Add(dbContext.CreateParameter("par6", DbType.Boolean, false, dtoTransformation.AutoLink));
                // Same SendData-or-directory choice as Insert, so a row's DestinationDirectory
                // column holds JSON only for SendData definitions.
                if (dtoTransformation.TransformationDef.TransformationDefNameAsEnum == DTO.Enums.TransformationDefName.SendData)
                {
                    // Serialize SendData to string and store it in the database.
                    string sendDataAsString = Newtonsoft.Json.JsonConvert.SerializeObject(dtoTransformation.SendData);
                    cmd.Parameters.Add(dbContext.CreateParameter("par7", DbType.String, true, sendDataAsString));
                }
                else
                {
                    cmd.Parameters.Add(dbContext.CreateParameter("par7", DbType.String, true, dtoTransformation.DestinationDirectory));
                }
                cmd.Parameters.Add(dbContext.CreateParameter("par8", DbType.String, true, dtoTransformation.FileName));
                cmd.Parameters.Add(dbContext.CreateParameter("par9", DbType.DateTime, true, dtoTransformation.PollingInterval));
                cmd.Parameters.Add(dbContext.CreateParameter("par10", DbType.Int32, true, dtoTransformation.DependentTransformationId));
                cmd.Parameters.Add(dbContext.CreateParameter("par11", DbType.Boolean, false, dtoTransformation.AuthenticationEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par12", DbType.String, true, dtoTransformation.UserId));
                cmd.Parameters.Add(dbContext.CreateParameter("par13", DbType.String, true, dtoTransformation.PassWord));
                cmd.Parameters.Add(dbContext.CreateParameter("par14", DbType.Boolean, false, dtoTransformation.CheckSourceTimestamp));
                cmd.Parameters.Add(dbContext.CreateParameter("par15", DbType.Int32, false, dtoTransformation.Id));
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { throw new ApplicationException(ex.Message, ex); }
            }
            if (!includeSourcesAndFilters) return;

            // Unlike Insert, TransformationId is not reassigned on the children here, so they must
            // already carry this transformation's id.
            Source.SaveList(dtoTransformation, dbContext);
            Filter.SaveList(dtoTransformation, dbContext);

        }

        /// <summary>
        /// Saves every transformation in the job, with its sources and filters, in an order that
        /// lets new identities reach the transformations that depend on them. A negative
        /// DependentTransformationId marks a dependency on a transformation that has no database id
        /// yet, and such items wait until that id is replaced.
        /// </summary>
        internal static void SaveTransformations(DTO.Job dtoJob, DbContext dbContext)
        {
            lock (DummyObjectForLocking)
            {

                // Works on a copy so that items can be removed while dtoJob.Transformations keeps
                // all entries.
                List<DTO.Transformation> dtoTransformationsNotDone = new List<DTO.Transformation>(dtoJob.Transformations);

                //Proces transformations from dtoTransformationsNotDone as long as there is a transformation in the list
                while (dtoTransformationsNotDone.Count > 0)
                {
                    //First process transformations defined as saved (has an id) and that are not dependent on other transformaitions
                    DTO.Transformation dtoTrans = dtoTransformationsNotDone.Find(t => t.Id > 0 && t.DependentTransformationId.GetValueOrDefault(0) >= 0);

                    // Already-saved transformations with no pending dependency go first, one per
                    // pass; saving them changes no ids.
                    if (dtoTrans != null)
                    {
                        Save(dtoTrans, dbContext, true);
                        dtoTransformationsNotDone.Remove(dtoTrans);
                    }
                    else
                    {
                        //Process any transformation that has an id == 0 and that does not depend on other transformaitions
                        dtoTrans = dtoTransformationsNotDone.Find(t => t.Id <= 0 && t.DependentTransformationId.GetValueOrDefault(0) >= 0);
                        if (dtoTrans != null)
                        {
                            // oldId is kept because dependents refer to the unsaved transformation
                            // by this temporary value. Example: B has DependentTransformationId -2
                            // and A has Id -2; after A is inserted with identity 57, B is changed
                            // to 57 and can then be picked.
                            int oldId = dtoTrans.Id;
                            Save(dtoTrans, dbContext, true);
                            int newId = dtoTrans.Id;
                            // Removed before the FindAll, so the transformation just saved is not
                            // rewritten by its own id change.
                            dtoTransformationsNotDone.Remove(dtoTrans);
                            //search for transformations that depends on dtoTrans, and update the dependetId to its new id
                            dtoTransformationsNotDone.FindAll(tf => tf.DependentTransformationId == oldId).ForEach(tf => tf.DependentTransformationId = newId);
                        }
                        else
                        {
                            // Reached when every item left waits on an id that no saved
                            // transformation replaced, for example a dependency on a missing item
                            // or a cycle. Without this throw the loop would never end.
                            if (dtoTransformationsNotDone.Count > 0) throw new ApplicationException("Corruption detected in job-definition. One or more dependant transformations could not be resolved");
                       }

                    }

                }

            }

        }

        /// <summary>
        /// Deletes every stored transformation of the job whose id is absent from
        /// dtoJob.Transformations. Example: the database holds 5, 6 and 7, the job lists 5 and 7,
        /// so only 6 is deleted. Because GetByJobId is called with childLevel int.MaxValue, each
        /// row's sources and filters are read before the comparison.
        /// </summary>
        internal static void DeleteNotInJob(DTO.Job dtoJob, DbContext dbContext)
        {
            // The whole list is read first; deletions happen only after the reader has been
            // closed.
            foreach (DTO.Transformation dboTransformation in
                GetByJobId(dtoJob.Id, dbContext, int.MaxValue, null))
            {
                int idInDb = dboTransformation.Id;
                if (!dtoJob.Transformations.Exists(e => e.Id == idInDb))
                {
                    DeleteById(idInDb, dbContext);
                }
            }
        }

        /// <summary>
        /// Removes all of the job's transformations together with their child rows, using the same
        /// DeleteById path as DeleteNotInJob.
        /// </summary>
        public static void DeleteByJobId(int jobId, DbContext dbContext)
        {
            foreach (DTO.Transformation dboTransformation in
                GetByJobId(jobId, dbContext, int.MaxValue, null))
            {
                DeleteById(dboTransformation.Id, dbContext);
            }
        }

        /// <summary>
        /// Child tables are cleared before the row itself, so rows that point at the transformation
        /// are gone when it is deleted.
        /// </summary>
        private static void DeleteById(int idInDb, DbContext dbContext)
        {
            //First Delete all rows in underlying tables (filters and sources)
            Source.DeleteByTransformationId(idInDb, dbContext);
            Filter.DeleteByTransformationId(idInDb, dbContext);
            // Result logs are removed along with sources and filters.
            ResultLog.DeleteByTransformationId(idInDb, dbContext);

            using (DbCommand cmd = dbContext.CreateDbCommand("DELETE FROM [Transformation] WHERE [Transformation].[ID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, idInDb));
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { throw new ApplicationException(ex.Message, ex); }
            }
            // Runs only after the row delete succeeded, and takes no context, unlike the other
            // deletions.
            ExecutedItem.DeleteByTransformationId(idInDb);

        }

        /// <summary>
        /// Opens and disposes its own context around the context-based overload.
        /// </summary>
        internal static List<DTO.Transformation> GetByJobId(int jobId, int childLevel, DTO.ChangeDetector changeLog)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetByJobId(jobId, dbContext, childLevel, changeLog);
            }
        }

        /// <summary>
        /// Returns an empty list when the job has no transformations. Rows come back ordered by
        /// SequenceNumber, so the list follows that order.
        /// </summary>
        internal static List<DTO.Transformation> GetByJobId(int jobId, DbContext dbContext, int childLevel, DTO.ChangeDetector changeLog)
        {
            List<DTO.Transformation> transformations = new List<DTO.Transformation>();
            // Column order differs from GetById's SELECT, which does no harm because ReaderToDto
            // reads every column by name.
            using (DbCommand cmd = dbContext.CreateDbCommand(@"SELECT Tf.ID,
    Tf.JobID,
    Tf.SequenceNumber,
    Tf.TransformationDefName,
    Tf.TransformationName,
    Tf.Description,
    Tf.AutoLink,
    Tf.DestinationDirectory,
    Tf.FileName,
    Tf.PollingInterval,
    Tf.DependentTransformationID,
    DepTf.TransformationName AS DependentTransformationName,
    Tf.AuthenticationEnabled,
    Tf.UserId,
    Tf.Password,
    Tf.CheckSourceTimestamp
  FROM [Transformation] Tf
  LEFT JOIN [Transformation] AS DepTf ON Tf.DependentTransformationID = DepTf.ID
  WHERE Tf.JobId = @par1
  ORDER BY Tf.SequenceNumber;"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, jobId));
                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        // ReaderToDto runs for each row while this reader is still open.
                        while (reader.Read())
                        {
                            transformations.Add(ReaderToDto(reader, dbContext, childLevel, changeLog));
                        }
                        return transformations;
                    }
                }
                catch (Exception ex) { throw new ApplicationException(ex.Message, ex); }

            }

        }

        /// <summary>
        /// Sources and filters get the reduced childLevel from ReaderToDto. The definition is
        /// looked up by its name alone, without the context.
        /// </summary>
        private static void ReadRelatedData(DTO.Transformation transformation, DbContext dbContext, int childLevel, DTO.ChangeDetector changeLog)
        {
            transformation.Sources = Transformation.GetSources(transformation, dbContext, childLevel, changeLog);
            transformation.Filters = Transformation.GetFilters(transformation, dbContext, childLevel, changeLog);
            // This is the only place in this class that sets TransformationDef, so DTOs read with
            // childLevel 0 come back without one.
            transformation.TransformationDef = TransformationDef.GetByTransformationDefName(transformation.TransformationDefName);

        }

        /// <summary>
        /// Builds the DTO from the current row and ties its change tracking to changeLog. Nullable
        /// columns map to null, and AuthenticationEnabled and CheckSourceTimestamp map to false
        /// when NULL. When childLevel is positive, related data is loaded one level shallower.
        /// Example: childLevel 1 loads sources and filters, which are then read with level 0.
        /// </summary>
        private static DTO.Transformation ReaderToDto(DbDataReader reader, DbContext dbContext, int childLevel, DTO.ChangeDetector changeLog)
        {
            DTO.Transformation transformation =
                     new DTO.Transformation(changeLog)
                     {
                         Id = dbContext.GetInt(reader["ID"]),
                         JobId = dbContext.GetInt(reader["JobId"]),
                         SequenceNumber = dbContext.GetInt(reader["SequenceNumber"]),
                         TransformationDefName = dbContext.GetString(reader["TransformationDefName"]),
                         TransformationName = dbContext.GetString(reader["TransformationName"]),
                         Description = dbContext.GetMemo(reader["Description"]),
                         AutoLink = dbContext.GetBool(reader["AutoLink"]),
                         FileName = dbContext.GetString(reader["FileName"]),
                         PollingInterval = !reader.IsDBNull(reader.GetOrdinal("PollingInterval")) ? (DateTime?)reader["PollingInterval"] : null,
                         DependentTransformationId = !reader.IsDBNull(reader.GetOrdinal("DependentTransformationId")) ? (int?)reader["DependentTransformationId"] : null,
                         DependentTransformationName = dbContext.GetString(reader["DependentTransformationName"]),
                         AuthenticationEnabled = !reader.IsDBNull(reader.GetOrdinal("AuthenticationEnabled")) && dbContext.GetBool(reader["AuthenticationEnabled"]),
                         UserId = dbContext.GetString(reader["UserId"]),
                         PassWord = dbContext.GetString(reader["Password"]),
                         CheckSourceTimestamp = !reader.IsDBNull(reader.GetOrdinal("CheckSourceTimestamp")) && dbContext.GetBool(reader["CheckSourceTimestamp"])
                     };

            // TransformationDef is only loaded further down, in ReadRelatedData, so the name
            // string is the only thing that can be checked at this point.
            if (transformation.TransformationDefName == DTO.Enums.TransformationDefName.SendData.ToString())  // String compare, because you can't convert the string to TransformationDefNameAsEnum.
            {
                // Deserialize SendData from json in database-field DestinationDirectory.
                string destinationDirectory = dbContext.GetString(reader["DestinationDirectory"]);
                // For a SendData row, an empty or NULL column leaves SendData as the constructor
                // left it.
                if (!String.IsNullOrEmpty(destinationDirectory))
                {
                    try
                    {
                        // Bad JSON does not stop the read: the exception is only traced, and the
                        // transformation is returned without the stored SendData.
                        DTO.SendData sendData = Newtonsoft.Json.JsonConvert.DeserializeObject<DTO.SendData>(destinationDirectory);
                        if (sendData != null)
                        {
                            // Every part of SendData is pointed at the transformation's own change
                            // detector, so edits to nested REST, OAuth2 or TCP settings are
                            // tracked together with the transformation.
                            sendData.DataChangedDetector = transformation.DataChangedDetector;
                            sendData.RestApiData.DataChangedDetector = transformation.DataChangedDetector;
                            sendData.RestApiData.Oauth2Data.DataChangedDetector = transformation.DataChangedDetector;
                            sendData.TcpData.DataChangedDetector = transformation.DataChangedDetector;
                            transformation.SendData = sendData;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Transformation::ReaderToDto: Exception " + ex.Message);
                    }
                }
            }
            else
            {
                // The column holds a plain directory only for definitions other than SendData.
                transformation.DestinationDirectory = dbContext.GetString(reader["DestinationDirectory"]);
            }


            if (childLevel > 0)
            {
                // For SqlClient, OleDb and MySql the child rows are read on a second context, because the
                // outer reader is still open on dbContext while this method runs. Other database
                // types reuse the same context.
                if (dbContext.CurrentDatabaseType == Cylerio.CommonLibrary.Database.DatabaseType.SqlClient ||
                    dbContext.CurrentDatabaseType == Cylerio.CommonLibrary.Database.DatabaseType.OleDb ||
                    dbContext.CurrentDatabaseType == Cylerio.CommonLibrary.Database.DatabaseType.MySql)
                {
                    // The second context is disposed as soon as the related data has been read,
                    // before control returns to the outer reader loop.
                    using (DbContext parallelContext = DataBaseSupport.CreateDbContext())
                    {
                        ReadRelatedData(transformation, parallelContext, childLevel - 1, changeLog);
                    }

                }
                else
                {
                    ReadRelatedData(transformation, dbContext, childLevel - 1, changeLog);
                }
            }
            // The DTO has the row's fields, and related data only when childLevel was above zero.
            return transformation;

        }


    }
}
