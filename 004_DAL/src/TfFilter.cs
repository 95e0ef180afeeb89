/*
 * Fills a static list of DTO.TfFilter entries the first time a lookup needs it. Each entry pairs
 * one transformation kind with one filter kind it offers. An entry also records the filter's
 * label, whether the filter is obligate, and whether it may appear more than once. Both public
 * lookups scan that list.
 */
using System.Collections.Generic;
using System.Linq;
using DTO.Enums;

namespace DAL
{
    /// <summary>
    /// Fixed, in-memory catalogue of the filters each transformation kind offers, like
    /// TransformationDef. Obligate filters are added with a new transformation.
    /// </summary>
    public static class TfFilter
    {
        /// <summary>
        /// Starts empty, and a non-zero Count is the sign that it has been filled. It also serves
        /// as the lock object for filling.
        /// </summary>
        private static readonly List<DTO.TfFilter> TfFiltersTable = new List<DTO.TfFilter>();

        /// <summary>
        /// Gives a new list in the order of the Add calls, compared by ordinal string equality. For
        /// example, "ExcelToPicture" gives ExcelView, Crop, Resize and Border, in that order. An
        /// unknown name gives an empty list.
        /// </summary>
        public static List<DTO.TfFilter> GetByTransformationDefName(string transformationDefName)
        {
            return GetAll().Where(t => t.TransformationDefName == transformationDefName).ToList();
        }

        /// <summary>
        /// List.Find returns the first match or null. (XmlToXml, Xslt) is found, while (JsonToXml,
        /// Crop) gives null.
        /// </summary>
        public static DTO.TfFilter GetByTransformationAndFilterDefName(string transformationDefName, string filterDefName)
        {
            return GetAll().Find(t => t.TransformationDefName == transformationDefName && t.FilterDefName == filterDefName);
        }

        /// <summary>
        /// The lock lets only one thread fill the table. Every caller then gets the same shared
        /// list object, not a copy.
        /// </summary>
        private static List<DTO.TfFilter> GetAll()
        {
            lock (TfFiltersTable)
            {
                // Once the table is filled, later calls return at once without adding anything.
                if (TfFiltersTable.Count > 0)
                    return TfFiltersTable;

                // The order of these calls fixes the order of lookup results. A filter kind may
                // serve several transformations: Wait is used by DummyOperations and
                // HtmlToPicture, Xslt by XmlToXml and JsonToXml, and DbConnection by both database
                // targets.
                Add(TransformationDefName.DatabaseToXml, FilterDefName.ReadDatabase, true);
                Add(TransformationDefName.DummyOperations, FilterDefName.Wait, false);
                Add(TransformationDefName.DummyOperations, FilterDefName.JustWait, false);
                Add(TransformationDefName.DummyOperations, FilterDefName.ThrowException, false);
                Add(TransformationDefName.ExcelToPicture, FilterDefName.ExcelView, true);
                Add(TransformationDefName.ExcelToPicture, FilterDefName.Crop, false);
                Add(TransformationDefName.ExcelToPicture, FilterDefName.Resize, false);
                Add(TransformationDefName.ExcelToPicture, FilterDefName.Border, false);
                Add(TransformationDefName.FacebookToXml, FilterDefName.FacebookGraphApi, true);
                Add(TransformationDefName.HtmlToPicture, FilterDefName.Browsersize, true);
                Add(TransformationDefName.HtmlToPicture, FilterDefName.Wait, false);
                Add(TransformationDefName.HtmlToPicture, FilterDefName.Crop, false);
                Add(TransformationDefName.HtmlToPicture, FilterDefName.Resize, false);
                Add(TransformationDefName.HtmlToPicture, FilterDefName.Rotate, false);
                Add(TransformationDefName.HtmlToPicture, FilterDefName.Border, false);
                Add(TransformationDefName.MultipleXmlToSingleXml, FilterDefName.SurroundWith, true);
                Add(TransformationDefName.PictureToPicture, FilterDefName.Crop, false);
                Add(TransformationDefName.PictureToPicture, FilterDefName.Resize, false);
                Add(TransformationDefName.PictureToPicture, FilterDefName.Rotate, false);
                Add(TransformationDefName.PictureToPicture, FilterDefName.Border, false);
                Add(TransformationDefName.TwitterToDatabase, FilterDefName.TwitterStreamParameters, true);
                Add(TransformationDefName.TwitterToDatabase, FilterDefName.DbConnection, true);
                Add(TransformationDefName.TwitterToDatabase, FilterDefName.TdTable, true);
                Add(TransformationDefName.TwitterToDatabase, FilterDefName.TdInsertQuery, true);
                Add(TransformationDefName.TwitterToXml, FilterDefName.TwitterSearch, true);
                Add(TransformationDefName.XmlToChn, FilterDefName.ChannelTemplate, true);
                Add(TransformationDefName.XmlToDatabase, FilterDefName.DbConnection, true);
                Add(TransformationDefName.XmlToDatabase, FilterDefName.DbTable, true);
                Add(TransformationDefName.XmlToDatabase, FilterDefName.DbInsertQuery, false);
                Add(TransformationDefName.XmlToDatabase, FilterDefName.DbUpdateQuery, false);
                Add(TransformationDefName.XmlToXml, FilterDefName.Xslt, false);
                Add(TransformationDefName.XmlToXml, FilterDefName.Encryption, false);
                // This is the only pairing that passes duplicateFilterAllowed as true.
                Add(TransformationDefName.XmlToXml, FilterDefName.FindAndReplace, false, true);
                Add(TransformationDefName.XmlToXml, FilterDefName.EmbeddedSource, false);
                Add(TransformationDefName.SendData, FilterDefName.DataSelection, false);
                Add(TransformationDefName.MultipleTextToSingleText, FilterDefName.TextSurroundWith, true);
                Add(TransformationDefName.JsonToXml, FilterDefName.ApiParameters, false);
                Add(TransformationDefName.JsonToXml, FilterDefName.Xslt, false);
                return TfFiltersTable;
            }
        }

        /// <summary>
        /// Called only from inside the lock in GetAll, and it stores enum names as text so they
        /// match the keys FilterDef uses. The label comes from FilterDef.GetLabel.
        /// </summary>
        private static void Add(TransformationDefName transformationDefName, FilterDefName filterDefName, bool obligate, bool duplicateFilterAllowed = false)
        {
            TfFiltersTable.Add(new DTO.TfFilter
            {
                TransformationDefName = transformationDefName.ToString(),
                FilterDefName = filterDefName.ToString(),
                Label = FilterDef.GetLabel(filterDefName.ToString()),
                Obligate = obligate,
                DuplicateFilterAllowed = duplicateFilterAllowed
            });
        }
    }
}
