/*
 * Downloads a remote file to a local path when it has changed, choosing a handler by URI scheme:
 * file paths are copied directly, HTTP/HTTPS uses conditional GET with ETag or Last-Modified, and
 * FTP compares the server's MDTM timestamp first. The public string overload parses the location
 * and hands it to the private dispatcher, which routes to FileGet, HttpGet or FtpGet. Each handler
 * updates the caller's last-modified value (and, for HTTP, the ETag) by reference, so the caller
 * can pass them back on the next poll. Errors come back as a message through sResult, and the
 * boolean result is true only when sLocal was written. WriteStreamToFile, CreateProxy and
 * CreateCredentials are shared helpers used by the network handlers.
 */
using System;
using System.Net;
using System.IO;
using System.Diagnostics;

namespace JalteDor
{
    public class FileRequestUtil
    {
     
        /// <summary>
        /// Sends a HEAD request and copies the response's Last-Modified into dt only on 200 or 202,
        /// so any other outcome leaves the caller's value unchanged. A failure while fetching the
        /// response puts its message in sResult. The request is created and configured outside the
        /// try, so errors there reach the caller instead.
        /// </summary>
        private static void HttpTryGetTimeStamp(Uri uri, ref DateTime dt, out String sResult, string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword)
        {
                sResult = "";

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "Head";
                request.Accept = "*/*";
                request.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);

                if (userName != null && password != null)
                {
                    request.Credentials = new NetworkCredential(userName, password);
                }
                try
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        if (request.HaveResponse)
                        {
                            if ((response.StatusCode == HttpStatusCode.OK) || (response.StatusCode == HttpStatusCode.Accepted))
                            {
                                dt = response.LastModified;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    sResult = ex.Message;
                }                   
        }


        /// <summary>
        /// Returns false with no message when the string cannot be parsed as a URI, because sResult
        /// is set to empty before the parse. Relative URIs are accepted here and fail later in the
        /// dispatcher.
        /// </summary>
        public static bool UniversalGet(string sRemoteLocation, string sLocal, 
            ref DateTime rdtLastModified, ref string rsEtag, out String sResult, bool bDownloadUnconditionally, 
            string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword, bool resumeDownload)
        {
                sResult = "";
                Uri uri;

                if (Uri.TryCreate(sRemoteLocation, UriKind.RelativeOrAbsolute, out uri) &&
                   UniversalGet(uri, sLocal, ref rdtLastModified, ref rsEtag, out sResult, bDownloadUnconditionally, userName, password, proxyAddress, proxyUserName, proxyPassword, resumeDownload))
                    return true;
                else
                    return false;
        }

        /// <summary>
        /// Reading Scheme on a relative URI throws, and the catch turns that into sResult. An
        /// unknown scheme sets sResult to null rather than a message, so callers can tell it apart
        /// from an empty string or an error text.
        /// </summary>
        private static bool UniversalGet(Uri uri, string sLocal, 
            ref DateTime rdtLastModified, ref string rsEtag, 
            out String sResult, bool bDownloadUnconditionally, 
            string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword, bool resumeDownload)
        {
            try
            {
                if (uri.Scheme == Uri.UriSchemeFile)
                {
                    return FileGet(uri, 
                        sLocal, 
                        ref rdtLastModified, 
                        out sResult, 
                        userName, 
                        password, 
                        bDownloadUnconditionally);
                }
                else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    return HttpGet(uri, 
                        sLocal, 
                        ref rdtLastModified, 
                        ref rsEtag, 
                        out sResult, 
                        bDownloadUnconditionally, 
                        userName, 
                        password, 
                        proxyAddress, 
                        proxyUserName,
                        proxyPassword,
                        resumeDownload);
                }
                else if (uri.Scheme == Uri.UriSchemeFtp)
                {
                    return FtpGet(uri, 
                        sLocal, 
                        ref rdtLastModified, 
                        out sResult, 
                        bDownloadUnconditionally, 
                        userName, 
                        password, 
                        proxyAddress,
                        proxyUserName,
                        proxyPassword);
                }
                else
                {
                    sResult = null;
                }
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
            }
            return false;
        }


