/*
 * Provides a fixed, in-memory catalogue of transformation definitions, with no database access.
 * GetAll fills a static list once, on the first call, and returns that same list on every later
 * call. The public lookups all go through GetAll: one sorts the shared list by name, and two
 * identical lookups return the first definition whose name matches exactly. Each definition
 * records its name from a DTO.Enums.TransformationDefName member, a media type, a label, rules
 * about how many and what kind of sources it accepts, source and destination type descriptions
 * with default extensions, a two-letter tag and a description.
 */
using System.Collections.Generic;
using DTO;

namespace DAL
{
    public static class TransformationDef
    {
        /// <summary>
        /// Shared by every caller for the life of the AppDomain, and filled lazily by GetAll. The
        /// capacity of 16 is only a starting size: GetAll adds 17 definitions, so the list grows
        /// once. Because callers receive this instance itself, any change they make to the returned
        /// list changes the catalogue for everyone.
        /// </summary>
        private static readonly List<DTO.TransformationDef> TransformationDefsTable = new List<DTO.TransformationDef>(16);

        /// <summary>
        /// Returns the shared cached list, not a copy, after sorting it in place. From then on,
        /// GetAll and the name lookups see the alphabetical order too. The sort uses
        /// string.CompareTo, which is culture-sensitive. For example, JsonToXml, added near the
        /// end, moves to just after HtmlToPicture, and MultipleTextToSingleText comes before
        /// MultipleXmlToSingleXml because T sorts before X.
        /// </summary>
        public static List<DTO.TransformationDef> GetAllOrderByName()
        {
            List<DTO.TransformationDef> list = GetAll();
            // Every TransformationDefName is set from an enum member's ToString, so no name is
            // null and CompareTo cannot fail on a null receiver here.
            list.Sort((t1, t2) => t1.TransformationDefName.CompareTo(t2.TransformationDefName));
            return list;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality. "FileCopy" finds the file-copy definition,
        /// while "filecopy", an unknown name or null returns null. All names are distinct enum
        /// member names, so at most one entry can match.
        /// </summary>
        public static DTO.TransformationDef GetByTransformationDefName(string transformationDefName)
        {
            return GetAll().Find(tD => tD.TransformationDefName == transformationDefName);
        }

        /// <summary>
        /// Behaves exactly like GetByTransformationDefName: the same exact-match predicate over the
        /// same list, returning null when nothing matches.
        /// </summary>
        public static DTO.TransformationDef GetByName(string transformationDefName)
        {
            return GetAll().Find(tT => tT.TransformationDefName == transformationDefName);
        }

        /// <summary>
        /// Builds the catalogue on the first call and returns the cached list afterwards. The
        /// non-empty check is the only guard, so the entries are added in the order written below
        /// on that first call. That order holds until GetAllOrderByName sorts the list.
        /// </summary>
        private static List<DTO.TransformationDef> GetAll()
        {
            // A non-empty list means the catalogue was already built, so it is returned without
            // adding the entries again, which would create duplicates.
            if (TransformationDefsTable.Count > 0)
            {
                // Returns the shared instance itself. Callers that need to add, remove or reorder
                // entries without affecting others must copy it first.
                return TransformationDefsTable;
            }
            //ChannelToChannel
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.ChnToChannel.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "Channel to channel",
                MustHaveSource = true,
                SourceType = "Channel file (*.chn)|*.chn|All files (*.*)|*.*",
                DefaultSourceExtension = ".chn",
                DestinationType = "Channel file (*.chn)|*.chn|All files (*.*)|*.*",
                DefaultDestinationExtension = ".chn",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Cc",
                Description = @"Create channel.
Copies channel file and other files to a channel directory."
            });
            //DatabaseToXml
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.DatabaseToXml.ToString(),
                MediaType = DTO.Enums.MediaType.DataBase,
                Label = "Database to XML",
                MustHaveSource = true,
                SourceType = "Database",
                DefaultSourceExtension = "",
                DestinationType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultDestinationExtension = ".xml",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Dx",
                Description = @"Executes a SQL SELECT statement on a SQL database table
and saves the result as a XML file."
            });
            //Dummy
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.DummyOperations.ToString(),
                MediaType = DTO.Enums.MediaType.Dummy,
                Label = "Dummy operations",
                MustHaveSource = false,
                SourceType = "(none)",
                DefaultSourceExtension = "",
                DestinationType = "(none)",
                DefaultDestinationExtension = "",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = false,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Do",
                Description = @"Just wait a given amount of time.
