/*
 * Stores and queries embedded items, each a string tied to a job and a source, with an optional
 * last-fetched time. Each public method opens its own DbContext from DataBaseSupport, passes it to
 * an internal overload and disposes it when that call returns. Callers that already hold a context
 * can chain the internal overloads on one connection. Every database failure is rethrown as an
 * ApplicationException with the same message and the original exception as its inner exception.
 * Rows become DTO.EmbeddedItem objects through ReaderToDto, and ProcessList combines a read and
 * conditional inserts to register new filenames for a job.
 */
using DTO;
using System;
using System.Collections.Generic;
using System.Data;

namespace DAL
    {
    public static class EmbeddedItem
        {

#region Public methods

        /// <summary>
        /// Opens a fresh context for this one query, so the returned list is fully built before the
        /// context is disposed.
        /// </summary>
        public static List<DTO.EmbeddedItem> GetByJobId(int jobId, int childLevel)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                return GetByJobId(jobId, dbContext, childLevel);
                }
            }
        /// <summary>
        /// Returns every row whose JobID equals jobId, in whatever order the database yields them,
        /// or an empty list when the job has none.
        /// </summary>
        internal static List<DTO.EmbeddedItem> GetByJobId(int jobId, DbContext dbContext, int childLevel)
            {
            var embeddedItems = new List<DTO.EmbeddedItem>();
            using (var cmd = dbContext.CreateDbCommand(@"SELECT [ID], [JobId], [SourceId], [Item], [LastFetched]   FROM [EmbeddedItem]   WHERE [JobID] = @par1"))
                {
                // The job id travels as a typed Int32 parameter rather than being pasted into the
                // SQL text.
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, jobId));
                try
                    {
                    using (var reader = cmd.ExecuteReader())
                        {
                        while (reader.Read())
                            {
                            embeddedItems.Add(ReaderToDto(reader, dbContext, childLevel));
                            }
                        // Returning inside the using block still disposes the reader before the
                        // caller receives the list.
                        return embeddedItems;
                        }
                    }
                catch (Exception e)
                    {
                    // Any failure, from the reader or from the row mapping, reaches the caller as
                    // ApplicationException, so callers catch that type rather than the provider's
                    // own.
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static List<DTO.EmbeddedItem> GetBySourceId(int sourceId, int childLevel)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                return GetBySourceId(sourceId, dbContext, childLevel);
                }
            }
        /// <summary>
        /// Same read as GetByJobId but filtered on SourceID, so it can return items that belong to
        /// several jobs.
        /// </summary>
        internal static List<DTO.EmbeddedItem> GetBySourceId(int sourceId, DbContext dbContext, int childLevel)
            {
            var embeddedItems = new List<DTO.EmbeddedItem>();
            using (var cmd = dbContext.CreateDbCommand(@"SELECT [ID], [JobId], [SourceId], [Item], [LastFetched]   FROM [EmbeddedItem]   WHERE [SourceID] = @par1"))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, sourceId));
                try
                    {
                    using (var reader = cmd.ExecuteReader())
                        {
                        while (reader.Read())
                            {
                            embeddedItems.Add(ReaderToDto(reader, dbContext, childLevel));
                            }
                        return embeddedItems;
                        }
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static void Insert(DTO.EmbeddedItem embeddedItem)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                Insert(embeddedItem, dbContext);
                }
            }
        /// <summary>
        /// Only JobId, SourceId and Item are written; LastFetched is not part of the insert, and
        /// any Id already on the DTO is ignored and then overwritten.
        /// </summary>
        internal static void Insert(DTO.EmbeddedItem embeddedItem, DbContext dbContext)
            {
            using (var cmd = dbContext.CreateDbCommand(@"INSERT INTO EmbeddedItem ([JobId], [SourceId], [Item]) VALUES (@par1, @par2, @par3) "))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, embeddedItem.JobId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.Int32, false, embeddedItem.SourceId));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, embeddedItem.Item));
                try
                    {
                    cmd.ExecuteNonQuery();

                    // The new identity is read after ExecuteNonQuery on the same context, which is
                    // why both steps share dbContext; the DTO is updated in place so the caller
                    // sees its database id.
                    embeddedItem.Id = dbContext.GetIdentity();
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static void Delete(DTO.EmbeddedItem embeddedItem)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                Delete(embeddedItem, dbContext);
                }
            }
        /// <summary>
        /// Deletes by the DTO's Id alone; when no row has that id, nothing is removed and no error
        /// is raised, because the affected-row count is not checked.
        /// </summary>
        internal static void Delete(DTO.EmbeddedItem embeddedItem, DbContext dbContext)
            {
            using (var cmd = dbContext.CreateDbCommand(@"DELETE FROM [EmbeddedItem] WHERE [ID] = @par1"))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, embeddedItem.Id));
                try
                    {
                    cmd.ExecuteNonQuery();
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static void DeleteByJobId(int jobId)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                DeleteByJobId(jobId, dbContext);
                }
            }
        /// <summary>
        /// Removes every item of the job in one statement, whatever source each came from.
        /// </summary>
        internal static void DeleteByJobId(int jobId, DbContext dbContext)
            {
            using (var cmd = dbContext.CreateDbCommand(@"DELETE FROM [EmbeddedItem] WHERE [JobID] = @par1"))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, jobId));
                try
                    {
                    cmd.ExecuteNonQuery();
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static void DeleteByTransformationId(int transformationId)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                DeleteByTransformationId(transformationId, dbContext);
                }
            }
        internal static void DeleteByTransformationId(int transformationId, DbContext dbContext)
            {
            // The subquery collects the ids of all sources of the transformation, and items
            // pointing at any of them are deleted; for example, if transformation 7 owns sources 3
            // and 4, items with SourceID 3 or 4 go.
            using (var cmd = dbContext.CreateDbCommand(@"DELETE FROM [EmbeddedItem] WHERE [EmbeddedItem].[SourceID] IN (SELECT [Source].[ID] FROM Source WHERE [Source].[TransformationID] = @par1)"))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
                try
                    {
                    cmd.ExecuteNonQuery();
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static void DeleteBySourceId(int sourceId)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                DeleteBySourceId(sourceId, dbContext);
                }
            }
        /// <summary>
        /// Deletes every item of the source across all jobs; an unknown id simply deletes nothing.
        /// </summary>
        internal static void DeleteBySourceId(int sourceId, DbContext dbContext)
            {
            using (var cmd = dbContext.CreateDbCommand(@"DELETE FROM [EmbeddedItem] WHERE [SourceID] = @par1"))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, sourceId));
                try
                    {
                    cmd.ExecuteNonQuery();
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        /// <summary>
        /// Returns true if a matching embedded item exists
        /// </summary>
        /// <param name="sourceId">SourceID of the Web page</param>
        /// <param name="item">Item</param>
        /// <returns>Returns true if a matching embedded item exists</returns>
        public static bool ItemExists(int sourceId, string item)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                return ItemExists(sourceId, item, dbContext);
                }
            }
        /// <summary>
        /// Matches SourceID and Item exactly as given, with no trimming or normalising of the
        /// string.
        /// </summary>
        internal static bool ItemExists(int sourceId, string item, DbContext dbContext)
            {
            using (var cmd = dbContext.CreateDbCommand(@"SELECT [ID]   FROM [EmbeddedItem]   WHERE [SourceID] = @par1     AND [Item] = @par2 "))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, sourceId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, item));
                try
                    {
                    using (var reader = cmd.ExecuteReader())
                        {
                        // Read returns true as soon as one matching row exists, so duplicates do
                        // not change the result and the reader is not walked further.
                        return reader.Read();
                        }
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }

        public static DTO.EmbeddedItem GetByJobIdAndItem(int jobId, string sourcePath)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                return GetByJobIdAndItem(jobId, sourcePath, dbContext);
                }
            }
        /// <summary>
        /// Despite the parameter name, sourcePath is compared with the Item column, and the filter
        /// is on JobID, not SourceID.
        /// </summary>
        internal static DTO.EmbeddedItem GetByJobIdAndItem(int jobId, string sourcePath, DbContext dbContext)
            {
            using (var cmd = dbContext.CreateDbCommand(@"SELECT [ID], [JobId], [SourceId], [Item], [LastFetched]   FROM [EmbeddedItem]  WHERE [JobID] = @par1    AND [Item] = @par2 "))
                {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, jobId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, sourcePath));
                try
                    {
                    using (var reader = cmd.ExecuteReader())
                        {
                        if (reader.Read())
                            {
                            // With several matching rows only the first row read is returned, and
                            // without ORDER BY that row is not fixed.
                            return ReaderToDto(reader, dbContext, 0);
                            }
                        else // not found
                            {
                            // A missing match yields null rather than an exception, so callers
                            // must check the result.
                            return null;
                            }
                        }
                    }
                catch (Exception e)
                    {
                    throw new ApplicationException(e.Message, e);
                    }
                }
            }
        /// <summary>
        /// Maps the current reader row by column name; the reader must already be positioned on a
        /// row by a successful Read.
        /// </summary>
        private static DTO.EmbeddedItem ReaderToDto(System.Data.Common.DbDataReader reader, DbContext dbContext, int childLevel)
            {
            // Id, JobID, SourceID and Item go through the context's GetInt and GetString helpers,
            // while a database NULL in LastFetched becomes a null DateTime? instead of a cast
            // failure.
            var embeddedItem = new DTO.EmbeddedItem
                {
                Id = dbContext.GetInt(reader["ID"]),
                JobId = dbContext.GetInt(reader["JobID"]),
                SourceId = dbContext.GetInt(reader["SourceID"]),
                Item = dbContext.GetString(reader["Item"]),
                LastFetched = reader.IsDBNull(reader.GetOrdinal("LastFetched")) ? (DateTime?)null : (DateTime?)reader["LastFetched"]
                };
            return embeddedItem;
            }
        /// <summary>
        /// Opens one context and reuses it for the initial read and for every insert that follows.
        /// </summary>
        public static void ProcessList(IEnumerable<string> embeddedFilenames, int jobId, int sourceId)
            {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                {
                ProcessList(embeddedFilenames, jobId, sourceId, dbContext);
                }
            }
        /// <summary>
        /// One static lock object, shared by every ProcessList call in the process, so their
        /// read-then-insert sequences run one after another.
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// Adds a row for each filename that the job does not already have, tagging new rows with
        /// sourceId; filenames already present are left untouched.
        /// </summary>
        internal static void ProcessList(IEnumerable<string> embeddedFilenames, int jobId, int sourceId, DbContext dbContext)
            {
            lock (Locker)
                {
                // The job's existing items are loaded once, before the loop; rows inserted during
                // the loop are not added to this list, so a filename listed twice in
                // embeddedFilenames is inserted twice.
                var embeddedItems = GetByJobId(jobId, dbContext, childLevel: 0);

                foreach (var filename in embeddedFilenames)
                    {
                    // A local copy of the loop variable is what the Exists lambda below captures.
                    var fileName = filename;
                    // The check looks at JobId and Item only, so an item already stored under
                    // another source of the same job blocks the insert; for example, if job 5
                    // holds "a.css" from source 2, a call with source 9 and ["a.css", "b.js"]
                    // inserts only "b.js", with SourceId 9.
                    if (!embeddedItems.Exists(e => (e.JobId == jobId) && (e.Item == fileName)))
                        {
                        // Each insert goes through the shared context, so its identity lookup uses
                        // the same connection as the insert itself.
                        Insert(new DTO.EmbeddedItem
                            {
                            Item = fileName,
                            JobId = jobId,
                            SourceId = sourceId
                            }, dbContext);
                        }
                    }
                }
            }

        #endregion
        }
    }
