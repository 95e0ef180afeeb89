using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BL.Enums;
using DevExpress.XtraEditors;
using DTO;
using DTO.Enums;
using MediaServerConstants;
using UI.Extensions;

namespace UI
{
    /// <summary>
    /// The job, test, source and preview commands of the ribbon, the popup menus and the panels.
    /// </summary>
    public partial class FormMain
    {
        /// <summary>How long TestStopAll waits for cancelled tests to end.</summary>
        private const int WaitForTestsStopMilliSec = 10000;

        #region Jobs

        /// <summary>
        /// A new, unsaved job with a free name, shown selected.
        /// </summary>
        private void JobAdd()
        {
            try
            {
                DTO.Job job = BL.JobCc.AddNewJob(DataManager.CurrentJobCc, null);
                job.DataChangedDetector.OnHasChangesChanged += OnJobChanged;
                job.SetChanged();
                DataToScreen(job, null, null, null, typeof(DTO.Job), RefreshType.Jobs);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Saves every job with unsaved changes. A job that fails is reported and keeps its
        /// changes; the others are saved.
        /// </summary>
        private void JobCcSaveAll()
        {
            using (new Common.WaitCursor(this))
            {
                var errors = new List<string>();
                foreach (DTO.Job job in DataManager.CurrentJobCc.Jobs.Where(j => j.HasChanges()).ToList())
                {
                    try
                    {
                        _jobsHelperClass.JobSave(job);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(job.JobName + ": " + ex.Message);
                    }
                }
                if (errors.Count == 0)
                    DataManager.CurrentJobCc.AcceptChanges();
                DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.JobCcAndChildren);
                if (errors.Count > 0)
                    XtraMessageBox.Show("Not all jobs are saved:" + Environment.NewLine + string.Join(Environment.NewLine, errors), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Drops all unsaved changes: the jobs are read again from the database. The job,
        /// transformation, source and filter that were shown stay shown when they still exist.
        /// </summary>
        private void JobCcUndoChanges()
        {
            int? jobId = DataManager.CurrentJob?.Id;
            int? tfId = DataManager.CurrentTransformation?.Id;
            int? sourceIndex = DataManager.CurrentTransformation?.Sources.IndexOf(DataManager.CurrentSource);
            int? filterIndex = DataManager.CurrentTransformation?.Filters.IndexOf(DataManager.CurrentFilter);
            Type focusedType = DataManager.CurrentFocusedType;

            DataManager.CurrentJobCc = JobCcFill();
            DTO.Job job = DataManager.CurrentJobCc.Jobs.Find(j => j.Id == jobId);
            DTO.Transformation transformation = job?.Transformations.Find(t => t.Id == tfId);
            DTO.Source source = transformation?.Sources.ElementAtOrDefault(sourceIndex ?? -1);
            DTO.Filter filter = transformation?.Filters.ElementAtOrDefault(filterIndex ?? -1);
            DataToScreen(job, transformation, source, filter, focusedType ?? typeof(JobCc), RefreshType.JobCcAndChildren);
        }

        #endregion

        #region Tests

        /// <summary>
        /// Tests the current job in the background: the transformations that no other names as
        /// its DependentTransformationId run in sequence order, each followed by the one it names
        /// (which reads its output) once it ended well (after a failure that one is skipped).
        /// Status shows in the diagram, messages in the results panel; the test button comes up
        /// again when the test is done.
        /// </summary>
        private void JobTestStart()
        {
            DTO.Job job = DataManager.CurrentJob;
            if (job == null)
            {
                iJobTestStartStop.Down = false;
                throw new ApplicationException("Select a job first.");
            }
            if (!TestStopAll()) return;
            iJobTestStartStop.Down = true;

            TfStatussesClear();
            List<DTO.Transformation> transformations = job.Transformations.OrderBy(t => t.SequenceNumber).ToList();
            transformations.ForEach(t => t.StatusAsEnum = TfStatus.WaitingToStart);
            DisplayTestResult(0, "Start testing job [" + job.JobName + "]", "", SeverityFlag.Information);

            _testCts = new CancellationTokenSource();
            CancellationToken token = _testCts.Token;
            _timerRefreshTfStatus.Enabled = true;
            Task task = Task.Factory.StartNew(() =>
            {
                foreach (DTO.Transformation transformation in transformations.Where(t => !transformations.Exists(u => u.DependentTransformationId == t.Id && u != t)))
                {
                    TfTestWithDependants(job, transformation, transformations, token);
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            _testTasks.Add(task);
            task.ContinueWith(t => this.UiThreadBeginInvoke(() =>
            {
                _timerRefreshTfStatus.Enabled = false;
                TfStatusDisplayAll(job);
                iJobTestStartStop.Down = false;
                DisplayTestResult(0, "Ready - job [" + job.JobName + "] has been tested.", "", SeverityFlag.Information);
            }));
        }

        private void TfTestWithDependants(DTO.Job job, DTO.Transformation transformation, List<DTO.Transformation> transformations, CancellationToken token)
        {
            var transformationProcessor = new BL.TransformationProcessor(job, transformation);
            transformationProcessor.OnResultready += DisplayTestResult;
            transformationProcessor.StartExecute(token);
            foreach (DTO.Transformation dependant in transformations.Where(t => t != transformation && t.Id == transformation.DependentTransformationId))
            {
                if (transformation.StatusAsEnum == TfStatus.Ready && !token.IsCancellationRequested)
                {
                    TfTestWithDependants(job, dependant, transformations, token);
                }
                else
                {
                    dependant.StatusAsEnum = TfStatus.Skipped;
                    dependant.StatusInfo = "Not started after " + transformation.TransformationName + " (" + transformation.StatusAsEnum + ")";
                    DisplayTestResult(dependant.Id, dependant.TransformationName + ": " + dependant.StatusInfo, "", SeverityFlag.Warning);
                }
            }
        }

        /// <summary>
        /// Tests one transformation in the background, on its own, with the tests' cancellation.
        /// </summary>
        private void TfTestSingle(DTO.Transformation transformation)
        {
            if (transformation == null) return;
            if (_testCts == null || _testCts.IsCancellationRequested)
                _testCts = new CancellationTokenSource();
            CancellationToken token = _testCts.Token;
            DTO.Job job = DataManager.CurrentJob;

            transformation.StatusAsEnum = TfStatus.WaitingToStart;
            _timerRefreshTfStatus.Enabled = true;
            var transformationProcessor = new BL.TransformationProcessor(job, transformation);
            transformationProcessor.OnResultready += DisplayTestResult;
            Task task = Task.Factory.StartNew(() => transformationProcessor.StartExecute(token), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            _testTasks.Add(task);
            task.ContinueWith(t => this.UiThreadBeginInvoke(() => TfStatusDisplayAll(job)));
        }

        /// <summary>
        /// Cancels the running tests and waits for them to end. False when one is still running
        /// after the wait.
        /// </summary>
        private bool TestStopAll()
        {
            _testCts?.Cancel();
            bool stopped;
            try
            {
                stopped = Task.WaitAll(_testTasks.ToArray(), WaitForTestsStopMilliSec);
            }
            catch (AggregateException)
            {
                // A cancelled or failed test has ended too.
                stopped = _testTasks.All(t => t.IsCompleted);
            }
            if (!stopped) return false;
            _testTasks.Clear();
            _testCts = null;
            _timerRefreshTfStatus.Enabled = false;
            iJobTestStartStop.Down = false;
            TfStatusDisplayAll(DataManager.CurrentJob);
            return true;
        }

        /// <summary>
        /// A test message in the results panel (with its details when there are any), and the
        /// transformations' status in the diagram. Called from the test threads too.
        /// </summary>
        private void DisplayTestResult(int id, string shortInfo, string longInfo, SeverityFlag severityFlag)
        {
            string line = DateTime.Now.ToString("HH:mm:ss") + " "
                + (severityFlag == SeverityFlag.Information || severityFlag == SeverityFlag.Ok ? "" : severityFlag + ": ")
                + shortInfo;
            if (!string.IsNullOrWhiteSpace(longInfo) && longInfo != shortInfo)
                line += Environment.NewLine + "    " + longInfo;
            ResultsAppendLine(line, true);
            if (IsHandleCreated && !IsDisposed)
                this.UiThreadBeginInvoke(() => TfStatusDisplayAll(DataManager.CurrentJob));
        }

        /// <summary>
        /// Opens the output of the current transformation: its file, or with a wildcard file name
        /// its destination folder.
        /// </summary>
        private void TfViewOutput()
        {
            DTO.Transformation transformation = DataManager.CurrentTransformation;
            if (transformation == null)
                throw new ApplicationException("Select a transformation first.");
            if (!BL.Common.TargetExists(transformation))
                throw new ApplicationException("Transformation [" + transformation.TransformationName + "] has no output yet. Test it first.");
            string path = transformation.FileName.IndexOfAny(new[] { '*', '?' }) >= 0
                ? transformation.DestinationDirectory
                : Path.Combine(transformation.DestinationDirectory, transformation.FileName);
            Common.PathOpener(path);
        }

        #endregion

        #region Sources

        /// <summary>
        /// Adds a source of the given kind to the current transformation and shows it.
        /// </summary>
        private void SourceAdd(SourceKind kind)
        {
            DTO.Transformation transformation = DataManager.CurrentTransformation;
            if (transformation == null)
            {
                XtraMessageBox.Show("Select a transformation first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (transformation.Sources.Count > 0 && !transformation.TransformationDef.MultipleSourcesAllowed)
            {
                XtraMessageBox.Show("This transformation can have only one source.", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            DTO.Source source = kind == SourceKind.OAuth2 ? new OAuth2Source(transformation.DataChangedDetector) : new DTO.Source(transformation.DataChangedDetector);
            source.Kind = kind;
            source.TransformationId = transformation.Id;
            source.SourceName = BL.Common.GetNewName(transformation.Sources.ConvertAll(s => s.SourceName), "Source");
            source.SourcePath = "";
            source.SequenceNumber = transformation.Sources.Select(s => s.SequenceNumber).DefaultIfEmpty(0).Max() + 10;
            transformation.Sources.Add(source);
            transformation.SetChanged();
            DataToScreen(DataManager.CurrentJob, transformation, source, DataManager.CurrentFilter, typeof(DTO.Source), RefreshType.TfAndChildren);
        }

        /// <summary>
        /// Deletes the current source (after confirmation when asked) and shows a neighbour, or the
        /// transformation when it was the only one.
        /// </summary>
        public void SourceDelete(bool askBeforeDelete)
        {
            DTO.Transformation transformation = DataManager.CurrentTransformation;
            DTO.Source source = DataManager.CurrentSource;
            if (transformation == null || source == null)
            {
                XtraMessageBox.Show("Select a source first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (askBeforeDelete && XtraMessageBox.Show("Source " + source.SourceName + " will be deleted.", Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                return;

            int index = transformation.Sources.IndexOf(source);
            transformation.Sources.Remove(source);
            transformation.SetChanged();
            DTO.Source neighbour = transformation.Sources.ElementAtOrDefault(Math.Min(index, transformation.Sources.Count - 1));
            DataToScreen(DataManager.CurrentJob, transformation, neighbour, DataManager.CurrentFilter, neighbour == null ? typeof(DTO.Transformation) : typeof(DTO.Source), RefreshType.TfAndChildren);
        }

        private void SourceSpinLeft()
        {
            SourceMove(-1);
        }

        private void SourceSpinRight()
        {
            SourceMove(1);
        }

        /// <summary>
        /// Moves the current source one place to the left (-1) or right (+1) and renumbers the
        /// sources 10, 20, 30 ... in their new order.
        /// </summary>
        private void SourceMove(int step)
        {
            DTO.Transformation transformation = DataManager.CurrentTransformation;
            DTO.Source source = DataManager.CurrentSource;
            if (transformation == null || source == null) return;
            int index = transformation.Sources.IndexOf(source);
            if (index < 0 || index + step < 0 || index + step >= transformation.Sources.Count) return;
            transformation.Sources.RemoveAt(index);
            transformation.Sources.Insert(index + step, source);
            for (int i = 0; i < transformation.Sources.Count; i++)
                transformation.Sources[i].SequenceNumber = i * 10 + 10;
            DataToScreen(DataManager.CurrentJob, transformation, source, DataManager.CurrentFilter, typeof(DTO.Source), RefreshType.SourcesAndChildren);
        }

        #endregion

        #region Preview

        /// <summary>
        /// Shows the current source of a picture, web page or sheet transformation in the preview
        /// window: index 0 as it is, index n as the nth filter leaves it.
        /// </summary>
        private void PreviewFiltered(int index)
        {
            DTO.Transformation transformation = DataManager.CurrentTransformation;
            DTO.Source source = DataManager.CurrentSource;
            if (transformation == null || source == null)
                throw new ApplicationException("Select a source first.");
            MediaType mediaType = transformation.TransformationDef.MediaType;
            if (mediaType != MediaType.Image && mediaType != MediaType.WebPage && mediaType != MediaType.Excel)
                throw new ApplicationException("Only the sources of picture, web page and sheet transformations can be previewed.");

            if (_formMediaPreview == null || _formMediaPreview.IsDisposed)
            {
                _formMediaPreview = new FormMediaPreview { DxPopupMenu = popupMenuPreview, ShowInTaskbar = false };
                _formMediaPreview.FormClosed += (sender, e) => _formMediaPreview = null;
            }
            FormMediaPreview formMediaPreview = _formMediaPreview;
            // No write-back while the preview lays itself out.
            formMediaPreview.AutoApply = null;
            formMediaPreview.TopMost = _previewAlwaysOnTop;
            formMediaPreview.DtoTransformation = transformation;
            formMediaPreview.SelectedFilterIndex = Math.Min(index, transformation.Filters.Count) - 1;
            formMediaPreview.MediaSource = BL.Common.GetFirstRealSourcePath(source);
            formMediaPreview.Show();
            if (mediaType == MediaType.Image)
                formMediaPreview.LoadAndRedrawImage();
            else if (mediaType == MediaType.WebPage)
                formMediaPreview.LoadAndRedrawWebPage();
            else
                formMediaPreview.LoadAndRedrawExcelSheet();
            if (formMediaPreview.IsDisposed) return;
            formMediaPreview.Activate();
            if (_previewAutoApply)
                formMediaPreview.AutoApply = PreviewApplyAuto;
        }

        /// <summary>
        /// Writes the size (and for a crop the position) shown in the preview into the filter it
        /// previews.
        /// </summary>
        private void PreviewApply()
        {
            if (_formMediaPreview == null || _formMediaPreview.IsDisposed)
                throw new ApplicationException("Open a filtered preview first.");
            int filterIndex = _formMediaPreview.SelectedFilterIndex;
            if (filterIndex < 0 || filterIndex >= _formMediaPreview.DtoTransformation.Filters.Count)
                throw new ApplicationException("The preview shows the original source; there is no filter to apply it to.");
            DTO.Filter filter = _formMediaPreview.DtoTransformation.Filters[filterIndex];
            System.Drawing.Size size = _formMediaPreview.ClientSize;
            switch (filter.FilterDefNameAsEnum)
            {
                case FilterDefName.Crop:
                    filter.GetPropertyByEnum(PropertyDefName.CropX).PropertyValue = (-_formMediaPreview.pictureBox.Left).ToString();
                    filter.GetPropertyByEnum(PropertyDefName.CropY).PropertyValue = (-_formMediaPreview.pictureBox.Top).ToString();
                    break;
                case FilterDefName.Resize:
                case FilterDefName.Browsersize:
                    break;
                default:
                    throw new ApplicationException("A preview of filter " + filter.FilterDefLabel + " can't be applied to it.");
            }
            filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue = size.Width.ToString();
            filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue = size.Height.ToString();
            if (_formMediaPreview.DtoTransformation == DataManager.CurrentTransformation)
            {
                DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, filter, typeof(DTO.Filter), RefreshType.Filter);
                gcFilters.RefreshFilterControls();
            }
        }

        /// <summary>"Auto apply": the preview's changes go to its filter as they happen.</summary>
        private void PreviewApplyAuto()
        {
            try
            {
                PreviewApply();
            }
            catch (ApplicationException)
            {
                // Nothing to apply for this preview.
            }
        }

        private void PreviewClose()
        {
            _formMediaPreview?.Close();
            _formMediaPreview = null;
        }

        /// <summary>
        /// "Auto update": an open preview follows the current filter and its edits.
        /// </summary>
        public void PreviewAutoRefresh()
        {
            if (!_previewAutoRefresh || _formMediaPreview == null || _formMediaPreview.IsDisposed || DataManager.CurrentTransformation == null)
                return;
            try
            {
                PreviewFiltered(DataManager.CurrentTransformation.Filters.IndexOf(DataManager.CurrentFilter) + 1);
            }
            catch (Exception ex)
            {
                ResultsAppendLine("Preview: " + ex.Message, false);
            }
        }

        #endregion
    }
}
