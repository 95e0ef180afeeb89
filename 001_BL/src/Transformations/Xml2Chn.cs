using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    /// <summary>
    /// Transformation 'XML to channel': the ChannelTemplate filter fills the slides of the
    /// template's channel file with the data of the XML source.
    /// </summary>
    internal static class Xml2Chn
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="dtoJob">Job that is running.</param>
        /// <param name="dtoTransformation">Transformation to process.</param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }
            Transformation.CreateDestinationFolder(dtoTransformation);

            bool checkSource = !Transformation.IgnoreCheckSourceTimestamp && dtoTransformation.CheckSourceTimestamp;

            bool targetExists = Common.TargetExists(dtoTransformation);

            if (!overwriteTarget && targetExists)
            {
                //we don't have to overwrite, and the target exists.. so skip..
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                //do not alter timestamp!
                return;
            }

            if (!targetExists && checkSource)
            {
                //target doesnt exist, but we do have to keep track of previous fetches..
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }

            Transformation.CleanDestinationFolder(dtoTransformation);
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();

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

                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.ChannelTemplate) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.ChannelTemplate).Label + " filter missing.");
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
    }
}
