using System;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;


namespace JalteDor
{
	/// <summary>
	/// Utilities class for NewsPresenter.
	/// </summary>
	public class CUtils
	{
		public static string StripHtmlFromString(string sOriginal, bool bInsertNewlines)
		{
			string sCleanString = sOriginal;

			// collapse whitespace
			sCleanString = Regex.Replace(sCleanString, @"\s+", " ");

			string sNewline;
			if (bInsertNewlines)
				sNewline = "\n";
			else
				sNewline = " ";

			// Only these four exact spellings are matched. Any other case, such as <Br>, is
			// removed below without a line break.
			sCleanString = Regex.Replace(sCleanString, @"<br>", sNewline);
			sCleanString = Regex.Replace(sCleanString, @"<br />", sNewline);
			sCleanString = Regex.Replace(sCleanString, @"<BR>", sNewline);
			sCleanString = Regex.Replace(sCleanString, @"<BR />", sNewline);

			// </p> and closing heading tags always become "\n", whatever bInsertNewlines says.
			sCleanString = Regex.Replace(sCleanString, @"</p>", "\n");

			sCleanString = Regex.Replace(sCleanString, @"</h\d>", "\n");

			// remove remaining html tags
			sCleanString = Regex.Replace(sCleanString, @"<[^>]+>", "");

			// decode html twice, e.g. &amp; --> &
			string s = sCleanString;
			// Two passes turn doubly encoded text such as "&amp;amp;" into "&". A third level of
			// encoding stays encoded.
			for (int i = 0; i < 2; i++)
				s = HttpUtility.HtmlDecode(s);
	
			// This runs after decoding, so decoded &quot; is prefixed too. For example, say "hi"
			// becomes say ^"hi^".
			return Regex.Replace (s, "\"", "^\"");
		}

		/// <summary>
		/// Serialize an object to XML-file.
		/// </summary>
		/// <param name="sFile">The path to file.</param>
		/// <param name="o">The object.</param>
		public static void WriteXml(string sFile, object o)
		{
			XmlWriter writer = null;

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;

			try
			{
				// create writer
				writer = XmlWriter.Create(sFile, settings);

				// serialize the Configuration instance
				System.Xml.Serialization.XmlSerializer xsConfiguration = new System.Xml.Serialization.XmlSerializer(o.GetType());

				if (writer != null)
					// serialize it to our XmlTextWriter
					xsConfiguration.Serialize(writer, o);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Utils::Error while writing "+o.GetType());
				Trace.WriteLine(CLog.DescribeException(ex));
			}
			finally
			{
				// close
				if (writer != null)
					writer.Close();
			}
		}
		
		#region XML serialization of Rectangles

		/// <summary>
		/// Save rectangle to XML-writer.
		/// </summary>
		public static void WriteRect(XmlWriter w, string sElementName, Rectangle r)
		{		
			w.WriteStartElement(sElementName);
			w.WriteAttributeString("X", r.X.ToString());
			w.WriteAttributeString("Y", r.Y.ToString());
			w.WriteAttributeString("Width", r.Width.ToString());
			w.WriteAttributeString("Height", r.Height.ToString());
			w.WriteEndElement();
		}

		/// <summary>
		/// Read rectangle from XmlReader.
		/// </summary>
		public static Rectangle ReadRect(XmlReader reader)
		{
			// Attributes that are absent stay 0 and unknown ones are skipped. A value that is not
			// an integer throws.
			Rectangle r = new Rectangle();

			if (reader.HasAttributes)
			{
				// Read attributes first, otherwise the position of the reader will change.
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "X":
							r.X = reader.ReadContentAsInt();
							break;
						case "Y":
							r.Y = reader.ReadContentAsInt();
							break;
						case "Width":
							r.Width = reader.ReadContentAsInt();
							break;
						case "Height":
							r.Height = reader.ReadContentAsInt();
							break;
						default:
							break;
					}
				}
				// This returns the reader to the element so the caller continues from where it
				// started.
				reader.MoveToElement();
			}