Can be used for testing or as
a trigger for other transformations.
You can also simulate an exception to test
'exceptional' behaviour."
            });
            //ExcelToPicture
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.ExcelToPicture.ToString(),
                MediaType = DTO.Enums.MediaType.Excel,
                Label = "Excel to picture",
                MustHaveSource = true,
                SourceType = "Excel files(*.xls;*.xlsx)|*.xls;*.xlsx|All files (*.*)|*.*",
                DefaultSourceExtension = ".xls",
                DestinationType = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*",
                DefaultDestinationExtension = ".jpg",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Ep",
                Description = @"Take a snapshot of an Excel-sheet
and save the result as a picture."
            });
            //Facebook
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.FacebookToXml.ToString(),
                MediaType = DTO.Enums.MediaType.Facebook,
                Label = "Facebook to XML",
                MustHaveSource = true,
                SourceType = "FacebookAccount",
                DefaultSourceExtension = "",
                DestinationType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultDestinationExtension = ".xml",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Fx",
                Description = @"Get data from Facebook and save them as XML file."
            });
            //FileCopy
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.FileCopy.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "File copy",
                MustHaveSource = true,
                SourceType = "All files (*.*)|*.*",
                DefaultSourceExtension = ".$$$",
                DestinationType = "All files (*.*)|*.*",
                DefaultDestinationExtension = ".$$$",
                MultipleSourcesAllowed = true,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Ff",
                Description = @"Copy file or files that match a given filemask."
            });
            //HtmlToPicture
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.HtmlToPicture.ToString(),
                MediaType = DTO.Enums.MediaType.WebPage,
                Label = "Html to picture",
                MustHaveSource = true,
                SourceType = "Web page (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*",
                DefaultSourceExtension = ".html",
                DestinationType = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*",
                DefaultDestinationExtension = ".jpg",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Hp",
                Description = @"Take a snapshot of a webpage and save it as a picture."
            });
            //MultipleXmlToSingleXml
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.MultipleXmlToSingleXml.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "Multiple XML to single XML",
                MustHaveSource = true,
                SourceType = @"XML-files (*.xml)|*.xml|Channel file (*.chn)|*.chn|All files (*.*)|*.*",
                DefaultSourceExtension = ".xml",
                DestinationType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultDestinationExtension = ".xml",
                MultipleSourcesAllowed = true,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Mx",
                Description = @"Combine 1, 2 or more XML files into a single XML file
with your own header and footer."
            });
            //PictureToPicture
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.PictureToPicture.ToString(),
                MediaType = DTO.Enums.MediaType.Image,
                Label = "Picture to picture",
                MustHaveSource = true,
                SourceType = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*",
                DefaultSourceExtension = ".jpg",
                DestinationType = "Image files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*",
                DefaultDestinationExtension = ".jpg",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Pp",
                Description = @"Read a picture file,
