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
            // Validate has already recorded the error status on failure, so returning is enough
            // here.
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            // Source timestamps are checked only when the global ignore switch is off and this
            // transformation asks for the check.
            bool checkSource = !Transformation.IgnoreCheckSourceTimestamp && dtoTransformation.CheckSourceTimestamp;

            bool targetExists = Common.TargetExists(dtoTransformation);

            // Without overwrite, an existing target ends the run as Skipped before anything is
            // written.
            if (!overwriteTarget && targetExists)
            {
                //we don't have to overwrite, and the target exists.. so skip..
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                //do not alter timestamp!
                return;
            }

            // A missing target with timestamp checking on resets the last-fetched markers, so the
            // source is not wrongly seen as unchanged and passed over.
            if (!targetExists && checkSource)
            {
                //target doesnt exist, but we do have to keep track of previous fetches..
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }


            // The destination folder is cleaned only after the skip check, so a skipped run leaves
            // earlier output in place.
            Transformation.CleanDestinationFolder(dtoTransformation);
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();

            // forceFilenameExtension is true, so destination validation here requires a filename
            // extension.
            sb.Append(Transformation.ValidateFileDestination(transformation, forceFilenameExtension: true));

            sb.Append(Transformation.ValidateSources(transformation));

            string repaired = Transformation.RepairFilters(transformation);
            if (!repaired.IsNullOrBlanc())
            {
                sb.AppendLine("Repaired: ");
                sb.AppendLine(repaired);
            }
            else
            {
                foreach (var f in transformation.Filters)
                {
                    sb.Append(Transformation.ValidateFilter(transformation, f));
                }

                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_base) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.DB_base).Label + " filter missing.");
                }
                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_query) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.DB_query).Label + " filter missing.");
                }
                var upsertDeclareFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_upsert_DeclareScript);
                var upsertSyntaxFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_upsert_SyntaxAndParams);
                // Either upsert filter alone is enough; the error is raised only when both are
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
        /// Assumes Validate passed. If the DB_base or DB_query filter, or either upsert filter, is
        /// missing, the property reads below fail on a null filter.
        /// </summary>
        internal static void ExecuteXdFilters(DTO.Transformation transformation, string realsource)
        {
            var dbBaseFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_base);

            string databaseTypeXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.DatabaseType).PropertyValue;
            string tableXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_Table).PropertyValue;
            string commandTimeoutSecXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_CommandTimeoutSec).PropertyValue;
            int commandTimeoutSec=0;
            // A missing or non-numeric timeout leaves commandTimeoutSec at 0.
            int.TryParse(commandTimeoutSecXD, out commandTimeoutSec);
            string persistentConnectionXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_PersistentConnection).PropertyValue;
            string strictErrorHandlingXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_StrictErrorHandling).PropertyValue;

            string deleteIfExistsXDSql = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_DeleteIfExistsSql).PropertyValue;
            string deleteIfExistsXDParams = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_DeleteIfExistsParams).PropertyValue;

            string timeframeXD = dbBaseFilter.GetPropertyByEnum(PropertyDefName.Database_Timeframe).PropertyValue;

            //DB_query
            var queryFilter = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_query);
            string queryUXDSql = queryFilter.GetPropertyByEnum(PropertyDefName.Database_SqlU).PropertyValue;
            // Strips one leading '<' and one trailing '>' from the update SQL. Example: "<UPDATE
            // t>" becomes "UPDATE t". The insert SQL gets the same treatment below.
            queryUXDSql = System.Text.RegularExpressions.Regex.Replace(queryUXDSql, @"^\<", "");
            queryUXDSql = System.Text.RegularExpressions.Regex.Replace(queryUXDSql, @"\>$", "");
            string queryIXDSql = queryFilter.GetPropertyByEnum(PropertyDefName.Database_SqlI).PropertyValue;
            queryIXDSql = System.Text.RegularExpressions.Regex.Replace(queryIXDSql, @"^\<", "");
            queryIXDSql = System.Text.RegularExpressions.Regex.Replace(queryIXDSql, @"\>$", "");
            string queryUXDParams = queryFilter.GetPropertyByEnum(PropertyDefName.Database_ParamsU).PropertyValue;
            string queryIXDParams = queryFilter.GetPropertyByEnum(PropertyDefName.Database_ParamsI).PropertyValue;

            //// upsert 
            var queryFilterUpserScript = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_upsert_DeclareScript);
            string upsertDeclareXD = queryFilterUpserScript.GetPropertyByEnum(PropertyDefName.UpserDeclare).PropertyValue;

            var queryFilterUpsert = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DB_upsert_SyntaxAndParams);
            string upsertUpdateXD = queryFilterUpsert.GetPropertyByEnum(PropertyDefName.UpsertUpdate).PropertyValue;
    

            var databaseType = Common.GetEnumFromDescription<DatabaseType>(databaseTypeXD);


            //load the file
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(realsource);
            }
            catch (Exception exc)
            {
                // The load error is wrapped with the source path; only the inner message is kept,
                // not its stack trace.
                throw new ApplicationException("Could not load source " + realsource + "\n\nError:\n" + exc.Message);
            }

            var errorList = DataBaseSupport.UpdateTableFromXml(doc, databaseType,
                tableXD,
                commandTimeoutSec,
                persistentConnectionXD, strictErrorHandlingXD,
                deleteIfExistsXDSql, deleteIfExistsXDParams,
                timeframeXD,
                upsertDeclareXD, upsertUpdateXD,
                transformation.Sources[0].TimeoutSec,
                queryUXDSql, queryIXDSql,
                queryUXDParams, queryIXDParams);

            // Database errors come back as text, and any non-blank text fails the transformation
            // through an exception.
            if (!string.IsNullOrWhiteSpace(errorList))
            {
                throw new ApplicationException(errorList);
            }
        }
    }

}
