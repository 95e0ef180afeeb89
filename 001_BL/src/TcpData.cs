/*
 * Copies a TcpData's IpAddress and Port into a new instance that reports its changes to the given
 * detector.
 */
namespace BL
{
	public static class TcpData
	{
		internal static DTO.TcpData Clone(DTO.TcpData dtoTcpData, DTO.ChangeDetector changeDetector)
		{
			return new DTO.TcpData(changeDetector)
			       {
				       IpAddress = dtoTcpData.IpAddress,
				       Port = dtoTcpData.Port
			       };
		}
	}
}
