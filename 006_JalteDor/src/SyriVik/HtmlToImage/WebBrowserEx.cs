/*
 * Extends the WinForms WebBrowser so that mouse-activation and button-down messages go to the
 * default window procedure instead of the control's own handler. It also switches the proxy
 * through WinInetInterop and builds Basic authentication headers for navigation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;

namespace SyriVik.HtmlToImage {
	public class WebBrowserEx : WebBrowser {
		private WebProxy _proxy;

		public WebBrowserEx() {
		}

		protected override void WndProc(ref System.Windows.Forms.Message m) {
			switch (m.Msg) {
				case 0x0021://WM_MOUSEACTIVATE
				case 0x0201://WM_LBUTTONDOWN
				case 0x0204://WM_RBUTTONDOWN
				case 0x0207://WM_MBUTTONDOWN
					DefWndProc(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// Setting a proxy passes its address to WinInetInterop.SetConnectionProxy. Setting null
		/// restores the system proxy only if a proxy was set before.
		/// </summary>
		private WebProxy Proxy {
			get {
				return _proxy;
			}
			set {
				if (value != null) {
					_proxy = value;
					WinInetInterop.SetConnectionProxy(_proxy.Address.OriginalString);
				} else if (_proxy != null)  // Only restore if we actually used it
				{
					WinInetInterop.RestoreSystemProxy();
					_proxy = null;
				}
			}
		}

		public void SetProxy(bool proxyEnabled, string proxyAddress, int? proxyPort) {
			if (proxyEnabled) {
				// A missing port defaults to 80, so host "proxy" gives proxy:80.
				Proxy = new WebProxy(proxyAddress, proxyPort ?? 80);
			} else {
				Proxy = null;
			}
		}

		/// <summary>
		/// Each header is "Name: Basic base64(user:password)" ending in CRLF, and with neither
		/// option enabled the result is empty.
		/// </summary>
		public string CreateAdditionalHeadersFromSource(bool authenticationEnabled, string userId, string passWord, bool proxyEnabled, bool proxyAuthenticationEnabled, string proxyUserName, string proxyPassword) {
			string headers = "";
			if (authenticationEnabled) {
				var encoded = Convert.ToBase64String(Encoding.ASCII.GetBytes(userId + ":" + passWord));
				headers += "Authorization: Basic " + encoded + "\r\n";
			}
			if (proxyEnabled && proxyAuthenticationEnabled) {
				var encoded = Convert.ToBase64String(Encoding.ASCII.GetBytes(proxyUserName + ":" + proxyPassword));
				headers += "Proxy-Authorization: Basic " + encoded + "\r\n";
			}
			return headers;
		}
	}
}
