// Stand-in for LINQ to Twitter (outside library that can't be had): the entity types Context.cs reads.
using System;
using System.Collections.Generic;

namespace LinqToTwitter
{
    public enum SearchType { Search }
    /// <summary>
    /// Rate limits are the only Help query type in this stub; the library defines more.
    /// </summary>
    public enum HelpType { RateLimits }
    /// <summary>
    /// Mixed is the only result type in this stub; the library also has Popular and Recent.
    /// </summary>
    public enum ResultType { Mixed }
    /// <summary>
    /// Extended is the only tweet mode in this stub; the library also has Compat.
    /// </summary>
    public enum TweetMode { Extended }

    public class SingleUserInMemoryCredentialStore
    {
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        public string AccessToken { get; set; }
        public string AccessTokenSecret { get; set; }
    }

    public class SingleUserAuthorizer
    {
        public SingleUserInMemoryCredentialStore CredentialStore { get; set; }
    }

    public class TwitterQueryException : Exception
    {
        internal TwitterQueryException(string message) : base(message) { }
    }

    public class Help
    {
        public HelpType Type { get; set; }
        public string Resources { get; set; }
        public Dictionary<string, List<RateLimits>> RateLimits { get; set; }
    }

    public class RateLimits
    {
        public string Resource { get; set; }
        public int Limit { get; set; }
        public int Remaining { get; set; }
    }

    public class Search
    {
        public SearchType Type { get; set; }
        public string Query { get; set; }
        public int Count { get; set; }
        public bool IncludeEntities { get; set; }
        public ResultType ResultType { get; set; }
        public TweetMode TweetMode { get; set; }
        public SearchMetaData SearchMetaData { get; set; }
        public List<Status> Statuses { get; set; }
    }

    public class SearchMetaData
    {
        public string Query { get; set; }
        public string RefreshUrl { get; set; }
    }

    public class Status
    {
        public ulong StatusID { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Text { get; set; }
        public string FullText { get; set; }
        public string Source { get; set; }
        public User User { get; set; }
        public Coordinate Coordinates { get; set; }
        public Annotation Annotation { get; set; }
        public Place Place { get; set; }
        public Entities Entities { get; set; }
        public Entities ExtendedEntities { get; set; }
        public Status RetweetedStatus { get; set; }
        public ulong CurrentUserRetweet { get; set; }
        public string InReplyToScreenName { get; set; }
        public ulong InReplyToStatusID { get; set; }
        public ulong InReplyToUserID { get; set; }
        public bool PossiblySensitive { get; set; }
        public int RetweetCount { get; set; }
    }

    public class User
    {
        public string UserIDResponse { get; set; }
        public string ScreenNameResponse { get; set; }
        public string Name { get; set; }
        public string ProfileImageUrl { get; set; }
        public string ProfileImageUrlHttps { get; set; }
        public bool DefaultProfileImage { get; set; }
        public int FollowersCount { get; set; }
        public string LangResponse { get; set; }
    }

    public class Coordinate
    {
        public string Type { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Annotation
    {
        public string Type { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
        public Dictionary<string, string> Elements { get; set; }
    }

    public class Place
    {
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string FullName { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }

    public class Entities
    {
        public List<HashTagEntity> HashTagEntities { get; set; }
        public List<MediaEntity> MediaEntities { get; set; }
        public List<UrlEntity> UrlEntities { get; set; }
        public List<UserMentionEntity> UserMentionEntities { get; set; }
    }

    public class HashTagEntity
    {
        public string Text { get; set; }
        public List<int> Indices { get; set; }
    }

    public class MediaEntity
    {
        public ulong ID { get; set; }
        public string MediaUrl { get; set; }
        public string MediaUrlHttps { get; set; }
        public string Type { get; set; }
    }

    public class UrlEntity
    {
        public string Url { get; set; }
        public string DisplayUrl { get; set; }
        public string ExpandedUrl { get; set; }
    }

    public class UserMentionEntity
    {
        public ulong Id { get; set; }
        public string Name { get; set; }
        public string ScreenName { get; set; }
    }
}
