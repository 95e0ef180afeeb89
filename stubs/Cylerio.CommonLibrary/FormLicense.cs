// Stand-in for the licence dialog of Cylerio.CommonLibrary.Licensing (the maker's library, which can't be had).
// It lets the user enter a client name and a licence key and saves them to License.LicenseFile; checking
// the key stays with License.ValidateLicenseKey, which in this stand-in always refuses.
using System;
using System.IO;
using System.Windows.Forms;

namespace Cylerio.CommonLibrary.Licensing
{
    public class FormLicense : Form
    {
        private readonly License _license = new License();
        private readonly TextBox textBoxClient = new TextBox { Name = "textBoxClient", Dock = DockStyle.Fill };
        private readonly TextBox textBoxLicenseKey = new TextBox { Name = "textBoxLicenseKey", Dock = DockStyle.Fill };
        private readonly Button buttonSave = new Button { Name = "buttonSave", Text = "Save" };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public FormLicense(string appName)
        {
            Text = appName + " - License";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(460, 150);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = "Enter the license for " + appName + ".", AutoSize = true }, 0, 0);
            table.SetColumnSpan(table.GetControlFromPosition(0, 0), 2);
            table.Controls.Add(new Label { Text = "Client:", AutoSize = true }, 0, 1);
            table.Controls.Add(textBoxClient, 1, 1);
            table.Controls.Add(new Label { Text = "License key:", AutoSize = true }, 0, 2);
            table.Controls.Add(textBoxLicenseKey, 1, 2);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonSave);
            table.Controls.Add(buttons, 0, 3);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            AcceptButton = buttonSave;
            CancelButton = buttonCancel;
            if (_license.TryLoad())
            {
                textBoxClient.Text = _license.Client;
                textBoxLicenseKey.Text = _license.LicenseKey;
            }
            buttonSave.Click += ButtonSave_Click;
        }

        /// <summary>Writes client and key to the licence file in the layout License.Load reads.</summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_license.LicenseFile));
                File.WriteAllLines(_license.LicenseFile, new[] { textBoxClient.Text.Trim(), textBoxLicenseKey.Text.Trim() });
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Unable to save the license: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
