using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using BL;
using Cylerio.CommonLibrary.Licensing;
using MediaServerConstants;
using License = Cylerio.CommonLibrary.Licensing.License;

namespace UI
{
    /// <summary>
    /// The settings commands (application, database, licence) and the control of the installed and
    /// the emulated service with their status in the status bar.
    /// </summary>
    public partial class FormMain
    {
        #region Settings

        private void SetAppSettings()
        {
            using (var formConfiguration = new FormConfiguration())
            {
                formConfiguration.ShowInTaskbar = false;
                formConfiguration.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the database dialog as Program does at start-up; after a change of database the
        /// cached settings and the jobs are read again from the (new) database.
        /// </summary>
        private void SetDbSettings()
        {
            var hasWritePermissions = Common.HasWritePermissions(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "connectionStrings.config"));
            if (!hasWritePermissions && !Common.Elevated("SetDbSettingsUser")) return;

            using (var formDbInfo = new FormDbInfo(true))
            {
                formDbInfo.ShowInTaskbar = false;
                if (formDbInfo.ShowDialog(this) != DialogResult.OK) return;
            }
            BL.MainConfiguration.ClearCachedValues();
            JobCcUndoChanges();
        }

        /// <summary>
        /// Opens the licence dialog as Program does; a licence that is not valid afterwards throws,
        /// and the caller then ends the program.
        /// </summary>
        private void SetLicense()
        {
            var license = new License();
            if (!Common.HasWritePermissions(license.LicenseFile) && !Common.Elevated("SetLicense")) return;

            using (var formLicense = new FormLicense(Constants.ApplicationName))
            {
                formLicense.ShowInTaskbar = false;
                formLicense.ShowDialog(this);
            }
            license.Load();
            license.ValidateLicenseKey(Constants.ApplicationName);
            if (!license.Status.HasFlag(LicenseStatus.MachineIdValid) || !license.Status.HasFlag(LicenseStatus.Valid) || !license.Status.HasFlag(LicenseStatus.NotExpired))
            {
                throw new ApplicationException("Invalid license!" + Environment.NewLine + Environment.NewLine + "The application will end now.");
            }
        }

        #endregion Settings

        #region Service

        private void InitServiceState()
        {
            iServiceStartStop.Down = false;
            iServiceEmulatedStartStop.Down = false;
            iStatusService.Caption = "Service status: unknown";
            iStatusEmulatedService.Caption = "Emulated service status: not running";
        }

        private void InitTimerRefreshServiceState()
        {
            _timerRefreshServiceStatus.Tick += (sender, e) =>
            {
                using (var serviceController = new ServiceController(ServiceName))
                {
                    ServiceStateRefresh(serviceController);
                }
            };
            _timerRefreshServiceStatus.Enabled = true;
        }

        /// <summary>
        /// Shows the state of the installed service and of the emulated one. A service that is not
        /// installed, or a system without a service manager (Mono), shows as not available with the
        /// reason.
        /// </summary>
        private void ServiceStateRefresh(ServiceController serviceController)
        {
            try
            {
                serviceController.Refresh();
                var status = serviceController.Status;
                iStatusService.Caption = "Service status: " + status;
                iServiceStartStop.Down = status == ServiceControllerStatus.Running || status == ServiceControllerStatus.StartPending;
            }
            catch (Exception ex)
            {
                iStatusService.Caption = "Service status: not available (" + ex.Message + ")";
                iServiceStartStop.Down = false;
            }
            var emulatedRunning = _serviceEmulated != null && _serviceEmulated.IsRunning;
            iStatusEmulatedService.Caption = "Emulated service status: " + (emulatedRunning ? "running" : "not running");
            iServiceEmulatedStartStop.Down = emulatedRunning;
        }

        private void ServiceStart()
        {
            using (var serviceController = new ServiceController(ServiceName))
            {
                try
                {
                    if (serviceController.Status != ServiceControllerStatus.Running)
                    {
                        serviceController.Start();
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(WaitForServiceSec));
                    }
                }
                finally
                {
                    ServiceStateRefresh(serviceController);
                }
            }
        }

        private void ServiceStop()
        {
            using (var serviceController = new ServiceController(ServiceName))
            {
                try
                {
                    if (serviceController.Status != ServiceControllerStatus.Stopped)
                    {
                        serviceController.Stop();
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(WaitForServiceSec));
                    }
                }
                finally
                {
                    ServiceStateRefresh(serviceController);
                }
            }
        }

        /// <summary>
        /// Runs the service in this process. Running tests are stopped first, as the caller's
        /// question says; the service's own checks (licence, database, settings) come first in its
        /// start and throw when they fail.
        /// </summary>
        private void ServiceEmulatedStart()
        {
            TestStopAll();
            try
            {
                _serviceEmulated = new MSS.MediaServerService();
                _serviceEmulated.PublicStart();
            }
            finally
            {
                using (var serviceController = new ServiceController(ServiceName))
                {
                    ServiceStateRefresh(serviceController);
                }
            }
        }

        private void ServiceEmulatedStop()
        {
            try
            {
                _serviceEmulated?.PublicStop();
            }
            finally
            {
                using (var serviceController = new ServiceController(ServiceName))
                {
                    ServiceStateRefresh(serviceController);
                }
            }
        }

        #endregion Service
    }
}
