/*
 * A WebBrowser control that handles mouse activation and button-down messages itself, routes its
 * proxy setting through WinInet, and builds Basic authorization header lines from a source's
 * settings. SetProxy chooses between the source's proxy and the system proxy, and
 * CreateAdditionalHeadersFromSource returns header text terminated with CRLF.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DTO;
using SyriVik.HtmlToImage;

namespace BL
{
    public class WebBrowserEx : WebBrowser
    {
        private WebProxy _proxy;

        public WebBrowserEx()
        {
        }

        /// <summary>
        /// The four listed messages go straight to DefWndProc, skipping WebBrowser's own handling;
        /// every other message goes to the base control.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x21: //WM_MOUSEACTIVATE 
                case 0x201: //WM_LBUTTONDOWN 
                case 0x204: //WM_RBUTTONDOWN 
                case 0x207: //WM_MBUTTONDOWN 
                    DefWndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        private WebProxy Proxy
        {
            get
            {
                return _proxy;
            }
            set
            {
                // use WinInet to update the proxy
                if (value != null)
                {
                    _proxy = value;
                    // The value passed is the address host and its port joined with ':'.
                    WinInetInterop.SetConnectionProxy(_proxy.Address.Host + ":" + _proxy.Address.Port);
                }
                else if (_proxy != null)
                {
                    WinInetInterop.RestoreSystemProxy();
                    _proxy = null;
                }
            }
        }

        /// <summary>
        /// SetProxy needed to make streamreader to the website work
        /// </summary>
        /// <param name="accessSource"></param>
        public void SetProxy(DTO.Source accessSource)
        {
            if (accessSource != null && accessSource.ProxyEnabled)
            {
                // The port defaults to 80 when the source has none.
                Proxy = new WebProxy(accessSource.ProxyAddress, accessSource.ProxyPort.GetValueOrDefault(80));
            }
            else
            {
                Proxy = null;
            }

        }

        public string CreateAdditionalHeadersFromSource(DTO.Source accessSource)
        {
            string additionalHeaders = "";
            if (accessSource!= null && accessSource.AuthenticationEnabled)
            {
                // Example: user "a" with password "b" yields "Authorization: Basic YTpi\r\n".
                // Encoding.ASCII turns non-ASCII characters into '?'.
                string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(accessSource.UserId + ":" + accessSource.PassWord));
                additionalHeaders = additionalHeaders + "Authorization: Basic " + credentials + "\r\n";
            }
            // Proxy credentials are added only when both the proxy and proxy authentication are
            // enabled on the source.
            if (accessSource != null && accessSource.ProxyEnabled && accessSource.ProxyAuthenticationEnabled)
            {
                string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(accessSource.ProxyUserName + ":" + accessSource.ProxyPassword));
                additionalHeaders = additionalHeaders + "Proxy-Authorization: Basic " + credentials + "\r\n";
            }

            return additionalHeaders;
        }
    }
}
