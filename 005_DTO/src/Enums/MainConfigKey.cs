/*
 * Declares main configuration keys as an int-backed enum of 23 members, numbered by declaration
 * order.
 */
namespace DTO.Enums
{
    /// <summary>
    /// Defines the main config keys.
    /// </summary>
    public enum MainConfigKey
    {
        /// <summary>
        /// CacheDirectory is 0 and the default value; WidgetApiKey is 22, and adding new keys at
        /// the end leaves every existing value unchanged.
        /// </summary>
        CacheDirectory
        , CacheExpiringTime
        , DatabaseVersion
        , DisplayAuthenticationSettings
        , DisplayProxySettings
        , ExportDirectory
        , Filters
        , JobChangeCount
        , JobChangePollingInterval
        , MaxLogSize
        , PublicationDirectory
        , SourceReadTimeOut
        , TwitterConsumerKey
        , TwitterConsumerSecret
        , ServiceConnectTimestamp
        , ConsumptionEnabled
        , ConsumptionKey
        , InternetCacheDirectory
        , FacebookUrl
        , ChromiumLocation
        , FacebookAppId
        , FacebookAppSecret
        , WidgetApiKey
    }
}
