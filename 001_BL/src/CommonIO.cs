using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using SyriVik;
using Cylerio.CommonLibrary.Extensions;

namespace BL
{
    /// <summary>
    /// File and web requests shared by the transformations and filters.
    /// </summary>
    public static class CommonIO
    {
        /// <summary>
        /// When false (the configuration program's tests), the fetch state of sources is not
        /// saved to the database.
        /// </summary>
        public static bool SaveToDb = true;

        /// <summary>Copies sourcePath over targetPath; a null target (no destination) copies nothing.</summary>
        public static void CopyFile(string targetPath, string sourcePath)
        {
            CopyFile(null, targetPath, sourcePath);
        }

        /// <summary>
        /// Copies sourcePath over targetPath; with enabled authentication the target's folder is
        /// mapped as a network drive first.
        /// </summary>
        public static void CopyFile(DTO.Authentication authentication, string targetPath, string sourcePath)
        {
            // A blank target returns before any drive is mapped, so nothing is mapped and nothing
            // is copied.
            if (targetPath.IsNullOrBlanc())
            {
                return;
            }
            JalteDor.NetworkDrive networkDrive = null;
            try
            {
                if (authentication != null && authentication.AuthenticationEnabled)
                {
                    // The share mapped is the target's folder, so the credentials apply to the
                    // destination and not to the source.
                    networkDrive = new JalteDor.NetworkDrive { ShareName = Path.GetDirectoryName(targetPath) };
                    networkDrive.MapDrive(authentication.UserId, authentication.PassWord);
                }
                File.Copy(sourcePath, targetPath, true);
            }
            finally
            {
                // Runs even when the copy throws, so a mapped drive is never left behind. It stays
                // null when authentication is off.
                networkDrive?.UnMapDrive();
            }
        }

