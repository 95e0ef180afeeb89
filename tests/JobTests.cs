/*
 * Runs real transformations end to end on the test database and a temporary directory: file copy,
 * XML and JSON conversion, embedded downloads, joining files, scheduling with dependencies, and
 * the failure, timeout and cancel paths. The constructor and Dispose give each test its own
 * directory and a fresh database; TestHelpers builds jobs, sets filter properties, serves HTTP
 * content, runs a transformation and joins its result log. The tests assert on the files under
 * out, the transformation's status and the result log.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using BL.Enums;
using DTO.Enums;
using Xunit;
using static Tests.TestHelpers;

namespace Tests
{
    /// <summary>Running jobs: the file and text transformations, the scheduler and the result log.</summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own directory under
        /// the temp path, removed in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "jobtests-" + Guid.NewGuid().ToString("N"));

        public JobTests()
        {
            TestDb.Fresh();
            // Both flags are static, so a value left by another test would carry over; each test
            // sets them back.
            BL.Transformation.IgnoreCheckSourceTimestamp = false;
            BL.CommonIO.SaveToDb = true;
            Directory.CreateDirectory(Path.Combine(_dir, "in"));
            // The cache directory setting points inside the test directory, so anything cached
            // there is removed with it.
            SetSetting(MainConfigKey.CacheDirectory, Directory.CreateDirectory(Path.Combine(_dir, "cache")).FullName);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Returns the path of a file under in, writing the content first when one is given;
        /// without content the file is left as is, which lets tests name a file that never exists
        /// or rewrite one later.
        /// </summary>
        private string In(string name, string content = null)
        {
            string path = Path.Combine(_dir, "in", name);
            if (content != null) File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Nothing in this class creates the out directory; the files the tests read there come
        /// from the runs.
        /// </summary>
        private string Out(string name) => Path.Combine(_dir, "out", name);

        [Fact]
        public void FileCopy_CopiesEachMatchingFile_AndLogsTheRun()
        {
            In("a.txt", "A");
            In("b.txt", "B");
            var job = NewJob(Out(""));
            // The wildcard source matches a.txt and b.txt, and with *.txt as file name each copy
            // keeps its own name in out.
            var tf = AddTf(job, TransformationDefName.FileCopy, "*.txt", In("*.txt"));
            BL.Job.Save(job, true, true);

            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            Assert.Equal("A", File.ReadAllText(Out("a.txt")));
            Assert.Equal("B", File.ReadAllText(Out("b.txt")));
            // ResultLog joins the transformation's log entries with '|': one start and one end
            // entry for a successful run.
            Assert.Equal("Started: " + tf.TransformationName + "|Ended: " + tf.TransformationName, ResultLog(tf));
        }

        [Fact]
        public void XmlToXml_AppliesXsltThenFindAndReplace()
        {
            var job = NewJob(Out(""));
            var tf = AddTf(job, TransformationDefName.XmlToXml, "out.xml", In("in.xml", "<items><item>Hello</item><item>Bye</item></items>"));
            // The expected "Hello there" needs the XSLT first, making "Hello world", and
            // find-and-replace after it.
            Set(tf, FilterDefName.Xslt, (PropertyDefName.Xslt,
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><news><xsl:for-each select='items/item'><title><xsl:value-of select='.'/> world</title></xsl:for-each></news></xsl:template></xsl:stylesheet>"));
            Set(tf, FilterDefName.FindAndReplace, (PropertyDefName.FindString, "world"), (PropertyDefName.ReplaceString, "there"));
            BL.Job.Save(job, true, true);

            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            var doc = new XmlDocument();
            doc.Load(Out("out.xml"));
            Assert.Equal(new[] { "Hello there", "Bye there" }, doc.SelectNodes("/news/title").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void XmlToXml_UnchangedSourceIsNotWrittenAgain()
        {
            var job = NewJob(Out(""));
            var tf = AddTf(job, TransformationDefName.XmlToXml, "out.xml", In("in.xml", "<a>1</a>"));
            // With CheckSourceTimestamp on, the first run stores Source.LastFetched, which later
            // runs compare with the file's time.
            tf.CheckSourceTimestamp = true;
            BL.Job.Save(job, true, true);
            Run(job, tf);
            Assert.Equal("<a>1</a>", File.ReadAllText(Out("out.xml")));
            Assert.IsType<DateTime>(TestDb.Execute("SELECT LastFetched FROM Source WHERE Id = @p0", tf.Sources[0].Id));

            // Overwriting the output shows whether it is written again: the unchanged source is
            // skipped, so "kept" stays.
            File.WriteAllText(Out("out.xml"), "kept");
            Run(job, tf);
            Assert.Equal("kept", File.ReadAllText(Out("out.xml")));

            File.WriteAllText(In("in.xml"), "<a>2</a>");
            // The write time is pushed a minute ahead so it is surely later than LastFetched, even
            // if the rewrite lands within the clock resolution of the previous run.
            File.SetLastWriteTime(In("in.xml"), DateTime.Now.AddMinutes(1));
            Run(job, tf);
            Assert.Equal("<a>2</a>", File.ReadAllText(Out("out.xml")));
        }

        [Fact]
        public void JsonToXml_FromLocalHttpSource()
        {
            // Serve returns a disposable listener, so using stops it even when an assert fails.
            using (Serve("{\"news\":{\"title\":\"Hello\",\"id\":7}}", 0, out string url))
            {
                var job = NewJob(Out(""));
                var tf = AddTf(job, TransformationDefName.JsonToXml, "news.xml", url);
                BL.Job.Save(job, true, true);

                Run(job, tf);

                Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
                var doc = new XmlDocument();
                doc.Load(Out("news.xml"));
                // JsonToXml puts the converted JSON under a root element named Xml.
                Assert.Equal("Hello", doc.SelectSingleNode("/Xml/news/title").InnerText);
                Assert.Equal("7", doc.SelectSingleNode("/Xml/news/id").InnerText);
            }
        }

        [Fact]
        public void JsonToXml_SendsItsApiParameters()
        {
            // The served text holds {0} and {1}; the expected file shows them replaced by the
            // request's verb and body, so the assert proves the ApiParameters filter sent POST
            // with q=news.
            using (Serve("{\"verb\":\"{0}\",\"body\":\"{1}\"}", 0, out string url))
            {
                var job = NewJob(Out(""));
                var tf = AddTf(job, TransformationDefName.JsonToXml, "api.xml", url);
                Set(tf, FilterDefName.ApiParameters, (PropertyDefName.ApiVerb, "POST"), (PropertyDefName.ApiBody, "q=news"));
                BL.Job.Save(job, true, true);

                Run(job, tf);

                Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
                Assert.Equal("<Xml><verb>POST</verb><body>q=news</body></Xml>", File.ReadAllText(Out("api.xml")));
            }
        }

        [Fact]
        public void XmlToXml_EmbeddedSourceDownloadsEachItemAndRewritesTheContainer()
        {
            using (Serve("picture", 0, out string url))
            {
                var job = NewJob(Out(""));
                // The served content does not depend on the path, so the container points at
                // pic.txt on the same server; naming item<#> gives item1.txt, and
                // EsChangeSourceData writes that local path back into the container.
                var tf = AddTf(job, TransformationDefName.XmlToXml, "out.xml", In("in.xml", "<items><img>" + url.Replace("data.json", "pic.txt") + "</img></items>"));
                Set(tf, FilterDefName.EmbeddedSource, (PropertyDefName.EsSearchPattern, "/items/img"), (PropertyDefName.EsNaming, "item<#>"), (PropertyDefName.EsChangeSourceData, "True"));
                BL.Job.Save(job, true, true);

                Run(job, tf);

                Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
                Assert.Equal("picture", File.ReadAllText(Out("item1.txt")));
                var doc = new XmlDocument();
                doc.Load(Out("out.xml"));
                Assert.Equal(Out("item1.txt"), doc.SelectSingleNode("/items/img").InnerText);
            }
        }

        [Fact]
        public void MultipleXmlToSingleXml_JoinsTheFilesBetweenHeaderAndFooter()
        {
            var job = NewJob(Out(""));
            var tf = AddTf(job, TransformationDefName.MultipleXmlToSingleXml, "all.xml",
                In("a.xml", "<?xml version=\"1.0\"?><item>é</item>"), In("b.xml", "<item>b</item>"));
            // Both the header and a.xml carry an XML declaration; the result must still load, so
            // only the header's can remain, and é must read back unchanged under its ISO-8859-1
            // declaration.
            Set(tf, FilterDefName.SurroundWith, (PropertyDefName.Header, "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><all>"), (PropertyDefName.Footer, "</all>"));
            BL.Job.Save(job, true, true);

            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            var doc = new XmlDocument();
            doc.Load(Out("all.xml"));
            Assert.Equal(new[] { "é", "b" }, doc.SelectNodes("/all/item").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void Scheduler_RunsTheAutoLinkedDependantAfterItsTransformation()
        {
            var job = NewJob(Out(""));
            var first = AddTf(job, TransformationDefName.FileCopy, "mid.xml", In("in.xml", "<a>first</a>"));
            // The second step has no sources of its own; it reads what the first writes, through
            // the automatic link.
            var second = AddTf(job, TransformationDefName.XmlToXml, "out.xml");
            second.Sources.Clear();
            Set(second, FilterDefName.FindAndReplace, (PropertyDefName.FindString, "first"), (PropertyDefName.ReplaceString, "second"));
            BL.Job.Save(job, true, true);
            // Connect makes second wait for first and MakeLinkAuto feeds it first's output; the
            // second save stores the link.
            BL.Transformation.Connect(first, second);
            BL.Transformation.MakeLinkAuto(first, second);
            BL.Job.Save(job, true, true);

            // The asserts right after this call rely on it returning only once the dependant has
            // run.
            new BL.Scheduler(LogMode.Database).LaunchScheduler(CancellationToken.None, false);

            Assert.Equal("<a>second</a>", File.ReadAllText(Out("out.xml")));
            Assert.Contains("Ended: " + second.TransformationName, ResultLog(second));
        }

        [Fact]
        public void MissingSource_EndsWithError()
        {
            var job = NewJob(Out(""));
            // In("missing.txt") writes nothing, so the source does not exist; the run ends in
            // Error with the path in StatusInfo.
            var tf = AddTf(job, TransformationDefName.FileCopy, "out.txt", In("missing.txt"));
            BL.Job.Save(job, true, true);

            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
            Assert.Contains("missing.txt", tf.StatusInfo);
            Assert.Contains("Ended with issues: " + tf.TransformationName, ResultLog(tf));
        }

        [Fact]
        public void SlowSource_TimesOut()
        {
            using (Serve("{\"a\":1}", 3000, out string url))
            {
                var job = NewJob(Out(""));
                var tf = AddTf(job, TransformationDefName.JsonToXml, "a.xml", url);
                // The server waits 3000 ms before answering while the source allows 1 second, so
                // the run ends TimedOut.
                tf.Sources[0].TimeoutSec = 1;
                BL.Job.Save(job, true, true);

                Run(job, tf);

                Assert.Equal(TfStatus.TimedOut, tf.StatusAsEnum);
                Assert.Contains("Timed out or canceled after 1 seconds: " + tf.TransformationName, ResultLog(tf));
            }
        }

        [Fact]
        public void RestApiSource_FailedRequestIsTheStepsError()
        {
            using (Serve("", 0, out string url, 404))
            {
                var job = NewJob(Out(""));
                // The empty source path gives way to a RestApi source whose URL answers 404; the
                // HTTP error becomes the status info.
                var tf = AddTf(job, TransformationDefName.JsonToXml, "a.xml", "");
                tf.Sources[0].Kind = DTO.SourceKind.RestApi;
                tf.Sources[0].RestApiData.Url = url;
                BL.Job.Save(job, true, true);

                Run(job, tf);

                Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
                Assert.Contains("(404) Not Found", tf.StatusInfo);
                Assert.Contains("Ended with issues: " + tf.TransformationName, ResultLog(tf));
            }
        }

        [Fact]
        public void CancelDuringAFilter_EndsCanceled()
        {
            var job = NewJob(Out(""));
            var tf = AddTf(job, TransformationDefName.DummyOperations, "");
            Set(tf, FilterDefName.JustWait, (PropertyDefName.WaitTimeSec, "30"));
            BL.Job.Save(job, true, true);

            // The token cancels after 1000 ms while JustWait waits 30 seconds, so the run is
            // canceled inside the filter.
            using (var cts = new CancellationTokenSource(1000)) Run(job, tf, cts.Token);

            Assert.Equal(TfStatus.Canceled, tf.StatusAsEnum);
            Assert.Contains("Ended with issues: " + tf.TransformationName, ResultLog(tf));
        }

        [Fact]
        public void FailingTransformation_StopsItsDependants()
        {
            var job = NewJob(Out(""));
            // The ThrowException filter fails the first step; its result log then notes that the
            // dependant was not started, and the dependant logs nothing and writes no file.
            var failing = AddTf(job, TransformationDefName.DummyOperations, "");
            Set(failing, FilterDefName.ThrowException, (PropertyDefName.Message, "Broken on purpose"));
            var dependant = AddTf(job, TransformationDefName.FileCopy, "out.txt", In("in.txt", "x"));
            BL.Job.Save(job, true, true);
            BL.Transformation.Connect(failing, dependant);
            BL.Job.Save(job, true, true);

            new BL.Scheduler(LogMode.Database).LaunchScheduler(CancellationToken.None, false);

            Assert.Contains("Broken on purpose", ResultLog(failing));
            Assert.Contains("Not started after " + failing.TransformationName, ResultLog(failing));
            Assert.Equal("", ResultLog(dependant));
            Assert.False(File.Exists(Out("out.txt")));
        }
    }
}
