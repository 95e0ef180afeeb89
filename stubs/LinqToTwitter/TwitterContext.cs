// Stand-in for LINQ to Twitter (outside library that can't be had): TwitterContext with the Help and
// Search queries. The where-clause's equality tests become the request parameters; the request is
// signed with OAuth 1.0a and sent to the Twitter stand-in whose address is the setting TwitterApiUrl
// (environment variable TWITTER_API_URL or appSettings key; default http://127.0.0.1:8181/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LinqToTwitter
{
    public class TwitterContext : IDisposable
    {
        readonly SingleUserInMemoryCredentialStore _credentials;
        readonly string _baseUrl;

        public TwitterContext(SingleUserAuthorizer authorizer)
        {
            _credentials = authorizer.CredentialStore;
            _baseUrl = (Environment.GetEnvironmentVariable("TWITTER_API_URL") ?? ConfigurationManager.AppSettings["TwitterApiUrl"] ?? "http://127.0.0.1:8181/").TrimEnd('/') + "/";
        }

        public IQueryable<Help> Help => new TwitterQueryable<Help>(new TwitterQueryProvider(this));
        public IQueryable<Search> Search => new TwitterQueryable<Search>(new TwitterQueryProvider(this));

        /// <summary>
        /// In this stub Dispose does nothing, whereas the library's context releases the HTTP
        /// resources it holds.
        /// </summary>
        public void Dispose() { }

        internal IList Fetch(Type type, Dictionary<string, object> p)
        {
            if (type == typeof(Help))
            {
                var resources = p.TryGetValue("Resources", out var r) ? (string)r : "";
                var json = Get("1.1/application/rate_limit_status.json", new SortedDictionary<string, string> { { "resources", resources } });
                var help = new Help { Type = HelpType.RateLimits, Resources = resources, RateLimits = new Dictionary<string, List<RateLimits>>() };
                foreach (JProperty category in ((JObject)json["resources"]).Properties())
                {
                    help.RateLimits[category.Name] = ((JObject)category.Value).Properties()
                        .Select(x => new RateLimits { Resource = x.Name, Limit = (int)x.Value["limit"], Remaining = (int)x.Value["remaining"] }).ToList();
                }
                return new List<Help> { help };
            }
            var search = new Search
            {
                Type = SearchType.Search,
                Query = p.TryGetValue("Query", out var q) ? (string)q : "",
                Count = p.TryGetValue("Count", out var c) ? (int)c : 15,
                IncludeEntities = p.TryGetValue("IncludeEntities", out var ie) && (bool)ie,
                ResultType = ResultType.Mixed,
                TweetMode = TweetMode.Extended
            };
            var args = new SortedDictionary<string, string> { { "q", search.Query }, { "count", search.Count.ToString(CultureInfo.InvariantCulture) } };
            // A ResultType or TweetMode test in the where-clause only marks that the parameter is
            // present: this stub always sends mixed and extended and always reports those values,
            // while the library sends the value the query names.
            if (p.ContainsKey("ResultType")) args["result_type"] = "mixed";
            if (p.ContainsKey("TweetMode")) args["tweet_mode"] = "extended";
            if (p.ContainsKey("IncludeEntities")) args["include_entities"] = search.IncludeEntities ? "true" : "false";
            var result = Get("1.1/search/tweets.json", args);
            search.Statuses = ((JArray)result["statuses"]).Select(s => ToStatus((JObject)s)).ToList();
            var meta = result["search_metadata"] as JObject;
            if (meta != null) search.SearchMetaData = new SearchMetaData { Query = (string)meta["query"], RefreshUrl = (string)meta["refresh_url"] };
            return new List<Search> { search };
        }

        JObject Get(string path, SortedDictionary<string, string> args)
        {
            var url = _baseUrl + path;
            var request = (HttpWebRequest)WebRequest.Create(url + "?" + string.Join("&", args.Select(a => Escape(a.Key) + "=" + Escape(a.Value))));
            request.Headers[HttpRequestHeader.Authorization] = AuthorizationHeader("GET", url, args);
            try
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return JObject.Parse(reader.ReadToEnd());
                }
            }
            catch (WebException exc)
            {
                string message = exc.Message;
                if (exc.Response != null)
                {
                    using (var reader = new StreamReader(exc.Response.GetResponseStream()))
                    {
                        var body = reader.ReadToEnd();
                        try { message = (string)JObject.Parse(body)["errors"][0]["message"]; } catch { message = body; }
                    }
                }
                throw new TwitterQueryException(message);
            }
        }

        static string Escape(string s) => Uri.EscapeDataString(s ?? "");

        string AuthorizationHeader(string method, string url, SortedDictionary<string, string> args)
        {
            var oauth = new SortedDictionary<string, string>
            {
                { "oauth_consumer_key", _credentials.ConsumerKey ?? "" },
                { "oauth_nonce", Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture) },
                { "oauth_token", _credentials.AccessToken ?? "" },
                { "oauth_version", "1.0" }
            };
            var all = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var kv in args.Concat(oauth)) all[Escape(kv.Key)] = Escape(kv.Value);
            var baseString = method + "&" + Escape(url) + "&" + Escape(string.Join("&", all.Select(kv => kv.Key + "=" + kv.Value)));
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Escape(_credentials.ConsumerSecret) + "&" + Escape(_credentials.AccessTokenSecret))))
            {
                oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
            return "OAuth " + string.Join(", ", oauth.Select(kv => Escape(kv.Key) + "=\"" + Escape(kv.Value) + "\""));
        }

        static Status ToStatus(JObject s)
        {
            if (s == null) return null;
            var user = s["user"] as JObject;
            var coordinates = s["coordinates"] as JObject;
            var place = s["place"] as JObject;
            var annotation = s["annotation"] as JObject;
            return new Status
            {
                StatusID = (ulong?)s["id"] ?? 0,
                CreatedAt = s["created_at"] == null ? DateTime.MinValue
                    : DateTime.ParseExact((string)s["created_at"], "ddd MMM dd HH:mm:ss '+0000' yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal),
                Text = (string)s["text"],
                FullText = (string)s["full_text"],
                Source = (string)s["source"],
                User = user == null ? null : new User
                {
                    UserIDResponse = (string)user["id_str"],
                    ScreenNameResponse = (string)user["screen_name"],
                    Name = (string)user["name"],
                    ProfileImageUrl = (string)user["profile_image_url"],
                    ProfileImageUrlHttps = (string)user["profile_image_url_https"],
                    DefaultProfileImage = (bool?)user["default_profile_image"] ?? false,
                    FollowersCount = (int?)user["followers_count"] ?? 0,
                    LangResponse = (string)user["lang"]
                },
                Coordinates = coordinates == null ? null : new Coordinate
                {
                    Type = (string)coordinates["type"],
                    Longitude = (double)coordinates["coordinates"][0],
                    Latitude = (double)coordinates["coordinates"][1]
                },
                Annotation = annotation == null ? null : new Annotation
                {
                    Type = (string)annotation["type"],
                    Attributes = annotation["attributes"]?.ToObject<Dictionary<string, string>>(),
                    Elements = annotation["elements"]?.ToObject<Dictionary<string, string>>()
                },
                Place = place == null ? null : new Place
                {
                    Country = (string)place["country"],
                    CountryCode = (string)place["country_code"],
                    FullName = (string)place["full_name"],
                    Name = (string)place["name"],
                    Url = (string)place["url"]
                },
                Entities = ToEntities(s["entities"] as JObject),
                ExtendedEntities = ToEntities(s["extended_entities"] as JObject),
                RetweetedStatus = ToStatus(s["retweeted_status"] as JObject),
                CurrentUserRetweet = (ulong?)s["current_user_retweet"]?["id"] ?? 0,
                InReplyToScreenName = (string)s["in_reply_to_screen_name"],
                InReplyToStatusID = (ulong?)s["in_reply_to_status_id"] ?? 0,
                InReplyToUserID = (ulong?)s["in_reply_to_user_id"] ?? 0,
                PossiblySensitive = (bool?)s["possibly_sensitive"] ?? false,
                RetweetCount = (int?)s["retweet_count"] ?? 0
            };
        }

        static Entities ToEntities(JObject e)
        {
            if (e == null) return null;
            IEnumerable<JToken> List(string name) => (e[name] as JArray) ?? new JArray();
            return new Entities
            {
                HashTagEntities = List("hashtags").Select(h => new HashTagEntity { Text = (string)h["text"], Indices = h["indices"]?.ToObject<List<int>>() }).ToList(),
                MediaEntities = List("media").Select(m => new MediaEntity { ID = (ulong?)m["id"] ?? 0, MediaUrl = (string)m["media_url"], MediaUrlHttps = (string)m["media_url_https"], Type = (string)m["type"] }).ToList(),
                UrlEntities = List("urls").Select(u => new UrlEntity { Url = (string)u["url"], DisplayUrl = (string)u["display_url"], ExpandedUrl = (string)u["expanded_url"] }).ToList(),
                UserMentionEntities = List("user_mentions").Select(u => new UserMentionEntity { Id = (ulong?)u["id"] ?? 0, Name = (string)u["name"], ScreenName = (string)u["screen_name"] }).ToList()
            };
        }
    }

    class TwitterQueryable<T> : IOrderedQueryable<T>
    {
        public TwitterQueryable(IQueryProvider provider) { Provider = provider; Expression = Expression.Constant(this); }
        public TwitterQueryable(IQueryProvider provider, Expression expression) { Provider = provider; Expression = expression; }
        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider { get; }
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Provider.Execute(Expression)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Reads "member == value" tests out of the where-clauses, fetches, then runs the whole query in memory.</summary>
    class TwitterQueryProvider : ExpressionVisitor, IQueryProvider
    {
        readonly TwitterContext _context;
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        Type _elementType;
        IQueryable _results;

        public TwitterQueryProvider(TwitterContext context) { _context = context; }

        public IQueryable CreateQuery(Expression expression) => throw new NotSupportedException();
        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new TwitterQueryable<TElement>(this, expression);
        public TResult Execute<TResult>(Expression expression) => (TResult)Execute(expression);

        public object Execute(Expression expression)
        {
            _parameters.Clear();
            _results = null;
            Visit(expression);
            var list = _context.Fetch(_elementType, _parameters);
            _results = Queryable.AsQueryable(list);
            var rewritten = Visit(expression);
            return typeof(IQueryable).IsAssignableFrom(expression.Type)
                ? (object)_results.Provider.CreateQuery(rewritten)
                : _results.Provider.Execute(rewritten);
        }

        protected override Expression VisitConstant(ConstantExpression node)
        {
            if (node.Value is IQueryable q && q.Provider == this)
            {
                _elementType = q.ElementType;
                if (_results != null) return Expression.Constant(_results, typeof(IQueryable<>).MakeGenericType(q.ElementType));
            }
            return node;
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            if (_results == null && node.NodeType == ExpressionType.Equal)
            {
                var member = Unwrap(node.Left) as MemberExpression;
                var other = node.Right;
                if (member == null || !(member.Expression is ParameterExpression))
                {
                    member = Unwrap(node.Right) as MemberExpression;
                    other = node.Left;
                }
                if (member != null && member.Expression is ParameterExpression)
                {
                    _parameters[member.Member.Name] = Expression.Lambda(Expression.Convert(other, typeof(object))).Compile().DynamicInvoke();
                }
            }
            return base.VisitBinary(node);
        }

        static Expression Unwrap(Expression e) => e is UnaryExpression u && u.NodeType == ExpressionType.Convert ? u.Operand : e;
    }
}
