using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    /// <summary>
    /// Transformation 'Channels to Channel'.
    /// </summary>
    internal static class Chn2Channel
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="dtoJob">Job that is running.</param>
        /// <param name="dtoTransformation">Transformation to process.</param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            // On invalid configuration the run stops here; Validate has already set the Error
            // status and details.
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }
            // The destination folder is created before the skip check and always exists after
            // validation passes.
            Transformation.CreateDestinationFolder(dtoTransformation);

            bool checkSource = !Transformation.IgnoreCheckSourceTimestamp && dtoTransformation.CheckSourceTimestamp;

            bool targetExists = Common.TargetExists(dtoTransformation);

            // Without overwrite, an existing target ends the run as Skipped and leaves its
            // timestamp unchanged.
            if (!overwriteTarget && targetExists)
            {
                //we don't have to overwrite, and the target exists.. so skip..
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                //do not alter timestamp!
                return;
            }

            // When the target is gone, the last-fetched markers are reset so the sources are read
            // again instead of being judged unchanged.
            if (!targetExists && checkSource)
            {
                //target doesnt exist, but we do have to keep track of previous fetches..
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }

            Transformation.CleanDestinationFolder(dtoTransformation);



            // Only the first source is passed on here, though ValidateSources checked the whole
            // list.
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Transformation.ValidateFileDestination(transformation, forceFilenameExtension: true));

            sb.Append(Transformation.ValidateSources(transformation));


            // This transformation accepts no filters at all; any filter makes the configuration
            // invalid.
            if (transformation.Filters.Count > 0)
            {
                sb.AppendLine("No filters allowed");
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
