using System;
using System.Text;
using System.Threading;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace BL.Transformations
{
    /// <summary>
    /// Checks, prepares and runs a JSON-to-XML transformation, which reads only its first source;
    /// TextFilters converts the JSON to XML before its other filters run.
    /// </summary>
    internal static class JsonToXml
    {
        /// <summary>
        /// Stops at a validation error or at an existing target that may not be overwritten;
        /// otherwise clears the destination folder and processes Sources[0].
        /// </summary>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            Transformation.CreateDestinationFolder(dtoTransformation);
            bool checkTimestamp = (!Transformation.IgnoreCheckSourceTimestamp) && dtoTransformation.CheckSourceTimestamp;

            var targetExists = Common.TargetExists(dtoTransformation);
            if (!overwriteTarget && targetExists)
            {
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }

            // Without a target the source is fetched again, even when it has not changed.
            if (!targetExists && checkTimestamp)
            {
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }

            Transformation.CleanDestinationFolder(dtoTransformation);
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        /// <summary>
        /// Returns "" when valid; otherwise marks the transformation as Error and returns the
        /// messages under its name.
        /// </summary>
        internal static string Validate(DTO.Transformation transformation)
        {
            var messages = new StringBuilder();
            messages.Append(Transformation.ValidateFileDestination(transformation, true));
            messages.Append(Transformation.ValidateSources(transformation));
            string repairs = Transformation.RepairFilters(transformation);
            if (!repairs.IsNullOrBlanc())
            {
                messages.AppendLine("Repaired: ");
                messages.AppendLine(repairs);
            }
            else
            {
                foreach (DTO.Filter filter in transformation.Filters)
                {
                    messages.Append(Transformation.ValidateFilter(transformation, filter));
                    if (filter.FilterDefNameAsEnum == FilterDefName.Xslt)
                    {
                        messages.Append(Common.ValidateXsl(filter.GetPropertyByEnum(PropertyDefName.Xslt).PropertyValue));
                    }
                }
            }

            if (messages.Length > 0)
            {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = messages.ToString();
                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + messages.ToString();
            }

            return "";
        }
    }
}