apply filters and then save it."
            });
            //Twitter collect stream
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.TwitterToDatabase.ToString(),
                MediaType = DTO.Enums.MediaType.Twitter,
                Label = "Twitter, collect streaming data",
                MustHaveSource = true,
                SourceType = "TwitterAccount",
                DefaultSourceExtension = "",
                DestinationType = "Database",
                DefaultDestinationExtension = "",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Td",
                Description = @"Read a continuous datastream from Twitter and save the data into a database."
            });
            //Twitter get tweets
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.TwitterToXml.ToString(),
                MediaType = DTO.Enums.MediaType.Twitter,
                Label = "Twitter, get tweets",
                MustHaveSource = true,
                SourceType = "TwitterAccount",
                DefaultSourceExtension = "",
                DestinationType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultDestinationExtension = ".xml",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Tx",
                Description = @"Get data from Twitter and save them as XML file."
            });
            //XmlToChannel
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.XmlToChn.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "XML to channel",
                MustHaveSource = true,
                SourceType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultSourceExtension = ".xml",
                DestinationType = "Channel file (*.chn)|*.chn|All files (*.*)|*.*",
                DefaultDestinationExtension = ".chn",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Xc",
                Description = @"Transform an XML file to a channel file."
            });
            //XmlToDatabase
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.XmlToDatabase.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "XML to database",
                MustHaveSource = true,
                SourceType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultSourceExtension = ".xml",
                DestinationType = "Database",
                DefaultDestinationExtension = "",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Xd",
                Description = @"Read a XML file and save the data into a database table."
            });
            //XmlToXml
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.XmlToXml.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "XML to XML",
                MustHaveSource = true,
                SourceType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultSourceExtension = ".xml",
                DestinationType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultDestinationExtension = ".xml",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Xx",
                Description = @"Use a XSL-transformation to transform a XML file to another XML file."
            });
            //MultipleTextToSingleTextTransformation
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.MultipleTextToSingleText.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "Multiple text to single text",
                MustHaveSource = true,
                SourceType = @"text-files (*.txt)|*.txt|Channel file (*.chn)|*.chn|All files (*.*)|*.*",
                DefaultSourceExtension = ".txt",
                DestinationType = "txt-files (*.txt)|*.txt|All files (*.*)|*.*",
                DefaultDestinationExtension = ".txt",
                MultipleSourcesAllowed = true,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = false,
                IndirectSourcesDbAllowed = false,
                Tag = "Mt",
                Description = @"Combine 1, 2 or more text files into a single text file
with your own header and footer."
            });
            //JSON to XML
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.JsonToXml.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "JSON to XML",
                MustHaveSource = true,
                SourceType = "text-files (*.txt)|*.txt|All files (*.*)|*.*",
                DefaultSourceExtension = ".txt",
                DestinationType = "XML-files (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultDestinationExtension = ".xml",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = true,
                Tag = "Jx",
                Description = @"Transforms a JSON file to a XML file."
            });

            //SendData
            TransformationDefsTable.Add(new DTO.TransformationDef()
            {
                TransformationDefName = DTO.Enums.TransformationDefName.SendData.ToString(),
                MediaType = DTO.Enums.MediaType.General,
                Label = "Send Data",
                MustHaveSource = true,
                SourceType = "text-files (*.txt)|*.txt|All files (*.*)|*.*",
                DefaultSourceExtension = ".txt",
                DestinationType = "",
                DefaultDestinationExtension = "",
                MultipleSourcesAllowed = false,
                DirectSourcesAllowed = true,
                IndirectSourcesAllowed = true,
                IndirectSourcesDbAllowed = false,
                Tag = "Sd",
                Description = @"Sends data to a specific location."
            });

            // Of the 17 definitions, DummyOperations is the only one with MustHaveSource false,
            // and it also allows no direct sources. FileCopy, MultipleXmlToSingleXml and
            // MultipleTextToSingleText are the only ones with MultipleSourcesAllowed true.
            // SendData is the only one that allows indirect sources but not indirect database
            // sources. Every other entry sets those two flags alike. Each Tag is distinct.
            // File-based SourceType and DestinationType values use the description|pattern pairs
            // of file-dialog filters, while non-file endpoints use plain words such as Database,
            // TwitterAccount or (none).
            return TransformationDefsTable;
        }
    }
}
