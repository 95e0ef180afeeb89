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
        /// Hosts the status of the scheduler given at the address of the setting JobStatusAddress.
        /// Basic HTTP: Mono's WCF can't serve named pipes, and its net.tcp stack leaves a
        /// transaction scope open on the thread that opens the host.
        /// </summary>
        public static ServiceHost Open(Func<Scheduler> scheduler)
        {
            ServiceHost host = new ServiceHost(new JobStatusService(scheduler));
            host.AddServiceEndpoint(typeof(IJobGetStatusInfo), new BasicHttpBinding(), Properties.Settings.Default.JobStatusAddress);
            host.Open();
            return host;
        }
    }
}
