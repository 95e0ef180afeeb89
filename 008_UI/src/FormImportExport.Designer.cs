namespace UI
{
    partial class FormImportExport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImportExport));
            this.checkBoxIncludeMainConfiguration = new DevExpress.XtraEditors.CheckEdit();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonStartImportExport = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarImportExport = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelProcessingInfo = new System.Windows.Forms.Label();
            this.checkBoxIncludeJobs = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxIncludeLogfiles = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxIncludeDefaults = new DevExpress.XtraEditors.CheckEdit();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeMainConfiguration.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarImportExport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeJobs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeLogfiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeDefaults.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxIncludeMainConfiguration
            // 
            this.checkBoxIncludeMainConfiguration.Location = new System.Drawing.Point(16, 12);
            this.checkBoxIncludeMainConfiguration.Name = "checkBoxIncludeMainConfiguration";
            this.checkBoxIncludeMainConfiguration.Properties.Caption = "Include Main configuration settings";
            this.checkBoxIncludeMainConfiguration.Size = new System.Drawing.Size(193, 19);
            toolTipTitleItem1.Text = "Include Main configuration settings";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Include application settings (default directories and other defaults).\r\nDoes not include Twitter accounts.\r\n";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.checkBoxIncludeMainConfiguration.SuperTip = superToolTip1;
            this.checkBoxIncludeMainConfiguration.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(331, 173);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // buttonStartImportExport
            // 
            this.buttonStartImportExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartImportExport.Location = new System.Drawing.Point(247, 173);
            this.buttonStartImportExport.Name = "buttonStartImportExport";
            this.buttonStartImportExport.Size = new System.Drawing.Size(78, 23);
            this.buttonStartImportExport.TabIndex = 6;
            this.buttonStartImportExport.Text = "Import...";
            this.buttonStartImportExport.Click += new System.EventHandler(this.ButtonStartImportExport_Click);
            // 
            // progressBarImportExport
            // 
            this.progressBarImportExport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarImportExport.Location = new System.Drawing.Point(16, 139);
            this.progressBarImportExport.Name = "progressBarImportExport";
            this.progressBarImportExport.Size = new System.Drawing.Size(390, 23);
            this.progressBarImportExport.TabIndex = 5;
            this.progressBarImportExport.Visible = false;
            // 
            // labelProcessingInfo
            // 
            this.labelProcessingInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelProcessingInfo.AutoSize = true;
            this.labelProcessingInfo.Location = new System.Drawing.Point(13, 123);
            this.labelProcessingInfo.Name = "labelProcessingInfo";
            this.labelProcessingInfo.Size = new System.Drawing.Size(62, 13);
            this.labelProcessingInfo.TabIndex = 4;
            this.labelProcessingInfo.Text = "Processing:";
            this.labelProcessingInfo.Visible = false;
            // 
            // checkBoxIncludeJobs
            // 
            this.checkBoxIncludeJobs.Location = new System.Drawing.Point(16, 35);
            this.checkBoxIncludeJobs.Name = "checkBoxIncludeJobs";
            this.checkBoxIncludeJobs.Properties.Caption = "Include Job configurations";
            this.checkBoxIncludeJobs.Size = new System.Drawing.Size(152, 19);
            toolTipTitleItem2.Text = "Include Job configurations";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Include all job configurations.\r\nInclude Twitter accounts.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.checkBoxIncludeJobs.SuperTip = superToolTip2;
            this.checkBoxIncludeJobs.TabIndex = 1;
            this.checkBoxIncludeJobs.CheckedChanged += new System.EventHandler(this.CheckBoxIncludeJobs_CheckedChanged);
            // 
            // checkBoxIncludeLogfiles
            // 
            this.checkBoxIncludeLogfiles.Location = new System.Drawing.Point(16, 58);
            this.checkBoxIncludeLogfiles.Name = "checkBoxIncludeLogfiles";
            this.checkBoxIncludeLogfiles.Properties.Caption = "Include logfiles";
            this.checkBoxIncludeLogfiles.Size = new System.Drawing.Size(97, 19);
            toolTipTitleItem3.Text = "Include logfiles";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Include eventlog and resultlog.\r\nThis is recommended for debugging purposes only.\r\nThis option requires to Include job configurations.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.checkBoxIncludeLogfiles.SuperTip = superToolTip3;
            this.checkBoxIncludeLogfiles.TabIndex = 2;
            this.checkBoxIncludeLogfiles.CheckStateChanged += new System.EventHandler(this.CheckBoxIncludeLogfiles_CheckStateChanged);
            // 
            // checkBoxIncludeDefaults
            // 
            this.checkBoxIncludeDefaults.Location = new System.Drawing.Point(16, 81);
            this.checkBoxIncludeDefaults.Name = "checkBoxIncludeDefaults";
            this.checkBoxIncludeDefaults.Properties.Caption = "Include property-defaults";
            this.checkBoxIncludeDefaults.Size = new System.Drawing.Size(149, 19);
            toolTipTitleItem4.Text = "Include property-defaults";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Include the table with property-defaults.\r\nThis can be used for importing or exporting\r\nmanual changes in the PropertyDefault table.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.checkBoxIncludeDefaults.SuperTip = superToolTip4;
            this.checkBoxIncludeDefaults.TabIndex = 3;
            this.checkBoxIncludeDefaults.CheckStateChanged += new System.EventHandler(this.CheckBoxIncludeLogfiles_CheckStateChanged);
            // 
            // FormImportExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(418, 210);
            this.Controls.Add(this.progressBarImportExport);
            this.Controls.Add(this.buttonStartImportExport);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkBoxIncludeDefaults);
            this.Controls.Add(this.checkBoxIncludeLogfiles);
            this.Controls.Add(this.checkBoxIncludeJobs);
            this.Controls.Add(this.checkBoxIncludeMainConfiguration);
            this.Controls.Add(this.labelProcessingInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImportExport";
            this.Text = "Import configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormConfiguration_FormClosing);
            this.Load += new System.EventHandler(this.FormImportExport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeMainConfiguration.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarImportExport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeJobs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeLogfiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeDefaults.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeMainConfiguration;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonStartImportExport;
        private DevExpress.XtraEditors.ProgressBarControl progressBarImportExport;
        private System.Windows.Forms.Label labelProcessingInfo;
        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeJobs;
        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeLogfiles;
        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeDefaults;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
