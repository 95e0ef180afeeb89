/*
 * Runs the job-level commands of the main form: deleting, importing from XML or from a newsfeed
 * server file, validating, undoing edits, saving, exporting and enabling jobs. Each command reads
 * the current job through IFormMain or DataManager and calls BL.Job or BL.ImportExport for
 * storage, validation and conversion. It then updates the job list of the current JobCc and asks
 * the form to redraw through DataToScreen, reporting outcomes in the results pane. Jobs added by
 * import, newsfeed import or undo have their change detector hooked to OnJobChanged, which
 * re-raises JobChanged so the form hears about unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static UI.Common;
using DevExpress.XtraEditors;
using DTO;
using static DTO.ChangeDetector;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

using MediaServerConstants;
using Constants=MediaServerConstants.Constants;

namespace UI
{
    /// <summary>
    /// The main purpose of this class is to help the FormMain class share the code
    /// which handles the event-handling of the jobs, transformations and filters
    /// 
    /// Precondition!
    /// every time an event of a job or transformation or filter is to be handled
    /// this class must be given the sender, which is the subject of the event
    /// </summary>
    class JobsHelperClass 
    {
        /// <summary>
        /// Form interface through which the helper reads the current job and its JobCc and drives
        /// the tree, the detail screens and the results pane.
        /// </summary>
        readonly IFormMain _iFormMain;

        /// <summary>
        /// Raised with this helper as sender when a hooked job's change detector reports that its
        /// HasChanges state changed.
        /// </summary>
        public event HasChangesChanged JobChanged;

        public JobsHelperClass(IFormMain iFormMain)
		{
			_iFormMain = iFormMain;
        }

        /// <summary>
        /// Deletes the current job from storage, the job list and the tree, then shows the job that
        /// takes its place in name order. When warn is true the user can cancel first;
        /// JobUndoChanges passes false because it has already asked.
        /// </summary>
        internal void JobDelete(bool warn)
        {
            if (warn && XtraMessageBox.Show("Job " + _iFormMain.CurrentJob.JobName + " will be deleted permanently. This action cannot be undone.",
               Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)
                  == DialogResult.Cancel)
            {
                return;
            }

            try
            {
                // Sorting by lowercased name first makes the index below follow the alphabetical
                // order, so the job presented next is the deleted job's neighbour in that order.
                _iFormMain.CurrentJobCc.Jobs.Sort((j1, j2) => j1.JobName.ToLower().CompareTo(j2.JobName.ToLower()));
                int jobIndex = _iFormMain.CurrentJobCc.Jobs.FindIndex(j => j.Id.Equals(_iFormMain.CurrentJob.Id));
                // Example: with 3 jobs, deleting index 2 gives min(1, 2) = 1, the previous job;
                // deleting index 0 gives min(1, 0) = 0, which after removal is the former second
                // job. With a single job the result is -1 and the JobCc level is shown instead.
                int jobIndexToPresent = Math.Min(_iFormMain.CurrentJobCc.Jobs.Count - 2, jobIndex);

                // The storage delete runs before the list and tree are changed, so if it throws,
                // the job stays in place and only the message box reports the error.
                BL.Job.Delete(_iFormMain.CurrentJob);
                _iFormMain.CurrentJobCc.Jobs.Remove(_iFormMain.CurrentJob);

                _iFormMain.DeleteNodeFromTree(_iFormMain.CurrentJob);

                if(jobIndexToPresent >= 0)
                    _iFormMain.DataToScreen(_iFormMain.CurrentJobCc.Jobs[jobIndexToPresent], null, null, null, typeof(Job), RefreshType.Jobs);
                else
                    _iFormMain.DataToScreen(null, null, null, null, typeof(JobCc), RefreshType.Jobs);

            }
            catch (Exception exc)
            {
                XtraMessageBox.Show(exc.Message,
                Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Lets the user pick an XML file, imports its jobs and merges them into the current JobCc
        /// by Id: unknown Ids are appended and matching Ids replace the existing entry. The last
        /// imported job is then shown, and the results pane lists the imported names or reports
        /// that none were imported.
        /// </summary>
        internal void ImportJobs()
        {
            string selectedFilePath;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.DefaultExt = "xml";
                dialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                try
                {
                    // If reading the export directory setting throws ApplicationException, the
                    // dialog opens in its default folder instead of failing the import.
                    MainConfiguration mainConfigurationFolderXmlFormat = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.ExportDirectory);
                    dialog.InitialDirectory = mainConfigurationFolderXmlFormat.Value;
                }
                catch (ApplicationException)
                {
                    dialog.InitialDirectory = ""; // Use MyDocuments folder
                }
                dialog.Multiselect = false;
                dialog.RestoreDirectory = true;
                dialog.Title = Constants.ApplicationName + " - Select configuration file to import";
                dialog.ValidateNames = true;

                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                selectedFilePath = dialog.FileName;
            }

            // Ensure path is valid
            try
            {
                // GetFullPath throws ArgumentException for a malformed path; the user sees the
                // message and nothing is read.
                selectedFilePath = Path.GetFullPath(selectedFilePath);
            }
            catch (ArgumentException exc)
            {
                XtraMessageBox.Show(exc.Message,
                                    Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string xmlFileContents;
            using (StreamReader streamReader = new StreamReader(selectedFilePath))
            {
                xmlFileContents = streamReader.ReadToEnd();
            }

            List<Job> jobs;
            string errorText;

            // Import fills jobs and collects problems in errorText; those problems are written to
            // the results pane only after the screen has been refreshed.
            BL.Job.Import(xmlFileContents, out jobs, out errorText, false);

            Job importedJob = null;
            foreach (var job in jobs)
            {
                // Matching on Id means that importing the same file twice replaces the jobs
                // instead of duplicating them.
                int existingJobIndex = DataManager.CurrentJobCc.Jobs.FindIndex(delegate(Job job1)
                  {
                      return job1.Id == job.Id;
                  });

                if (existingJobIndex < 0)
                {
                    DataManager.CurrentJobCc.Jobs.Add(job);
                }
                else
                {
                    // The replaced job is unhooked before it leaves the list, so later edits to
                    // that dropped instance no longer raise JobChanged.
                    DataManager.CurrentJobCc.Jobs[existingJobIndex].DataChangedDetector.OnHasChangesChanged -= OnJobChanged;
                    DataManager.CurrentJobCc.Jobs[existingJobIndex] = job;
                }

                // Every imported job is hooked here, whether it was appended or replaced an
                // existing entry.
                job.DataChangedDetector.OnHasChangesChanged += OnJobChanged; // don't forget to disconnect when deleting !
                importedJob = job;
            }

            // When the file held no jobs, importedJob is still null and DataToScreen receives a
            // null job.
            _iFormMain.DataToScreen(importedJob, null, null, null, typeof(Job), RefreshType.Jobs);

            if (!string.IsNullOrWhiteSpace(errorText))
                _iFormMain.ResultsAppendLine(errorText, true);
            
            if(jobs.Count > 0)
            {
                // Example: jobs named A and B produce "Following jobs are imported: A, B".
                string message = "Following jobs are imported: ";
                bool first = true;
                foreach (var job in jobs)
                {
                    if (!first)
                        message += ", ";
                    message += job.JobName;
                    first = false;
                }
                _iFormMain.ResultsAppendLine(message, false);
            }
            else
            {
                _iFormMain.ResultsAppendLine("No jobs are imported", true);
            }
        }

        /// <summary>
        /// Repairs the current job first; if Repair reports anything, validation is skipped and
        /// false is returned so the user reviews the repaired job and validates again. Otherwise a
        /// null or blank result from Validate counts as valid. The screen is refreshed in both
        /// cases, since a repair can change the job.
        /// </summary>
        internal bool JobValidate()
        {
            bool isOk = false;

            StringBuilder repairMessage = BL.Job.Repair(DataManager.CurrentJob);
            if (repairMessage.Length > 0)
            {
                repairMessage.AppendLine("Job has been repaired. Check the job and validate again.");
                _iFormMain.ResultsAppendLine(repairMessage.ToString(), true);
            }
            else
            {
                string resultStringBuilder = BL.Job.Validate(DataManager.CurrentJob);

                _iFormMain.ResultsAppend("Job validation results: ",true);
                if (resultStringBuilder.IsNullOrBlanc())
                {
                    _iFormMain.ResultsAppendLine("Ok", true);
                    isOk = true;
                }
                else
                {
                    _iFormMain.ResultsAppendLine("*** Errors found:", true);
                    _iFormMain.ResultsAppendLine(resultStringBuilder, true);
                }
            }
            _iFormMain.DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.JobAndChildren);

            return isOk;
        }

        /// <summary>
        /// Discards unsaved edits by reloading the current job from storage by Id and putting the
        /// reloaded instance in the list. If storage no longer has the job, the user either removes
        /// it (JobDelete without a second warning) or keeps it to be saved as a new job.
        /// </summary>
        internal void JobUndoChanges()
        {
            //Undo changes to job
            Job reloadedJob = BL.Job.GetById(DataManager.CurrentJob.Id, int.MaxValue);
            if (reloadedJob == null)
            {
                // If the Job cannnot be found in database,
                // it is because it has been removed by someone else.
                // Therefore the Undo-op must be translated into a delete
                if (XtraMessageBox.Show("This Job could not be found in the database." + Environment.NewLine + "It might be removed by another user or process." + Environment.NewLine + Environment.NewLine +
                                        "If you proceed with the undo-action by pressing OK" + Environment.NewLine + "the Job will be removed from the application's list." + Environment.NewLine + Environment.NewLine +
                                        "If you press Cancel the job will remain in the list," + Environment.NewLine + "so that you can continue editing and then save it as a new Job.",
                                        Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)
                        == DialogResult.OK)
                {
                    JobDelete(false);
                }
                else
                {
                    // If Cancel is pressed, change the Job to a New type of job
                    DataManager.CurrentJob.Id = 0;
                    foreach (var transformation in DataManager.CurrentJob.Transformations)
                    {
                        // Transformation Ids are negated rather than zeroed so children and
                        // dependencies still point at the right transformation. Example: a
                        // transformation with Id 7 becomes -7, a DependentTransformationId of 7
                        // becomes -7, and its sources and filters get TransformationId -7.
                        transformation.Id *= -1;
                        if ((transformation.DependentTransformationId ?? 0) > 0)
                        {
                            transformation.DependentTransformationId =
                                transformation.DependentTransformationId < 0 ? null : (transformation.DependentTransformationId*-1);
                        }
                        
                        foreach (var source in transformation.Sources)
                        {
                            source.Id = 0;
                            source.TransformationId = transformation.Id;

                        }
                        foreach (var filter in transformation.Filters)
                        {
                            filter.Id = 0;
                            filter.TransformationId = transformation.Id;
                            foreach (var property in filter.Properties)
                            {
                                property.Id = 0;
                                property.FilterId = filter.Id;
                            }
                        }
                    }
                }
                return;
            }

            // The reloaded transformations are sorted and renumbered before the job is hooked and
            // shown.
            BL.Job.SortAndRenumberTransformations(reloadedJob);

            // Hooking before AcceptChanges lets any change notification raised while accepting
            // reach JobChanged.
            reloadedJob.DataChangedDetector.OnHasChangesChanged += OnJobChanged; // only handle the event once
            reloadedJob.AcceptChanges();
            // The reloaded job is appended at the end of the list rather than put at the old job's
            // position.
            DataManager.CurrentJobCc.Jobs.Remove(DataManager.CurrentJob);
            DataManager.CurrentJobCc.Jobs.Add(reloadedJob);
            _iFormMain.DataToScreen(reloadedJob, null, null, null, typeof(Job), RefreshType.JobsAndChildren);
        }

        /// <summary>
        /// Saves the job, accepts its changes, then lets UpdateAutoLinkFilenames adjust it. If that
        /// step left changes, the job is saved and accepted a second time so the updated names are
        /// stored and the job ends with no pending changes. A null job is ignored.
        /// </summary>
        internal void JobSave(Job job)
        {
            if (job == null)
                return;

            BL.Job.Save(job, true, false);

            job.AcceptChanges();

            BL.Job.UpdateAutoLinkFilenames(job);

            if (job.HasChanges())
            {
                BL.Job.Save(job, true, false);
                job.AcceptChanges();
            }
        }

        /// <summary>
        /// Asks for a destination file, defaulting to Job.xml in the configured export directory,
        /// then validates the current job and exports it. An invalid job is exported only if the
        /// user confirms. Unlike ImportJobs, an exception while reading the export directory
        /// setting is not caught here.
        /// </summary>
        internal void JobExport()
        {
            string selectedFilePath;
            using (var dialog = new SaveFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                dialog.CreatePrompt = false;
                dialog.DefaultExt = "xml";
                dialog.FileName = "Job.xml";
                dialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                MainConfiguration mainConfigurationFolderXmlFormat =
                   BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.ExportDirectory);
                dialog.InitialDirectory = mainConfigurationFolderXmlFormat.Value;
                dialog.OverwritePrompt = true;
                dialog.RestoreDirectory = true;
                dialog.Title = Constants.ApplicationName + " - Select destinationfile for export of job";
                dialog.ValidateNames = true;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                selectedFilePath = dialog.FileName;
            }

            // Ensure path is valid
            try
            {
                selectedFilePath = Path.GetFullPath(selectedFilePath);
            }
            catch (ArgumentException exc)
            {
                XtraMessageBox.Show(exc.Message,
                                    Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            bool isValid = false;
            // Validation runs after the file has been chosen, so its results reach the results
            // pane even if the user then declines the export.
            string resultStringBuilder = BL.Job.Validate(DataManager.CurrentJob);

            _iFormMain.ResultsAppend("Job validation results: ", true);
            if (resultStringBuilder.IsNullOrBlanc())
            {
                _iFormMain.ResultsAppendLine("Ok", true);
                isValid = true;
            }
            else
            {
                _iFormMain.ResultsAppendLine("*** Errors found:", true);
                _iFormMain.ResultsAppendLine(resultStringBuilder, true);
            }

            if (!isValid &&
                XtraMessageBox.Show("The job is invalid and will not run. Continue?" + Environment.NewLine + Environment.NewLine +
                                    resultStringBuilder, Constants.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) ==
                DialogResult.No)
                return;

            BL.Job.Export(DataManager.CurrentJob, selectedFilePath);
            _iFormMain.ResultsAppendLine("Following job exported: " + DataManager.CurrentJob.JobName + ".", false);
        }

        /// <summary>
        /// Disabling always succeeds and refreshes only the job. Enabling first validates the job:
        /// a null or whitespace result enables it, while any errors leave it disabled and are shown
        /// to the user. Both enable outcomes refresh the job and its children.
        /// </summary>
        internal void JobEnable(bool enable)
        {
            if (DataManager.CurrentJob == null)
                return;
            
            if (!enable)
            {
                DataManager.CurrentJob.Enabled = false;
                _iFormMain.DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.Job);
                return;
            }
            
            // Enable:
            string errors = BL.Job.Validate(DataManager.CurrentJob);

            if (string.IsNullOrWhiteSpace(errors))
            {
                DataManager.CurrentJob.Enabled = true;
            }
            else
            {
                DataManager.CurrentJob.Enabled = false;
                XtraMessageBox.Show("This job cannot be enabled because of validation errors:" + Environment.NewLine + Environment.NewLine + errors, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            _iFormMain.DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.JobAndChildren);
        }

        /// <summary>
        /// Under a wait cursor, reads a newsfeed server job list from a user-chosen XML file and
        /// lets the user pick entries in FormNewsfeedServerImport. The selected entries are
        /// combined into one new Job, which is added to the current JobCc but not saved. A file
        /// with no entries throws ApplicationException to the caller, and cancelling either dialog
        /// changes nothing.
        /// </summary>
        internal void ImportNfsJob(Control owner)
        {
            using (new WaitCursor(owner))
            {
                string filePath = SelectFileToImport(owner);
                if (string.IsNullOrEmpty(filePath))
                    return;

                var nfsJobs = BL.ImportExport.CreateNfsJoblistFromXmlDocument(BL.ImportExport.LoadXmlDocument(filePath));
                if(nfsJobs.Count == 0)            
                    throw new ApplicationException("The selected file does not contain any newsfeed server jobs.");
                    
                using (FormNewsfeedServerImport dialog = new FormNewsfeedServerImport(nfsJobs))
                {
                    dialog.ShowInTaskbar = false;
                    if(dialog.ShowDialog()!= DialogResult.OK)                    
                        return;
                    
                    nfsJobs = dialog.GetSelectedJobs();
                }

                Job job = BL.ImportExport.CreateJobFromNfsJobList(nfsJobs);                
                // The handler is attached before SetChanged, so the job's pending-changes state
                // reaches JobChanged and the form treats the job as unsaved.
                job.DataChangedDetector.OnHasChangesChanged += OnJobChanged;
                job.SetChanged();
                // The description records the source path so the origin of the job stays visible
                // after import.
                job.Description = "Imported from Newsfeed Server (" + filePath + ")";
                DataManager.CurrentJobCc.Jobs.Add(job);
                _iFormMain.DataToScreen(job, null, null, null, typeof(Job), RefreshType.JobCcAndChildren);
            }
        }

        /// <summary>
        /// Returns the chosen file path, or null when the dialog is cancelled. Throws
        /// ApplicationException when the directory part is 248 characters or longer or the file
        /// name is 260 or longer, matching the limits stated in the messages.
        /// </summary>
        private string SelectFileToImport(IWin32Window owner)
        {
            using (var importFileDialog = new OpenFileDialog())
            {
                importFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                importFileDialog.Title = Constants.ApplicationName + " - Select a file from which to import Newsfeed Server jobs";                
                MainConfiguration mainConfigurationFolderXmlFormat = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.ExportDirectory);
                importFileDialog.InitialDirectory = mainConfigurationFolderXmlFormat.Value;
                importFileDialog.CheckFileExists = true;
                if (importFileDialog.ShowDialog(owner) != DialogResult.OK)
                    return null;

                var xmlFileName = importFileDialog.FileName;

                if (Path.GetDirectoryName(xmlFileName).Length >= 248)
                {
                    throw new ApplicationException("The specified directory name is too long. Should be less then 248 characters.");
                }

                if (Path.GetFileName(xmlFileName).Length >= 260)
                {
                    throw new ApplicationException("The specified file name is too long. Should be less then 260 characters.");
                }

                return xmlFileName;
            }
        }

        /// <summary>
        /// Forwards the change with this helper as sender and empty arguments, so listeners learn
        /// only that some hooked job changed, not which one.
        /// </summary>
        void OnJobChanged(object sender, EventArgs e)
        {
            JobChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
