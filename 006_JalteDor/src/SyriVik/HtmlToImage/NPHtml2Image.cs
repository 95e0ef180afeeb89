using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using mshtml;
using System.Diagnostics;
using JalteDor;

namespace SyriVik.HtmlToImage {
	/// <summary>
	/// Layout for IViewObject.Draw bounds: four 32-bit ints in left, top, right, bottom order.
	/// </summary>
	[ComVisible(true)]
	public struct tagRECT {
		[MarshalAs(UnmanagedType.I4)]
		public int Left;
		[MarshalAs(UnmanagedType.I4)]
		public int Top;
		[MarshalAs(UnmanagedType.I4)]
		public int Right;
		[MarshalAs(UnmanagedType.I4)]
		public int Bottom;

		public tagRECT(int left_, int top_, int right_, int bottom_) {
			Left = left_;
			Top = top_;
			Right = right_;
			Bottom = bottom_;
		}
	}

	public class NpHtml2Image {
		private readonly WebBrowserEx _webBrowser;
		private readonly string _imageName;
		private readonly string _userName;
		private readonly string _password;
		private readonly string _proxyUserName;
		private readonly string _proxyPassword;
		private readonly string _proxyAddress;
		private readonly int? _proxyPort;
		private readonly int _timeoutSec;
		private readonly bool _authenticationEnabled;
		private readonly bool _proxyEnabled;
		private readonly bool _proxyAuthenticationEnabled;
		private readonly bool _timeoutError;
		private Image _webBrowserImage;
		private bool _isFinished;
		private readonly Uri _uri;
		private bool _abortRendering;
		private int? _waitTimeSec;

		public Image WebBrowserImage {
			get { return _webBrowserImage; }
		}

		private int _browserWidth = 1024;
		private int _browserHeight = 768;

		public NpHtml2Image(string url, string imageName, int? browserWidth, int? browserHeight, int? waitTimeSec, bool timeoutError, int timeoutSec, bool authenticationEnabled, string userName, string password,
			bool proxyEnabled, string proxyAddress, int? proxyPort, bool proxyAuthenticationEnabled, string proxyUserName, string proxyPassword) {
			_imageName = imageName;
			_proxyPort = proxyPort;
			if (browserWidth != null) _browserWidth = (int)browserWidth;
			if (browserHeight != null) _browserHeight = (int)browserHeight;
			_waitTimeSec = waitTimeSec;
			_timeoutError = timeoutError;
			_timeoutSec = timeoutSec;
			_authenticationEnabled = authenticationEnabled;
			_proxyEnabled = proxyEnabled;
			_proxyAuthenticationEnabled = proxyAuthenticationEnabled;
			_proxyAddress = proxyAddress;
			_proxyUserName = proxyUserName;
			_proxyPassword = proxyPassword;
			_userName = userName;
			_password = password;
			_uri = new Uri(url);
			_webBrowser = new WebBrowserEx();
			_webBrowser.MinimumSize = new Size(20, 20);
			_webBrowser.ScriptErrorsSuppressed = true;
			_webBrowser.ScrollBarsEnabled = false;
			_webBrowser.AllowWebBrowserDrop = false;
			_webBrowser.IsWebBrowserContextMenuEnabled = false;
			_webBrowser.WebBrowserShortcutsEnabled = false;
			ApplyBrowserSizeFilter();
		}

		public void SaveImageToDisk() {
			var bmp = CreateImage();
			if (bmp == null) throw new ApplicationException("Unable to create the image");
			SaveImage(bmp);
		}

		/// <summary>
		/// Loading runs synchronously on the calling thread, and _isFinished is set in its finally
		/// block. The result is null when loading or drawing failed.
		/// </summary>
		public Image CreateImage() {
			FormWebBrowser_Load(null);
			while (!_isFinished) {
				System.Threading.Thread.Sleep(1);
			}
			return _webBrowserImage;
		}

		public void OnClosed(object sender, EventArgs e) {
			_abortRendering = true;
		}

		private void FormWebBrowser_Load(object state) {
			try {
				Navigate();
				// Wait until the page is loaded
				if ((!WaitForWebBrowserCompleted(_webBrowser, _timeoutSec)) & _timeoutError) {
					throw new ApplicationException("Timeout occurred loading webpage");
				}
				if (_webBrowser.Document == null || _webBrowser.Document.Body == null) {
					throw new ApplicationException("Unable to load webpage");
				}

				if (_waitTimeSec != null) {
					// Wait until the time is passed
					int t = Environment.TickCount;
					// Math.Abs guards against TickCount wrapping. For example, waitTimeSec 3 waits
					// up to 3000 ms, polling every 100 ms, and stops early when OnClosed sets the
					// abort flag.
					while ((Math.Abs(Environment.TickCount - t) < (_waitTimeSec * 1000))) {
						Application.DoEvents();
						System.Threading.Thread.Sleep(100);
						if (_abortRendering) return;
					}
				}

				_webBrowserImage = CreatePicture();
			} catch (Exception ex) {
				// Errors are only traced, never rethrown. Callers detect failure by a null image.
				Trace.WriteLine("NpHtml2Image::FormWebBrowser_Load: Exception " + ex);
			} finally {
				_isFinished = true;
			}
		}

		private void Navigate() {
			_webBrowser.SetProxy(_proxyEnabled, _proxyAddress, _proxyPort);
			var additionalHeaders = _webBrowser.CreateAdditionalHeadersFromSource(
				_authenticationEnabled, _userName, _password,
				_proxyEnabled, _proxyAuthenticationEnabled, _proxyUserName, _proxyPassword);
			_webBrowser.ScriptErrorsSuppressed = true;
			_webBrowser.Navigate(_uri, "", null, additionalHeaders);
		}

