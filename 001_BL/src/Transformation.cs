/*
 * Holds the rules for transformations as static methods over DTO.Transformation objects. Storage
 * calls go straight to DAL.Transformation; creating, copying, linking, validating and repairing
 * work on the in-memory lists of sources, filters and properties before they are saved. New
 * sources and filters get sequence numbers in steps of ten taken from the list's count, and
 * SortAndRenumberSources and SortAndRenumberFilters restore that spacing. Linking sets
 * DependentTransformationId, which the Scheduler reads to start the named transformation only
 * after this one ended with Ready. The running methods create, clean and fill the destination
 * folder, mapping it as a share when it needs a sign-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;
using BL.Transformations;

namespace BL
{
    /// <summary>
    /// The rules of a transformation: creating, copying, linking, validating and repairing it, and
    /// its destination folder. DAL.Transformation does the storage.
    /// </summary>
    public static class Transformation
    {
        /// <summary>When set, no transformation checks whether its sources changed since the last fetch.</summary>
        public static bool IgnoreCheckSourceTimestamp { get; set; }

        #region storage

        /// <summary>
        /// Passes the flag on to DAL.Transformation.Save, which decides whether the sources and
        /// filters are written with the transformation.
        /// </summary>
        public static void Save(DTO.Transformation dtoTransformation, bool includeSourcesAndFilters)
        {
            DAL.Transformation.Save(dtoTransformation, includeSourcesAndFilters);
        }

        /// <summary>The sources of the transformation as stored.</summary>
        public static List<DTO.Source> GetSources(DTO.Transformation dtoTransformation)
        {
            return DAL.Transformation.GetSources(dtoTransformation, 0, dtoTransformation.DataChangedDetector);
        }

        #endregion

        #region new and copies

        /// <summary>
        /// Makes an unsaved transformation of the given kind in the job. The file name becomes a
        /// wildcard on the kind's default extension: "xml", ".xml" and "*.xml" all give "*.xml"
        /// once TrimStart removes the leading stars and dots. Without a default extension it stays
        /// "". CleanDestinationFolder can match earlier output against such a wildcard name.
        /// </summary>
        public static DTO.Transformation New(DTO.Job dtoJob, DTO.TransformationDef dtoTransformationDef, ChangeDetector changeLog)
        {
            return new DTO.Transformation(changeLog)
            {
                JobId = dtoJob.Id,
                TransformationDefName = dtoTransformationDef.TransformationDefName,
                TransformationDef = dtoTransformationDef,
                FileName = dtoTransformationDef.DefaultDestinationExtension.IsNullOrBlanc() ? "" : "*." + dtoTransformationDef.DefaultDestinationExtension.TrimStart('*', '.')
            };
        }

        /// <summary>A copy under a new id and job; its sources and filters are copied as new rows.</summary>
        public static DTO.Transformation Clone(DTO.Transformation transformation, int id, int jobId, ChangeDetector changeDetector)
        {
            // Settings are copied field by field, including PollingInterval and
            // DependentTransformationId. The dependency is copied as it is, so it keeps the id the
            // original pointed at. Sources and filters start as new empty lists that are filled
            // below, so the copy shares no list with the original.
            DTO.Transformation newTf = new DTO.Transformation(changeDetector)
            {
                Id = id,
                JobId = jobId,
                TransformationDefName = transformation.TransformationDefName,
                TransformationDef = transformation.TransformationDef,
                TransformationName = transformation.TransformationName,
                Description = transformation.Description,
                DestinationDirectory = transformation.DestinationDirectory,
                FileName = transformation.FileName,
                PollingInterval = transformation.PollingInterval,
                DependentTransformationId = transformation.DependentTransformationId,
                DependentTransformationName = transformation.DependentTransformationName,
                SequenceNumber = transformation.SequenceNumber,
                AutoLink = transformation.AutoLink,
                AuthenticationEnabled = transformation.AuthenticationEnabled,
                UserId = transformation.UserId,
                PassWord = transformation.PassWord,
                CheckSourceTimestamp = transformation.CheckSourceTimestamp,
                SendData = transformation.SendData,
                Sources = new List<DTO.Source>(),
                Filters = new List<DTO.Filter>()
            };
            // Each source and filter is cloned with id 0 and the new transformation id, under the
            // copy's change detector.
            foreach (DTO.Source source in transformation.Sources)
            {
                newTf.Sources.Add(Source.Clone(source, 0, id, changeDetector));
            }
            foreach (DTO.Filter filter in transformation.Filters)
            {
                newTf.Filters.Add(Filter.Clone(filter, 0, id, changeDetector));
            }
            return newTf;
        }

        /// <summary>
        /// Appends a copy of a source, which may come from another transformation, with a name from
        /// Common.GetNewName over the existing source names. With three sources the copy gets
        /// 3*10+10 = 40. That places it last when the others were renumbered to 10, 20, 30.
        /// </summary>
        public static DTO.Source AddSourceAsCopy(DTO.Transformation transformation, DTO.Source source)
        {
            DTO.Source copy = Source.Clone(source, 0, transformation.Id, transformation.DataChangedDetector);
            copy.SourceName = Common.GetNewName(transformation.Sources.ConvertAll(s => s.SourceName), "Source");
            copy.SequenceNumber = (transformation.Sources.Count * 10) + 10;
            transformation.Sources.Add(copy);
            return copy;
        }

        /// <summary>A transformation that must have a source gets an empty one.</summary>
        public static void AddObligateSources(DTO.Transformation transformation)
        {
            // Only an empty list gets a source, so repeated calls add one at most. Its number 10
            // is the first slot of the ten-step numbering, and its path is left blank.
            if (transformation.TransformationDef.MustHaveSource && transformation.Sources.Count == 0)
            {
                transformation.Sources.Add(new DTO.Source(transformation.DataChangedDetector)
                {
                    TransformationId = transformation.Id,
                    SourceName = Common.GetNewName(new List<string>(), "Source"),
                    SourcePath = "",
                    Kind = SourceKind.General,
                    SequenceNumber = 10
                });
            }
        }

        /// <summary>Adds each filter that the transformation definition makes obligate and that is missing.</summary>
        public static void AddObligateFilters(DTO.Transformation transformation)
        {
            // TfFilter rows tie filter definitions to a transformation kind, and only the obligate
            // ones are looked at. A filter counts as present when any filter with the same
            // definition name exists, so none is added twice.
            foreach (DTO.TfFilter tfFilter in TfFilter.GetByTransformationDefName(transformation.TransformationDefName).Where(f => f.Obligate))
            {
                if (!transformation.Filters.Exists(f => f.FilterDefName == tfFilter.FilterDefName))
                {
                    AddFilter(transformation, FilterDef.GetByFilterDefName(tfFilter.FilterDefName), transformation.DataChangedDetector);
                }
            }
        }

        /// <summary>A new filter at the end, with a property for each of its definitions, set to the default.</summary>
        public static DTO.Filter AddFilter(DTO.Transformation transformation, DTO.FilterDef filterDef, ChangeDetector changeDetector)
        {
            // The id comes from Common.GetInitialId over the filter ids already in the list. It is
            // set in the initializer before the property loop, because NewProperty copies it into
            // each property's FilterId. With two filters present the new one gets number 30.
            DTO.Filter filter = new DTO.Filter(changeDetector)
            {
                Id = Common.GetInitialId(transformation.Filters.ConvertAll(f => f.Id)),
                TransformationId = transformation.Id,
                FilterDefName = filterDef.FilterDefName,
                FilterDef = filterDef,
                SequenceNumber = (transformation.Filters.Count * 10) + 10,
                Properties = new List<DTO.Property>()
            };
            foreach (DTO.PropertyDef propertyDef in filterDef.PropertyDefs)
            {
                filter.Properties.Add(NewProperty(filter, propertyDef, changeDetector));
            }
            transformation.Filters.Add(filter);
            return filter;
        }

        /// <summary>
        /// A null default becomes "", so a new property's value is never null. The filter's
        /// definition name is copied onto each property.
        /// </summary>
        private static DTO.Property NewProperty(DTO.Filter filter, DTO.PropertyDef propertyDef, ChangeDetector changeDetector)
        {
            return new DTO.Property(changeDetector)
            {
                FilterId = filter.Id,
                FilterDefName = filter.FilterDefName,
                PropertyDefName = propertyDef.PropertyDefName,
                PropertyDef = propertyDef,
                PropertyValue = propertyDef.DefaultValue ?? ""
            };
        }

        #endregion

        #region links

        /// <summary>The transformation runs before target, which depends on its output.</summary>
        public static void Connect(DTO.Transformation transformation, DTO.Transformation target)
        {
            // Only the predecessor side is written. The Scheduler holds back the transformation
            // whose Id this field names until this one ends with Ready. The field holds a single
            // id, so connecting again replaces the earlier link.
            transformation.DependentTransformationId = target.Id;
            transformation.DependentTransformationName = target.TransformationName;
        }

        /// <summary>Removes the transformation's dependency, and the linked source an automatic link made.</summary>
        public static void Disconnect(DTO.Job job, DTO.Transformation transformation)
        {
            if (transformation.AutoLink)
            {
                // MakeLinkManual runs before the id is cleared, because the lookup needs
                // DependentTransformationId to find the dependent. A null id becomes 0; when no
                // transformation matches, Find gives null, which MakeLinkManual skips through its
                // null-conditional.
                MakeLinkManual(transformation, job.Transformations.Find(t => t.Id == transformation.DependentTransformationId.GetValueOrDefault(0)));
            }
            transformation.DependentTransformationId = null;
            transformation.DependentTransformationName = null;
        }

        /// <summary>
        /// The output of transformation becomes a source of the one that depends on it: the output
        /// gets a name made of both transformation names, e.g. "Read-Convert.xml".
        /// </summary>
        public static void MakeLinkAuto(DTO.Transformation transformation, DTO.Transformation dependent)
        {
            if (dependent == null)
            {
                return;
            }
            // The extension is kept from the current file name, and a null FileName counts as "".
            // For example, "Read" linked to "Convert" with no file name gives "Read-Convert" with
            // no extension. Common.CreateValidFilename gets '_' as its replacement character.
            string extension = Path.GetExtension(transformation.FileName ?? "");
            transformation.FileName = Common.CreateValidFilename(transformation.TransformationName + "-" + dependent.TransformationName, '_') + extension;
            transformation.AutoLink = true;
            // A copied job's linked source comes as a plain one with the same path: it is taken.
            DTO.Source copied = dependent.Sources.Find(s => s.SourcePath == Path.Combine(transformation.DestinationDirectory ?? "", transformation.FileName));
            // Flagging the copied source instead of adding another keeps a single linked source
            // for this output path.
            if (copied != null)
            {
                copied.AutoLink = true;
                return;
            }
            // The new source points at the predecessor's output (destination directory plus the
            // new file name) and takes the next ten-step number. AutoLink marks it so that
            // MakeLinkManual can remove it later.
            dependent.Sources.Add(new DTO.Source(dependent.DataChangedDetector)
            {
                TransformationId = dependent.Id,
                SourceName = Common.GetNewName(dependent.Sources.ConvertAll(s => s.SourceName), "Source"),
                SourcePath = Path.Combine(transformation.DestinationDirectory ?? "", transformation.FileName),
                Kind = SourceKind.General,
                AutoLink = true,
                SequenceNumber = (dependent.Sources.Count * 10) + 10
            });
        }

        /// <summary>Ends an automatic link: the dependent's linked source goes, the output name stays.</summary>
        public static void MakeLinkManual(DTO.Transformation transformation, DTO.Transformation dependent)
        {
            transformation.AutoLink = false;
            // Every AutoLink source of the dependent is removed, not only the one with this
            // transformation's path. With a null dependent the removal is skipped, but the flag is
            // still cleared.
            dependent?.Sources.RemoveAll(s => s.AutoLink);
        }

        #endregion

        #region validation and repair

        /// <summary>Checks the transformation by its kind, in the classes under Transformations; "" when valid.</summary>
        public static string Validate(DTO.Transformation transformation)
        {
            // A kind without a case counts as valid. Both multi-to-single kinds go to
            // MultiText2Text, where true selects the text kind and false the XML kind.
            switch (transformation.TransformationDef.TransformationDefNameAsEnum)
            {
                case TransformationDefName.ChnToChannel: return Chn2Channel.Validate(transformation);
                case TransformationDefName.DatabaseToXml: return Database2Xml.Validate(transformation);
                case TransformationDefName.DummyOperations: return DummyOperations.Validate(transformation);
                case TransformationDefName.ExcelToPicture: return Excel2Picture.Validate(transformation);
                case TransformationDefName.FacebookToXml: return Facebook2Xml.Validate(transformation);
                case TransformationDefName.FileCopy: return FileCopy.Validate(transformation);
                case TransformationDefName.HtmlToPicture: return Webpage2Picture.Validate(transformation);
                case TransformationDefName.JsonToXml: return JsonToXml.Validate(transformation);
                case TransformationDefName.MultipleTextToSingleText: return MultiText2Text.Validate(transformation, true);
                case TransformationDefName.MultipleXmlToSingleXml: return MultiText2Text.Validate(transformation, false);
                case TransformationDefName.PictureToPicture: return Picture2Picture.Validate(transformation);
                case TransformationDefName.TwitterToDatabase: return Twitter2Database.Validate(transformation);
                case TransformationDefName.TwitterToXml: return Twitter2Xml.Validate(transformation);
                case TransformationDefName.XmlToChn: return Xml2Chn.Validate(transformation);
                case TransformationDefName.XmlToDatabase: return Xml2Database.Validate(transformation);
                case TransformationDefName.XmlToXml: return Xml2Xml.Validate(transformation);
                default: return "";
            }
        }

        /// <summary>
        /// Collects the problems one per line instead of stopping at the first. An invalid file
        /// name skips the extension check, so at most two lines come back. With
        /// forceFilenameExtension, "out" fails because Path.HasExtension is false, while
        /// "report.xml" passes.
        /// </summary>
        public static string ValidateFileDestination(DTO.Transformation transformation, bool forceFilenameExtension = false)
        {
            StringBuilder sb = new StringBuilder();
            // A kind that writes into a database has no file destination (the UI hides it).
            if (transformation.TransformationDef.DestinationType == "Database")
            {
                return "";
            }
            if (!Common.IsValidDirectory(transformation.DestinationDirectory))
            {
                sb.AppendLine("Destination directory is invalid");
            }
            if (transformation.FileName.IsNullOrBlanc() || !Common.IsValidPath(transformation.FileName, ""))
            {
                sb.AppendLine("Destination filename is invalid");
            }
            else if (forceFilenameExtension && !Path.HasExtension(transformation.FileName))
            {
                sb.AppendLine("Destination filename has no extension");
            }
            return sb.ToString();
        }

        public static string ValidateSources(DTO.Transformation transformation)
        {
            StringBuilder sb = new StringBuilder();
            // Both count checks are read from the kind's definition. REST and OAuth2 sources take
            // their address from their own data in SourceProcessor, so only other kinds have
            // SourcePath checked.
            if (transformation.TransformationDef.MustHaveSource && transformation.Sources.Count == 0)
            {
                sb.AppendLine("No source defined");
            }
            if (!transformation.TransformationDef.MultipleSourcesAllowed && transformation.Sources.Count > 1)
            {
                sb.AppendLine("Only one source allowed");
            }
            foreach (DTO.Source source in transformation.Sources)
            {
                if (source.Kind != SourceKind.RestApi && source.Kind != SourceKind.OAuth2 && !Common.IsValidSourcePath(source.SourcePath))
                {
                    sb.AppendLine("Source [" + source.SourceName + "] has an invalid path");
                }
            }
            return sb.ToString();
        }

        public static string ValidateFilter(DTO.Transformation transformation, DTO.Filter filter)
        {
            // A null TfFilter means the kind has no row for this filter definition, and that
            // message is returned alone. The duplicate count includes the filter itself, so more
            // than one means another filter with the same definition exists. Each message ends
            // with a newline, matching the AppendLine output of the other validators.
            DTO.TfFilter tfFilter = TfFilter.GetByTransformationAndFilterDefName(transformation.TransformationDefName, filter.FilterDefName);
            if (tfFilter == null)
            {
                return "Filter [" + filter.FilterDefName + "] is not allowed for this transformation" + Environment.NewLine;
            }
            if (!tfFilter.DuplicateFilterAllowed && transformation.Filters.Count(f => f.FilterDefName == filter.FilterDefName) > 1)
            {
                return "Filter [" + filter.FilterDefName + "] may be used only once" + Environment.NewLine;
            }
            return "";
        }

        /// <summary>
        /// Gives each filter a property for every definition it lacks (set to the default) and drops
        /// properties whose definition is gone; returns what it changed, "" when nothing.
        /// </summary>
        public static string RepairFilters(DTO.Transformation transformation)
        {
            // Adding comes before removing, and every added property has a known definition, so
            // the removal drops only stale ones. A filter lacking property X and holding unknown
            // property Y gives two lines. SetChanged runs only when something was reported.
            StringBuilder sb = new StringBuilder();
            foreach (DTO.Filter filter in transformation.Filters)
            {
                List<DTO.PropertyDef> propertyDefs = FilterDef.GetByFilterDefName(filter.FilterDefName).PropertyDefs;
                foreach (DTO.PropertyDef propertyDef in propertyDefs)
                {
                    if (!filter.Properties.Exists(p => p.PropertyDefName == propertyDef.PropertyDefName))
                    {
                        filter.Properties.Add(NewProperty(filter, propertyDef, transformation.DataChangedDetector));
                        sb.AppendLine("Filter [" + filter.FilterDefName + "]: property [" + propertyDef.PropertyDefName + "] added");
                    }
                }
                if (filter.Properties.RemoveAll(p => !propertyDefs.Exists(d => d.PropertyDefName == p.PropertyDefName)) > 0)
                {
                    sb.AppendLine("Filter [" + filter.FilterDefName + "]: unknown properties removed");
                }
            }
            if (sb.Length > 0)
            {
                transformation.SetChanged();
            }
            return sb.ToString();
        }

        /// <summary>Links imported filters and properties to their definitions, then lets the kind check them.</summary>
        public static string PrepareForImport(DTO.Transformation transformation)
        {
            // Imported filters arrive with names only, so each definition is looked up by name. A
            // property whose name is not among its filter's definitions gets a null PropertyDef,
            // and RepairFilters would drop it. Only XmlToXml gets a further kind-specific check.
            foreach (DTO.Filter filter in transformation.Filters)
            {
                filter.FilterDef = FilterDef.GetByFilterDefName(filter.FilterDefName);
                foreach (DTO.Property property in filter.Properties)
                {
                    property.FilterDefName = filter.FilterDefName;
                    property.PropertyDef = filter.FilterDef.PropertyDefs.Find(d => d.PropertyDefName == property.PropertyDefName);
                }
            }
            return transformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.XmlToXml ? Xml2Xml.PrepareForImport(transformation) : "";
        }

        /// <summary>The XML and JSON kinds that read their source through SourceProcessor, which fetches REST and OAuth2 sources.</summary>
        public static bool IsRestApiSourceAllowed(DTO.Transformation transformation)
        {
            // Both must hold: the definition's DirectSourcesAllowed flag, and one of these four
            // kinds.
            return transformation.TransformationDef.DirectSourcesAllowed
                   && new[] { TransformationDefName.XmlToXml, TransformationDefName.XmlToChn, TransformationDefName.XmlToDatabase, TransformationDefName.JsonToXml }.Contains(transformation.TransformationDef.TransformationDefNameAsEnum);
        }

        /// <summary>
        /// OAuth2 sources are allowed exactly where REST sources are, since SourceProcessor fetches
        /// both through DownloadRestApiSource.
        /// </summary>
        public static bool IsOauth2SourceAllowed(DTO.Transformation transformation)
        {
            return IsRestApiSourceAllowed(transformation);
        }

        #endregion

        #region order

        /// <summary>
        /// Sorts by sequence number, then renumbers. For example, 5, 40, 20 sort to 5, 20, 40 and
        /// become 10, 20, 30, the spacing the add methods count on. List.Sort is not stable, so
        /// sources with equal numbers may end up in either order.
        /// </summary>
        public static void SortAndRenumberSources(DTO.Transformation transformation)
        {
            // A list already in order is left as it is, so a test thread reading it goes on.
            if (!transformation.Sources.SequenceEqual(transformation.Sources.OrderBy(s => s.SequenceNumber)))
                transformation.Sources.Sort((s1, s2) => s1.SequenceNumber.CompareTo(s2.SequenceNumber));
            for (int i = 0; i < transformation.Sources.Count; i++)
            {
                // Renumbering runs even when the list is already in order, so a gap such as 10, 30
                // closes to 10, 20.
                transformation.Sources[i].SequenceNumber = (i + 1) * 10;
            }
        }

        public static void SortAndRenumberFilters(DTO.Transformation transformation)
        {
            // A list already in order is left as it is, so a test thread reading it goes on.
            if (!transformation.Filters.SequenceEqual(transformation.Filters.OrderBy(f => f.SequenceNumber)))
                transformation.Filters.Sort((f1, f2) => f1.SequenceNumber.CompareTo(f2.SequenceNumber));
            for (int i = 0; i < transformation.Filters.Count; i++)
            {
                // Only SequenceNumber values change here, not the list's order, so a reader of an
                // ordered list sees no reshuffle.
                transformation.Filters[i].SequenceNumber = (i + 1) * 10;
            }
        }

        #endregion

        #region running

        /// <summary>Forgets what was fetched, so each source is fetched again.</summary>
        public static void ResetLastFetchedFields(DTO.Transformation transformation)
        {
            // With LastFetched null, DownloadRestApiSource falls back to DateTime.MinValue as the
            // last-modified time, as it does when timestamps are not checked.
            foreach (DTO.Source source in transformation.Sources)
            {
                source.LastFetched = null;
            }
        }

        /// <summary>
        /// The time a run may take: each source's timeout (or the default read timeout; one default
        /// timeout without sources) plus 5 seconds per filter plus the seconds its Wait and JustWait
        /// filters pause; -1 (no limit) for a stream, which runs until it is cancelled.
        /// </summary>
        public static int EstimateWaitTimeSec(DTO.Transformation transformation)
        {
            // TwitterToDatabase is the stream kind; -1 is returned before any configuration is
            // read.
            if (transformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.TwitterToDatabase)
            {
                return -1;
            }
            int defaultTimeoutSec;
            // A missing or non-numeric SourceReadTimeOut falls back to 60 seconds.
            if (!int.TryParse(MainConfiguration.GetByKeyAsEnum(MainConfigKey.SourceReadTimeOut).Value, out defaultTimeoutSec))
            {
                defaultTimeoutSec = 60;
            }
            // A Wait or JustWait filter with no WaitTimeSec property, or with a non-numeric value,
            // adds 0.
            int waitSec = transformation.Filters.Where(f => f.FilterDefNameAsEnum == FilterDefName.Wait || f.FilterDefNameAsEnum == FilterDefName.JustWait)
                .Sum(f => int.TryParse(f.GetPropertyByEnum(PropertyDefName.WaitTimeSec)?.PropertyValue, out int sec) ? sec : 0);
            // For example, two sources with timeouts 30 and 0, default 60, and three filters of
            // which one waits 10 give 30 + 60 + 15 + 10 = 115. With no sources it is 60 + 15 + 10
            // = 85.
            return (transformation.Sources.Count == 0 ? defaultTimeoutSec : transformation.Sources.Sum(s => s.TimeoutSec > 0 ? s.TimeoutSec : defaultTimeoutSec)) + 5 * transformation.Filters.Count + waitSec;
        }

        /// <summary>A destination without its own sign-in is written directly; one with it goes through a mapped share.</summary>
        public static bool IsDestinationFolderDirectAccessible(DTO.Transformation transformation)
        {
            // The sign-in flag alone decides. MoveToDestinationFolder uses UserId and PassWord
            // only when it is set.
            return !transformation.AuthenticationEnabled;
        }

        public static void CreateDestinationFolder(DTO.Transformation transformation)
        {
            // A destination that needs a sign-in is not created here; only MoveToDestinationFolder
            // reaches it, by mapping the share.
            if (IsDestinationFolderDirectAccessible(transformation))
            {
                Directory.CreateDirectory(transformation.DestinationDirectory);
            }
        }

        /// <summary>With a wildcard file name, removes the earlier output that matches it.</summary>
        public static void CleanDestinationFolder(DTO.Transformation transformation)
        {
            // Deletes only with direct access, an existing folder, and a * or ? in the file name.
            // "*.xml" removes every XML file in the folder, whoever wrote it. A fixed name such as
            // "out.xml" is left for MoveToDestinationFolder to replace.
            if (IsDestinationFolderDirectAccessible(transformation) && Directory.Exists(transformation.DestinationDirectory)
                && (transformation.FileName ?? "").IndexOfAny(new[] { '*', '?' }) >= 0)
            {
                foreach (string file in Directory.GetFiles(transformation.DestinationDirectory, transformation.FileName))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>Moves a finished file to the destination, replacing an earlier one; a destination with sign-in is mapped first. Returns the file's new path.</summary>
        public static string MoveToDestinationFolder(DTO.Transformation transformation, string sourceFile, string targetFileName)
        {
            // The drive variable is declared before the try so the finally block can unmap after
            // any outcome. It stays null for direct destinations, so nothing is unmapped then.
            JalteDor.NetworkDrive networkDrive = null;
            try
            {
                if (!IsDestinationFolderDirectAccessible(transformation))
                {
                    networkDrive = new JalteDor.NetworkDrive { ShareName = transformation.DestinationDirectory };
                    networkDrive.MapDrive(transformation.UserId, transformation.PassWord);
                }
                // The target is built from targetFileName, and FileName is not used here, so a
                // wildcard in FileName never reaches this path.
                string target = Path.Combine(transformation.DestinationDirectory, targetFileName);
                // A file written straight into the destination is already in place.
                if (Path.GetFullPath(sourceFile) == Path.GetFullPath(target))
                {
                    return target;
                }
                // The delete comes first because File.Move with two arguments throws when the
                // target already exists.
                if (File.Exists(target))
                {
                    File.Delete(target);
                }
                File.Move(sourceFile, target);
                return target;
            }
            finally
            {
                networkDrive?.UnMapDrive();
            }
        }

        #endregion
    }
}
