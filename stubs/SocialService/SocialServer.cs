// Stand-in for the Twitter and Facebook services (can't be reached here): a small HTTP server on
// 127.0.0.1 that answers from the data it is given (see sample-data.json):
//   Twitter  GET  /1.1/search/tweets.json            statuses matching q (words, "phrases", OR, -term, from:, to:, lang:, since:, -filter:retweets/replies)
//            GET  /1.1/application/rate_limit_status.json  the account's limits for the asked categories
//            POST /1.1/statuses/filter.json            stream: matching statuses one per line, then keep-alive lines
//            each request must carry a valid OAuth 1.0a signature of a known account, else 401.
//   Facebook GET  /oauth/access_token                  exchanges a user token for a long-lived one
//            GET  /dialog/oauth, /dialog/login          a plain sign-in page that redirects with the user's token
//            GET  /[vX.Y/]{id|me}[/{edge}]?fields=..     Graph objects and edges, restricted to the asked fields
//            an unknown access token gets the OAuthException (code 190).
// Run: mono SocialService.exe data.json [http://127.0.0.1:8181/]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SocialService
{
    public class SocialServer : IDisposable
    {
        readonly JObject _data;
        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, JObject> _rateLimits = new Dictionary<string, JObject>();
        readonly Dictionary<string, string> _longLivedTokens = new Dictionary<string, string>();   // token -> user id
        volatile bool _stopping;

        public SocialServer(string dataJson, string prefix)
        {
            _data = JObject.Parse(dataJson);
            Url = prefix.TrimEnd('/') + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Url { get; }

        public static void Main(string[] args)
        {
            using (var server = new SocialServer(File.ReadAllText(args[0]), args.Length > 1 ? args[1] : "http://127.0.0.1:8181/"))
            {
                Console.WriteLine("Twitter/Facebook stand-in listening on " + server.Url + " (Ctrl+C ends)");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _stopping = true;
            _listener.Close();
        }

        void Listen()
        {
            while (!_stopping)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var query = request.QueryString;
            try
            {
                if (path.StartsWith("/1.1/"))
                {
                    var parameters = new NameValueCollection(query);
                    if (request.HttpMethod == "POST")
                        // Parsed by hand: under Mono, System.Web's HttpUtility swaps the process's configuration
                        // system, which hides the connection strings of a program hosting this server.
                        using (var reader = new StreamReader(request.InputStream))
                            foreach (var pair in reader.ReadToEnd().Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2)))
                                parameters.Add(Uri.UnescapeDataString(pair[0].Replace('+', ' ')), pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : "");
                    var account = TwitterAccount(request, parameters);
                    if (account == null)
                    {
                        Reply(context, 401, new JObject { ["errors"] = new JArray(new JObject { ["code"] = 32, ["message"] = "Could not authenticate you." }) });
                    }
                    else if (path == "/1.1/search/tweets.json")
                    {
                        Use(account, "search", "/search/tweets");
                        var q = parameters["q"] ?? "";
                        // No upper bound is put on count here, whereas Twitter's search caps it at
                        // 100 per page.
                        var count = int.TryParse(parameters["count"], out var c) ? c : 15;
                        var statuses = Statuses().Where(s => Matches(s, q)).Take(count).ToList();
                        Reply(context, 200, new JObject
                        {
                            ["statuses"] = new JArray(statuses),
                            ["search_metadata"] = new JObject
                            {
                                ["query"] = Uri.EscapeDataString(q), ["count"] = count,
                                ["refresh_url"] = "?since_id=" + (statuses.Count == 0 ? "0" : (string)statuses[0]["id_str"] ?? (string)statuses[0]["id"]) + "&q=" + Uri.EscapeDataString(q)
                            }
                        });
                    }
                    else if (path == "/1.1/application/rate_limit_status.json")
                    {
                        Use(account, "application", "/application/rate_limit_status");
                        var resources = new JObject();
                        foreach (var category in (parameters["resources"] ?? "").Split(','))
                            if (Limits(account)[category] != null) resources[category] = Limits(account)[category].DeepClone();
                        Reply(context, 200, new JObject { ["resources"] = resources });
                    }
                    else if (path == "/1.1/statuses/filter.json")
                    {
                        Stream(context, parameters);
                    }
                    else Reply(context, 404, new JObject { ["errors"] = new JArray(new JObject { ["code"] = 34, ["message"] = "Sorry, that page does not exist." }) });
                }
                else if (path == "/oauth/access_token")
                {
                    var app = FindApp(query["client_id"], query["client_secret"]);
                    var userId = UserIdOf(query["fb_exchange_token"]);
                    if (app == null || userId == null || query["grant_type"] != "fb_exchange_token")
                        GraphError(context, "Error validating application or access token.", "OAuthException", 190);
                    else
                    {
                        // This token stays valid for as long as the server runs, and expires_in is
                        // a fixed figure, whereas Facebook's long-lived tokens do expire.
                        var token = "LL" + Guid.NewGuid().ToString("N");
                        lock (_longLivedTokens) _longLivedTokens[token] = userId;
                        Reply(context, 200, new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 5184000 });
                    }
                }
                else if (path == "/dialog/oauth")
                {
                    var html = "<html><body><h3>Log in to Facebook (local stand-in)</h3><form action=\"/dialog/login\">" +
                               "<input type=\"hidden\" name=\"client_id\" value=\"" + WebUtility.HtmlEncode(query["client_id"]) + "\"/>" +
                               "<input type=\"hidden\" name=\"redirect_uri\" value=\"" + WebUtility.HtmlEncode(query["redirect_uri"]) + "\"/>" +
                               "User id <input name=\"user\"/><br/>Password <input type=\"password\" name=\"password\"/><br/><input type=\"submit\" value=\"Log in\"/></form></body></html>";
                    Reply(context, 200, html, "text/html");
                }
                else if (path == "/dialog/login")
                {
                    var user = (_data["facebook"]?["users"] as JArray ?? new JArray()).FirstOrDefault(u => (string)u["id"] == query["user"] && (string)u["password"] == query["password"]);
                    // The redirect_uri is used as given, without Facebook's check that it is
                    // registered for the app, and no app secret is asked for.
                    context.Response.Redirect(query["redirect_uri"] + (user == null || FindApp(query["client_id"], null) == null
                        ? "#error=access_denied&error_description=" + Uri.EscapeDataString("Wrong user, password or app")
                        : "#access_token=" + Uri.EscapeDataString((string)user["accessToken"]) + "&expires_in=3600"));
                    context.Response.Close();
                }
                else Graph(context, path, query);
            }
            catch (Exception exc)
            {
                try { Reply(context, 500, new JObject { ["errors"] = new JArray(new JObject { ["code"] = 131, ["message"] = exc.Message }) }); } catch { }
            }
        }

        // ---- Twitter ----

        JObject TwitterAccount(HttpListenerRequest request, NameValueCollection parameters)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("OAuth ")) return null;
            var oauth = header.Substring(6).Split(',').Select(p => p.Trim().Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1].Trim('"')));
            var account = (_data["twitter"]?["accounts"] as JArray ?? new JArray()).Cast<JObject>().FirstOrDefault(a =>
                (string)a["consumerKey"] == oauth["oauth_consumer_key"] && (string)a["accessToken"] == oauth["oauth_token"]);
            if (account == null || !oauth.TryGetValue("oauth_signature", out var signature)) return null;
            // Only the signature is checked. Twitter also rejects stale oauth_timestamp values and
            // reused nonces, which pass here.
            var all = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var kv in oauth.Where(kv => kv.Key != "oauth_signature")) all[Escape(kv.Key)] = Escape(kv.Value);
            foreach (string key in parameters) all[Escape(key)] = Escape(parameters[key]);
            var url = request.Url.GetLeftPart(UriPartial.Path);
            var baseString = request.HttpMethod + "&" + Escape(url) + "&" + Escape(string.Join("&", all.Select(kv => kv.Key + "=" + kv.Value)));
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Escape((string)account["consumerSecret"]) + "&" + Escape((string)account["accessTokenSecret"]))))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))) == signature ? account : null;
            }
        }

        static string Escape(string s) => Uri.EscapeDataString(s ?? "");

        JObject Limits(JObject account)
        {
            lock (_rateLimits)
            {
                var key = (string)account["accessToken"];
                if (!_rateLimits.ContainsKey(key)) _rateLimits[key] = (JObject)(_data["twitter"]?["rateLimits"]?.DeepClone() ?? new JObject());
                return _rateLimits[key];
            }
        }

        void Use(JObject account, string category, string resource)
        {
            lock (_rateLimits)
            {
                var limit = Limits(account)[category]?[resource];
                // Remaining only counts down to zero and is never reset, and no request is refused
                // at zero. Twitter restores limits each window and answers 429 once they are
                // spent.
                if (limit != null) limit["remaining"] = Math.Max(0, (int)limit["remaining"] - 1);
            }
        }

        IEnumerable<JObject> Statuses() =>
            (_data["twitter"]?["statuses"] as JArray ?? new JArray()).Cast<JObject>().OrderByDescending(s => (decimal)s["id"]);

        static string TextOf(JObject status) => ((string)status["full_text"] ?? (string)status["text"] ?? "").ToLowerInvariant();

        /// <summary>
        /// Twitter's search operators: words and "phrases" must all be in the text, a OR b, -term
        /// excludes, from:/to:/lang:/since:, -filter:retweets and -filter:replies, geocode:latitude,longitude,radius
        /// (km or mi) around the status's coordinates.
        /// </summary>
        static bool Matches(JObject status, string query)
        {
            var terms = System.Text.RegularExpressions.Regex.Matches(query, "-?\"[^\"]*\"|\\S+").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).ToList();
            var groups = new List<List<string>>();
            for (int i = 0; i < terms.Count; i++)
            {
                if (terms[i] == "OR" && groups.Count > 0 && i + 1 < terms.Count) groups[groups.Count - 1].Add(terms[++i]);
                else groups.Add(new List<string> { terms[i] });
            }
            return groups.All(g => g.Any(t => t.StartsWith("-") && t.Length > 1 ? !Term(status, t.Substring(1)) : Term(status, t)));
        }

        static bool Term(JObject status, string term)
        {
            int colon = term.IndexOf(':');
            string op = colon > 0 ? term.Substring(0, colon).ToLowerInvariant() : "", value = colon > 0 ? term.Substring(colon + 1) : term;
            switch (op)
            {
                case "from": return string.Equals((string)status["user"]?["screen_name"], value, StringComparison.OrdinalIgnoreCase);
                case "to": return string.Equals((string)status["in_reply_to_screen_name"], value, StringComparison.OrdinalIgnoreCase);
                case "lang": return string.Equals((string)status["lang"], value, StringComparison.OrdinalIgnoreCase);
                case "since": return DateTime.ParseExact((string)status["created_at"], "ddd MMM dd HH:mm:ss '+0000' yyyy", CultureInfo.InvariantCulture) >= DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                case "filter": return value == "retweets" ? status["retweeted_status"] != null : value == "replies" ? status["in_reply_to_status_id"] != null : TextOf(status).Contains(term.ToLowerInvariant());
                case "geocode": return Near(status, value.Split(','));
                default: return TextOf(status).Contains(term.Trim('"').ToLowerInvariant());
            }
        }

        /// <summary>The status's coordinates ([longitude, latitude]) lie within the radius around the latitude and longitude.</summary>
        static bool Near(JObject status, string[] geocode)
        {
            var point = status["coordinates"]?["coordinates"] as JArray;
            if (point == null || geocode.Length != 3) return false;
            double D(string text) => double.Parse(text, CultureInfo.InvariantCulture);
            double rad = Math.PI / 180, lat1 = D(geocode[0]) * rad, lat2 = (double)point[1] * rad, dLat = lat2 - lat1, dLon = ((double)point[0] - D(geocode[1])) * rad;
            double radius = D(geocode[2].Substring(0, geocode[2].Length - 2)) * (geocode[2].EndsWith("mi") ? 1.609344 : 1);
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(a)) <= radius;
        }

        void Stream(HttpListenerContext context, NameValueCollection parameters)
        {
            var track = (parameters["track"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var follow = (parameters["follow"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var language = (parameters["language"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Twitter's filter stream delivers only new statuses and rejects a request with no
            // track, follow or locations. This replays every stored status, oldest first; with no
            // filter it sends them all, and locations is not read.
            var statuses = Statuses().Reverse().Where(s =>
                (track.Length == 0 && follow.Length == 0
                 || track.Any(phrase => Matches(s, phrase))
                 || follow.Contains((string)s["user"]?["id_str"]))
                && (language.Length == 0 || language.Contains((string)s["lang"]))).ToList();
            var response = context.Response;
            response.ContentType = "application/json";
            response.SendChunked = true;
            try
            {
                var output = response.OutputStream;
                foreach (var line in statuses.Select(s => s.ToString(Formatting.None) + "\r\n").Concat(KeepAlive()))
                {
                    var bytes = Encoding.UTF8.GetBytes(line);
                    output.Write(bytes, 0, bytes.Length);
                    output.Flush();
                }
            }
            catch { }   // the client went away
            try { response.Close(); } catch { }
        }

        IEnumerable<string> KeepAlive()
        {
            while (!_stopping)
            {
                Thread.Sleep(1000);
                yield return "\r\n";
            }
        }

        // ---- Facebook ----

        JObject FindApp(string appId, string appSecret) => (_data["facebook"]?["apps"] as JArray ?? new JArray()).Cast<JObject>()
            .FirstOrDefault(a => (string)a["appId"] == appId && (appSecret == null || (string)a["appSecret"] == appSecret));

        string UserIdOf(string accessToken)
        {
            lock (_longLivedTokens)
                if (accessToken != null && _longLivedTokens.TryGetValue(accessToken, out var id)) return id;
            return (string)(_data["facebook"]?["users"] as JArray ?? new JArray()).FirstOrDefault(u => (string)u["accessToken"] == accessToken)?["id"];
        }

        void Graph(HttpListenerContext context, string path, NameValueCollection query)
        {
            var userId = UserIdOf(query["access_token"]);
            if (userId == null)
            {
                GraphError(context, "Invalid OAuth access token.", "OAuthException", 190);
                return;
            }
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (parts.Count > 0 && parts[0].StartsWith("v") && parts[0].Contains(".")) parts.RemoveAt(0);
            if (parts.Count == 0 || parts.Count > 2)
            {
                GraphError(context, "Unknown path components: " + path, "OAuthException", 2500);
                return;
            }
            var id = parts[0] == "me" ? userId : parts[0];
            var item = _data["facebook"]?["objects"]?[id] as JObject;
            if (item == null)
            {
                GraphError(context, "Unsupported get request. Object with ID '" + id + "' does not exist", "GraphMethodException", 100);
                return;
            }
            var fields = (query["fields"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Count == 1)
            {
                Reply(context, 200, Select(item, fields));
                return;
            }
            var edge = item[parts[1]] as JArray;
            if (edge == null)
            {
                GraphError(context, "Tried accessing nonexisting field (" + parts[1] + ")", "OAuthException", 100);
                return;
            }
            var limit = int.TryParse(query["limit"], out var l) ? l : 25;
            // No paging object or cursors are added, unlike the Graph API, so a client cannot page
            // past limit.
            Reply(context, 200, new JObject { ["data"] = new JArray(edge.Cast<JObject>().Take(limit).Select(e => Select(e, fields))) });
        }

        static JObject Select(JObject item, string[] fields)
        {
            var result = new JObject();
            // With no fields, every property that is not an array is returned, whereas the Graph
            // API returns only a small default set such as id and name. With fields, id is always
            // kept.
            foreach (var p in item.Properties())
                if (fields.Length == 0 ? !(p.Value is JArray) : (p.Name == "id" || fields.Contains(p.Name)))
                    result[p.Name] = p.Value.DeepClone();
            return result;
        }

        static void GraphError(HttpListenerContext context, string message, string type, int code) =>
            Reply(context, 400, new JObject { ["error"] = new JObject { ["message"] = message, ["type"] = type, ["code"] = code } });

        static void Reply(HttpListenerContext context, int status, JObject body) => Reply(context, status, body.ToString(Formatting.None), "application/json");

        static void Reply(HttpListenerContext context, int status, string body, string contentType)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
