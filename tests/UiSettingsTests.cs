using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FormMain's settings, import/export, log and about commands (issue 14), through the forms
    /// and BL calls the ribbon handlers open, without their modal dialogs.
    /// </summary>
    public class UiSettingsTests
    {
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
    }
}
