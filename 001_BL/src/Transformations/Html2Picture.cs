/*
 * Turns a webpage into an image file in one of two ways, and both read the browser size and wait
 * time from the transformation's filters through ReadFetchFilters. Do_Html2Picture builds the
 * renderer on a dedicated STA thread and waits for it with a bounded Join. It hands back renderer
 * exceptions as message text. Do_Html2Picture_Chromium launches headless Chromium through
 * PuppeteerSharp and blocks on each async call, so its failures leave Start as exceptions. In
 * both, "" means success, and a cancel surfaces as OperationCanceledException rather than as a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using DTO.Enums;
using PuppeteerSharp;
using SyriVik.HtmlToImage;

namespace BL.Transformations
{
    /// <summary>
    /// Renders a webpage to a bitmap file with the built-in renderer (NpHtml2Image), on an STA
    /// thread of its own as the browser control needs.
    /// </summary>
    class Do_Html2Picture
    {
        private readonly DTO.Transformation _dtoTransformation;
        private readonly CancellationToken _token;

        public Do_Html2Picture(DTO.Transformation dtoTransformation, CancellationToken token)
        {
            _dtoTransformation = dtoTransformation;
            _token = token;
        }

        /// <summary>
        /// Returns "" when the picture was written to fileName, otherwise the reason it was not.
        /// </summary>
        internal string Start(string sourcePath, string fileName, DTO.Source accessSource)
        {
            // Each value stays null when its filter is absent, and is handed to the renderer
            // unchanged.
            int? width, height, waitTimeSec;
            ReadFetchFilters(_dtoTransformation, out width, out height, out waitTimeSec);

            // These three are shared with the worker thread through the lambda's closure; image
            // and threadException are read here only after Join has returned true.
            Image image = null;
            Exception threadException = null;
            NpHtml2Image converter = null;
            // Checking before the thread exists means a cancel that was already requested never
            // starts a renderer.
            _token.ThrowIfCancellationRequested();
            var workerThread = new Thread(() =>
            {
                try
                {
                    converter = new NpHtml2Image(sourcePath, fileName, width, height, waitTimeSec, false, accessSource.TimeoutSec,
                        accessSource.AuthenticationEnabled, accessSource.UserId, accessSource.PassWord,
                        accessSource.ProxyEnabled, accessSource.ProxyAddress, accessSource.ProxyPort, accessSource.ProxyAuthenticationEnabled, accessSource.ProxyUserName, accessSource.ProxyPassword);
                    image = converter.CreateImage();
                }
                catch (Exception ex)
                {
                    // Catching here keeps the exception from going unhandled on the worker thread,
                    // which would end the process; Start returns its message instead.
                    threadException = ex;
                }
            });
            // The apartment state has to be set before Start, because SetApartmentState throws
            // once the thread is running.
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.Start();
            // A cancel ends the wait filter of the renderer.
            using (_token.Register(() => { if (converter != null) converter.OnClosed(this, EventArgs.Empty); }))
            {
                // The limit is the page timeout plus the wait filter plus a 30-second margin; for
                // example, TimeoutSec 60 and a wait of 10 give 100 seconds before the timeout
                // message is returned.
                if (workerThread.Join(TimeSpan.FromSeconds(accessSource.TimeoutSec + waitTimeSec.GetValueOrDefault() + 30)) == false)
                {
                    return "Time out occurred getting image of webpage: " + sourcePath;
                }
            }
            // A cancel during rendering throws here even when an image was produced, so nothing is
            // saved.
            _token.ThrowIfCancellationRequested();
            if (threadException != null)
            {
                return threadException.Message;
            }
            if (image == null)
            {
                return "Unable to create image of webpage: " + sourcePath;
            }
            // The bitmap format is fixed, whatever extension fileName has.
            image.Save(fileName, ImageFormat.Bmp);
            return "";
        }

        /// <summary>
        /// Browser size (Browsersize: Width, Height) and wait time (Wait: WaitTimeSec) of the
        /// transformation's filters; null where the filter is missing.
        /// </summary>
        internal static void ReadFetchFilters(DTO.Transformation transformation, out int? width, out int? height, out int? waitTimeSec)
        {
            // If a filter kind appears more than once, the last one wins, and int.Parse throws on
            // a value that is not a whole number.
            width = null;
            height = null;
            waitTimeSec = null;
            foreach (var filter in transformation.Filters)
            {
                if (filter.FilterDefNameAsEnum == FilterDefName.Browsersize)
                {
                    width = int.Parse(filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue);
                    height = int.Parse(filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue);
                }
                else if (filter.FilterDefNameAsEnum == FilterDefName.Wait)
                {
                    waitTimeSec = int.Parse(filter.GetPropertyByEnum(PropertyDefName.WaitTimeSec).PropertyValue);
                }
            }
        }
    }

    /// <summary>
    /// Renders a webpage to a PNG file with the Chromium browser named by the setting
    /// ChromiumLocation, driven headless through PuppeteerSharp.
    /// </summary>
    class Do_Html2Picture_Chromium
    {
        private readonly DTO.Transformation _dtoTransformation;
        private readonly CancellationToken _token;

        public Do_Html2Picture_Chromium(DTO.Transformation dtoTransformation, CancellationToken token)
        {
            _dtoTransformation = dtoTransformation;
            _token = token;
        }

        internal string Start(string sourcePath, string fileName, DTO.Source accessSource)
        {
            int? width, height, waitTimeSec;
            Do_Html2Picture.ReadFetchFilters(_dtoTransformation, out width, out height, out waitTimeSec);

            // These are fixed Chromium switches, and the proxy switch is appended after them only
            // when the source uses a proxy.
            var args = new List<string> { "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run" };
            if (accessSource.ProxyEnabled)
            {
                // A missing port falls back to 80, so address "host" with no port gives
                // "--proxy-server=host:80".
                args.Add("--proxy-server=" + accessSource.ProxyAddress + ":" + accessSource.ProxyPort.GetValueOrDefault(80));
            }
            // Without UserDataDir each launch gets a fresh profile folder, removed again on close.
            var options = new LaunchOptions
            {
                Headless = true,
                ExecutablePath = MainConfiguration.GetByKeyAsEnum(MainConfigKey.ChromiumLocation).Value,
                Args = args.ToArray(),
                Timeout = accessSource.TimeoutSec * 1000
            };

            // Checked before the browser process is launched, so a cancel that was already
            // requested costs no launch.
            _token.ThrowIfCancellationRequested();
            // Blocking with GetAwaiter().GetResult() keeps Start synchronous and rethrows the
            // original exception rather than an AggregateException. The using blocks dispose page
            // and browser even when a step throws.
            using (var browser = Puppeteer.LaunchAsync(options).GetAwaiter().GetResult())
            using (var page = browser.NewPageAsync().GetAwaiter().GetResult())
            {
                // Same Basic header as WebBrowserEx sends; the proxy login answers the proxy's challenge.
                if (accessSource.AuthenticationEnabled)
                {
                    // Encodes "user:password" as ASCII and then Base64.
                    string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(accessSource.UserId + ":" + accessSource.PassWord));
                    page.SetExtraHttpHeadersAsync(new Dictionary<string, string> { { "Authorization", "Basic " + credentials } }).GetAwaiter().GetResult();
                }
                if (accessSource.ProxyEnabled && accessSource.ProxyAuthenticationEnabled)
                {
                    page.AuthenticateAsync(new Credentials { Username = accessSource.ProxyUserName, Password = accessSource.ProxyPassword }).GetAwaiter().GetResult();
                }
                // Same defaults and minimum as the built-in renderer.
                page.SetViewportAsync(new ViewPortOptions { Width = Math.Max(116, width ?? 1024), Height = Math.Max(30, height ?? 768) }).GetAwaiter().GetResult();
                // The timeout is converted to milliseconds, so TimeoutSec 30 becomes 30000; a
                // navigation failure propagates out of Start instead of becoming a message.
                page.GoToAsync(sourcePath, accessSource.TimeoutSec * 1000).GetAwaiter().GetResult();
                if (waitTimeSec != null)
                {
                    // WaitOne returns early when the token is cancelled, so a cancel cuts the wait
                    // short and the next line then throws.
                    _token.WaitHandle.WaitOne(TimeSpan.FromSeconds(waitTimeSec.Value));
                }
                _token.ThrowIfCancellationRequested();
                page.ScreenshotAsync(fileName, new ScreenshotOptions { Type = ScreenshotType.Png }).GetAwaiter().GetResult();
            }
            // Reaching this line means the screenshot was written, since every failure above
            // leaves as an exception.
            return "";
        }
    }
}
