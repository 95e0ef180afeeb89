namespace UI
{
  partial class FormSelectJobs
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectJobs));
      this.groupBoxJobs = new System.Windows.Forms.GroupBox();
      this.checkedListBoxJobs = new System.Windows.Forms.CheckedListBox();
      this.contextMenuStripSelectionOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.selectNoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
      this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
      this.groupBoxJobs.SuspendLayout();
      this.contextMenuStripSelectionOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxJobs
      // 
      this.groupBoxJobs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxJobs.Controls.Add(this.checkedListBoxJobs);
      this.groupBoxJobs.Location = new System.Drawing.Point(12, 12);
      this.groupBoxJobs.Name = "groupBoxJobs";
      this.groupBoxJobs.Size = new System.Drawing.Size(425, 285);
      this.groupBoxJobs.TabIndex = 0;
      this.groupBoxJobs.TabStop = false;
      this.groupBoxJobs.Text = "Select jobs to import   ";
      // 
      // checkedListBoxJobs
      // 
      this.checkedListBoxJobs.CheckOnClick = true;
      this.checkedListBoxJobs.ContextMenuStrip = this.contextMenuStripSelectionOptions;
      this.checkedListBoxJobs.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkedListBoxJobs.FormattingEnabled = true;
      this.checkedListBoxJobs.Location = new System.Drawing.Point(3, 17);
      this.checkedListBoxJobs.Name = "checkedListBoxJobs";
      this.checkedListBoxJobs.Size = new System.Drawing.Size(419, 265);
      this.checkedListBoxJobs.TabIndex = 0;
      this.checkedListBoxJobs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckedListBoxJobs_ItemCheck);
      this.checkedListBoxJobs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CheckedListBoxJobs_MouseDown);
      // 
      // contextMenuStripSelectionOptions
      // 
      this.contextMenuStripSelectionOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.selectNoneToolStripMenuItem});
      this.contextMenuStripSelectionOptions.Name = "contextMenuStripSelectionOptions";
      this.contextMenuStripSelectionOptions.Size = new System.Drawing.Size(181, 48);
      // 
      // selectAllToolStripMenuItem
      // 
      this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
      this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
      this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.selectAllToolStripMenuItem.Text = "Select &All";
      this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.SelectAllToolStripMenuItem_Click);
      // 
      // selectNoneToolStripMenuItem
      // 
      this.selectNoneToolStripMenuItem.Name = "selectNoneToolStripMenuItem";
      this.selectNoneToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
      this.selectNoneToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.selectNoneToolStripMenuItem.Text = "Select &None";
      this.selectNoneToolStripMenuItem.Click += new System.EventHandler(this.SelectNoneToolStripMenuItem_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(362, 303);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Enabled = false;
      this.buttonOK.Location = new System.Drawing.Point(281, 303);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 2;
      this.buttonOK.Text = "OK";

      // 
      // FormSelectJobs
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(449, 338);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.groupBoxJobs);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(317, 180);
      this.Name = "FormSelectJobs";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Select Jobs";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormNewsfeedServerImport_FormClosing);
      this.Load += new System.EventHandler(this.FormNewsfeedServerImport_Load);
      this.groupBoxJobs.ResumeLayout(false);
      this.contextMenuStripSelectionOptions.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    private System.Windows.Forms.GroupBox groupBoxJobs;
    private DevExpress.XtraEditors.SimpleButton buttonCancel;
    private DevExpress.XtraEditors.SimpleButton buttonOK;
    private System.Windows.Forms.CheckedListBox checkedListBoxJobs;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripSelectionOptions;
    private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem selectNoneToolStripMenuItem;

  }
}
