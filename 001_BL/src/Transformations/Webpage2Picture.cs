/*
 * Checks and runs a one-source step whose ordered filters first set up fetching and then process
 * the result. Validate splits the filters into two groups: a leading fetching section of
 * Browsersize and Wait filters, and a processing section that starts at the first other filter. It
 * checks the values for each kind, and any message marks the step Error so Process stops. A valid
 * step gets its folder created and is skipped when the target exists and overwriting is off.
 * Otherwise the folder is cleaned and the first source is processed.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Threading;

namespace BL.Transformations
{
    static class Webpage2Picture
    {
        #region internal methods
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (Validate(dtoTransformation).IsNullOrBlanc() == false)
                return;

            // No timestamp reset is done here; only the target check and overwriteTarget decide
            // whether the step is skipped.
            Transformation.CreateDestinationFolder(dtoTransformation);

            if ((overwriteTarget == false) && Common.TargetExists(dtoTransformation))
            {
                //skip transformation when file already exists on target location
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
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
            // A non-empty repair report fails the step, and the section checks below are then not
            // run.
            string repaired = Transformation.RepairFilters(transformation);
            if (repaired.IsNullOrBlanc() == false)
            {
                errors.AppendLine("Repaired: ");
                errors.AppendLine(repaired);
            }
            else
            {
                // section stays 1 while the filters so far are Browsersize or Wait, and becomes 2
                // at the first other filter. It never goes back to 1, so Browsersize, Wait, Crop,
                // Wait is read as sections 1, 1, 2, 2.
                int section = 1;
                foreach (DTO.Filter _filter in transformation.Filters)
                {
                    // ValidateFilter runs for every filter before the section checks, so its
                    // messages come first for that filter.
                    errors.Append(Transformation.ValidateFilter(transformation, _filter));
                    if (section == 1) //filters for fetching
                    {
                        if (_filter.FilterDefNameAsEnum == FilterDefName.Browsersize)
                        {
                            int width = int.Parse(_filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue);
                            int height = int.Parse(_filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue);
                            // For example, 800 x 20 fails because 20 is below 30, 100 x 600 fails
                            // because 100 is below 116, and 116 x 30 passes.
                            if (width < 116 || height < 30)
                            {
                                // 116 and 30 are the black width and height of the editfield at www.google.com.
                                // Chromium gives Errors in the 'screenshot' process when the value is set to a smaller dimension
                                errors.AppendLine("Browsersize (width x height) out of range (Minimum 116 x 30)");
                            }
                        }
                        else if (_filter.FilterDefNameAsEnum == FilterDefName.Wait)
                        {
                            int waitTime = int.Parse(_filter.GetPropertyByEnum(PropertyDefName.WaitTimeSec).PropertyValue);
                            // Zero and negative wait times are rejected, so 1 is the smallest
                            // accepted value.
                            if (waitTime <= 0)
                            {
                                errors.AppendLine("Waittime must be a positive integer");
                            }
                        }
                        else
                        {
                            // The filter that switches the section is not skipped: the separate if
                            // below checks it in the same pass, as the first processing filter.
                            section = 2;
                        }
                    }

                    // Filters other than Rotate, Crop and Resize, including a later Browsersize or
                    // Wait, match no branch below and add only what ValidateFilter reported.
                    if (section == 2) //filters for processing
                    {
                        if (_filter.FilterDefNameAsEnum == FilterDefName.Rotate)
                        {
                            int angle = int.Parse(_filter.GetPropertyByEnum(PropertyDefName.RotateAngle).PropertyValue);
                            // The range is symmetric through Math.Abs: -360 through 360 pass, and
                            // 361 fails.
                            if (Math.Abs(angle) > 360)
                            {
                                errors.AppendLine("Angle out of range (from -360 to +360)");
                            }
                        }
                        else if (_filter.FilterDefNameAsEnum == FilterDefName.Crop)
                        {
                            // Using &= parses all four values even after one fails, and a failed
                            // parse leaves its value at 0.
                            bool numeric = int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.CropX).PropertyValue, out int x);
                            numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.CropY).PropertyValue, out int y);
                            numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue, out int width);
                            numeric &= int.TryParse(_filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue, out int height);
                            if (!numeric)
                            {
                                errors.AppendLine("Crop x, y, width and height must be integers");
                            }
                            // Both bounds are inclusive, so 32768 passes and -32768 fails.
                            if (x < -32767 || x > 32768 || y < -32767 || y > 32768)
                            {
                                errors.AppendLine("Crop x, y out of range (from -32767 to +32768)");
                            }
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
                            // A non-numeric width or height is 0 here, so it adds this message as
                            // well as the integer message.
                            if (width < 1 || height < 1)
                            {
                                errors.AppendLine("Size (width x height) out of range (Minimum 1 x 1)");
                            }
                        }
                    }
                }
            }

            // The returned text repeats StatusInfo under a heading that names the transformation.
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
