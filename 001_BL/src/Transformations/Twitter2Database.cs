/*
 * Streams tweets for one Twitter account into a database table instead of writing a file. Process
 * validates, then builds a stream collector from the app-wide consumer credentials, the account's
 * access token and optional stream parameters. It starts the collector with a callback that passes
 * each received JSON object to a ResultStore. The calling thread then loops until the token is
 * cancelled or a shared error string becomes non-blank, and stops the collector. Validate also
 * refuses an account already used by another transformation in an enabled StreamFan job.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;
using System.Linq;
using CalvoMex.ApiStream;
using System.Collections.Generic;
using System.Threading;

namespace BL.Transformations
{
    public static class Twitter2Database
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="dtoJob">Job that is running.</param>
        /// <param name="dtoTransformation">Transformation to process.</param>
        /// <param name="overwriteTarget">Flag to overwrite target if it already has been produced in this job.</param>
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget)
        {
            if (!Validate(dtoTransformation).IsNullOrBlanc())
            {
                return;
            }

            // One store serves both the collector, which receives it as its result store, and the
            // write callback below.
            ResultStore resultStore = new ResultStore(dtoTransformation);

            // Shared by the exception callback and the write callback, and read by the loop below
            // to decide when to stop. Each write replaces it with Write's return value, so the
            // loop sees the latest write result.
            string error = "";
            var collector = CreateStreamCollector(dtoTransformation, resultStore, exc =>
            {
                error = Common.ExceptionToString(exc);
            });
            collector.StartCollecting((jsonObject, collectToken) =>
            {
                error = resultStore.Write(jsonObject, collectToken);
            });

            // Polls the error and cancellation state, calling collector.Wait with 500 and the
            // token between checks. With no error and no cancellation, the loop keeps running.
            while (true)
            {
                if (token.IsCancellationRequested || !string.IsNullOrWhiteSpace(error))
                {
                    collector.StopCollecting();
                    break;
                }
                collector.Wait(500, token);
            }
        }

        /// <summary>
        /// Unlike the file-based transformations, this checks no file destination. It checks the
        /// definition type, the single source's account and the filters, and sets the Error status
        /// when anything is wrong.
        /// </summary>
        public static string Validate(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();

            if (transformation.TransformationDef.TransformationDefNameAsEnum != TransformationDefName.TwitterToDatabase)
            {
                sb.AppendLine("Invalid transformationtype");
            }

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
                        sb.AppendLine("Invalid Twitter account (unknown)");
                    }
                    else
                    {
                        // Scans every enabled StreamFan job, including the current one, and skips
                        // only this transformation itself, by Id. Each other transformation using
                        // the same account adds a line, so one conflicting job can add several.
                        var jobs = Job.GetAllEnabled(JobType.StreamFan);
                        foreach (var j in jobs)
                        {
                            var transformations = j.Transformations.Where(t => t.Id != transformation.Id);
                            foreach (var t in transformations)
                            {
                                if (Transformation.GetSources(t).Exists(s => s.TwitterAccountId == source.TwitterAccountId))
                                {
                                    sb.AppendLine("This Twitter account is already in use (see job: " + j.JobName + ")");
                                    // When the conflict is in this transformation's own job, the
                                    // extra line points out that the enabled job itself holds the
                                    // account.
                                    if(j.Id == transformation.JobId)
                                    {
                                        sb.AppendLine("Current job is active. Disable and save this job before testing.");
                                    }
                                }
                            }
                        }
                    }

                }
            }
            // A non-blank repair report is added as an error and skips all filter checks, so
            // missing-filter errors appear only once no repair is needed.
            string repaired = Transformation.RepairFilters(transformation);
            if (!repaired.IsNullOrBlanc())
            {
                sb.AppendLine("Repaired: ");
                sb.AppendLine(repaired);
            }
            else
            {
                foreach (var f in transformation.Filters)
                {
                    // Each filter's own checks come first; the required-filter checks below run
                    // even when some of these fail.
                    sb.Append(Transformation.ValidateFilter(transformation, f));
                }
                // DbConnection, TdTable and TdInsertQuery are all required; each missing one adds
                // its own line, labelled with the filter definition's label.
                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbConnection) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.DbConnection).Label + " filter missing.");
                }
                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.TdTable) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.TdTable).Label + " filter missing.");
                }
                if (transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.TdInsertQuery) == null)
                {
                    sb.AppendLine(FilterDef.GetByFilterDefNameAsEnum(FilterDefName.TdInsertQuery).Label + " filter missing.");
                }
            }

            if (sb.Length > 0)
            {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = sb.ToString();
                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + sb.ToString();
            }
            return "";
        }

        /// <summary>
        /// Builds but does not start the collector; the caller starts it and supplies both the
        /// result store and the handling of stream exceptions.
        /// </summary>
        public static StreamCollector CreateStreamCollector(DTO.Transformation dtoTransformation, IResultStore resultStore, Action<Exception> handleException)
        {
            // Reads the account of the first source; without an account id, GetValueOrDefault
            // looks up id 0.
            var account = TwitterAccount.GetById(dtoTransformation.Sources[0].TwitterAccountId.GetValueOrDefault());

            string consumerKeyStream = MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerKey).Value;
            string consumerSecretStream = MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerSecret).Value;

            DTO.Filter filter = dtoTransformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.TwitterStreamParameters);
            // Stays empty when there is no stream-parameters filter, so the collector gets no
            // extra parameters.
            string flags = "";
            if (filter != null)
            {
                string filter_level = filter.GetPropertyByEnum(PropertyDefName.TwitterStreamFilterLevel).PropertyValue;
                string language = filter.GetPropertyByEnum(PropertyDefName.TwitterStreamLanguage).PropertyValue;
                string follow = filter.GetPropertyByEnum(PropertyDefName.TwitterStreamFollow).PropertyValue;
                string track = filter.GetPropertyByEnum(PropertyDefName.TwitterStreamTrack).PropertyValue;
                string locations = filter.GetPropertyByEnum(PropertyDefName.TwitterStreamLocations).PropertyValue;

                // Each non-blank parameter is URL-encoded and appended with a leading '&'.
                // Example: language 'en' and track 'news' give '&language=en&track=news', which
                // TrimStart turns into 'language=en&track=news'.
                if (!string.IsNullOrWhiteSpace(filter_level))
                {
                    flags += "&filter_level=" + TwitterAccess.UrlEncode(filter_level);
                }
                if (!string.IsNullOrWhiteSpace(language))
                {
                    flags += "&language=" + TwitterAccess.UrlEncode(language);
                }
                if (!string.IsNullOrWhiteSpace(follow))
                {
                    flags += "&follow=" + TwitterAccess.UrlEncode(follow);
                }
                if (!string.IsNullOrWhiteSpace(track))
                {
                    flags += "&track=" + TwitterAccess.UrlEncode(track);
                }
                if (!string.IsNullOrWhiteSpace(locations))
                {
                    flags += "&locations=" + TwitterAccess.UrlEncode(locations);
                }
                flags = flags.TrimStart('&');
            }


            return new StreamCollector(
                consumerKeyStream,
                consumerSecretStream,
                account.AccessToken,
                account.AccessTokenSecret,
                flags,
                resultStore,
                (exc, token) =>
                {
                    // The stream's own token is ignored and only the exception is forwarded; in
                    // Process that sets the error that ends the polling loop.
                    handleException(exc);
                }
            );
        }
    }
}
