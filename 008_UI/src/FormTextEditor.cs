/*
 * A text dialog: a memo editor with OK and Cancel buttons, each of which sets DialogResult and
 * closes the form. Its size and position are read from user settings when it is built and written
 * back on every close. The second constructor runs the first, then makes the editor read-only and
 * leaves only a Close button.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace UI
{
  public partial class FormTextEditor : XtraForm
  {
    public FormTextEditor()
    {
      InitializeComponent();

      Common.GeometryFromString(Properties.Settings.Default.GeometryFormTextEditor, this);
    }

    public FormTextEditor(bool openReadonly) : this()
    {
      textBoxEditor.Properties.ReadOnly = true;
      buttonOk.Visible = false;
      buttonCancel.Text = "Close";
      // This turns the Designer title "Editor" into "Textbrowser".
      Text = Text.Replace("Editor", "Textbrowser");
    }

    public sealed override string Text 
    {
      get 
      { 
        return base.Text; 
      } 
      set 
      { 
        base.Text = value; 
      }
    }
    private void ButtonOk_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void FormTextEditor_FormClosing(object sender, FormClosingEventArgs e)
    {
      Properties.Settings.Default.GeometryFormTextEditor = Common.GeometryToString(this);
      Properties.Settings.Default.Save();
    }

    private void FormTextEditor_Load(object sender, EventArgs e)
    {
      // The application name is prefixed only once, even when the title already carries it.
      if (!Text.StartsWith(MediaServerConstants.Constants.ApplicationName))
      {
        Text = MediaServerConstants.Constants.ApplicationName + " - " + Text;        
      }
    }
  }
}
