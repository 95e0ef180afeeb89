/*
 * Exercises the service's start-up and two background workers against a job database rebuilt for
 * each test and a temporary folder of the test's own. SaveFileCopyJob stores an enabled job that
 * copies in.txt into out/copy.txt. StartScheduler runs the scheduler on a task bound to the shared
 * cancellation source, and WaitFor polls a condition for up to 20 seconds. Dispose cancels that
 * source and waits for the task before deleting the folder, so the scheduler has stopped before
 * its files go.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>The job service: its start ends at the licence; behind it, what OnStart starts.</summary>
    public class MssTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets a folder
        /// name of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "mss-" + Guid.NewGuid().ToString("N"));
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Starts as a completed task so Dispose can wait on it even when a test never starts the
        /// scheduler.
        /// </summary>
        private Task _task = Task.CompletedTask;

        public MssTests()
        {
            TestDb.Fresh();
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _cts.Cancel();
            _task.Wait(TimeSpan.FromSeconds(20));
            // An IOException from a file still held open is swallowed, so teardown cannot fail the
            // test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>An enabled job with one FileCopy step, every second, saved to the database.</summary>
        private DTO.Job SaveFileCopyJob()
        {
            File.WriteAllText(Path.Combine(_dir, "in.txt"), "one");
            var job = new DTO.Job { JobName = "mss", Enabled = true, DefaultDestinationDirectory = Path.Combine(_dir, "out") };
            var tf = BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName(TransformationDefName.FileCopy.ToString()), job.DataChangedDetector, true);
            tf.TransformationName = "Copy";
            tf.FileName = "copy.txt";
            tf.Sources[0].SourcePath = Path.Combine(_dir, "in.txt");
            // The interval is carried as a DateTime whose time of day, 00:00:01, is the one
            // second.
            tf.PollingInterval = DateTime.Today.AddSeconds(1);
            BL.Job.Save(job, true, true);
            return job;
        }

        private Task StartScheduler()
        {
            var scheduler = new BL.Scheduler(BL.Enums.LogMode.Database);
            // Kept in _task so Dispose waits for it; LongRunning asks for a dedicated thread,
            // since LaunchScheduler keeps running until the token is cancelled.
            return _task = Task.Factory.StartNew(() => scheduler.LaunchScheduler(_cts.Token, true), TaskCreationOptions.LongRunning);
        }

        private static bool WaitFor(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void Start_EndsAtTheLicenceWithItsExitCode()
        {
            var log = Path.Combine(Path.GetTempPath(), "Cylerio.CommonLibrary.log");
            // The log's length before the call marks where this test's text begins, so older
            // entries cannot satisfy the Contains check below.
            var logged = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            var service = new MSS.MediaServerService();
            var e = Assert.ThrowsAny<Exception>(() => service.PublicStart());
            Assert.Contains("Error: " + e.Message, File.ReadAllText(log).Substring(logged));
            Assert.Equal(13816, service.ExitCode);
            Assert.False(service.IsRunning);
        }

        [Fact]
        public void Scheduler_RunsEnabledFileCopyJobOnItsPollingIntervalUntilCancelled()
        {
            SaveFileCopyJob();
            var task = StartScheduler();
            var copy = Path.Combine(_dir, "out", "copy.txt");
            // A missing file, or one the scheduler is still writing, throws an IOException
            // (FileNotFoundException is one), and that counts as not copied yet.
            Func<string, bool> copied = text => { try { return File.ReadAllText(copy) == text; } catch (IOException) { return false; } };
            Assert.True(WaitFor(() => copied("one")));
            File.WriteAllText(Path.Combine(_dir, "in.txt"), "two");
            Assert.True(WaitFor(() => copied("two")));

            _cts.Cancel();
            Assert.True(task.Wait(TimeSpan.FromSeconds(20)));
            // After cancellation, a new input gets two polling intervals' worth of time, and
            // copy.txt must still hold "two".
            File.WriteAllText(Path.Combine(_dir, "in.txt"), "three");
            Thread.Sleep(2000);
            Assert.True(copied("two"));
        }

        [Fact]
        public void ServerTimeStampUpdater_WritesTheServiceConnectTimestamp()
        {
            var updater = new BL.ServerTimeStampUpdater();
            try
            {
                Assert.True(WaitFor(() => DAL.Common.GetTimestamp() > 0));
                // Both bounds are Unix seconds, so the stored timestamp must lie within the last
                // minute.
                Assert.InRange(DAL.Common.GetTimestamp(), DAL.Common.ToUnixTime(DateTime.UtcNow) - 60, DAL.Common.ToUnixTime(DateTime.UtcNow));
            }
            finally
            {
                updater.Dispose();
            }
        }

        [Fact]
        public void Scheduler_TakesInSavedJobChangesEveryJobChangePollingInterval()
        {
            var interval = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.JobChangePollingInterval);
            // One second between rereads of saved jobs, set before the scheduler starts, lets the
            // changes below show up within WaitFor's 20 seconds.
            interval.Value = "1";
            BL.MainConfiguration.UpdateValue(interval);
            var job = SaveFileCopyJob();
            StartScheduler();
            var changed = Path.Combine(_dir, "out", "changed.txt");
            Assert.True(WaitFor(() => File.Exists(Path.Combine(_dir, "out", "copy.txt"))));

            job.Transformations[0].FileName = "changed.txt";
            BL.Job.Save(job, true, true);
            Assert.True(WaitFor(() => File.Exists(changed)));

            // After disabling, three seconds let the scheduler take in the change; then the output
            // is deleted and the input changed, and three more seconds must pass without
            // changed.txt coming back.
            job.Enabled = false;
            BL.Job.Save(job, true, true);
            Thread.Sleep(3000);
            File.Delete(changed);
            File.WriteAllText(Path.Combine(_dir, "in.txt"), "two");
            Thread.Sleep(3000);
            Assert.False(File.Exists(changed));
        }
    }
}