		private void ApplyBrowserSizeFilter() {
			// Set minimum browser width
			_browserWidth = Math.Max(116, _browserWidth);
			_browserHeight = Math.Max(30, _browserHeight);
			_webBrowser.Size = new Size(_browserWidth, _browserHeight);
		}

		private Image CreatePicture() {
			IHTMLBodyElement body;
			IHTMLElement nativeBody;
			IHTMLElement2 nativeBody2;
			IHTMLStyle style = null;
			string oldBorder = null;

			var scrollHeight = 0;
			var scrollWidth = 0;
			var clientHeight = 0;
			var clientWidth = 0;
			var maxWidth = 0;
			var maxHeight = 0;

			//if the document is not null we take the image
			if (_webBrowser.Document != null) {
				var doc = _webBrowser.Document.DomDocument as IHTMLDocument2;
				if (doc == null)
					return null;

				var doc3 = _webBrowser.Document.DomDocument as IHTMLDocument3;
				if (doc3 == null)
					return null;

				IViewObject viewObject = doc as IViewObject;
				if (viewObject == null)
					return null;

				nativeBody = doc.body;
				if (nativeBody != null) {
					// set borderstyle to none
					style = nativeBody.style;
				}

				// Borders and scrollbars are removed before drawing so they do not appear in the
				// bitmap. They are put back after the draw.
				if (style != null) {
					oldBorder = style.borderStyle;
					// Remove css defined borders
					style.borderStyle = "none";
				}

				body = nativeBody as IHTMLBodyElement;
				if (body != null) {
					//set scroll=no to remove the scrollbars
					body.scroll = "no";
				}

				nativeBody2 = nativeBody as IHTMLElement2;
				if (nativeBody2 != null) {
					scrollWidth = nativeBody2.scrollWidth;
					scrollHeight = nativeBody2.scrollHeight;
				}

				var documentElement = doc3.documentElement;

				if (documentElement != null) {
					// The body width doesn't give the full width in standards
					// compliant mode, try to get it from the document instead
					nativeBody2 = documentElement as IHTMLElement2;
					if (nativeBody2 != null) {
						clientWidth = nativeBody2.scrollWidth;
						clientHeight = nativeBody2.scrollHeight;
					}

					// Use the maximum of them...
					maxWidth = clientWidth > scrollWidth ? clientWidth : scrollWidth;
					maxHeight = clientHeight > scrollHeight ? clientHeight : scrollHeight;
				}

				//get the area we want to save as an image
				var rectAngle = new tagRECT(0, 0, maxWidth, maxHeight);

				// The control is grown to the full content size so the whole page is drawn. The
				// result is then cropped to the configured size.
				_webBrowser.Size = new Size(maxWidth, maxHeight);

				//create a mem bitmap we will use to save an image of
				//the html
				var webBrowserImage = new Bitmap(maxWidth, maxHeight);

				//create the graphics from that bitmap image
				int hr;

				using (var graphics = Graphics.FromImage(webBrowserImage)) {
					//get the DC from the graphics object and draw
					//the IViewObject onto the DC
					IntPtr wDc = graphics.GetHdc();

					//try to get an image of the webpage
					hr = viewObject.Draw((uint)System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT,
						-1,
						_mNullPointer,
						_mNullPointer,
						_mNullPointer,
						wDc,
						ref rectAngle,
						ref rectAngle,
						_mNullPointer,
						0);
					//making sure that the drawing is finished
					graphics.ReleaseHdc(wDc);
				}

				// reset the original css borders style
				if (!String.IsNullOrEmpty(oldBorder)) {
					style.borderStyle = oldBorder;
				}

				if (body != null) {
					// Reset scrollbars to the way they were
					body.scroll = "auto";
				}

				// A nonzero HRESULT from Draw yields null instead of a partial bitmap.
				if (hr == 0) {
					// For example, a 1600x3000 page in a 1024x768 browser is cropped to 1024x768.
					// A page smaller than the browser is returned uncropped.
					if ((maxWidth > _browserWidth) || (maxHeight > _browserHeight)) {
						var width = Math.Min(maxWidth, _browserWidth);
						var height = Math.Min(maxHeight, _browserHeight);
						return ImageUtils.CutImage(webBrowserImage, new Rectangle(0, 0, width, height));
					}
					return webBrowserImage;
				}
			}

			return null;
		}
		private readonly IntPtr _mNullPointer = IntPtr.Zero;

		private void SaveImage(Image bmp) {
			bmp.Save(_imageName, ImageFormat.Bmp);
		}

		#region Public Static Members

		/// <summary>
		/// This method waits for the webpage in the specified browser control by
		/// running the message loop until the control signals that it has finished loading.
		/// It returns false when it gives up waiting after the timeout.
		/// </summary>
		internal static bool WaitForWebBrowserCompleted(WebBrowser webBrowser, int timeoutSec) {
			DateTime dtStart = DateTime.Now;
			while (webBrowser.ReadyState != WebBrowserReadyState.Complete
			       || new WebBrowserDocumentCompletedEventArgs(webBrowser.Url).Url.OriginalString.TrimEnd('\\')
			       != webBrowser.Url.OriginalString.TrimEnd('\\')) {
				// The message loop must be pumped on this thread, or the control never advances
				// its load state.
				Application.DoEvents();
				System.Threading.Thread.Sleep(100);
				// For example, timeoutSec 30 gives up after 30000 ms.
				if ((DateTime.Now - dtStart).TotalMilliseconds > timeoutSec * 1000) {
					return false;
				}
			}

			return true;
		}
		#endregion
	}
}
