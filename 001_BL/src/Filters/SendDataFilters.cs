/*
 * Sends data from a cached source file to a TCP endpoint or a REST API. The whole file is sent
 * when the transformation has no filters. When it has filters, each XML node selected by a
 * DataSelection step is sent. In "once" mode, node ids are kept in the executed-item store so that
 * each node is sent one time only. These ids can be pruned when a node no longer appears in the
 * source. SendData changes the shared RestApiData for each request and then restores it. Refreshed
 * OAuth2 tokens are saved with the transformation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using BL.Enums;
using DAL;
using DTO;
using DTO.Enums;
using DTO.Constants;

namespace BL.Filters
{
    public static class SendDataFilters
    {
        /// <summary>
        /// Timestamp checking is used only when the global IgnoreCheckSourceTimestamp switch is off
        /// and the transformation asks for it. When it is used, the access source is saved
        /// afterwards unless it is temporary. Returns the item's TargetPath unchanged.
        /// </summary>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, DTO.RealSource realSource, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            bool checkTimestamp = false;
            if (!Transformation.IgnoreCheckSourceTimestamp)
            {
                checkTimestamp = dtoTransformation.CheckSourceTimestamp;
            }

            // The source is fetched or reused through LocalCache, and every later step reads its
            // cached copy.
            using (LocalCache localCache = new LocalCache(realSource.SourcePath, dtoTransformation.Id, accessSource, token, checkTimestamp))
            {
                string cachedFileName = localCache.CachedFileName;

                if (dtoTransformation.Filters.Count > 0)
                {
                    // Note that only DataSelection entries are acted on in the filter steps.
                    // Other filter kinds are passed over without error.
                    ApplyFilterSteps(cachedFileName, realSource.TargetPath, dtoTransformation, token);
                }
                else
                {
                    // No filters (so we have a gui-transformation) so just send the text
                    using (StreamReader contents = Common.GetContainerStream(cachedFileName))
                    {
                        string data = contents.ReadToEnd();
                        // Without filters the whole file goes out as one message and gets the full
                        // configured timeout.
                        SendData(dtoTransformation, data, dtoTransformation.SendData.TimeoutSec, token);
                    }
                }

                if (checkTimestamp && !accessSource.IsTemporary)
                {
                    using (DbContext dbContext = DataBaseSupport.CreateDbContext())
                    {
                        // The access source is saved only when timestamps were checked and it is
                        // not temporary.
                        DAL.Source.Save(accessSource, dbContext);
                    }
                }

                return realSource.TargetPath;
            }
        }


        /// <summary>
        /// Works on the cached file at sourcePath; targetPath is not read here. The messages text
        /// is shared across all filters. The first DataSelection step that collects a send error
        /// throws, so later filters do not run.
        /// </summary>
        internal static void ApplyFilterSteps(string sourcePath, string targetPath, DTO.Transformation dtoTransformation, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            string messages = null;
            foreach (DTO.Filter filter in dtoTransformation.Filters)
            {
                token.ThrowIfCancellationRequested();
                if (filter.FilterDefNameAsEnum == FilterDefName.DataSelection)
                {
                    string xpath = filter.GetPropertyByEnum(PropertyDefName.FindString).PropertyValue;
                    string sendMode = filter.GetPropertyByEnum(PropertyDefName.ExecutionMode).PropertyValue;
                    string idXPath = filter.GetPropertyByEnum(PropertyDefName.UniqueIdentifier).PropertyValue;
                    string cleanupStrategy = filter.GetPropertyByEnum(PropertyDefName.CacheMode).PropertyValue;
                    XmlDocument xDoc = new XmlDocument();
                    try
                    {
                        xDoc.Load(sourcePath);

                        // In "once" mode, nodes are selected by the part that the data XPath and
                        // the id XPath share. The rest of each path is then applied to every node.
                        if (sendMode == "once")
                        {
                            // These are the ids already sent for this transformation, loaded once
                            // before the loop.
                            List<string> executedItems = ExecutedItem.GetByTransformationId(dtoTransformation.Id);
                            List<string> stillExistingItems = new List<string>();
                            // For example, data "/root/items/item/data" and id
                            // "/root/items/item/id" give the nodes "/root/items/item", the data
                            // path "./data" and the id path "./id".
                            SplitXPathExpressions(xpath, idXPath, out string xpathNodes, out string xpathRelativeNodesForData, out string xpathRelativeForId);
                            XmlNodeList nodes = xDoc.SelectNodes(xpathNodes);
                            if (nodes != null)
                            {
                                // The total timeout is split evenly with integer division. For
                                // example, 60 seconds over 4 nodes gives 15 each, and 10 seconds
                                // over 20 nodes gives 0.
                                int timeoutSec = nodes.Count > 0 ? dtoTransformation.SendData.TimeoutSec / nodes.Count : dtoTransformation.SendData.TimeoutSec;
                                foreach (XmlNode node in nodes)
                                {
                                    token.ThrowIfCancellationRequested();
                                    try
                                    {
                                        XmlNode nodeId = node.SelectSingleNode(xpathRelativeForId);
                                        if (nodeId != null)
                                        {
                                            // The id node's inner XML is compared with the stored
                                            // ids, so it must match them exactly.
                                            string correctNodeId = nodeId.InnerXml;
                                            if (!executedItems.Contains(correctNodeId))
                                            {
                                                // When the data path equals the id path's common
                                                // part, there is no relative data path and the node
                                                // itself is sent.
                                                XmlNode dataNode = string.IsNullOrWhiteSpace(xpathRelativeNodesForData) ? node : node.SelectSingleNode(xpathRelativeNodesForData);
                                                if (dataNode != null)
                                                {
                                                    SendData(dtoTransformation, dataNode.InnerXml, timeoutSec, token);
                                                }
                                                // Ids are stored only for a saved transformation
                                                // with a positive id. For others the same nodes are
                                                // sent again on every run.
                                                if (dtoTransformation.Id > 0)
                                                {
                                                    ExecutedItem.Insert(new DTO.ExecutedItem { TransformationId = dtoTransformation.Id, UniqueId = correctNodeId, ExecutionDateTime = DateTime.UtcNow });
                                                }
                                            }
                                            else
                                            {
                                                // Already-sent ids that still appear in this
                                                // document are kept in the store during the cleanup
                                                // below.
                                                stillExistingItems.Add(correctNodeId);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failing node is logged and its message collected, and
                                        // the loop goes on with the next node.
                                        messages = messages + ex.Message + Environment.NewLine;
                                        new LogWriter(LogMode.Database).WriteMessage(dtoTransformation.Id, ex.Message, Common.ExceptionToString(ex), SeverityFlag.Warning);
                                    }
                                }

                                // With cleanup "source", stored ids that were not seen in this
                                // document are deleted. If such a node appears again later, it
                                // will be sent again.
                                if (cleanupStrategy == "source")
                                {
                                    foreach (string loadedNode in executedItems)
                                    {
                                        if (!stillExistingItems.Contains(loadedNode))
                                        {
                                            ExecutedItem.DeleteByTransformationIdAndUniqueId(dtoTransformation.Id, loadedNode);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Send XML nodes
                            XmlNodeList nodes = xDoc.SelectNodes(xpath);
                            if (nodes != null)
                            {
                                int timeoutSec = nodes.Count > 0 ? dtoTransformation.SendData.TimeoutSec / nodes.Count : dtoTransformation.SendData.TimeoutSec;
                                foreach (XmlNode node in nodes)
                                {
                                    token.ThrowIfCancellationRequested();
                                    try
                                    {
                                        SendData(dtoTransformation, node.InnerXml, timeoutSec, token);
                                    }
                                    catch (Exception ex)
                                    {
                                        messages = messages + ex.Message + Environment.NewLine;
                                        new LogWriter(LogMode.Database).WriteMessage(dtoTransformation.Id, ex.Message, Common.ExceptionToString(ex), SeverityFlag.Warning);
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(messages))
                        {
                            // All collected node errors are thrown together after every node has
                            // been tried. This exception is not an XmlException, so it passes the
                            // catch below.
                            throw new ApplicationException(messages);
                        }
                    }
                    catch (XmlException xmlEx)
                    {
                        // Only failures while loading or querying the XML are reported as invalid
                        // XML.
                        throw new ApplicationException("Invalid xml in sourcepath (" + sourcePath + ")", xmlEx);
                    }

                }
            }
        }

        /// <summary>
        /// The timeoutSec argument only limits the REST request. On TCP, SendTimeout comes from the
        /// configured SendData.TimeoutSec, given in seconds and converted to milliseconds.
        /// </summary>
        internal static void SendData(DTO.Transformation dtoTransformation, string data, int timeoutSec, CancellationToken token)
        {
            if (dtoTransformation.SendData.ProtocolType == DTO.Enums.ProtocolType.Tcp)
            {
                // IPAddress.Parse needs a literal address; a host name throws FormatException.
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(dtoTransformation.SendData.TcpData.IpAddress), dtoTransformation.SendData.TcpData.Port);

                using (TcpClient tcpclnt = new TcpClient
                {
                    SendTimeout = dtoTransformation.SendData.TimeoutSec * 1000
                })
                {
                    tcpclnt.Connect(ep);
                    using (NetworkStream nws = tcpclnt.GetStream())
                    {
                        // The text is encoded as ASCII, so any character outside ASCII is sent as
                        // '?'.
                        byte[] dataToSend = Encoding.ASCII.GetBytes(data);
                        nws.Write(dataToSend, 0, dataToSend.Length);
                    }
                }
            }
            else
            {
                DateTime lastModified = DateTime.MinValue;
                // Url and Body belong to the shared transformation settings. They are saved here
                // and restored in the finally block, so the next call starts from the configured
                // values.
                string originalUrl = dtoTransformation.SendData.RestApiData.Url;
                string originalBody = dtoTransformation.SendData.RestApiData.Body;
                if (dtoTransformation.SendData.RestApiData.Verb == "GET")
                {
                    dtoTransformation.SendData.RestApiData.Url = originalUrl.Replace("<parameter>", data);
                }
                else
                {
                    // The body is set only when none is configured, and it is reset after the
                    // request so each POST carries its own data.
                    if (dtoTransformation.SendData.RestApiData.Body == null)
                    {
                        dtoTransformation.SendData.RestApiData.Body = data;
                    }
                }
                try
                {
                    // The request is made with the split timeout and the OAuth2 data stored on the
                    // transformation.
                    CommonIO.DoHttpWebRequestWithOAuth2(dtoTransformation.SendData.RestApiData, timeoutSec, null, null, ref lastModified, token);
                }
                finally
                {
                    dtoTransformation.SendData.RestApiData.Url = originalUrl;
                    dtoTransformation.SendData.RestApiData.Body = originalBody;
                }

                // A refreshed token is saved by saving the whole transformation. The flags are
                // then cleared so the next node does not save it again.
                if (dtoTransformation.SendData.RestApiData.Oauth2Data.AccessTokenChanged || dtoTransformation.SendData.RestApiData.Oauth2Data.RefreshTokenChanged)
                {
                    Cylerio.CommonLibrary.Logging.Logger.LogInformation("Saving transformation");
                    DAL.Transformation.Save(dtoTransformation, false);
                    dtoTransformation.SendData.RestApiData.Oauth2Data.AccessTokenChanged = false;
                    dtoTransformation.SendData.RestApiData.Oauth2Data.RefreshTokenChanged = false;
                }
            }
        }

        /// <summary>
        /// Splits two slash-separated paths at the first segment where they differ. The shared
        /// leading part, without its trailing slash, becomes commonPart. The remainder of each path
        /// becomes its own "./"-prefixed relative path. A path with nothing left gives null. For
        /// example, "/a/b/c" and "/a/b/d" give "/a/b", "./c" and "./d".
        /// </summary>
        internal static void SplitXPathExpressions(string expressionA, string expressionB, out string commonPart, out string differencePartA, out string differencePartB)
        {
            commonPart = null;
            differencePartA = null;
            differencePartB = null;
            string[] fieldsA = expressionA.Split('/');
            string[] fieldsB = expressionB.Split('/');

            int fieldindex = 0;
            // Segments are compared by position. The loop stops at the first mismatch or when
            // either path runs out of segments.
            bool morePartsFound = true;
            do
            {
                if (fieldsA[fieldindex] == fieldsB[fieldindex])
                {
                    commonPart = commonPart + fieldsA[fieldindex] + "/";
                    fieldindex++;
                }
                else
                {
                    morePartsFound = false;
                }
            } while (morePartsFound && fieldindex < fieldsA.Length && fieldindex < fieldsB.Length);

            // commonPart stays null when even the first segments differ. A path starting with "/"
            // always matches on its empty first segment, so the common part is at least "/", which
            // the trim makes empty.
            if (commonPart != null)
            {
                commonPart = commonPart.TrimEnd('/');
            }


            // The copy starts at the first segment that did not match, or after the end when one
            // path contains the other.
            for (int i = fieldindex; i < fieldsA.Length ; i++) 
            {
                differencePartA = differencePartA + fieldsA[i] + "/";
            }
            if (differencePartA != null)
            {
                differencePartA = differencePartA.TrimEnd('/');
                differencePartA = "./" + differencePartA;
            }

            for (int i = fieldindex; i < fieldsB.Length; i++)
            {
                differencePartB = differencePartB + fieldsB[i] + "/";
            }
            if (differencePartB != null)
            {
                differencePartB = differencePartB.TrimEnd('/');
                differencePartB = "./" + differencePartB;
            }
        }
    }
}
