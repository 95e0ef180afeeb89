/*
 * Tests jobs that turn a web page or a workbook range into a picture and check the picture's size
 * or the step's status and messages. Each test starts with a rebuilt job database and its own
 * temporary folder holding "in" and "cache", and the cache folder is stored as the CacheDirectory
 * setting. A test builds one transformation with NewTf, fills its filters with Set, saves the job
 * and runs it with Run. It then reads the output file, tf.StatusInfo or ResultLog.
 */
using System;
using System.Drawing;
using System.IO;
using BL.Enums;
using DTO.Enums;
using Xunit;
using static Tests.TestHelpers;

namespace Tests
{
    /// <summary>HtmlToPicture (Chromium and the built-in renderer) and ExcelToPicture jobs.</summary>
    public class PictureJobTests : IDisposable
    {
        /// <summary>
        /// A Guid in the name keeps the files of this test apart from those of any other run, and
        /// xUnit makes a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "picturetests-" + Guid.NewGuid().ToString("N"));

        public PictureJobTests()
        {
            // This must come before SetSetting: Fresh drops and rebuilds the database and clears
            // the cached settings, so a setting stored earlier would be lost.
            TestDb.Fresh();
            Directory.CreateDirectory(Path.Combine(_dir, "in"));
            // CreateDirectory returns the folder's DirectoryInfo, so the setting gets the absolute
            // path in one step.
            SetSetting(MainConfigKey.CacheDirectory, Directory.CreateDirectory(Path.Combine(_dir, "cache")).FullName);
        }

        public void Dispose()
        {
            // The delete is recursive, so the "out" folder a test writes goes too.
            Directory.Delete(_dir, true);
        }

        /// <summary>A page larger than the browser, so the picture has the browser's size.</summary>
        private const string Page = "<html><body style='margin:0'><div style='width:2000px;height:2000px;background:#3060c0'>Page</div></body></html>";

        [Fact]
        public void HtmlToPicture_WithChromium_TakesThePictureAtTheBrowserSize()
        {
            // The next test stores an empty ChromiumLocation instead, so the two tests differ only
            // in this setting.
            SetSetting(MainConfigKey.ChromiumLocation, "/usr/bin/chromium");
            // Disposing the listener at the end of the block stops Serve's loop: GetContext then
            // throws, and the loop returns.
            using (Serve(Page, 0, out string url))
            {
                var tf = NewTf(out var job, TransformationDefName.HtmlToPicture, Path.Combine(_dir, "out"), "page.png", url);
                // The page's div is 2000x2000, larger than this 320x200 browser, so a 320x200
                // picture shows that the browser's size decides it.
                Set(tf, FilterDefName.Browsersize, (PropertyDefName.Width, "320"), (PropertyDefName.Height, "200"));

                BL.Job.Save(job, true, true);
                Run(job, tf);

                // StatusInfo is the assert's message, so a failure shows why the step did not end
                // Ready.
                Assert.True(tf.StatusAsEnum == TfStatus.Ready, tf.StatusInfo);
                // The using block disposes the image and releases the file, so Dispose can delete
                // the folder afterwards.
                using (var image = Image.FromFile(Path.Combine(_dir, "out", "page.png")))
                    Assert.Equal(new Size(320, 200), image.Size);
            }
        }

        [Fact]
        public void HtmlToPicture_WithTheBuiltInRenderer_ReachesItsEnd()
        {
            SetSetting(MainConfigKey.ChromiumLocation, "");
            using (Serve(Page, 0, out string url))
            {
                var tf = NewTf(out var job, TransformationDefName.HtmlToPicture, Path.Combine(_dir, "out"), "page.png", url);
                Set(tf, FilterDefName.Browsersize, (PropertyDefName.Width, "320"), (PropertyDefName.Height, "200"));
                // The three-second source timeout limits how long the renderer waits for a page
                // that never loads.
                tf.Sources[0].TimeoutSec = 3;
                // The job may take the source timeout plus the wait; the renderer gives up on a page
                // that does not load after the source timeout.
                Set(tf, FilterDefName.Wait, (PropertyDefName.WaitTimeSec, "5"));

                BL.Job.Save(job, true, true);
                Run(job, tf);

                // Mono's WebBrowser renders no page: the job ends with the renderer's message.
                Assert.False(File.Exists(Path.Combine(_dir, "out", "page.png")));
                // ResultLog joins every Info entry of the transformation with '|', so Contains
                // finds the message among all the entries.
                Assert.Contains("Unable to create image of webpage: " + url, ResultLog(tf));
                Assert.Contains("Ended with issues: " + tf.TransformationName, ResultLog(tf));
            }
        }

        [Fact]
        public void ExcelToPicture_TakesThePictureOfTheRange()
        {
            string workbook = Path.Combine(_dir, "in", "book.xlsx");
            // WriteWorkbook gives a sheet "Data" whose cells A1:B2 are all filled, which matches
            // the range set below.
            WriteWorkbook(workbook);
            var tf = NewTf(out var job, TransformationDefName.ExcelToPicture, Path.Combine(_dir, "out"), "book.png", workbook);
            Set(tf, FilterDefName.ExcelView, (PropertyDefName.ExcelWorksheet, "Data"), (PropertyDefName.ExcelRange, "A1:B2"));

            BL.Job.Save(job, true, true);
            Run(job, tf);

            // The result log is added to the message so a failure also shows what the step logged.
            Assert.True(tf.StatusAsEnum == TfStatus.Ready, tf.StatusInfo + ResultLog(tf));
            using (var image = Image.FromFile(Path.Combine(_dir, "out", "book.png")))
                Assert.True(image.Width > 100 && image.Height > 20, image.Size.ToString());
        }

        [Fact]
        public void ExcelToPicture_WithABlankCropValue_IsInvalid()
        {
            // The workbook is never written: validation rejects the crop before any file is read.
            var tf = NewTf(out var job, TransformationDefName.ExcelToPicture, Path.Combine(_dir, "out"), "book.png", Path.Combine(_dir, "in", "book.xlsx"));
            // A blank Width is enough to make the crop invalid, even though the other three values
            // are integers.
            Set(tf, FilterDefName.Crop, (PropertyDefName.CropX, "0"), (PropertyDefName.CropY, "0"), (PropertyDefName.Width, ""), (PropertyDefName.Height, "10"));

            // Validate returns its messages without running the job, and it also sets the step's
            // status, which the next line checks.
            Assert.Contains("Crop x, y, width and height must be integers", BL.Transformation.Validate(tf));
            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
        }

        [Fact]
        public void ExcelToPicture_WithAMissingWorkbook_EndsInAnErrorNamingIt()
        {
            string workbook = Path.Combine(_dir, "in", "missing.xlsx");
            var tf = NewTf(out var job, TransformationDefName.ExcelToPicture, Path.Combine(_dir, "out"), "book.png", workbook);
            BL.Job.Save(job, true, true);

            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
            // The status text carries the full path of the missing workbook.
            Assert.Contains(workbook, tf.StatusInfo);
        }
    }
}
