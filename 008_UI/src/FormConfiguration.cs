/*
 * Edits the stored application settings in a two-column grid. PopulateDataGrid adds one row per
 * known key, sorted by key, and keeps the DTO object in the row's Tag, whose Value is the baseline
 * against which edits are detected. DgvSettings_CellValidating checks an edited cell when the user
 * leaves it. OK runs SaveChanges, which checks every changed row again and writes the rows only if
 * none is refused, then reports problems left in the stored settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MediaServerConstants;
using Cylerio.CommonLibrary.Extensions;

namespace UI
{
    /// <summary>
    /// The application settings: the MainConfiguration values of the known keys. Each value is
    /// checked with MainConfiguration.ValidateKeyValue when it is edited and before it is stored;
    /// after storing, the remaining problems of all stored values are shown.
    /// </summary>
    public class FormConfiguration : XtraForm
    {
        private IContainer components;
        private DataGridView dgvSettings;
        private DataGridViewTextBoxColumn Key;
        private DataGridViewTextBoxColumn Value;
        private Panel panelButtons;
        private SimpleButton buttonOK;
        private SimpleButton buttonCancel;

        public FormConfiguration()
        {
            InitializeComponent();
            PopulateDataGrid();
        }

        private void PopulateDataGrid()
        {
            dgvSettings.Rows.Clear();
            foreach (DTO.MainConfiguration mainConfiguration in BL.MainConfiguration.GetAllKnown().OrderBy(m => m.Key))
            {
                var index = dgvSettings.Rows.Add(mainConfiguration.Key, mainConfiguration.Value);
                // The Tag is the only link from a row back to its setting; every later comparison
                // and write goes through it.
                dgvSettings.Rows[index].Tag = mainConfiguration;
            }
        }

        /// <summary>
        /// Returns the message that refuses the value, or an empty string. A key the validator
        /// does not handle is refused with the validator's own message.
        /// </summary>
        private static string ValidateValue(DTO.MainConfiguration mainConfiguration, string value)
        {
            // Only ApplicationException is turned into a message; any other exception from the
            // validator reaches the caller.
            try
            {
                return BL.MainConfiguration.ValidateKeyValue(mainConfiguration, value);
            }
            catch (ApplicationException ex)
            {
                return ex.Message;
            }
        }

        private void DgvSettings_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex != Value.Index)
                return;
            var mainConfiguration = (DTO.MainConfiguration)dgvSettings.Rows[e.RowIndex].Tag;
            var value = Convert.ToString(e.FormattedValue);
            // An unchanged value is not validated, so a stored value that the validator would now
            // refuse can still be left as it is.
            if (value == mainConfiguration.Value)
                return;
            var message = ValidateValue(mainConfiguration, value);
            if (message.IsNullOrBlanc())
                return;
            // Cancelling keeps the cell in edit mode with the refused text until the user corrects
            // or abandons the edit.
            e.Cancel = true;
            XtraMessageBox.Show(message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Stores the changed values, or none of them when one is refused; returns the messages of
        /// the refused values. Encrypted values are stored with the "np$" prefix, which
        /// MainConfiguration.ReplaceUnencryptedValues encrypts.
        /// </summary>
        private string SaveChanges()
        {
            // A row counts as changed when its cell text differs from the Value held in the row's
            // DTO; Convert.ToString turns an empty cell into an empty string.
            var changedRows = dgvSettings.Rows.Cast<DataGridViewRow>()
                .Where(r => Convert.ToString(r.Cells[Value.Index].Value) != ((DTO.MainConfiguration)r.Tag).Value).ToList();
            var messages = new StringBuilder();
            foreach (var row in changedRows)
            {
                var message = ValidateValue((DTO.MainConfiguration)row.Tag, Convert.ToString(row.Cells[Value.Index].Value));
                if (!message.IsNullOrBlanc())
                    messages.AppendLine(message);
            }
            if (messages.Length > 0)
                return messages.ToString();

            foreach (var row in changedRows)
            {
                var mainConfiguration = (DTO.MainConfiguration)row.Tag;
                var value = Convert.ToString(row.Cells[Value.Index].Value);
                mainConfiguration.Value = mainConfiguration.Encrypted ? "np$" + value : value;
                BL.MainConfiguration.UpdateValue(mainConfiguration);
                // The DTO gets the plain value back, so the row now compares as unchanged and a
                // second OK neither writes it nor prefixes it again.
                mainConfiguration.Value = value;
            }
            return "";
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                string message;
                string storedValuesMessage;
                using (new Common.WaitCursor(this))
                {
                    // EndEdit fails when the current cell's validation was cancelled; the warning
                    // was already shown there, so the dialog just stays open.
                    if (!dgvSettings.EndEdit())
                        return;
                    message = SaveChanges();
                    // Stored values are checked only after a successful save; when the save was
                    // refused, the refusal is the only message shown.
                    storedValuesMessage = message.IsNullOrBlanc() ? BL.MainConfiguration.ValidateStoredValues() : "";
                    // Values encrypted by the validation are read again, decrypted, on next use.
                    BL.MainConfiguration.ClearCachedValues();
                }
                if (!message.IsNullOrBlanc())
                {
                    XtraMessageBox.Show("The settings were not saved:" + Environment.NewLine + message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!storedValuesMessage.IsNullOrBlanc())
                {
                    XtraMessageBox.Show("The settings were saved, but application settings are invalid:" + Environment.NewLine + storedValuesMessage, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Problems in the stored values do not keep the dialog open; only a refused save
                // or an exception does.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void FormConfiguration_Load(object sender, EventArgs e)
        {
            // Turns the designer title "Application settings" into "<application name> -
            // Application settings", unless the title already starts with the name.
            if (!Text.StartsWith(Constants.ApplicationName))
            {
                Text = Constants.ApplicationName + " - " + Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK has no DialogResult, so it closes the form only through ButtonOK_Click after a save;
        /// users cannot add or delete rows, so every row carries a Tag.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            dgvSettings = new DataGridView();
            Key = new DataGridViewTextBoxColumn();
            Value = new DataGridViewTextBoxColumn();
            panelButtons = new Panel();
            buttonOK = new SimpleButton();
            buttonCancel = new SimpleButton();
            ((ISupportInitialize)dgvSettings).BeginInit();
            panelButtons.SuspendLayout();
            SuspendLayout();
            //
            // dgvSettings
            //
            dgvSettings.AllowUserToAddRows = false;
            dgvSettings.AllowUserToDeleteRows = false;
            dgvSettings.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvSettings.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSettings.Columns.AddRange(new DataGridViewColumn[] { Key, Value });
            dgvSettings.Dock = DockStyle.Fill;
            dgvSettings.Name = "dgvSettings";
            dgvSettings.RowHeadersWidth = 20;
            dgvSettings.TabIndex = 0;
            dgvSettings.CellValidating += DgvSettings_CellValidating;
            //
            // Key
            //
            Key.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Key.HeaderText = "Setting";
            Key.Name = "Key";
            Key.ReadOnly = true;
            //
            // Value
            //
            Value.HeaderText = "Value";
            Value.Name = "Value";
            //
            // panelButtons
            //
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Size = new Size(624, 32);
            panelButtons.Name = "panelButtons";
            //
            // buttonOK
            //
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(462, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 1;
            buttonOK.Text = "OK";
            buttonOK.Click += ButtonOK_Click;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(543, 5);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            //
            // FormConfiguration
            //
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(624, 441);
            Controls.Add(dgvSettings);
            Controls.Add(panelButtons);
            Name = "FormConfiguration";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Application settings";
            Load += FormConfiguration_Load;
            ((ISupportInitialize)dgvSettings).EndInit();
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
