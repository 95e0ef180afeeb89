using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FormMain's settings, import/export, log and about commands (issue 14), through the forms
    /// and BL calls the ribbon handlers open, without their modal dialogs.
    /// </summary>
    public class UiSettingsTests
    {
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static string StoredValue(MainConfigKey key)
        {
            BL.MainConfiguration.ClearCachedValues();
            return BL.MainConfiguration.GetByKeyAsEnum(key).Value;
        }

        private static DataGridViewRow SettingRow(Form form, MainConfigKey key)
        {
            return Field<DataGridView>(form, "dgvSettings").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == key.ToString());
        }

        private static DTO.Job SaveNfsJob()
        {
            var file = Path.GetTempFileName();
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
                SettingRow(form, MainConfigKey.JobChangePollingInterval).Cells[1].Value = "0";
                Assert.Contains("Job change polling interval is invalid", (string)Call(form, "SaveChanges"));
                Assert.NotEqual("0", StoredValue(MainConfigKey.JobChangePollingInterval));

                SettingRow(form, MainConfigKey.JobChangePollingInterval).Cells[1].Value = "7";
                Assert.Equal("", (string)Call(form, "SaveChanges"));
                Assert.Equal("7", StoredValue(MainConfigKey.JobChangePollingInterval));
            }
        }

        [Fact]
        public void ImportFromNewsfeedServer20_MakesOneDisabledJobWithATransformationPerJob()
        {
            TestDb.Fresh();
            var job = SaveNfsJob();

            var read = BL.Job.GetById(job.Id, 3);
            Assert.False(read.Enabled);
            Assert.Equal(new[] { "XmlToXml", "ChnToChannel" }, read.Transformations.Select(t => t.TransformationDefName));
            var news = read.Transformations[0];
            Assert.Equal("News", news.TransformationName);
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

            TestDb.Fresh();
            Assert.Empty(BL.Job.GetAll(0));
            BL.ImportExport.ImportConfiguration(file, true, true, true, true, (info, progress, addTo) => { });

            var job = Assert.Single(BL.Job.GetAll(3));
            Assert.Equal("Newsfeed Server jobs", job.JobName);
            Assert.Equal(2, job.Transformations.Count);
        }

        [Fact]
        public void ResultLogViewer_ShowsTheLogAndClearsIt()
        {
            TestDb.Fresh();
            var job = SaveNfsJob();
            BL.ResultLog.Insert(new DTO.ResultLog { TransformationId = job.Transformations[0].Id, DateTime = DateTime.Now, Info = "done", Severity = 1 });
            using (var form = new UI.FormResultLogViewer())
            {
                var grid = Field<DataGridView>(form, "dgvResultLog");
                Assert.Equal("done", Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells["Info"].Value);

                Call(form, "ClearList");
                Assert.Equal(0, grid.Rows.Count);
                Assert.Empty(BL.ResultLog.GetAllWithParents());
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
        public void EmulatedServiceStart_EndsAtTheLicenceCheck()
        {
            TestDb.Fresh();
            using (var form = new UI.FormMain())
            {
                var ex = Assert.Throws<TargetInvocationException>(() => Call(form, "ServiceEmulatedStart"));
                Assert.Contains("licen", ex.InnerException.Message.ToLowerInvariant());
                Assert.Equal("Emulated service status: not running", Field<DevExpress.XtraBars.BarStaticItem>(form, "iStatusEmulatedService").Caption);
            }
        }
    }
}
