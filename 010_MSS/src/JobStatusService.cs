using BL;
using System;
using System.ServiceModel;

namespace MSS
{
    /// <summary>
    /// The service's answer to the UI's job status calls (BL.IJobGetStatusInfo over WCF): the
    /// status the running scheduler holds for the job.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class JobStatusService : IJobGetStatusInfo
    {
        private readonly Func<Scheduler> _scheduler;

        public JobStatusService(Func<Scheduler> scheduler)
        {
            _scheduler = scheduler;
        }

        public string JobGetStatusInfo(int jobId)
        {
            Scheduler scheduler = _scheduler();
            return scheduler == null ? "" : scheduler.JobGetStatusInfo(jobId);
        }

        /// <summary>
        /// Hosts the status of the scheduler given at the address of the setting JobStatusAddress
        /// (net.tcp; Mono's WCF can't serve named pipes).
        /// </summary>
        public static ServiceHost Open(Func<Scheduler> scheduler)
        {
            ServiceHost host = new ServiceHost(new JobStatusService(scheduler));
            host.AddServiceEndpoint(typeof(IJobGetStatusInfo), new NetTcpBinding(), Properties.Settings.Default.JobStatusAddress);
            host.Open();
            return host;
        }
    }
}
