/*
 * Command-line entry point that renders an HTML source into an image file on disk. Main reads two
 * required positional arguments (HTML data, output path), then an optional thread flag and timeout
 * pair, then optional switches that are recognised only in the fixed order -b, -t, -a, -p. Each
 * switch fills local variables that go straight to the NpHtml2Image constructor, and also records
 * the same values on a Source and a Transformation. Exceptions inside Main are traced and give
 * exit code 1, while the two static handlers only trace what escapes elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SyriVik.HtmlToImage;
using DTO;
using DTO.Enums;

namespace HtmlToImageApplication
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // The handlers are wired up before any argument is read. CatchException routes
                // Windows Forms UI-thread exceptions to ThreadException rather than the default
                // handling.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(HandleThreadException);
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleUnhandledException);

                // With fewer than two arguments Main returns without output and leaves the exit
                // code at 0.
                if (args.Length < 2)
                    return;

                Source source = new Source();
                source.TimeoutSec = 30;
                Transformation trans = new Transformation();
                trans.Id = 0;

                int index = 0;
                int width = 1024;
                int height = 768;
                int wait_delay = 0;
                bool auth_enabled = false;
                bool proxy_enabled = false;
                bool proxy_auth_enabled = false;
                string uid = null;
                string pwd = null;
                string proxyaddress = null;
                string proxyuid = null;
                string proxypwd = null;
                int? proxyport = null;
                bool runinthread = false;
                int timeoutsec = 30;

                string htmldata = args[index];
                index++;
                string outfile = args[index];
                index++;

                if (args.Length > index)
                {
                    // Any value except "no" (any letter case) turns threading on. A third argument
                    // without a fourth makes the timeout read below throw, which the catch turns
                    // into exit code 1.
                    runinthread = args[index].ToLower() == "no" ? false : true;
                    index++;

                    // A timeout that fails to parse sets timeoutsec to 0 rather than keeping the
                    // default of 30.
                    int.TryParse(args[index], out timeoutsec);
                    index++;
                }

                source.TimeoutSec = timeoutsec;

                // set browserwidth -b 200 200
                if (args.Length > index && args[index] == "-b")
                {
                    // -b is matched only directly after the positional arguments. A width or
                    // height that fails to parse becomes 0.
                    index++;
                    int.TryParse(args[index], out width);
                    index++;
                    int.TryParse(args[index], out height);
                    index++;

                    // Filters are numbered 10, 20, and so on from the current count. For example,
                    // -b then -t gives Browsersize 10 and Wait 20, while -t alone gives Wait 10.
                    Filter filter = new Filter { Id = 0, TransformationId = trans.Id, FilterDefName = FilterDefName.Browsersize.ToString(), Properties = new List<Property>(), SequenceNumber = (trans.Filters.Count * 10) + 10 };
                    trans.Filters.Add(filter);
                    Property property = new Property();
                    property.PropertyValue = width.ToString();
                    property.PropertyDefName = PropertyDefName.Width.ToString();
                    filter.Properties.Add(property);
                    property = new Property();
                    property.PropertyValue = height.ToString();
                    property.PropertyDefName = PropertyDefName.Height.ToString();
                    filter.Properties.Add(property);
                }

                // wait -t 100
                if (args.Length > index && args[index] == "-t")
                {
                    index++;
                    int.TryParse(args[index], out wait_delay);
                    index++;

                    // The delay is stored under the WaitTimeSec property, so it is passed on as
                    // seconds.
                    Filter filter = new Filter { Id = 1, TransformationId = trans.Id, FilterDefName = FilterDefName.Wait.ToString(), Properties = new List<Property>(), SequenceNumber = (trans.Filters.Count * 10) + 10 };
                    trans.Filters.Add(filter);
                    Property property = new Property();
                    property.PropertyValue = wait_delay.ToString();
                    property.PropertyDefName = PropertyDefName.WaitTimeSec.ToString();
                    filter.Properties.Add(property);
                }

                // authentication -a userid password
                if (args.Length > index)
                {
                    if (args[index] == "-a")
                    {
                        index++;
                        // A missing user id or password stays null. The index still advances, so
                        // later bounds checks simply fail.
                        if (args.Length > index)
                            uid = args[index];
                        index++;
                        if (args.Length > index)
                            pwd = args[index];
                        index++;

                        auth_enabled = true;

                        source.AuthenticationEnabled = true;
                        source.UserId = uid;
                        source.PassWord = pwd;
                    }

                    // -p is accepted with or without a preceding -a, but it must come after it.
                    if (args.Length > index && args[index] == "-p")
                    {
                        index++;
                        if (args.Length > index)
                            proxyaddress = args[index];
                        index++;
                        int prt = 0;
                        // The port is read without a bounds check, so a missing port throws and
                        // ends in exit code 1. An unparsable port becomes 0, not null.
                        int.TryParse(args[index], out prt);
                        proxyport = prt;
                        index++;

                        proxy_enabled = true;

                        source.ProxyEnabled = true;
                        source.ProxyAddress = proxyaddress;
                        source.ProxyPort = proxyport;

                        // Any argument after the port is taken as the proxy user. This turns proxy
                        // authentication on even when no password follows.
                        if (args.Length > index)
                        {
                            proxy_auth_enabled = true;
                            proxyuid = args[index];
                            index++;
                            if (args.Length > index)
                                proxypwd = args[index];

                            source.ProxyAuthenticationEnabled = true;
                            source.ProxyUserName = proxyuid;
                            source.ProxyPassword = proxypwd;
                        }
                    }
                }

                // The converter receives the parsed locals directly, so the defaults above apply
                // for any switch that was not given.
                NpHtml2Image converter = new NpHtml2Image(htmldata, outfile, width, height, wait_delay, runinthread, timeoutsec,
                    auth_enabled, uid, pwd, proxy_enabled, proxyaddress, proxyport, proxy_auth_enabled, proxyuid, proxypwd);
                    
                converter.SaveImageToDisk();
            }
            catch (Exception e)
            {
                // Failures are written to the trace log and reported through a non-zero exit code.
                System.Diagnostics.Trace.WriteLine("Program::Main: Exception " + e);
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// Only traces the event. The runtime may still end the process after this handler returns.
        /// </summary>
        private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Program::HandleUnhandledException: Exception " + e);
        }

        /// <summary>
        /// Only traces the event. Once CatchException is set, returning from here lets the UI
        /// thread keep running.
        /// </summary>
        private static void HandleThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Program::HandleThreadException: Exception " + e);
        }
    }
}
