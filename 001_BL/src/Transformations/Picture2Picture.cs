/*
 * Validates and runs a single picture step. Validate gathers destination, source, repair and
 * per-filter messages into one text, and a non-empty result marks the step Error and stops
 * Process. A valid step gets its folder created and is skipped when the target exists and
 * overwriting is off. When the target is missing and timestamp checking is in effect, its last
 * fetched fields are reset first. The folder is then cleaned and the first source is processed.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    /// <summary>
    /// Checks and runs one picture-to-picture step with Rotate, Crop, Resize or Border filters.
    /// </summary>
    static class Picture2Picture
    {
        #region internal methods
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (Validate(dtoTransformation).IsNullOrBlanc() == false)
                return;

            Transformation.CreateDestinationFolder(dtoTransformation);

            // When the shared IgnoreCheckSourceTimestamp is true, it disables the reset below
            // regardless of the step's own flag.
            bool checkSourceTimestamp = ((Transformation.IgnoreCheckSourceTimestamp == false) && (dtoTransformation.CheckSourceTimestamp));
            // This is read before CleanDestinationFolder runs, so the skip and reset decisions use
            // the state left by earlier runs.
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
            // Only the first source is processed, however many the list holds.
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }
        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder errors = new StringBuilder();
            errors.Append(Transformation.ValidateFileDestination(transformation, true));
            errors.Append(Transformation.ValidateSources(transformation));

            // When RepairFilters reports changes, the step fails with that report and the
            // per-filter range checks are not run.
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
                    if (_filter.FilterDefNameAsEnum == FilterDefName.Rotate)
                    {
                        int angle = int.Parse(_filter.GetPropertyByEnum(PropertyDefName.RotateAngle).PropertyValue);
                        // Math.Abs makes the range symmetric: -360 and 360 pass, while -361 or 400
                        // fail.
                        if (Math.Abs(angle) > 360)
                        {
                            errors.AppendLine("Angle must be an integer between -360 and +360 (degrees)");
                        }
                    }
                    else if (_filter.FilterDefNameAsEnum == FilterDefName.Crop)
                    {
                        // Using &= keeps every TryParse call running, so all four values are
                        // parsed even after one fails. A failed parse leaves its value at 0.
                        bool numeric = int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.CropX).PropertyValue, out int x);
                        numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.CropY).PropertyValue, out int y);
                        numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue, out int width);
                        numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue, out int height);
                        if (!numeric)
                        {
                            errors.AppendLine("Crop x, y, width and height must be integers");
                        }

                        // The accepted range is -32767 to 32768 inclusive, so 32768 passes and
                        // -32768 fails.
                        if (x < -32767 || x > 32768 || y < -32767 || y > 32768)
                        {
                            errors.AppendLine("Crop x and y must have values between -32767 and +32768");
                        }
                        // A width or height that did not parse is 0 here, so it adds this size
                        // message alongside the integer message.
                        if (width < 1 || height < 1)
                        {
                            errors.AppendLine("Size (width x height) out of range (Minimum 1 x 1)");
                        }
                    }
                    else if (_filter.FilterDefNameAsEnum == FilterDefName.Resize)
                    {
                        bool numeric = int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue, out int width);
                        numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue, out int height);
                        if (!numeric)
                        {
                            errors.AppendLine("Resize width and height must be integers");
                        }
                        // For example, a width of "abc" with a height of 10 gives both the integer
                        // message and the size message, because the failed width is 0.
                        if (width < 1 || height < 1)
                        {
                            errors.AppendLine("Size (width x height) out of range (Minimum 1 x 1)");
                        }
                    }
                    else if (_filter.FilterDefNameAsEnum == FilterDefName.Border)
                    {
                        //ignore
                    }
                    else
                    {
                        // Any filter other than Rotate, Crop, Resize or Border adds this message
                        // together with its name.
                        errors.AppendLine("Unexpected filter: " + _filter.FilterDefName);
                    }
                }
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
