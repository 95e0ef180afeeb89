/*
 * Imports or exports the application's configuration through an XML file, with the mode fixed when
 * the form is built. Check boxes choose which parts take part, and including logfiles forces
 * including jobs. The start button asks for a file, for an import also asks for confirmation, then
 * runs the business-layer call on a background task. Meanwhile the UI thread waits in 200 ms steps
 * and repaints the progress bar and label. UpdateProgressInfo is handed to that call as its
 * progress callback. It only writes _progressValue and _progressInfo, and ShowProgress copies
 * those fields into the controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BL;
using DevExpress.XtraEditors;
using DTO.Enums;
using MediaServerConstants;
using UI.Properties;

namespace UI
{
    public partial class FormImportExport : XtraForm
    {
        /// <summary>
        /// Selects which of Import and Export the start button runs, and which captions the window
        /// and that button get.
        /// </summary>
        public enum ImportExport
        {
            Import = 0,
            Export = 1
        }
        private readonly ImportExport _importExport;
        /// <summary>
        /// Called in Import's finally block, so it runs after success, cancellation or error.
        /// Export never calls it.
        /// </summary>
        private readonly Action _dbChangedHandler;
        /// <summary>
        /// Written by UpdateProgressInfo and read by ShowProgress. These two fields are the only
        /// link between the progress callback and the controls.
        /// </summary>
        private string _progressInfo = "";
        private int _progressValue;

        /// <summary>
        /// Restores the saved window geometry. The public constructor chains here, so the layout is
        /// loaded before the captions are set.
        /// </summary>
        private FormImportExport()
        {
            InitializeComponent();
            Common.GeometryFromString(Settings.Default.GeometryFormImport, this);
        }

        /// <summary>
        /// Any value other than Import gets the export captions. The designer's default title and
        /// button text are always replaced here.
        /// </summary>
        public FormImportExport(ImportExport importExport, Action dbChangedHandler) : this()
        {
            _importExport = importExport;
            _dbChangedHandler = dbChangedHandler;
            if (_importExport == ImportExport.Import)
            {
                Text = "Import configurationfile";
                buttonStartImportExport.Text = "Import...";
            }
            else
            {
                Text = "Export configurationfile";
                buttonStartImportExport.Text = "Export...";
            }
        }
		/// <summary>
		/// Runs on every close, including the Close calls after a finished import or export, so the
		/// geometry is saved each time.
		/// </summary>
		private void FormConfiguration_FormClosing(object sender, FormClosingEventArgs e)
		{
            Settings.Default.GeometryFormImport = Common.GeometryToString(this);
			Settings.Default.Save();
		}

		/// <summary>
		/// Wired to the Cancel button, which is also the form's CancelButton, so pressing Escape
		/// closes the form as well.
		/// </summary>
		private void ButtonOkClick(object sender, EventArgs e)
		{
			Close();
		}

        private void ButtonStartImportExport_Click(object sender, EventArgs e)
        {
            if (_importExport == ImportExport.Import)
            {
                Import();
            }
            else
            {
                Export();
            }
        }

        /// <summary>
        /// With addTo true the value is added to the current one; otherwise it replaces it.
        /// Example: current 10, progress 30 gives 40 with addTo and 30 without. The result is
        /// clamped to the bar's Minimum and Maximum, so with a range of 0–100, 90 plus 15 is stored
        /// as 100.
        /// </summary>
        private void UpdateProgressInfo(string processingInfo, int progress, bool addTo)
        {
            var newValue = (addTo ? _progressValue : 0) + progress;
            newValue = Math.Max(progressBarImportExport.Properties.Minimum, newValue);
            _progressValue = Math.Min(progressBarImportExport.Properties.Maximum, newValue);
            _progressInfo = processingInfo;
        }

        /// <summary>
        /// Keeps the rule that logfiles need jobs: clearing jobs also clears logfiles.
        /// </summary>
        private void CheckBoxIncludeJobs_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxIncludeJobs.Checked)
            {
                checkBoxIncludeLogfiles.Checked = false;
            }
        }

        /// <summary>
        /// This handler is also wired to checkBoxIncludeDefaults. It reads only the logfiles box,
        /// so for either sender it ticks jobs only when logfiles is ticked.
        /// </summary>
        private void CheckBoxIncludeLogfiles_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBoxIncludeLogfiles.Checked)
            {
                checkBoxIncludeJobs.Checked = true;
            }
        }

        private void FormImportExport_Load(object sender, EventArgs e)
        {
            // The check keeps the application name from being added when the title already starts
            // with it.
            if (!Text.StartsWith(Constants.ApplicationName))
            {
                Text = Constants.ApplicationName + " - " + Text;
            }
        }

        /// <summary>
        /// The UI thread is blocked in Task.Wait while this runs, so no paint messages are handled.
        /// Refresh repaints the controls at once; without it the bar would stay unchanged until the
        /// task ends.
        /// </summary>
        private void ShowProgress()
        {
            if (!progressBarImportExport.Visible)
            {
                progressBarImportExport.Visible = true;
                labelProcessingInfo.Visible = true;
            }
            progressBarImportExport.EditValue = _progressValue;
            labelProcessingInfo.Text = _progressInfo;
            progressBarImportExport.Refresh();
            labelProcessingInfo.Refresh();
        }

        private void Import()
        {
            // Logfiles alone do not count, since ticking them also ticks jobs.
            if (!checkBoxIncludeMainConfiguration.Checked && !checkBoxIncludeJobs.Checked && !checkBoxIncludeDefaults.Checked)
            {
                XtraMessageBox.Show("You didn't select anything to import", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string fileName;
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.AddExtension = true;
                openFileDialog.CheckFileExists = true;
                openFileDialog.DefaultExt = "xml";
                openFileDialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                try
                {
                    // If reading the export directory throws an ApplicationException, the dialog
                    // opens with no initial directory.
                    var mainConfigurationDownloadDir = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.ExportDirectory);
                    openFileDialog.InitialDirectory = mainConfigurationDownloadDir.Value;
                }
                catch (ApplicationException)
                {
                    openFileDialog.InitialDirectory = "";
                }
                openFileDialog.Multiselect = false;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Title = Constants.ApplicationName + " - Select configuration file to import";
                openFileDialog.ValidateNames = true;
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                fileName = openFileDialog.FileName;
            }

            try
            {
                // Normalizes the chosen path. An ArgumentException is shown to the user and stops
                // the import.
                fileName = Path.GetFullPath(fileName);
            }
            catch (ArgumentException exc)
            {
                XtraMessageBox.Show(exc.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var sb = new StringBuilder();
            sb.AppendLine("Are you sure you want to import this file?");
            sb.AppendLine();
            if (checkBoxIncludeMainConfiguration.Checked)
            {
                sb.AppendLine("Attention: Main configuration settings will be overwritten.");
            }
            if (checkBoxIncludeDefaults.Checked)
            {
                sb.AppendLine("Attention: Defaults-table will be overwritten with the initial defaults.");
            }
            if (checkBoxIncludeJobs.Checked)
            {
                sb.AppendLine("Attention: Existing jobs and twitter accounts will be erased.");
            }
            sb.AppendLine();
            sb.AppendLine("This action cannot be undone!");
            // Button2, Cancel, is the default, so pressing Enter does not confirm. Only OK goes
            // on.
            if (XtraMessageBox.Show(
                    sb.ToString(),
                    Constants.ApplicationName,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                return;
            }

            using (new Common.WaitCursor(this))
            {
                // Sets an absolute starting value of 10, replacing any value left by an earlier
                // run.
                UpdateProgressInfo("Preparing import...", 10, false);
                ShowProgress();

                // Runs the import off the UI thread. The callback only stores values, so it
                // touches no control.
                var importTask = Task.Factory.StartNew(() =>
                {
                    BL.ImportExport.ImportConfiguration(fileName,
                        checkBoxIncludeMainConfiguration.Checked,
                        checkBoxIncludeJobs.Checked,
                        checkBoxIncludeLogfiles.Checked,
                        checkBoxIncludeDefaults.Checked,
                        UpdateProgressInfo);
                });

                try
                {
                    // Wait returns false after each 200 ms timeout, so the controls are repainted
                    // about five times a second. If the task faulted, Wait throws an
                    // AggregateException instead.
                    while (!importTask.Wait(200))
                    {
                        ShowProgress();
                    }
                    // Success forces the bar to 100, whatever the import last reported.
                    UpdateProgressInfo("Complete", 100, false);
                    ShowProgress();
                    XtraMessageBox.Show("Import completed successfully", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.None);
                    Close();
                }
                catch (ObjectDisposedException)
                {
                    //do nothing
                }
                catch (OperationCanceledException)
                {
                    //do nothing
                }
                catch (AggregateException ae)
                {
                    var sbExceptions = new StringBuilder();
                    // Flatten unwraps nested aggregates. The handler returns true for each inner
                    // exception, so none is rethrown. Each one resets the bar to 0 and then hides
                    // it again before its text is collected.
                    ae.Flatten().Handle(ex =>
                    {
                        UpdateProgressInfo("Interrupted because of error", 0, false);
                        ShowProgress();
                        sbExceptions.AppendLine(BL.Common.ExceptionToString(ex));
                        labelProcessingInfo.Visible = false;
                        progressBarImportExport.Visible = false;
                        return true;
                    });
                    XtraMessageBox.Show(sbExceptions.ToString(), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on every path out of the try, so the caller is told about changes even
                    // after a failed or partial import.
                    _dbChangedHandler();
                }
            }
        }

        private void Export()
        {
            // The same selection rule as Import. There is no confirmation step because only the
            // chosen file is written.
            if (!checkBoxIncludeMainConfiguration.Checked && !checkBoxIncludeJobs.Checked && !checkBoxIncludeDefaults.Checked)
            {
                XtraMessageBox.Show("You didn't select anything to export", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string fileName;
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.CreatePrompt = false;
                saveFileDialog.DefaultExt = "xml";
                saveFileDialog.FileName = "MediaServerConfiguration.xml";
                saveFileDialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                // Unlike Import, this lookup has no catch, so an ApplicationException from it
                // leaves Export before the dialog opens.
                var mainConfigurationDownloadDir =
                    BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.ExportDirectory);
                saveFileDialog.InitialDirectory = mainConfigurationDownloadDir.Value;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.Title = Constants.ApplicationName +
                                       " - Select destinationfile for export of configuration";
                saveFileDialog.ValidateNames = true;
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                fileName = saveFileDialog.FileName;
            }

            try
            {
                fileName = Path.GetFullPath(fileName);
            }
            catch (ArgumentException exc)
            {
                XtraMessageBox.Show(exc.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (new Common.WaitCursor(this))
            {
                UpdateProgressInfo("Preparing export...", 10, false);
                ShowProgress();

                // Mirrors the import task. The same callback feeds the shared progress fields.
                var exportTask = Task.Factory.StartNew(() =>
                {
                    BL.ImportExport.ExportConfiguration(fileName,
                        checkBoxIncludeMainConfiguration.Checked, checkBoxIncludeJobs.Checked,
                        checkBoxIncludeLogfiles.Checked, checkBoxIncludeDefaults.Checked, UpdateProgressInfo);
                });

                try
                {
                    // The same 200 ms polling loop as Import. A faulted task throws an
                    // AggregateException here.
                    while (!exportTask.Wait(200))
                    {
                        ShowProgress();
                    }
                    UpdateProgressInfo("Complete", 100, false);
                    ShowProgress();
                    XtraMessageBox.Show("Export completed successfully", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.None);
                    Close();
                }
                catch (ObjectDisposedException)
                {
                    //do nothing
                }
                catch (OperationCanceledException)
                {
                    //do nothing
                }
                catch (AggregateException exc)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine("The following error(s) occurred during export:");
                    sb.AppendLine();
                    // Collects only each exception's Message, where Import uses
                    // BL.Common.ExceptionToString. The progress controls are hidden only after the
                    // message box closes.
                    exc.Flatten().Handle(e =>
                    {
                        sb.AppendLine(e.Message);
                        return true;
                    });
                    XtraMessageBox.Show(sb.ToString(), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    labelProcessingInfo.Visible = false;
                    progressBarImportExport.Visible = false;
                }
            }
        }
	}
}
