/*
 * Runs a transformation that registers the embedded items of a single source. Process first calls
 * Validate, which gathers every problem into one text, marks the transformation as Error and
 * returns that text, or returns an empty string when nothing was found. Only after that does
 * Process prepare the destination folder, decide whether to skip, and hand the first source to
 * SourceProcessor. This order matters because Validate confirms that a source exists before
 * Sources[0] is read.
 */
using System.Linq;
using System.Text;
using System.Threading;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace BL.Transformations {
    internal static class RegisterEmbeddedSourceItems {

        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget) {
            // Validate
            if (!Validate(dtoTransformation).IsNullOrBlanc()) {
                // Validate has already set the Error status and message, so returning here leaves
                // that status in place.
                return;
            }

            Transformation.CreateDestinationFolder(dtoTransformation);

            // When overwriting is off and output already exists, the run is marked Skipped and
            // ends before the folder is cleaned, so the existing target output stays in place.
            if (!overwriteTarget && Common.TargetExists(dtoTransformation)) {
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }

            // Cleaning runs only after the skip check.
            Transformation.CleanDestinationFolder(dtoTransformation);

            //embedded can not have multiple sources
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }

        internal static string Validate(DTO.Transformation transformation) {
            var errorLog = new StringBuilder();

            // Each helper returns error text, and any non-empty text it returns counts as a
            // failure once it is appended here.
            errorLog.Append(Transformation.ValidateFileDestination(transformation, true));
            errorLog.Append(Transformation.ValidateSources(transformation));

            // Sources[0] is indexed only after checking that at least one source is configured.
            if (!transformation.Sources.Any()) {
                errorLog.Append("This transformation requires a source");
            } else if (transformation.Sources[0].Id <= 0) {
                errorLog.Append("The job must be saved before you can test this transformation");
            }

            // Any text from RepairFilters is logged. Because of that, a repair alone makes
            // errorLog non-empty and sets the Error status.
            var returnString = Transformation.RepairFilters(transformation);

            if (!returnString.IsNullOrBlanc()) {
                errorLog.AppendLine($"Repaired: ");
                errorLog.AppendLine(returnString);
            } else {
                // Filters are rejected only when RepairFilters reported nothing. With no repair
                // message, even one filter is an error.
                if (transformation.Filters.Count > 0) {
                    errorLog.AppendLine("Filters not allowed for this transformation");
                }
            }

            // For example, with no sources the log holds "This transformation requires a source".
            // The status becomes Error, and the return is "Transformation [name] has errors:"
            // followed by a newline and that log.
            if (errorLog.Length > 0) {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = errorLog.ToString();
                return $"Transformation [{transformation.TransformationName}] has errors:{System.Environment.NewLine}{errorLog.ToString()}";
            }

            return "";
        }
    }
}
