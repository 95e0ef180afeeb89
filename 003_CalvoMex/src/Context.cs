/*
 * Wraps one LINQ to Twitter context, authorized with a single user's four tokens, and offers three
 * operations: a rate-limit text report, a connection check, and a tweet search turned into an
 * XmlDocument. The constructor builds the context, every query method then runs through that
 * shared field, and Dispose releases it. TweetSearchToXml checks the query, runs one search with
 * entities and extended text, and hands the resulting Search to StatusTweets2Xml, which picks the
 * Atom, RSS or JSON-shaped builder from the requested format. The Atom and JSON-shaped builders
 * both use WriteEntities for hashtag, media, URL and user mentions, and the JSON-shaped builder
 * writes each status through WriteStatus, which recurses into retweeted statuses. The builders are
 * static and keep no state between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using LinqToTwitter;

namespace CalvoMex
{
    /// <summary>
    /// Holds one TwitterContext for its whole lifetime, so callers should dispose an instance, for
    /// example with a using block, once they have finished their searches.
    /// </summary>
    public class Context : IDisposable
    {
        /// <summary>
        /// The single context that the rate-limit, connection and search queries all go through;
        /// this instance owns it and disposes it in Dispose.
        /// </summary>
        readonly TwitterContext _context;

        public Context(string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret)
        {
            // All four credential values come straight from the caller and are kept in memory, so
            // nothing is read from configuration or storage here.
            var auth = new SingleUserAuthorizer
                           {
                               CredentialStore = new SingleUserInMemoryCredentialStore
                                                     {
                                                         ConsumerKey = consumerKey,
                                                         ConsumerSecret = consumerSecret,
                                                         AccessToken = accessToken,
                                                         AccessTokenSecret = accessTokenSecret
                                                     }
                           };
            try
            {
                // Any failure while creating the context is rethrown as an ApplicationException
                // that keeps the original exception as its inner exception.
                _context = new TwitterContext(auth);
            }
            catch (Exception exc)
            {
                throw new ApplicationException("Unable to create Twitter-context. " + exc.Message, exc);
            }
        }

        public void Dispose()
        {
            if (_context != null)
            {
                _context.Dispose();
            }
        }

        /// <summary>
        /// Builds a plain-text report of the remaining and total calls per resource. The all
        /// argument is not read, so the same three resource groups are always requested.
        /// </summary>
        public string GetRateLimitsInfo(bool all)
        {
            var result = new StringBuilder();

            // The date and time are local and formatted with the current culture's short patterns,
            // so the heading varies with machine settings.
            result.AppendLine("Rate limits for the current Twitter account d.d. " + DateTime.Now.ToShortDateString() + ", " + DateTime.Now.ToShortTimeString());
            result.AppendLine();
            // The query asks for the rate limits of the application, search and account groups in
            // one call; SingleOrDefault expects at most one Help result back.
            var helpResult =
                (from help in _context.Help
                 where help.Type == HelpType.RateLimits && help.Resources == "application,search,account"
                 select help).SingleOrDefault();
            // Each key is a category name and its value lists the resources in that category, so
            // the report is grouped by category first and then by resource.
            foreach (var rateLimit in helpResult.RateLimits)
            {
                result.AppendLine("--------------------------------------------------");
                // The leading newline in the format string leaves an empty line between the dash
                // row and the category name.
                result.AppendLine(string.Format("\nCategory: {0}", rateLimit.Key));
                result.AppendLine("--------------------------------------------------");
                foreach (var rateLimit2 in rateLimit.Value)
                {
                    result.AppendLine("       Resource: " + rateLimit2.Resource);
                    // For example, 178 calls left out of 180 prints as "Remaining: 178  / 180",
                    // indented under its resource name.
                    result.AppendLine("       Remaining: " + rateLimit2.Remaining + "  / " + rateLimit2.Limit);
                    result.AppendLine();
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Sends a real search for "test" limited to one tweet. It returns "ok" when the query
        /// succeeds, and otherwise the exception's message text, so it never throws to the caller.
        /// </summary>
        public string CheckConnection()
        {
            try
            {
                // The result itself is discarded, because only whether the call completes matters.
                // Single throws unless exactly one Search object comes back, and that case is also
                // reported through the catch.
                var helpResult = 
                    (from help in _context.Search
                     where help.Type == SearchType.Search && help.Query == "test" && help.Count == 1
                     select help).Single();
                return "ok";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Runs one search and converts it to XML in the requested layout. A null, empty or
        /// whitespace-only query is rejected with "Invalid filter" before any request is sent.
        /// </summary>
        public XmlDocument TweetSearchToXml(string twitterSearch, int twitterMaxCount, XmlOutputFormat xmlOutputFormat)
        {
            XmlDocument result;
            if (!String.IsNullOrWhiteSpace(twitterSearch))
            {
                try
                {
                    // IncludeEntities fills the entity collections read by WriteEntities. Extended
                    // mode fills FullText, which the builders use when Text is null. The search
                    // asks for mixed result types and at most twitterMaxCount tweets.
                    result =
                        StatusTweets2Xml((from tweet in _context.Search
                                          where
                                              tweet.Type == SearchType.Search && tweet.Query == twitterSearch && tweet.IncludeEntities == true
                                              && tweet.Count == twitterMaxCount && tweet.ResultType == ResultType.Mixed
                                              && tweet.TweetMode == TweetMode.Extended
                                          select tweet).SingleOrDefault(), xmlOutputFormat);
                }
                catch (TwitterQueryException exc)
                {
                    // The query exception is not attached as an inner exception, so only its
                    // message survives in the new exception.
                    throw new ApplicationException("There was an error processing Twitter-search: " + exc.Message);
                }
            }
            else
            {
                throw new ApplicationException("Invalid filter");
            }
            return result;
        }

        /// <summary>
        /// Dispatches on the format value alone. Any enum value other than Json, Rss or Atom throws
        /// ArgumentOutOfRangeException naming the parameter.
        /// </summary>
        private static XmlDocument StatusTweets2Xml(Search search, XmlOutputFormat xmlOutputFormat)
        {
            switch (xmlOutputFormat)
            {
                case XmlOutputFormat.Json:
                    return CreateXmlFromJson(search);
                case XmlOutputFormat.Rss:
                    return CreateXmlFromRss(search);
                case XmlOutputFormat.Atom:
                    return CreateXmlFromAtom(search);
                default:
                    throw new ArgumentOutOfRangeException("xmlOutputFormat", xmlOutputFormat.ToString());
            }
        }

        /// <summary>
        /// Builds an Atom feed: feed-level id, links, title and updated time, then one entry per
        /// status with links, entities, georss point, result type, source, language and author.
        /// </summary>
        private static XmlDocument CreateXmlFromAtom(Search search)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));

            const string atomNs = "http://www.w3.org/2005/Atom";
            // The root is created in the Atom namespace, and every Atom child below passes the
            // same atomNs so that it stays in the default namespace rather than getting an empty
            // one.
            var nFeed = xmlDoc.AppendChild(xmlDoc.CreateElement("feed", atomNs));
            // The "xml" prefix is bound to the XML namespace by the XML rules themselves, so this
            // attribute needs no namespace URI of its own.
            nFeed.Attributes.Append(xmlDoc.CreateAttribute("xml:lang")).Value = "en-US";
            // An attribute in the reserved xmlns namespace becomes a prefix declaration, so later
            // elements created as "georss:…" and "twitter:…" with the matching URIs serialize
            // under these prefixes.
            nFeed.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "georss", "http://www.w3.org/2000/xmlns/")).Value = "http://www.georss.org/georss";
            nFeed.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "twitter", "http://www.w3.org/2000/xmlns/")).Value = "http://api.twitter.com/";
            // The default namespace is declared as an attribute and matches the namespace the
            // Atom elements are created in.
            nFeed.Attributes.Append(xmlDoc.CreateAttribute("xmlns")).Value = "http://www.w3.org/2005/Atom";
            nFeed.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "openSearch", "http://www.w3.org/2000/xmlns/")).Value = "http://a9.com/-/spec/opensearch/1.1/";
            nFeed.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "google", "http://www.w3.org/2000/xmlns/")).Value = "http://base.google.com/ns/1.0";

            var nFeedId = nFeed.AppendChild(xmlDoc.CreateElement("id", atomNs));
            // The query text is appended as it stands, for example "cats" gives the id ending in
            // "search/cats".
            nFeedId.InnerText = "tag:search.twitter.com,2005:search/" + search.Query;
            var nFeedLink = nFeed.AppendChild(xmlDoc.CreateElement("link", atomNs));
            nFeedLink.Attributes.Append(xmlDoc.CreateAttribute("rel")).InnerText = "alternate";
            nFeedLink.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText =
                search.SearchMetaData == null ? "" : ("http://search.twitter.com/search?q=" + search.Query);
            nFeedLink.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "text/html";
            var nFeedSelfLink = nFeed.AppendChild(xmlDoc.CreateElement("link", atomNs));
            nFeedSelfLink.Attributes.Append(xmlDoc.CreateAttribute("rel")).InnerText = "self";
            nFeedSelfLink.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText =
                search.SearchMetaData == null ? "" : ("http://search.twitter.com/search.atom?q=" + search.Query);
            nFeedSelfLink.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "application/atom+xml";
            var nFeedTitle = nFeed.AppendChild(xmlDoc.CreateElement("title", atomNs));
            nFeedTitle.InnerText = search.Query + " - Twitter Search";
            var nFeedTwitterSearchSpecLink = nFeed.AppendChild(xmlDoc.CreateElement("link", atomNs));
            nFeedTwitterSearchSpecLink.Attributes.Append(xmlDoc.CreateAttribute("rel")).InnerText = "search";
            nFeedTwitterSearchSpecLink.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText =
                search.SearchMetaData == null ? "" : "http://twitter.com/opensearch.xml";
            nFeedTwitterSearchSpecLink.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "application/opensearchdescription+xml";
            var nFeedRefreshLink = nFeed.AppendChild(xmlDoc.CreateElement("link", atomNs));
            nFeedRefreshLink.Attributes.Append(xmlDoc.CreateAttribute("rel")).InnerText = "refresh";
            nFeedRefreshLink.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText =
                search.SearchMetaData == null ? "" : ("http://search.twitter.com/search.atom" + search.SearchMetaData.RefreshUrl);
            nFeedRefreshLink.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "application/atom+xml";
            var nFeedUpdated = nFeed.AppendChild(xmlDoc.CreateElement("updated", atomNs));

            // The feed's updated value is the creation time of the first status in the list, or
            // empty when there are no statuses. The T and Z in the pattern are not format
            // specifiers and are copied literally.
            nFeedUpdated.InnerText = (search.Statuses == null || search.Statuses.Count == 0) ? "" : search.Statuses[0].CreatedAt.ToString("yyyy-MM-ddTHH:mm:ssZ");

            // Unlike the feed header, entries are written only when Statuses is not null; an empty
            // list yields a feed with no entries.
            if (search.Statuses != null)
            {
                foreach (var status in search.Statuses)
                {
                    var nStatusEntry = nFeed.AppendChild(xmlDoc.CreateElement("entry", atomNs));
                    var nStatusEntryId = nStatusEntry.AppendChild(xmlDoc.CreateElement("id", atomNs));
                    nStatusEntryId.InnerText = "tag:search.twitter.com,2005:" + status.StatusID;
                    var nStatusEntryPublished = nStatusEntry.AppendChild(xmlDoc.CreateElement("published", atomNs));
                    nStatusEntryPublished.InnerText = status.CreatedAt.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    var nStatusEntryLink = nStatusEntry.AppendChild(xmlDoc.CreateElement("link", atomNs));
                    nStatusEntryLink.Attributes.Append(xmlDoc.CreateAttribute("rel")).InnerText = "alternate";
                    // A missing user leaves the screen-name segment empty, giving a path such as
                    // "…/statuses/123" with an empty name before it.
                    nStatusEntryLink.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText = "http://twitter.com/" + (status.User == null ? "" : status.User.ScreenNameResponse)
                        + "/statuses/" + status.StatusID;
                    nStatusEntryLink.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "text/html";
                    var nStatusEntryTitle = nStatusEntry.AppendChild(xmlDoc.CreateElement("title", atomNs));
                    // The title uses Text first, then FullText, then an empty string, so the
                    // element is always present.
                    nStatusEntryTitle.InnerText = status.Text ?? (status.FullText ?? "");
                    var nStatusEntryUpdated = nStatusEntry.AppendChild(xmlDoc.CreateElement("updated", atomNs));
                    nStatusEntryUpdated.InnerText = status.CreatedAt.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    var nStatusEntryImageLink = nStatusEntry.AppendChild(xmlDoc.CreateElement("link", atomNs));
                    nStatusEntryImageLink.Attributes.Append(xmlDoc.CreateAttribute("rel")).InnerText = "image";
                    nStatusEntryImageLink.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText =
                        status.User != null ? (status.User.ProfileImageUrl ?? "") : "";
                    // The type is always image/png, whatever format the profile image actually
                    // has.
                    nStatusEntryImageLink.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "image/png";
                    // Entities
                    WriteEntities(xmlDoc, nStatusEntry, "entities", status.Entities);
                    // Extended entities
                    WriteEntities(xmlDoc, nStatusEntry, "extended_entities", status.ExtendedEntities);
                    // Geo
                    var nStatusEntryMetadata =
                        nStatusEntry.AppendChild(xmlDoc.CreateElement("twitter:geo", "http://api.twitter.com/")).AppendChild(xmlDoc.CreateElement("georss:point",
                            "http://www.georss.org/georss"));
                    if (status.Coordinates != null)
                    {
                        // The invariant culture keeps a decimal point whatever the machine's
                        // culture, as georss requires.
                        nStatusEntryMetadata.InnerText = status.Coordinates.Latitude.ToString("0.000000", CultureInfo.InvariantCulture) + " " + status.Coordinates.Longitude.ToString("0.000000", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A status without coordinates still gets a point, written as zero
                        // latitude and zero longitude, so every entry has the same shape.
                        nStatusEntryMetadata.InnerText = "0.000000 0.000000";
                    }


                    var nStatusEntryMetadata2 = nStatusEntry.AppendChild(xmlDoc.CreateElement("twitter:metadata", "http://api.twitter.com/")).
                                                                              AppendChild(xmlDoc.CreateElement("twitter:result_type", "http://api.twitter.com/"));
                    // The result type comes from the search, not from the status, so every entry
                    // in a feed carries the same value.
                    nStatusEntryMetadata2.InnerText = search.ResultType.ToString();

                    var nStatusEntryTwitterSource = nStatusEntry.AppendChild(xmlDoc.CreateElement("twitter:source", "http://api.twitter.com/")).
                                                                AppendChild(xmlDoc.CreateElement("a"));
                    nStatusEntryTwitterSource.Attributes.Append(xmlDoc.CreateAttribute("href")).InnerText = "http://twitter.com/";
                    // Setting InnerText stores the source as text, so any markup characters it
                    // contains are escaped in the output rather than parsed as elements.
                    nStatusEntryTwitterSource.InnerText = status.Source ?? "";

                    var nStatusEntryTwitterLang = nStatusEntry.AppendChild(xmlDoc.CreateElement("twitter:lang", "http://api.twitter.com/"));
                    nStatusEntryTwitterLang.InnerText = status.User != null ? (status.User.LangResponse ?? "") : "";

                    var nStatusEntryAuthor = nStatusEntry.AppendChild(xmlDoc.CreateElement("author", atomNs));
                    var screenName = (status.User != null) ? (status.User.ScreenNameResponse ?? "") : "";
                    var name = (status.User != null) ? (status.User.Name ?? "") : "";
                    var nStatusEntryAuthorName = nStatusEntryAuthor.AppendChild(xmlDoc.CreateElement("name", atomNs));
                    // For example, a screen name "abc" and a name "A B" give the author name "abc
                    // (A B)" and an author uri that ends in "/abc".
                    nStatusEntryAuthorName.InnerText = screenName + " (" + name + ")";
                    var nStatusEntryAuthorUri = nStatusEntryAuthor.AppendChild(xmlDoc.CreateElement("uri", atomNs));
                    nStatusEntryAuthorUri.InnerText = "http://twitter.com/" + screenName;
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds an RSS 2.0 document: a channel with a title, description, links and a build-time
        /// pubDate, then one item per status with link, guid, author, image and result type.
        /// </summary>
        private static XmlDocument CreateXmlFromRss(Search search)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));

            // The rss root and its plain children have no namespace; only the prefixed extension
            // elements are placed in the namespaces declared on the root.
            var nRss = xmlDoc.AppendChild(xmlDoc.CreateElement("rss"));
            nRss.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "twitter", "http://www.w3.org/2000/xmlns/")).Value = "http://api.twitter.com/";
            nRss.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "media", "http://www.w3.org/2000/xmlns/")).Value = "http://search.yahoo.com/mrss";
            nRss.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "opensearch", "http://www.w3.org/2000/xmlns/")).Value = "http://a9.com/-/spec/opensearch/1.1/";
            nRss.Attributes.Append(xmlDoc.CreateAttribute("xmlns", "google", "http://www.w3.org/2000/xmlns/")).Value = "http://base.google.com/ns/1.0";
            nRss.Attributes.Append(xmlDoc.CreateAttribute("version")).InnerText = "2.0";
            var nChannel = nRss.AppendChild(xmlDoc.CreateElement("channel"));
            var nTitle = nChannel.AppendChild(xmlDoc.CreateElement("title"));
            nTitle.InnerText = search.Query + " - Twitter Search";
            var nDescription = nChannel.AppendChild(xmlDoc.CreateElement("description"));
            nDescription.InnerText = search.Query + " - Twitter Search";
            var nLink = nChannel.AppendChild(xmlDoc.CreateElement("link"));
            // This link is built from the metadata's own Query rather than from search.Query, and
            // it is empty when there is no metadata.
            nLink.InnerText = search.SearchMetaData == null ? "" : ("http://search.twitter.com/search?q=" + search.SearchMetaData.Query);
            var nTwitterRefreshUrl = nChannel.AppendChild(xmlDoc.CreateElement("twitter:refresh_url", "http://api.twitter.com/"));
            nTwitterRefreshUrl.InnerText = search.SearchMetaData == null ? "" : ("http://search.twitter.com/search.rss" + search.SearchMetaData.RefreshUrl);
            var nPubDate = nChannel.AppendChild(xmlDoc.CreateElement("pubDate"));
            var dtNow = DateTime.UtcNow;
            // "r" is the culture-independent RFC 1123 pattern used by RSS readers. The channel
            // pubDate is the time the feed was built, not the time of the newest tweet.
            nPubDate.InnerText = dtNow.ToString("r");

            // Statuses is iterated without a null check, so this builder needs a non-null list; an
            // empty list yields a channel with no items.
            foreach (var status in search.Statuses)
            {
                var nItem = nChannel.AppendChild(xmlDoc.CreateElement("item"));
                var nItemTitle = nItem.AppendChild(xmlDoc.CreateElement("title"));
                nItemTitle.InnerText = status.Text ?? (status.FullText ?? "");
                // The link is empty when the user, the screen name or the status id is missing (an
                // id of 0 counts as missing). The same value is reused as the item's guid.
                var itemLink = (status.User == null || status.User.ScreenNameResponse == null || status.StatusID == 0 ? "" :
                    "http://twitter.com/" + status.User.ScreenNameResponse + "/statuses/" + status.StatusID);
                var nItemLink = nItem.AppendChild(xmlDoc.CreateElement("link"));
                nItemLink.InnerText = itemLink;
                var nItemDescription = nItem.AppendChild(xmlDoc.CreateElement("description"));
                nItemDescription.InnerText = status.Text ?? (status.FullText ?? "");
                var nItemPubDate = nItem.AppendChild(xmlDoc.CreateElement("pubDate"));
                // The same variable is reused for each item's time. The "r" format labels its
                // output GMT without converting, so converting to UTC first keeps the hour right
                // for local times.
                dtNow = status.CreatedAt; 
                dtNow = dtNow.ToUniversalTime();
                nItemPubDate.InnerText = dtNow.ToString("r");
                var nItemGuid = nItem.AppendChild(xmlDoc.CreateElement("guid"));
                nItemGuid.InnerText = itemLink;
                var screenName = (status.User != null) ? (status.User.ScreenNameResponse ?? "") : "";
                var name = (status.User != null) ? (status.User.Name ?? "") : "";
                var nItemAuthor = nItem.AppendChild(xmlDoc.CreateElement("author"));
                nItemAuthor.InnerText = screenName + "@twitter.com (" + name + ")";
                var imageUrl = (status.User != null) ? (status.User.ProfileImageUrl ?? "") : "";
                var nMediaContent = nItem.AppendChild(xmlDoc.CreateElement("media:content", "http://search.yahoo.com/mrss"));
                nMediaContent.Attributes.Append(xmlDoc.CreateAttribute("url")).InnerText = imageUrl;
                // The width, height and type attributes are constants of 48, 48 and image/jpg,
                // whatever the actual profile image is.
                nMediaContent.Attributes.Append(xmlDoc.CreateAttribute("width")).InnerText = "48";
                nMediaContent.Attributes.Append(xmlDoc.CreateAttribute("height")).InnerText = "48";
                nMediaContent.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = "image/jpg";
                // The same profile image URL is repeated in the image_link element, and it is
                // empty when the status has no user.
                var nImageUrl = nItem.AppendChild(xmlDoc.CreateElement("google:image_link", "http://base.google.com/ns/1.0"));
                nImageUrl.InnerText = imageUrl;
                var nMetadata = nItem.AppendChild(xmlDoc.CreateElement("twitter:metadata", "http://api.twitter.com/")).
                                AppendChild(xmlDoc.CreateElement("twitter:result_type", "http://api.twitter.com/"));
                nMetadata.InnerText = search.ResultType.ToString();
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds an XML document whose element names follow the search result's JSON field names,
        /// under a "feed" root with one "result" element per status; nothing is parsed from or
        /// written as JSON.
        /// </summary>
        private static XmlDocument CreateXmlFromJson(Search search)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));

            var nFeed = xmlDoc.AppendChild(xmlDoc.CreateElement("feed"));
            // As in the RSS builder, Statuses must not be null here. The search is passed on so
            // that each top-level result gets its result-type metadata.
            foreach (var status in search.Statuses)
            {
                WriteStatus(xmlDoc, nFeed, "result",  status, search);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Appends one status element under nEntry with user, geo, ids, text, reply fields,
        /// entities, annotation, place and counters, then recurses once for each level of retweet
        /// nesting.
        /// </summary>
        private static void WriteStatus(XmlDocument xmlDoc, XmlNode nEntry, string statusName, Status status, Search search)
        {
            var nResult = nEntry.AppendChild(xmlDoc.CreateElement(statusName));     // result or retweeted_status
            var nCreatedAt = nResult.AppendChild(xmlDoc.CreateElement("created_at"));
            // In .NET "HH" is the 24-hour clock, and the offset is the literal "+0000" because
            // the time is converted to UTC first.
            nCreatedAt.InnerText = status.CreatedAt.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss '+0000' yyyy", new CultureInfo("en-US"));
            var nFromUser = nResult.AppendChild(xmlDoc.CreateElement("from_user"));
            nFromUser.InnerText = status.User != null ? (status.User.ScreenNameResponse ?? "") : "";
            var nFromUserId = nResult.AppendChild(xmlDoc.CreateElement("from_user_id"));
            // The user id is written twice, once as from_user_id and once as from_user_id_str,
            // with the same text.
            nFromUserId.InnerText = status.User != null ? (status.User.UserIDResponse ?? "") : "";
            var nFromUserIdStr = nResult.AppendChild(xmlDoc.CreateElement("from_user_id_str"));
            nFromUserIdStr.InnerText = status.User != null ? (status.User.UserIDResponse ?? "") : "";
            var nFromUserName = nResult.AppendChild(xmlDoc.CreateElement("from_user_name"));
            nFromUserName.InnerText = status.User != null ? (status.User.Name ?? "") : "";
            var nGeo = nResult.AppendChild(xmlDoc.CreateElement("geo"));
            var nCoordinates = nGeo.AppendChild(xmlDoc.CreateElement("coordinates"));
            nCoordinates.Attributes.Append(xmlDoc.CreateAttribute("latitude")).InnerText = (status.Coordinates == null ? "" : status.Coordinates.Latitude.ToString());
            nCoordinates.Attributes.Append(xmlDoc.CreateAttribute("longitude")).InnerText = (status.Coordinates == null ? "" : status.Coordinates.Longitude.ToString());
            // The Type attribute is set on the geo element itself, while latitude and longitude go
            // on its coordinates child; all three are empty when there are no coordinates.
            var nType = nGeo.Attributes.Append(xmlDoc.CreateAttribute("Type"));
            nType.InnerText = status.Coordinates != null ? (status.Coordinates.Type ?? "") : "";
            var nId = nResult.AppendChild(xmlDoc.CreateElement("id"));
            nId.InnerText = status.StatusID.ToString();
            var nIdStr = nResult.AppendChild(xmlDoc.CreateElement("id_str"));
            nIdStr.InnerText = status.StatusID.ToString();
            // Only top-level results receive a search, so result-type metadata appears on them but
            // not on nested retweeted statuses.
            if (search != null)
            {
                var nMetadata = nResult.AppendChild(xmlDoc.CreateElement("metadata")).AppendChild(xmlDoc.CreateElement("result_type"));
                nMetadata.InnerText = search.ResultType.ToString();
            }
            var nUser = nResult.AppendChild(xmlDoc.CreateElement("user"));
            // The user element is always written and stays empty without a user. The HTTPS image
            // URL is a child element, while the other user fields are attributes.
            if (status.User != null)
            {
                nUser.Attributes.Append(xmlDoc.CreateAttribute("name")).InnerText = status.User.Name ?? "";
                nUser.Attributes.Append(xmlDoc.CreateAttribute("profile_image_url")).InnerText = status.User.ProfileImageUrl ?? "";
                var nUserProfileImageHttps = nUser.AppendChild(xmlDoc.CreateElement("profile_image_url_https"));
                nUserProfileImageHttps.InnerText = status.User.ProfileImageUrlHttps ?? "";
                nUser.Attributes.Append(xmlDoc.CreateAttribute("followers_count")).InnerText = status.User.FollowersCount.ToString();
                nUser.Attributes.Append(xmlDoc.CreateAttribute("screen_name")).InnerText = status.User.ScreenNameResponse ?? "";
                nUser.Attributes.Append(xmlDoc.CreateAttribute("default_profile_image")).InnerText = status.User.DefaultProfileImage.ToString();
            }
            var nSource = nResult.AppendChild(xmlDoc.CreateElement("Source"));
            nSource.InnerText = status.Source ?? "";
            var nText = nResult.AppendChild(xmlDoc.CreateElement("text"));
            // The text element falls back to FullText when Text is null, and full_text always
            // holds FullText alone, so the two can be identical.
            nText.InnerText = status.Text ?? (status.FullText ?? "");
            var nFullText = nResult.AppendChild(xmlDoc.CreateElement("full_text"));
            nFullText.InnerText = status.FullText ?? "";
            var nToUser = nResult.AppendChild(xmlDoc.CreateElement("to_user"));
            nToUser.InnerText = status.InReplyToScreenName ?? "";
            var nToUserId = nResult.AppendChild(xmlDoc.CreateElement("to_user_id"));
            nToUserId.InnerText = status.InReplyToUserID.ToString();
            var nInReplyToStatusId = nResult.AppendChild(xmlDoc.CreateElement("in_reply_to_status_id"));
            nInReplyToStatusId.InnerText = status.InReplyToStatusID.ToString();

            // Entities
            WriteEntities(xmlDoc, nResult, "entities", status.Entities);

            // Extended entities
            WriteEntities(xmlDoc, nResult, "extended_entities", status.ExtendedEntities);

            // The annotation element is always present. With an annotation, each attribute and
            // element key becomes an XML attribute name, so the keys have to be valid XML names.
            var nAnnotation = nResult.AppendChild(xmlDoc.CreateElement("annotation"));
            if (status.Annotation != null)
            {
                nAnnotation.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = status.Annotation.Type ?? "";
                var nAttributes = nAnnotation.AppendChild(xmlDoc.CreateElement("attributes"));
                if (status.Annotation.Attributes != null)
                {
                    foreach (var annotationAttribute in status.Annotation.Attributes)
                    {
                        nAttributes.Attributes.Append(xmlDoc.CreateAttribute(annotationAttribute.Key)).InnerText = annotationAttribute.Value ?? "";    
                    }
                }
                var nElements = nAnnotation.AppendChild(xmlDoc.CreateElement("elements"));
                if (status.Annotation.Elements != null)
                {
                    foreach (var annotationElement in status.Annotation.Elements)
                    {
                        nElements.Attributes.Append(xmlDoc.CreateAttribute(annotationElement.Key)).InnerText = annotationElement.Value ?? "";
                    }
                }
            }
            // The place element is always written; its five attributes are added only when the
            // status has a place, each defaulting to an empty string.
            var nPlace = nResult.AppendChild(xmlDoc.CreateElement("place"));
            if (status.Place != null)
            {
                nPlace.Attributes.Append(xmlDoc.CreateAttribute("country")).InnerText = status.Place.Country ?? "";
                nPlace.Attributes.Append(xmlDoc.CreateAttribute("countryCode")).InnerText = status.Place.CountryCode ?? "";
                nPlace.Attributes.Append(xmlDoc.CreateAttribute("fullName")).InnerText = status.Place.FullName ?? "";
                nPlace.Attributes.Append(xmlDoc.CreateAttribute("name")).InnerText = status.Place.Name ?? "";
                nPlace.Attributes.Append(xmlDoc.CreateAttribute("url")).InnerText = status.Place.Url ?? "";
            }

            var nPossiblySensitive = nResult.AppendChild(xmlDoc.CreateElement("possibly_sensitive"));
            nPossiblySensitive.InnerText = status.PossiblySensitive.ToString();

            var nRetweetCount = nResult.AppendChild(xmlDoc.CreateElement("retweet_count"));
            nRetweetCount.InnerText = status.RetweetCount.ToString();

            var nCurrentUserRetweet = nResult.AppendChild(xmlDoc.CreateElement("current_user_retweet"));
            nCurrentUserRetweet.InnerText = status.CurrentUserRetweet.ToString();

            if (status.RetweetedStatus != null)
            {
                // A retweet is nested inside its retweeting status under the name
                // "retweeted_status", and a null search stops its metadata element from being
                // written.
                WriteStatus(xmlDoc, nResult, "retweeted_status", status.RetweetedStatus, null);
            }
        }

        /// <summary>
        /// Appends an element named entitiesName under nEntry, so the same method serves both
        /// "entities" and "extended_entities". A null entities argument leaves that element empty.
        /// </summary>
        private static void WriteEntities(XmlDocument xmlDoc, XmlNode nEntry, string entitiesName, Entities entities)
        {
            var nEntities = nEntry.AppendChild(xmlDoc.CreateElement(entitiesName));
            if (entities != null)
            {
                // When entities exist, all four mention containers are written even if their
                // collections are null, so readers can rely on them being present.
                var nHashTagMentions = nEntities.AppendChild(xmlDoc.CreateElement("hashtag_mentions"));
                if (entities.HashTagEntities != null)
                {
                    foreach (var hashTagEntity in entities.HashTagEntities)
                    {
                        var nHashTagMention = nHashTagMentions.AppendChild(xmlDoc.CreateElement("hashtag_mention"));
                        var nText = nHashTagMention.AppendChild(xmlDoc.CreateElement("text"));
                        nText.InnerText = hashTagEntity.Text ?? "";
                        // The indices element is written only when the indices list exists, and
                        // then holds one index child per value; for example, indices 0 and 8 give
                        // two index elements.
                        if (hashTagEntity.Indices != null)
                        {
                            var nIndices = nHashTagMention.AppendChild(xmlDoc.CreateElement("indices"));
                            foreach (var index in hashTagEntity.Indices)
                            {
                                var nIndex = nIndices.AppendChild(xmlDoc.CreateElement("index"));
                                nIndex.InnerText = index.ToString();
                            }    
                        }
                    }
                }

                var nMediaMentions = nEntities.AppendChild(xmlDoc.CreateElement("media_mentions"));
                if (entities.MediaEntities != null)
                {
                    foreach (var mediaEntity in entities.MediaEntities)
                    {
                        var nMediaMention = nMediaMentions.AppendChild(xmlDoc.CreateElement("media_mention"));
                        // Each media mention writes its id, both URLs and its type as attributes,
                        // with missing strings written as empty values.
                        nMediaMention.Attributes.Append(xmlDoc.CreateAttribute("id")).InnerText = mediaEntity.ID.ToString();
                        nMediaMention.Attributes.Append(xmlDoc.CreateAttribute("url")).InnerText = mediaEntity.MediaUrl ?? "";
                        nMediaMention.Attributes.Append(xmlDoc.CreateAttribute("url_https")).InnerText = mediaEntity.MediaUrlHttps ?? "";
                        nMediaMention.Attributes.Append(xmlDoc.CreateAttribute("type")).InnerText = mediaEntity.Type ?? "";
                    }
                }

                var nUrlMentions = nEntities.AppendChild(xmlDoc.CreateElement("url_mentions"));
                if (entities.UrlEntities != null)
                {
                    foreach (var urlEntity in entities.UrlEntities)
                    {
                        var nUrlMention = nUrlMentions.AppendChild(xmlDoc.CreateElement("url_mention"));
                        // The attributes keep their mixed casing exactly as written, so anything
                        // that reads this XML must match those names exactly.
                        nUrlMention.Attributes.Append(xmlDoc.CreateAttribute("display_url")).InnerText = urlEntity.DisplayUrl ?? "";
                        nUrlMention.Attributes.Append(xmlDoc.CreateAttribute("Url")).InnerText = urlEntity.Url ?? "";
                        nUrlMention.Attributes.Append(xmlDoc.CreateAttribute("ExpandedUrl")).InnerText = urlEntity.ExpandedUrl ?? "";
                    }
                }

                var nUserMentions = nEntities.AppendChild(xmlDoc.CreateElement("user_mentions"));
                if (entities.UserMentionEntities != null)
                {
                    foreach (var userMentionEntity in entities.UserMentionEntities)
                    {
                        var nUserMention = nUserMentions.AppendChild(xmlDoc.CreateElement("user_mention"));
                        // Each user mention writes its id, name and screen name as attributes,
                        // with missing strings written as empty values.
                        nUserMention.Attributes.Append(xmlDoc.CreateAttribute("id")).InnerText = userMentionEntity.Id.ToString();
                        nUserMention.Attributes.Append(xmlDoc.CreateAttribute("name")).InnerText = userMentionEntity.Name ?? "";
                        nUserMention.Attributes.Append(xmlDoc.CreateAttribute("screen_name")).InnerText = userMentionEntity.ScreenName ?? "";
                    }
                }
            }
        }
    }
}
