/*
 * Reads and writes WinInet internet options through P/Invoke, such as the proxy server settings,
 * the proxy user name and password, and the current user name. Each call passes a null internet
 * handle, so the option applies to the process's WinInet defaults and not to a single connection.
 * Reads use a two-step query: the first call learns the buffer size, and the second fills an
 * unmanaged buffer that is copied into managed memory and then freed.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace SyriVik.HtmlToImage {
	class ProxySupport {
		[DllImport("wininet.dll", EntryPoint = "InternetSetOption", SetLastError = true)]
		private static extern bool InternetSetOption(IntPtr hInternet,
			int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

		[DllImport("wininet.dll", EntryPoint = "InternetQueryOption", SetLastError = true)]
		private static extern bool InternetQueryOption(IntPtr hInternet,
			int dwOption, IntPtr lpBuffer, ref int lpdwBufferLength);

		// We are setting a Proxy for our WebBrowser so this value should be the same
		// as in the INTERNET_OPEN_TYPE enum in wininet.h 
		private const int INTERNET_OPEN_TYPE_PROXY = 3;

		// Option used for querying the current internet user name
		private const int INTERNET_OPTION_USERNAME = 28;

		// Option used for querying the current internet password
		private const int INTERNET_OPTION_PASSWORD = 29;

		// Option used when setting Proxy info
		private const int INTERNET_OPTION_PROXY = 38;
		// Option used for setting Proxy password
		private const int INTERNET_OPTION_PROXY_PASSWORD = 44;
		// Option used for setting Proxy username
		private const int INTERNET_OPTION_PROXY_USERNAME = 43;

		public static string GetUserName() {
			return GetInternetOption(INTERNET_OPTION_USERNAME);
		}

		public static string GetProxyUserName() {
			return GetInternetOption(INTERNET_OPTION_PROXY_USERNAME);
		}

		public static string GetProxyPassword() {
			return GetInternetOption(INTERNET_OPTION_PROXY_PASSWORD);
		}

		/// <summary>
		/// The first query is made with a zero-size buffer only to get the required size back in
		/// optionSize, and the second fills the allocated buffer. The bytes are decoded with
		/// Encoding.Default, and the buffer is freed before returning.
		/// </summary>
		public static string GetInternetOption(int dwOption) {
			int optionSize = 0;
			IntPtr optionPtr = IntPtr.Zero;
			// Determine the buffer size to hold the return value, return value is ignored
			InternetQueryOption(IntPtr.Zero, dwOption, optionPtr, ref optionSize);

			optionPtr = Marshal.AllocHGlobal(optionSize);

			int lExtReturn = Marshal.GetLastWin32Error();
			Win32Exception extWin32Exception = new Win32Exception(lExtReturn);

			// Now make the call
			bool returnValue = InternetQueryOption(IntPtr.Zero, dwOption, optionPtr, ref optionSize);

			if (!returnValue) {
				lExtReturn = Marshal.GetLastWin32Error();
				extWin32Exception = new Win32Exception(lExtReturn);
			}

			byte[] byteOption = new byte[optionSize];
			Marshal.Copy(optionPtr, byteOption, 0, optionSize);

			string str = System.Text.Encoding.Default.GetString(byteOption);

			Marshal.FreeHGlobal(optionPtr);

			return str;
		}

		/// <summary>
		/// Uses the same size-then-fill query for the proxy option and marshals the buffer into an
		/// INTERNET_PROXY_INFO before freeing it.
		/// </summary>
		public static INTERNET_PROXY_INFO GetProxySettings() {
			int optionSize = 0;
			IntPtr optionPtr = IntPtr.Zero;
			InternetQueryOption(IntPtr.Zero, INTERNET_OPTION_PROXY, optionPtr, ref optionSize);

			optionPtr = Marshal.AllocHGlobal(optionSize);
			InternetQueryOption(IntPtr.Zero, INTERNET_OPTION_PROXY, optionPtr, ref optionSize);

			int lExtReturn = Marshal.GetLastWin32Error();
			Win32Exception extWin32Exception = new Win32Exception(lExtReturn);

			INTERNET_PROXY_INFO structIPI = (INTERNET_PROXY_INFO)Marshal.PtrToStructure(
				optionPtr, typeof(INTERNET_PROXY_INFO));

			Marshal.FreeHGlobal(optionPtr);
			return structIPI;
		}

		/// <summary>
		/// Builds a proxy-type INTERNET_PROXY_INFO from the given server string and applies it
		/// through the overload below.
		/// </summary>
		public static void SetProxySettings(string strProxy) {
			INTERNET_PROXY_INFO structIPI;

			// Filling in structure
			structIPI.dwAccessType = INTERNET_OPEN_TYPE_PROXY;
			structIPI.proxy = strProxy;
			structIPI.proxyBypass = strProxy;

			SetProxySettings(structIPI);
		}

		/// <summary>
		/// The structure is copied into CoTaskMem memory sized by Marshal.SizeOf, passed to
		/// InternetSetOption and freed once that call returns. fDeleteOld is false because the
		/// memory is freshly allocated.
		/// </summary>
		public static void SetProxySettings(INTERNET_PROXY_INFO struct_IPI) {
			// Allocating memory
			IntPtr intptrStruct = Marshal.AllocCoTaskMem(Marshal.SizeOf(struct_IPI));

			// Converting structure to IntPtr
			Marshal.StructureToPtr(struct_IPI, intptrStruct, false);

			bool iReturn = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_PROXY,
				intptrStruct, Marshal.SizeOf(struct_IPI));

			Marshal.FreeCoTaskMem(intptrStruct);
		}

		/// <summary>
		/// Null or empty values are skipped, so either credential can be set on its own. Each value
		/// is sent as a null-terminated ASCII buffer whose length includes the terminator, and the
		/// unmanaged copy is freed after the call.
		/// </summary>
		public static void SetProxyUserNameAndPassword(string userName, string password) {

			if (!String.IsNullOrEmpty(userName)) {
				var bytesUsername = GetBytesFromString(userName);
				var usernamePtr = Marshal.AllocHGlobal(bytesUsername.Length);
				Marshal.Copy(bytesUsername, 0, usernamePtr, bytesUsername.Length);
				var returnValue = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_PROXY_USERNAME, usernamePtr, bytesUsername.Length);
				if (!returnValue) {
					int lExtReturn = Marshal.GetLastWin32Error();
					Win32Exception extWin32Exception = new Win32Exception(lExtReturn);
				}
				Marshal.FreeHGlobal(usernamePtr);
			}
			if (!String.IsNullOrEmpty(password)) {
				var bytesPassword = GetBytesFromString(password);
				var passwordPtr = Marshal.AllocHGlobal(bytesPassword.Length);
				Marshal.Copy(bytesPassword, 0, passwordPtr, bytesPassword.Length);
				var returnValue = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_PROXY_PASSWORD, passwordPtr, bytesPassword.Length);
				if (!returnValue) {
					int lExtReturn = Marshal.GetLastWin32Error();
					Win32Exception extWin32Exception = new Win32Exception(lExtReturn);
				}
				Marshal.FreeHGlobal(passwordPtr);
			}
		}

		/// <summary>
		/// ASCIIEncoding turns characters outside ASCII into '?'. For example, "ab" becomes the
		/// three bytes 0x61, 0x62, 0x00.
		/// </summary>
		private static byte[] GetBytesFromString(string text) {
			var encoding = new System.Text.ASCIIEncoding();
			byte[] encodedBytes = encoding.GetBytes(text);
			byte[] nullTerminatedEncodedBytes = new byte[encodedBytes.Length + 1];
			encodedBytes.CopyTo(nullTerminatedEncodedBytes, 0);
			nullTerminatedEncodedBytes[encodedBytes.Length] = 0x0; // Null Terminated
			return nullTerminatedEncodedBytes;
		}

	}
}
