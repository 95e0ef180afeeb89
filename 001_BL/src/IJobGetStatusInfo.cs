/*
 * WCF service contract that returns a job's status text by id.
 */
using System.ServiceModel;

namespace BL
{
	[ServiceContract]
	public interface IJobGetStatusInfo
	{
		[OperationContract]
		string JobGetStatusInfo(int jobId);
	}
}
