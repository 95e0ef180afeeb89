/*
 * Checks and runs a step that has no destination and only waiting or exception filters. Process
 * stops when Validate returns text, which also marks the step as Error. Otherwise it cleans the
 * destination folder and calls SourceProcessor.ProcessSource with null in place of a source. There
 * is no target-existence check and no folder creation, so overwriteTarget does not change what
 * Process does.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    static class DummyOperations
    {
        #region internal methods
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (Validate(dtoTransformation).IsNullOrBlanc() == false)
                return;

            Transformation.CleanDestinationFolder(dtoTransformation);
            SourceProcessor.ProcessSource(dtoTransformation, null, token);
        }

        /// <summary>
        /// Returns "" when valid. Otherwise it marks the step as an error and returns the message.
        /// Only Wait, JustWait and ThrowException filters are accepted, and a ThrowException filter
        /// must have a message.
        /// </summary>
        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder errors = new StringBuilder();
            // Both destination fields must be blank; filling either adds its own message, so
            // filling both gives two lines.
            if (transformation.DestinationDirectory.IsNullOrBlanc() == false)
            {
                errors.AppendLine("Destination directory not allowed");
            }
            if (transformation.FileName.IsNullOrBlanc() == false)
            {
                errors.AppendLine("Destination filename not allowed");
            }

            errors.Append(Transformation.ValidateSources(transformation));

            string repaired = Transformation.RepairFilters(transformation);
            if (repaired.IsNullOrBlanc() == false)
            {
                errors.AppendLine("Repaired: ");
                errors.AppendLine(repaired);
            }
            else
            {
                foreach (DTO.Filter _filter in transformation.Filters)
                {
                    // The generic ValidateFilter check runs for every filter, including ones
                    // rejected below, so one filter can add several lines.
                    errors.Append(Transformation.ValidateFilter(transformation, _filter));
                    if (_filter.FilterDefNameAsEnum == FilterDefName.Wait || _filter.FilterDefNameAsEnum == FilterDefName.JustWait)
                    {
                        //ignore
                    }
                    else if (_filter.FilterDefNameAsEnum == FilterDefName.ThrowException)
                    {
                        // A null or blank message both fail, so a ThrowException filter that
                        // passes validation carries some text.
                        if (_filter.GetPropertyByEnum(PropertyDefName.Message).PropertyValue.IsNullOrBlanc())
                        {
                            errors.AppendLine("Message cannot be empty");
                        }
                    }
                    else
                    {
                        errors.AppendLine("This filtertype is not allowed: " + _filter.FilterDefName);
                    }
                }
            }

            // Returns "" only when no line was collected; a repair report on its own is enough to
            // fail the step.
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
