using DTO;
using System;
using System.Text;

namespace BL
{
    /// <summary>    
    /// (static) Business Loggic Jobcc  
    /// ported from CodeGeneratorOutput  
    /// </summary>    
    public static class JobCc
    {
        #region functions

        // saves all changed but not dirty entities in Jobcc
        public static void Save(DTO.JobCc dtoJobCc, bool includeChildren, bool overwriteOtherChanges)
        {
            // Each job is saved on its own, so a failure part way through leaves the earlier jobs
            // saved and the later ones untouched.
            foreach (DTO.Job job in dtoJobCc.Jobs)
            {
                Job.Save(job, includeChildren, overwriteOtherChanges);
            }
        }

        // adds a dtoJob to a dtoJobCc (and keeps the jobcollection sorted)
        public static DTO.Job AddNewJob(DTO.JobCc dtoJobCc, DTO.ChangeDetector changeLog)
        {
            // Id and name are derived from the existing jobs so the new job never collides with
            // one already in the collection.
            DTO.Job newJob = new DTO.Job(changeLog)
            {
                Id = Common.GetInitialId(dtoJobCc.Jobs.ConvertAll(j => j.Id)),
                JobName = Common.GetNewName(dtoJobCc.Jobs.ConvertAll(j => j.JobName), "Job"),
                DefaultDestinationDirectory =
                    MainConfiguration.GetByKeyAsEnum(DTO.Enums.MainConfigKey.PublicationDirectory).Value
            };
            // The job is appended at the end; the collection is only put back in order by
            // SortAndRenumberJobs.
            dtoJobCc.Jobs.Add(newJob);
            // Marks the container itself as changed, since adding a job alters its collection and
            // not just the new job.
            dtoJobCc.SetChanged();
            return newJob;
        }


        // validates mediaserver (recursive)
        public static string Validate(DTO.JobCc dtoMediaServer)
        {
            StringBuilder errorSb = new StringBuilder();
            // An empty job list counts as an error, but the loop below still runs (doing nothing)
            // and the message is returned.
            if (dtoMediaServer.Jobs.Count == 0) errorSb.AppendLine("no jobs defined");
            foreach (DTO.Job tJob in dtoMediaServer.Jobs)
            {
                string error2 = Job.Validate(tJob);
                if (!string.IsNullOrWhiteSpace(error2))
                {
                    errorSb.AppendLine(error2);
                }
            }
            // Returns an empty string when everything is valid; callers test for blank text rather
            // than null.
            return errorSb.ToString();
        }

        // sorts the jobs by name and renumbers the id's of jobs, and sorts and renumbers all transformations
        public static void SortAndRenumberJobs(DTO.JobCc jobCc) // static
        {
            // step 1: make sure the jobs are sorted by name (so id 1 ... n will be in alphabetical sort-order)
            jobCc.Jobs.Sort((j1, j2) => j1.JobName.CompareTo(j2.JobName));

            // steps 1.5: sort from jobs all the nested transformations, sources and filters completely
            foreach (DTO.Job tJob in jobCc.Jobs)
            {
                // Transformations must be in sequence order before SortAndRenumberTransformations
                // runs, so the renumbering keeps the configured order.
                tJob.Transformations.Sort((t1, t2) => t1.SequenceNumber.CompareTo(t2.SequenceNumber));
                foreach (DTO.Transformation tTransformation in tJob.Transformations)
                {
                    tTransformation.Sources.Sort((s1, s2) => s1.SequenceNumber.CompareTo(s2.SequenceNumber));
                    tTransformation.Filters.Sort((f1, f2) => f1.SequenceNumber.CompareTo(f2.SequenceNumber));
                }
            }

            // step 2: sort and renumber the jobs transformations
            foreach (DTO.Job tJob2 in jobCc.Jobs)
            {
                // Renumbering happens after all sorting, so ids follow the final order.
                Job.SortAndRenumberTransformations(tJob2);
            }
        }
        #endregion
    }
}
