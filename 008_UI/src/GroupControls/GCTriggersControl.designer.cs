namespace UI.GroupControls
{
    partial class GCTriggersControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            this.lookUpEditTfDepTf = new DevExpress.XtraEditors.LookUpEdit();
            this.layoutControlTriggers = new DevExpress.XtraLayout.LayoutControl();
            this.checkEditCheckSourceTimestamp = new DevExpress.XtraEditors.CheckEdit();
            this.timeEditPollingInterval = new DevExpress.XtraEditors.TimeEdit();
            this.layoutControlGroupTriggers = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfDependentTf = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItemCheckSourceTimestamp = new DevExpress.XtraLayout.LayoutControlItem();
            this.groupControlTriggers = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditTfDepTf.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTriggers)).BeginInit();
            this.layoutControlTriggers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCheckSourceTimestamp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditPollingInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTriggers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDependentTf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCheckSourceTimestamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTriggers)).BeginInit();
            this.groupControlTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // lookUpEditTfDepTf
            // 
            this.lookUpEditTfDepTf.Location = new System.Drawing.Point(139, 29);
            this.lookUpEditTfDepTf.Name = "lookUpEditTfDepTf";
            this.lookUpEditTfDepTf.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.False;
            this.lookUpEditTfDepTf.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.lookUpEditTfDepTf.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.lookUpEditTfDepTf.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("TransformationName", "Transformation")});
            this.lookUpEditTfDepTf.Properties.DisplayMember = "TransformationName";
            this.lookUpEditTfDepTf.Properties.NullText = "<none>";
            this.lookUpEditTfDepTf.Properties.NullValuePrompt = "<none>";
            this.lookUpEditTfDepTf.Properties.NullValuePromptShowForEmptyValue = true;
            this.lookUpEditTfDepTf.Properties.ShowFooter = false;
            this.lookUpEditTfDepTf.Properties.ShowHeader = false;
            this.lookUpEditTfDepTf.Properties.SortColumnIndex = -1;
            this.lookUpEditTfDepTf.Properties.ValueMember = "Id";
            this.lookUpEditTfDepTf.Size = new System.Drawing.Size(182, 20);
            this.lookUpEditTfDepTf.StyleController = this.layoutControlTriggers;
            toolTipTitleItem5.Text = "Dependent transformation";
            toolTipItem3.LeftIndent = 6;
            superToolTip2.Items.Add(toolTipTitleItem5);
            superToolTip2.Items.Add(toolTipItem3);
            this.lookUpEditTfDepTf.SuperTip = superToolTip2;
            this.lookUpEditTfDepTf.TabIndex = 6;
            this.lookUpEditTfDepTf.EditValueChanged += new System.EventHandler(this.TfDependantTf_EditValueChanged);
            // 
            // layoutControlTriggers
            // 
            this.layoutControlTriggers.Controls.Add(this.checkEditCheckSourceTimestamp);
            this.layoutControlTriggers.Controls.Add(this.timeEditPollingInterval);
            this.layoutControlTriggers.Controls.Add(this.lookUpEditTfDepTf);
            this.layoutControlTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlTriggers.Location = new System.Drawing.Point(2, 21);
            this.layoutControlTriggers.Name = "layoutControlTriggers";
            this.layoutControlTriggers.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1444, 380, 250, 350);
            this.layoutControlTriggers.Root = this.layoutControlGroupTriggers;
            this.layoutControlTriggers.Size = new System.Drawing.Size(326, 274);
            this.layoutControlTriggers.TabIndex = 0;
            this.layoutControlTriggers.Text = "layoutControlTriggers";
            // 
            // checkEditCheckSourceTimestamp
            // 
            this.checkEditCheckSourceTimestamp.Location = new System.Drawing.Point(139, 53);
            this.checkEditCheckSourceTimestamp.Name = "checkEditCheckSourceTimestamp";
            this.checkEditCheckSourceTimestamp.Properties.Caption = "";
            this.checkEditCheckSourceTimestamp.Size = new System.Drawing.Size(182, 19);
            this.checkEditCheckSourceTimestamp.StyleController = this.layoutControlTriggers;
            this.checkEditCheckSourceTimestamp.TabIndex = 7;
            this.checkEditCheckSourceTimestamp.EditValueChanged += new System.EventHandler(this.CheckEditCheckSourceTimestampEditValueChanged);
            // 
            // timeEditPollingInterval
            // 
            this.timeEditPollingInterval.EditValue = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.timeEditPollingInterval.Location = new System.Drawing.Point(139, 5);
            this.timeEditPollingInterval.MaximumSize = new System.Drawing.Size(73, 20);
            this.timeEditPollingInterval.Name = "timeEditPollingInterval";
            this.timeEditPollingInterval.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.timeEditPollingInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.timeEditPollingInterval.Properties.DisplayFormat.FormatString = "H:mm:ss";
            this.timeEditPollingInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.timeEditPollingInterval.Properties.EditFormat.FormatString = "H:mm:ss";
            this.timeEditPollingInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.timeEditPollingInterval.Properties.Mask.EditMask = "H:mm:ss";
            this.timeEditPollingInterval.Properties.NullValuePrompt = "<none>";
            this.timeEditPollingInterval.Properties.NullValuePromptShowForEmptyValue = true;
            this.timeEditPollingInterval.Size = new System.Drawing.Size(61, 20);
            this.timeEditPollingInterval.StyleController = this.layoutControlTriggers;
            toolTipTitleItem3.Text = "Polling interval";
            toolTipItem2.LeftIndent = 6;
            superToolTip1.Items.Add(toolTipTitleItem3);
            superToolTip1.Items.Add(toolTipItem2);
            this.timeEditPollingInterval.SuperTip = superToolTip1;
            this.timeEditPollingInterval.TabIndex = 5;
            this.timeEditPollingInterval.EditValueChanged += new System.EventHandler(this.PollingInterval_EditValueChanged);
            // 
            // layoutControlGroupTriggers
            // 
            this.layoutControlGroupTriggers.CustomizationFormText = "layoutControlGroupTriggers";
            this.layoutControlGroupTriggers.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroupTriggers.GroupBordersVisible = false;
            this.layoutControlGroupTriggers.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItemTfDependentTf,
            this.emptySpaceItem1,
            this.layoutControlItemCheckSourceTimestamp});
            this.layoutControlGroupTriggers.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupTriggers.Name = "Root";
            this.layoutControlGroupTriggers.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlGroupTriggers.Size = new System.Drawing.Size(326, 274);
            this.layoutControlGroupTriggers.Text = "Root";
            this.layoutControlGroupTriggers.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.timeEditPollingInterval;
            this.layoutControlItem1.CustomizationFormText = "Polling interval:";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(199, 24);
            this.layoutControlItem1.Text = "Polling interval:";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(131, 13);
            // 
            // layoutControlItemTfDependentTf
            // 
            this.layoutControlItemTfDependentTf.Control = this.lookUpEditTfDepTf;
            this.layoutControlItemTfDependentTf.CustomizationFormText = "Dependent transformation:";
            this.layoutControlItemTfDependentTf.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemTfDependentTf.Name = "layoutControlItemTfDependentTf";
            this.layoutControlItemTfDependentTf.Size = new System.Drawing.Size(320, 24);
            this.layoutControlItemTfDependentTf.Text = "Dependent transformation:";
            this.layoutControlItemTfDependentTf.TextSize = new System.Drawing.Size(131, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(199, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(121, 24);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItemCheckSourceTimestamp
            // 
            this.layoutControlItemCheckSourceTimestamp.Control = this.checkEditCheckSourceTimestamp;
            this.layoutControlItemCheckSourceTimestamp.CustomizationFormText = "Only execute the transformation if the source has changed";
            this.layoutControlItemCheckSourceTimestamp.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItemCheckSourceTimestamp.Name = "layoutControlItem2";
            this.layoutControlItemCheckSourceTimestamp.Size = new System.Drawing.Size(320, 220);
            this.layoutControlItemCheckSourceTimestamp.Text = "Check source changed:";
            this.layoutControlItemCheckSourceTimestamp.TextSize = new System.Drawing.Size(131, 13);
            // 
            // groupControlTriggers
            // 
            this.groupControlTriggers.Controls.Add(this.layoutControlTriggers);
            this.groupControlTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControlTriggers.Location = new System.Drawing.Point(0, 0);
            this.groupControlTriggers.Name = "groupControlTriggers";
            this.groupControlTriggers.Size = new System.Drawing.Size(330, 297);
            this.groupControlTriggers.TabIndex = 0;
            this.groupControlTriggers.Text = "Triggers";
            this.groupControlTriggers.Click += new System.EventHandler(this.TfDetails_Click);
            // 
            // GCTriggersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlTriggers);
            this.Name = "GCTriggersControl";
            this.Size = new System.Drawing.Size(330, 297);
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditTfDepTf.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTriggers)).EndInit();
            this.layoutControlTriggers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCheckSourceTimestamp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditPollingInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTriggers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDependentTf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCheckSourceTimestamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTriggers)).EndInit();
            this.groupControlTriggers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControlTriggers;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditTfDepTf;
        private DevExpress.XtraEditors.TimeEdit timeEditPollingInterval;
        private DevExpress.XtraLayout.LayoutControl layoutControlTriggers;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupTriggers;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDependentTf;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.CheckEdit checkEditCheckSourceTimestamp;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCheckSourceTimestamp;
    }
}
