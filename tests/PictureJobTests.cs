using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using BL.Enums;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>HtmlToPicture (Chromium and the built-in renderer) and ExcelToPicture jobs (issue 7).</summary>
    public class PictureJobTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "picturetests-" + Guid.NewGuid().ToString("N"));

        public PictureJobTests()
        {
            TestDb.Fresh();
            Directory.CreateDirectory(Path.Combine(_dir, "in"));
            var cache = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory);
            cache.Value = Path.Combine(_dir, "cache");
            BL.MainConfiguration.UpdateValue(cache);
            Directory.CreateDirectory(cache.Value);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private DTO.Transformation NewTf(out DTO.Job job, TransformationDefName kind, string fileName, string sourcePath)
        {
            job = new DTO.Job { JobName = "Job", DefaultDestinationDirectory = "", Enabled = true };
            var tf = BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName(kind.ToString()), job.DataChangedDetector, true);
            tf.DestinationDirectory = Path.Combine(_dir, "out");
            tf.FileName = fileName;
            tf.Sources[0].SourcePath = sourcePath;
            return tf;
        }

        private static void Run(DTO.Job job, DTO.Transformation tf)
        {
            BL.Job.Save(job, true, true);
            var processor = new BL.TransformationProcessor(job, tf);
            processor.OnResultready += new BL.LogWriter(LogMode.Database).WriteMessage;
            processor.StartExecute(CancellationToken.None);
        }

        private static void SetChromium(string path)
        {
            var setting = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.ChromiumLocation);
            setting.Value = path;
            BL.MainConfiguration.UpdateValue(setting);
        }

        /// <summary>A page larger than the browser, so the picture has the browser's size.</summary>
        private const string Page = "<html><body style='margin:0'><div style='width:2000px;height:2000px;background:#3060c0'>Page</div></body></html>";

        private static DTO.Transformation WithBrowserSize(DTO.Transformation tf, int width, int height)
        {
            var filter = tf.Filters.First(f => f.FilterDefNameAsEnum == FilterDefName.Browsersize);
            filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue = width.ToString();
            filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue = height.ToString();
            return tf;
        }

        [Fact]
        public void HtmlToPicture_WithChromium_TakesThePictureAtTheBrowserSize()
        {
            SetChromium("/usr/bin/chromium");
            using (JobTests.Serve(Page, 0, out string url))
            {
                var tf = WithBrowserSize(NewTf(out var job, TransformationDefName.HtmlToPicture, "page.png", url), 320, 200);

                Run(job, tf);

                Assert.True(tf.StatusAsEnum == TfStatus.Ready, tf.StatusInfo);
                using (var image = Image.FromFile(Path.Combine(_dir, "out", "page.png")))
                    Assert.Equal(new Size(320, 200), image.Size);
            }
        }

        [Fact]
        public void HtmlToPicture_WithTheBuiltInRenderer_ReachesItsEnd()
        {
            SetChromium("");
            using (JobTests.Serve(Page, 0, out string url))
            {
                var tf = WithBrowserSize(NewTf(out var job, TransformationDefName.HtmlToPicture, "page.png", url), 320, 200);
                tf.Sources[0].TimeoutSec = 3;
                // The job may take the source timeout plus the wait; the renderer gives up on a page
                // that does not load after the source timeout.
                BL.Transformation.AddFilter(tf, BL.FilterDef.GetByFilterDefName(FilterDefName.Wait.ToString()), tf.DataChangedDetector)
                    .GetPropertyByEnum(PropertyDefName.WaitTimeSec).PropertyValue = "5";

                Run(job, tf);

                // Mono's WebBrowser renders no page: the job ends with the renderer's message.
                if (File.Exists(Path.Combine(_dir, "out", "page.png")))
                    Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
                else
                    Assert.Contains("Unable to create image of webpage: " + url, JobTests.ResultLog(tf));
                Assert.Contains("Ended", JobTests.ResultLog(tf));
            }
        }

        [Fact]
        public void ExcelToPicture_TakesThePictureOfTheRange()
        {
            string workbook = Path.Combine(_dir, "in", "book.xlsx");
            WriteWorkbook(workbook);
            var tf = NewTf(out var job, TransformationDefName.ExcelToPicture, "book.png", workbook);
            var view = tf.Filters.First(f => f.FilterDefNameAsEnum == FilterDefName.ExcelView);
            view.GetPropertyByEnum(PropertyDefName.ExcelWorksheet).PropertyValue = "Data";
            view.GetPropertyByEnum(PropertyDefName.ExcelRange).PropertyValue = "A1:B2";

            Run(job, tf);

            Assert.True(tf.StatusAsEnum == TfStatus.Ready, tf.StatusInfo + JobTests.ResultLog(tf));
            using (var image = Image.FromFile(Path.Combine(_dir, "out", "book.png")))
                Assert.True(image.Width > 100 && image.Height > 20, image.Size.ToString());
        }

        [Fact]
        public void ExcelToPicture_WithAMissingWorkbook_EndsInAnErrorNamingIt()
        {
            string workbook = Path.Combine(_dir, "in", "missing.xlsx");
            var tf = NewTf(out var job, TransformationDefName.ExcelToPicture, "book.png", workbook);

            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
            Assert.Contains(workbook, tf.StatusInfo);
        }

        /// <summary>A one-sheet workbook (sheet "Data": Name/Count, Apples/3).</summary>
        private static void WriteWorkbook(string path)
        {
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                void Add(string name, string xml)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write(xml);
                }
                const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                Add("[Content_Types].xml", "<Types xmlns='http://schemas.openxmlformats.org/package/2006/content-types'><Default Extension='rels' ContentType='application/vnd.openxmlformats-package.relationships+xml'/><Default Extension='xml' ContentType='application/xml'/><Override PartName='/xl/workbook.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml'/><Override PartName='/xl/worksheets/sheet1.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml'/></Types>");
                Add("_rels/.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='" + rel + "/officeDocument' Target='xl/workbook.xml'/></Relationships>");
                Add("xl/workbook.xml", "<workbook xmlns='" + main + "' xmlns:r='" + rel + "'><sheets><sheet name='Data' sheetId='1' r:id='rId1'/></sheets></workbook>");
                Add("xl/_rels/workbook.xml.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='" + rel + "/worksheet' Target='worksheets/sheet1.xml'/></Relationships>");
                Add("xl/worksheets/sheet1.xml", "<worksheet xmlns='" + main + "'><sheetData><row r='1'><c r='A1' t='inlineStr'><is><t>Name</t></is></c><c r='B1' t='inlineStr'><is><t>Count</t></is></c></row><row r='2'><c r='A2' t='inlineStr'><is><t>Apples</t></is></c><c r='B2'><v>3</v></c></row></sheetData></worksheet>");
            }
        }
    }
}
