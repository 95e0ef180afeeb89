/*
 * Drives the settings grid, job import and export, log viewers, about box, account settings and
 * the main window's service commands against a freshly reset database, calling form handlers by
 * name instead of clicking. Message boxes raised inside a handler are answered by ClickAndConfirm,
 * whose timer runs inside the dialog's own message loop. SaveNfsJob is shared setup: it turns a
 * small XML job list into one saved job that several tests read, export or log against.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DTO.Enums;
using Xunit;
using static Tests.TestHelpers;

namespace Tests
{
    /// <summary>
    /// FormMain's settings, import/export, log and about commands, through the forms
    /// and BL calls the ribbon handlers open, without their modal dialogs.
    /// </summary>
    public class UiSettingsTests
    {
        private static string StoredValue(MainConfigKey key)
        {
            // Clearing the cache first makes the read come from the database, so the assertion
            // sees what SaveChanges actually stored rather than a value cached earlier.
            BL.MainConfiguration.ClearCachedValues();
            return BL.MainConfiguration.GetByKeyAsEnum(key).Value;
        }

        private static DataGridViewRow SettingRow(Form form, MainConfigKey key)
        {
            // Matches the row whose first cell holds the key's enum name; Single fails the test if
            // the grid lists that key zero or several times.
            return Field<DataGridView>(form, "dgvSettings").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == key.ToString());
        }

        private static DTO.Job SaveNfsJob()
        {
            var file = Path.GetTempFileName();
            // One RssFeedJob and one NewsfeedServerJob entry, so the imported job ends with two
            // transformations; the destination path and interval here are the values the import
            // test traces.
            File.WriteAllText(file, "<NewsfeedServer><RssFeedJob><Name>News</Name><Source>/tmp/in.xml</Source>" +
                                    "<Destination>/tmp/out/news.xml</Destination><PollingInterval>00:05:00</PollingInterval></RssFeedJob>" +
                                    "<NewsfeedServerJob><Name>Tv</Name><Type>ChannelJob</Type></NewsfeedServerJob></NewsfeedServer>");
            var job = BL.ImportExport.CreateJobFromNfsJobList(BL.ImportExport.CreateNfsJoblistFromXmlDocument(BL.ImportExport.LoadXmlDocument(file)));
            BL.Job.Save(job, true, true);
            return job;
        }

        [Fact]
        public void AppSettings_ValidValueIsStored_BadValueIsRefusedWithItsMessage()
        {
            TestDb.Fresh();
            using (var form = new UI.FormConfiguration())
            {
                // Zero is refused: SaveChanges returns the validation message instead of an empty
                // string, and the stored value must stay whatever it was before.
                SettingRow(form, MainConfigKey.JobChangePollingInterval).Cells[1].Value = "0";
                Assert.Contains("Job change polling interval is invalid", (string)Call(form, "SaveChanges"));
                Assert.NotEqual("0", StoredValue(MainConfigKey.JobChangePollingInterval));

                SettingRow(form, MainConfigKey.JobChangePollingInterval).Cells[1].Value = "7";
                Assert.Equal("", (string)Call(form, "SaveChanges"));
                Assert.Equal("7", StoredValue(MainConfigKey.JobChangePollingInterval));
            }
        }

        [Fact]
        public void AppSettings_OkWhileARefusedValueIsEdited_KeepsTheDialogOpen()
        {
            TestDb.Fresh();
            using (var form = new UI.FormConfiguration())
            {
                form.Show();
                var grid = Field<DataGridView>(form, "dgvSettings");
                // Putting the cell into edit mode leaves "0" in the editing control uncommitted,
                // which is the state the OK handler has to deal with.
                grid.CurrentCell = SettingRow(form, MainConfigKey.JobChangePollingInterval).Cells[1];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "0";
                ClickAndConfirm(form, "ButtonOK_Click");
                // The refused value keeps the dialog alive: the form is not disposed, and the edit
                // still shows "0" after the message box is confirmed.
                Assert.False(form.IsDisposed);
                Assert.Equal("0", grid.EditingControl.Text);
            }
        }

        [Fact]
        public void ImportFromNewsfeedServer20_MakesOneDisabledJobWithATransformationPerJob()
        {
            TestDb.Fresh();
            var job = SaveNfsJob();

            var read = BL.Job.GetById(job.Id, 3);
            Assert.False(read.Enabled);
            // Order follows the XML: the RssFeedJob maps to XmlToXml and the ChannelJob entry maps
            // to ChnToChannel.
            Assert.Equal(new[] { "XmlToXml", "ChnToChannel" }, read.Transformations.Select(t => t.TransformationDefName));
            var news = read.Transformations[0];
            Assert.Equal("News", news.TransformationName);
            // Only the file-name part of /tmp/out/news.xml lands in FileName, and 00:05:00 comes
            // back as the time of day of the stored polling value.
            Assert.Equal("news.xml", news.FileName);
            Assert.Equal(new TimeSpan(0, 5, 0), news.PollingInterval.Value.TimeOfDay);
            Assert.Equal("/tmp/in.xml", news.Sources.Single().SourcePath);
        }

        [Fact]
        public void ExportWholeConfiguration_ImportsIntoAnotherDatabase()
        {
            TestDb.Fresh();
            SaveNfsJob();
            var file = Path.GetTempFileName();
            BL.ImportExport.ExportConfiguration(file, true, true, true, true, (info, progress, addTo) => { });

            // Resetting between export and import makes the second database start with no jobs, so
            // the single job found afterwards can only come from the file.
            TestDb.Fresh();
            Assert.Empty(BL.Job.GetAll(0));
            BL.ImportExport.ImportConfiguration(file, true, true, true, true, (info, progress, addTo) => { });

            var job = Assert.Single(BL.Job.GetAll(3));
            Assert.Equal("Newsfeed Server jobs", job.JobName);
            Assert.Equal(2, job.Transformations.Count);
        }

        /// <summary>Clicks the button of the viewer and answers its question with OK.</summary>
        private static void ClickAndConfirm(Form form, string handler)
        {
            // Polls every 200 ms. A WinForms timer fires inside the message loop a modal dialog
            // runs, so the tick arrives while the handler below is still blocked in that dialog.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Any modal form other than the one under test is taken as the question; until one
                // shows, the tick returns and polling goes on.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                if (box == null) return;
                timer.Stop();
                // Setting DialogResult on a modal form closes it, which hands control back to the
                // handler as if OK had been pressed.
                box.DialogResult = DialogResult.OK;
            };
            timer.Start();
            Call(form, handler, null, EventArgs.Empty);
            timer.Dispose();
        }

        [Fact]
        public void LogViewers_ShowTheLogAndClearIt()
        {
            TestDb.Fresh();
            var job = SaveNfsJob();
            BL.ResultLog.Insert(new DTO.ResultLog { TransformationId = job.Transformations[0].Id, DateTime = DateTime.Now, Info = "done", Severity = 1 });
            BL.EventLog.Insert(new DTO.EventLog { DateTime = DateTime.Now, Info = "started", Data = "", Severity = 1 });
            using (var resultLog = new UI.FormResultLogViewer())
            using (var eventLog = new UI.FormEventLogViewer())
            {
                var resultGrid = Field<DataGridView>(resultLog, "dgvResultLog");
                var eventGrid = Field<DataGridView>(eventLog, "dgvEventLog");
                // Each viewer fills its grid during construction without being shown, so one row
                // per inserted entry is there at once.
                Assert.Equal("done", Assert.Single(resultGrid.Rows.Cast<DataGridViewRow>()).Cells["Info"].Value);
                Assert.Equal("started", Assert.Single(eventGrid.Rows.Cast<DataGridViewRow>()).Cells["Info"].Value);

                ClickAndConfirm(resultLog, "ButtonClearList_Click");
                ClickAndConfirm(eventLog, "ButtonClearList_Click");
                Assert.Equal(0, resultGrid.Rows.Count + eventGrid.Rows.Count);
                Assert.Empty(BL.ResultLog.GetAllWithParents());
                Assert.Empty(BL.EventLog.GetAll());
            }
        }

        [Fact]
        public void About_ShowsTheVersion()
        {
            using (var form = new UI.FormAbout())
            {
                Assert.Equal("Version 4.7.0.0", Field<Label>(form, "labelVersion").Text);
            }
        }

        [Fact]
        public void TwitterSettings_AddedAccountIsStoredAndListed()
        {
            TestDb.Fresh();
            using (var form = new UI.FormTwitterSettings("local-consumer-key", "local-consumer-secret"))
            {
                Field<DevExpress.XtraEditors.TextEdit>(form, "textEditAccountName").Text = "local";
                Field<DevExpress.XtraEditors.TextEdit>(form, "textEditAccessToken").Text = "1001-local-access-token";
                Field<DevExpress.XtraEditors.TextEdit>(form, "textEditAccessTokenSecret").Text = "local-access-token-secret";
                Call(form, "ButtonAdd_Click", null, EventArgs.Empty);

                Assert.Equal("1001-local-access-token", Assert.Single(BL.TwitterAccount.GetAllOrderByAccountName()).AccessToken);
                Assert.Equal(1, Field<ListBox>(form, "listBoxTwitterAccounts").Items.Count);
            }
        }

        [Fact]
        public void ServiceStart_WithoutServiceManager_StatusBarSaysNotAvailable()
        {
            TestDb.Fresh();
            using (var form = new UI.FormMain())
            {
                // Reflection wraps whatever ServiceStart throws in a TargetInvocationException.
                // The caption is checked after that throw, so the handler must have set it even
                // though the start failed.
                Assert.Throws<TargetInvocationException>(() => Call(form, "ServiceStart"));
                Assert.StartsWith("Service status: not available (", Field<DevExpress.XtraBars.BarStaticItem>(form, "iStatusService").Caption);
            }
        }

        [Fact]
        public void EmulatedServiceStart_EndsAtTheLicenceCheck()
        {
            TestDb.Fresh();
            using (var form = new UI.FormMain())
            {
                var ex = Assert.Throws<TargetInvocationException>(() => Call(form, "ServiceEmulatedStart"));
                // Lowercasing and matching "licen" accepts both the licence and license spellings
                // in the inner message.
                Assert.Contains("licen", ex.InnerException.Message.ToLowerInvariant());
                Assert.Equal("Emulated service status: not running", Field<DevExpress.XtraBars.BarStaticItem>(form, "iStatusEmulatedService").Caption);
            }
        }
    }
}
