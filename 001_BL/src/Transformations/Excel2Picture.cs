/*
 * Checks and runs a transformation that turns an Excel workbook into a picture. Process first
 * calls Validate, which collects error text from the shared Transformation checks and from the
 * ExcelView, Crop and Resize filter properties, and sets the Error status itself; any returned
 * text stops the run. A valid run creates the destination folder and skips when a target exists
 * and overwriting is off. Otherwise it clears the folder and hands the first source to
 * SourceProcessor.ProcessSource, passing the cancellation token on.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Cylerio.CommonLibrary.Extensions;

namespace BL.Transformations
{
    internal static class Excel2Picture
    {
        static internal void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            // Validate has already stored the Error status and message on the transformation, so
            // Process only has to stop here.
            if (Validate(dtoTransformation).IsNullOrBlanc() == false)
            {
                return;
            }

            Transformation.CreateDestinationFolder(dtoTransformation);
            // True only when timestamp checking is not switched off globally through
            // Transformation.IgnoreCheckSourceTimestamp and this transformation asks for it.
            var dataNotSame = Transformation.IgnoreCheckSourceTimestamp == false && dtoTransformation.CheckSourceTimestamp;

            var targetExists = Common.TargetExists(dtoTransformation);

            // The skip test runs before CleanDestinationFolder, so an existing target that must
            // not be overwritten stays untouched. dtoJob is not read in this method.
            if (!overwriteTarget && targetExists)
            {
                dtoTransformation.StatusAsEnum = DTO.Enums.TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }
            // When timestamp checking is on but no target exists, the stored last-fetched values
            // are reset through Transformation.ResetLastFetchedFields before the folder is
            // cleaned.
            if (!targetExists && dataNotSame)
            {
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }

            Transformation.CleanDestinationFolder(dtoTransformation);

            // Only Sources[0] is processed here; any further sources in the list are not read by
            // this method.
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        /// <summary>
        /// Returns an empty string when nothing was collected. Otherwise it sets StatusAsEnum to
        /// Error, stores the collected messages in StatusInfo and returns them under a header
        /// naming the transformation.
        /// </summary>
        static internal string Validate(DTO.Transformation transformation)
        {
            StringBuilder validateSb = new StringBuilder();

            validateSb.Append(Transformation.ValidateFileDestination(transformation, true));
            validateSb.Append(Transformation.ValidateSources(transformation));

            if (transformation.Filters.Count != 0)
            {
                //try to fix filters automatically
                string repairMessage = Transformation.RepairFilters(transformation);
                // A non-empty repair message is itself reported as an error, and the per-filter
                // checks below are then skipped for this call.
                if (!repairMessage.IsNullOrBlanc())
                {
                    validateSb.AppendLine("Repaired: ");
                    validateSb.AppendLine(repairMessage);
                }
                else
                {
                    for (int i = 0; i < transformation.Filters.Count; i++)
                    {
                        var filter = transformation.Filters[i];
                        validateSb.Append(Transformation.ValidateFilter(transformation, filter));
                        if (filter.FilterDefNameAsEnum == DTO.Enums.FilterDefName.ExcelView)
                        {
                            //worksheetname has to be the first filter. We could leave this out as well
                            if (i != 0)
                            {
                                validateSb.AppendLine("This filter must be the first filter: " + filter.FilterDefLabel);
                            }

                            var worksheet = filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.ExcelWorksheet).PropertyValue;
                            // Excel limits sheet names to 31 characters and forbids / \ * ? [ ].
                            // For example "Sales/North" fails on the slash, as does any
                            // 32-character name.
                            if (!worksheet.IsNullOrBlanc())
                            {
                                //check for invalid worksheetname chars
                                if (worksheet.Length > 31 || worksheet.ToCharArray().Any(c => "/\\*?[]".ToCharArray().Contains(c)))
                                {
                                    validateSb.AppendLine("Worksheetname is invalid");
                                }
                            }
                            //range boundaries:
                            var range = filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.ExcelRange).PropertyValue;
                            if (!range.IsNullOrBlanc())
                            {
                                // A range counts as valid only when Common.RangeToCoordinates
                                // yields exactly two elements. FormXlsBrowser uses the same test
                                // to choose between this range and the used range.
                                if (Common.RangeToCoordinates(range).Length != 2)
                                {
                                    validateSb.AppendLine("Range-value invalid");
                                }
                            }
                        }
                        else if (filter.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Crop)
                        {
                            // A value that is no integer gets its own message and counts as 0 below.
                            bool numeric = int.TryParse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.CropX).PropertyValue, out int x);
                            // &= keeps numeric false once any property fails to parse, yet every
                            // TryParse still runs, so each of x, y, width and height gets a value.
                            numeric &= int.TryParse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.CropY).PropertyValue, out int y);
                            numeric &= int.TryParse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue, out int width);
                            numeric &= int.TryParse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue, out int height);
                            if (!numeric)
                            {
                                validateSb.AppendLine("Crop x, y, width and height must be integers");
                            }

                            // The allowed span is -32767 to 32768 inclusive, so x = 40000 or y =
                            // -32768 adds this message.
                            if (x < -32767 || x > 32768 || y < -32767 || y > 32768)
                            {
                                validateSb.AppendLine("Crop x and y must have values between -32767 and +32768");
                            }
                            // A failed parse leaves 0, so a width of "abc" produces both the
                            // integer message and this size message.
                            if (width < 1 || height < 1)
                            {

                                validateSb.AppendLine("Size (width x height) out of range (Minimum 1 x 1)");
                            }
                        }
                        else if (filter.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Resize)
                        {
                            bool numeric = int.TryParse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue, out int width);
                            numeric &= int.TryParse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue, out int height);
                            if (!numeric)
                            {
                                validateSb.AppendLine("Resize width and height must be integers");
                            }

                            // As with Crop, non-integer text becomes 0 and so also fails the 1 x 1
                            // minimum.
                            if (width < 1 || height < 1)
                            {

                                validateSb.AppendLine("Size (width x height) out of range (Minimum 1 x 1)");
                            }
                        }
                    }
                }
            }
            // Any collected text, including a repair message, makes the whole transformation an
            // Error.
            if (validateSb.Length > 0)
            {
                transformation.StatusAsEnum = DTO.Enums.TfStatus.Error;
                transformation.StatusInfo = validateSb.ToString();
                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + validateSb.ToString();
            }
            return "";
        }
    }
}
