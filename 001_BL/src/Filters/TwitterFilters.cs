/*
 * Runs one Twitter search for a transformation and writes its result as XML. ApplyFilters picks a
 * target path in the destination directory when that is directly accessible, else in the cache
 * directory. It opens a Context with the configured consumer key and secret and the source
 * account's tokens, and saves the search result to that path. It then passes the file to
 * Transformation.MoveToDestinationFolder and returns the path that call gives. GetSearchQuery
 * builds the query from the filter's properties, one space-separated part per property.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CalvoMex;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace BL.Filters
{
    public static class TwitterFilters
    {
        /// <summary>
        /// Runs the Twitter search of the transformation's (only) filter with the source's Twitter
        /// account and saves the tweets as XML in the chosen output format.
        /// </summary>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Only the first filter is read; any further filters are not used.
            var filter = dtoTransformation.Filters[0];
            // A file written to the cache directory is moved to the destination by
            // MoveToDestinationFolder below.
            var targetPath = Path.Combine(Transformation.IsDestinationFolderDirectAccessible(dtoTransformation) ?
                                     dtoTransformation.DestinationDirectory :
                                     MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, dtoTransformation.FileName);

            var twitterAccount = TwitterAccount.GetById(accessSource.TwitterAccountId.GetValueOrDefault());
            // The name is matched ignoring case; an unknown name makes Enum.Parse throw
            // ArgumentException.
            var xmlOutputFormat = (XmlOutputFormat)Enum.Parse(typeof(XmlOutputFormat), filter.GetPropertyByEnum(PropertyDefName.TwitterOutputFormat).PropertyValue, true);
            int maxCount = int.Parse(filter.GetPropertyByEnum(PropertyDefName.TwitterMaxCount).PropertyValue);

            // The Context is disposed right after the save, before the file is moved.
            using (var context = new Context(MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerKey).Value, MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerSecret).Value, twitterAccount.AccessToken, twitterAccount.AccessTokenSecret))
            {
                // A cancel requested while the context was being set up stops here, before the
                // search runs.
                token.ThrowIfCancellationRequested();
                context.TweetSearchToXml(GetSearchQuery(filter), maxCount, xmlOutputFormat).Save(targetPath);
            }
            targetPath = Transformation.MoveToDestinationFolder(dtoTransformation, targetPath, dtoTransformation.FileName);
            return targetPath;
        }

        /// <summary>
        /// Builds the query in Twitter's search operators, e.g. all words "rain wind", any word
        /// "sun OR snow", hashtags "#a OR #b", from:/to:/@ accounts, -word, lang:, geocode:, since:.
        /// </summary>
        internal static string GetSearchQuery(DTO.Filter filter)
        {
            // A missing property reads as "", so its part drops out of the query.
            string Value(PropertyDefName name) => filter.GetPropertyByEnum(name)?.PropertyValue ?? "";
            // Only "true", in any case, turns a flag on; any other value leaves it off.
            bool Flag(PropertyDefName name) => Value(name).Equals("true", StringComparison.InvariantCultureIgnoreCase);
            // Runs of spaces give no empty words, e.g. " rain  wind " gives rain and wind.
            string[] Words(PropertyDefName name) => Value(name).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Example: hashtags "a b" with prefix "#" give "#a OR #b"; no words give "".
            string AnyOf(PropertyDefName name, string prefix) => string.Join(" OR ", Words(name).Select(w => prefix + w));

            // TwitterAge "7" gives since: today minus seven days as yyyy-MM-dd; a value that is
            // not an integer adds nothing.
            var parts = new[]
            {
                string.Join(" ", Words(PropertyDefName.TwitterAllWords)),
                Value(PropertyDefName.TwitterExactPhrase).IsNullOrBlanc() ? "" : "\"" + Value(PropertyDefName.TwitterExactPhrase).Trim() + "\"",
                AnyOf(PropertyDefName.TwitterAnyWord, ""),
                string.Join(" ", Words(PropertyDefName.TwitterExcludeWords).Select(w => "-" + w)),
                AnyOf(PropertyDefName.TwitterHashTags, "#"),
                Value(PropertyDefName.TwitterLanguage).IsNullOrBlanc() ? "" : "lang:" + Value(PropertyDefName.TwitterLanguage).Trim(),
                AnyOf(PropertyDefName.TwitterFromAccounts, "from:"),
                AnyOf(PropertyDefName.TwitterToAccounts, "to:"),
                AnyOf(PropertyDefName.TwitterMentionedAccounts, "@"),
                Value(PropertyDefName.TwitterGeoCode).IsNullOrBlanc() ? "" : "geocode:" + Value(PropertyDefName.TwitterGeoCode).Trim(),
                Flag(PropertyDefName.TwitterPositive) ? ":)" : "",
                Flag(PropertyDefName.TwitterNegative) ? ":(" : "",
                Flag(PropertyDefName.TwitterQuestion) ? "?" : "",
                Flag(PropertyDefName.TwitterRetweets) ? "-filter:retweets" : "",
                Flag(PropertyDefName.TwitterReplies) ? "-filter:replies" : "",
                int.TryParse(Value(PropertyDefName.TwitterAge), out int age) ? "since:" + DateTime.Today.AddDays(-age).ToString("yyyy-MM-dd") : ""
            };
            // Empty parts are dropped so no double spaces appear, e.g. all words "rain wind" with
            // language "en" gives "rain wind lang:en".
            return string.Join(" ", parts.Where(p => p != ""));
        }
    }
}
