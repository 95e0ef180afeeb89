namespace BL
{
	/// <summary>
	/// Copies a SendData so that the copy reports its changes to the given detector.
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
	}
}
