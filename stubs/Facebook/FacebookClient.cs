// Stand-in for the Facebook SDK for .NET (outside library that can't be had): FacebookClient.Get,
// JsonObject and the three exception types. Requests go to the Graph stand-in whose address is the
// setting FacebookGraphUrl (environment variable FACEBOOK_GRAPH_URL or appSettings key; default
// http://127.0.0.1:8181/); an absolute Graph address keeps only its path and query.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public class FacebookApiException : Exception
    {
        internal FacebookApiException(string message) : base(message) { }
    }

    public class FacebookOAuthException : FacebookApiException
    {
        internal FacebookOAuthException(string message) : base(message) { }
    }

    public class FacebookApiLimitException : FacebookApiException
    {
        internal FacebookApiLimitException(string message) : base(message) { }
    }

    /// <summary>A Graph object; ToString gives it back as JSON.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => JsonConvert.SerializeObject(this);
    }

    public class FacebookClient
    {
        readonly string _accessToken;

        public FacebookClient(string accessToken) { _accessToken = accessToken; }

        public string AppId { get; set; }
        public string AppSecret { get; set; }
        public string Version { get; set; }

        public object Get(string path)
        {
            var baseUrl = (Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL") ?? ConfigurationManager.AppSettings["FacebookGraphUrl"] ?? "http://127.0.0.1:8181/").TrimEnd('/');
            if (Uri.TryCreate(path, UriKind.Absolute, out var absolute))
                path = absolute.PathAndQuery;
            else
                path = (string.IsNullOrEmpty(Version) ? "" : "/" + Version) + "/" + path.TrimStart('/');
            var url = baseUrl + path + (path.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(_accessToken ?? "");
            try
            {
                using (var response = WebRequest.Create(url).GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return ToObject(JToken.Parse(reader.ReadToEnd()));
                }
            }
            catch (WebException exc) when (exc.Response != null)
            {
                string body;
                using (var reader = new StreamReader(exc.Response.GetResponseStream())) body = reader.ReadToEnd();
                var error = JObject.Parse(body)["error"];
                var message = "(" + (string)error["type"] + " - #" + (int)error["code"] + ") " + (string)error["message"];
                if ((string)error["type"] == "OAuthException" && (int)error["code"] == 190) throw new FacebookOAuthException(message);
                if ((int)error["code"] == 4 || (int)error["code"] == 17) throw new FacebookApiLimitException(message);
                throw new FacebookApiException(message);
            }
        }

        static object ToObject(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    var result = new JsonObject();
                    foreach (var p in o.Properties()) result[p.Name] = ToObject(p.Value);
                    return result;
                // JSON arrays come back here as a plain List<object>, whereas the SDK returns its
                // own JsonArray type, which itself derives from List<object>.
                case JArray a:
                    return a.Select(ToObject).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
