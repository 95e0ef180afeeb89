using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using DTO;
using DTO.Enums;
using SyriVik;
using Cylerio.CommonLibrary.Extensions;

namespace BL
{
    /// <summary>
    /// Turns a source of a transformation into the real sources it stands for (the files a
    /// wildcard matches, a downloaded REST answer, the items embedded in a container) and runs
    /// the transformation's filters on each of them.
    /// </summary>
    internal static class SourceProcessor
    {
        /// <summary>
        /// Processes one source; a null source (a transformation without sources) only runs the
        /// filters. An unchanged REST source (FileNotModifiedException) is skipped.
        /// </summary>
        internal static void ProcessSource(DTO.Transformation dtoTransformation, DTO.Source source, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (source == null)
            {
                Filters.Main.ApplyFiltersToRealSource(dtoTransformation, null, null, token);
                return;
            }

            string downloadedFile = null;
            try
            {
                List<RealSource> realSources;
                // An address read with the transformation's API parameters (verb, headers, body) is
                // fetched as a REST source.
                DTO.Filter apiParameters = dtoTransformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.ApiParameters);
                if (source.Kind == SourceKind.RestApi || source.Kind == SourceKind.OAuth2 || (apiParameters != null && Common.IsValidUrl(source.SourcePath)))
                {
                    try
                    {
                        downloadedFile = DownloadRestApiSource(dtoTransformation, source, apiParameters, token);
                    }
                    catch (ApplicationException ex)
                    {
                        // A failed request ends the step with issues, as a failed file request does.
                        dtoTransformation.StatusAsEnum = TfStatus.Error;
                        dtoTransformation.StatusInfo = ex.Message;
                        return;
                    }
                    if (downloadedFile == null)
                    {
                        return;
                    }
                    realSources = new List<RealSource> { new RealSource { SourcePath = downloadedFile } };
                }
                else
                {
                    realSources = GetRealSources(source);
                    if (realSources.Count == 0)
                    {
                        dtoTransformation.StatusAsEnum = TfStatus.Warning;
                        dtoTransformation.StatusInfo = "No source files found: " + source.SourcePath;
                        return;
                    }
                }

                if (source.Esi)
                {
                    realSources = GetEmbeddedRealSources(dtoTransformation, source, realSources, token);
                }

                foreach (RealSource realSource in realSources)
                {
                    token.ThrowIfCancellationRequested();
                    Filters.Main.ApplyFiltersToRealSource(dtoTransformation, source, realSource, token);
                }
            }
            finally
            {
                if (downloadedFile != null)
                {
                    source.IsDownloaded = false;
                    File.Delete(downloadedFile);
                }
            }
        }

        /// <summary>
        /// A path with wildcards in its file name stands for each file it matches (in name order,
        /// numbered from 0); any other path, or a .url shortcut's address, for itself.
        /// </summary>
        private static List<RealSource> GetRealSources(DTO.Source source)
        {
            string sourcePath = Common.GetUrlReference(source.SourcePath);
            if (!Common.IsValidUrl(sourcePath) && Path.GetFileName(sourcePath).IndexOfAny(new[] { '*', '?' }) >= 0)
            {
                string directory = Path.GetDirectoryName(sourcePath);
                if (!Directory.Exists(directory))
                {
                    return new List<RealSource>();
                }
                return Directory.GetFiles(directory, Path.GetFileName(sourcePath)).OrderBy(f => f)
                    .Select((f, i) => new RealSource { SourcePath = f, SourceNumber = i }).ToList();
            }
            return new List<RealSource> { new RealSource { SourcePath = sourcePath } };
        }

        /// <summary>
        /// Downloads a REST or OAuth2 source (or an address with API parameters) to a file in the cache directory and marks the source
        /// as downloaded; null when it has not changed since it was last fetched. A new OAuth2
        /// token is saved with the source.
        /// </summary>
        private static string DownloadRestApiSource(DTO.Transformation dtoTransformation, DTO.Source source, DTO.Filter apiParameters, CancellationToken token)
        {
            RestApiData restApiData = source.RestApiData;
            if (source is OAuth2Source oAuth2Source)
            {
                restApiData = new RestApiData { Url = oAuth2Source.OAuth2SourceData.Url, Verb = "GET", OAuth2Enabled = true, Oauth2Data = oAuth2Source.OAuth2SourceData.Oauth2Data };
            }
            else if (source.Kind != SourceKind.RestApi)
            {
                restApiData = new RestApiData
                {
                    Url = source.SourcePath,
                    Verb = apiParameters.GetPropertyByEnum(PropertyDefName.ApiVerb).PropertyValue,
                    Headers = apiParameters.GetPropertyByEnum(PropertyDefName.ApiHeaders).PropertyValue,
                    Body = apiParameters.GetPropertyByEnum(PropertyDefName.ApiBody).PropertyValue
                };
            }
            bool checkSourceTimestamp = !Transformation.IgnoreCheckSourceTimestamp && dtoTransformation.CheckSourceTimestamp;
            DateTime lastModified = checkSourceTimestamp ? source.LastFetched.GetValueOrDefault(DateTime.MinValue) : DateTime.MinValue;
            string cacheDirectory = MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value;
            Directory.CreateDirectory(cacheDirectory);
            string targetPath = Path.Combine(cacheDirectory, "np$" + dtoTransformation.Id.ToString("X") + "-" + Guid.NewGuid());
            try
            {
                DownloadFile(token, targetPath, restApiData, source.TimeoutSec, source.DtoProxy, source.DtoAuthentication, ref lastModified);
            }
            catch (FileNotModifiedException ex)
            {
                Trace.WriteLine(ex.Message);
                return null;
            }
            source.IsDownloaded = true;
            if (checkSourceTimestamp)
            {
                source.LastFetched = lastModified;
            }
            if (restApiData.Oauth2Data != null && (restApiData.Oauth2Data.AccessTokenChanged || restApiData.Oauth2Data.RefreshTokenChanged))
            {
                if (CommonIO.SaveToDb && !source.IsTemporary)
                {
                    using (var dbContext = DAL.DataBaseSupport.CreateDbContext())
                    {
                        DAL.Source.UpdateOAuth2SourceData(source, dbContext);
                    }
                }
                restApiData.Oauth2Data.AccessTokenChanged = false;
                restApiData.Oauth2Data.RefreshTokenChanged = false;
            }
            return targetPath;
        }

