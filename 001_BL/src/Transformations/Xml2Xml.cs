/*
 * Runs and checks XML-to-XML transformations. Process validates first and stops if anything is
 * reported. It then skips work when a target exists and may not be overwritten. Otherwise it
 * cleans the destination folder and processes only the first source. Validate checks the
 * destination, the sources and every filter by kind. Any message sets the transformation status to
 * Error. PrepareForImport normalizes the stored name of each encryption filter's algorithm. For
 * Base64 it also adds default key, IV and mode properties.
 */
using DAL;
using DTO.Constants;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace BL.Transformations
{
    internal static class Xml2Xml 
    {
        /// <summary>
        /// Validation errors end the run quietly. Validate has already set the status to Error and
        /// stored the messages in StatusInfo.
        /// </summary>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            Transformation.CreateDestinationFolder(dtoTransformation);
            bool checkTimestamp = (!Transformation.IgnoreCheckSourceTimestamp) && dtoTransformation.CheckSourceTimestamp;

            // When a target exists and overwriting is off, the run is marked Skipped and nothing
            // is cleaned or fetched.
            var targetExists = Common.TargetExists(dtoTransformation);
            if (!overwriteTarget && targetExists)
            {
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }

            // Last-fetched fields are reset only when there is no target yet and timestamps are
            // checked, so the source is loaded again.
            if (!targetExists && checkTimestamp)
            {
                // If the userstate was set to update_others by the user when the transformation was changed, the timestamp-fields are reset to force a load
                // Later on check and data-load is done independent from this transformation
                Transformation.ResetLastFetchedFields(dtoTransformation);
            }

            Transformation.CleanDestinationFolder(dtoTransformation);
            // Only Sources[0] is processed; any further sources are ignored here.
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        /// <summary>
        /// Returns an empty string when the transformation is valid. Otherwise it returns the
        /// messages under a heading with the transformation name. Any message, including a repair
        /// note, sets the status to Error.
        /// </summary>
        internal static string Validate(DTO.Transformation transformation)
        {
            var messages = new StringBuilder();
            messages.Append(Transformation.ValidateFileDestination(transformation, true));
            messages.Append(Transformation.ValidateSources(transformation));
            // When RepairFilters changes anything, the repairs are reported and the filter checks
            // are skipped for this run. The next validation then checks the repaired filters.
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
                        string fileContents = filter.GetPropertyByEnum(PropertyDefName.Xslt).PropertyValue;
                        messages.Append(Common.ValidateXsl(fileContents));
                    }
                    else if (filter.FilterDefNameAsEnum == FilterDefName.Encryption)
                    {
                        string fieldValue = filter.GetPropertyByEnum(PropertyDefName.EncAction).PropertyValue;
                        DTO.PropertyDef propertyDef = filter.GetPropertyByEnum(PropertyDefName.EncAction).PropertyDef;
                        if (!propertyDef.Items.Contains(fieldValue))
                        {
                            messages.AppendLine("Invalid action: " + fieldValue);
                        }

                        // Base64 is the fallback value when the algorithm name cannot be
                        // converted.
                        EncryptionAlgorithm encryptionAlgorithm = EncryptionAlgorithm.Base64;
                        // The conversion throws on unknown names. The message is recorded and the
                        // algorithm stays Base64, so the key and IV checks below are skipped.
                        try
                        {
                            encryptionAlgorithm = EncryptionAlgorithmConvertor.ToEnum(filter.GetPropertyByEnum(PropertyDefName.EncAlgorithm).PropertyValue);
                        }
                        catch (Exception ex) { messages.AppendLine(ex.Message); }

                        fieldValue = filter.GetPropertyByEnum(PropertyDefName.EncCipherMode).PropertyValue;
                        propertyDef = filter.GetPropertyByEnum(PropertyDefName.EncCipherMode).PropertyDef;
                        if (!propertyDef.Items.Contains(fieldValue))
                        {
                            messages.AppendLine("Invalid cipher mode: " + fieldValue);
                        }

                        fieldValue = filter.GetPropertyByEnum(PropertyDefName.EncPaddingMode).PropertyValue;
                        propertyDef = filter.GetPropertyByEnum(PropertyDefName.EncPaddingMode).PropertyDef;
                        if (!propertyDef.Items.Contains(fieldValue))
                        {
                            messages.AppendLine("Invalid padding mode: " + fieldValue);
                        }

                        // Key and IV lengths are checked only for AES256. A key of 8 to 32
                        // characters and an IV of 8 to 16 pass, so a 20-character key passes and a
                        // 40-character key fails.
                        if (encryptionAlgorithm == EncryptionAlgorithm.AES256)
                        {
                            fieldValue = filter.GetPropertyByEnum(PropertyDefName.EncKey).PropertyValue;
                            if (fieldValue.Length < 8) messages.AppendLine("Key length is too small (minimum 8 characters)");
                            if (fieldValue.Length > 32) messages.AppendLine("Key length is too big (maximum 32 characters)");
                            // The pattern has no anchors, so it fails only when the value has no
                            // character between '!' and '~'. A value like "ab cd" passes.
                            if (!Regex.IsMatch(fieldValue, "[!-~]+")) messages.AppendLine("Key contains invalid characters");

                            fieldValue = filter.GetPropertyByEnum(PropertyDefName.EncInitializationVector).PropertyValue;
                            if (fieldValue.Length < 8) messages.AppendLine("Initialization Vector length is too small (minimum 8 characters)");
                            if (fieldValue.Length > 16) messages.AppendLine("Initialization Vector length is too big (maximum 16 characters)");
                            if (!Regex.IsMatch(fieldValue, "[!-~]+")) messages.AppendLine("Initialization Vector contains invalid characters");
                        }
                    }
                    else if (filter.FilterDefNameAsEnum == FilterDefName.EmbeddedSource)
                    {
                        // Embedded-source filters are checked by their own filter class.
                        messages.Append(Filters.EmbeddedSourceFilter.Validate(filter));
                    }
                    else if (filter.FilterDefNameAsEnum == FilterDefName.FindAndReplace)
                    {
                        if (filter.GetPropertyByEnum(PropertyDefName.FindString).PropertyValue.IsNullOrBlanc())
                        {
                            messages.AppendLine("Find string can't be empty");
                        }

                        string fieldValue = filter.GetPropertyByEnum(PropertyDefName.SearchMode).PropertyValue;
                        DTO.PropertyDef propertyDef = filter.GetPropertyByEnum(PropertyDefName.SearchMode).PropertyDef;
                        if (!propertyDef.Items.Contains(fieldValue))
                        {
                            messages.AppendLine("Invalid search mode: " + fieldValue);
                        }
                    }
                    else
                    {
                        // Any filter kind not handled above is reported as unexpected.
                        messages.AppendLine("Unexpected filter found: " + filter.FilterDefName);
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

        /// <summary>
        /// Returns an empty string when all filters are fine. Otherwise it returns the collected
        /// messages and sets the status to Error. Embedded-source, XSLT and find-and-replace
        /// filters need no change, so their branches are empty.
        /// </summary>
        internal static string PrepareForImport(DTO.Transformation transformation)
        {
            var messages = new StringBuilder();
            foreach (DTO.Filter filter in transformation.Filters)
            {
                if (filter.FilterDefNameAsEnum == FilterDefName.EmbeddedSource)
                {
                }
                else if (filter.FilterDefNameAsEnum == FilterDefName.Xslt)
                {
                }
                else if (filter.FilterDefNameAsEnum == FilterDefName.Encryption)
                {
                    try
                    {
                        var prop = filter.GetPropertyByEnum(PropertyDefName.EncAlgorithm);
                        if (prop != null)
                        {
                            // The stored algorithm is converted to the enum and back, so its text
                            // uses the enum's spelling. A name that cannot be converted throws,
                            // and its message is collected by the catch.
                            prop.PropertyValue = EncryptionAlgorithmConvertor.ToEnum(prop.PropertyValue).ToString();
                            // When the algorithm is Base64, the key, IV and mode properties are
                            // added with their defaults. Later code that looks them up then finds
                            // a property instead of null.
                            if (prop.PropertyValue == EncryptionAlgorithm.Base64.ToString())
                            {
                                AddMissingProperty(transformation, filter, PropertyDefName.EncInitializationVector);
                                AddMissingProperty(transformation, filter, PropertyDefName.EncKey);
                                AddMissingProperty(transformation, filter, PropertyDefName.EncCipherMode);
                                AddMissingProperty(transformation, filter, PropertyDefName.EncPaddingMode);
                            }
                        }
                    }
                    catch (Exception ex) { messages.AppendLine(ex.Message); }
                }
                else if (filter.FilterDefNameAsEnum == FilterDefName.FindAndReplace)
                {
                }
                else
                {
                    messages.AppendLine("Unexpected filter found: " + filter.FilterDefName);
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

        /// <summary>
        /// Does nothing when the property exists. Otherwise the definition is looked up by filter
        /// and property name. A new property with its default value is inserted at the definition's
        /// SequenceNumber minus one, so sequence 3 goes to index 2. Id -1 marks it as not yet
        /// saved.
        /// </summary>
        private static void AddMissingProperty(DTO.Transformation transformation, DTO.Filter filter, PropertyDefName propertyDefName)
        {
            if (filter.GetPropertyByEnum(propertyDefName) == null)
            {
                DTO.PropertyDef propertyDef = PropertyDef.GetByDefNames(filter.FilterDefName, propertyDefName.ToString());
                filter.Properties.Insert(propertyDef.SequenceNumber-1, new DTO.Property(transformation.DataChangedDetector)
                {
                    Id = -1,
                    FilterDefName = filter.FilterDefName,
                    PropertyDefName = propertyDefName.ToString(),
                    FilterId = filter.Id,
                    PropertyValue = propertyDef.DefaultValue,
                    PropertyDef = propertyDef
                });
            }
        }
    }
}
