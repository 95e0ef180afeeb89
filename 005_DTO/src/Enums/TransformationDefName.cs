/*
 * Declares transformation names as an int-backed enum of 20 members, numbered by declaration
 * order.
 */
namespace DTO.Enums
{
    /// <summary>
    /// Defines the transformation names.
    /// </summary>
    public enum TransformationDefName
    {
        /// <summary>
        /// ChnToChannel is 0 and the default value; Panopto is 19, and inserting a member shifts
        /// every later value by one.
        /// </summary>
        ChnToChannel
        , DatabaseToXml
        , DummyOperations
        , ExcelToPicture
        , FacebookToXml
        , FileCopy
        , HtmlToPicture
        , MultipleXmlToSingleXml
        , PictureToPicture
        , TwitterToDatabase
        , TwitterToXml
        , XmlToChn
        , XmlToDatabase
        , XmlToXml
        , MultipleTextToSingleText
        , JsonToXml
        , SendData
        , RegisterEmbeddedSources
        , GalleryPicasa
        , Panopto
    }
}
