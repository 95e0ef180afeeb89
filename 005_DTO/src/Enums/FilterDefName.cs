/*
 * Declares filter names as an int-backed enum of 35 members with no explicit values.
 */
namespace DTO.Enums
{
    /// <summary>
    /// Defines the filter names.
    /// </summary>
    public enum FilterDefName
    {
        /// <summary>
        /// Border is 0 and the default value; numbering follows declaration order, so Encryption is
        /// 23 and MediaToGif is 34, and inserting a member mid-list shifts every later value.
        /// </summary>
        Border
        , Browsersize
        , ChannelTemplate
        , Crop
        , DbConnection
        , DbTable
        , DbInsertQuery
        , DbUpdateQuery
        , ExcelView
        , FacebookGraphApi
        , JustWait
        , ReadDatabase
        , Resize
        , Rotate
        , SurroundWith
        , TdInsertQuery
        , TdTable
        , ThrowException
        , TwitterHomeTimeLine
        , TwitterSearch
        , TwitterStreamParameters
        , Wait
        , Xslt
        , Encryption
        , TextSurroundWith
        , ApiParameters
        , EmbeddedSource
        , FindAndReplace
        , DataSelection
        , Displaymode
        , Trace
        , XmlProcts
        , MediaCropRotate
        , MediaResize
        , MediaToGif
    }
}