			return r;
		}
	
		#endregion
		
		public static void SavePart(string sImageSrcFile, string sImageDstFile, Rectangle rect)
		{
			Image img = null;
			try
			{
				img = Image.FromFile(sImageSrcFile);
				if (img.Height <= 0) return;

				// if picture is smaller than configured ROI, use picture size
				int w = Math.Min(rect.Width, img.Width);
				int h = Math.Min(rect.Height, img.Height);

				// crop: create new bitmap and paint that part
				Bitmap bmpCropped = new Bitmap(w, h, img.PixelFormat);
				Graphics g = Graphics.FromImage(bmpCropped);
				Rectangle rectSrc = new Rectangle(rect.Left, rect.Top, w, h);
				g.DrawImage(img,0,0,rectSrc,GraphicsUnit.Pixel);

				// save
				File.Delete(sImageDstFile);
				// Only ".jpg" gets quality 100. ".jpeg" falls through to Extension2ImageFormat,
				// which maps it to Jpeg with default encoder settings.
				if (Path.GetExtension(sImageDstFile).ToLower() == ".jpg")
				{
					EncoderParameters encoderParameters = new EncoderParameters(1);
					encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)100);
					bmpCropped.Save(sImageDstFile, GetCodecInfo( "image/jpeg" ), encoderParameters);
				}
				else
				{
					bmpCropped.Save(sImageDstFile, Extension2ImageFormat(sImageDstFile));
				}

				g.Dispose();
				bmpCropped.Dispose();
			}
			finally
			{
				if (img != null)
					img.Dispose();
			}
		}

		public static void CollectGarbage()
		{
			Trace.WriteLine("Utils::"+CLog.GetTimestamp()+" CollectGarbage");

			GC.Collect(GC.MaxGeneration);
			// Objects whose finalizers have just run are reclaimed only by this second collection.
			GC.WaitForPendingFinalizers();
			GC.Collect(GC.MaxGeneration);
		}

		/// <summary>
		/// Save old files with numbering.
		/// </summary>
		/// <param name="sFile">Entire path to file to save.</param>
		/// <param name="iNrOfFilesToKeep">Nr of files to keep, including the current one.</param>
		public static void MoveFiles(string sFile, int iNrOfFilesToKeep)
		{
			// With 3 files kept and app.log: app.002 is deleted, app.001 moves to app.002, and
			// app.log moves to app.001. A keep count of 1 deletes the current file, and 0 does
			// nothing.
			string sFileDir  = Path.GetDirectoryName(sFile);
			string sFileBase = Path.GetFileNameWithoutExtension(sFile);

			string sFileDst = null;

			for (int i=iNrOfFilesToKeep-1; i>=0; i--)
			{
				string sFileSrc;
				if (i == 0)
					sFileSrc = sFile;
				else
					sFileSrc = Path.Combine(sFileDir, string.Format("{0}.{1}", sFileBase, i.ToString("d3")));

				if (File.Exists(sFileSrc))
				{
					try
					{
						if (i == iNrOfFilesToKeep-1)	// oldest, delete
							File.Delete(sFileSrc);
						else if (sFileDst != null)	// e.g. current, 001 -> 001, 002
							File.Move(sFileSrc, sFileDst);
					}
					catch (Exception e)
					{
						Trace.WriteLine("Utils::MoveFiles: Exception "+e);
					}
				}
				// The target advances even when the source is missing, so a gap does not shift the
				// numbering.
				sFileDst = sFileSrc;
			}
		}

		public static StringCollection GetImageExtensions()
		{
			// Entries are lowercase with a leading dot because ExtensionIndicatesBitmap compares
			// against them that way.
			var extensions = new StringCollection();

			extensions.Add(".jpg");
			extensions.Add(".bmp");
			extensions.Add(".gif");
			extensions.Add(".png");
			extensions.Add(".tiff");
			extensions.Add(".tif");

			return extensions;
		}

		public static ImageCodecInfo GetCodecInfo(string mime)
		{
			int j;
			var encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mime)
					return encoders[j];
			}
			// Returns null when no installed encoder has this MIME type.
			return null;
		}

		public static ImageFormat Extension2ImageFormat(string sFilename)
		{
			string sExt = Path.GetExtension(sFilename).ToLower();

			if (string.Compare(sExt, ".jpg") == 0)
				return ImageFormat.Jpeg;

			if (string.Compare(sExt, ".bmp") == 0)
				return ImageFormat.Bmp;

			if (string.Compare(sExt, ".gif") == 0)
				return ImageFormat.Gif;

			if (string.Compare(sExt, ".tiff") == 0)
				return ImageFormat.Tiff;

			if (string.Compare(sExt, ".tif") == 0)
				return ImageFormat.Tiff;

			if (string.Compare(sExt, ".png") == 0)
				return ImageFormat.Png;

			if (string.Compare(sExt, ".emf") == 0)
				return ImageFormat.Emf;

			if (string.Compare(sExt, ".wmf") == 0)
				return ImageFormat.Wmf;

			if (string.Compare(sExt, ".ico") == 0)
				return ImageFormat.Icon;

			// default
			return ImageFormat.Jpeg;
		}

		/// <summary>
		/// sExt must include the dot: ".JPG" gives true, "jpg" gives false. .emf, .wmf and .ico
		/// give false even though Extension2ImageFormat knows them.
		/// </summary>
		public static bool ExtensionIndicatesBitmap(string sExt)
		{

			string sLowerCaseExt = sExt.ToLower();

			foreach (string BitmapExtension in GetImageExtensions())
			{
				if (sLowerCaseExt == BitmapExtension)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Start another process.
		/// </summary>
		/// <param name="sCommand">Full path to process.</param>
		/// <param name="sArgs">Without quotes!</param>
		public static void StartProcess(string sCommand, string sArgs, ProcessPriorityClass priorityClass, bool bWaitForExit, bool bCreateNoWindow)
		{
			// All of sArgs becomes one quoted argument, e.g. a b becomes "a b". Embedded quotes
			// are not escaped.
			string sQuotedArgs = "\""+sArgs+"\"";
			StartProcessUnquotedArgs(sCommand, sQuotedArgs, priorityClass, bWaitForExit, bCreateNoWindow);
		}

		/// <summary>
		/// Start another process.
		/// </summary>
		/// <param name="sCommand">Full path to process.</param>
		/// <param name="sArgs">With or without quotes.</param>
		public static void StartProcessUnquotedArgs(string sCommand, string sArgs, ProcessPriorityClass priorityClass, bool bWaitForExit, bool bCreateNoWindow)
		{
			Trace.WriteLine("Utils::"+CLog.GetTimestamp()+" StartProcess(\""+sCommand+"\", "+sArgs+")");

			ProcessStartInfo prstinf = new ProcessStartInfo(sCommand);
			prstinf.CreateNoWindow = bCreateNoWindow;
			prstinf.Arguments = sArgs;

			Process proc = new Process();
			proc.StartInfo = prstinf;

			proc.Start();

			try
			{
				// The priority can only be set after Start. If the process has already exited,
				// this throws, and the error is only traced.
				proc.PriorityClass = priorityClass;
			}
			catch (Exception e)
			{
				Trace.WriteLine("Utils::"+CLog.DescribeException(e));
			}
			
			if (bWaitForExit)
				proc.WaitForExit();

			// Close releases this handle only. The started process keeps running.
			proc.Close();
		}

		#region "GCD"
		
		/// <summary>
		/// Example: GCD(12,18) goes to GCD(12,6), then GCD(6,0), which gives 6. GCD(0,0) gives 0.
		/// </summary>
		public static int GCD(int a, int b)
		{
			if(b == 0) return a;
			else if (a == 0) return b;
			else if (a > b)	return GCD(b, a % b);
			else return GCD(a, b % a);
		}
		
		#endregion

		public static string MyToString(DateTime dt)
		{
			return dt.ToString("yyyy-MM-dd HH:mm:ss");
		}

		public static bool FileIsUnicode(string sFile)
		{
			bool bUnicode = false;

			FileStream f = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.Read);
			int i = f.ReadByte();
			// A first byte of 0xFE or 0xFF begins a UTF-16 byte order mark. UTF-8 with a BOM and
			// empty files (ReadByte gives -1) give false.
			if (i >= 254) 
				bUnicode = true;

			f.Close();

			return bUnicode;
		}

		// Convert non-ASCII characters to html escape sequences.
		private static string ConvertToHtmlEscapeSequences(string sIn)
		{
			StringBuilder sb = new StringBuilder();

			string sTemp = sIn;
			for(int i=0; i < sTemp.Length; i++)
			{
				char c = sTemp[i];
				int id = (int)c;
				// Characters below 127 pass through. The rest become decimal references, e.g. é
				// (233) becomes "&#233;".
				if (id < 127)
				{
					sb.Append(c);
				}
				else
				{
					sb.Append(String.Format("&#{0};", id));
				}
			}

			return sb.ToString();
		}

		public static void SaveAsWithHtmlEncoding(string sInUnicode, string sOutPlayerEncoding)
		{
			// After escaping, only characters below 127 remain, so they are the same bytes in code
			// page 1252. The reader detects a BOM and otherwise assumes UTF-8.
			using (StreamWriter w = new StreamWriter(sOutPlayerEncoding, false, Encoding.GetEncoding(1252)))	// W. europe (ANSI) for player
			{
				using (StreamReader r = new StreamReader(sInUnicode))
				{
					string line;
					while ((line = r.ReadLine()) != null)
					{
						w.WriteLine(ConvertToHtmlEscapeSequences(line));
					}
				}
			}
		}

		public static void SaveAsWithCodePage(string sInUnicode, string sOutPlayerEncoding, Encoding encoding)
		{
			using (StreamWriter w = new StreamWriter(sOutPlayerEncoding, false, encoding))
			{
				// A BOM in the input overrides UTF-8. Characters missing from the target encoding
				// go through that encoding's replacement fallback.
				using (StreamReader r = new StreamReader(sInUnicode, Encoding.UTF8))
				{
					string line;
					while ((line = r.ReadLine()) != null)
					{
						// Line endings are rewritten as Environment.NewLine, and the last line
						// always gets one.
						w.WriteLine(line);
					}
				}
			}
		}
		
		public static string GetRelativePath(string sPath, string sDir)
		{
			// remove trailing backslash
			sDir = sDir.TrimEnd('\\','/');

			// The prefix test ignores case, e.g. ("C:\Data\img\a.jpg", "c:\data\") gives
			// "img\a.jpg". A path equal to the directory comes back unchanged.
			if (sPath.Length > sDir.Length+1 &&
				sPath.StartsWith(sDir, true, null))
			{
				return sPath.Substring(sDir.Length + 1);
			}

			return sPath;	// not found -> same as input
		}

		/// <summary>
		/// Adminstrator has the privilidge to proceed any operations in OS.
		/// </summary>
		/// <returns>true, if current user is administrator. false, if current user is not administrator.</returns>
		public static bool IsAdmin()
		{
			AppDomain domain = System.Threading.Thread.GetDomain();
			// This sets the policy for the whole AppDomain, which the cast below relies on.
			domain.SetPrincipalPolicy(System.Security.Principal.PrincipalPolicy.WindowsPrincipal);
			return ((WindowsPrincipal)Thread.CurrentPrincipal).IsInRole(WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// Check if an network connection exists.
		/// This will return true also if the Net-connection cable has been unplugged.
		/// In such a situation there will still be a loopback connection, which is ignored.
		/// </summary>
		public static bool IsInternetConnected()
		{
			bool bInternetConnection = false;
			NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

			foreach (NetworkInterface netInterface in interfaces)
			{
				// Unknown status counts as connected. Any interface other than loopback counts,
				// virtual ones included.
				if (netInterface.OperationalStatus == OperationalStatus.Unknown ||
					netInterface.OperationalStatus == OperationalStatus.Up)
				{
					if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;
				
					// We have an operational interface.
					bInternetConnection = true;
					break;
				}
			}

			return bInternetConnection;
		}

		public static bool IsInternetAddress(string sUrl)
		{
			Uri aUri;
			if (Uri.TryCreate(sUrl, UriKind.RelativeOrAbsolute, out aUri))
			{
				if (aUri.IsAbsoluteUri)
				{
					if (aUri.Scheme == Uri.UriSchemeFile)
						return false;
					else
						return true;
				}
				else
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Convert to Web address or path.
		/// </summary>
		public static string PathCombineAllKindsOfAddresses(string sDir, string sFile)
		{
			if (IsInternetAddress(sDir))
			{
				return PathCombineForInternetAddresses(sDir, sFile);
			}

			return Path.Combine(sDir, sFile);
		}

		private static string PathCombineForInternetAddresses(string sDir, string sFile)
		{
			if (sDir.EndsWith(@"/"))
				return sDir + sFile;

			return sDir + @"/" + sFile;
		}

		/// <summary>
		/// Get directory from Url with file.
		/// </summary>
		/// <remarks>
		/// If the Url ends with a file name, the file name is removed;
		/// otherwise the whole Url is returned.
		/// </remarks>
		public static string UrlGetDirectory(string sUrl)
		{
			Uri aUri;
			if (Uri.TryCreate(sUrl, UriKind.RelativeOrAbsolute, out aUri) && aUri.IsAbsoluteUri)
			{
				// Only if Uri's LocalPath looks like a file, we remove the filename.
				if ( Path.GetExtension(aUri.LocalPath).Length > 0)
				{
					string sDir = Path.GetDirectoryName(aUri.LocalPath);
					if (aUri.Scheme != Uri.UriSchemeFile)
					{
						// Construct a new Http Uri
						UriBuilder builder = new UriBuilder(aUri.Scheme, aUri.Host, aUri.Port, sDir);
						return builder.Uri.ToString();
					}
					else
					{
						return sDir;
					}
				}
				else	// return whole url
				{
					return aUri.OriginalString;
				}
			}
			else
			{
				// Relative or unparsable input is treated as a file system path.
				return Path.GetDirectoryName(sUrl);
			}
		}

		public static string Url2ServerName(string sUrl)
		{
			Uri aUri;
			if (Uri.TryCreate(sUrl, UriKind.RelativeOrAbsolute, out aUri))
			{
				if (aUri.IsAbsoluteUri)
				{
					return aUri.Host;
				}
				else
				{
					return sUrl;
				}
			}
			else
			{
				return sUrl;
			}
		}

		public static string UrlToFileName(string sUrl, out bool bValidUri)
		{
			string sFileOut;

			Uri aUri;
			if (Uri.TryCreate(sUrl, UriKind.RelativeOrAbsolute, out aUri))
			{
				if (!aUri.IsAbsoluteUri || aUri.IsFile)
				{
					sFileOut = Path.GetFileNameWithoutExtension(sUrl);
					bValidUri = true;
				}
				else
				{
					sFileOut = aUri.Host;
					sFileOut = sFileOut.Replace("http://","");
					sFileOut = sFileOut.Replace("/","_");
					sFileOut = sFileOut.Replace(@"\","_");
					sFileOut = sFileOut.Replace(".","_");
					sFileOut = sFileOut.TrimEnd('_');			// remove any last _
					if (aUri.LocalPath.Length > 0)
					{
						string sLocalPathNoExt = Path.GetFileNameWithoutExtension(aUri.LocalPath);
						if (sLocalPathNoExt.Length > 0)
							sFileOut += "_" + sLocalPathNoExt;
					}
					bValidUri = true;
				}
			}
			else
			{
				// A name based on the current time keeps the result usable as a file name, but it
				// only changes once per second.
				sFileOut = DateTime.Now.ToString(@"yyyyMMdd_HHmmss");
				bValidUri = false;
			}

			return sFileOut;
		}
	}
}
