using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace UI
{
  partial class FormTextEditor
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.textBoxEditor = new DevExpress.XtraEditors.MemoEdit();
      this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
      this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
      this.formAssistant1 = new DevExpress.XtraBars.FormAssistant();
      this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.textBoxEditor.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // textBoxEditor
      // 
      this.textBoxEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxEditor.Location = new System.Drawing.Point(13, 13);
      this.textBoxEditor.Name = "textBoxEditor";
      this.textBoxEditor.Properties.AcceptsTab = true;
      this.textBoxEditor.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.textBoxEditor.Properties.WordWrap = false;
      this.textBoxEditor.Size = new System.Drawing.Size(390, 237);
      this.textBoxEditor.TabIndex = 1;
      this.textBoxEditor.TabStop = false;
      this.textBoxEditor.UseOptimizedRendering = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(328, 256);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 1;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      // 
      // buttonOk
      // 
      this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOk.Location = new System.Drawing.Point(247, 256);
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Size = new System.Drawing.Size(75, 23);
      this.buttonOk.TabIndex = 2;
      this.buttonOk.Text = "OK";
      this.buttonOk.Click += new System.EventHandler(this.ButtonOk_Click);
      // 
      // defaultLookAndFeel1
      // 
      this.defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";
      // 
      // FormTextEditor
      // 
      this.AcceptButton = this.buttonOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(415, 291);
      this.ControlBox = false;
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.textBoxEditor);
      this.MinimizeBox = false;
      this.Name = "FormTextEditor";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Editor";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTextEditor_FormClosing);
      this.Load += new System.EventHandler(this.FormTextEditor_Load);
      ((System.ComponentModel.ISupportInitialize)(this.textBoxEditor.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    public MemoEdit textBoxEditor;
    private SimpleButton buttonCancel;
    private SimpleButton buttonOk;
    private DevExpress.XtraBars.FormAssistant formAssistant1;
    private DefaultLookAndFeel defaultLookAndFeel1;
  }
}
