/*
 * Adds a row of four glyph buttons to a ButtonEdit whose text cannot be typed in. The buttons act
 * on the value of a separate editor: import it from a file, export it to a file, copy it to the
 * clipboard, or edit it in a modal text-editor form. Create must run first, because it stores the
 * layout item and editor that the click handler uses and builds the ButtonEdit that the property
 * exposes. The click handler chooses the action by each button's Tag string, returns focus to the
 * editor, and reports any exception in a warning box.
 */
#region Using Directives
using System;
using System.IO;
using System.Windows.Forms;
using BL;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DTO.Enums;
using MediaServerConstants;

using Clipboard = System.Windows.Forms.Clipboard;
using Control = System.Windows.Forms.Control;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
#endregion Using Directives

namespace UI
{
  /// <summary>
  /// Buttons on a ButtonEdit, used for export, import edit etc.
  /// </summary>
  internal class FilterMemoControl
  {
    #region Fields

    private ButtonEdit _buttonEdit;
    /// <summary>
    /// Its Text is used as the title of every dialog this class opens.
    /// </summary>
    private LayoutControlItem _lciProperty;
    /// <summary>
    /// The editor whose EditValue all four actions read or write.
    /// </summary>
    private BaseEdit _baseEdit;
    #endregion Fields

    public ButtonEdit ButtonEdit
    {
      get { return _buttonEdit; }
    }


    /// <summary>
    /// Images are looked up in the collection by the keys ImportFromDisk, ExportToDisk, Copy and
    /// Edit. Buttons appear in the order they are added here.
    /// </summary>
    public void Create(LayoutControlItem lciProperty, BaseEdit baseEdit, ImageCollection imageCollection)
    {
      _lciProperty = lciProperty;
      _baseEdit = baseEdit;

      _buttonEdit = new ButtonEdit();
      _buttonEdit.ButtonClick += ButtonEditButtonClick;
      // The text area cannot be edited, so only the buttons act on the content.
      _buttonEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

      // Removes the editor's default button so that only the four below remain.
      _buttonEdit.Properties.Buttons.Clear();
      _buttonEdit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph, "Import the content from a file") { Tag = "import", Image = imageCollection.Images["ImportFromDisk"] });
      _buttonEdit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph, "Export the content to a file") { Tag = "export", Image = imageCollection.Images["ExportToDisk"] });
      _buttonEdit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph, "Copy the content to the Windows Clipboard") { Tag = "copy", Image = imageCollection.Images["Copy"] });
      _buttonEdit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph, "Open the content in a text editor") { Tag = "edit", Image = imageCollection.Images["Edit"] });
    }


    private void ButtonEditButtonClick(object sender, ButtonPressedEventArgs e)
    {
      try
      {
        // The Tag strings set in Create select the action.
        if (e.Button.Tag.ToString() == "import")
        {
          using (var f = new OpenFileDialog())
          {
            f.CheckFileExists = true;
            f.DefaultExt = "xsl";
            f.Filter = "Text files (*.txt)|*.txt|SQL scripts (*.sql)|*.sql|xml transform-files (*.xsl;*.xslt)|*.xsl;*.xslt|All files (*.*)|*.*";
            // Both file dialogs open in the directory stored under the Filters configuration key.
            f.InitialDirectory = MainConfiguration.GetByKeyAsEnum(MainConfigKey.Filters).Value;
            f.Multiselect = false;
            f.RestoreDirectory = true;
            f.ReadOnlyChecked = true;
            f.ShowReadOnly = false;
            f.Title = _lciProperty.Text;
            
            if (f.ShowDialog() == DialogResult.OK)
            {
              // The whole file replaces the editor's value. A cancelled dialog leaves the value
              // unchanged.
              using (Stream f2 = f.OpenFile())
              {
                using (var f3 = new StreamReader(f2))
                {
                  _baseEdit.EditValue = f3.ReadToEnd();
                }
              }
            }
          }
        }
        else if (e.Button.Tag.ToString() == "export")
        {
          using (var f = new SaveFileDialog())
          {
            // CreatePrompt asks before a new file is created and OverwritePrompt asks before an
            // existing one is replaced, so the user confirms either case.
            f.CreatePrompt = true;
            f.DefaultExt = "xsl";
            f.FileName = @"Filter.xsl";
            f.Filter = "Text files (*.txt)|*.txt|SQL scripts (*.sql)|*.sql|xml transform-files (*.xsl;*.xslt)|*.xsl;*.xslt|All files (*.*)|*.*";
            f.InitialDirectory = MainConfiguration.GetByKeyAsEnum(MainConfigKey.Filters).Value;
            f.OverwritePrompt = true;
            f.RestoreDirectory = true;
            f.Title = _lciProperty.Text;
            f.ValidateNames = true;

            if (f.ShowDialog() == DialogResult.OK)
            {
              // The writer creates or overwrites the file. Writing an object writes its ToString,
              // and a null value writes nothing.
              using (var f2 = new StreamWriter(f.FileName))
              {
                f2.Write(_baseEdit.EditValue);
              }
              XtraMessageBox.Show("Content saved to file." + Environment.NewLine + Environment.NewLine + "Filename: " + Environment.NewLine + f.FileName, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
          }
        }
        else if (e.Button.Tag.ToString() == "copy")
        {
          // Convert.ToString turns null into an empty string, so null, empty and whitespace-only
          // content leave the clipboard untouched.
          if (!string.IsNullOrWhiteSpace(Convert.ToString(_baseEdit.EditValue)))
          {
            Clipboard.SetText(_baseEdit.EditValue.ToString());
          }
        }
        else if (e.Button.Tag.ToString() == "edit")
        {
          using (var f = new FormTextEditor())
          {
            // The form edits its own copy of the text. The value is written back only when the
            // form closes with OK.
            f.textBoxEditor.Text = Convert.ToString(_baseEdit.EditValue);
            f.Text = _lciProperty.Text;
            f.ShowInTaskbar = false;

            if (f.ShowDialog() == DialogResult.OK)
            {
              _baseEdit.EditValue = f.textBoxEditor.Text;
            }
          }
        }

        // Runs after every action, including a cancelled dialog, but not after an exception.
        _baseEdit.Focus();
      }
      catch (Exception ex)
      {
        // Failures such as an unreadable file or a busy clipboard are shown to the user instead of
        // leaving the event handler.
        XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }


    /// <summary>
    /// Only unhooks the handler and does not dispose the ButtonEdit. Call it only after Create,
    /// because it dereferences the ButtonEdit.
    /// </summary>
    public void CleanUp()
    {
      _buttonEdit.ButtonClick -= ButtonEditButtonClick;
    }
  }
}
