/*
 * Handles one embedded-source filter step. It finds references to further sources inside a
 * container file, using either XPath or a regular expression. Each found item is fetched on its
 * own: by simple or parameter download through LocalCache, or by REST call with optional OAuth2.
 * The result is then either moved to the destination folder or read back as text to embed in the
 * parent. One RestApiData object and one set of counters are shared by every item in the loop. The
 * container is rewritten once, after the loop, from the list of updated items. Refreshed OAuth2
 * tokens are written back to the database as soon as they change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using BL.Enums;
using DAL;
using DTO.Enums;
using DTO.Constants;
using Microsoft.Extensions.Logging;
using Cylerio.CommonLibrary.Extensions;
using Cylerio.CommonLibrary.Logging;

namespace BL.Filters
{
    public static class EmbeddedSourceFilter
    {
        /// <summary>
        /// Returns null on every path; the results travel in the RealSource items and the rewritten
        /// container file. Errors on a single item are logged as warnings and do not stop the
        /// remaining items. Boolean.Parse throws FormatException unless EsChangeSourceData reads
        /// "True" or "False", ignoring case.
        /// </summary>
        internal static string ApplyFilter(DTO.Transformation dtoTransformation, DTO.Filter filter, DTO.Source accessSource, string containerFile, CancellationToken token)
        {
            bool decodeSourcePath = Boolean.Parse(filter.GetPropertyByEnum(PropertyDefName.EsChangeSourceData).PropertyValue);
            string esiNaming = filter.GetPropertyByEnum(PropertyDefName.EsNaming).PropertyValue;
            string searchMode = filter.GetPropertyByEnum(PropertyDefName.EsSearchMode).PropertyValue;
            string searchPhrase = filter.GetPropertyByEnum(PropertyDefName.EsSearchPattern).PropertyValue;
            // Any search mode other than the exact string "xpath" is treated as a regular
            // expression. The negation of this flag is passed on as the regex switch.
            bool isXPath = searchMode == "xpath";
            string downloadMode = filter.GetPropertyByEnum(PropertyDefName.EsDownloadMode).PropertyValue;
            bool embedInParent = filter.GetPropertyByEnum(PropertyDefName.EsSaveMode).PropertyValue == "embed in parent";

            // Each RealSource in this list is filled in and changed by the loop below. The same
            // list is later handed to the container rewrite.
            List<DTO.RealSource> realSources = SourceProcessor.FindEmbeddedSources(containerFile, accessSource, !isXPath, searchPhrase);
            // Both item counters rise by one for every found item, so with three items both read
            // 1, 2, 3. sourceNumber is never incremented and stays 0.
            int globalItemNumber = 0;
            int sourceNumber = 0;
            int localItemNumber = 0;

            // A REST-kind source that carries over the parent's credentials, proxy settings,
            // timeout and transformation id. It is given to LocalCache for simple and parameter
            // downloads, and its TimeoutSec is used for REST downloads.
            DTO.Source jsonRestApiSource = new DTO.Source
            {
                Kind = DTO.SourceKind.RestApi,
                AuthenticationEnabled = accessSource.AuthenticationEnabled,
                UserId = accessSource.UserId,
                PassWord = accessSource.PassWord,
                ProxyAddress = accessSource.ProxyAddress,
                ProxyAuthenticationEnabled = accessSource.ProxyAuthenticationEnabled,
                ProxyEnabled = accessSource.ProxyEnabled,
                ProxyPassword = accessSource.ProxyPassword,
                ProxyPort = accessSource.ProxyPort,
                ProxyUserName = accessSource.ProxyUserName,
                TimeoutSec = accessSource.TimeoutSec,
                TransformationId = accessSource.TransformationId
            };

            // Stays null unless the download mode is RestApi or RestApiJson. The REST branch
            // inside the loop only runs in those modes.
            DTO.RestApiData restApiData = null;
            string verb = null;

            if (downloadMode == DownloadModeConstants.RestApi || downloadMode == DownloadModeConstants.RestApiJson)
            {
                restApiData = new DTO.RestApiData();
                restApiData.Verb = filter.GetPropertyByEnum(PropertyDefName.ApiVerb).PropertyValue;
                restApiData.Headers = filter.GetPropertyByEnum(PropertyDefName.ApiHeaders).PropertyValue;
                // The OAuth2 mode ("parent" or "custom") is kept in this variable. It is used
                // again after each download to decide where refreshed tokens are saved.
                verb = filter.GetPropertyByEnum(PropertyDefName.EsOauth2Mode).PropertyValue;
                if (verb == "parent")
                {
                    restApiData.OAuth2Enabled = true;
                    // In "parent" mode the parent source's OAuth2 data is used, so its token and
                    // endpoint are shared.
                    restApiData.Oauth2Data = accessSource.RestApiData.Oauth2Data;
                }
                else if (verb == "custom")
                {
                    restApiData.OAuth2Enabled = true;
                    // In "custom" mode the token, URL, body and renew flag come from the filter's
                    // own properties.
                    restApiData.Oauth2Data.AccessToken = filter.GetPropertyByEnum(PropertyDefName.ApiOauth2AccessToken).PropertyValue;
                    restApiData.Oauth2Data.Url = filter.GetPropertyByEnum(PropertyDefName.ApiOauth2Url).PropertyValue;
                    restApiData.Oauth2Data.Body = filter.GetPropertyByEnum(PropertyDefName.ApiOauth2Body).PropertyValue;
                    restApiData.Oauth2Data.GenerateNewToken = Boolean.Parse(filter.GetPropertyByEnum(PropertyDefName.ApiOauth2GenerateNewToken).PropertyValue);
                }
            }

            foreach (DTO.RealSource realSource in realSources)
            {
                // Every item records the parent's path as its container path before it is named or
                // downloaded.
                realSource.ContainerPath = accessSource.SourcePath;
                realSource.SourceNumber = sourceNumber;
                localItemNumber++;
                realSource.LocalItemNumber = localItemNumber;
                globalItemNumber++;
                realSource.GlobalItemNumber = globalItemNumber;
                realSource.EsiNaming = esiNaming;

                // ESI naming is done here for all downloaded sources. This is no good when applying a filter that downloads commandfiles (other sources) from a specific url.
                // In that case we need to support an extra filter that downloads each embedded source and saves it in a specific directory (and maybe per subitem...)
                try
                {
                    // The ESI naming rule turns the found path and the item's counters into a file
                    // name.
                    string targetFileName = Common.ApplyEsiNaming(realSource.SourcePath, realSource);
                    // Check for extensions in filenames
                    if (!Path.HasExtension(targetFileName) && Path.HasExtension(realSource.SourcePath))
                    {
                        // The query string is cut off before taking the extension. With a source
                        // path "a/img.png?x=1" and a generated name "item1", the name becomes
                        // "item1.png".
                        string[] pathWithoutParameters = realSource.SourcePath.Split('?');
                        targetFileName = targetFileName + Path.GetExtension(pathWithoutParameters[0]);
                    }

                    // When the transformation's own folder cannot be reached directly, files are
                    // staged in the configured cache folder (CacheDirectory) and moved later.
                    string destinationPath = Transformation.IsDestinationFolderDirectAccessible(dtoTransformation) ? dtoTransformation.DestinationDirectory : MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value;
                    // The file is first written under the direct destination or the cache folder.
                    // It only reaches its final place through MoveToDestinationFolder, or it is
                    // deleted when embedding.
                    realSource.TargetPath = Path.Combine(destinationPath, targetFileName);

                    if (downloadMode == DownloadModeConstants.Simple || downloadMode == DownloadModeConstants.Parameter)
                    {
                        if (downloadMode == DownloadModeConstants.Parameter)
                        {
                            // apply parameter here
                            // SourcePath is used to fill the <parameter>
                            // Later on SourcePath will be passed to LocalCache
                            string sourcepath = filter.GetPropertyByEnum(PropertyDefName.EsUrl).PropertyValue;
                            sourcepath = sourcepath.Replace("<parameter>", realSource.SourcePath);
                            realSource.SourcePath = sourcepath;
                        }

                        // Disposal of LocalCache ends the block, so the copy out of CachedFileName
                        // must happen inside the using.
                        using (LocalCache localCache = new LocalCache(realSource.SourcePath, dtoTransformation.Id, jsonRestApiSource, token, false))
                        {
                            if (targetFileName != null)
                            {
                                try
                                {
                                    // The old target is deleted first because File.Copy without an
                                    // overwrite flag throws when the target already exists.
                                    // File.Delete does not throw when the file is missing.
                                    File.Delete(realSource.TargetPath);
                                    File.Copy(localCache.CachedFileName, realSource.TargetPath);
                                }
                                catch (IOException ioEx)
                                {
                                    // IO and access errors are wrapped with the target name. The
                                    // wrapped exception then reaches the per-item catch and
                                    // becomes a warning for this item only.
                                    throw new ApplicationException("IO-exception [" + ioEx.Message + "] creating targetfile [" + targetFileName + "]", ioEx);
                                }
                                catch (UnauthorizedAccessException ex)
                                {
                                    throw new ApplicationException("Authorization-exception [" + ex.Message + "] creating targetfile (" + targetFileName + ")", ex);
                                }
                            }
                        }

                        // When the transformation status is FatalException at this point, its
                        // StatusInfo is written to the database log at fatal transformation level.
                        if (dtoTransformation.StatusAsEnum == TfStatus.FatalException)
                        {
                            new LogWriter(LogMode.Database).WriteMessage(dtoTransformation.Id, dtoTransformation.StatusInfo, "", SeverityFlag.FatalOnTransformationLevel);
                        }
                    }
                    else
                    {
                        // restApiData is shared by all items, so Url and Body are rebuilt from the
                        // filter properties for every item. Reading them from the previous item
                        // would leave the earlier parameter in place.
                        restApiData.Url = filter.GetPropertyByEnum(PropertyDefName.EsUrl).PropertyValue;
                        restApiData.Url = restApiData.Url.Replace("<parameter>", realSource.SourcePath);
                        restApiData.Body = filter.GetPropertyByEnum(PropertyDefName.ApiBody).PropertyValue;
                        restApiData.Body = restApiData.Body.Replace("<parameter>", realSource.SourcePath);
                        DateTime lastModified = DateTime.MinValue;
                        // The response is written straight to TargetPath, using the parent's proxy
                        // and authentication data and the copied timeout.
                        SourceProcessor.DownloadFile(token, realSource.TargetPath, restApiData, jsonRestApiSource.TimeoutSec, accessSource.DtoProxy, accessSource.DtoAuthentication, ref lastModified);
                        if (downloadMode == DownloadModeConstants.RestApiJson)
                        {
                            // JSON responses are turned into XML in place. The converted XML ends
                            // up at TargetPath again, so the later steps need no change.
                            ConvertJsonToXml(realSource.TargetPath, realSource.TargetPath + "_");
                        }

                        // Token flags are cleared after each save. The next item then saves only
                        // tokens that changed during its own download.
                        if (restApiData.Oauth2Data.AccessTokenChanged || restApiData.Oauth2Data.RefreshTokenChanged)
                        {
                            if (verb == "parent")
                            {
                                using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                                {
                                    if (restApiData.Oauth2Data.AccessTokenChanged)
                                    {
                                        // In "parent" mode the new access token, and the body when
                                        // the refresh token changed, are copied onto the parent
                                        // source. That source is then updated in the database.
                                        accessSource.RestApiData.Oauth2Data.AccessToken = restApiData.Oauth2Data.AccessToken;
                                    }

                                    if (restApiData.Oauth2Data.RefreshTokenChanged)
                                    {
                                        accessSource.RestApiData.Oauth2Data.Body = restApiData.Oauth2Data.Body;
                                        Logger.LogInformation("Saving body");
                                    }

                                    DAL.Source.UpdateOAuth2SourceData(accessSource, dbContext);
                                    restApiData.Oauth2Data.AccessTokenChanged = false;
                                    restApiData.Oauth2Data.RefreshTokenChanged = false;
                                }
                            }
                            else if (verb == "custom")
                            {
                                if (restApiData.Oauth2Data.AccessTokenChanged)
                                {
                                    DTO.Property accessToken = filter.GetPropertyByEnum(PropertyDefName.ApiOauth2AccessToken);
                                    // The new token is assigned while AllowSetChanged is false,
                                    // and the flag is set back to true before the property is
                                    // saved.
                                    accessToken.AllowSetChanged = false;
                                    accessToken.PropertyValue = restApiData.Oauth2Data.AccessToken;
                                    accessToken.AllowSetChanged = true;
                                    using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                                    {
                                        DAL.Property.Save(accessToken, dbContext);
                                        restApiData.Oauth2Data.AccessTokenChanged = false;
                                    }
                                }

                                if (restApiData.Oauth2Data.RefreshTokenChanged)
                                {
                                    DTO.Property bodyproperty = filter.GetPropertyByEnum(PropertyDefName.ApiOauth2Body);
                                    bodyproperty.AllowSetChanged = false;
                                    bodyproperty.PropertyValue = restApiData.Oauth2Data.Body;
                                    bodyproperty.AllowSetChanged = true;
                                    using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                                    {
                                        Logger.LogInformation("Saving body property");
                                        DAL.Property.Save(bodyproperty, dbContext);
                                        restApiData.Oauth2Data.RefreshTokenChanged = false;
                                    }
                                }
                            }
                        }
                    }

                    // When embedding, the file's text is kept in realSource.Data and the file is
                    // deleted. The text therefore only survives through the container rewrite
                    // after the loop.
                    if (embedInParent)
                    {
                        using (StreamReader contents = new StreamReader(realSource.TargetPath))
                        {
                            string data = contents.ReadToEnd();
                            realSource.Data = data;
                        }

                        File.Delete(realSource.TargetPath);
                    }
                    else
                    {
                        // MoveToDestinationFolder returns the final path, which replaces the
                        // staging path on the item.
                        realSource.TargetPath = Transformation.MoveToDestinationFolder(dtoTransformation, realSource.TargetPath, targetFileName);
                    }
                }
                catch (Exception ex)
                {
                    new LogWriter(LogMode.Database).WriteMessage(dtoTransformation.Id, ex.Message, Common.ExceptionToString(ex), SeverityFlag.Warning);
                    // A failed item keeps an error marker in TargetPath instead of a file path.
                    // The container rewrite receives it along with the other items.
                    realSource.TargetPath = "*** error: " + ex.Message;
                }
            }

            // If we need to decode the given sourcepaths, we need to replace those all in the xml at once
            if (decodeSourcePath || embedInParent)
            {
                // The rewrite goes to a fresh cache file named "np$", then the transformation id
                // in hex, then a GUID. For id 255 this gives "np$FF-" followed by the GUID, so
                // runs never share a file name.
                string newContainerFile = Path.Combine(MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, "np$" + dtoTransformation.Id.ToString("X") + "-" + Guid.NewGuid().ToString());
                // All found paths are replaced in one pass. The search settings are passed again,
                // together with the embed flag and whether the results were converted from JSON.
                SourceProcessor.UpdateAndSaveContainerSource_(containerFile, newContainerFile, realSources, !isXPath, searchPhrase, embedInParent, downloadMode == DownloadModeConstants.RestApiJson);
                CommonIO.CopyFile(null, containerFile, newContainerFile);
            }

            return null;
        }

        /// <summary>Validates the filter.</summary>
        /// <param name="filter">The filter.</param>
        public static string Validate(DTO.Filter filter)
        {
            var messages = new StringBuilder();
            string fieldValue = filter.GetPropertyByEnum(PropertyDefName.EsSearchMode).PropertyValue;
            DTO.PropertyDef propertyDef = filter.GetPropertyByEnum(PropertyDefName.EsSearchMode).PropertyDef;
            // The search mode must be one of the allowed items in its property definition.
            if (!propertyDef.Items.Contains(fieldValue))
            {
                messages.AppendLine("Invalid Search Mode: " + fieldValue);
            }

            string searchPhrase = filter.GetPropertyByEnum(PropertyDefName.EsSearchPattern).PropertyValue;
            // The pattern is checked as XPath only for the exact mode "xpath". Every other value,
            // including an invalid mode, is checked as a regular expression.
            if (fieldValue == "xpath")
            {
                if (searchPhrase.IsNullOrBlanc())
                {
                    messages.AppendLine("xpath must have a value.");
                }
                else
                {
                    messages.Append(Common.ValidateXpath(searchPhrase));
                }
            }
            else if (searchPhrase.IsNullOrBlanc())
            {
                messages.AppendLine("regexp must have a value.");
            }
            else
            {
                messages.Append(Common.ValidateRegex(searchPhrase));
            }

            // fieldValue now holds the download mode, and all the checks below use it.
            fieldValue = filter.GetPropertyByEnum(PropertyDefName.EsDownloadMode).PropertyValue;
            propertyDef = filter.GetPropertyByEnum(PropertyDefName.EsDownloadMode).PropertyDef;
            if (!propertyDef.Items.Contains(fieldValue))
            {
                messages.AppendLine("Invalid Download Mode: " + fieldValue);
            }

            // Check if verb is filled if downloadmode is RestApi
            if (fieldValue == DownloadModeConstants.RestApi || fieldValue == DownloadModeConstants.RestApiJson)
            {
                string verb = filter.GetPropertyByEnum(PropertyDefName.ApiVerb).PropertyValue;
                // Only "GET" and "POST", in upper case, are accepted.
                if (verb != "GET" && verb != "POST")
                {
                    messages.AppendLine("Unknown verb: " + verb);
                }

                if (filter.GetPropertyByEnum(PropertyDefName.EsUrl).PropertyValue.IsNullOrBlanc())
                {
                    messages.AppendLine("Url can't be empty.");
                }

                // An OAuth2 URL is only required when the OAuth2 mode is "custom".
                if (filter.GetPropertyByEnum(PropertyDefName.EsOauth2Mode).PropertyValue == "custom" && string.IsNullOrWhiteSpace(filter.GetPropertyByEnum(PropertyDefName.ApiOauth2Url).PropertyValue))
                {
                    messages.AppendLine("OAuth2 Url can't be empty.");
                }
            }

            if (fieldValue == DownloadModeConstants.Parameter && string.IsNullOrWhiteSpace(filter.GetPropertyByEnum(PropertyDefName.EsUrl).PropertyValue))
            {
                messages.AppendLine("Url can't be empty.");
            }

            return messages.ToString();
        }

        /// <summary>
        /// Turns a JSON file into XML at the same path, using targetPath as a temporary file. Only
        /// the root element's outer XML is written. A document with no root element leaves an empty
        /// file behind.
        /// </summary>
        public static void ConvertJsonToXml(string sourcePath, string targetPath)
        {
            using (StreamWriter jsonout = new System.IO.StreamWriter(targetPath))
            {

                try
                {
                    var xDoc = TextFilters.ConvertJsonFileToXmlDocument(sourcePath);

                    if (xDoc.DocumentElement != null)
                    {
                        jsonout.Write(xDoc.DocumentElement.OuterXml);
                    }
                }
                catch (Exception ex)
                {
                    // Any conversion error is wrapped in an ApplicationException. The throw
                    // happens before the delete and move below, so the JSON file at sourcePath
                    // stays where it was.
                    throw new ApplicationException("error during conversion: " + ex.Message, ex);
                }
            }

            // The StreamWriter is closed by now, so the temporary file can be moved over the
            // deleted original.
            File.Delete(sourcePath);
            File.Move(targetPath, sourcePath);
        }
    }
}
