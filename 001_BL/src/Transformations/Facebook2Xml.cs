/*
 * Fetches a Facebook feed into a file destination through the shared source processor. Process
 * first runs Validate. On failure, Validate has already marked the transformation as Error, so
 * Process just stops. Otherwise Process creates the destination folder and leaves an existing
 * target untouched unless overwriting is requested. It then cleans the folder and hands the single
 * source to SourceProcessor.ProcessSource with the cancellation token.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    internal static class Facebook2Xml
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="dtoJob">Job that is running.</param>
        /// <param name="dtoTransformation">Transformation to process.</param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            // A non-blank result means Validate has already set the Error status and info, so
            // nothing else is written here.
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            Transformation.CreateDestinationFolder(dtoTransformation);

            // Skipping returns before CleanDestinationFolder, so an existing target survives and
            // the status becomes Skipped.
            if (!overwriteTarget)
            {
                if (Common.TargetExists(dtoTransformation))
                {
                    dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                    dtoTransformation.StatusInfo = "skipped";
                    return;
                }
            }

            Transformation.CleanDestinationFolder(dtoTransformation);

            //get the feed and store it in our destination folder
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        /// <summary>
        /// Collects every problem in one builder rather than stopping at the first; an empty return
        /// means the transformation is valid.
        /// </summary>
        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Transformation.ValidateFileDestination(transformation));

            if (transformation.Sources.Count == 0)
            {
                sb.AppendLine("No source specified");
            }
            else if (transformation.Sources.Count > 1)
            {
                sb.AppendLine("Only one source allowed");
            }

            if (transformation.Filters.Count == 0)
            {
                sb.AppendLine("No filter specified");
            }
            else if (transformation.Filters.Count > 1)
            {
                sb.AppendLine("Only one filter allowed");
            }
            else
            {
                // Filter content is only checked when RepairFilters reports nothing. A repair
                // report is itself appended to the builder, so the run is refused.
                string repaired = Transformation.RepairFilters(transformation);

                if (!repaired.IsNullOrBlanc())
                {
                    sb.AppendLine("Repaired: ");
                    sb.AppendLine(repaired);
                }
                else
                {
                    var filter = transformation.Filters[0];
                    if (filter.FilterDefNameAsEnum == FilterDefName.FacebookGraphApi)
                    {
                        // A null Graph API parameter and a blank one both produce this error.
                        if ((filter.GetPropertyByEnum(PropertyDefName.FacebookGraphParameter).PropertyValue ?? "").IsNullOrBlanc())
                        {
                            sb.AppendLine("Graph API parameter is empty. Enter a valid parameter (use Facebooks Graph API Explorer).");
                        }
                    }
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
