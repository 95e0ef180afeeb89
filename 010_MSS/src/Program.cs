/*
 * Runs the media server as a Windows service after hooking two process-wide handlers for uncaught
 * exceptions. CLR exceptions go to the Windows event log and end the process with code 16.
 * Unobserved task exceptions are flattened and checked one by one, and the process exits only when
 * none came from PuppeteerSharp.
 */
using BL;
using BL.Enums;
using MediaServerConstants;
using Cylerio.CommonLibrary.Logging;
using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace MSS
{
    static class Program
    {
        /// <summary>
        /// Startpunkt för applikationen
        /// </summary>
        static void Main()
        {
            // Hooked before ServiceBase.Run, which blocks while the service runs, so exceptions
            // during startup are caught too.
            TaskScheduler.UnobservedTaskException += TaskExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            ServiceBase.Run(new MediaServerService());
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Prefers the exception object's text, then the event args' text, then fixed text.
            string exceptionObject = e == null ? "Unspecified error" : e.ExceptionObject == null ? e.ToString() : e.ExceptionObject.ToString();
            new LogWriter(LogMode.WindowsEventLog).WriteMessage(0, "Unexpected CLR-exception in " + Constants.ServiceName, exceptionObject, SeverityFlag.Error);
            Environment.Exit(16);
        }
        private static void TaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();
            System.Text.StringBuilder sbError = new System.Text.StringBuilder();
            sbError.AppendLine("The following unhandled task exceptions occurred:");
            sbError.AppendLine();

            // Any single PuppeteerSharp exception clears this, so a mixed batch is written to
            // Logger instead of exiting.
            bool shouldExit = true;
            e.Exception.Flatten().Handle(ex =>
            {
                sbError.AppendLine(ex.ToString());
                //Check if it's a PuppeteerException and if so don't shut down
                if (ex is PuppeteerSharp.PuppeteerException)
                {
                    shouldExit = false;
                }
                else if (ex?.Source?.ToLower() == "puppeteersharp")
                {
                    shouldExit = false;
                }
                else
                {
                    new LogWriter(LogMode.WindowsEventLog).WriteMessage(0, "Unhandled task exception in " + Constants.ServiceName, BL.Common.ExceptionToString(e.Exception), SeverityFlag.Error);
                }
                // Returning true marks every inner exception handled, so Handle rethrows nothing.
                return true;
            });
            if (shouldExit)
            {
                Environment.Exit(16);
            }
            else
            {
                Logger.LogError(sbError.ToString());
            }
        }
    }
}
