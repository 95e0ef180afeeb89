/*
 * Runs the configuration program's start-up steps in-process by invoking private static methods of
 * UI.Program through reflection, while a timer answers whichever dialog each step opens. The tests
 * cover refusing the licence dialog, a second running copy, setting up an empty database,
 * converting an older one, and the main window's job tree, diagram and detail fields. The database
 * tests reset or empty the test database first; the one that rewrites the connection-strings file
 * restores it in a finally block.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start of the configuration program: what Main does around the licence check,
    /// the job-database dialog and the main window. Modal dialogs are answered by a timer that runs
    /// inside their message loop.
    /// </summary>
    public class UiTests
    {
        private static readonly Type Program = typeof(UI.FormMain).Assembly.GetType("UI.Program");

        private static bool RunProgramStep(string step, Action<Form> answer)
        {
            // The timer ticks every 300 ms on this thread's message loop, which the modal dialogs
            // opened by the step keep running; using disposes it when the step returns.
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last visible open form is taken as the dialog currently waiting for an
                    // answer; when none is visible, the tick does nothing.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (form != null) answer(form);
                };
                timer.Start();
                return (bool)Program.GetMethod(step, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            }
        }

        [Fact]
        public void Licence_DialogIsShownAndThenRefused()
        {
            bool licenceDialogShown = false;
            bool started = RunProgramStep("LicenseSettingsAreCorrect", form =>
            {
                // Every shown form is closed. The flag records whether any of them was the licence
                // form, and closing that form without accepting makes the step return false.
                licenceDialogShown |= form is Cylerio.CommonLibrary.Licensing.FormLicense;
                form.Close();
            });
            Assert.True(licenceDialogShown);
            Assert.False(started);
        }

        [Fact]
        public void SecondCopy_SaysAnotherIsRunningAndEnds()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UI.exe");
            // A separate process running UI.exe under mono plays the first copy. The probe file is
            // opened with shared read-write access so this process can test its lock.
            using (var first = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) }))
            using (var probe = new FileStream(Path.Combine(Path.GetTempPath(), "Np$Msct3.1"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    // The first copy holds the instance lock once it shows its licence dialog.
                    for (var until = DateTime.Now.AddSeconds(30); DateTime.Now < until; System.Threading.Thread.Sleep(200))
                        try { probe.Lock(0, 1); probe.Unlock(0, 1); } catch (IOException) { break; }
                    // The wait above ends as soon as locking byte 0 of the probe raises an
                    // IOException, or after 30 seconds at most.
                    var shown = new System.Collections.Generic.List<Form>();
                    using (var timer = new Timer { Interval = 300 })
                    {
                        // Every visible form is recorded and closed on each tick, so no message
                        // the second copy shows can keep Main waiting.
                        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList().ForEach(f => { shown.Add(f); f.Close(); });
                        timer.Start();
                        Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
                    }
                    Assert.NotEmpty(shown);
                    // At least one form must appear and none may be the licence form, so the
                    // second copy has to end before reaching the licence check.
                    Assert.DoesNotContain(shown, f => f is Cylerio.CommonLibrary.Licensing.FormLicense);
                }
                finally { first.Kill(); }
            }
        }

        [Fact]
        public void DbCheck_OnEmptyConfiguration_DialogCreatesTablesAndStartUpGoesOn()
        {
            var connection = new MySqlConnector.MySqlConnectionStringBuilder(TestDb.ConnectionString);
            TestDb.Empty();
            // The connection-strings file sits beside the test host's configuration file; its text
            // is kept so that finally can write it back.
            string configFile = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), "connectionStrings.config");
            string config = File.ReadAllText(configFile);
            File.WriteAllText(configFile, "<connectionStrings />");
            // RefreshSection drops the cached section, so the next read of connection strings sees
            // the emptied file instead of what was loaded at start.
            ConfigurationManager.RefreshSection("connectionStrings");
            try
            {
                int dialogs = 0;
                bool started = RunProgramStep("DbConnectionSettingsAreCorrect", form =>
                {
                    if (!(form is UI.FormDbInfo)) { form.Close(); return; }
                    // A second FormDbInfo means the first did not satisfy the check. Aborting it
                    // ends the step instead of looping on dialogs, and the count then fails the
                    // assertion.
                    if (++dialogs > 1) { form.DialogResult = DialogResult.Abort; return; }
                    Control Find(string name) => form.Controls.Find(name, true).Single();
                    ((ComboBox)Find("comboBoxDatabaseType")).SelectedItem = "MySql";
                    Find("textEditServer").Text = connection.Server;
                    Find("textEditPort").Text = connection.Port.ToString();
                    Find("textEditDatabase").Text = connection.Database;
                    Find("textEditUserId").Text = connection.UserID;
                    Find("textEditPassword").Text = connection.Password;
                    ((Button)Find("buttonCreateTables")).PerformClick();
                    ((Button)Find("buttonSave")).PerformClick();
                });
                Assert.True(started);
                Assert.Equal(1, dialogs);
                Assert.True(BL.DbInfo.GetDbInfo().DbValid);
                // GROUP_CONCAT joins every stored configuration value into one string, so a single
                // search shows that no value still holds the [COMMONAPPDATA] token after table
                // creation.
                Assert.DoesNotContain("[COMMONAPPDATA]", (string)TestDb.Execute("SELECT GROUP_CONCAT(`Value`) FROM MainConfiguration"));
            }
            finally
            {
                File.WriteAllText(configFile, config);
                ConfigurationManager.RefreshSection("connectionStrings");
            }
        }

        [Fact]
        public void DbCheck_OnOlderDatabase_DialogConvertsItAndItsTraceFilterShows()
        {
            TestDb.Fresh();
            // The job is saved through DAL with a Trace filter and an empty property list; the
            // final assertion shows that conversion gives it the RecordIfnoValues property.
            var job = new DTO.Job { JobName = "Traced" };
            var tf = new DTO.Transformation { TransformationDefName = "FileCopy", TransformationName = "Copy" };
            tf.TransformationDef = DAL.TransformationDef.GetByTransformationDefName(tf.TransformationDefName);
            tf.Filters.Add(new DTO.Filter { FilterDefName = DTO.Enums.FilterDefName.Trace.ToString(), SequenceNumber = 1, Properties = new System.Collections.Generic.List<DTO.Property>() });
            job.Transformations.Add(tf);
            DAL.Job.Save(job, true);
            // The 0.11 shape: without what later steps add, with what they drop.
            TestDb.Execute("DROP TABLE `ExecutedItem`; CREATE TABLE `FacebookPermission` (`ID` INT); CREATE TABLE `FacebookAccount` (`ID` INT); CREATE TABLE `EmbeddedItem` (`ID` INT, `Item` TEXT); " +
                "ALTER TABLE `Source` ADD `FacebookAccountID` INT NULL, ADD `TimeoutError` INT NULL, DROP `EsiNaming`, DROP `Kind`; ALTER TABLE `Transformation` DROP `AuthenticationEnabled`, DROP `UserId`, DROP `Password`, DROP `CheckSourceTimestamp`; " +
                "DELETE FROM `MainConfiguration` WHERE `Key` IN ('ServiceConnectTimestamp', 'WidgetApiKey'); UPDATE `MainConfiguration` SET `Value` = @p0 WHERE `Key` = 'DatabaseVersion'", "0.11");

            int dialogs = 0;
            string checkResult = null;
            bool started = RunProgramStep("DbConnectionSettingsAreCorrect", form =>
            {
                if (!(form is UI.FormDbInfo))
                {
                    // Forms other than FormDbInfo are treated as questions: a Yes button is
                    // clicked when the form has one; otherwise the form is closed.
                    var yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Yes");
                    if (yes != null) yes.PerformClick(); else form.Close();
                    return;
                }
                if (++dialogs > 1) { form.DialogResult = DialogResult.Abort; return; }
                checkResult = form.Controls.Find("memoEditCheckResult", true).Single().Text;
                ((Button)form.Controls.Find("buttonSave", true).Single()).PerformClick();
            });
            Assert.True(started, checkResult);
            Assert.Equal("Ok", checkResult);
            // The database was marked 0.11 before the step ran, so finding 0.29 shows that the
            // dialog's save carried the conversion through.
            Assert.Equal("0.29", BL.DbInfo.GetDbInfo().VersionFound);
            using (var form = new UI.FormMain())
            {
                form.Show();
                // The diagram paints on a 100 ms timer, which has to run before the form goes.
                for (var until = DateTime.Now.AddSeconds(1); DateTime.Now < until;)
                    Application.DoEvents();
                var tree = form.Controls.Find("treeList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                var filterNode = tree.FindNode(n => n.Tag is DTO.Filter);
                Assert.Equal("Trace", filterNode[0]);
                Assert.Equal("Bool", ((DTO.Filter)filterNode.Tag).GetPropertyByEnum(DTO.Enums.PropertyDefName.RecordIfnoValues).PropertyDef.DataType);
            }
        }

        [Fact]
        public void FormMain_ShowsTheJobsAndTheSelectedJobsDiagramAndDetails()
        {
            TestDb.Fresh();
            foreach (var name in new[] { "Job A", "Job B" })
            {
                var job = new DTO.Job { JobName = name, DefaultDestinationDirectory = "/tmp" };
                BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName("FileCopy"), job.DataChangedDetector, true);
                BL.Job.Save(job, true, true);
            }
            using (var form = new UI.FormMain())
            {
                form.Show();
                Application.DoEvents();
                var tree = form.Controls.Find("treeList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                // Jobs hang under the tree's first root node and are expected as Job A then Job B.
                var jobNodes = tree.Nodes[0].Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().ToList();
                Assert.Equal(new[] { "Job A", "Job B" }, jobNodes.Select(n => ((DTO.Job)n.Tag).JobName));

                tree.FocusedNode = jobNodes[1];
                // Focusing a node does not change CurrentJob at once, so messages are pumped for
                // up to 3 seconds until the focused job becomes current.
                for (var until = DateTime.Now.AddSeconds(3); DateTime.Now < until && form.CurrentJob != jobNodes[1].Tag;)
                    Application.DoEvents();

                var jobB = (DTO.Job)jobNodes[1].Tag;
                Assert.Same(jobB, form.CurrentJob);
                var canvas = form.Controls.Find("xtraScrollableControlJobCanvas", true).Single();
                // The canvas shows each transformation as a PictureBox tagged with that
                // transformation object, so a reference comparison finds job B's only one.
                Assert.Contains(canvas.Controls.OfType<PictureBox>(), p => p.Tag == jobB.Transformations[0]);
                Assert.Equal("Job B", form.Controls.Find("textEditJobName", true).Single().Text);
            }
        }
    }
}
