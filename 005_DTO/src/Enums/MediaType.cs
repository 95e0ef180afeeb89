namespace DTO.Enums
{
    /// <summary>
    /// Defines the media types that can be used in the application.
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// Numbering follows declaration order from zero, so reordering changes the value of each
        /// kind.
        /// </summary>
        DataBase
        , Dummy
        , Excel
        , Facebook
        , Image
        , Text
        , Twitter
        , WebPage
        , NoMedia
        , Rss
        , Xml
        , Db
        , Pdf
        , Txt
        , General
        , Chn
        , Other
    }
}
