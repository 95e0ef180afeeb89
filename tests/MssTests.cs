using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>The job service: its start ends at the licence; behind it, what OnStart starts.</summary>
    public class MssTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "mss-" + Guid.NewGuid().ToString("N"));
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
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
            tf.PollingInterval = DateTime.Today.AddSeconds(1);
            BL.Job.Save(job, true, true);
            return job;
        }

        private Task StartScheduler(out BL.Scheduler scheduler)
        {
            var s = scheduler = new BL.Scheduler(BL.Enums.LogMode.Database);
            return _task = Task.Factory.StartNew(() => s.LaunchScheduler(_cts.Token, true), TaskCreationOptions.LongRunning);
        }

        private static bool WaitFor(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void Start_EndsAtTheLicenceWithItsExitCode()
        {
            var log = Path.Combine(Path.GetTempPath(), "Cylerio.CommonLibrary.log");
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
            var task = StartScheduler(out _);
            var copy = Path.Combine(_dir, "out", "copy.txt");
            Func<string, bool> copied = text => { try { return File.ReadAllText(copy) == text; } catch (IOException) { return false; } };
            Assert.True(WaitFor(() => copied("one")));
            File.WriteAllText(Path.Combine(_dir, "in.txt"), "two");
            Assert.True(WaitFor(() => copied("two")));

            _cts.Cancel();
            Assert.True(task.Wait(TimeSpan.FromSeconds(20)));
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
                Assert.InRange(DAL.Common.GetTimestamp(), DAL.Common.ToUnixTime(DateTime.UtcNow) - 60, DAL.Common.ToUnixTime(DateTime.UtcNow));
            }
            finally
            {
                updater.Dispose();
            }
        }

        [Fact]
        public void JobStatus_IsAnsweredOverWcf()
        {
            var job = SaveFileCopyJob();
            StartScheduler(out var scheduler);
            using (var host = MSS.JobStatusService.Open(() => scheduler))
            {
                var factory = new ChannelFactory<BL.IJobGetStatusInfo>(new BasicHttpBinding(), "http://127.0.0.1:8731/JobGetStatusInfo");
                var proxy = factory.CreateChannel();
                Assert.True(WaitFor(() => proxy.JobGetStatusInfo(job.Id).StartsWith("Copy: Ready")));
                Assert.Equal("", proxy.JobGetStatusInfo(job.Id + 1));
                factory.Close();
            }
        }
    }
}
