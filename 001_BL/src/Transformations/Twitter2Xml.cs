/*
 * Fetches Twitter search or home-timeline results into a file destination through the shared
 * source processor. Process follows the same order as the other file transformations: validate,
 * create the destination folder, skip an existing target unless overwriting, clean the folder,
 * then process the single source. Most of the code is Validate. It checks the source account and
 * rejects an account already used by a Twitter-to-database transformation in another enabled Xml
 * job. It then checks each setting of the single filter by range, regular expression or enum
 * parsing.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using CalvoMex;
using System;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace BL.Transformations
{
    internal static class Twitter2Xml
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="dtoJob">Job that is running.</param>
        /// <param name="dtoTransformation">Transformation to process.</param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            // A non-blank message means Validate already set the Error status, so the run just
            // ends.
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            // The folder is created before the existence check, so it exists even when the run is
            // skipped.
            Transformation.CreateDestinationFolder(dtoTransformation);

            // Skipping returns before CleanDestinationFolder, leaving the existing target in place
            // with the status Skipped.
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
        /// Every failing check adds its own line and all of them are reported together; any line
        /// makes the result non-empty and the status Error.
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
            else
            {
                // The account id must be set and must name a known account before the in-use check
                // runs.
                var source = transformation.Sources[0];
                if (!source.TwitterAccountId.HasValue)
                {
                    sb.AppendLine("No Twitter account specified");
                }
                else
                {
                    var twitterAccount = TwitterAccount.GetById(source.TwitterAccountId.Value);
                    if (twitterAccount == null)
                    {
                        sb.AppendLine("Invalid Twitter account (unknown");
                    }
                    else
                    {
                        // Only other enabled Xml jobs are scanned, and within them only
                        // transformations of the Twitter-to-database type. Each one sharing this
                        // account adds a line naming its job.
                        var jobs = Job.GetAllEnabled(JobType.Xml).Where(j => j.Id != transformation.JobId);
                        foreach (var j in jobs)
                        {
                            var transformations = j.Transformations.Where(t => t.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.TwitterToDatabase);
                            foreach (var t in transformations)
                            {
                                if (Transformation.GetSources(t).Exists(s => s.TwitterAccountId == source.TwitterAccountId))
                                {
                                    sb.AppendLine("This Twitter account is already in use (see job: " + j.JobName + ")");
                                }
                            }
                        }
                    }

                }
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
                // Setting checks run only when the single filter needs no repair; a repair report
                // is itself counted as an error.
                string repaired = Transformation.RepairFilters(transformation);

                if (!repaired.IsNullOrBlanc())
                {
                    sb.AppendLine("Repaired: ");
                    sb.AppendLine(repaired);
                }
                else
                {
                    var filter = transformation.Filters[0];
                    // Only the search and home-timeline filter types get setting checks; any other
                    // filter type passes with no further checks.
                    if (filter.FilterDefNameAsEnum == FilterDefName.TwitterSearch)
                    {
                        // Output format falls back to an empty string, which the enum parse later
                        // rejects. Max count stays null and then fails int.TryParse.
                        var outputtype = filter.GetPropertyByEnum(PropertyDefName.TwitterOutputFormat).PropertyValue ?? "";
                        var maxCount = filter.GetPropertyByEnum(PropertyDefName.TwitterMaxCount).PropertyValue;
                        var maxAge = filter.GetPropertyByEnum(PropertyDefName.TwitterAge).PropertyValue;
                        var searchTopAll = filter.GetPropertyByEnum(PropertyDefName.TwitterAllWords).PropertyValue ?? "";
                        var searchTopAny = filter.GetPropertyByEnum(PropertyDefName.TwitterAnyWord).PropertyValue ?? "";
                        var searchTopPhrase = filter.GetPropertyByEnum(PropertyDefName.TwitterExactPhrase).PropertyValue ?? "";
                        var searchTopNone = filter.GetPropertyByEnum(PropertyDefName.TwitterExcludeWords).PropertyValue ?? "";
                        var searchTopFrom = filter.GetPropertyByEnum(PropertyDefName.TwitterFromAccounts).PropertyValue ?? "";
                        var searchGeocode = filter.GetPropertyByEnum(PropertyDefName.TwitterGeoCode).PropertyValue ?? "";
                        var searchHashTags = filter.GetPropertyByEnum(PropertyDefName.TwitterHashTags).PropertyValue ?? "";
                        var searchLang = filter.GetPropertyByEnum(PropertyDefName.TwitterLanguage).PropertyValue ?? "";
                        var searchMentioning = filter.GetPropertyByEnum(PropertyDefName.TwitterMentionedAccounts).PropertyValue ?? "";
                        // Result type (mixed) and entities are fixed by CalvoMex.Context.TweetSearchToXml; the filter
                        // has no settings for them.
                        // This boolean read calls Equals directly on PropertyValue without a null
                        // fallback, unlike the string reads above.
                        var searchIncludeRetweets = filter.GetPropertyByEnum(PropertyDefName.TwitterRetweets).PropertyValue.Equals("true", StringComparison.InvariantCultureIgnoreCase);
                        var searchTopTo = filter.GetPropertyByEnum(PropertyDefName.TwitterToAccounts).PropertyValue ?? "";

                        // Accepts an empty or whitespace-only value, or words of letters, digits
                        // and underscores separated by whitespace, in any case. Example: 'news
                        // world_2' matches, while 'news,world' and '#news' do not, because commas
                        // and '#' are not allowed.
                        Regex exprNames = new Regex(@"^(\s*|(\s*[a-z0-9_]+(\s+[a-z0-9_]+)*\s*))$", RegexOptions.IgnoreCase);

                        // Max count is required: a missing, non-numeric or out-of-range value
                        // fails. Example: '0' and '1001' fail, while '1000' passes.
                        if (!int.TryParse(maxCount, out var _maxCount) || _maxCount < 1 || _maxCount > 1000)
                        {
                            sb.AppendLine("Invalid value in max count (must be 1 to 1000)");
                        }
                        // Max age is optional; only a non-blank value is range checked, so blank
                        // passes and '101' fails.
                        if (!maxAge.IsNullOrBlanc())
                        {
                            if (!int.TryParse(maxAge, out var _maxAge) || _maxAge < 1 || _maxAge > 100)
                            {
                                sb.AppendLine("Invalid value in max age (must be 1 to 100, or empty)");
                            }
                        }

                        // All words, Any word, Exclude words and From accounts each get their own
                        // error line from the same pattern. Exact phrase gets no pattern check and
                        // only counts toward the empty-search test below.
                        if (!exprNames.IsMatch(searchTopAll))
                        {
                            sb.AppendLine("Invalid value in All words: use alfanumeric characters only; use spaces to separate words");
                        }
                        if (!exprNames.IsMatch(searchTopAny))
                        {
                            sb.AppendLine("Invalid value in Any word: use alfanumeric characters only; use spaces to separate words");
                        }
                        if (!exprNames.IsMatch(searchTopNone))
                        {
                            sb.AppendLine("Invalid value in Exclude words: use alfanumeric characters only; use spaces to separate words");
                        }
                        if (!exprNames.IsMatch(searchTopFrom))
                        {
                            sb.AppendLine("Invalid value in From these accounts: use alfanumeric characters only; use spaces to separate accounts");
                        }
                        // Requires a latitude and a longitude, each with a decimal point and one
                        // to six decimals, then a whole radius ending in km or mi, with no spaces.
                        // Example: '50.9,5.7,20km' matches, '50,5,20km' fails for lack of
                        // decimals, and an empty value passes.
                        Regex exprGeocode = new Regex(@"^(\s*|(-?[0-9]{1,3}\.[0-9]{1,6},-?[0-9]{1,3}\.[0-9]{1,6},[0-9]+(km|mi)))$");
                        if (!exprGeocode.IsMatch(searchGeocode))
                        {
                            sb.AppendLine("Invalid value in Geocode: valid value is e.g.: '50.937256,5.796876,20km'");
                        }
                        // Hash tags use the same word pattern, so a tag typed with its leading '#'
                        // is rejected.
                        if (!exprNames.IsMatch(searchHashTags))
                        {
                            sb.AppendLine("Invalid value in Hash tags: use alfanumeric characters only; use spaces to separate hashtags");
                        }

                        // Created without IgnoreCase, so only lowercase codes pass. Example: 'en'
                        // and 'en-gb' match, 'EN' fails, and an empty value passes.
                        Regex exprLang = new Regex(@"^(\s*|([a-z]{2}(-[a-z]{2})?))$");

                        if (!exprLang.IsMatch(searchLang))
                        {
                            sb.AppendLine("Invalid value in language code. Format is xx or xx-xx");
                        }
                        if (!exprNames.IsMatch(searchMentioning))
                        {
                            sb.AppendLine("Invalid value in Mentioning these accounts: use alfanumeric characters only; use spaces to separate accounts");
                        }
                        // Parsing ignores case against the XmlOutputFormat names; an empty value
                        // fails.
                        if (!Enum.TryParse<XmlOutputFormat>(outputtype, true, out var _xmlOutputFormat))
                        {
                            sb.AppendLine("Invalid value in Output type: enter 'json', 'rss' or 'atom'");
                        }
                        if (!exprNames.IsMatch(searchTopTo))
                        {
                            sb.AppendLine("Invalid value in To these accounts: use alfanumeric characters only; use spaces to separate accounts");
                        }
                        // Exclude words, language and geocode are not part of this test, so a
                        // search made only of them is still reported as empty.
                        if (
                            searchTopAll.IsNullOrBlanc() &&
                            searchTopAny.IsNullOrBlanc() &&
                            searchTopPhrase.IsNullOrBlanc() &&
                            searchTopFrom.IsNullOrBlanc() &&
                            searchTopTo.IsNullOrBlanc() &&
                            searchHashTags.IsNullOrBlanc() &&
                            searchMentioning.IsNullOrBlanc()

                        )
                        {
                            sb.AppendLine("Search is empty. Enter one or more words or accounts to search for.");
                        }
                    }

                    else if (filter.FilterDefNameAsEnum == FilterDefName.TwitterHomeTimeLine)
                    {
                        // The home timeline has only max count and output format to check, with a
                        // maximum of 200 instead of search's 1000.
                        var outputtype = filter.GetPropertyByEnum(PropertyDefName.TwitterOutputFormat).PropertyValue ?? "";
                        var maxCount = filter.GetPropertyByEnum(PropertyDefName.TwitterMaxCount).PropertyValue;

                        Regex exprNames = new Regex(@"^(\s*|(\s*[a-z0-9_]+(\s+[a-z0-9_]+)*\s*))$", RegexOptions.IgnoreCase);

                        if (!int.TryParse(maxCount, out var _maxCount) || _maxCount < 1 || _maxCount > 200)
                        {
                            sb.AppendLine("Invalid value in max count (must be 1 to 200)");
                        }
                        if (!Enum.TryParse<XmlOutputFormat>(outputtype, true, out var _xmlOutputFormat))
                        {
                            sb.AppendLine("Invalid value in Output type: enter 'json', 'rss' or 'atom'");
                        }
                    }
                }
            }

            // Account checks and filter checks land in the same builder, so one run lists source
            // and filter errors together.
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