        //Process HTTP download based on changed and unchanged data
        //HTTP 1.1 return codes can be found here http://en.wikipedia.org/wiki/Http_return_codes
        //Entity Tag - http://en.wikipedia.org/wiki/HTTP_ETag
        public static bool HttpGet(Uri uriRemoteLocation, string sLocal, 
            ref DateTime rdtLastModified, ref string rsEtag, 
            out String sResult, bool bDownloadUnconditionally, 
            string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword, bool resumeDownload)
        {
            // The download goes into a temporary file first, so a failed or partial transfer does
            // not overwrite sLocal. GetTempFileName creates that file immediately, which is why
            // the existence check below is true on the first pass.
            bool bResult = false;
            var localTemporaryFile = System.IO.Path.GetTempFileName();
            try
            {
                sResult = null;
                bool retry = false;
                System.Version httpVersion = HttpVersion.Version11;
                // The loop runs once by default because retry is set true at the top of each pass.
                // A pass that sets retry back to false causes another attempt: either a fallback
                // to HTTP/1.0 or a restart after a rejected range.
                while (!retry)
                {
                    retry = true;
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uriRemoteLocation);
                    httpWebRequest.Method = "GET";
                    httpWebRequest.Accept = "*/*";
                    httpWebRequest.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);
                    httpWebRequest.Credentials = CreateCredentials(userName, password);
                    httpWebRequest.ProtocolVersion = httpVersion;
                    httpWebRequest.UserAgent = "Cylerio";
                    long fileStreamStartPosition = 0;

                    if (System.IO.File.Exists(localTemporaryFile))
                    {
                        if (resumeDownload)
                        {
                            var fileInfo = new System.IO.FileInfo(localTemporaryFile);
                            fileStreamStartPosition = fileInfo.Length;
                            // Requests the bytes from the current temp-file length onward, for
                            // example 4096 when 4096 bytes are already present. Forcing
                            // bDownloadUnconditionally keeps conditional headers from producing a
                            // 304 on a resumed transfer, and the flag stays true for later passes.
                            httpWebRequest.AddRange((int)fileStreamStartPosition);
                            bDownloadUnconditionally = true;
                        }
                    }

                    if (!bDownloadUnconditionally)
                    {
                        // An ETag takes precedence over the date. TrimStart removes every leading
                        // 'W' and '/' character, so a weak tag W/"a1" is sent as "a1" in quotes.
                        if (!String.IsNullOrEmpty(rsEtag))
                        {
                            httpWebRequest.Headers.Add("If-None-Match", rsEtag.TrimStart(new char[2] { 'W', '/' }));
                        }
                        else
                        {
                            httpWebRequest.IfModifiedSince = rdtLastModified;
                        }
                    }
                    try
                    {
                        using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                        {
                            if (httpWebRequest.HaveResponse)
                            {
                                if ((httpWebResponse.StatusCode == HttpStatusCode.OK) ||
                                    (httpWebResponse.StatusCode == HttpStatusCode.Accepted) ||
                                    (httpWebResponse.StatusCode == HttpStatusCode.PartialContent)
                                    )
                                {
                                    // A 206 response appends at the resume offset, while 200 or
                                    // 202 rewrites the temp file from the start because the server
                                    // sent the whole body.
                                    if (WriteStreamToFile(httpWebResponse.GetResponseStream(), localTemporaryFile,
                                                          httpWebResponse.StatusCode == HttpStatusCode.PartialContent ? fileStreamStartPosition : 0))
                                    {
                                        bResult = true;
                                        // The local file is overwritten only after the full body
                                        // has been written to the temp file.
                                        System.IO.File.Copy(localTemporaryFile, sLocal, true);
                                        rdtLastModified = httpWebResponse.LastModified;
                                        if (rsEtag != httpWebResponse.Headers["ETag"])
                                        {
                                            rsEtag = httpWebResponse.Headers["ETag"];
                                        }
                                        try
                                        {
                                            System.IO.File.Delete(localTemporaryFile);
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine("Utils::HttpGet: Exception Deleting " +
                                                                               localTemporaryFile + ": " + ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        System.Diagnostics.Trace.WriteLine(httpWebResponse.StatusDescription);
                                        // If writing the body fails, the request is retried once
                                        // as HTTP/1.0. After that fallback, httpVersion no longer
                                        // equals 1.1, so a second failure ends the loop with
                                        // bResult false.
                                        if (httpVersion == HttpVersion.Version11)
                                        {
                                            httpVersion = HttpVersion.Version10;
                                            retry = false;
                                        }
                                    }
                                }
                                else
                                {
                                    sResult = String.Format("Utils::HttpGet:StatusCode = {0}", httpWebResponse.StatusCode);
                                    System.Diagnostics.Trace.WriteLine(sResult);
                                }
                            }
                        }
                    }
                    catch (WebException ex)
                    {
                        // HttpWebRequest raises 304 Not Modified as a WebException. That case
                        // leaves sResult null and returns false, which means "unchanged" rather
                        // than an error.
                        var webResponse = (HttpWebResponse)ex.Response;
                        if (webResponse != null)
                        {
                            if (webResponse.StatusCode != HttpStatusCode.NotModified)
                            {
                                // A 416 means the resume offset is past the end of the remote
                                // file. Clearing resumeDownload and retry makes the next pass
                                // request the whole file without a range.
                                if (webResponse.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                                {
                                    retry = false;
                                    resumeDownload = false;
                                }
                                else
                                {
                                    sResult = ex.Message;    
                                }                                
                            }
                        }
                        else
                        {
                            sResult = ex.Message;
                        }
                    }
                    catch (Exception ex)
                    {
                        sResult = ex.Message;
                    }                    
                }
            }
            finally
            {
                // Runs on every exit path. File.Delete does not throw when the file has already
                // been removed after a successful copy.
                System.IO.File.Delete(localTemporaryFile);    
            }

            return bResult;
        }

        /// <summary>
        /// When both credentials are given, the directory containing the file is mapped as a share
        /// before access and unmapped in the finally block. A mapping failure returns false
        /// immediately with its message.
        /// </summary>
        private static bool FileGet(Uri uri, string sLocal, 
                                     ref DateTime rdtLastModified, out String sResult, string userName, string password, bool bDownloadUnconditionally)
        {
            sResult = "";
            NetworkDrive networkDrive = null;
            string sharePath = System.IO.Path.GetDirectoryName(uri.LocalPath);
            if (userName != null && password != null)
            {
                try
                {
                    networkDrive = new NetworkDrive
                    { ShareName = sharePath };

                    networkDrive.MapDrive(userName, password);
                }
                catch (Exception ex)
                {
                    sResult = ex.Message;
                    return false;
                }
            }
            try
            {
                DateTime dt = System.IO.File.GetLastWriteTime(uri.LocalPath);
                // Copies only when forced or when the source is strictly newer than the caller's
                // timestamp. An equal or older file returns false with an empty sResult.
                if (
                        (bDownloadUnconditionally) ||
                        (rdtLastModified < dt)
                    )
                {
                    System.IO.File.Copy(uri.LocalPath, sLocal, true);
                    rdtLastModified = dt;
                    return true;
                }
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
            }
            finally
            {
                if (networkDrive != null)
                {
                    networkDrive.UnMapDrive();
                }
            }
            return false;
        }

        private static bool FtpGet(Uri uri, string sLocal, ref DateTime rdtLastModified, out String sResult, 
                                    bool bDownloadUnconditionally, string userName, string password, string proxyAddress, string proxyUserName, string proxyPassword)
        {
            sResult = "";
            // The MDTM request asks the server for the file's modification time. Any failure is
            // swallowed and dt keeps the earliest file time. The date test below then passes only
            // when rdtLastModified is earlier still, such as a default DateTime, unless the
            // download is forced.
            DateTime dt = DateTime.FromFileTime(0);
            try
            {    
                var ftpWebRequest = (FtpWebRequest)WebRequest.Create(uri);
                ftpWebRequest.Method = "MDTM";
                ftpWebRequest.Credentials = CreateCredentials(userName, password);
                ftpWebRequest.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);

                using (var ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse())
                {
                    dt = ftpWebResponse.LastModified;
                }
            }
            catch(Exception)
            {
            }

            try
            {
                if(bDownloadUnconditionally || rdtLastModified < dt)
                {
                    // A GUID name with the local file's extension gives a distinct temporary file
                    // per call in the system temp folder.
                    string newFileName = Path.ChangeExtension(Guid.NewGuid().ToString(), Path.GetExtension(sLocal));
                    string filePath = Path.Combine(Path.GetTempPath(), newFileName);
                    // No method is set on this second request, so it uses the default FTP request
                    // method. The transfer reuses the same credentials and proxy as the timestamp
                    // query.
                    var webRequest = WebRequest.Create(uri);
                    webRequest.Credentials = CreateCredentials(userName,password);
                    webRequest.Proxy = CreateProxy(proxyAddress, proxyUserName, proxyPassword);
                    using (var webResponse = webRequest.GetResponse())
                    {
                        // A failed write leaves sLocal untouched and reports an error.
                        if (!WriteStreamToFile(webResponse.GetResponseStream(), filePath, 0))
                        {
                            System.IO.File.Delete(filePath);
                            sResult = "FileRequestUtil::FtpGet: writing the downloaded stream failed";
                            return false;
                        }
                        System.IO.File.Copy(filePath, sLocal, true);
                        rdtLastModified = dt;
                        // Stamps the local copy with the server time, so later write-time checks
                        // on sLocal match the value returned in rdtLastModified.
                        System.IO.File.SetLastWriteTime(sLocal, rdtLastModified);
                    }
                    System.IO.File.Delete(filePath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Copies the stream to filePath and returns false if the copy throws. Only whether
        /// position is zero matters: zero truncates or creates the file, and any other value
        /// appends to the end, whatever the file's length. Disposing the reader also disposes the
        /// source stream.
        /// </summary>
        public static bool WriteStreamToFile(Stream stream, string filePath, long position)
        {
            bool result = false;

            using (var bReader = new BinaryReader(stream))
            {
                // The file is opened before the try, so an error opening it reaches the caller
                // instead of returning false.
                Stream oStream = position == 0
                                     ? new FileStream(filePath, System.IO.FileMode.Create,
                                                      System.IO.FileAccess.Write)
                                     : new FileStream(filePath, System.IO.FileMode.Append,
                                                      System.IO.FileAccess.Write);

                try
                {
                    using (var bWriter = new BinaryWriter(oStream))
                    {
                        byte[] bytes;

                        do
                        {
                            // ReadBytes returns fewer than 1024 bytes only at the end of the
                            // stream. A short or empty chunk therefore ends the loop after it is
                            // written, and an exactly 1024-byte file ends with one extra empty
                            // read.
                            bytes = bReader.ReadBytes(1024);
                            bWriter.Write(bytes);
                        } while (bytes.Length == 1024);

                        result = true;
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("FileRequestUtil::WriteStreamToFile:Exception " + e.Message);
                }
                finally
                {
                    // Closes the file even when writing fails. The BinaryWriter's own dispose may
                    // close it first, and a second close does nothing.
                    oStream.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// A null address means no proxy. An empty string uses the process-wide default proxy and
        /// sets credentials on that shared object, which other requests also see. Any other value
        /// builds a proxy for that address.
        /// </summary>
        public static IWebProxy CreateProxy(string proxyAddress, string proxyUserName, string proxyPassword)
        {
            
            if(proxyAddress == null)
            {
                return null;    
            }
            else if(proxyAddress == "")
            {
                var proxy = WebRequest.DefaultWebProxy;
                proxy.Credentials = CreateCredentials(proxyUserName, proxyPassword);
                return proxy;
            }
            else
            {
                var proxy = new WebProxy(proxyAddress);
                proxy.Credentials = CreateCredentials(proxyUserName, proxyPassword);
                return proxy;
            }
        }

        /// <summary>
        /// Both values must be non-null to build explicit credentials. Otherwise the current
        /// process identity is used, including when only one of the two is given.
        /// </summary>
        public static ICredentials CreateCredentials(string userName, string password)
        {
            if (userName != null && password != null)
            {
                return new NetworkCredential(userName, password);
            }
            else
            {
                return CredentialCache.DefaultCredentials;
            }            
        }
    }    
}
