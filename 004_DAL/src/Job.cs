/*
 * Reads and writes job rows in the [Job] table and turns each row into a DTO.Job. Public methods
 * open and dispose their own DbContext and delegate to internal overloads that take a
 * caller-supplied context, so several steps can share one connection. Every read maps rows through
 * ReaderToDto, which loads the job's transformations only while childLevel is above zero, one
 * level less per nesting. Insert and Update increment a shared counter stored in MainConfiguration
 * under the key "JobChangeCount", stamp the new value on the job's ChangeCount, and write the
 * counter back only as their last step. Most failures are rethrown as ApplicationException with
 * the provider exception kept as the inner exception.
 */
using System;
using System.Collections.Generic;
using DTO;
using Cylerio.CommonLibrary.Database;

namespace DAL
{
    public static class Job
    {
        /// <summary>
        /// Opens a short-lived context, so the job and any children loaded for it are read on one
        /// connection that is closed on return. With childLevel 0 only the job columns are filled;
        /// with childLevel 1 its transformations are also loaded, each with childLevel 0. Returns
        /// null when no row has this ID.
        /// </summary>
        public static DTO.Job GetById(int id, int childLevel)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetById(id, dbContext, childLevel);
            }
        }

        /// <summary>
        /// Uses the caller's context and leaves it open, so callers such as Save and ImportJob can
        /// run the lookup and the following write on the same connection.
        /// </summary>
        internal static DTO.Job GetById(int id, DbContext dbContext, int childLevel)
        {
            using (var cmd = dbContext.CreateDbCommand("SELECT [ID], [JobName], [Description], [DefaultDestinationDirectory], [Enabled], [ChangeCount] FROM [Job] WHERE [ID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.Int32, false, id));
                try
                {
                    using (var rdr = cmd.ExecuteReader())
                    {
                        // Only the first row is mapped. A missing row yields null rather than an
                        // exception, which Save relies on to choose between Update and Insert.
                        if (!rdr.Read())//not found
                        {
                            return null;
                        }
                        return ReaderToDto(rdr, dbContext, childLevel);
                    }
                }
                catch (Exception exc)
                {
                    // Keeps the provider message and the original exception as InnerException, so
                    // callers only need to catch ApplicationException.
                    throw new ApplicationException(exc.Message, exc);
                }
            }
        }

        public static void Save(DTO.Job dtoJob, bool includeChildren)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                Save(dtoJob, includeChildren, dbContext);
            }
        }

        /// <summary>
        /// Chooses the write by Id and by whether the row exists. With Id 5 and a row 5 present, it
        /// runs Update. With Id 5 but no such row, or with Id 0 or below, it runs Insert. The
        /// INSERT does not list [ID], so the job receives a new identity and its old Id is
        /// overwritten. includeChildren only reaches Update; Insert is always called with its
        /// default of true.
        /// </summary>
        internal static void Save(DTO.Job dtoJob, bool includeChildren, DbContext dbContext)
        {
            if (dtoJob.Id > 0)
            {
                // childLevel 0 keeps this existence check from loading transformations that are
                // never used.
                if (GetById(dtoJob.Id, dbContext, 0) != null)
                {
                    Update(dtoJob, includeChildren, dbContext);
                }
                else
                {
                    Insert(dtoJob, dbContext);
                }
            }
            else
            {
                Insert(dtoJob, dbContext);
            }
        }

        /// <summary>
        /// Reads the global counter, for example "41", and parses it. A value that is not an
        /// integer makes int.Parse throw before anything is written. The value is incremented to 42
        /// and stamped on the job before the UPDATE. The counter is stored back only at the end, so
        /// an exception in the UPDATE or in the child saves leaves the stored counter at 41,
        /// although dtoJob.ChangeCount already reads 42.
        /// </summary>
        private static void Update(DTO.Job dtoJob, bool includeChildren, DbContext dbContext)
        {
            DTO.MainConfiguration jobChangeCountMainconfiguration = MainConfiguration.GetByKey("JobChangeCount", null);
            var newvalue = int.Parse(jobChangeCountMainconfiguration.Value);
            newvalue++;
            jobChangeCountMainconfiguration.Value = newvalue.ToString();
            dtoJob.ChangeCount = newvalue;

            using (var cmd = dbContext.CreateDbCommand(@"UPDATE Job SET [JobName] = @par1, [Description] = @par2, [DefaultDestinationDirectory] = @par3, [Enabled] = @par4, [ChangeCount] = @par5 WHERE [ID] = @par6;"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.String, false, dtoJob.JobName));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", System.Data.DbType.String, true, dtoJob.Description));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", System.Data.DbType.String, true, dtoJob.DefaultDestinationDirectory));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", System.Data.DbType.Boolean, true, dtoJob.Enabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par5", System.Data.DbType.Int32, false, dtoJob.ChangeCount));
                cmd.Parameters.Add(dbContext.CreateParameter("par6", System.Data.DbType.Int32, false, dtoJob.Id));

                try
                {
                    // The affected-row count is not checked. An ID that matches no row passes
                    // silently, which Save avoids by checking existence first.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    throw new ApplicationException(exc.Message, exc);
                }
            }
            // The job's current transformations are saved before DeleteNotInJob runs, so that
            // cleanup sees the list as just written.
            if (includeChildren)
            {
                Transformation.SaveTransformations(dtoJob, dbContext);
                Transformation.DeleteNotInJob(dtoJob, dbContext);
            }

            // The counter is written on the caller's context after every other step has succeeded.
            MainConfiguration.UpdateValue(jobChangeCountMainconfiguration, dbContext);
        }

        /// <summary>
        /// Uses the same counter sequence as Update. Because Save never passes includeChildren, the
        /// default of true applies and inserted jobs always get their transformations saved.
        /// </summary>
        private static void Insert(DTO.Job dtoJob, DbContext dbContext, bool includeChildren = true)
        {
            DTO.MainConfiguration jobChangeCountMainconfiguration = MainConfiguration.GetByKey("JobChangeCount", null);
            var newvalue = int.Parse(jobChangeCountMainconfiguration.Value);
            newvalue++;
            jobChangeCountMainconfiguration.Value = newvalue.ToString();
            dtoJob.ChangeCount = newvalue;

            using (var cmd = dbContext.CreateDbCommand(@"INSERT INTO Job ([JobName], [Description], [DefaultDestinationDirectory], [Enabled], [ChangeCount]) VALUES (@par1, @par2, @par3, @par4, @par5) "))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.String, false, dtoJob.JobName));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", System.Data.DbType.String, true, dtoJob.Description));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", System.Data.DbType.String, true, dtoJob.DefaultDestinationDirectory));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", System.Data.DbType.Boolean, true, dtoJob.Enabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par5", System.Data.DbType.Int32, false, dtoJob.ChangeCount));
                try
                {
                    cmd.ExecuteNonQuery();
                    // GetIdentity is read right after the INSERT on the same context, inside the
                    // same try block, so a failure there is wrapped like a failed insert.
                    dtoJob.Id = dbContext.GetIdentity();
                }
                catch (Exception exc)
                {
                    throw new ApplicationException(exc.Message, exc);
                }
            }

            // Copies the new job ID onto every transformation before they are saved. Without this
            // they would keep the job's previous or zero ID. Transformations must not be null
            // here, or ForEach throws.
            dtoJob.Transformations.ForEach(t => t.JobId = dtoJob.Id);

            if (includeChildren)
            {
                Transformation.SaveTransformations(dtoJob, dbContext);
            }

            MainConfiguration.UpdateValue(jobChangeCountMainconfiguration, dbContext);
        }

        /// <summary>
        /// Has no ORDER BY, so row order is whatever the database returns. One context serves the
        /// whole loop, and ReaderToDto may read children on it while this reader is still open.
        /// </summary>
        public static List<DTO.Job> GetAll(int childLevel)
        {
            var list = new List<DTO.Job>();
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                using (var cmd = dbContext.CreateDbCommand("SELECT [ID], [JobName], [Description], [DefaultDestinationDirectory], [Enabled], [ChangeCount] FROM [Job]"))
                {
                    try
                    {
                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                list.Add(ReaderToDto(rdr, dbContext, childLevel));
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new ApplicationException(exc.Message, exc);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Passes true as a parameter, so rows whose [Enabled] is NULL do not match and are left
        /// out.
        /// </summary>
        public static List<DTO.Job> GetAllEnabled(int childLevel)
        {
            var list = new List<DTO.Job>();
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                string cmdText = @"SELECT [ID], [JobName], [Description], [DefaultDestinationDirectory], [Enabled], [ChangeCount] FROM [Job] WHERE [Enabled] = @par1";
                using (var cmd = dbContext.CreateDbCommand(cmdText))
                {
                    try
                    {
                        cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.Boolean, true, true));
                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                list.Add(ReaderToDto(rdr, dbContext, childLevel));
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new ApplicationException(exc.Message, exc);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Sorting happens in the database, so the order follows the column's collation rather than
        /// .NET string comparison.
        /// </summary>
        public static List<DTO.Job> GetAllOrderByName(int childLevel)
        {
            var list = new List<DTO.Job>();
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                using (var cmd = dbContext.CreateDbCommand(@"SELECT [ID], [JobName], [Description], [DefaultDestinationDirectory], [Enabled], [ChangeCount] FROM [Job] ORDER BY [JobName]"))
                {
                    try
                    {
                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                list.Add(ReaderToDto(rdr, dbContext, childLevel));
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new ApplicationException(exc.Message, exc);
                    }
                }
            }
            return list;
        }

        public static void Delete(DTO.Job dtoJob)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                Delete(dtoJob, dbContext);
            }
        }

        /// <summary>
        /// Empties the caller's Transformations list and saves the job with children, so the child
        /// save and cleanup run against an empty list before the job row is removed. This also
        /// bumps the change counter. If the job's row does not exist, Save first inserts it under a
        /// new identity, and that new ID is what the DELETE then removes.
        /// </summary>
        internal static void Delete(DTO.Job dtoJob, DbContext dbContext)
        {
            dtoJob.Transformations.Clear();
            Save(dtoJob, true, dbContext);
            using (var cmd = dbContext.CreateDbCommand("DELETE FROM [Job] WHERE [ID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.Int32, false, dtoJob.Id));
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    throw new ApplicationException(exc.Message, exc);
                }

            }
        }

        /// <summary>
        /// Returns 0 for an unknown job ID, which cannot be told apart from a job whose count was
        /// set to 0 by ResetChangeCount.
        /// </summary>
        public static int GetChangeCount(int jobId)
        {
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {
                using (var cmd = dbContext.CreateDbCommand("SELECT [ChangeCount] FROM [Job] WHERE [ID] = @par1"))
                {
                    cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.Int32, false, jobId));
                    try
                    {
                        using (var rdr = cmd.ExecuteReader())
                        {
                            if (rdr.Read())
                            {
                                return dbContext.GetInt(rdr["ChangeCount"]);
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new ApplicationException(exc.Message, exc);
                    }
                }
            }
        }

        /// <summary>
        /// Sets [ChangeCount] to 0 on every job row in one statement. The "JobChangeCount" value in
        /// MainConfiguration is not touched here.
        /// </summary>
        internal static void ResetChangeCount(DbContext dbContext)
        {
            using (var cmd = dbContext.CreateDbCommand(@"UPDATE Job SET [ChangeCount] = 0"))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    throw new ApplicationException(exc.Message, exc);
                }
            }
        }

        /// <summary>
        /// Expects the reader to be positioned on a row containing all six selected columns.
        /// Description is read with GetMemo and the other text columns with GetString.
        /// </summary>
        private static DTO.Job ReaderToDto(System.Data.Common.DbDataReader reader, DbContext dbContext, int childLevel)
        {
            var dtoJob = new DTO.Job
            {
                Id = dbContext.GetInt(reader["ID"]),
                JobName = dbContext.GetString(reader["JobName"]),
                Description = dbContext.GetMemo(reader["Description"]),
                DefaultDestinationDirectory = dbContext.GetString(reader["DefaultDestinationDirectory"]),
                Enabled = dbContext.GetBool(reader["Enabled"]),
                ChangeCount = dbContext.GetInt(reader["ChangeCount"])
            };
            // Only positive levels load children, and each nested call gets childLevel - 1, so
            // loading stops once the level reaches zero.
            if (childLevel > 0)
            {
                //Als je met MySql werkt gaat ThreadDataReader Transformations sequentieel ophalen en kan dat conflicteren met de reader hierboven.
                if (dbContext.CurrentDatabaseType == DatabaseType.MySql || dbContext.CurrentDatabaseType == DatabaseType.Access)
                {
                    // For MySql and Access the overload is called without this context, so the
                    // child query does not run on the connection whose reader is still open.
                    dtoJob.Transformations = Transformation.GetByJobId(dtoJob.Id, childLevel - 1, dtoJob.DataChangedDetector);
                }
                else
                {
                    // Other database types load the transformations on this same context while the
                    // outer reader is still open.
                    dtoJob.Transformations = Transformation.GetByJobId(dtoJob.Id, dbContext, childLevel - 1, dtoJob.DataChangedDetector);
                }
            }
            // AcceptChanges runs only after every property and the Transformations list have been
            // assigned, so all loaded values are included before the job is returned.
            dtoJob.AcceptChanges();
            return dtoJob;
        }

        /// <summary>
        /// Sets [Enabled] to false on each job that owns a transformation with a Source row
        /// pointing at this account. It is a single statement, needs no prior reads, and does not
        /// change ChangeCount. It has no try/catch, so provider exceptions reach the caller
        /// unwrapped.
        /// </summary>
        internal static void DisableJobsByTwitterAccount(DTO.TwitterAccount twitterAccount, DbContext dbContext)
        {
            using (var cmd = dbContext.CreateDbCommand(
                @"UPDATE Job SET [Enabled] = @par2 WHERE Job.ID IN
        (SELECT JobID FROM Transformation WHERE Transformation.ID IN
                (SELECT TransformationID FROM Source WHERE TwitterAccountID = @par1)
       )"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", System.Data.DbType.Int32, false, twitterAccount.Id));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", System.Data.DbType.Boolean, false, false));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Imports into one context. A positive Id must already exist, or an ApplicationException
        /// names the missing ID. Its stored transformations are then deleted, and Save writes the
        /// job with the imported ones. For example, importing job 7 with three transformations
        /// replaces whatever job 7 had before with those three. An Id of 0 or below skips the check
        /// and is inserted as a new job.
        /// </summary>
        public static void ImportJob(DTO.Job job)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                if (job.Id > 0)
                {
                    DTO.Job existingJob = DAL.Job.GetById(job.Id, dbContext, 0);
                    if (existingJob == null)
                    {
                        throw new ApplicationException("Job with id " + job.Id.ToString() + " not found in database.");
                    }
                    // The old transformations are deleted before Save, so the import replaces the
                    // job's children instead of merging with them.
                    DAL.Transformation.DeleteByJobId(job.Id, dbContext);
                }
                Save(job, true, dbContext);
            }
        }
    }
}
