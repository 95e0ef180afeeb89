using DTO.Enums;
using BL.Transformations;

namespace BL
{
    /// <summary>
    /// The checks of each kind of transformation, in the classes under Transformations.
    /// </summary>
    public static partial class Transformation
    {
        static partial void ValidateByKind(DTO.Transformation transformation, ref string messages)
        {
            switch (transformation.TransformationDef.TransformationDefNameAsEnum)
            {
                case TransformationDefName.ChnToChannel: messages = Chn2Channel.Validate(transformation); break;
                case TransformationDefName.DatabaseToXml: messages = Database2Xml.Validate(transformation); break;
                case TransformationDefName.DummyOperations: messages = DummyOperations.Validate(transformation); break;
                case TransformationDefName.ExcelToPicture: messages = Excel2Picture.Validate(transformation); break;
                case TransformationDefName.FacebookToXml: messages = Facebook2Xml.Validate(transformation); break;
                case TransformationDefName.FileCopy: messages = FileCopy.Validate(transformation); break;
                case TransformationDefName.HtmlToPicture: messages = Webpage2Picture.Validate(transformation); break;
                case TransformationDefName.JsonToXml: messages = JsonToXml.Validate(transformation); break;
                case TransformationDefName.MultipleTextToSingleText: messages = MultiText2Text.Validate(transformation, true); break;
                case TransformationDefName.MultipleXmlToSingleXml: messages = MultiText2Text.Validate(transformation, false); break;
                case TransformationDefName.PictureToPicture: messages = Picture2Picture.Validate(transformation); break;
                case TransformationDefName.TwitterToDatabase: messages = Twitter2Database.Validate(transformation); break;
                case TransformationDefName.TwitterToXml: messages = Twitter2Xml.Validate(transformation); break;
                case TransformationDefName.XmlToChn: messages = Xml2Chn.Validate(transformation); break;
                case TransformationDefName.XmlToDatabase: messages = Xml2Database.Validate(transformation); break;
                case TransformationDefName.XmlToXml: messages = Xml2Xml.Validate(transformation); break;
            }
        }

        static partial void PrepareForImportByKind(DTO.Transformation transformation, ref string messages)
        {
            if (transformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.XmlToXml)
            {
                messages = Xml2Xml.PrepareForImport(transformation);
            }
        }
    }
}
