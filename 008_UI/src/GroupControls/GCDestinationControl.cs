/*
 * A DevExpress user control edits where a transformation writes its output: a destination
 * directory, a file name and optional authentication credentials. SetTransformation fills the
 * editors from a Transformation, and SetAutoLink greys out and locks the path editors when the
 * transformation is auto-linked. The edit handlers write each change straight back to
 * DataManager.CurrentTransformation, but only while DataManager.ObserveChanges is true. With that
 * flag off, values loaded into the editors are not copied back. The path editors carry Explore and
 * Show buttons, which the click handlers tell apart by their Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DTO;
using BL;
using MediaServerConstants;
using System.Diagnostics;
using DTO.Enums;
using Transformation = DTO.Transformation;
using MainConfiguration = BL.MainConfiguration;

namespace UI.GroupControls
{
    public class GCDestinationControl : XtraUserControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControlTriggers;
        private DevExpress.XtraLayout.LayoutControl layoutControlTf;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupTfAndTriggers;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTfFileName;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTfDestinationDir;
        private DevExpress.XtraEditors.CheckEdit checkTfAuth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDestinationDir;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDestinationFile;
        private DevExpress.XtraLayout.LayoutControlItem lciAuth;
        private DevExpress.XtraEditors.TextEdit textEditTfPassword;
        private DevExpress.XtraEditors.TextEdit textEditTfUserId;
        private DevExpress.XtraLayout.LayoutControlItem lciTfUserId;
        private DevExpress.XtraLayout.LayoutControlItem lciTfPassword;

        /// <summary>
        /// The three credential handlers are attached here, while the two path editors get their
        /// handlers inside InitializeComponent, so all of them are in place once construction ends.
        /// </summary>
        public GCDestinationControl() {
            InitializeComponent();
            textEditTfPassword.EditValueChanged +=
                new EventHandler(TfPasswordEditTfValueChanged);
            textEditTfUserId.EditValueChanged +=
                new EventHandler(TfUserIdEditTfValueChanged);
            checkTfAuth.CheckedChanged +=
                new EventHandler(TfAuthentication_CheckedChanged);

        }

        /// <summary>
        /// Copies the maximum lengths declared for Transformation's DestinationDirectory and
        /// FileName onto the two path editors. The constructor does not call this, so callers must
        /// invoke it themselves for the limits to apply.
        /// </summary>
        public void InitMaxSizes() {

            buttonEditTfDestinationDir.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Transformation), "DestinationDirectory");
            buttonEditTfFileName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Transformation), "FileName");

        }

        /// <summary>
        /// Null paths are stored as empty strings because the edit handlers call
        /// EditValue.ToString() and need a non-null value.
        /// </summary>
        public void SetTransformation(Transformation transformation)
        {
            this.buttonEditTfDestinationDir.EditValue = transformation.DestinationDirectory ?? "";
            this.buttonEditTfFileName.EditValue = transformation.FileName ?? "";

            // The path rows show only when the destination type is neither "(none)" nor
            // "Database". The comparison is exact, so "Database" hides both rows while any other
            // string, including "database", shows them.
            bool DestinationTypeTf = transformation.TransformationDef.DestinationType != "(none)"
                && transformation.TransformationDef.DestinationType != "Database";

            layoutControlItemTfDestinationDir.Visibility = DestinationTypeTf ? LayoutVisibility.Always : LayoutVisibility.Never;
            layoutControlItemTfDestinationFile.Visibility = DestinationTypeTf ? LayoutVisibility.Always : LayoutVisibility.Never;

            this.checkTfAuth.EditValue = transformation.AuthenticationEnabled;
            this.textEditTfUserId.EditValue = transformation.UserId;
            this.textEditTfPassword.EditValue = transformation.PassWord;

            // The user id row keeps its space and only hides its editor, while the password row
            // leaves the layout entirely. TfAuthentication_CheckedChanged repeats these two
            // assignments, so the two places must stay in step.
            lciTfUserId.ContentVisible = transformation.AuthenticationEnabled;
            lciTfPassword.Visibility = transformation.AuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;

        }
        /// <summary>
        /// The url flag is always false here, so each Show button depends only on path validity.
        /// The file name is judged relative to the destination directory.
        /// </summary>
        public void SetAutoLink(Transformation transformation) {
            SetAutoLinkLayout(this.buttonEditTfDestinationDir,
                transformation.AutoLink,
                BL.Common.IsValidDirectory(transformation.DestinationDirectory),
                false);
            SetAutoLinkLayout(this.buttonEditTfFileName,
                transformation.AutoLink,
                BL.Common.IsValidPath(transformation.FileName, transformation.DestinationDirectory),
                false);
        }
        /// <summary>
        /// Auto-linked editors become italic, grey and read-only. The read-only state is also what
        /// stops the file-name Explore button from opening a dialog.
        /// </summary>
        private void SetAutoLinkLayout(ButtonEdit buttonEdit, bool autoLink, bool pathValid, bool urlValid)
        {
            // The new font is built from the current one, so only the style changes, not the
            // family or size.
            buttonEdit.Font = new Font(buttonEdit.Font, autoLink ? FontStyle.Italic : FontStyle.Regular);
            buttonEdit.ForeColor = autoLink ? Color.Gray : Color.Black;
            buttonEdit.Properties.ReadOnly = autoLink;
            Common.SetButtonEditVisibility(buttonEdit, autoLink, pathValid || urlValid);
        }

        /// <summary>
        /// A new directory also refreshes the file-name editor's buttons, because the file path's
        /// validity depends on the directory.
        /// </summary>
        private void TfDestinationDir_EditValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) return;

            // This relies on EditValue being non-null, which SetTransformation and
            // InitializeComponent keep by storing empty strings.
            DataManager.CurrentTransformation.DestinationDirectory = this.buttonEditTfDestinationDir.EditValue.ToString();
            Common.SetButtonEditVisibility(buttonEditTfDestinationDir,
                DataManager.CurrentTransformation.AutoLink,
                BL.Common.IsValidDirectory(DataManager.CurrentTransformation.DestinationDirectory));
            Common.SetButtonEditVisibility(buttonEditTfFileName,
                DataManager.CurrentTransformation.AutoLink,
                BL.Common.IsValidPath(DataManager.CurrentTransformation.FileName, DataManager.CurrentTransformation.DestinationDirectory));
        }

        private void TfFileName_EditValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) return;
            DataManager.CurrentTransformation.FileName = this.buttonEditTfFileName.EditValue.ToString();
            Common.SetButtonEditVisibility(buttonEditTfFileName, 
                DataManager.CurrentTransformation.AutoLink,
                BL.Common.IsValidPath(DataManager.CurrentTransformation.FileName, DataManager.CurrentTransformation.DestinationDirectory));
        }

        /// <summary>
        /// Any exception in either branch, including the invalid-path one thrown below, ends as a
        /// warning box rather than leaving the handler.
        /// </summary>
        private void TfFileName_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                if (e.Button.Tag.ToString() == "Explore")
                {
                    if (!buttonEditTfFileName.Properties.ReadOnly)
                    {
                        string path = TfDestinationFileSelect(DataManager.CurrentTransformation.DestinationDirectory,
                                    DataManager.CurrentTransformation.FileName);
                        // The chosen full path is split back into its two editors. For example,
                        // C:\out\result.xml gives "C:\out" and "result.xml". Setting the directory
                        // first fires its change handler before the file name is written.
                        if (BL.Common.IsValidPath(path, ""))
                        {
                            buttonEditTfDestinationDir.EditValue = System.IO.Path.GetDirectoryName(path);
                            buttonEditTfFileName.EditValue = System.IO.Path.GetFileName(path);
                        }
                    }
                }
                else if (e.Button.Tag.ToString() == "Show")
                {
                    // Show opens the combined directory and file path, and only after validating
                    // it.
                    if (!BL.Common.IsValidPath(
                        DataManager.CurrentTransformation.FileName, DataManager.CurrentTransformation.DestinationDirectory))
                        throw new ApplicationException("This is not a valid destination path.");

                    Common.PathOpener(
                        System.IO.Path.Combine(DataManager.CurrentTransformation.DestinationDirectory,
                        DataManager.CurrentTransformation.FileName));
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// This handler has no try/catch, so the ApplicationException from Show leaves the event
        /// handler instead of showing a message box.
        /// </summary>
        private void TfDestinationDir_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A null result from the directory picker leaves the editor's current value in place
            // through the ?? fallback.
            if (e.Button.Tag.ToString() == "Explore")
                buttonEditTfDestinationDir.EditValue = TfDestinationDirSelect(
                    DataManager.CurrentTransformation.DestinationDirectory) ??
                    buttonEditTfDestinationDir.EditValue;
            else if (e.Button.Tag.ToString() == "Show")
            {
                if (!BL.Common.IsValidDirectory(DataManager.CurrentTransformation.DestinationDirectory))
                    throw new ApplicationException("This is not a valid destination path.");

                Common.PathOpener(DataManager.CurrentTransformation.DestinationDirectory);
            }
        }

        /// <summary>
        /// Any exception while copying the user id is only written to trace output, and the model
        /// keeps its previous value.
        /// </summary>
        private void TfUserIdEditTfValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) return; 
            
            try
            {
                DataManager.CurrentTransformation.UserId =
                    this.textEditTfUserId.EditValue.ToString();
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
            }
        }

        /// <summary>
        /// Behaves like the user id handler: a failure is traced, and the stored password stays
        /// unchanged.
        /// </summary>
        private void TfPasswordEditTfValueChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) return; 
            
            try
            {
                DataManager.CurrentTransformation.PassWord =
                    this.textEditTfPassword.EditValue.ToString();
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
            }
        }

        /// <summary>
        /// The model flag is stored before the rows are toggled, and the rows are driven by the
        /// stored value rather than the check box.
        /// </summary>
        private void TfAuthentication_CheckedChanged(object sender, EventArgs e) {
            if (!DataManager.ObserveChanges) return;
            
            try
            {
                DataManager.CurrentTransformation.AuthenticationEnabled =
                    this.checkTfAuth.Checked;

                lciTfUserId.ContentVisible = DataManager.CurrentTransformation.AuthenticationEnabled;
                lciTfPassword.Visibility = DataManager.CurrentTransformation.AuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
            }
        }

        /// <summary>
        /// Works out a starting directory for Common.DirectoryPicker and returns the picker's
        /// result unchanged.
        /// </summary>
        private string TfDestinationDirSelect(string directory)
        {
            // For an empty or blank directory, the job's default destination is used when it is a
            // valid directory, otherwise the configured publication directory.
            if (String.IsNullOrWhiteSpace(directory)) 
            {
                if (BL.Common.IsValidDirectory(DataManager.CurrentJob.DefaultDestinationDirectory))
                    directory = DataManager.CurrentJob.DefaultDestinationDirectory;
                else directory = MainConfiguration.GetByKeyAsEnum(MainConfigKey.PublicationDirectory).Value;
            }
            return Common.DirectoryPicker(directory, true);
        }

        /// <summary>
        /// Returns an empty string unless the dialog closes with OK. Existence checks and create or
        /// overwrite prompts are turned off, so any path can be picked without a question.
        /// </summary>
        private string TfDestinationFileSelect(string directory, string filename)
        {
            string path = "";
            using (SaveFileDialog destinationFile = new SaveFileDialog())
            {
                destinationFile.InitialDirectory = directory;
                destinationFile.FileName = filename;
                destinationFile.RestoreDirectory = true;
                destinationFile.Title = Constants.ApplicationName + " - Select the destination file for this transformation";
                destinationFile.CheckFileExists = false;
                destinationFile.CheckPathExists = false;
                destinationFile.CreatePrompt = false;
                destinationFile.OverwritePrompt = false;
                // The filter comes from the destination type string. For a current source with Esi
                // set, it is replaced by a fixed XML, channel and all-files filter.
                destinationFile.Filter = DataManager.CurrentTransformation.TransformationDef.DestinationType;
                if (DataManager.CurrentSource != null && DataManager.CurrentSource.Esi)
                {
                    destinationFile.Filter = "Xml-files (*.xml)|*.xml|Channel files (*.chn)|*.chn|All files (*.*)|*.*";
                }
                if (destinationFile.ShowDialog() == DialogResult.OK) path = destinationFile.FileName;
            }

            return path;
        }

        /// <summary>
        /// Only the designer's component container is disposed here; child controls are left to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) components.Dispose();
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the control. The "Show" and "Explore" strings passed to each
        /// EditorButton are the tags the ButtonClick handlers compare against, so renaming them
        /// silently disables those buttons. This method also attaches the ButtonClick and
        /// EditValueChanged handlers of both path editors.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(GCDestinationControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            this.layoutControlItemTfDestinationDir = new DevExpress.XtraLayout.LayoutControlItem();
            this.buttonEditTfDestinationDir = new DevExpress.XtraEditors.ButtonEdit();
            this.layoutControlTf = new DevExpress.XtraLayout.LayoutControl();
            this.textEditTfPassword = new DevExpress.XtraEditors.TextEdit();
            this.textEditTfUserId = new DevExpress.XtraEditors.TextEdit();
            this.buttonEditTfFileName = new DevExpress.XtraEditors.ButtonEdit();
            this.checkTfAuth = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroupTfAndTriggers = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemTfDestinationFile = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAuth = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTfUserId = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTfPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.groupControlTriggers = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfDestinationDir.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTf)).BeginInit();
            this.layoutControlTf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfUserId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTfAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTfAndTriggers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTfUserId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTfPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTriggers)).BeginInit();
            this.groupControlTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutControlItemTfDestinationDir
            // 
            this.layoutControlItemTfDestinationDir.Control = this.buttonEditTfDestinationDir;
            this.layoutControlItemTfDestinationDir.CustomizationFormText = "Destination dir.:";
            this.layoutControlItemTfDestinationDir.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemTfDestinationDir.Name = "layoutControlItemTfDestinationDir";
            this.layoutControlItemTfDestinationDir.Size = new System.Drawing.Size(290, 26);
            this.layoutControlItemTfDestinationDir.Text = "Destination dir.:";
            this.layoutControlItemTfDestinationDir.TextSize = new System.Drawing.Size(77, 13);
            this.layoutControlItemTfDestinationDir.TextToControlDistance = 5;
            this.layoutControlItemTfDestinationDir.TrimClientAreaToControl = false;
            // 
            // buttonEditTfDestinationDir
            // 
            this.buttonEditTfDestinationDir.EditValue = "";
            this.buttonEditTfDestinationDir.Location = new System.Drawing.Point(87, 5);
            this.buttonEditTfDestinationDir.Name = "buttonEditTfDestinationDir";
            this.buttonEditTfDestinationDir.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("buttonEditTfFileName.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", "Show", superToolTip4, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.BottomCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", "Explore", null, true)});
            this.buttonEditTfDestinationDir.Size = new System.Drawing.Size(204, 22);
            this.buttonEditTfDestinationDir.StyleController = this.layoutControlTf;
            toolTipTitleItem1.Text = "Destination dir.";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "This is the name of the directory in which the transformation will store its fina" +
                "l output results.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.buttonEditTfDestinationDir.SuperTip = superToolTip1;
            this.buttonEditTfDestinationDir.TabIndex = 3;
            this.buttonEditTfDestinationDir.ButtonClick +=
                new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TfDestinationDir_ButtonClick);
            this.buttonEditTfDestinationDir.EditValueChanged += new System.EventHandler(this.TfDestinationDir_EditValueChanged);
            // 
            // layoutControlTf
            // 
            this.layoutControlTf.Controls.Add(this.textEditTfPassword);
            this.layoutControlTf.Controls.Add(this.textEditTfUserId);
            this.layoutControlTf.Controls.Add(this.buttonEditTfDestinationDir);
            this.layoutControlTf.Controls.Add(this.buttonEditTfFileName);
            this.layoutControlTf.Controls.Add(this.checkTfAuth);
            this.layoutControlTf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlTf.Location = new System.Drawing.Point(2, 21);
            this.layoutControlTf.Margin = new System.Windows.Forms.Padding(0);
            this.layoutControlTf.Name = "layoutControlTf";
            this.layoutControlTf.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(60, 342, 582, 582);
            this.layoutControlTf.Root = this.layoutControlGroupTfAndTriggers;
            this.layoutControlTf.Size = new System.Drawing.Size(296, 224);
            this.layoutControlTf.TabIndex = 10;
            this.layoutControlTf.Text = "layoutControl2";
            // 
            // textEditTfPassword
            // 
            this.textEditTfPassword.Location = new System.Drawing.Point(232, 81);
            this.textEditTfPassword.Name = "textEditTfPassword";
            this.textEditTfPassword.Properties.MaxLength = 255;
            this.textEditTfPassword.Properties.PasswordChar = '*';
            this.textEditTfPassword.Size = new System.Drawing.Size(59, 20);
            this.textEditTfPassword.StyleController = this.layoutControlTf;
            toolTipTitleItem2.Text = "Password";
            toolTipItem2.Text = "Password for getting access to the destination.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.textEditTfPassword.SuperTip = superToolTip2;
            this.textEditTfPassword.TabIndex = 6;
            // 
            // textEditTfUserId
            // 
            this.textEditTfUserId.Location = new System.Drawing.Point(232, 57);
            this.textEditTfUserId.Name = "textEditTfUserId";
            this.textEditTfUserId.Properties.MaxLength = 255;
            this.textEditTfUserId.Size = new System.Drawing.Size(59, 20);
            this.textEditTfUserId.StyleController = this.layoutControlTf;
            toolTipTitleItem3.Text = "User id";
            toolTipItem3.Text = "User id or user name for getting access to the destination folder.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.textEditTfUserId.SuperTip = superToolTip3;
            this.textEditTfUserId.TabIndex = 5;
            // 
            // buttonEditTfFileName
            // 
            this.buttonEditTfFileName.EditValue = "";
            this.buttonEditTfFileName.Location = new System.Drawing.Point(87, 31);
            this.buttonEditTfFileName.Name = "buttonEditTfFileName";
            toolTipTitleItem4.Text = "Show";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Open destinationfile with default program for the file type.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            toolTipTitleItem5.Text = "Explore";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Open Explorer-window to select a destination directory.";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.buttonEditTfFileName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("buttonEditTfFileName.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", "Show", superToolTip4, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.BottomCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "", "Explore", superToolTip5, true)});
            this.buttonEditTfFileName.Size = new System.Drawing.Size(204, 22);
            this.buttonEditTfFileName.StyleController = this.layoutControlTf;
            toolTipTitleItem6.Text = "Destination file";
            toolTipItem6.LeftIndent = 6;
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.buttonEditTfFileName.SuperTip = superToolTip6;
            this.buttonEditTfFileName.TabIndex = 4;
            this.buttonEditTfFileName.ButtonClick +=
                new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TfFileName_ButtonClick);
            this.buttonEditTfFileName.EditValueChanged += new System.EventHandler(this.TfFileName_EditValueChanged);
            // 
            // checkTfAuth
            // 
            this.checkTfAuth.Location = new System.Drawing.Point(5, 57);
            this.checkTfAuth.Name = "checkTfAuth";
            this.checkTfAuth.Properties.Caption = "Authentication enabled";
            this.checkTfAuth.Size = new System.Drawing.Size(141, 19);
            this.checkTfAuth.StyleController = this.layoutControlTf;
            toolTipTitleItem7.Text = "Authentication";
            toolTipItem7.Text = "Check this if the destination folder requires authentication with a user id and " +
                "password.";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.checkTfAuth.SuperTip = superToolTip7;
            this.checkTfAuth.TabIndex = 0;
            // 
            // layoutControlGroupTfAndTriggers
            // 
            this.layoutControlGroupTfAndTriggers.CustomizationFormText = "Root";
            this.layoutControlGroupTfAndTriggers.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroupTfAndTriggers.GroupBordersVisible = false;
            this.layoutControlGroupTfAndTriggers.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemTfDestinationDir,
            this.layoutControlItemTfDestinationFile,
            this.lciAuth,
            this.lciTfUserId,
            this.lciTfPassword});
            this.layoutControlGroupTfAndTriggers.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupTfAndTriggers.Name = "Root";
            this.layoutControlGroupTfAndTriggers.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignModeGroup.AlignLocal;
            this.layoutControlGroupTfAndTriggers.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroupTfAndTriggers.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlGroupTfAndTriggers.Size = new System.Drawing.Size(296, 224);
            this.layoutControlGroupTfAndTriggers.Text = "Root";
            // 
            // layoutControlItemTfDestinationFile
            // 
            this.layoutControlItemTfDestinationFile.Control = this.buttonEditTfFileName;
            this.layoutControlItemTfDestinationFile.CustomizationFormText = "Destination file:";
            this.layoutControlItemTfDestinationFile.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItemTfDestinationFile.Name = "layoutControlItemTfDestinationFile";
            this.layoutControlItemTfDestinationFile.Size = new System.Drawing.Size(290, 26);
            this.layoutControlItemTfDestinationFile.Text = "Destination file:";
            this.layoutControlItemTfDestinationFile.TextSize = new System.Drawing.Size(77, 13);
            this.layoutControlItemTfDestinationFile.TextToControlDistance = 5;
            // 
            // lciAuth
            // 
            this.lciAuth.Control = this.checkTfAuth;
            this.lciAuth.CustomizationFormText = "Authentication:";
            this.lciAuth.Location = new System.Drawing.Point(0, 52);
            this.lciAuth.Name = "layoutControlItemAuth";
            this.lciAuth.Size = new System.Drawing.Size(145, 166);
            this.lciAuth.Text = "Authentication:";
            this.lciAuth.TextSize = new System.Drawing.Size(0, 0);
            this.lciAuth.TextToControlDistance = 0;
            this.lciAuth.TextVisible = false;
            // 
            // lciTfUserId
            // 
            this.lciTfUserId.Control = this.textEditTfUserId;
            this.lciTfUserId.CustomizationFormText = "User Id:";
            this.lciTfUserId.Location = new System.Drawing.Point(145, 52);
            this.lciTfUserId.Name = "layoutControlItem2";
            this.lciTfUserId.Size = new System.Drawing.Size(145, 24);
            this.lciTfUserId.Text = "User Id:";
            this.lciTfUserId.TextSize = new System.Drawing.Size(77, 13);
            this.lciTfUserId.TextToControlDistance = 5;
            // 
            // lciTfPassword
            // 
            this.lciTfPassword.Control = this.textEditTfPassword;
            this.lciTfPassword.CustomizationFormText = "Password:";
            this.lciTfPassword.Location = new System.Drawing.Point(145, 76);
            this.lciTfPassword.Name = "layoutControlItem3";
            this.lciTfPassword.Size = new System.Drawing.Size(145, 142);
            this.lciTfPassword.Text = "Password:";
            this.lciTfPassword.TextSize = new System.Drawing.Size(77, 13);
            this.lciTfPassword.TextToControlDistance = 5;
            // 
            // groupControlTriggers
            // 
            this.groupControlTriggers.Controls.Add(this.layoutControlTf);
            this.groupControlTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControlTriggers.Location = new System.Drawing.Point(0, 0);
            this.groupControlTriggers.Name = "groupControlTriggers";
            this.groupControlTriggers.Size = new System.Drawing.Size(300, 247);
            this.groupControlTriggers.TabIndex = 0;
            this.groupControlTriggers.Text = "Destination";
            // 
            // GCDestinationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlTriggers);
            this.Name = "GCDestinationControl";
            this.Size = new System.Drawing.Size(300, 247);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfDestinationDir.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTf)).EndInit();
            this.layoutControlTf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfUserId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTfAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTfAndTriggers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTfUserId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTfPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTriggers)).EndInit();
            this.groupControlTriggers.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
