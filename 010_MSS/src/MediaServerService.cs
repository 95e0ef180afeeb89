/*
 * Runs a Windows service that checks the license, the job database and the stored main
 * configuration. If all pass, it starts a guard task that runs a scheduler, plus an optional
 * consumption checker and a server timestamp updater. One CancellationTokenSource is shared by
 * OnStart, the guard loop, PublicStop and OnStop and ends all background work. OnStop cancels it,
 * disposes the helpers, waits for the scheduler task to complete and then disposes the token
 * source. PublicStart and PublicStop let the same lifecycle run outside the service control
 * manager.
 */
using BL;
using DTO.Enums;
using MediaServerConstants;
using Cylerio.CommonLibrary.Licensing;
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace MSS
{
    public partial class MediaServerService : ServiceBase
    {
        #region public members

        /// <summary>
        /// Determines whether the service is running or not
        /// </summary>
        public bool IsRunning
        {
            get
            {
                // True only while a scheduler task exists and has not completed; OnStop polls this
                // before disposing the token source.
                return _taskScheduler != null && !_taskScheduler.IsCompleted;
            }
        }
        
        #endregion

        #region private members

        /// <summary>
        /// Class for writing log messages
        /// </summary>
        private LogWriter _logWriter;

        /// <summary>
        /// Reference to MSS Scheduler
        /// </summary>
        private Scheduler _scheduler;

        /// <summary>
        /// Cancellation token global to the Service
        /// </summary>
        private CancellationTokenSource _ctsService;

        /// <summary>
        /// Task running the scheduler
        /// </summary>
        private Task _taskScheduler;

        /// <summary>
        /// Main task for the MSS
        /// </summary>
        private Task _mainTask;

        /// <summary>
        /// Set only when the ConsumptionEnabled configuration value is "Y"; otherwise it stays null
        /// and OnStop skips it.
        /// </summary>
        private ConsumptionChecker _consumptionChecker;

        private ServerTimeStampUpdater _serverTimeStampUpdater;
        
        #endregion

        /// <summary>
        /// CTOR
        /// </summary>
        public MediaServerService()
        {
            InitializeComponent();
        }

        #region public methods

        /// <summary>
        /// Starts the service
        /// </summary>
        public void PublicStart()
        {
            // Passes an empty array because OnStart does not read its arguments.
            OnStart(new string[0]);
        }

        /// <summary>
        /// Stops the service
        /// </summary>
        public void PublicStop()
        {
            // Cancels only once; the catch covers a call made after OnStop has already disposed
            // the token source.
            if (_ctsService != null && !_ctsService.IsCancellationRequested)
            {
                try
                {
                    _ctsService.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }//Swallow!
            }
        }
        #endregion

        #region service management methods
        
        protected override void OnStart(string[] args)
        {
            try
            {
                // The checks run in order (product, then key validity, then expiry), so the first
                // missing flag decides the message and aborts the start.
                var license = new Cylerio.CommonLibrary.Licensing.License();
                license.Load();
                license.ValidateLicenseKey(Constants.ApplicationName);

                if (!license.Status.HasFlag(LicenseStatus.CorrectProduct))
                {
                    throw new ApplicationException("Wrong license for this product!");
                }

                if (!license.Status.HasFlag(LicenseStatus.Valid))
                {
                    throw new ApplicationException("Invalid license key!");
                }

                if (!license.Status.HasFlag(LicenseStatus.NotExpired))
                {
                    throw new ApplicationException("License has expired!");
                }

                // Database and configuration checks also run before any task exists, so a failure
                // here leaves no background work to stop.
                DTO.DbInfo dbInfo = DbInfo.GetDbInfo();
                if (!dbInfo.DbValid)
                {
                    throw new ApplicationException("There is a problem with the job configuration database: " + dbInfo.CheckResult);
                }

                string configRestult = MainConfiguration.ValidateStoredValues();
                if (!string.IsNullOrWhiteSpace(configRestult))
                {
                    throw new ApplicationException("Invalid value(s) in MainConfiguration: " + Environment.NewLine + configRestult);
                }

                //... following part only runs with valid license!

                _logWriter = new LogWriter(BL.Enums.LogMode.WindowsEventLog);
                //Service is ready now !!!
                _logWriter.WriteMessage(0, "Media Server Service started");

                // The token source must exist before StartNew, because LaunchAndGuardScheduler
                // reads _ctsService in its loop condition.
                _ctsService = new CancellationTokenSource();
                _mainTask = Task.Factory.StartNew(LaunchAndGuardScheduler, _ctsService.Token);
                // Polls in 200 ms steps until the guard task is actually running or has finished,
                // so OnStart returns only after the guard loop has begun; a cancelled token makes
                // Wait throw into the outer catch.
                while (_mainTask.Status != TaskStatus.Running && !_mainTask.IsCompleted)
                {
                    _mainTask.Wait(200, _ctsService.Token);
                }

                // Consumption checking is optional: any failure reading its settings or building
                // the checker is swallowed, so the service still starts without it.
                try
                {
                    DTO.MainConfiguration mc = MainConfiguration.GetByKeyAsEnum(MainConfigKey.ConsumptionEnabled);
                    if (mc.Value == "Y")
                    {
                        mc = MainConfiguration.GetByKeyAsEnum(MainConfigKey.ConsumptionKey);
                        _consumptionChecker = new ConsumptionChecker(license, mc.Value);
                    }
                }
                catch (Exception) { }

                _serverTimeStampUpdater = new ServerTimeStampUpdater();
            }
            catch (Exception e)
            {
                // Logs to a file because _logWriter may not have been created yet when the license
                // or configuration checks fail.
                _logWriter = new LogWriter(BL.Enums.LogMode.FileLog);
                _logWriter.WriteMessage(0, e.Message, BL.Common.ExceptionToString(e), BL.Enums.SeverityFlag.Error);

                // A nonzero exit code reports the failed start; Stop runs OnStop before the
                // exception is rethrown.
                ExitCode = 13816;
                Stop();

                throw;
            }
        }

        /// <summary>
        /// Each pass creates a new Scheduler and blocks until its task ends, logs any error other
        /// than cancellation, then asks the service to stop in finally. The loop repeats only if
        /// cancellation has not been requested by then.
        /// </summary>
        private void LaunchAndGuardScheduler()
        {
            while (!_ctsService.IsCancellationRequested)
            {
                try
                {
                    _scheduler = new Scheduler(BL.Enums.LogMode.WindowsEventLog);
                    // The shared token goes both to the scheduler and to StartNew, so a cancel
                    // before the task begins gives a canceled task and Wait throws.
                    _taskScheduler = Task.Factory.StartNew(() => _scheduler.LaunchScheduler(_ctsService.Token, true), _ctsService.Token);
                    _taskScheduler.Wait();
                }
                catch (ObjectDisposedException) { }
                catch (OperationCanceledException) { }
                catch (AggregateException ex)
                {
                    // Flatten unwraps nested aggregates, and returning true marks every inner
                    // exception as handled, so nothing is rethrown and cancellations are dropped
                    // silently.
                    ex.Flatten().Handle((e) =>
                        {
                            if (!(e is OperationCanceledException))
                            {
                                _logWriter.WriteMessage(0, e.Message, BL.Common.ExceptionToString(e), BL.Enums.SeverityFlag.Error);
                            }

                            return true;
                        });
                }
                catch (Exception e)
                {
                    _logWriter.WriteMessage(0, e.Message, BL.Common.ExceptionToString(e), BL.Enums.SeverityFlag.Error);
                }
                finally
                {
                    if (CanStop) //If the scheduler stops, hence task completes, then stop the service
                    {
                        Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Cancels first so the scheduler winds down, then disposes the helpers, and disposes the
        /// token source only after IsRunning turns false, because the tasks still read it.
        /// </summary>
        protected override void OnStop()
        {
            PublicStop();

            if (_consumptionChecker != null)
            {
                _consumptionChecker.Dispose();
            }

            if (_serverTimeStampUpdater != null)
            {
                _serverTimeStampUpdater.Dispose();
            }

            //Wait for tasks to be finished before shutting down
            while (IsRunning)
            {
                Thread.Sleep(100);
            }

            if (_ctsService != null)
            {
                _ctsService.Dispose();
            }

            //Do maintenance
            _logWriter.WriteMessage(0, "Service stopped");
        }

        #endregion

        #region dispose

        /// <summary>
        /// Disposes the designer components before handing off to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
