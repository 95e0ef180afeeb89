using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace JalteDor
{
	/// <summary>
	/// Connects ShareName (a UNC folder) with other credentials through mpr.dll, and drops the
	/// connection again. Where mpr.dll is missing (Mono on Linux) MapDrive throws, which the
	/// callers report as a failed mapping.
	/// </summary>
	public class NetworkDrive
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct NETRESOURCE
		{
			public int dwScope;
			public int dwType;
			public int dwDisplayType;
			public int dwUsage;
			public string lpLocalName;
			public string lpRemoteName;
			public string lpComment;
			public string lpProvider;
		}

		private const int RESOURCETYPE_DISK = 1;

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		private static extern int WNetAddConnection2(ref NETRESOURCE netResource, string password, string userName, int flags);

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		private static extern int WNetCancelConnection2(string name, int flags, bool force);

		public string ShareName { get; set; }

		public void MapDrive(string userName, string password)
		{
			var netResource = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpRemoteName = ShareName };
			int result = WNetAddConnection2(ref netResource, password, userName, 0);
			if (result != 0)
			{
				throw new Win32Exception(result);
			}
		}

		public void UnMapDrive()
		{
			WNetCancelConnection2(ShareName, 0, true);
		}
	}
}
