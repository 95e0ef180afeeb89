using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BL.Enums;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DTO;
using DTO.Enums;

namespace UI {
    /// <summary>
    /// This UserControl is shown on the right-panel when viewing the properties of a Transformation in the treeview.
    /// </summary>
    internal partial class LayoutControlTf : DevExpress.XtraEditors.XtraUserControl {
        /// <summary>
        /// Gets or sets the tree list manager.
        /// </summary>
        /// <value>The tree list manager.</value>
        public TreeListManager TreeListManager {
            set { _treeListManager = value; }
            get { return _treeListManager; }
        }
        public IFormMain IFormMain
        {
            get { return _iFormMain;}
            set { _iFormMain = value; }
        }

        /// <summary>
        /// Gets the destination dir button edit control.
        /// </summary>
        /// <value>The destination dir.</value>
        public ButtonEdit ButtonEditTfDestinationDir {
            get { return buttonEditTfDestinationDir; }
        }

        /// <summary>
        /// Gets the destination dir button edit file name control.
        /// </summary>
        /// <value>The destination dir file name.</value>
        public ButtonEdit ButtonEditTfFileName {
            get { return buttonEditTfFileName; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutControlTf"/> class.
        /// </summary>
        internal LayoutControlTf() {
            InitializeComponent();
        }

        /// <summary>
        /// Inits the maximum lengths of the visible edit controls.
        /// </summary>
        public void InitMaxSizes() {
            // These limits come from the MaxLength attributes on Transformation's properties. They
            // only take effect once a caller invokes this method; the constructor does not.
            textEditTfName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Transformation), "TransformationName");
            buttonEditTfDestinationDir.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Transformation), "DestinationDirectory");
            buttonEditTfFileName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Transformation), "FileName");
        }

        /// <summary>
        /// Transformation-Name edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TfName_EditValueChanged(object sender, EventArgs e) {
            // SetTransformation assigns every editor's EditValue, and each assignment raises these
            // handlers. While ObserveChanges is false, that loading must not be written back into
            // CurrentTransformation.
            if (!DataManager.ObserveChanges)
            {	// Avoid endless loop when loading data from database
                return;
            }
            // SetTransformation replaces null values with "" before assigning them, so EditValue
            // is a string here once loaded.
            DataManager.CurrentTransformation.TransformationName = textEditTfName.EditValue.ToString();
            // The tree is updated first and the job canvas is redrawn second, so both show the new
            // name.
            _treeListManager.UpdateTransformation(DataManager.CurrentTransformation);

            _iFormMain.JobCanvasRefresh(
                DataManager.CurrentJob,
                DataManager.CurrentTransformation,
                DataManager.CurrentSource,
                DataManager.CurrentFilter,
                DataManager.CurrentFocusedType, RefreshType.Tf
                );
        }

        /// <summary>
        /// Transformation-Description edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TfDescription_EditValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges)
            {	// Avoid endless loop when loading data from database
                return;
            }
            DataManager.CurrentTransformation.Description = memoEditTfDescription.EditValue.ToString();
        }

        /// <summary>
        /// Transformation-DestinationDir edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TfDestinationDir_EditValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges)
            {	// Avoid endless loop when loading data from database
                return;
            }
            // The file button depends on both the directory and the file name. A directory change
            // therefore recomputes visibility for both editors.
            DataManager.CurrentTransformation.DestinationDirectory = buttonEditTfDestinationDir.EditValue.ToString();
            Common.SetButtonEditVisibility(buttonEditTfDestinationDir, DataManager.CurrentTransformation.AutoLink, false);
            Common.SetButtonEditVisibility(buttonEditTfFileName, DataManager.CurrentTransformation.AutoLink,
                                           BL.Common.IsValidPath(
                                               DataManager.CurrentTransformation.FileName,
                                               DataManager.CurrentTransformation.DestinationDirectory));
        }

        /// <summary>
        /// Transformation-FileName edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TfFileName_EditValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges)
            {	// Avoid endless loop when loading data from database
                return;
            }
            DataManager.CurrentTransformation.FileName = buttonEditTfFileName.EditValue.ToString();
            // IsValidPath checks the file name against the current directory, so "Show" is enabled
            // only for a combined path that passes that check.
            Common.SetButtonEditVisibility(buttonEditTfFileName, DataManager.CurrentTransformation.AutoLink,
                                           BL.Common.IsValidPath(
                                               DataManager.CurrentTransformation.FileName,
                                               DataManager.CurrentTransformation.DestinationDirectory));
        }

        /// <summary>
        /// Transformation-Filename button edit click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> instance containing the event data.</param>
        private void TfFileName_ButtonClick(object sender, ButtonPressedEventArgs e) {
            try {
                // The Tag values "Explore" and "Show" are the tags set on the editor buttons in
                // InitializeComponent. A button with no Tag throws here, and the catch below
                // reports it.
                if (e.Button.Tag.ToString() == "Explore") {
                    if (!buttonEditTfFileName.Properties.ReadOnly) {
                        // Explore does nothing while the editor is read-only.
                        string fileName = TfDestinationFileSelect(DataManager.CurrentTransformation.DestinationDirectory, DataManager.CurrentTransformation.FileName);
                        // A cancelled dialog returns "". Only a path that passes the check is
                        // split into directory and file name and written back.
                        if (BL.Common.IsValidPath(fileName, "")) {
                            // The directory is assigned first. Its handler runs before the file
                            // name changes, and the file handler then recomputes visibility
                            // against the new directory.
                            buttonEditTfDestinationDir.EditValue = Path.GetDirectoryName(fileName);
                            buttonEditTfFileName.EditValue = Path.GetFileName(fileName);
                        }
                    }
                }
                else if (e.Button.Tag.ToString() == "Show") {
                    if (!BL.Common.IsValidPath(DataManager.CurrentTransformation.FileName, DataManager.CurrentTransformation.DestinationDirectory)) {
                        // An invalid path is reported through the same warning box as any other
                        // failure in this handler.
                        throw new ApplicationException("This is not a valid destination path.");
                    }
                    Common.PathOpener(Path.Combine(DataManager.CurrentTransformation.DestinationDirectory,DataManager.CurrentTransformation.FileName));
                }
            }
            catch (Exception ex) {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), MediaServerConstants.Constants.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Transformation-DestinationDir button edit click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> instance containing the event data.</param>
        private void TfDestinationDir_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Unlike the file button handler, this one has no try/catch, so an exception thrown
            // here is not turned into a message box.
            if (e.Button.Tag.ToString() == "Explore") {
                // If the picker returns null, the editor keeps its current value, so nothing is
                // overwritten.
                buttonEditTfDestinationDir.EditValue = TfDestinationDirSelect(DataManager.CurrentTransformation.DestinationDirectory) ?? buttonEditTfDestinationDir.EditValue;
            }
        }

        /// <summary>
        /// Transformation-DestinationDir select
        /// </summary>
        /// <param name="directory">The destination folder.</param>
        /// <returns>Selected directory</returns>
        private string TfDestinationDirSelect(string directory) {
            // An empty or whitespace directory falls back in order. The job's default destination
            // is used when it is a valid directory; otherwise the configured publication directory
            // is used.
            if (string.IsNullOrWhiteSpace(directory)) {
                if (BL.Common.IsValidDirectory(DataManager.CurrentJob.DefaultDestinationDirectory)) {
                    directory = DataManager.CurrentJob.DefaultDestinationDirectory;
                }
                else {
                    directory = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.PublicationDirectory).Value;
                }
            }
            return Common.DirectoryPicker(directory, true);
        }

        /// <summary>
        /// Transformation-DestinationFile select. This select both folder and filename.
        /// </summary>
        /// <param name="directory">The destination folder.</param>
        /// <param name="filename">The destination file name.</param>
        /// <returns>Full path of selected file</returns>
        private string TfDestinationFileSelect(string directory, string filename) {
            // The file and path do not need to exist, and no overwrite or create prompts appear,
            // because this only picks a destination the transformation will write later.
            SaveFileDialog filedialog = new SaveFileDialog {
                InitialDirectory = directory,
                FileName = filename,
                RestoreDirectory = true,
                Title = MediaServerConstants.Constants.ApplicationName + " - Select the destination file for this transformation",
                CheckFileExists = false,
                CheckPathExists = false,
                CreatePrompt = false,
                OverwritePrompt = false,
                Filter = DataManager.CurrentTransformation.TransformationDef.DestinationType
            };
            try {
                // For a source whose Esi flag is set, the filter is replaced with the XML/channel
                // filter. The null check lets this run when no source is focused.
                if (DataManager.CurrentSource != null && DataManager.CurrentSource.Esi) {
                    filedialog.Filter = "Xml-files (*.xml)|*.xml|Channel files (*.chn)|*.chn|All files (*.*)|*.*";
                }
                if (filedialog.ShowDialog() == DialogResult.OK) {
                    return filedialog.FileName;
                }
            }
            finally {
                // The dialog is disposed on every path, including when ShowDialog throws.
                filedialog.Dispose();
            }
            // Cancelling returns "" rather than null. Callers treat that as "nothing selected".
            return "";
        }

        /// <summary>
        /// Sets the transformation.
        /// </summary>
        /// <param name="transformation">The transformation.</param>
        public void SetTransformation(Transformation transformation) {
            // Each ?? "" keeps EditValue non-null, which the EditValueChanged handlers rely on
            // when they call ToString.
            textEditTfTransformationDefName.EditValue = transformation.TransformationDef.Label ?? "";
            textEditTfName.EditValue = transformation.TransformationName ?? "";
            memoEditTfDescription.EditValue = transformation.Description ?? "";
            buttonEditTfDestinationDir.EditValue = transformation.DestinationDirectory ?? "";
            buttonEditTfFileName.EditValue = transformation.FileName ?? "";
            // Transformations whose destination type is "(none)" or "Database" have no output
            // file, so the directory and file rows are hidden.
            var showFields = (transformation.TransformationDef.DestinationType != "(none)" && transformation.TransformationDef.DestinationType != "Database");
            layoutControlItemTfDestinationDir.Visibility = showFields ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutControlItemTfDestinationFile.Visibility = showFields ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            checkTfAuth.EditValue = transformation.AuthenticationEnabled;
            // Unlike the fields above, UserId and PassWord are assigned without a null fallback.
            textEditTfUserId.EditValue = transformation.UserId;
            textEditTfPassword.EditValue = transformation.PassWord;
            // The user id row hides only its content, while the password row is removed from the
            // layout. The same pair of settings is repeated in TfAuthentication_CheckedChanged.
            lciTfUserId.ContentVisible = transformation.AuthenticationEnabled;
            lciTfPassword.Visibility = transformation.AuthenticationEnabled ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }

        /// <summary>
        /// Transformation user id changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TfUserIdEditTfValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) {	// Avoid endless loop when loading data from database
                return;
            }
            // EditValue can be null here because UserId is assigned without a fallback. The
            // resulting exception is only traced, and the model keeps its previous value.
            try {
                DataManager.CurrentTransformation.UserId = textEditTfUserId.EditValue.ToString();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Transformation password changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TfPasswordEditTfValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) {	// Avoid endless loop when loading data from database
                return;
            }
            // Same handling as the user id: a null EditValue is traced and the stored password is
            // left unchanged.
            try {
                DataManager.CurrentTransformation.PassWord = textEditTfPassword.EditValue.ToString();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Transformation authentication changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TfAuthentication_CheckedChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) {	// Avoid endless loop when loading data from database
                return;
            }
            try {
                // The model flag is written first, and both layout rows are then driven from it,
                // so the screen follows the stored value rather than the checkbox.
                DataManager.CurrentTransformation.AuthenticationEnabled = checkTfAuth.Checked;
                lciTfUserId.ContentVisible = DataManager.CurrentTransformation.AuthenticationEnabled;
                lciTfPassword.Visibility = DataManager.CurrentTransformation.AuthenticationEnabled ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }
        }
    }
}
