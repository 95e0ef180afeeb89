/*
 * Runs HtmlToImageApplication.exe under mono as a child process and reads its traced output, and
 * calls ImageUtils.RotateImage in process. Mono's WebBrowser renders nothing, so the process tests
 * check only argument handling and the load-failure path.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

namespace Tests
{
    public class HtmlToImageTests
    {
        private static Process Run(params string[] args)
        {
            // The exe path is quoted but the arguments are joined by spaces as they are, so no
            // argument may contain a space.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HtmlToImageApplication.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // The program only traces; this sends its trace to standard output.
            info.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
            var process = Process.Start(info);
            // A run over 60 seconds fails the test instead of hanging it.
            Assert.True(process.WaitForExit(60000));
            return process;
        }

        [Fact]
        public void TooFewArgumentsEndsWithoutWork()
        {
            // A single argument is too few: the program exits with 0 and traces nothing.
            var process = Run("http://127.0.0.1:1/");
            Assert.Equal(0, process.ExitCode);
            Assert.Equal("", process.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void UrlAndOutfileReportsThatThePageDidNotLoad()
        {
            // Serve answers with the page without delay and gives its URL; the listener is stopped
            // in finally.
            var listener = TestHelpers.Serve("<html><body><h1>Hello</h1></body></html>", 0, out string url);
            var outfile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            try
            {
                var process = Run(url, outfile, "no", "5");
                Assert.Equal(1, process.ExitCode);
                // Mono's WebBrowser renders no page: the program says so and writes no picture.
                Assert.Contains("Unable to load webpage", process.StandardOutput.ReadToEnd());
                Assert.False(File.Exists(outfile));
            }
            finally
            {
                listener.Stop();
                File.Delete(outfile);
            }
        }

        [Fact]
        public void RotateResizesCanvasOnlyWhenAsked()
        {
            var image = new Bitmap(100, 50);
            // Rotating 100x50 by 90 degrees: "Crop image" keeps the 100x50 canvas, "Resize canvas"
            // swaps it to 50x100.
            var cropped = JalteDor.ImageUtils.RotateImage(image, 90, "Crop image", Color.Black);
            var resized = JalteDor.ImageUtils.RotateImage(image, 90, "Resize canvas", Color.Black);
            Assert.Equal(new Size(100, 50), cropped.Size);
            Assert.Equal(new Size(50, 100), resized.Size);
        }
    }
}
