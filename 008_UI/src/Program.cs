/*
 * Main starts the desktop application and lets only one copy run. It holds a global named mutex
 * and, outside Windows, also a byte lock on a file in the temp folder. It then applies the
 * DevExpress skin, hooks the three global exception handlers, and runs FormMain only after the
 * license check and the database check both return true. Either check may call Common.Elevated or
 * show a setup dialog, and returns false to end startup. The CLR and task handlers end the process
 * with exit code 16, except for task failures tied to PuppeteerSharp, which are only logged. When
 * Main returns, a finally block releases the mutex and the file lock.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BL;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DTO;
using Cylerio.CommonLibrary.Extensions;
using Cylerio.CommonLibrary.Licensing;
using MediaServerConstants;
using Application = System.Windows.Forms.Application;
using Enums = BL.Enums;
using MainConfiguration = BL.MainConfiguration;


namespace UI
{
    static class Program
    {
        /// <summary>
        /// Handles exceptions raised on the UI thread: it shows the full exception text and writes
        /// it to the Windows event log with id 0, but it does not end the process, so the message
        /// loop keeps running.
        /// </summary>
        static void ApplicationThreadExceptionHandler(object sender, ThreadExceptionEventArgs e)
        {
            XtraMessageBox.Show(@"An unexpected exception occurred: " + Environment.NewLine + BL.Common.ExceptionToString(e.Exception),
               Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            new LogWriter(Enums.LogMode.WindowsEventLog).WriteMessage(0, @"Unexpected exception in " + Constants.ApplicationName,
               BL.Common.ExceptionToString(e.Exception), Enums.SeverityFlag.Error);
        }

        /// <summary>
        /// Returns true only when the license loads, validates for this application name and has
        /// the MachineIdValid, Valid and NotExpired flags; the flags are checked in that order and
        /// the first missing one picks the message shown.
        /// </summary>
        static bool LicenseSettingsAreCorrect(string[] args)
        {
            License license = new License();
            try
            {
                // Short-circuit order matters: TryLoad runs only without the "SetLicense"
                // argument, and validation runs only when loading succeeded; any of the three
                // cases opens the license dialog.
                if ((args.Length > 0 && args[0] == @"SetLicense") || !license.TryLoad() || !license.ValidateLicenseKey(Constants.ApplicationName).HasFlag(LicenseStatus.Ok))
                {
                    // Startup ends when the license file is not writable and Common.Elevated
                    // returns false; the string passed to it is the same one the condition above
                    // tests in args[0].
                    if (!Common.HasWritePermissions(license.LicenseFile) && !Common.Elevated("SetLicense")) return false;

                    using (var formLicense = new FormLicense(Constants.ApplicationName))
                    {
                        formLicense.ShowInTaskbar = true;
                        formLicense.ShowDialog();
                    }
                    // The license is loaded and validated again after the dialog closes, so the
                    // Status checks below see what the dialog saved; an exception here is caught
                    // below and ends startup.
                    license.Load();
                    license.ValidateLicenseKey(Constants.ApplicationName);
                }
            }
            catch (Exception e)
            {
                XtraMessageBox.Show(@"Error retrieving license info:" + "\n\n" + e.Message + Environment.NewLine + Environment.NewLine + @"The application will end now.",
                   Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!license.Status.HasFlag(LicenseStatus.MachineIdValid))
            {
                XtraMessageBox.Show(@"Wrong license!" + Environment.NewLine + Environment.NewLine + @"The application will end now.",
                   Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!license.Status.HasFlag(LicenseStatus.Valid))
            {
                XtraMessageBox.Show(@"Invalid license!" + Environment.NewLine + Environment.NewLine + @"The application will end now.",
                   Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!license.Status.HasFlag(LicenseStatus.NotExpired))
            {
                XtraMessageBox.Show(@"The license for this program has expired." + Environment.NewLine + Environment.NewLine + @"The application will end now.",
                   Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns false only when elevation is refused or the database dialog returns Abort;
        /// otherwise it keeps showing the dialog until DbInfo reports a valid database.
        /// </summary>
        static bool DbConnectionSettingsAreCorrect(string[] args)
        {
            var info = BL.DbInfo.GetDbInfo();
            var valid = MainConfiguration.ValidateStoredValues();
            // The stored settings count as correct only when the database is valid and
            // IsNullOrBlanc holds for the result of ValidateStoredValues; otherwise that result is
            // shown as text in the warning below.
            var configSettingsCorrect = info.DbValid && valid.IsNullOrBlanc();
            // With the "SetDbSettingsUser" argument the dialog opens even when everything is
            // valid, and the two warning boxes are skipped.
            var calledFromDbShellScript = args.Length > 0 && args[0] == "SetDbSettingsUser";
            if (calledFromDbShellScript || !info.DbValid || !configSettingsCorrect)
            {
                // Write access is checked once, on connectionStrings.config in the executable's
                // folder, and is not checked again inside the loop.
                var hasWritePermissions = Common.HasWritePermissions(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "connectionStrings.config"));
                if (!calledFromDbShellScript)
                {
                    if (!info.DbValid)
                    {
                        XtraMessageBox.Show(@"Job configuration database not found or invalid!" + "\n\n" + @"Use the next screen to set the database connection.",
                            Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (!configSettingsCorrect)
                    {
                        XtraMessageBox.Show(@"Application settings are invalid:" + "\n" + valid + "\n" + @"Verify your database connection and then" + "\n" + @"check the application settings.",
                            Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                // Each pass tries elevation again if the file was not writable, then shows the
                // dialog; only the database is checked again afterwards, not the stored settings.
                while (true)
                {
                    if (!hasWritePermissions && !Common.Elevated("SetDbSettingsUser")) return false;

                    using (var formDbInfo = new FormDbInfo(false))
                    {
                        formDbInfo.ShowInTaskbar = true;
                        // Abort is the only dialog result that ends startup; any other result goes
                        // on to the database check.
                        if (formDbInfo.ShowDialog() == DialogResult.Abort) return false;
                        info = BL.DbInfo.GetDbInfo();
                        if (!info.DbValid)
                        {
                            XtraMessageBox.Show(@"The database is invalid." + "\n\n" + info.CheckResult, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            #region  Ensure only this single instance runs in the current session
            
            var mutexId = @"Np$Msct3.1";
            // The escaped braces give "Global\{Np$Msct3.1}"; the Global\ prefix makes the name
            // visible across all Windows sessions on the machine.
            var mutexName = $@"Global\{{{mutexId}}}";
            using (var mutex = new Mutex(false, mutexName))
            {
                // FullControl for the World SID lets a copy running under another account open
                // this same mutex.
                var allowEveryoneRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                var securitySettings = new MutexSecurity();
                securitySettings.AddAccessRule(allowEveryoneRule);
                // Mono has no access control on mutexes; there the default access stays.
                try { mutex.SetAccessControl(securitySettings); } catch (PlatformNotSupportedException) { }
                // Mono's named mutexes are seen by one process only, so outside Windows a lock on a
                // file named after the mutex tells a second copy that one is running.
                FileStream instanceLock = null;

                var singleInstance = false;
                try
                {
                    // Waiting up to 5 seconds gives a copy that is still exiting time to release
                    // it; an AbandonedMutexException still hands ownership to this thread, so it
                    // counts as success.
                    try { singleInstance = mutex.WaitOne(5000, false); }
                    catch (AbandonedMutexException) { singleInstance = true; }
                    if (singleInstance && Environment.OSVersion.Platform != PlatformID.Win32NT)
                    {
                        // FileShare.ReadWrite lets every copy open the file; only the one-byte
                        // Lock below decides which copy runs.
                        instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), mutexId), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                        // Retries every 100 ms while the 5 seconds last; after that the second
                        // catch releases the mutex and clears singleInstance, so the finally block
                        // does not release it again.
                        for (var waitUntil = DateTime.Now.AddSeconds(5); ; Thread.Sleep(100))
                        {
                            try { instanceLock.Lock(0, 1); break; }
                            catch (IOException) when (DateTime.Now < waitUntil) { }
                            catch (IOException) { mutex.ReleaseMutex(); singleInstance = false; break; }
                        }
                    }

                    // Also reached on Windows when WaitOne times out.
                    if (!singleInstance)
                    {
                        XtraMessageBox.Show(@"Another instance of this application is already running.", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
            #endregion

                    // Visual styles and the skin are set before the license and database dialogs,
                    // so those forms use them too.
                    BonusSkins.Register();
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    UserLookAndFeel.Default.SkinName = @"Money Twins";

                    // The handlers are hooked before the checks, so failures inside the license
                    // and database dialogs are reported as well.
                    TaskScheduler.UnobservedTaskException += TaskExceptionHandler;
                    AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
                    Application.ThreadException += ApplicationThreadExceptionHandler;

                    // The database is not touched when the license check fails.
                    if (!LicenseSettingsAreCorrect(args)) return;

                    if (!DbConnectionSettingsAreCorrect(args)) return;

                    /* The main work is done in the MainForm */
                    BL.EventLog.Insert(new DTO.EventLog { DateTime = DateTime.Now, Info = @"MSCT Started", Severity = 0 });
                    // Blocks until the main form closes; the finally block then frees the instance
                    // locks.
                    Application.Run(new FormMain());
                }
                finally
                {
                    // Releases only when this thread owns the mutex, because ReleaseMutex throws
                    // ApplicationException for an unowned mutex.
                    if (singleInstance) mutex.ReleaseMutex();
                    instanceLock?.Dispose();
                }
            }
        }

        /// <summary>
        /// ExceptionObject need not be an Exception, so a placeholder is used; only the message is
        /// shown, while the full ToString goes to the event log before the process exits with code
        /// 16.
        /// </summary>
        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception ?? new ApplicationException("Unspecified error");
            XtraMessageBox.Show(@"An unexpected CLR-exception occurred: " + Environment.NewLine + ex.Message + Environment.NewLine + @"View the Windows eventlog for details.",
                Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            new LogWriter(Enums.LogMode.WindowsEventLog).WriteMessage(0, @"Unexpected CLR-exception in " + Constants.ApplicationName,
               ex.ToString(), Enums.SeverityFlag.Error);

            Environment.Exit(16);
        }

        static void TaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marks the exception observed first, so a runtime policy that escalates unobserved
            // task exceptions does not take effect.
            e.SetObserved();

            var sbMessage = new System.Text.StringBuilder();
            sbMessage.AppendLine(@"The following unhandled task exceptions occurred:");
            sbMessage.AppendLine();

            // Two builders: the dialog gets only the messages, and the logs get the full ToString
            // text.
            var sbError = new System.Text.StringBuilder();
            sbError.AppendLine(@"The following unhandled task exceptions occurred:");
            sbError.AppendLine();

            // One flag covers the whole aggregate: if any inner exception is a PuppeteerException
            // or has the Source "puppeteersharp" (any case), none of them ends the process; for
            // [PuppeteerException, IOException] shouldExit becomes false and the text is only
            // logged.
            var shouldExit = true;

            e.Exception.Flatten().Handle(ex =>
            {
                sbMessage.AppendLine(ex.Message);
                sbError.AppendLine(ex.ToString());
                if (ex is PuppeteerSharp.PuppeteerException)
                {
                    shouldExit = false;
                }
                else if (ex != null && ex.Source != null
                    && ex.Source.ToLower() == @"puppeteersharp")
                {
                    shouldExit = false;
                }
                // Returning true marks each inner exception handled, so Handle does not throw a
                // new AggregateException.
                return true;
            });
            if (shouldExit)
            {
                XtraMessageBox.Show(sbMessage.ToString(),
                                    Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                new LogWriter(Enums.LogMode.WindowsEventLog).WriteMessage(0, @"Unhandled task exception in " + Constants.ApplicationName,
                   sbError.ToString(), Enums.SeverityFlag.Error);

                Environment.Exit(16);
            }

            // Reached only when the process was not exited above.
            Cylerio.CommonLibrary.Logging.Logger.LogError(sbError.ToString());
        }
    }
}
