/*
 * Business-layer operations on a job and its transformations: it forwards loads, saves and deletes
 * to the data layer, adds and clones transformations, validates and repairs them, and exports or
 * imports jobs as XML. Saving compares the stored change count with the job's own unless told to
 * overwrite, and it resets last-fetched fields on each transformation before the data layer
 * writes. The layout methods form one chain: CalcExecLevels derives levels from
 * DependentTransformationId, SortAndRenumberTransformations orders by those levels, and
 * CalcDiagramPositions turns levels and order into diagram coordinates while holding a lock on the
 * job. Import deserializes, checks the version, then runs PrepareForImport and Validate on each
 * job before storing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace BL
{
    public static class Job
    {
        /// <summary>
        /// childLevel is passed through unchanged; callers in this class pass int.MaxValue when
        /// they need every child object loaded.
        /// </summary>
        public static DTO.Job GetById(int id, int childLevel)
        {
            return DAL.Job.GetById(id, childLevel);
        }

        /// <summary>
        /// When overwriteOtherChanges is false, the stored change count must still equal the count
        /// the job was loaded with, or nothing is written and a MyLocalException is thrown. When it
        /// is true, the check is skipped and the in-memory job replaces the stored one.
        /// </summary>
        public static void Save(DTO.Job dtoJob, bool includeChildren, bool overwriteOtherChanges)
        {
            if (!overwriteOtherChanges)
            {
                if (GetChangeCount(dtoJob.Id) != dtoJob.ChangeCount)
                {
                    throw new MyLocalException("Job data has been changed by another process. Save is canceled.");
                }
            }
            // Runs on every save, including the copy written by SaveAsCopy, before the data layer
            // receives the job.
            ResetLastFetchedFields(dtoJob);
            DAL.Job.Save(dtoJob, includeChildren);
        }

        private static int GetChangeCount(int jobId)
        {
            return DAL.Job.GetChangeCount(jobId);
        }

        public static void Delete(DTO.Job dtoJob)
        {
            DAL.Job.Delete(dtoJob);
        }


        #region Transformations

        /// <summary>
        /// Builds the transformation through BL.Transformation.New and then fills in its job id, a
        /// fresh id, a unique name, a trailing sequence number and empty filter and source lists.
        /// It appends the transformation to the job, marks the job changed and returns it. Obligate
        /// sources and filters are added only when includeObligateChildren is set.
        /// </summary>
        public static DTO.Transformation AddNewTransformation(DTO.Job dtoJob, DTO.TransformationDef dtoTransformationDef, ChangeDetector changeLog, bool includeObligateChildren)
        {
            DTO.Transformation dtoTransformation = BL.Transformation.New(dtoJob, dtoTransformationDef, changeLog);

            dtoTransformation.JobId = dtoJob.Id;

            // The id is derived by Common.GetInitialId from the ids already in the job, so it has
            // to run before the new transformation is added to the list.
            dtoTransformation.Id = Common.GetInitialId(dtoJob.Transformations.ConvertAll(t => t.Id));

            // Transformation name must be different
            dtoTransformation.TransformationName = Common.GetNewName(dtoJob.Transformations.ConvertAll(t => t.TransformationName), "Transformation");
            // Example: a job with 3 transformations gives the new one 3 * 10 + 10 = 40, which
            // follows the 10, 20, 30 numbering that SortAndRenumberTransformations produces.
            dtoTransformation.SequenceNumber = (dtoJob.Transformations.Count * 10) + 10; // sequence number is x10 to leave ample space for inserts
            dtoTransformation.Filters = new List<DTO.Filter>();
            dtoTransformation.Sources = new List<DTO.Source>();
            dtoTransformation.TransformationDefName = dtoTransformationDef.TransformationDefName;
            dtoTransformation.TransformationDef = dtoTransformationDef; // Use existing object
            // this is the main destination directory, maybe not necessary in transformation, but currently it is.
            if (dtoTransformationDef.TransformationDefNameAsEnum != TransformationDefName.XmlToDatabase && dtoTransformationDef.TransformationDefNameAsEnum != TransformationDefName.TwitterToDatabase && dtoTransformationDef.TransformationDefNameAsEnum != TransformationDefName.DummyOperations)
            {
                // Only definitions other than XmlToDatabase, TwitterToDatabase and DummyOperations
                // inherit the job's default destination; for those three the value stays whatever
                // Transformation.New left.
                dtoTransformation.DestinationDirectory = dtoJob.DefaultDestinationDirectory;
            }

            dtoJob.Transformations.Add(dtoTransformation);

            // mark the job as changed.
            dtoJob.SetChanged();

            // Obligate children are added after the transformation is already in the job and has
            // its empty Filters and Sources lists, which the Add calls fill.
            if (includeObligateChildren)
            {
                Transformation.AddObligateSources(dtoTransformation);
                Transformation.AddObligateFilters(dtoTransformation);
            }

            return dtoTransformation;
        }

        public static List<DTO.Job> GetAll(int childLevel)
        {
            return DAL.Job.GetAll(childLevel);
        }

        public static List<DTO.Job> GetAllEnabled(int childLevel)
        {
            return DAL.Job.GetAllEnabled(childLevel);
        }

        /// <summary>
        /// The enabled jobs of one kind, with all their children; a job holding Twitter to database
        /// transformations is a stream job.
        /// </summary>
        public static List<DTO.Job> GetAllEnabled(JobType jobType)
        {
            // Loads every enabled job with all children, then filters in memory. Example:
            // JobType.StreamFan keeps jobs with at least one TwitterToDatabase transformation, and
            // any other JobType keeps only jobs with none.
            return GetAllEnabled(int.MaxValue).Where(j => j.Transformations.Any(t => t.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.TwitterToDatabase) == (jobType == JobType.StreamFan)).ToList();
        }

        public static List<DTO.Job> GetAllOrderByName(int childLevel)
        {
            return DAL.Job.GetAllOrderByName(childLevel);
        }


        #endregion


        #region copy & paste


        /// <summary>
        /// Works on a freshly loaded copy, so edits held only in sourceJob are not carried over.
        /// The copy is saved disabled, with " (copy)" appended to the name, and with
        /// overwriteOtherChanges set to true, so no change-count check runs.
        /// </summary>
        public static void SaveAsCopy(DTO.Job sourceJob)
        {
            // no changes allowed before saving ! So no  fetches are required.
            var job = GetById(sourceJob.Id, int.MaxValue);
            // Example: a job named "Import" is saved as "Import (copy)".
            job.JobName = job.JobName + " (copy)";
            job.Enabled = false;
            //  insert as new job. Give storedprocedure kew to detect insert mode and to use next identity value.

            job.Id = 0; // This field will be ignored by the stored procedure.


            foreach (DTO.Transformation tf in job.Transformations)
            {
                // Example: transformation 5 becomes -5, and a transformation that depended on 5
                // now depends on -5, so dependency links stay inside the copy.
                tf.Id *= -1; // To indicate the difference between new and existing ones.
                // dependent transformation objects must change their id's with the parent.
                if (tf.DependentTransformationId.HasValue)
                {
                    tf.DependentTransformationId = tf.DependentTransformationId * -1;
                }

                foreach (DTO.Source src in tf.Sources)
                {
                    // Each source gets id 0 and points at the negated transformation id set just
                    // above.
                    src.Id = 0;
                    src.TransformationId = tf.Id; // This field will be ignored by the stored procedure.
                }

                foreach (DTO.Filter flt in tf.Filters)
                {
                    flt.Id = 0;
                    flt.TransformationId = tf.Id;

                    foreach (DTO.Property prp in flt.Properties)
                    {
                        prp.Id = 0;
                        // flt.Id was set to 0 a few lines up, so every property's FilterId becomes
                        // 0.
                        prp.FilterId = flt.Id;
                    }
                }
            }



            // includeChildren is true so the copied transformations, sources, filters and
            // properties are written along with the job.
            Save(job, true, true);
        }

        /// <summary>
        /// The clone gets the caller's id, the job's id and the source transformation's own
        /// DataChangedDetector. It is appended with the next sequence number after the current
        /// count, using the same x10 rule as AddNewTransformation.
        /// </summary>
        public static DTO.Transformation AddTfAsCopy(DTO.Job job, int id, DTO.Transformation transformation)
        {
            DTO.Job curjob = job;
            DTO.Transformation newTf = BL.Transformation.Clone(transformation, id, curjob.Id, transformation.DataChangedDetector);
            newTf.SequenceNumber = (curjob.Transformations.Count * 10) + 10; // sequence number is x10 to leave ample space for inserts
            curjob.Transformations.Add(newTf);
            return newTf;
        }

        #endregion


        #region Validation

        /// <summary>
        /// Checks every transformation in this job for invalidities.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public static string Validate(DTO.Job job)
        {
            // Returns the collected messages, an empty string meaning the job is valid. As a side
            // effect, each transformation's StatusAsEnum and StatusInfo are overwritten with its
            // own result.
            StringBuilder sb = new StringBuilder();
            #region job

            if (job.Transformations.Count == 0)
            {
                sb.AppendLine("no transformations defined");
            }

            int twitterDbCount = job.Transformations.Count(tf => tf.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.TwitterToDatabase);

            // Example: 2 Twitter to database transformations out of 3 adds the message; 3 out of
            // 3, or 0 out of 3, does not.
            if (twitterDbCount > 0 && job.Transformations.Count != twitterDbCount)
            {
                sb.AppendLine("Twitter to database transformations cannot be combined with other transformation types.");
            }

            #endregion

            #region each transformation

            foreach (var tf in job.Transformations)
            {
                StringBuilder tfValidationMsg = new StringBuilder();


                //Common pollinginterval/dependent tf rule
                if (tf.TransformationDef.TransformationDefNameAsEnum != TransformationDefName.TwitterToDatabase && tf.PollingInterval == null)
                {
                    // A missing or zero dependency counts as none. Twitter to database
                    // transformations are exempt from this rule entirely.
                    if (tf.DependentTransformationId.GetValueOrDefault(0) == 0)
                    {
                        tfValidationMsg.AppendLine("Pollinginterval and Dependent transformation are both empty");
                    }
                }

                // now let Transformation check all rules
                tfValidationMsg.Append(Transformation.Validate(tf));


                #region build and save status info and send as result.

                // A transformation with no messages is set to Idle and its StatusInfo is cleared.
                // Otherwise it is set to Error, and the same text goes both into StatusInfo and
                // into the job-level result.
                if (tfValidationMsg.Length == 0)
                {
                    tf.StatusAsEnum = TfStatus.Idle;
                    tf.StatusInfo = ""; // while generating statusInfo this field is usually filled.
                }
                else
                {
                    tf.StatusAsEnum = TfStatus.Error;
                    tf.StatusInfo = tfValidationMsg.ToString();
                    sb.AppendLine(tfValidationMsg.ToString());
                }

                #endregion
            }

            #endregion


            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Fills in what an imported job lacks before validation. This covers a job name, each
        /// transformation's job id, change detector and definition (an unknown definition name
        /// throws), missing names, and source defaults. Non-negative transformation ids are moved
        /// to unused negative ids, and dependencies are rewritten to match. Returns the messages
        /// from Transformation.PrepareForImport.
        /// </summary>
        public static string PrepareForImport(DTO.Job job)
        {
            StringBuilder sb = new StringBuilder();

            if (string.IsNullOrWhiteSpace(job.JobName))
            {
                // GetAll(0) loads the jobs already stored, only so that their names can be passed
                // to GetNewName.
                var jobs = GetAll(0);
                job.JobName = Common.GetNewName(jobs.ConvertAll(j => j.JobName), "Job");
            }

            // newId is shared by the whole loop, starts at -1 and only decreases as taken ids are
            // skipped.
            int newId = -1;

            foreach (var tf in job.Transformations)
            {
                tf.JobId = job.Id;
                tf.DataChangedDetector = job.DataChangedDetector;
                tf.TransformationDef = DAL.TransformationDef.GetByTransformationDefName(tf.TransformationDefName);
                if (tf.TransformationDef == null)
                {
                    throw new ApplicationException("invalid transformation defined: " + tf.TransformationDefName);
                }

                if (string.IsNullOrWhiteSpace(tf.TransformationName) || tf.TransformationName == "(none)")
                {
                    tf.TransformationName = Common.GetNewName(job.Transformations.ConvertAll(t => t.TransformationName), "Transformation");
                }

                int oldId = tf.Id;
                // Example: transformations with ids 3 and 7. Id 3 becomes -1, and dependencies on
                // 3 become -1. For 7, -1 is now taken, so newId drops to -2 and 7 becomes -2. Ids
                // that are already negative are left as they are.
                if (oldId >= 0)
                {
                    while (job.Transformations.FindAll(tf2 => tf2.Id == newId).Count > 0)
                    {
                        newId--;
                    }

                    tf.Id = newId;
                    // Dependencies are rewritten at once, before later transformations are
                    // visited, so a link to oldId is never lost when oldId itself is renumbered.
                    job.Transformations.FindAll(tf2 => tf2.DependentTransformationId == oldId).ForEach(tf3 => tf3.DependentTransformationId = newId);
                }

                sb.Append(Transformation.PrepareForImport(tf));

                foreach (var src in tf.Sources)
                {
                    src.DataChangedDetector = job.DataChangedDetector;
                    // A null source path becomes an empty string, and a blank source name gets a
                    // unique "Source" name within the transformation.
                    if (src.SourcePath == null)
                    {
                        src.SourcePath = "";
                    }
                    if (string.IsNullOrWhiteSpace(src.SourceName))
                    {
                        src.SourceName = Common.GetNewName(tf.Sources.ConvertAll(t => t.SourceName), "Source");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Runs Transformation.RepairFilters on each transformation and collects each non-blank
        /// message under a "Repaired: " line. The returned builder is empty when nothing was
        /// repaired.
        /// </summary>
        public static StringBuilder Repair(DTO.Job job)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var tf in job.Transformations)
            {
                string msg = Transformation.RepairFilters(tf);
                if (!msg.IsNullOrBlanc())
                {
                    sb.AppendLine("Repaired: ");
                    sb.AppendLine(msg);
                }
            }
            return sb;
        }

        #region helpers

        /// <summary>
        /// Sets ExecLevel to one more than the level of the transformation it depends on, repeating
        /// until nothing changes, and returns the highest level. A dependency whose target is not in
        /// the job is skipped, and a dependency cycle keeps the loop running forever.
        /// </summary>
        internal static int CalcExecLevels(DTO.Job job)
        {
            // skan alle transformaties op zoek naar hogere execLevels, en zet dit op de parents
            // doe dit tot er geen wijzigingen meer zijn.

            job.Transformations.ForEach(tf => tf.ExecLevel = 0);

            int iMaxExecLevel = 0;

            bool bWijziging = true;
            // Example: C depends on B and B depends on A, listed C, B, A. Pass 1 sets C to 0 + 1 =
            // 1 and B to 1. Pass 2 sets C to 2. Pass 3 changes nothing and ends the loop,
            // returning 2.
            while (bWijziging)
            {
                bWijziging = false;

                foreach (DTO.Transformation tf in job.Transformations)
                {


                    int currentDepTfId = tf.DependentTransformationId.GetValueOrDefault(0);
                    if (currentDepTfId != 0) // heeft parent
                    {
                        // Find returns null if the dependency id is not in this job; that dependency is skipped.
                        DTO.Transformation tfDep = job.Transformations.Find(t => t.Id == currentDepTfId);
                        if (tfDep != null && tf.ExecLevel != tfDep.ExecLevel + 1)
                        {
                            tf.ExecLevel = tfDep.ExecLevel + 1; // parent omhoog
                            // The maximum is tracked only when a level changes; with no
                            // dependencies at all the result stays 0.
                            iMaxExecLevel = Math.Max(iMaxExecLevel, tf.ExecLevel);
                            bWijziging = true;
                        }
                    }
                }
            }

            return iMaxExecLevel;
        }

        #endregion


        public static void CalcDiagramPositions(DTO.Job job)
        {
            // The job object is locked so that level, sequence and position updates to its
            // transformations are not interleaved with other code that locks the same job, such as
            // UpdateAutoLinkFilenames.
            lock (job)
            {
                int maxExecLevel = CalcExecLevels(job);

                // - Sort job trasnformations  Order by ExecLevel, sequenceNumber
                // - Calculate Diagram Posy
                // - Calculate PosY based on max execlevel
                // - For every exeqlevel calulate PosX by going from left to right ordeed by sequence number.
                // - Start with PosX = 50
                // - PosY = ((iMaxExecLevel - ExecLevel) * 90), plus 10 for ExecLevel 0
                // - From left to right calcultae by posX = 50and add for every node +150. 
                // - Optimize: nodes are moved towards the middle of their parents until no more changes occur.

                SortAndRenumberTransformations(job);
                bool bWijziging;

                foreach (DTO.Transformation tf in job.Transformations)
                {
                    // Example: with maxExecLevel 2, level 0 gets 2 * 90 + 10 = 190, level 1 gets
                    // 90 and level 2 gets 0, so transformations that depend on others are drawn
                    // above the ones they depend on.
                    tf.DiagramPosY = ((maxExecLevel - tf.ExecLevel) * 90) + ((tf.ExecLevel == 0) ? 10 : 0);
                }

                // Levels are laid out from 0 upwards. When a level is sorted, the positions of the
                // transformations it depends on, one level lower, are already set.
                job.Transformations.ForEach(tf => tf.DiagramPosX = 0);
                for (int iLevel = 0; iLevel <= maxExecLevel; iLevel++)
                {
                    int iLevel1 = iLevel;
                    // The loop variable is copied into iLevel1 so that the lambdas below read a
                    // per-iteration value.
                    DTO.Transformation[] transformations = job.Transformations.FindAll(t => t.ExecLevel == iLevel1).ToArray();
                    Array.Sort(transformations, (t1, t2) =>
                        {
                            // Level 0 is ordered by sequence number. Higher levels are ordered by
                            // the X position of the transformation each one depends on, with
                            // sequence number breaking ties, so nodes line up above their
                            // dependency.
                            if (iLevel1 == 0) // order by sequence in exec level 0
                            {
                                return t1.SequenceNumber.CompareTo(t2.SequenceNumber);
                            }

                            // order by Dependent Diagram PosX

                            DTO.Transformation d1 = job.Transformations.Find(t => t.Id == t1.DependentTransformationId.GetValueOrDefault());
                            DTO.Transformation d2 = job.Transformations.Find(t => t.Id == t2.DependentTransformationId.GetValueOrDefault());

                            int rc = d1.DiagramPosX.CompareTo(d2.DiagramPosX);
                            if (rc == 0)
                            {
                                rc = t1.SequenceNumber.CompareTo(t2.SequenceNumber);
                            }

                            return rc;
                        }
                    );
                    // scan these tf's and  set positions
                    for (int i = 0; i < transformations.Length; i++)
                    {
                        // Example: the first three nodes of a level get X 50, 200 and 350.
                        transformations[i].DiagramPosX = (i * 150) + 50;
                    }
                }

                // Optimization: Try to move nodes to optimal position untill no more changes.
                do
                {
                    bWijziging = false;

                    // In this loop, "parents" of a node are the transformations one level higher
                    // whose DependentTransformationId is that node's id.
                    for (int currentExecLevel = maxExecLevel - 1; currentExecLevel >= 0; currentExecLevel--) // start with pentultima, because last execLevel must be at the bottom
                    {
                        int iExecLevel = currentExecLevel;
                        DTO.Transformation[] transformations = job.Transformations.FindAll(t => t.ExecLevel == iExecLevel).ToArray();
                        Array.Sort(transformations, (tf1, tf2) => tf1.DiagramPosX.CompareTo(tf2.DiagramPosX));

                        foreach (DTO.Transformation tf in transformations)
                        {
                            int tfChilId = tf.Id;
                            int tfChildDiagramPosX = tf.DiagramPosX;

                            DTO.Transformation[] tfParents = job.Transformations.FindAll(t => t.ExecLevel == iExecLevel + 1 && t.DependentTransformationId == tfChilId).ToArray();

                            Array.Sort(tfParents, (tf1, tf2) => tf1.DiagramPosX.CompareTo(tf2.DiagramPosX));

                            // transformationsLeft actually holds this node and every same-level
                            // node at or right of it. transformationsRight holds every node one
                            // level up from the leftmost parent rightwards, and is empty when
                            // there are no parents.
                            List<DTO.Transformation> transformationsLeft = job.Transformations.FindAll(t => t.ExecLevel == iExecLevel && t.DiagramPosX >= tfChildDiagramPosX);
                            List<DTO.Transformation> transformationsRight = job.Transformations.FindAll(t => t.ExecLevel == iExecLevel + 1 && tfParents.Length > 0 && t.DiagramPosX >= tfParents[0].DiagramPosX);

                            if (tfParents.Length > 0) // kan ook alleen de eerste en laatste opvragen.
                            {
                                // possibly a difference from previous run because of last transformation moves.
                                int tfParentDiagramPosXPos = (tfParents[0].DiagramPosX + tfParents[tfParents.Length - 1].DiagramPosX) / 2;

                                // Example: parents at 50 and 350 give a midpoint of 200. A node at
                                // 50 then moves right by 150 along with its right-hand neighbours.
                                // A node at 350 instead shifts the upper row from the first parent
                                // rightwards by 150. Movement is always to the right, and the loop
                                // repeats until no node is off its parents' midpoint.
                                if (tfParentDiagramPosXPos > tf.DiagramPosX)
                                {
                                    // move this node and the nodes right of it to the right
                                    int movement = tfParentDiagramPosXPos - tf.DiagramPosX;
                                    foreach (var tfExisting in transformationsLeft)
                                    {
                                        tfExisting.DiagramPosX += movement;
                                    }
                                    bWijziging = true;
                                }
                                else if (tfParentDiagramPosXPos < tf.DiagramPosX)
                                {
                                    // move the parents and the nodes right of them to the right
                                    int movement = tf.DiagramPosX - tfParentDiagramPosXPos;
                                    foreach (var tfExisting in transformationsRight)
                                    {
                                        tfExisting.DiagramPosX += movement;
                                    }
                                    bWijziging = true;
                                }
                            }
                        }
                    }
                } while (bWijziging);
            }
        }

        /// <summary>
        /// Decides whether tfDragging may be made dependent on tfTarget. Null or identical
        /// arguments return false, and an existing link returns includeExistingLink. Otherwise it
        /// walks up the target's dependency chain: reaching tfDragging means the link would create
        /// a cycle and returns false, while reaching a transformation with no dependency returns
        /// true.
        /// </summary>
        public static bool TfCanLink(DTO.Job job, DTO.Transformation tfDragging, DTO.Transformation tfTarget, bool includeExistingLink)
        {
            if (tfDragging == null)
            {
                return false;
            }
            if (tfTarget == null)
            {
                return false;
            }
            if (tfDragging.Id == tfTarget.Id)
            {
                return false;
            }
            if (tfDragging.DependentTransformationId == tfTarget.Id)
            {
                return includeExistingLink;
            }

            // take parents of target.
            // Keep walking the possible parents untill no parents are found (root) or a transformation that is being dragged is found.
            // if dragged tf is found it means that target tf is a (in)direct child of the droppping tf's and cannot be linked.
            DTO.Transformation tf = tfTarget;
            while (tf != null)
            {
                // walk through parents.
                if (tf.DependentTransformationId == 0 || tf.DependentTransformationId == null)
                {
                    return true;
                }
                int depId = tf.DependentTransformationId.GetValueOrDefault(0);
                if (depId == tfDragging.Id)
                {
                    return false;
                }
                // Find returns null when the dependency id is not in this job, which ends the walk
                // and allows the link.
                tf = job.Transformations.Find(t => t.Id == depId);
            }
            return true;
        }


        /// <summary>
        /// Sorting order: First by execution level (descending), then by sequence number.
        /// </summary>
        /// <param name="job"></param>
        public static void SortAndRenumberTransformations(DTO.Job job)
        {
            // Levels are recomputed first because the sort below is keyed on ExecLevel.
            CalcExecLevels(job);

            // Example: levels 1, 0, 1 with sequences 30, 10, 20 sort to the level-1 nodes (20, 30)
            // followed by the level-0 node (10).
            job.Transformations.Sort((t1, t2) =>
                {
                    int rc = t2.ExecLevel.CompareTo(t1.ExecLevel);
                    if (rc == 0)
                    {
                        rc = t1.SequenceNumber.CompareTo(t2.SequenceNumber);
                    }
                    return rc;
                });


            int iSeq = 0;
            foreach (DTO.Transformation tf in job.Transformations)
            {
                iSeq++;
                // Sequence numbers are rewritten as 10, 20, 30 and so on in sorted order, and then
                // each transformation's sources and filters are renumbered by Transformation.
                tf.SequenceNumber = iSeq * 10;
                Transformation.SortAndRenumberSources(tf);
                Transformation.SortAndRenumberFilters(tf);
            }
        }

        public static DTO.Job Clone(DTO.JobCc jobCc, DTO.Job job)
        {
            DTO.Job newJob = new DTO.Job();
            // The new job's id comes from Common.GetInitialId over the ids of the jobs already in
            // jobCc.
            newJob.Id = Common.GetInitialId(jobCc.Jobs.ConvertAll(j => j.Id));

            newJob.DefaultDestinationDirectory = job.DefaultDestinationDirectory;
            newJob.Description = job.Description;
            newJob.JobName = job.JobName;
            newJob.Transformations = new List<DTO.Transformation>(job.Transformations.Count);
            if (job.Transformations.Count > 0)
            {
                // Example: ids 1, 2 and 5 give dif 6, so the clones get -5, -4 and -1, and a
                // dependency on 2 becomes -4. Adding 1 makes even the highest id come out
                // negative.
                var dif = job.Transformations.ConvertAll(t => t.Id).Max() + 1;  // add 1 because the dif with 0 still needs to be calculated

                foreach (DTO.Transformation tf in job.Transformations)
                {
                    DTO.Transformation newTf = BL.Transformation.Clone(tf, (tf.Id - dif), job.Id, newJob.DataChangedDetector);
                    // Only non-zero dependencies are shifted, so "no dependency" stays 0 instead
                    // of becoming -dif.
                    if (newTf.DependentTransformationId.GetValueOrDefault(0) != 0)
                    {
                        newTf.DependentTransformationId = newTf.DependentTransformationId - dif;
                    }
                    // Clone received the source job's id, so JobId is overwritten here with the
                    // new job's id, and LastExecuted is reset to DateTime.MinValue.
                    newTf.JobId = newJob.Id;
                    newTf.LastExecuted = DateTime.MinValue;
                    newJob.Transformations.Add(newTf);
                }
            }
            return newJob;
        }

        /// <summary>
        /// Returns a copy of the transformation without adding it to job.Transformations. It gets a
        /// fresh id from the job's ids and the given changeDetector, and its sources and filters
        /// are cloned with id 0 under the new transformation id.
        /// </summary>
        public static DTO.Transformation AddClone(DTO.Job job, DTO.Transformation transformation, ChangeDetector changeDetector)
        {
            DTO.Transformation newTf = new DTO.Transformation(changeDetector);

            newTf.Id = Common.GetInitialId(job.Transformations.ConvertAll(t => t.Id));
            newTf.JobId = job.Id;
            newTf.TransformationDefName = transformation.TransformationDefName;

            newTf.TransformationName = transformation.TransformationName;
            newTf.Description = transformation.Description;
            newTf.DestinationDirectory = transformation.DestinationDirectory;
            newTf.FileName = transformation.FileName;
            newTf.PollingInterval = transformation.PollingInterval;
            newTf.TransformationDef = transformation.TransformationDef;
            // The dependency, dependent name and sequence number are copied only when the original
            // belongs to this same job, because a dependency id from another job would not resolve
            // here.
            if (job.Id == transformation.JobId)
            {
                newTf.DependentTransformationId = job.Id == transformation.JobId ? transformation.DependentTransformationId : 0;
                newTf.DependentTransformationName = transformation.DependentTransformationName;
                // Example: an original at 20 gives the copy 25, placing it between 20 and the next
                // renumbered slot at 30.
                newTf.SequenceNumber = transformation.SequenceNumber + 5;
            }

            foreach (var src in transformation.Sources)
            {
                newTf.Sources.Add(BL.Source.Clone(src, 0, newTf.Id, changeDetector));
            }

            foreach (var fil in transformation.Filters)
            {
                newTf.Filters.Add(BL.Filter.Clone(fil, 0, newTf.Id, changeDetector));
            }

            return newTf;
        }

        /// <summary>
        /// Locks the job like CalcDiagramPositions. For each auto-linked transformation whose
        /// FileName contains '-', it looks up the transformation it depends on and calls
        /// MakeLinkManual and then MakeLinkAuto, so the link is rebuilt from the current state of
        /// that dependency.
        /// </summary>
        public static void UpdateAutoLinkFilenames(DTO.Job job)
        {
            lock (job)
            {
                foreach (var tf in job.Transformations.Where(t => t.AutoLink))
                {
                    if (tf.FileName.Contains('-'))
                    {
                        int tfDepId = tf.DependentTransformationId.GetValueOrDefault(0);
                        DTO.Transformation tfDep = job.Transformations.Find(t => t.Id == tfDepId);
                        Transformation.MakeLinkManual(tf, tfDep);
                        Transformation.MakeLinkAuto(tf, tfDep);
                    }
                }
            }
        }


        public static void Export(DTO.Job job, string fileName)
        {
            int tmp = job.Id;

            // The exported copy carries Id -1. The real id is kept in tmp and put back in the
            // finally block even when serialization throws.
            job.Id = -1;  // should NOT be saved !
            ExportData expData = new ExportData();
            expData.Jobs.Add(job);
            // The configured database version is written into the file, and Import compares it
            // with its own configured version.
            expData.Version = MainConfiguration.GetByKeyAsEnum(MainConfigKey.DatabaseVersion).Value;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ExportData));
                using (TextWriter writer = new StreamWriter(fileName))
                {
                    serializer.Serialize(writer, expData);
                }
            }
            finally
            {
                job.Id = tmp;
                // AcceptChanges runs after the id is restored, whether or not the file was
                // written.
                job.AcceptChanges();
            }
        }

        /// <summary>
        /// errors is always assigned: every exception, including unreadable XML, ends up in errors
        /// instead of propagating. Jobs stored successfully are returned in jobsSucceeded.
        /// </summary>
        public static void Import(string xmlInput, out List<DTO.Job> jobsSucceeded, out string errors, bool stopOnInvalidate = false)
        {
            jobsSucceeded = new List<DTO.Job>();
            try
            {
                ExportData expData;
                XmlSerializer serializer = new XmlSerializer(typeof(ExportData));
                using (TextReader reader = new StringReader(xmlInput))
                {
                    expData = (ExportData)serializer.Deserialize(reader);
                }
                // could be multiple jobs....
                Version vExport = new Version(expData.Version);
                string sCurrentServerVersion = MainConfiguration.GetByKeyAsEnum(MainConfigKey.DatabaseVersion).Value;
                // System.Version needs at least a major and a minor part, so a malformed version
                // string throws here and is reported through the outer catch.
                Version vCurrentServer = new Version(sCurrentServerVersion);


                // If export file came from a older version than the current, it's OK.
                // If the export file came from a higher version than the current, not OK.
                bool newer = false;
                // Example: with the current version at 3.2, exports from 2.9, 3.1 and 3.2 are
                // accepted, while 3.3 and 4.0 are rejected. The build and revision parts are not
                // compared.
                if (vExport.Major < vCurrentServer.Major)
                {
                    newer = true;
                }
                else if (vExport.Major == vCurrentServer.Major && vExport.Minor <= vCurrentServer.Minor)
                {
                    newer = true;
                }

                if (!newer)
                {
                    errors = "The version of the imported data (" + expData.Version + ") is higher than the version of the media server db (" + sCurrentServerVersion + ")";
                    // A rejected version returns before any job is touched, leaving jobsSucceeded
                    // empty.
                    return;
                }

                StringBuilder sb = new StringBuilder();
                foreach (var job in expData.Jobs)
                {
                    try
                    {
                        var msg = PrepareForImport(job);
                        // With stopOnInvalidate false, every job that does not throw is imported.
                        // With it true, a job is skipped when PrepareForImport or Validate returns
                        // any message.
                        if (string.IsNullOrEmpty(msg) || !stopOnInvalidate)
                        {
                            msg = Validate(job);
                            sb.Append(msg);

                            // sb builds up across jobs; msg holds only this job's validation messages.
                            if (string.IsNullOrEmpty(msg) || !stopOnInvalidate)
                            {
                                if (!string.IsNullOrEmpty(msg))
                                {
                                    // A job imported despite validation messages is stored
                                    // disabled.
                                    job.Enabled = false;
                                }

                                DAL.Job.ImportJob(job);
                                job.AcceptChanges();
                                jobsSucceeded.Add(job);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing job only adds its exception message, and the loop continues
                        // with the next job.
                        sb.AppendLine(e.Message);
                    }
                }
                errors = sb.ToString();
            }
            catch (Exception e)
            {
                errors = e.Message;
            }
        }

        /// <summary>
        /// Delegates to Transformation.ResetLastFetchedFields for each transformation; Save calls
        /// it before every write.
        /// </summary>
        public static void ResetLastFetchedFields(DTO.Job job)
        {
            foreach (var tf in job.Transformations)
            {
                Transformation.ResetLastFetchedFields(tf);
            }
        }
    }
}