        /// <summary>
        /// The items a source's containers point at (found with the source's XPath, else its
        /// regular expression), named with the source's ESI naming and numbered per container and
        /// over all containers.
        /// </summary>
        private static List<RealSource> GetEmbeddedRealSources(DTO.Transformation dtoTransformation, DTO.Source source, List<RealSource> containers, CancellationToken token)
        {
            bool isRegex = source.EsiXpath.IsNullOrBlanc();
            string searchPhrase = isRegex ? source.EsiRegexp : source.EsiXpath;
            var result = new List<RealSource>();
            int globalItemNumber = 0;
            foreach (RealSource container in containers)
            {
                using (var localCache = new LocalCache(container.SourcePath, dtoTransformation.Id, source, token, false))
                {
                    int localItemNumber = 0;
                    foreach (RealSource item in FindEmbeddedSources(localCache.CachedFileName, source, isRegex, searchPhrase))
                    {
                        item.ContainerPath = container.SourcePath;
                        item.SourceNumber = container.SourceNumber;
                        item.LocalItemNumber = ++localItemNumber;
                        item.GlobalItemNumber = ++globalItemNumber;
                        item.EsiNaming = source.EsiNaming;
                        result.Add(item);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The sources a container file refers to, in document order: with a regular expression
        /// each match (its first group when it has one), with an XPath each selected node's value.
        /// </summary>
        internal static List<RealSource> FindEmbeddedSources(string containerFile, DTO.Source accessSource, bool isRegex, string searchPhrase)
        {
            var realSources = new List<RealSource>();
            if (isRegex)
            {
                string content;
                using (StreamReader reader = Common.GetContainerStream(containerFile))
                {
                    content = reader.ReadToEnd();
                }
                foreach (Match match in Regex.Matches(content, searchPhrase))
                {
                    Group group = match.Groups.Count > 1 && match.Groups[1].Success ? match.Groups[1] : match.Groups[0];
                    realSources.Add(new RealSource { SourcePath = group.Value.Trim() });
                }
            }
            else
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(containerFile);
                foreach (XmlNode node in xmlDocument.SelectNodes(searchPhrase))
                {
                    realSources.Add(new RealSource { SourcePath = (node.Value ?? node.InnerText).Trim() });
                }
            }
            return realSources;
        }

        /// <summary>
        /// Downloads a REST request's answer to targetPath. lastModified works as in
        /// CommonIO.DoHttpWebRequestWithOAuth2.
        /// </summary>
        internal static void DownloadFile(CancellationToken token, string targetPath, RestApiData restApiData, int timeoutSec, Proxy proxy, Authentication authentication, ref DateTime lastModified)
        {
            byte[] answer = CommonIO.DoHttpWebRequestWithOAuth2(restApiData, timeoutSec, proxy, authentication, ref lastModified, token);
            token.ThrowIfCancellationRequested();
            File.WriteAllBytes(targetPath, answer);
        }

        /// <summary>
        /// Writes the container to newContainerFile with each reference found by the same search
        /// as FindEmbeddedSources replaced by its real source (in the same order): by the item's
        /// target path, or with embedInParent by its data; data converted from JSON is XML and is
        /// put in as elements.
        /// </summary>
        internal static void UpdateAndSaveContainerSource_(string containerFile, string newContainerFile, List<RealSource> realSources, bool isRegex, string searchPhrase, bool embedInParent, bool isJson)
        {
            int index = 0;
            if (isRegex)
            {
                string content;
                using (StreamReader reader = Common.GetContainerStream(containerFile))
                {
                    content = reader.ReadToEnd();
                }
                content = Regex.Replace(content, searchPhrase, match =>
                {
                    if (index >= realSources.Count)
                    {
                        return match.Value;
                    }
                    RealSource realSource = realSources[index++];
                    string replacement = embedInParent ? realSource.Data : realSource.TargetPath;
                    Group group = match.Groups.Count > 1 && match.Groups[1].Success ? match.Groups[1] : match.Groups[0];
                    return match.Value.Substring(0, group.Index - match.Index) + replacement + match.Value.Substring(group.Index - match.Index + group.Length);
                });
                File.WriteAllText(newContainerFile, content, new UTF8Encoding(false));
            }
            else
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(containerFile);
                foreach (XmlNode node in xmlDocument.SelectNodes(searchPhrase))
                {
                    if (index >= realSources.Count)
                    {
                        break;
                    }
                    RealSource realSource = realSources[index++];
                    string replacement = embedInParent ? realSource.Data : realSource.TargetPath;
                    if (node is XmlElement && embedInParent && isJson)
                    {
                        node.InnerXml = replacement;
                    }
                    else if (node is XmlElement)
                    {
                        node.InnerText = replacement;
                    }
                    else
                    {
                        node.Value = replacement;
                    }
                }
                xmlDocument.Save(newContainerFile);
            }
        }
    }
}
