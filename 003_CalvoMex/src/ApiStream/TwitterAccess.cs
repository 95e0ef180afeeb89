using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CalvoMex.ApiStream
{
    /// <summary>
    /// OAuth 1.0a signing of Twitter requests for one account's four keys.
    /// </summary>
    public static class TwitterAccess
    {
        /// <summary>
        /// Percent-encodes a value the way OAuth requires (RFC 3986: only letters, digits and -._~ stay).
        /// </summary>
        public static string UrlEncode(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>
        /// Builds the Authorization header for a request with the given form or query parameters.
        /// </summary>
        internal static string GetAuthorizationHeader(string method, string url, IDictionary<string, string> parameters,
            string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret)
        {
            var oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                { "oauth_consumer_key", consumerKey ?? "" },
                { "oauth_nonce", Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture) },
                { "oauth_token", accessToken ?? "" },
                { "oauth_version", "1.0" }
            };
            var all = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var kv in parameters.Concat(oauth)) all[UrlEncode(kv.Key)] = UrlEncode(kv.Value);
            var baseString = method + "&" + UrlEncode(url) + "&" + UrlEncode(string.Join("&", all.Select(kv => kv.Key + "=" + kv.Value)));
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(UrlEncode(consumerSecret) + "&" + UrlEncode(accessTokenSecret))))
            {
                oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
            return "OAuth " + string.Join(", ", oauth.Select(kv => UrlEncode(kv.Key) + "=\"" + UrlEncode(kv.Value) + "\""));
        }

        /// <summary>
        /// Splits "a=1&amp;b=2" (values already encoded) into decoded pairs.
        /// </summary>
        internal static Dictionary<string, string> ParseParameters(string parameters)
        {
            return (parameters ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
        }
    }
}
