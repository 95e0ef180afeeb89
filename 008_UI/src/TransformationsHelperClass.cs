/*
 * TransformationsHelperClass deletes, adds, moves and copies transformations. It works on the job
 * from IFormMain.CurrentJob and the transformation from DataManager.CurrentTransformation. After
 * changing a job's Transformations list it calls SetChanged and asks the main form to refresh the
 * tree. A move copies into the first chosen job and then deletes without a prompt. A copy clones
 * into every chosen job, giving each clone an id from GetInitialId, no dependency and a sequence
 * number after the existing ones.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using BL;
using DevExpress.XtraEditors;
using DTO;
using Job = DTO.Job;
using Transformation = DTO.Transformation;
using JobCc = DTO.JobCc;


namespace UI
{
    internal class TransformationsHelperClass
   {
       readonly IFormMain _iFormMain;


       public TransformationsHelperClass(IFormMain iFormMain)
       {
           _iFormMain = iFormMain;
       }


       /// <summary>
       /// warn decides whether the user must confirm first; TfMove passes false.
       /// </summary>
       internal void TfDelete(bool warn)
       {
           Job job = _iFormMain.CurrentJob;
           Transformation transformation = DataManager.CurrentTransformation;

           if (warn && transformation != null && XtraMessageBox.Show("Transformation " + transformation.TransformationName + " will be deleted.",
               MediaServerConstants.Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) ==
               DialogResult.Cancel)
           {
               return;
           }

           if (job == null || transformation == null)
           {
               XtraMessageBox.Show("Select a transformation first", MediaServerConstants.Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return;
           }

           // Find an object in the tree that may be selected after delete

           var idx = job.Transformations.FindIndex(tf => tf.Id == transformation.Id);
           // Picks the node to select after the delete: for [A,B,C], deleting A selects B,
           // deleting B selects C, deleting C selects B, and deleting the only entry A selects the
           // job.
           object nextVisibleNodeObject;
           if (idx == 0)
           {
               if (job.Transformations.Count > 1)
                   nextVisibleNodeObject = job.Transformations[idx + 1];
               else
                   nextVisibleNodeObject = job;
           }
           else if (idx == job.Transformations.Count - 1) nextVisibleNodeObject = job.Transformations[idx - 1];
           else nextVisibleNodeObject = job.Transformations[idx + 1];

           // Transformations that depend on the one being deleted are disconnected first, so none
           // keeps pointing at an id that no longer exists.
           lock (job)
           {
                var dependendentTransformations = job.Transformations.Where(t => t.DependentTransformationId.Equals(transformation.Id)).ToList();
                dependendentTransformations.ForEach(t => BL.Transformation.Disconnect(job, t));
           }

           BL.Transformation.Disconnect(job, transformation);

           job.Transformations.Remove(transformation);
           job.SetChanged();

           // The job node is shown when no transformation is left to select.
           if (nextVisibleNodeObject is Job)
           {
               _iFormMain.DataToScreen(job, null, null, null, typeof(Job), RefreshType.Tfs);
           }
           else
           {
               _iFormMain.DataToScreen(job, nextVisibleNodeObject as Transformation, null, null, typeof(Transformation), RefreshType.Tfs);
           }
       }

       internal void TfAdd(TransformationDef transformationDef)
       {
           Job job = _iFormMain.CurrentJob;
           if (job == null)
           {
               XtraMessageBox.Show("Select a job first", MediaServerConstants.Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return;
           }

           Transformation newTransformation = BL.Job.AddNewTransformation(job, transformationDef, job.DataChangedDetector, true);
           // The new transformation becomes the selected node.
           _iFormMain.DataToScreen(job, newTransformation, null, null, typeof(Transformation), RefreshType.Tfs);
       }

       internal void TfMove()
       {
           try
           {
               JobCc jobCc = _iFormMain.CurrentJobCc;
               Job selectedJob = _iFormMain.CurrentJob;

               // Jobs are compared by reference, so the current job is never offered as a target.
               List<Job> jobs = jobCc.Jobs.FindAll(job => !ReferenceEquals(job, selectedJob));

               using (FormSelectJobs formSelectJobs = new FormSelectJobs(jobs, true))
               {
                   formSelectJobs.ShowInTaskbar = false;

                   // Cancelling the modal dialog leaves both jobs unchanged.
                   if (formSelectJobs.ShowDialog(_iFormMain) != DialogResult.OK) return;

                   jobs = formSelectJobs.GetSelectedJobs();
                   if (jobs.Count == 0) return;

                   // Only the first chosen job is used; the copy must come before TfDelete,
                   // because CopyTfToOtherJob reads DataManager.CurrentTransformation, which the
                   // delete removes, and an exception in the copy skips the delete.
                   CopyTfToOtherJob(jobs[0]);
                   TfDelete(false);
               }
           }
           catch (Exception ex)
           {
               XtraMessageBox.Show(BL.Common.ExceptionToString(ex), MediaServerConstants.Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
           }
       }

       internal void TfCopy()
       {
           try
           {
               JobCc jobCc = _iFormMain.CurrentJobCc;
               Job selectedJob = _iFormMain.CurrentJob;

               List<Job> jobs = jobCc.Jobs.FindAll(job => !ReferenceEquals(job, selectedJob));

               using (FormSelectJobs formSelectJobs = new FormSelectJobs(jobs, false))
               {
                   formSelectJobs.ShowInTaskbar = false;

                   if (formSelectJobs.ShowDialog(_iFormMain) != DialogResult.OK) return;

                   jobs = formSelectJobs.GetSelectedJobs();
                   if (jobs.Count == 0) return;

                   // Each chosen job gets its own clone of the same current transformation.
                   jobs.ForEach(CopyTfToOtherJob);
                }
           }
           catch (Exception ex)
           {
               XtraMessageBox.Show(BL.Common.ExceptionToString(ex), MediaServerConstants.Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
           }
       }

       void CopyTfToOtherJob(Job selectedJob)
       {
           int jobId = selectedJob.Id;
           int initialId = BL.Common.GetInitialId(selectedJob.Transformations.ConvertAll(job => job.Id));

           Transformation cloneTransformation = BL.Transformation.Clone(DataManager.CurrentTransformation, initialId, jobId, selectedJob.DataChangedDetector);

           // The dependency is cleared because the id it held refers to a transformation in the
           // source job.
           cloneTransformation.DependentTransformationId = null;
           // Puts the clone after the existing ones: with 3 transformations it gets 3 * 10 + 10 =
           // 40.
           cloneTransformation.SequenceNumber = selectedJob.Transformations.Count * 10 + 10;

           selectedJob.Transformations.Add(cloneTransformation);
           selectedJob.SetChanged();
           // Only the target job's part of the tree is refreshed, with the clone and its children.
           _iFormMain.TfToTree(selectedJob, cloneTransformation, RefreshType.TfAndChildren);
       }
   }
}
