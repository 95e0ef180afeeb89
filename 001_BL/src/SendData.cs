using System.Threading;

namespace BL
{
	/// <summary>
	/// Copies a SendData so that the copy reports its changes to the given detector, and runs the
	/// step that sends the source data to the configured TCP or HTTP endpoint.
	/// </summary>
	public static class SendData
	{
		internal static DTO.SendData Clone(DTO.SendData dtoRestApiData, DTO.ChangeDetector changeDetector)
		{
			return new DTO.SendData(changeDetector)
			       {
				       TimeoutSec = dtoRestApiData.TimeoutSec,
				       ProtocolType = dtoRestApiData.ProtocolType,
				       RestApiData = dtoRestApiData.RestApiData.Clone(changeDetector),
				       TcpData = TcpData.Clone(dtoRestApiData.TcpData, changeDetector)
			       };
		}

		/// <summary>
		/// Sends the data of the (only) source; SendDataFilters does the sending. No file is
		/// written, so there is no target to skip or clean.
		/// </summary>
		internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token)
		{
			SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
		}
	}
}
