/*
 * Names the main configuration settings, each pinned to an explicit integer from 0 to 20.
 */
namespace BL.Enums
{
    public enum MainConfigKey
    {
        /// <summary>
        /// Explicit values keep each key's number fixed even if members are reordered or new ones
        /// are inserted.
        /// </summary>
        CacheDirectory = 0,
        CacheExpiringTime = 1,
        DatabaseVersion = 2,
        DisplayAuthenticationSettings = 3,
        DisplayProxySettings = 4,
        ExportDirectory = 5,
        FacebookAppId = 6,
        FacebookAppSecret = 7,
        Filters = 8,
        JobChangeCount = 9,
        JobChangePollingInterval = 10,
        MaxLogSize = 11,
        PublicationDirectory = 12,
        SourceReadTimeOut = 13,
        TwitterConsumerKey = 14,
        TwitterConsumerSecret = 15,
        ServiceConnectTimestamp = 16,
        ConsumptionEnabled = 17,
        ConsumptionKey = 18,
        InternetCacheDirectory = 19,
        FacebookUrl = 20,
    }
}
