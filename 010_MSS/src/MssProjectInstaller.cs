/*
 * Configures the media server's Windows service during setup, since RunInstaller(true) lets
 * installer tools pick up the class. Install maps the SERVICESTARTUPTYPE parameter onto
 * MssServiceInstaller.StartType before the base install registers the service, then adds a
 * description, a Parameters subkey and an event source. Uninstall stops the service and removes
 * the event source and Parameters subkey, then always runs the base uninstall. Commit places a
 * default connection-string file and grants folder rights. Failures in Install and Commit are
 * reported and rethrown; failures in Uninstall are only logged.
 */
using BL;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;

namespace MSS
{
    [RunInstaller(true)]
    public partial class MssProjectInstaller : Installer
    {
        public MssProjectInstaller()
        {
            InitializeComponent();
        }

        #region installer methods

        /// <summary>
        /// Writes to a hardcoded service key name rather than MssServiceInstaller.ServiceName; if
        /// that key is missing, nothing changes.
        /// </summary>
        private void MssServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            //Make the Cylerio Media Server-service desktop interactive, if possible
            RegistryKey subkey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\Cylerio Media Server", true);
            if (subkey != null)
            {
                // 0x110 combines the standard service-type flags 0x10 (own process) and 0x100
                // (interactive process).
                subkey.SetValue("Type", (int)0x110, RegistryValueKind.DWord); //Own process-service that can interract with the desktop
            }
        }

        public override void Install(IDictionary stateServer)
        {
            try
            {
                // Matching is exact and case-sensitive, so "Automatic" or a missing parameter
                // (null) reaches the final else and aborts the install.
                string startupType = Context.Parameters["SERVICESTARTUPTYPE"];

                if (startupType == "automatic")
                {
                    MssServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
                }
                else if (startupType == "manual")
                {
                    MssServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Manual;
                }
                else if (startupType == "disabled")
                {
                    MssServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Disabled;
                }
                else
                {
                    throw new ApplicationException("Unknown startup-type: " + startupType);
                }

                // StartType has to be set before this call, because the base install runs the
                // child installers that register the service with that start mode.
                base.Install(stateServer);

                // The keys are opened one level at a time so the error names the exact missing
                // level; only the service key is opened writable, as it is the only one written.
                RegistryKey system = Registry.LocalMachine.OpenSubKey("System");
                if (system == null)
                {
                    throw new ApplicationException("Couldn't find registry subkey 'System'");
                }
                RegistryKey curControlSet = system.OpenSubKey("CurrentControlSet");
                if (curControlSet == null)
                {
                    throw new ApplicationException("Couldn't find registry subkey 'System/CurrentControlSet'");
                }
                RegistryKey services = curControlSet.OpenSubKey("Services");
                if (services == null)
                {
                    throw new ApplicationException("Couldn't find registry subkey 'System/CurrentControlSet/Services'");
                }
                RegistryKey installedService = services.OpenSubKey(MssServiceInstaller.ServiceName, true);
                if (installedService == null)
                {
                    throw new ApplicationException("Couldn't find registry subkey 'System/CurrentControlSet/Services/" + MssServiceInstaller.ServiceName + "'");
                }

                installedService.SetValue("Description", "Easily integrate data and media into Cylerio");

                // CreateSubKey opens the key when it already exists, so repeating the install does
                // not fail here.
                installedService.CreateSubKey("Parameters");

                // If the source is already registered, it is left as it is.
                if (!System.Diagnostics.EventLog.SourceExists(MediaServerConstants.Constants.EventlogSource))
                {
                    System.Diagnostics.EventLog.CreateEventSource(MediaServerConstants.Constants.EventlogSource, "Application");
                }

                //Cleanup old regkeys
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Cylerio\Media Server 3.1");
                }
                catch (ArgumentException) { } //Key may not be there - swallow
            }
            catch (Exception e)
            {
                // Every failure is written to the file log with the message and the full exception
                // text, then rethrown so the install fails.
                LogWriter logWriter = new LogWriter(BL.Enums.LogMode.FileLog);
                logWriter.WriteMessage(0, e.Message, BL.Common.ExceptionToString(e), BL.Enums.SeverityFlag.Error);
                throw;
            }
        }

        public override void Uninstall(System.Collections.IDictionary stateServer)
        {
            try
            {
                ServiceController sc = new ServiceController(this.MssServiceInstaller.ServiceName);
                // Stop is only requested when the service is not already stopped or stopping, but
                // the wait runs in every case; if the service has not stopped within 20 seconds,
                // the resulting exception is caught below.
                if (sc.Status != ServiceControllerStatus.Stopped && sc.Status != ServiceControllerStatus.StopPending)
                {
                    sc.Stop();
                }
                sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(20000));

                System.Diagnostics.EventLog.DeleteEventSource(MssServiceInstaller.ServiceName);

                // These opens have no null checks, so a missing level throws and is handled like
                // any other uninstall error.
                RegistryKey system = Registry.LocalMachine.OpenSubKey("System");
                RegistryKey curControlSet = system.OpenSubKey("CurrentControlSet");
                RegistryKey services = curControlSet.OpenSubKey("Services");
                RegistryKey installedService = services.OpenSubKey(MssServiceInstaller.ServiceName, true);
                installedService.DeleteSubKeyTree("Parameters");
            }
            catch (Exception e)
            {
                LogWriter logWriter = new LogWriter(BL.Enums.LogMode.FileLog);
                // The error is logged but not rethrown, so a failed stop or cleanup does not block
                // removal; the finally block always runs base.Uninstall.
                logWriter.WriteMessage(0, "Exception encountered while uninstalling service:\n" + e.ToString(), e.ToString(), BL.Enums.SeverityFlag.Error);
            }
            finally
            {
                base.Uninstall(stateServer);
            }
        }

        public override void Commit(IDictionary savedState)
        {
            //First copy connectionStrings.config
            base.Commit(savedState);

            try
            {
                // A trailing backslash is trimmed from the install directory before the file names
                // are combined with it.
                string targetPath = Context.Parameters["targetdir"].TrimEnd('\\');
                string sourcePath = Path.Combine(targetPath, "$$$connectionStrings.config");
                string destinationPath = Path.Combine(targetPath, "connectionStrings.config");
                // The default file is copied only when no connectionStrings.config exists yet, so
                // an edited copy from an earlier install is kept.
                if (!File.Exists(destinationPath))
                {
                    File.Copy(sourcePath, destinationPath, true);
                }
            }
            catch (Exception e)
            {
                // Each failure in Commit is shown to the user and rethrown; steps that already
                // succeeded are not undone.
                MessageBox.Show("An error occurred while copying connectionStrings.config: " + e.Message,
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }

            try
            {
                // The users of the configuration program write the shared folders (cache, export, filters,
                // publication); they may not change permissions or take ownership.
                BL.Common.SetAccessToFolder(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null),
                        Context.Parameters["CommonAppDataFolder"] + @"\cylerio",
                        System.Security.AccessControl.FileSystemRights.Modify);
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred while setting security to the Data-folder: " + e.Message, 
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }

            try
            {
                // The LocalSystem account gets full control of its own profile's Desktop folder
                // under the system folder.
                BL.Common.SetAccessToFolder(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null),
                        Context.Parameters["SystemFolder"] + @"\config\systemprofile\Desktop",
                        System.Security.AccessControl.FileSystemRights.FullControl);
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred while setting security to the Desktop-folder: " + e.Message,
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }
        }

        #endregion methods
    }
}
