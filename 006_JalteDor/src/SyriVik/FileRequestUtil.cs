/*
 * Downloads a remote file to a local path only when it has changed, choosing the transfer by URI
 * scheme: a file copy (mapping a network share when credentials are given), HTTP or HTTPS with
 * conditional headers and optional resume, or FTP with a timestamp query before the download. The
 * caller's last-modified and ETag values are passed by ref, compared with the remote copy and
 * updated after a successful fetch, so the same variables should be passed back in on the next
 * call. An unchanged source ends in FileNotModifiedException, which the FTP path wraps as an inner
 * exception, and other failures surface as ApplicationException. CreateProxy, CreateCredentials
 * and WriteStreamToFile are helpers shared by the HTTP and FTP paths.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.IO.Compression;

namespace SyriVik {
	/// <summary>
	/// Thrown when the source has not changed since the caller's stored timestamp or ETag, so
	/// nothing was written to the local path.
	/// </summary>
	public class FileNotModifiedException : Exception {
		public FileNotModifiedException(string message) : base(message) { }
	};

	public class FileRequestUtil {

		/// <summary>
		/// Schemes other than file, http, https and ftp fall through every branch and return
		/// without doing anything. rsEtag is only used and updated on the HTTP path.
		/// </summary>
		public static void UniversalGet(string sRemoteLocation, string sLocal, ref DateTime rdtLastModified, ref string rsEtag, string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword, bool resumeDownload) {
			Uri uri;
			if (!Uri.TryCreate(sRemoteLocation, UriKind.RelativeOrAbsolute, out uri)) {
				throw new ApplicationException("Failed to create uri");
			}
			if (uri.Scheme == Uri.UriSchemeFile) {
				FileGet(uri, sLocal, ref rdtLastModified, userName, password);
			}
			if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) {
				HttpGet(uri, sLocal, ref rdtLastModified, ref rsEtag, userName, password, proxyAddress, proxyUserName, proxyPassword, resumeDownload);
			}
			if (uri.Scheme == Uri.UriSchemeFtp) {
				FtpGet(uri, sLocal, ref rdtLastModified, userName, password, proxyAddress, proxyUserName, proxyPassword);
			}
		}

		/// <summary>
		/// Downloads into a temp file first and copies it over sLocal only after the whole body is
		/// written, so a failed transfer leaves sLocal as it was. The loop runs once unless the
		/// server answers 416, in which case it retries with resuming switched off.
		/// </summary>
		public static void HttpGet(Uri uriRemoteLocation, string sLocal, ref DateTime rdtLastModified, ref string rsEtag, string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword, bool resumeDownload) {
			// GetTempFileName creates an empty file, and the finally block deletes it on every
			// exit path.
			string temporaryFileName = Path.GetTempFileName();
			try {
				bool success = false;
				Version quality;
				quality = HttpVersion.Version11;
				while (!success) {
					success = true;
					var httpWebRequest = (HttpWebRequest)WebRequest.Create(uriRemoteLocation);
					httpWebRequest.Method = "GET";
					httpWebRequest.Accept = "*/*";
					httpWebRequest.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);
					httpWebRequest.Credentials = CreateCredentials(userName, password);
					httpWebRequest.ProtocolVersion = quality;
					httpWebRequest.UserAgent = "Cylerio";
					// This is the byte offset the body is appended at. It stays 0 unless resuming,
					// so WriteStreamToFile truncates instead of appending.
					long position = 0;
					if (File.Exists(temporaryFileName)
					    & resumeDownload) {
						// Only request the remaining portion of data
						var fileInfo = new FileInfo(temporaryFileName);
						position = fileInfo.Length;
						// Asks for the bytes from position to the end; for example, a 5000-byte
						// partial file gives a range starting at byte 5000.
						httpWebRequest.AddRange((int)position);
					}

					// The ETag takes priority, and If-Modified-Since is sent only when there is no
					// ETag and a timestamp was stored. TrimStart removes any leading W and /
					// characters, so W/"abc" becomes "abc".
					if (!string.IsNullOrEmpty(rsEtag)) {
						// IIS adds 'W/' at the start, but doesn't honor it.
						httpWebRequest.Headers.Add("If-None-Match", rsEtag.TrimStart('W', '/'));
					} else if (rdtLastModified != DateTime.MinValue) {
						httpWebRequest.IfModifiedSince = rdtLastModified;
					}

					try {
						using (var response = (HttpWebResponse)httpWebRequest.GetResponse()) {
							if (httpWebRequest.HaveResponse) {
								// Any other status that reaches here is rejected, and that
								// ApplicationException is caught by the general handler below and
								// wrapped again as an unknown exception.
								if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Accepted || response.StatusCode == HttpStatusCode.PartialContent) {
									WriteStreamToFile(response, temporaryFileName, position);
									File.Copy(temporaryFileName, sLocal, true);
									// These are stored only after the copy succeeds, so a failed
									// write keeps the caller's old values for the next attempt.
									rdtLastModified = response.LastModified;
									rsEtag = response.Headers["ETag"];
									try {
										File.Delete(temporaryFileName);
									} catch (Exception ex) {
										Trace.WriteLine("Utils::HttpGet: Exception Deleting " + temporaryFileName + ": " + ex.Message);
									}
								} else {
									throw new ApplicationException(string.Format("HttpGet:StatusCode = {0}", response.StatusCode));
								}
							}
						}
					} catch (WebException ex) {
						// Error statuses arrive as a WebException, and its Response, when present,
						// is disposed by this using.
						using (var response = (HttpWebResponse)ex.Response) {
						if (response == null) {
							throw new ApplicationException("HttpGet: WebException: " + ex.Message, ex);
						} else if (response.StatusCode == HttpStatusCode.NotModified) {
							// A 304 reply to the conditional headers reaches the caller as
							// FileNotModifiedException.
							throw new FileNotModifiedException(uriRemoteLocation + " has not modified since last time " + rdtLastModified.ToString());
						} else if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable) {
							success = false;
							// disable resuming for the next try
							resumeDownload = false;
						} else {
							// The error response body is appended to the message when it can be
							// read. If reading fails, the original WebException is kept as the
							// inner exception instead.
							string responseString = null;
							try {
								if (ex.Response != null) {
									responseString = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
								}
							} catch (Exception) {
								throw new ApplicationException("HttpGet: WebException: " + ex.Message, ex);
							}
							throw new ApplicationException("HttpGet: WebException: " + ex.Message + responseString);
						}
						}
					} catch (Exception ex) {
						throw new ApplicationException("HttpGet: Unknown exception: " + ex.Message, ex);
					}
				}
			} finally {
				File.Delete(temporaryFileName);
			}
		}

		/// <summary>
		/// Copies only when the source file's last write time is strictly newer than the stored
		/// value, so equal times count as unchanged. A network drive is mapped only when both
		/// credentials are given and the source directory is not reachable, and it is unmapped in
		/// finally whether or not the copy succeeded.
		/// </summary>
		private static void FileGet(Uri uri, string localPath, ref DateTime lastModified, string userName, string password) {
			JalteDor.NetworkDrive networkDrive = null;
			var sharePath = Path.GetDirectoryName(uri.LocalPath);
			if (userName != null && password != null) {
				try {
					var dirInfo = new DirectoryInfo(sharePath);
					if (!dirInfo.Exists) {
						networkDrive = new JalteDor.NetworkDrive
						               {
							               ShareName = sharePath
						               };
						networkDrive.MapDrive(userName, password);
					}
				} catch (Exception ex) {
					throw new ApplicationException("FileGet:Mapping Network Drive", ex);
				}
			}
			try {
				var fileLastWriteTime = File.GetLastWriteTime(uri.LocalPath);

				if (lastModified < fileLastWriteTime) {
					File.Copy(uri.LocalPath, localPath, true);
					// Updated only after the copy, so a failed copy keeps the old value.
					lastModified = fileLastWriteTime;
				} else {
					throw new FileNotModifiedException(uri + " has not modified since last time " + lastModified.ToString());
				}
			} finally {
				if (networkDrive != null) {
					networkDrive.UnMapDrive();
				}
			}
		}

		/// <summary>
		/// Makes two requests: an MDTM query for the remote timestamp, then a plain download only
		/// if that timestamp is newer than rdtLastModified. Every failure, including the unchanged
		/// case, is rethrown as ApplicationException("FtpGet") with the original as the inner
		/// exception.
		/// </summary>
		private static void FtpGet(Uri uri, string sLocal, ref DateTime rdtLastModified, string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword) {
			DateTime fileLastWriteTime;
			try {
				var ftpRequest = (FtpWebRequest)WebRequest.Create(uri);
				ftpRequest.Method = "MDTM";
				ftpRequest.Credentials = CreateCredentials(userName, password);
				ftpRequest.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);
				using (var ftpResponse = (FtpWebResponse)ftpRequest.GetResponse()) {
					fileLastWriteTime = ftpResponse.LastModified;
				}
			} catch (Exception ex) {
				throw new ApplicationException("FtpGet", ex);
			}
			try {
				if (rdtLastModified < fileLastWriteTime) {
					// The GUID name keeps the local file's extension and avoids clashing with
					// other temp files.
					var filename = Path.ChangeExtension(Guid.NewGuid().ToString(), Path.GetExtension(sLocal));
					var temporaryFileName = Path.Combine(Path.GetTempPath(), filename);
					WebRequest webRequest = WebRequest.Create(uri);
					webRequest.Credentials = CreateCredentials(userName, password);
					webRequest.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);
					using (WebResponse response = webRequest.GetResponse()) {
						WriteStreamToFile(response.GetResponseStream(), temporaryFileName, 0);
						File.Copy(temporaryFileName, sLocal, true);
						rdtLastModified = fileLastWriteTime;
						// Stamps the local copy with the server's timestamp.
						File.SetLastWriteTime(sLocal, rdtLastModified);
					}
					File.Delete(temporaryFileName);
				} else {
					throw new FileNotModifiedException(uri + " has not modified since last time " + rdtLastModified.ToString());
				}
			} catch (Exception ex) {
				throw new ApplicationException("FtpGet", ex);
			}
		}

		/// <summary>
		/// Only an exact "gzip" Content-Encoding is decompressed, and any other encoding is written
		/// as received.
		/// </summary>
		public static void WriteStreamToFile(HttpWebResponse httpWebResponse, string filePath, Int64 position) {
			Stream responseStream = httpWebResponse.GetResponseStream();
			if (httpWebResponse.ContentEncoding == "gzip") // if we received a gzipped file, use GZipStream to unzip it.
			{
				using (var decompressedFileStream = new GZipStream(httpWebResponse.GetResponseStream(), CompressionMode.Decompress)) {
					WriteStreamToFile(decompressedFileStream, filePath, position);
				}
			} else {
				WriteStreamToFile(responseStream, filePath, position);
			}
		}

		/// <summary>
		/// Copies in 1024-byte chunks until a chunk comes back short, which BinaryReader.ReadBytes
		/// does only at the end of the stream, so an empty stream writes nothing. Position 0
		/// creates or truncates the file and any other value appends to it. Disposing the reader
		/// also closes the input stream.
		/// </summary>
		public static void WriteStreamToFile(Stream stream, string filePath, Int64 position) {
			using (var binaryReader = new BinaryReader(stream)) {
				Stream outStream = (position == 0) ? new FileStream(filePath, FileMode.Create, FileAccess.Write) : new FileStream(filePath, FileMode.Append, FileAccess.Write);
				try {
					using (BinaryWriter binaryWriter = new BinaryWriter(outStream)) {
						byte[] buffer;
						do {
							buffer = binaryReader.ReadBytes(1024);
							binaryWriter.Write(buffer);
						} while (buffer.Length == 1024);
					}
				} finally {
					outStream.Close();
				}
			}
		}

		/// <summary>
		/// A null address means no proxy, and an empty string means the shared default proxy with
		/// the given credentials set on it. Any other value is used as an explicit proxy address.
		/// </summary>
		public static IWebProxy CreateProxy(string proxyAddress, string proxyUserName, string proxyPassword) {
			IWebProxy proxy;
			if (proxyAddress == null) {
				proxy = null;
			} else if (proxyAddress == "") {
				proxy = WebRequest.DefaultWebProxy;
				proxy.Credentials = CreateCredentials(proxyUserName, proxyPassword);
			} else {
				proxy = new WebProxy(proxyAddress) {
					Credentials = CreateCredentials(proxyUserName, proxyPassword)
				};
			}
			return proxy;
		}

		/// <summary>
		/// Explicit credentials are used only when both parts are non-null; otherwise the default
		/// credentials of the current process are sent.
		/// </summary>
		public static ICredentials CreateCredentials(string userName, string password) {
			ICredentials credentials;
			if (userName != null && password != null) {
				credentials = new NetworkCredential(userName, password);
			} else {
				credentials = CredentialCache.DefaultCredentials;
			}
			return credentials;
		}

	}
}
