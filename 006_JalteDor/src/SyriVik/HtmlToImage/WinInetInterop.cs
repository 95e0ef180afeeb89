using System.Runtime.InteropServices;

namespace SyriVik.HtmlToImage {
	/// <summary>
	/// WinINet's INTERNET_PROXY_INFO, read and written by ProxySupport with InternetQueryOption and
	/// InternetSetOption (the ANSI entry points, so the strings are ANSI).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct INTERNET_PROXY_INFO {
		public int dwAccessType;
		public string proxy;
		public string proxyBypass;
	}

	/// <summary>
	/// Sets the proxy that the hosted browser uses for this process, and puts the system's own
	/// setting back.
	/// </summary>
	public static class WinInetInterop {
		// INTERNET_OPEN_TYPE_PRECONFIG: use the proxy configured for the system.
		private const int INTERNET_OPEN_TYPE_PRECONFIG = 0;

		public static void SetConnectionProxy(string proxyServer) {
			ProxySupport.SetProxySettings(proxyServer);
		}

		public static void RestoreSystemProxy() {
			INTERNET_PROXY_INFO structIPI;
			structIPI.dwAccessType = INTERNET_OPEN_TYPE_PRECONFIG;
			structIPI.proxy = null;
			structIPI.proxyBypass = null;
			ProxySupport.SetProxySettings(structIPI);
		}
	}
}