        /// <summary>
        /// Sends the REST request (verb, headers one per line as "name: value", body) and returns
        /// the answer. With OAuth2 enabled an access token is fetched first when there is none or
        /// a new one is wanted for each request, and once more when the server refuses the token
        /// (401); a new token sets AccessTokenChanged, a new refresh token is put in the token
        /// request's body and sets RefreshTokenChanged. lastModified is sent as If-Modified-Since
        /// unless it is MinValue; a 304 answer throws FileNotModifiedException. Any other failure
        /// becomes an ApplicationException, the step's error.
        /// </summary>
        public static byte[] DoHttpWebRequestWithOAuth2(DTO.RestApiData restApiData, int timeoutSec, DTO.Proxy proxy, DTO.Authentication authentication, ref DateTime lastModified, CancellationToken token)
        {
            try
            {
                token.ThrowIfCancellationRequested();
                DTO.Oauth2Data oauth2 = restApiData.OAuth2Enabled ? restApiData.Oauth2Data : null;
                // A token is fetched up front only when none is stored or a new one is wanted on
                // every request. Otherwise the stored token is tried first.
                if (oauth2 != null && (oauth2.GenerateNewToken || oauth2.AccessToken.IsNullOrBlanc()))
                {
                    GetOAuth2AccessToken(oauth2, timeoutSec, proxy, token);
                }
                try
                {
                    return DoHttpWebRequest(restApiData, oauth2, timeoutSec, proxy, authentication, ref lastModified, token);
                }
                catch (WebException ex) when (oauth2 != null && (ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // A 401 gets exactly one new token and one retry. A second 401 is not caught
                    // here and leaves as an ApplicationException.
                    GetOAuth2AccessToken(oauth2, timeoutSec, proxy, token);
                    return DoHttpWebRequest(restApiData, oauth2, timeoutSec, proxy, authentication, ref lastModified, token);
                }
            }
            catch (Exception ex) when (!(ex is ApplicationException || ex is FileNotModifiedException || ex is OperationCanceledException || ex is ObjectDisposedException))
            {
                // ApplicationException, the 304 signal and cancellation pass through unchanged.
                // Everything else is wrapped with the "HttpRequest: " prefix.
                throw new ApplicationException("HttpRequest: " + ex.Message, ex);
            }
        }

        private static byte[] DoHttpWebRequest(DTO.RestApiData restApiData, DTO.Oauth2Data oauth2, int timeoutSec, DTO.Proxy proxy, DTO.Authentication authentication, ref DateTime lastModified, CancellationToken token)
        {
            // A blank verb falls back to GET.
            HttpWebRequest request = CreateRequest(restApiData.Url, restApiData.Verb.IsNullOrBlanc() ? "GET" : restApiData.Verb, timeoutSec, proxy);
            if (authentication != null && authentication.AuthenticationEnabled)
            {
                request.Credentials = FileRequestUtil.CreateCredentials(authentication.UserId, authentication.PassWord);
            }
            // Headers are split on CR and LF with empty lines dropped. A line without a colon, or
            // one that starts with a colon, is skipped. Content-Type and Accept are restricted on
            // HttpWebRequest and must go through their properties; setting them in Headers throws.
            foreach (string line in (restApiData.Headers ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    string name = line.Substring(0, colon).Trim();
                    string value = line.Substring(colon + 1).Trim();
                    if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = value;
                    else if (name.Equals("Accept", StringComparison.OrdinalIgnoreCase)) request.Accept = value;
                    else request.Headers[name] = value;
                }
            }
            if (oauth2 != null)
            {
                // This is set after the listed headers, so it overrides any Authorization line in
                // them.
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + oauth2.AccessToken;
            }
            if (lastModified != DateTime.MinValue)
            {
                request.IfModifiedSince = lastModified;
            }
            // A GET never sends a body, even when one is configured.
            if (request.Method != "GET" && !restApiData.Body.IsNullOrBlanc())
            {
                WriteBody(request, restApiData.Body);
            }
            token.ThrowIfCancellationRequested();
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    // The date is only taken when the server sends Last-Modified. Otherwise the
                    // previous value is kept and is sent again next time.
                    if (response.Headers[HttpResponseHeader.LastModified] != null)
                    {
                        lastModified = response.LastModified;
                    }
                    return memory.ToArray();
                }
            }
            catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotModified)
            {
                // HttpWebRequest reports a 304 as a WebException. It becomes the not-modified
                // signal, not an error.
                throw new FileNotModifiedException(restApiData.Url + " has not modified since last time " + lastModified);
            }
        }

        /// <summary>Posts the token request's body to its url and keeps the access token (and refresh token) it answers.</summary>
        private static void GetOAuth2AccessToken(DTO.Oauth2Data oauth2, int timeoutSec, DTO.Proxy proxy, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            HttpWebRequest request = CreateRequest(oauth2.Url, "POST", timeoutSec, proxy);
            // A body starting with "{" is sent as JSON; anything else is sent as a form, such as
            // "grant_type=...&refresh_token=...".
            request.ContentType = (oauth2.Body ?? "").TrimStart().StartsWith("{") ? "application/json" : "application/x-www-form-urlencoded";
            WriteBody(request, oauth2.Body ?? "");
            string answer;
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                answer = reader.ReadToEnd();
            }
            JObject json = JObject.Parse(answer);
            string accessToken = (string)json["access_token"];
            if (accessToken.IsNullOrBlanc())
            {
                throw new ApplicationException("No access token received from " + oauth2.Url);
            }
            oauth2.AccessToken = accessToken;
            oauth2.AccessTokenChanged = true;
            string refreshToken = (string)json["refresh_token"];
            if (!refreshToken.IsNullOrBlanc() && oauth2.Body != null)
            {
                // This replaces the value after refresh_token= or "refresh_token": with the new
                // token. "grant_type=refresh_token&refresh_token=abc" only changes "abc", because
                // the first occurrence is followed by "&", not "=" or ":".
                string body = Regex.Replace(oauth2.Body, "(refresh_token\"?\\s*[=:]\\s*\"?)[^&\"\\s]*", m => m.Groups[1].Value + refreshToken);
                // If the body holds no refresh_token field it stays equal, and RefreshTokenChanged
                // is not set.
                if (body != oauth2.Body)
                {
                    oauth2.Body = body;
                    oauth2.RefreshTokenChanged = true;
                }
            }
        }

        private static HttpWebRequest CreateRequest(string url, string verb, int timeoutSec, DTO.Proxy proxy)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = verb;
            request.UserAgent = "Cylerio";
            if (timeoutSec > 0)
            {
                // Seconds become milliseconds, so 30 gives 30000. Zero or a negative value keeps
                // the framework defaults.
                request.Timeout = timeoutSec * 1000;
                request.ReadWriteTimeout = timeoutSec * 1000;
            }
            if (proxy != null && proxy.ProxyEnabled)
            {
                // The port is appended when present, e.g. "proxy" and 8080 give "proxy:8080".
                request.Proxy = FileRequestUtil.CreateProxy(proxy.ProxyAddress + (proxy.ProxyPort.HasValue ? ":" + proxy.ProxyPort : ""),
                    proxy.ProxyAuthenticationEnabled ? proxy.ProxyUserName : null, proxy.ProxyAuthenticationEnabled ? proxy.ProxyPassword : null);
            }
            return request;
        }

        private static void WriteBody(HttpWebRequest request, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            // JSON is only the fallback when neither a header nor the token request set a type.
            if (request.ContentType == null)
            {
                request.ContentType = "application/json";
            }
            // ContentLength counts bytes, not characters ("é" is 2 bytes in UTF-8). It must be set
            // before the request stream is opened.
            request.ContentLength = bytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
