/*
 * Loads an XML file into a database table. Process readies the run and hands the single source to
 * SourceProcessor. ExecuteXdFilters reads the connection, table and query settings from the
 * filters, loads the file into an XmlDocument and passes everything to
 * DataBaseSupport.UpdateTableFromXml. Validate requires a file destination, valid sources,
 * database connection and table filters, and at least one of the insert and update query filters.
 * Load errors and database errors in ExecuteXdFilters both surface as ApplicationException.
 */
using DAL;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Threading;

namespace BL.Transformations
{
    internal static class Xml2Database
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="dtoJob">Job that is running.</param>
        /// <param name="dtoTransformation">Transformation to process.</param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            // A non-blank message means Validate already set the Error status and info.
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            // The global IgnoreCheckSourceTimestamp switch overrides the per-transformation
            // setting. Example: with the switch on, checkSource is false even when
            // CheckSourceTimestamp is true.
            bool checkSource = !Transformation.IgnoreCheckSourceTimestamp && dtoTransformation.CheckSourceTimestamp;

            bool targetExists = Common.TargetExists(dtoTransformation);

            // Skips before cleaning, so the existing target remains.
            if (!overwriteTarget && targetExists)
            {
                //we don't have to overwrite, and the target exists.. so skip..
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                //do not alter timestamp!
                return;
            }

            // Reached only when overwriting or when no target exists; with a target present and
            // overwriting on, the last-fetched fields are kept.
            if (!targetExists && checkSource)
            {
                //target doesnt exist, but we do have to keep track of previous fetches..
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }


            // Cleaning happens after the skip test, so a skipped run never reaches it.
            Transformation.CleanDestinationFolder(dtoTransformation);
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();

            // Passes forceFilenameExtension: true, which the Facebook and Twitter file
            // transformations leave at its default.
            sb.Append(Transformation.ValidateFileDestination(transformation, forceFilenameExtension: true));

            sb.Append(Transformation.ValidateSources(transformation));

            // A non-blank repair report counts as an error and skips every filter check, so
            // missing filters are only reported once no repair is needed.
            string repaired = Transformation.RepairFilters(transformation);
            if (!repaired.IsNullOrBlanc())
            {
                sb.AppendLine("Repaired: ");
                sb.AppendLine(repaired);
            }
            else
            {
                // Each filter's own errors are appended before the required-filter checks, which
                // run regardless of them.
                foreach (var f in transformation.Filters)
                {
                    sb.Append(Transformation.ValidateFilter(transformation, f));
                }

                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbConnection) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.DbConnection).Label + " filter missing.");
                }
                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbTable) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.DbTable).Label + " filter missing.");
                }
                var upsertDeclareFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbInsertQuery);
                var upsertSyntaxFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbUpdateQuery);
                // Either query filter alone is enough; the error is raised only when both are
                // missing.
                if (upsertDeclareFilter == null && upsertSyntaxFilter == null)
                {
                    sb.AppendLine("Query filter missing. An insert and/or update query is required.");
                }

            }

            if (sb.Length > 0)
            {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = sb.ToString();
                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + sb.ToString();
            }
            return "";
        }

        /// <summary>
        /// Assumes Validate passed. If the DbConnection or DbTable filter is missing, the property
        /// reads below fail on a null filter; a missing INSERT or UPDATE filter gives an empty query.
        /// </summary>
        internal static void ExecuteXdFilters(DTO.Transformation transformation, string realsource)
        {
            var dbBaseFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbConnection);

            // All connection values are read as raw strings from the DbConnection filter; only the
            // port is converted.
            string databaseTypeXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdDbType).PropertyValue;
            string serverXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdServer).PropertyValue;
            string serverPortXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdServerPort).PropertyValue;
            int serverPort=0;
            // A missing or non-numeric port leaves serverPort at 0 (the driver's default port).
            int.TryParse(serverPortXD, out serverPort);
            string databaseXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdDatabase).PropertyValue;
            string dbPasswordXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdDbPassword).PropertyValue;
            string workgroupFileXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdWorkgroupFile).PropertyValue;
            string userIdXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdUserId).PropertyValue;
            string passwordXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.XdPassword).PropertyValue;

            //DbTable
            var queryFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbTable);
            // Strips one leading '<' and one trailing '>' from the element names. Example:
            // "<id>" becomes "id". The identifier column loses its square brackets the same way,
            // because the delimiters of the target database are put around it.
            string recordElementXD = queryFilter.GetPropertyByEnum(PropertyDefName.XdRecordElement).PropertyValue;
            recordElementXD = System.Text.RegularExpressions.Regex.Replace(recordElementXD, @"^\<", "");
            recordElementXD = System.Text.RegularExpressions.Regex.Replace(recordElementXD, @"\>$", "");
            string idElementXD = queryFilter.GetPropertyByEnum(PropertyDefName.XdIdElement).PropertyValue;
            idElementXD = System.Text.RegularExpressions.Regex.Replace(idElementXD, @"^\<", "");
            idElementXD = System.Text.RegularExpressions.Regex.Replace(idElementXD, @"\>$", "");
            string idColumnXD = queryFilter.GetPropertyByEnum(PropertyDefName.XdIdColumn).PropertyValue;
            idColumnXD = System.Text.RegularExpressions.Regex.Replace(idColumnXD, @"^\[", "");
            idColumnXD = System.Text.RegularExpressions.Regex.Replace(idColumnXD, @"\]$", "");
            // The id data type is passed through unchanged, with no stripping.
            string idDatatypeXD = queryFilter.GetPropertyByEnum(PropertyDefName.XdIdDatatype).PropertyValue;

            //// insert and update
            var queryFilterUpserScript = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbInsertQuery);
            // A missing insert or update filter becomes an empty query string, which Validate
            // allows as long as the other one exists.
            string queryIXDSql = queryFilterUpserScript == null ? "" : queryFilterUpserScript.GetPropertyByEnum(PropertyDefName.XdInsertQuery).PropertyValue;

            var queryFilterUpsert = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbUpdateQuery);
            string queryUXDSql = queryFilterUpsert == null ? "" : queryFilterUpsert.GetPropertyByEnum(PropertyDefName.XdUpdateQuery).PropertyValue;
    

            // Maps the stored database type text to a DatabaseType value by its description.
            var databaseType = Common.GetEnumFromDescription<DatabaseType>(databaseTypeXD);


            //load the file
            XmlDocument doc = new XmlDocument();
            // A load failure is rethrown as ApplicationException carrying the source path and the
            // original message; the original exception itself is not attached.
            try
            {
                doc.Load(realsource);
            }
            catch (Exception exc)
            {
                throw new ApplicationException("Could not load source " + realsource + "\n\nError:\n" + exc.Message);
            }

            // Sends the whole document with the settings read above; the timeout comes from the
            // first source's TimeoutSec.
            var errorList = DataBaseSupport.UpdateTableFromXml(doc, databaseType,
                serverXD, serverPort, databaseXD,
                dbPasswordXD, workgroupFileXD,
                userIdXD, passwordXD,
                queryIXDSql, queryUXDSql,
                transformation.Sources[0].TimeoutSec,
                recordElementXD, idElementXD,
                idColumnXD, idDatatypeXD);

            // Errors come back as one string, and any non-blank text is thrown as an
            // ApplicationException carrying that text.
            if (!string.IsNullOrWhiteSpace(errorList))
            {
                throw new ApplicationException(errorList);
            }
        }
    }

}
