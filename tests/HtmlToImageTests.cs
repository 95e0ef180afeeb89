using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    public class HtmlToImageTests
    {
        private static Process Run(params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HtmlToImageApplication.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // The program only traces; this sends its trace to standard output.
            info.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
            var process = Process.Start(info);
            Assert.True(process.WaitForExit(60000));
            return process;
        }

        [Fact]
        public void TooFewArgumentsEndsWithoutWork()
        {
            var process = Run("http://127.0.0.1:1/");
            Assert.Equal(0, process.ExitCode);
            Assert.Equal("", process.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void UrlAndOutfileRendersOrReportsFailedRender()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        var page = Encoding.UTF8.GetBytes("<html><body><h1>Hello</h1></body></html>");
                        context.Response.ContentType = "text/html";
                        context.Response.OutputStream.Write(page, 0, page.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            server.Start();
            var outfile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            try
            {
                var process = Run("http://127.0.0.1:" + port + "/", outfile, "no", "5");
                Assert.Equal(0, process.ExitCode);
                if (File.Exists(outfile))
                {
                    using (var image = Image.FromFile(outfile)) Assert.True(image.Width > 0);
                }
                else
                {
                    Assert.Contains("Unable to load webpage", process.StandardOutput.ReadToEnd());
                }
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
            var cropped = JalteDor.ImageUtils.RotateImage(image, 90, "Crop image", Color.Black);
            var resized = JalteDor.ImageUtils.RotateImage(image, 90, "Resize canvas", Color.Black);
            Assert.Equal(new Size(100, 50), cropped.Size);
            Assert.Equal(new Size(50, 100), resized.Size);
        }
    }
}
