/*
 * Joins the contents of every source file into one target file. Process validates first, then
 * skips when a target exists and may not be overwritten, and then clears the destination folder.
 * It reads each source, expanding a wildcard file name into its sorted matches, through LocalCache
 * and appends the text between the surround filter's header and footer. The result goes to a
 * temporary file in the cache directory, which is then moved to the destination. Validate requires
 * the surround filter, which is what lets Process use the filter found by Find without a null
 * check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace BL.Transformations
{
    /// <summary>
    /// Combines the files of all sources (each wildcard match, in name order) into one target
    /// file, between the header and footer of its surround filter (TextSurroundWith for text,
    /// SurroundWith for XML).
    /// </summary>
    internal static class MultiText2Text
    {
        /// <param name="isText">
        /// True for MultipleTextToSingleText: the files are joined as they are. False for
        /// MultipleXmlToSingleXml: the XML declaration of each file is left out, the header
        /// gives the result's declaration.
        /// </param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget, bool isText)
        {
            if (!Validate(dtoTransformation, isText).IsNullOrBlanc())
            {
                return;
            }

            Transformation.CreateDestinationFolder(dtoTransformation);
            // The skip happens before the folder is cleaned, so the existing target is left in
            // place.
            if (!overwriteTarget && Common.TargetExists(dtoTransformation))
            {
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }
            Transformation.CleanDestinationFolder(dtoTransformation);

            // When several surround filters of the matching kind exist, Find returns the first.
            DTO.Filter filter = dtoTransformation.Filters.Find(f => f.FilterDefNameAsEnum == (isText ? FilterDefName.TextSurroundWith : FilterDefName.SurroundWith));
            // A missing header or footer value counts as empty text.
            string header = filter.GetPropertyByEnum(PropertyDefName.Header).PropertyValue ?? "";
            string footer = filter.GetPropertyByEnum(PropertyDefName.Footer).PropertyValue ?? "";

            var content = new StringBuilder(header);
            foreach (DTO.Source source in dtoTransformation.Sources)
            {
                string sourcePath = Common.GetUrlReference(source.SourcePath);
                try
                {
                    string[] paths = new[] { sourcePath };
                    // Wildcards are expanded only in the file-name part of a non-URL path. For
                    // example, "in\*.xml" lists the matching files of "in" sorted by full path; no
                    // match adds nothing for that source.
                    if (!Common.IsValidUrl(sourcePath) && Path.GetFileName(sourcePath).IndexOfAny(new[] { '*', '?' }) >= 0)
                    {
                        paths = Directory.GetFiles(Path.GetDirectoryName(sourcePath), Path.GetFileName(sourcePath)).OrderBy(p => p).ToArray();
                    }
                    foreach (string path in paths)
                    {
                        token.ThrowIfCancellationRequested();
                        // Each file is read and disposed before the next one starts, and a cancel
                        // is honoured between files.
                        using (var localCache = new LocalCache(path, dtoTransformation.Id, source, token, false))
                        using (StreamReader reader = Common.GetContainerStream(localCache.CachedFileName))
                        {
                            string text = reader.ReadToEnd();
                            if (!isText)
                            {
                                // The pattern is anchored at the start of the text, so only a
                                // declaration that leads the file, after optional whitespace, is
                                // removed.
                                text = Regex.Replace(text, @"^\s*<\?xml[^>]*\?>", "");
                            }
                            // BOM characters at either end are trimmed, and each file ends with a
                            // line break, so the footer starts on a new line.
                            content.AppendLine(text.Trim('\uFEFF'));
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Only IOException is wrapped with the source path; any other exception passes
                    // out unchanged.
                    throw new ApplicationException("Could not read source " + sourcePath + ": " + ex.Message, ex);
                }
            }
            content.Append(footer);

            // The header's XML declaration, if any, names the encoding the result is written in.
            Match encodingName = Regex.Match(header, "<\\?xml[^>]*encoding=[\"']([^\"']+)[\"']");
            // A header of <?xml version="1.0" encoding="ISO-8859-1"?> writes the file in
            // ISO-8859-1; without a declaration it is UTF-8 without BOM, and an unknown name makes
            // GetEncoding throw.
            Encoding encoding = encodingName.Success ? Encoding.GetEncoding(encodingName.Groups[1].Value) : new UTF8Encoding(false);
            string cacheDirectory = MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value;
            Directory.CreateDirectory(cacheDirectory);
            // The name joins the transformation Id in hex with a fresh Guid, so Id 255 gives
            // "np$FF-" followed by the Guid, and parallel runs do not collide.
            string tempFile = Path.Combine(cacheDirectory, "np$" + dtoTransformation.Id.ToString("X") + "-" + Guid.NewGuid());
            File.WriteAllText(tempFile, content.ToString(), encoding);
            Transformation.MoveToDestinationFolder(dtoTransformation, tempFile, dtoTransformation.FileName);
        }

        /// <summary>
        /// Returns "" when valid; otherwise marks the transformation as Error and returns the
        /// messages under its name. The surround filter must be there.
        /// </summary>
        internal static string Validate(DTO.Transformation transformation, bool isText)
        {
            var messages = new StringBuilder();
            messages.Append(Transformation.ValidateFileDestination(transformation, true));
            messages.Append(Transformation.ValidateSources(transformation));
            // When RepairFilters changes anything, the filter checks are skipped for this run, and
            // the repair note alone makes validation fail.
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
                }
                if (!transformation.Filters.Exists(f => f.FilterDefNameAsEnum == (isText ? FilterDefName.TextSurroundWith : FilterDefName.SurroundWith)))
                {
                    messages.AppendLine("Filter [" + (isText ? FilterDefName.TextSurroundWith : FilterDefName.SurroundWith) + "] is missing");
                }
            }

            // Any text at all, including only the repair note, marks the transformation as Error.
            if (messages.Length > 0)
            {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = messages.ToString();
                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + messages.ToString();
            }

            return "";
        }
    }
}
