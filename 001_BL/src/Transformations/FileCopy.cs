/*
 * Checks and runs a step that passes every one of its sources to SourceProcessor.ProcessSource,
 * with no filters allowed. Process stops when Validate returns text and then creates the
 * destination folder. It marks the step Skipped when the target exists and overwriting is off.
 * Otherwise it may reset the last fetched fields, then cleans the folder and handles the sources
 * in turn.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    static class FileCopy
    {
        #region internal methods

        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (Validate(dtoTransformation).IsNullOrBlanc() == false)
                return;

            Transformation.CreateDestinationFolder(dtoTransformation);

            // The shared IgnoreCheckSourceTimestamp switch overrides the step's own flag: when it
            // is true, no reset happens whatever CheckSourceTimestamp says.
            bool checkSourceTimestamp = ((Transformation.IgnoreCheckSourceTimestamp == false) && (dtoTransformation.CheckSourceTimestamp));
            // This is read once, before cleaning, so both the skip and the reset decisions see the
            // target as earlier runs left it.
            bool targetExists = Common.TargetExists(dtoTransformation);

            if ((overwriteTarget == false) && targetExists)
            {
                //skip transformation when file already exists on target location
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }

            if ((targetExists == false) && checkSourceTimestamp)
            {
                //reset LastSourceChange and LastFetchResult when file doesn't exists on target location 
                //and checksourcetimestamp is set. Do this to make sure that the file is at least generated once for this source timestamp
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }

            Transformation.CleanDestinationFolder(dtoTransformation);
            // Sources are processed in list order, with one ProcessSource call for each.
            foreach (DTO.Source _source in dtoTransformation.Sources)
            {
                SourceProcessor.ProcessSource(dtoTransformation, _source, token);
            }
        }
        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder errors = new StringBuilder();
            errors.Append(Transformation.ValidateFileDestination(transformation, true));
            errors.Append(Transformation.ValidateSources(transformation));

            // Any filter at all fails validation, even one that another step type would accept.
            if (transformation.Filters.Count > 0)
            {
                errors.AppendLine("No filters allowed for this transformation");
            }

            if (errors.Length > 0)
            {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = errors.ToString();

                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + errors.ToString();
            }
            return "";
        }
        #endregion
    }
}
