/*
 * Edits the connection to the job database without a designer: the constructor builds the controls
 * in a table and wires the buttons. On load, Part splits the saved DbInfo into the fields, and the
 * check result is shown after OfferConversion. Each button turns the fields back into a connection
 * string with BuildConnectionString: Test checks it without saving, Create tables saves it and
 * creates the tables, and Save stores it and closes with OK. SelectedDatabaseType drives both the
 * string format and the provider name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DTO.Enums;
using MediaServerConstants;

namespace UI
{
    /// <summary>
    /// The job-database connection dialog: database type, server, port, database, user and
    /// password. "Test" checks the connection, "Create tables" saves the connection and creates
    /// the tables, "Save" stores the connection in connectionStrings.config beside the program.
    /// When a check finds an older database version that can be converted, the dialog offers
    /// the conversion.
    /// Closing the dialog at start-up (calledFromMainForm false) answers Abort, which ends the
    /// program; from the main window it answers Cancel.
    /// </summary>
    public class FormDbInfo : XtraForm
    {
        /// <summary>
        /// Controls are built in the field initializers, so they exist before the constructor
        /// places them.
        /// </summary>
        private readonly ComboBox comboBoxDatabaseType = new ComboBox { Name = "comboBoxDatabaseType", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly TextEdit textEditServer = new TextEdit { Name = "textEditServer", Dock = DockStyle.Fill };
        private readonly TextEdit textEditPort = new TextEdit { Name = "textEditPort", Dock = DockStyle.Fill };
        private readonly TextEdit textEditDatabase = new TextEdit { Name = "textEditDatabase", Dock = DockStyle.Fill };
        private readonly TextEdit textEditUserId = new TextEdit { Name = "textEditUserId", Dock = DockStyle.Fill };
        private readonly TextEdit textEditPassword = new TextEdit { Name = "textEditPassword", Dock = DockStyle.Fill };
        private readonly MemoEdit memoEditCheckResult = new MemoEdit { Name = "memoEditCheckResult", Dock = DockStyle.Fill };
        private readonly SimpleButton buttonTest = new SimpleButton { Name = "buttonTest", Text = "Test" };
        private readonly SimpleButton buttonCreateTables = new SimpleButton { Name = "buttonCreateTables", Text = "Create tables", Width = 90 };
        private readonly SimpleButton buttonSave = new SimpleButton { Name = "buttonSave", Text = "Save" };
        private readonly SimpleButton buttonCancel = new SimpleButton { Name = "buttonCancel" };

        public FormDbInfo(bool calledFromMainForm)
        {
            Text = Constants.ApplicationName + " - Job configuration database";
            Name = "FormDbInfo";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(520, 400);
            MinimizeBox = false;
            MaximizeBox = false;
            textEditPassword.Properties.PasswordChar = '*';
            memoEditCheckResult.Properties.ReadOnly = true;
            // The Cancel button's text and DialogResult depend on where the dialog was opened
            // from, and Esc answers with the same result.
            buttonCancel.Text = calledFromMainForm ? "Cancel" : "Exit";
            buttonCancel.DialogResult = calledFromMainForm ? DialogResult.Cancel : DialogResult.Abort;
            CancelButton = buttonCancel;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 8, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Rows 0 to 5 size to their content; the seventh style, Percent 100, belongs to the
            // check-result row, which takes the remaining height.
            for (int row = 0; row < 6; row++)
            {
                table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            AddRow(table, 0, "Database type:", comboBoxDatabaseType);
            AddRow(table, 1, "Server:", textEditServer);
            AddRow(table, 2, "Port:", textEditPort);
            AddRow(table, 3, "Database:", textEditDatabase);
            AddRow(table, 4, "User:", textEditUserId);
            AddRow(table, 5, "Password:", textEditPassword);
            AddRow(table, 6, "Check result:", memoEditCheckResult);
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // With RightToLeft flow the first control added sits rightmost, so the buttons read
            // Test, Create tables, Save, Cancel from left to right.
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonSave, buttonCreateTables, buttonTest });
            table.Controls.Add(buttons, 0, 7);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);

            // The items are the enum names as strings; Load selects by DatabaseType.ToString() and
            // SelectedDatabaseType parses the selected string back.
            comboBoxDatabaseType.Items.AddRange(Enum.GetNames(typeof(DatabaseType)).Cast<object>().ToArray());
            buttonTest.Click += ButtonTest_Click;
            buttonCreateTables.Click += ButtonCreateTables_Click;
            buttonSave.Click += ButtonSave_Click;
            Load += FormDbInfo_Load;
        }

        private static void AddRow(TableLayoutPanel table, int row, string caption, Control control)
        {
            table.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        private void FormDbInfo_Load(object sender, EventArgs e)
        {
            DTO.DbInfo dbInfo = BL.DbInfo.GetDbInfo();
            string connectionString = dbInfo.ConnectionString ?? "";
            comboBoxDatabaseType.SelectedItem = dbInfo.DatabaseType.ToString();
            // Each field takes the first matching key of either spelling, e.g. "Server|Data
            // Source" covers both the MySql and the MsSql strings; a missing key gives an empty
            // field.
            textEditServer.EditValue = Part(connectionString, "Server|Data Source");
            textEditPort.EditValue = Part(connectionString, "Port");
            textEditDatabase.EditValue = Part(connectionString, "Database|Initial Catalog");
            textEditUserId.EditValue = Part(connectionString, "Uid|User Id");
            textEditPassword.EditValue = Part(connectionString, "Pwd|Password");
            // Only CheckResult is shown here, without the version line that ShowCheckResult adds.
            memoEditCheckResult.EditValue = OfferConversion(dbInfo).CheckResult;
        }

        /// <summary>
        /// The value of the first of the given keys in a connection string, e.g. "Port" in
        /// "Server=127.0.0.1;Port=3306;" gives "3306".
        /// </summary>
        private static string Part(string connectionString, string keys)
        {
            // keys goes into the pattern unescaped, so "|" separates alternatives; the value runs
            // up to the next ";" and is not trimmed. With no match, Groups[1].Value is an empty
            // string.
            return new Regex("(?:^|;)\\s*(?:" + keys + ")\\s*=([^;]*)", RegexOptions.IgnoreCase).Match(connectionString).Groups[1].Value;
        }

        private DatabaseType SelectedDatabaseType
        {
            // With no item selected, the type falls back to MySql.
            get { return (DatabaseType)Enum.Parse(typeof(DatabaseType), comboBoxDatabaseType.SelectedItem as string ?? DatabaseType.MySql.ToString()); }
        }

        private string BuildConnectionString()
        {
            // Every field is trimmed except the password, whose spaces are kept.
            string server = (textEditServer.EditValue ?? "").ToString().Trim();
            string port = (textEditPort.EditValue ?? "").ToString().Trim();
            string database = (textEditDatabase.EditValue ?? "").ToString().Trim();
            string userId = (textEditUserId.EditValue ?? "").ToString().Trim();
            string password = (textEditPassword.EditValue ?? "").ToString();
            switch (SelectedDatabaseType)
            {
                case DatabaseType.MySql:
                    // E.g. server "db1", port "3306" and database "jobs" give
                    // "Server=db1;Port=3306;Database=jobs;Uid=..."; an empty port leaves the Port
                    // key out.
                    return "Server=" + server + ";" + (port == "" ? "" : "Port=" + port + ";") + "Database=" + database + ";Uid=" + userId + ";Pwd=" + password + ";Allow User Variables=true";
                case DatabaseType.MsSql:
                    // MsSql puts the port after a comma in Data Source, e.g. "db1,1433"; Load
                    // reads that whole value back into the server field with an empty port, which
                    // rebuilds the same string.
                    return "Data Source=" + server + (port == "" ? "" : "," + port) + ";Initial Catalog=" + database + ";User Id=" + userId + ";Password=" + password + ";";
                // The file-based types use only the database field, as the Data Source file; every
                // type not named above falls to the ACE provider in the default branch.
                case DatabaseType.Access:
                    return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + database + ";";
                default:
                    return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database + ";";
            }
        }

        private DTO.DbInfo NewDbInfo()
        {
            // ProviderName is "MySqlConnector" for MySql and empty for every other type.
            return new DTO.DbInfo(SelectedDatabaseType)
            {
                ConnectionString = BuildConnectionString(),
                ProviderName = SelectedDatabaseType == DatabaseType.MySql ? "MySqlConnector" : ""
            };
        }

        private void ShowCheckResult(DTO.DbInfo dbInfo)
        {
            // The version line is added only when a version was found.
            memoEditCheckResult.EditValue = dbInfo.CheckResult
                + (String.IsNullOrWhiteSpace(dbInfo.VersionFound) ? "" : Environment.NewLine + "Version found: " + dbInfo.VersionFound + ", required: " + dbInfo.VersionRequired);
        }

        /// <summary>
        /// Asks whether a convertible database should be converted and, if so, converts it; the
        /// answer is the checked or the converted database.
        /// </summary>
        private static DTO.DbInfo OfferConversion(DTO.DbInfo dbInfo)
        {
            if (dbInfo.DbCanBeConverted && XtraMessageBox.Show("The database has version " + dbInfo.VersionFound + ", the program requires " + dbInfo.VersionRequired + "."
                + Environment.NewLine + "Convert the database now?", Constants.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                BL.DbInfo.TryConvert(ref dbInfo);
            return dbInfo;
        }

        private void ButtonTest_Click(object sender, EventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                // Test checks the typed values without saving them.
                ShowCheckResult(OfferConversion(BL.DbInfo.GetDbInfo(SelectedDatabaseType, BuildConnectionString())));
            }
        }

        /// <summary>
        /// The tables are created through the saved connection, so the connection is saved first.
        /// </summary>
        private void ButtonCreateTables_Click(object sender, EventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    // The object returned by SaveDbInfo, not the one built from the fields, is
                    // used for creating the tables.
                    DTO.DbInfo dbInfo = BL.DbInfo.SaveDbInfo(NewDbInfo());
                    BL.DbInfo.CreateDbTables(dbInfo);
                    BL.MainConfiguration.ClearCachedValues();
                    BL.MainConfiguration.ValidateStoredValues();
                    // The connection is checked again from the fields, so the memo shows the state
                    // after the tables were created.
                    ShowCheckResult(BL.DbInfo.GetDbInfo(SelectedDatabaseType, BuildConnectionString()));
                }
                catch (Exception ex)
                {
                    // Failures stay inside the dialog and are shown in the memo instead of a
                    // message box.
                    memoEditCheckResult.EditValue = "Unable to create the tables" + Environment.NewLine + BL.Common.ExceptionToString(ex);
                }
            }
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    BL.DbInfo.SaveDbInfo(NewDbInfo());
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show("Unable to save the database settings:" + Environment.NewLine + ex.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A failed save keeps the dialog open; DialogResult OK is set only after a
                    // successful save.
                    return;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
