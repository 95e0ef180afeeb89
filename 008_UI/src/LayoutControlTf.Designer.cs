namespace UI
{
    partial class LayoutControlTf
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TreeListManager _treeListManager;
        private IFormMain _iFormMain;
        private DevExpress.XtraEditors.TextEdit textEditTfName;
        private DevExpress.XtraEditors.TextEdit textEditTfTransformationDefName;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTfFileName;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTfDestinationDir;
        private DevExpress.XtraEditors.MemoEdit memoEditTfDescription;
        private DevExpress.XtraEditors.CheckEdit checkTfAuth;
        private DevExpress.XtraEditors.TextEdit textEditTfUserId;
        private DevExpress.XtraEditors.TextEdit textEditTfPassword;

        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDescription;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDestinationDir;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDestinationFile;
        private DevExpress.XtraLayout.LayoutControlItem lciTfPassword;
        private DevExpress.XtraLayout.LayoutControlItem lciTfUserId;
        private DevExpress.XtraLayout.LayoutControlItem lciAuth;

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.TextEdit textEdit2;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.CheckEdit checkEditAuth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemAuth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemUserId;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemPassword;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutControlTf));
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            this.textEditTfName = new DevExpress.XtraEditors.TextEdit();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.textEdit2 = new DevExpress.XtraEditors.TextEdit();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.checkEditAuth = new DevExpress.XtraEditors.CheckEdit();
            this.textEditTfTransformationDefName = new DevExpress.XtraEditors.TextEdit();
            this.memoEditTfDescription = new DevExpress.XtraEditors.MemoEdit();
            this.buttonEditTfDestinationDir = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditTfFileName = new DevExpress.XtraEditors.ButtonEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemTfType = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfDestinationDir = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfDestinationFile = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemAuth = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemUserId = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.checkTfAuth = new DevExpress.XtraEditors.CheckEdit();
            this.textEditTfUserId = new DevExpress.XtraEditors.TextEdit();
            this.textEditTfPassword = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfTransformationDefName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTfDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfDestinationDir.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemAuth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUserId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTfAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfUserId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfPassword.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditTfName
            // 
            this.textEditTfName.EditValue = "";
            this.textEditTfName.Location = new System.Drawing.Point(85, 29);
            this.textEditTfName.Name = "textEditTfName";
            this.textEditTfName.Size = new System.Drawing.Size(457, 20);
            this.textEditTfName.StyleController = this.layoutControl1;
            toolTipTitleItem5.Text = "Name";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "This is the name of the transformation as it is displayed in the tree, in message" +
                "s, etc.";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.textEditTfName.SuperTip = superToolTip5;
            this.textEditTfName.TabIndex = 1;
            this.textEditTfName.EditValueChanged += new System.EventHandler(this.TfName_EditValueChanged);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.textEdit2);
            this.layoutControl1.Controls.Add(this.textEdit1);
            this.layoutControl1.Controls.Add(this.checkEditAuth);
            this.layoutControl1.Controls.Add(this.textEditTfTransformationDefName);
            this.layoutControl1.Controls.Add(this.textEditTfName);
            this.layoutControl1.Controls.Add(this.memoEditTfDescription);
            this.layoutControl1.Controls.Add(this.buttonEditTfDestinationDir);
            this.layoutControl1.Controls.Add(this.buttonEditTfFileName);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(547, 282);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // textEdit2
            // 
            this.textEdit2.Location = new System.Drawing.Point(355, 257);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Properties.PasswordChar = '*';
            this.textEdit2.Size = new System.Drawing.Size(187, 20);
            this.textEdit2.StyleController = this.layoutControl1;
            this.textEdit2.TabIndex = 8;
            // 
            // textEdit1
            // 
            this.textEdit1.Location = new System.Drawing.Point(355, 233);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(187, 20);
            this.textEdit1.StyleController = this.layoutControl1;
            this.textEdit1.TabIndex = 7;
            // 
            // checkEditAuth
            // 
            this.checkEditAuth.Location = new System.Drawing.Point(5, 233);
            this.checkEditAuth.Name = "checkEditAuth";
            this.checkEditAuth.Properties.Caption = "checkEdit2";
            this.checkEditAuth.Size = new System.Drawing.Size(266, 19);
            this.checkEditAuth.StyleController = this.layoutControl1;
            this.checkEditAuth.TabIndex = 6;
            // 
            // textEditTfTransformationDefName
            // 
            this.textEditTfTransformationDefName.EditValue = "";
            this.textEditTfTransformationDefName.Location = new System.Drawing.Point(85, 5);
            this.textEditTfTransformationDefName.Name = "textEditTfTransformationDefName";
            this.textEditTfTransformationDefName.Properties.ReadOnly = true;
            this.textEditTfTransformationDefName.Size = new System.Drawing.Size(457, 20);
            this.textEditTfTransformationDefName.StyleController = this.layoutControl1;
            toolTipTitleItem6.Text = "Type";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "The transformation type estimates which functions the transformation can perform." +
                " You specify the type when you create a transformation. This value cannot be cha" +
                "nged afterwards.";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.textEditTfTransformationDefName.SuperTip = superToolTip6;
            this.textEditTfTransformationDefName.TabIndex = 0;
            // 
            // memoEditTfDescription
            // 
            this.memoEditTfDescription.EditValue = "";
            this.memoEditTfDescription.Location = new System.Drawing.Point(85, 53);
            this.memoEditTfDescription.MinimumSize = new System.Drawing.Size(0, 30);
            this.memoEditTfDescription.Name = "memoEditTfDescription";
            this.memoEditTfDescription.Size = new System.Drawing.Size(457, 126);
            this.memoEditTfDescription.StyleController = this.layoutControl1;
            toolTipTitleItem7.Text = "Description";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Optional transformation description. Here you can store a global description of t" +
                "he function and purpose of the transformation.";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.memoEditTfDescription.SuperTip = superToolTip7;
            this.memoEditTfDescription.TabIndex = 2;
            this.memoEditTfDescription.UseOptimizedRendering = true;
            this.memoEditTfDescription.EditValueChanged += new System.EventHandler(this.TfDescription_EditValueChanged);
            // 
            // buttonEditTfDestinationDir
            // 
            this.buttonEditTfDestinationDir.EditValue = "";
            this.buttonEditTfDestinationDir.Location = new System.Drawing.Point(85, 183);
            this.buttonEditTfDestinationDir.Name = "buttonEditTfDestinationDir";
            this.buttonEditTfDestinationDir.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", "Explore", null, true)});
            this.buttonEditTfDestinationDir.Size = new System.Drawing.Size(457, 20);
            this.buttonEditTfDestinationDir.StyleController = this.layoutControl1;
            toolTipTitleItem8.Text = "Destination dir.";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "This is the name of the directory in which the transformation will store its final" +
                " output results.";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.buttonEditTfDestinationDir.SuperTip = superToolTip8;
            this.buttonEditTfDestinationDir.TabIndex = 3;
            this.buttonEditTfDestinationDir.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TfDestinationDir_ButtonClick);
            this.buttonEditTfDestinationDir.EditValueChanged += new System.EventHandler(this.TfDestinationDir_EditValueChanged);
            // 
            // buttonEditTfFileName
            // 
            this.buttonEditTfFileName.EditValue = "";
            this.buttonEditTfFileName.Location = new System.Drawing.Point(85, 207);
            this.buttonEditTfFileName.Name = "buttonEditTfFileName";
            toolTipTitleItem9.Text = "Show";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Open destinationfile with default program for the file type.";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            toolTipTitleItem10.Text = "Explore";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Open Explorer-window to select a destination directory.";
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.buttonEditTfFileName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.Default, ((System.Drawing.Image)(resources.GetObject("buttonEditTfFileName.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", "Show", superToolTip9, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", "Explore", superToolTip10, true)});
            this.buttonEditTfFileName.Size = new System.Drawing.Size(457, 22);
            this.buttonEditTfFileName.StyleController = this.layoutControl1;
            toolTipTitleItem11.Text = "Destination file";
            toolTipItem11.LeftIndent = 6;
            superToolTip11.Items.Add(toolTipTitleItem11);
            superToolTip11.Items.Add(toolTipItem11);
            this.buttonEditTfFileName.SuperTip = superToolTip11;
            this.buttonEditTfFileName.TabIndex = 4;
            this.buttonEditTfFileName.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TfFileName_ButtonClick);
            this.buttonEditTfFileName.EditValueChanged += new System.EventHandler(this.TfFileName_EditValueChanged);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemTfType,
            this.layoutControlItemTfName,
            this.layoutControlItemTfDescription,
            this.layoutControlItemTfDestinationDir,
            this.layoutControlItemTfDestinationFile,
            this.layoutControlItemAuth,
            this.layoutControlItemUserId,
            this.layoutControlItemPassword,
            this.emptySpaceItem1});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlGroup1.Size = new System.Drawing.Size(547, 282);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemTfType
            // 
            this.layoutControlItemTfType.Control = this.textEditTfTransformationDefName;
            this.layoutControlItemTfType.CustomizationFormText = "Type:";
            this.layoutControlItemTfType.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemTfType.Name = "layoutControlItemTfType";
            this.layoutControlItemTfType.Size = new System.Drawing.Size(541, 24);
            this.layoutControlItemTfType.Text = "Type:";
            this.layoutControlItemTfType.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemTfName
            // 
            this.layoutControlItemTfName.Control = this.textEditTfName;
            this.layoutControlItemTfName.CustomizationFormText = "Name:";
            this.layoutControlItemTfName.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemTfName.Name = "layoutControlItemTfName";
            this.layoutControlItemTfName.Size = new System.Drawing.Size(541, 24);
            this.layoutControlItemTfName.Text = "Name:";
            this.layoutControlItemTfName.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemTfDescription
            // 
            this.layoutControlItemTfDescription.Control = this.memoEditTfDescription;
            this.layoutControlItemTfDescription.CustomizationFormText = "Description:";
            this.layoutControlItemTfDescription.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemTfDescription.MinSize = new System.Drawing.Size(149, 32);
            this.layoutControlItemTfDescription.Name = "layoutControlItemTfDescription";
            this.layoutControlItemTfDescription.Size = new System.Drawing.Size(541, 130);
            this.layoutControlItemTfDescription.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemTfDescription.Text = "Description:";
            this.layoutControlItemTfDescription.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemTfDestinationDir
            // 
            this.layoutControlItemTfDestinationDir.Control = this.buttonEditTfDestinationDir;
            this.layoutControlItemTfDestinationDir.CustomizationFormText = "Destination dir.:";
            this.layoutControlItemTfDestinationDir.Location = new System.Drawing.Point(0, 178);
            this.layoutControlItemTfDestinationDir.Name = "layoutControlItemTfDestinationDir";
            this.layoutControlItemTfDestinationDir.Size = new System.Drawing.Size(541, 24);
            this.layoutControlItemTfDestinationDir.Text = "Destination dir.:";
            this.layoutControlItemTfDestinationDir.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemTfDestinationFile
            // 
            this.layoutControlItemTfDestinationFile.Control = this.buttonEditTfFileName;
            this.layoutControlItemTfDestinationFile.CustomizationFormText = "Destination file:";
            this.layoutControlItemTfDestinationFile.Location = new System.Drawing.Point(0, 202);
            this.layoutControlItemTfDestinationFile.Name = "layoutControlItemTfDestinationFile";
            this.layoutControlItemTfDestinationFile.Size = new System.Drawing.Size(541, 26);
            this.layoutControlItemTfDestinationFile.Text = "Destination file:";
            this.layoutControlItemTfDestinationFile.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemAuth
            // 
            this.layoutControlItemAuth.Control = this.checkEditAuth;
            this.layoutControlItemAuth.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItemAuth.Location = new System.Drawing.Point(0, 228);
            this.layoutControlItemAuth.Name = "layoutControlItem2";
            this.layoutControlItemAuth.Size = new System.Drawing.Size(270, 24);
            this.layoutControlItemAuth.Text = "layoutControlItem2";
            this.layoutControlItemAuth.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemAuth.TextToControlDistance = 0;
            this.layoutControlItemAuth.TextVisible = false;
            // 
            // layoutControlItemUserId
            // 
            this.layoutControlItemUserId.Control = this.textEdit1;
            this.layoutControlItemUserId.CustomizationFormText = "UserId";
            this.layoutControlItemUserId.Location = new System.Drawing.Point(270, 228);
            this.layoutControlItemUserId.Name = "layoutControlItemUserId";
            this.layoutControlItemUserId.Size = new System.Drawing.Size(271, 24);
            this.layoutControlItemUserId.Text = "UserId";
            this.layoutControlItemUserId.TextSize = new System.Drawing.Size(77, 13);
            // 
            // layoutControlItemPassword
            // 
            this.layoutControlItemPassword.Control = this.textEdit2;
            this.layoutControlItemPassword.CustomizationFormText = "Password";
            this.layoutControlItemPassword.Location = new System.Drawing.Point(270, 252);
            this.layoutControlItemPassword.Name = "layoutControlItemPassword";
            this.layoutControlItemPassword.Size = new System.Drawing.Size(271, 24);
            this.layoutControlItemPassword.Text = "Password";
            this.layoutControlItemPassword.TextSize = new System.Drawing.Size(77, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 252);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(270, 24);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // checkTfAuth
            // 
            this.checkTfAuth.Location = new System.Drawing.Point(0, 0);
            this.checkTfAuth.Name = "checkTfAuth";
            this.checkTfAuth.Properties.Caption = "";
            this.checkTfAuth.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem13.Text = "Authentication";
            toolTipItem13.Text = "Check this if the destination folder requires authentication with a user id and p" +
                "assword.";
            superToolTip13.Items.Add(toolTipTitleItem13);
            superToolTip13.Items.Add(toolTipItem13);
            this.checkTfAuth.SuperTip = superToolTip13;
            this.checkTfAuth.TabIndex = 0;
            // 
            // textEditTfUserId
            // 
            this.textEditTfUserId.Location = new System.Drawing.Point(0, 0);
            this.textEditTfUserId.Name = "textEditTfUserId";
            this.textEditTfUserId.Properties.MaxLength = 255;
            this.textEditTfUserId.Size = new System.Drawing.Size(100, 20);
            toolTipTitleItem14.Text = "User id";
            toolTipItem14.Text = "User id or user name for getting access to the destination folder.";
            superToolTip14.Items.Add(toolTipTitleItem14);
            superToolTip14.Items.Add(toolTipItem14);
            this.textEditTfUserId.SuperTip = superToolTip14;
            this.textEditTfUserId.TabIndex = 0;
            // 
            // textEditTfPassword
            // 
            this.textEditTfPassword.Location = new System.Drawing.Point(0, 0);
            this.textEditTfPassword.Name = "textEditTfPassword";
            this.textEditTfPassword.Properties.MaxLength = 255;
            this.textEditTfPassword.Properties.PasswordChar = '*';
            this.textEditTfPassword.Size = new System.Drawing.Size(100, 20);
            toolTipTitleItem15.Text = "Password";
            toolTipItem15.Text = "Password for getting access to the destination.";
            superToolTip15.Items.Add(toolTipTitleItem15);
            superToolTip15.Items.Add(toolTipItem15);
            this.textEditTfPassword.SuperTip = superToolTip15;
            this.textEditTfPassword.TabIndex = 0;
            // 
            // LayoutControlTf
            // 
            this.Controls.Add(this.layoutControl1);
            this.Name = "LayoutControlTf";
            this.Size = new System.Drawing.Size(547, 282);
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfTransformationDefName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTfDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfDestinationDir.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTfFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDestinationFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemAuth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUserId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTfAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfUserId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfPassword.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
