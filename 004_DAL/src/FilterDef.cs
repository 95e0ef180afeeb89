/*
 * A fixed table maps each filter kind's name to a label and a description, built once when the
 * class is first used, and nothing here touches the database. GetLabel reads only the label.
 * GetByFilterDefName builds a DTO.FilterDef from the texts together with the property definitions
 * that PropertyDef.GetByFilterDefName returns for the same name.
 */
using System.Collections.Generic;
using DTO.Enums;

namespace DAL
{
    /// <summary>
    /// Fixed, in-memory catalogue of filter kinds, like TransformationDef; the settings of each kind
    /// come from PropertyDef.
    /// </summary>
    public static class FilterDef
    {
        /// <summary>
        /// Keys are FilterDefName enum values turned into text, so a lookup must use the exact enum
        /// name, and case counts. Index 0 of each array is the label and index 1 the description.
        /// Labels are not unique: DbInsertQuery and TdInsertQuery are both "INSERT query", and
        /// DbTable and TdTable are both "Database table". Because the initializer calls
        /// Dictionary.Add, listing the same key twice would make the type initializer throw.
        /// </summary>
        private static readonly Dictionary<string, string[]> FilterDefsTable = new Dictionary<string, string[]>
        {
            // name: label, description
            { FilterDefName.Border.ToString(), new[] { "Border", "Draw a border around the picture." } },
            { FilterDefName.Browsersize.ToString(), new[] { "Browser size", "Size of the virtual browser that renders the webpage." } },
            { FilterDefName.ChannelTemplate.ToString(), new[] { "Channel template", "Directory that holds the channel template." } },
            { FilterDefName.Crop.ToString(), new[] { "Crop", "Cut a rectangle out of the picture." } },
            { FilterDefName.DbConnection.ToString(), new[] { "Database connection", "Type, server, name and credentials of the database." } },
            { FilterDefName.DbTable.ToString(), new[] { "Database table", "Target table and the record and identifier elements." } },
            { FilterDefName.DbInsertQuery.ToString(), new[] { "INSERT query", "SQL INSERT query that inserts element data into a table." } },
            { FilterDefName.DbUpdateQuery.ToString(), new[] { "UPDATE query", "SQL UPDATE query that updates element data in a table." } },
            { FilterDefName.ExcelView.ToString(), new[] { "Excel view", "Worksheet, range and display options." } },
            { FilterDefName.FacebookGraphApi.ToString(), new[] { "Facebook Graph API", "Graph API parameter to read." } },
            { FilterDefName.JustWait.ToString(), new[] { "Wait for change", "Number of seconds to wait." } },
            { FilterDefName.ReadDatabase.ToString(), new[] { "Read database", "SQL SELECT and table tag." } },
            { FilterDefName.Resize.ToString(), new[] { "Resize", "Stretch or shrink the picture." } },
            { FilterDefName.Rotate.ToString(), new[] { "Rotate", "Rotate the picture." } },
            { FilterDefName.SurroundWith.ToString(), new[] { "Surround with", "Header and footer lines around the XML." } },
            { FilterDefName.TdInsertQuery.ToString(), new[] { "INSERT query", "SQL INSERT query for the tweets." } },
            { FilterDefName.TdTable.ToString(), new[] { "Database table", "Target table and identifier of the tweets." } },
            { FilterDefName.ThrowException.ToString(), new[] { "Throw exception", "Raise an error with the given message." } },
            { FilterDefName.TwitterSearch.ToString(), new[] { "Twitter search", "Words, accounts and extras to search for." } },
            { FilterDefName.TwitterStreamParameters.ToString(), new[] { "Twitter stream", "Follow, track, locations and filter level." } },
            { FilterDefName.Wait.ToString(), new[] { "Delay", "Number of seconds to pause." } },
            { FilterDefName.Xslt.ToString(), new[] { "XSLT", "XSL transformation." } },
            { FilterDefName.Encryption.ToString(), new[] { "Encryption", "Encrypt or decrypt the data." } },
            { FilterDefName.TextSurroundWith.ToString(), new[] { "Text surround with", "Header and footer lines around the text." } },
            { FilterDefName.ApiParameters.ToString(), new[] { "REST API", "Verb, headers and body of the API call." } },
            { FilterDefName.EmbeddedSource.ToString(), new[] { "Embedded source", "Download the sources found in the data." } },
            { FilterDefName.FindAndReplace.ToString(), new[] { "Find and replace", "Find a pattern and replace it." } },
            { FilterDefName.DataSelection.ToString(), new[] { "Data selection", "Select items by pattern, once or always." } },
            { FilterDefName.Trace.ToString(), new[] { "Trace", "Record the values that pass." } },
        };

        /// <summary>
        /// An unknown name comes back unchanged as its own label, so a caller such as TfFilter.Add
        /// always gets a text. GetLabel("Crop") gives "Crop", and GetLabel("Xyz") gives "Xyz".
        /// </summary>
        internal static string GetLabel(string filterDefName)
        {
            return FilterDefsTable.TryGetValue(filterDefName, out var texts) ? texts[0] : filterDefName;
        }

        public static DTO.FilterDef GetByFilterDefName(string filterDefName)
        {
            // The null test comes first because Dictionary.TryGetValue throws on a null key. Both
            // null and unknown names give null instead of an exception.
            if (filterDefName == null || !FilterDefsTable.TryGetValue(filterDefName, out var texts))
                return null;
            // Each call builds a new DTO and fetches the property definitions again, so callers
            // never share one instance.
            return new DTO.FilterDef
            {
                FilterDefName = filterDefName,
                Label = texts[0],
                Description = texts[1],
                PropertyDefs = PropertyDef.GetByFilterDefName(filterDefName)
            };
        }
    }
}
