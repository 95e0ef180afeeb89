namespace DTO.Enums
{
    /// <summary>
    /// Defines the property definition names used in the application.
    /// </summary>
    public enum PropertyDefName
    {
        /// <summary>
        /// Every value comes from its position, starting at zero with BorderColor. The list is not
        /// alphabetical past the Xd and Xslt entries, and new names are appended at the end.
        /// Inserting a name mid-list would renumber all later members and break any stored numeric
        /// value. A rename breaks any lookup done by name.
        /// </summary>
        BorderColor
        , BorderStyle
        , BorderThickness
        , CropX
        , CropY
        , DbSqlSelect
        , DbTableTag
        , Description
        , Directory
        , ExcelDisplayGridlines
        , ExcelRange
        , ExcelWorksheet
        , ExcelDisplayZeros
        , ExcelUpdateLinks
        , ExcelRefreshConnections
        , Footer
        , FacebookGraphParameter
        , Header
        , Height
        , Message
        , RotateAngle
        , RotateColor
        , RotateResizeMode
        , TdInsertQuery
        , TwitterAge
        , TwitterAllWords
        , TwitterAnyWord
        , TwitterExactPhrase
        , TwitterExcludeWords
        , TwitterFromAccounts
        , TwitterGeoCode
        , TwitterHashTags
        , TwitterLanguage
        , TwitterMaxCount
        , TwitterMentionedAccounts
        , TwitterNegative
        , TwitterOutputFormat
        , TwitterPositive
        , TwitterQuestion
        , TwitterReplies
        , TwitterRetweets
        , TwitterStreamCount
        , TwitterStreamFilterLevel
        , TwitterStreamFollow
        , TwitterStreamLanguage
        , TwitterStreamLocations
        , TwitterStreamReplies
        , TwitterStreamTrack
        , TwitterStreamWith
        , TwitterToAccounts
        , WaitTimeSec
        , Width
        , XdDatabase
        , XdDbPassword
        , XdDbType
        , XdIdColumn
        , XdIdDatatype
        , XdIdElement
        , XdInsertQuery
        , XdPassword
        , XdRecordElement
        , XdServer
        , XdServerPort
        , XdTableName
        , XdUpdateQuery
        , XdUserId
        , XdWorkgroupFile
        , Xslt
        , EncAction
        , EncAlgorithm
        , EncInitializationVector
        , EncKey
        , EncCipherMode
        , EncPaddingMode
        , ApiHeaders
        , ApiVerb
        , ApiBody
        , ApiOauth2Url
        , ApiOauth2AccessToken
        , ApiOauth2Body
        , ApiOauth2GenerateNewToken
        , EsNaming
        , EsChangeSourceData
        , EsSearchMode
        , EsSearchPattern
        , EsDownloadMode
        , EsUrl
        , EsOauth2Mode
        , CaseSensitive
        , WordOnly
        , SearchMode
        , FindString
        , ReplaceString
        , EsSaveMode
        , ExecutionMode
        , UniqueIdentifier
        , CacheMode
        , ExpirationInterval
        , AspectRatioEnabled
        , RecordIfnoValues
    }
}
