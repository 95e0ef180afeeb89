/*
 * Turns fetched sources into output files. TextFilters.ApplyFilters picks a target name and hands
 * the file to ApplyFilterSteps. That method feeds a locally cached copy through each configured
 * filter in order, each filter writing a new intermediate file that becomes the next one's input.
 * The result is then handed to the destination. DatabaseFilters writes a query result as XML, and
 * WebpageFilters and ExcelFilters render a picture before running the media filters. The compiled
 * XSLT cache is a static dictionary shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using BL;
using DTO;
using DTO.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalteDor;
using Cylerio.CommonLibrary.Extensions;

namespace BL.Filters
{
    public static class TextFilters
    {
        /// <summary>
        /// Compiled stylesheets keyed by filter id. An entry is reused on every later XSLT run of
        /// that filter until RemoveXslCompiledTransform drops it, so a changed stylesheet keeps its
        /// old compiled form until then.
        /// </summary>
        private static readonly Dictionary<int, XslCompiledTransform> FilterIdXslCompiledTransform = new Dictionary<int, XslCompiledTransform>();
        /// <summary>
        /// When false, ApplyFilterXslt compiles the stylesheet on every call and stores nothing.
        /// Entries cached earlier are still read.
        /// </summary>
        public static bool CacheXslCompiledTransform = true;

        /// <summary>
        /// Drops one filter's compiled stylesheet so that the next XSLT run reloads it from the
        /// filter's property. Removing an id that is not cached does nothing.
        /// </summary>
        public static void RemoveXslCompiledTransform(int filterId)
        {
            try
            {
                Trace.WriteLine("Remove XslCompiledTransform " + filterId + " from cache");
                FilterIdXslCompiledTransform.Remove(filterId);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Applies the filters to a realsource and stores the result in the realsource.targetpath.
        /// </summary>
        /// <param name="dtoTransformation"> </param>
        /// <param name="dtoSource">Source to be transformed.</param>
        /// <param name="realSource"></param>
        /// <param name="token">Cancellation token for cancalling the (very) long running task.</param>
        /// <returns>targetpath</returns>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source dtoSource, RealSource realSource, CancellationToken token)
        {
            // Cancellation is checked before any naming or file work, so a cancelled run leaves no
            // target file behind.
            token.ThrowIfCancellationRequested();

            // The concatenation is blank only when both the directory and the file name are blank.
            // In that case, and for the GalleryPicasa type, the filters run for their side effects
            // with a null target path, and a marker string is returned in place of a path.
            if (string.IsNullOrWhiteSpace(dtoTransformation.DestinationDirectory + dtoTransformation.FileName) || dtoTransformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.GalleryPicasa)
            {
                ApplyFilterSteps(realSource.SourcePath, null, dtoTransformation, dtoSource, token);

                // Do not use empty: https://docs.microsoft.com/en-us/bingmaps/iot/rest-apis/create-a-data-source-management-task#response-body
                return "$empty$";
            }
            // A destination the process can write to directly is used as is. Otherwise the file is
            // built in the configured cache directory and moved by MoveToDestinationFolder
            // afterwards.
            var targetDirectory = Transformation.IsDestinationFolderDirectAccessible(dtoTransformation) ?
                                     dtoTransformation.DestinationDirectory :
                                     MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value;

            string realTargetFileName;
            // Esi sources are named from the RealSource. All other sources apply the
            // transformation's file name pattern together with the source number.
            if (dtoSource.Esi == false)
            {
                realTargetFileName = Common.ApplyWildcardNaming(realSource.SourcePath, dtoTransformation.FileName, realSource.SourceNumber);
            }
            else
            {
                realTargetFileName = Common.ApplyEsiNaming(realSource.SourcePath, realSource);
            }

            // The source extension is added only when the chosen name has none. For example, name
            // "report" with source "data.xml" becomes "report.xml", while "report.txt" is kept as
            // it is.
            if (!Path.HasExtension(realTargetFileName) && Path.HasExtension(realSource.SourcePath))
            {
                realTargetFileName += Path.GetExtension(realSource.SourcePath);
            }

            realSource.TargetPath = Path.Combine(targetDirectory, realTargetFileName);
            // The filters must run before the move, because MoveToDestinationFolder takes the file
            // that ApplyFilterSteps produced at TargetPath. TargetPath is then replaced by the
            // path the move returns.
            ApplyFilterSteps(realSource.SourcePath, realSource.TargetPath, dtoTransformation, dtoSource, token);
            realSource.TargetPath = Transformation.MoveToDestinationFolder(dtoTransformation, realSource.TargetPath, realTargetFileName);
            return realSource.TargetPath;
        }

        /// <summary>
        /// Runs the transformation's filters in list order on a chain of temporary files. A
        /// JsonToXml transformation first converts the cached copy to XML, so every filter sees
        /// XML. The last file in the chain goes to CommonIO.CopyFile with targetPath. targetPath is
        /// null when ApplyFilters took its no-target branch.
        /// </summary>
        private static void ApplyFilterSteps(string sourcePath, string targetPath, DTO.Transformation dtoTransformation, DTO.Source dtoSource, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var accessSourceTemp = dtoSource;
            var saveAccessSource = false;
            // The timestamp check can be turned off globally. In that case the source is never
            // saved back, whatever the transformation asks for.
            if (!Transformation.IgnoreCheckSourceTimestamp)
            {
                saveAccessSource = dtoTransformation.CheckSourceTimestamp;
            }

            // LocalCache supplies CachedFileName, a local file to start the chain from. Everything
            // up to the save of the source runs inside its using block, so the cached file is only
            // used while the cache is alive.
            using (var localCache = new LocalCache(sourcePath, dtoTransformation.Id, accessSourceTemp, token, saveAccessSource))
            {
                var tempFile = localCache.CachedFileName;
                string newTempFile;

                // The converted file replaces the cached one as the input of the first filter. The
                // cached file itself is not deleted here.
                if (dtoTransformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.JsonToXml)
                {
                    newTempFile = ApplyJsonToXmlConversion(dtoTransformation, tempFile, token);
                    tempFile = newTempFile;
                }

                foreach (var dtoFilter in dtoTransformation.Filters)
                {
                    token.ThrowIfCancellationRequested();

                    // Every filter kind must appear here: an unknown kind throws and aborts the
                    // whole transformation. A case that leaves the file unchanged sets newTempFile
                    // to tempFile, and the cleanup below keeps that file.
                    switch (dtoFilter.FilterDefNameAsEnum)
                    {
                        case FilterDefName.Xslt:
                            newTempFile = ApplyFilterXslt(tempFile, dtoFilter, token);
                            break;
                        case FilterDefName.ChannelTemplate:
                            newTempFile = ApplyFilterChanneltemplate(tempFile, targetPath, dtoFilter, token);
                            break;
                        // These filter types leave the file unchanged at this stage.
                        // SurroundWith (prepend and append) is used inside ApplyJsonToXmlConversion.
                        case FilterDefName.SurroundWith:
                        // The API parameters were used when the source was fetched.
                        case FilterDefName.ApiParameters:
                            newTempFile = tempFile;
                            break;
                        case FilterDefName.XmlProcts:
                            newTempFile = tempFile;
                            break;
                        // Runs only for its database side effect and passes the same file on to
                        // the next step. ExecuteXdFilters reads the table and query filters
                        // itself, so those pass the file on unchanged.
                        case FilterDefName.DbConnection:
                            newTempFile = tempFile;
                            Transformations.Xml2Database.ExecuteXdFilters(dtoTransformation, tempFile);
                            break;
                        case FilterDefName.DbTable:
                        case FilterDefName.DbInsertQuery:
                        case FilterDefName.DbUpdateQuery:
                            newTempFile = tempFile;
                            break;

                        // media filters
                        case FilterDefName.MediaCropRotate:
                            newTempFile = tempFile;
                            break;
                        case FilterDefName.MediaResize:
                            newTempFile = tempFile;
                            break;
                        case FilterDefName.MediaToGif:
                            newTempFile = tempFile;
                            break;

                        // Encryption and find-and-replace write new files into the cache
                        // directory. Those replace tempFile, and the previous intermediate file is
                        // deleted below.
                        case FilterDefName.Encryption:
                            newTempFile = ApplyFilterEncryption(tempFile, dtoFilter, token);
                            break;
                        // The embedded-source filter works through its own side effects. The file
                        // passed on is unchanged.
                        case FilterDefName.EmbeddedSource:
                            EmbeddedSourceFilter.ApplyFilter(dtoTransformation, dtoFilter, dtoSource, tempFile, token);
                            newTempFile = tempFile;
                            break;
                        case FilterDefName.FindAndReplace:
                            newTempFile = ApplyFilterFindAndReplace(tempFile, dtoFilter, token);
                            break;

                        default:
                            throw new ApplicationException("unsupported Filter: [" + dtoFilter.FilterDef.FilterDefName + "]");
                    }

                    // Deletes the previous intermediate file once a filter wrote a new one. The
                    // original source path and a file that the filter passed through unchanged are
                    // never deleted. Example: cached copy → XSLT result A → find-and-replace
                    // result B deletes A, and B goes on.
                    if (!tempFile.IsNullOrBlanc() && tempFile != sourcePath && tempFile != newTempFile)
                    {
                        File.Delete(tempFile);
                    }

                    tempFile = newTempFile;
                }

                // This is the last cancellation point before output is written. Once the copy
                // starts, the run goes on to finish the sibling copies and the save.
                token.ThrowIfCancellationRequested();
                CommonIO.CopyFile(targetPath, tempFile);

                // For ChnToChannel from a local path, the sibling files in the source folder (for
                // example referenced media) go with the output. The source file itself is skipped
                // because its transformed copy was just written. The comparison ignores case.
                if (dtoTransformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.ChnToChannel && new Uri(sourcePath).Scheme == Uri.UriSchemeFile)
                {
                    var sourceDir = Path.GetDirectoryName(sourcePath);
                    var destinationDir = dtoTransformation.DestinationDirectory;
                    var isFolderDirectAccessible = Transformation.IsDestinationFolderDirectAccessible(dtoTransformation);

                    var dtoDirInfo = new DirectoryInfo(sourceDir);
                    var allFileInfoInFolder = dtoDirInfo.GetFiles();
                    foreach (var fileInfoInFolder in allFileInfoInFolder)
                    {
                        // Every other file in the source folder is copied over a same-named file
                        // at the destination, or moved when the destination is not directly
                        // accessible. Subfolders are not included, because GetFiles lists only the
                        // top level.
                        if (!fileInfoInFolder.Name.ToLower().Equals(Path.GetFileName(sourcePath).ToLower()))
                        {
                            if (isFolderDirectAccessible)
                            {
                                File.Copy(fileInfoInFolder.FullName, Path.Combine(destinationDir, fileInfoInFolder.Name), true);
                            }
                            else
                            {
                                Transformation.MoveToDestinationFolder(dtoTransformation, fileInfoInFolder.FullName, fileInfoInFolder.Name);
                            }
                        }
                    }
                }

                // Saves the source DTO that LocalCache was given, and only when the timestamp
                // check is on. Temporary sources are never written to the database.
                if (saveAccessSource && !accessSourceTemp.IsTemporary)
                {
                    using (var dbContext = DAL.DataBaseSupport.CreateDbContext())
                    {
                        DAL.Source.Save(accessSourceTemp, dbContext);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the filter's XSLT property to an XML file and returns a new file in the cache
        /// directory. The name is "np$" plus the transformation id in hex, a dash, a new GUID and
        /// the source extension. For example, id 255 and "a.xml" give "np$FF-&lt;guid&gt;.xml".
        /// </summary>
        private static string ApplyFilterXslt(string sourcePath, DTO.Filter filter, CancellationToken token)
        {
            var resultPath = Path.Combine(MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, "np$" + filter.TransformationId.ToString("X") + "-" + Guid.NewGuid() + Path.GetExtension(sourcePath));
            token.ThrowIfCancellationRequested();

            XPathDocument myXPathDoc;
            try
            {
                // The whole input is loaded into an XPathDocument. A malformed input is rethrown
                // as ApplicationException together with the path.
                myXPathDoc = new XPathDocument(sourcePath);
            }
            catch (XmlException xmlException)
            {
                throw new ApplicationException("Invalid xml in sourcepath (" + sourcePath + ")", xmlException);
            }

            // Enables the document() function and embedded script blocks. The XmlUrlResolver
            // passed to Load lets the stylesheet resolve imports and includes.
            var settings = new XsltSettings(true, true);
            var argumentList = new XsltArgumentList();
            // Stylesheets call the XsltExtensions methods through the "urn:NPXsltExtensions"
            // namespace. A new instance is made for each run, while the compiled stylesheet may be
            // shared.
            argumentList.AddExtensionObject("urn:NPXsltExtensions", new XsltExtensions());

            token.ThrowIfCancellationRequested();

            // Is it already in the cache?
            FilterIdXslCompiledTransform.TryGetValue(filter.Id, out XslCompiledTransform xslCompiledTransform);

            if (xslCompiledTransform == null)
            {
                xslCompiledTransform = new XslCompiledTransform();
                try
                {
                    var xslContent = filter.GetPropertyByEnum(PropertyDefName.Xslt).PropertyValue;
                    
                    // The stylesheet is compiled from the property text. A compile error becomes
                    // an ApplicationException, and in that case nothing is cached.
                    xslCompiledTransform.Load(new XmlTextReader(new StringReader(xslContent)), settings, new XmlUrlResolver());
                    if (CacheXslCompiledTransform)
                    {
                        Trace.WriteLine("Cache XslCompiledTransform " + filter.Id);
                        FilterIdXslCompiledTransform[filter.Id] = xslCompiledTransform;
                    }
                }
                catch (XsltException xsltException)
                {
                    throw new ApplicationException("error in xsl-filter: " + xsltException.Message, xsltException);
                }
            }

            token.ThrowIfCancellationRequested();

            var xmlWriterSettings = new XmlWriterSettings();
            // The writer takes its encoding from the stylesheet's xsl:output. Default UTF-8 is
            // swapped for a UTF8Encoding without a preamble, so the file starts with no byte-order
            // mark.
            xmlWriterSettings.Encoding = xslCompiledTransform.OutputSettings.Encoding;
            // With the constructor you can't set the encoding
            // https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwritersettings.encoding?redirectedfrom=MSDN&view=netframework-4.8#Encoding
            if (xmlWriterSettings.Encoding == Encoding.UTF8)
            {
                xmlWriterSettings.Encoding = new UTF8Encoding(false);
            }
            xmlWriterSettings.Indent = true;
            // Auto conformance accepts output that is not a single-rooted document, such as plain
            // text or a fragment.
            xmlWriterSettings.ConformanceLevel = ConformanceLevel.Auto;

            using (var outputWriter = XmlWriter.Create(resultPath, xmlWriterSettings))
            {
                try
                {
                    // Errors from the transform and ApplicationExceptions raised during it, such
                    // as from extension code, are rethrown with the same prefix. The inner message
                    // is added on a new line, so it shows up in the top-level message.
                    xslCompiledTransform.Transform(myXPathDoc, argumentList, outputWriter);
                }
                catch (XsltException xsltException)
                {
                    var changeNoteException = xsltException.Message;
                    if (xsltException.InnerException != null)
                    {
                        changeNoteException += Environment.NewLine + "Inner exception: " + xsltException.InnerException.Message;
                    }

                    throw new ApplicationException("error during xsl-transform: " + changeNoteException, xsltException);
                }
                catch (ApplicationException appException)
                {
                    var changeNoteException = appException.Message;
                    if (appException.InnerException != null)
                    {
                        changeNoteException += Environment.NewLine + "Inner exception: " + appException.InnerException.Message;
                    }
                    throw new ApplicationException("error during xsl-transform: " + changeNoteException, appException);
                }
            }

            return resultPath;
        }

        /// <summary>
        /// Builds a channel file from the template folder named by the filter's Directory property.
        /// It loads "channeltemplate.chn" there and writes its header. Then, for each child of the
        /// XML root whose element name has a slide in the template, it writes the slide with its
        /// tags filled in. The result goes to a system temp file, not the cache directory.
        /// </summary>
        private static string ApplyFilterChanneltemplate(string xmlSourceFile, string targetPath, DTO.Filter filter, CancellationToken token)
        {
            var xSource = new XmlDocument();
            XmlNodeList nodeList;
            try
            {
                // Load failures and a document without a root element are both reported as "Unable
                // to load xml-source".
                xSource.Load(xmlSourceFile);
                if (xSource.DocumentElement == null)
                {
                    throw new ApplicationException("No document-element found in xml-source");
                }
                nodeList = xSource.DocumentElement.ChildNodes;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Unable to load xml-source: " + e.Message, e);
            }

            token.ThrowIfCancellationRequested();

            var channelTemplate = new ChannelTemplate();
            var pathToChannelTemplates = filter.GetPropertyByEnum(PropertyDefName.Directory).PropertyValue;
            var pathToMainTemplate = Path.Combine(pathToChannelTemplates, "channeltemplate.chn");
            channelTemplate.Load(pathToMainTemplate);

            var resultPath = Path.GetTempFileName();

            using (TextWriter textWriter = new StreamWriter(resultPath))
            {
                textWriter.WriteLine(channelTemplate.Header);

                foreach (XmlNode node in nodeList)
                {
                    var xmlElement = node.Name;
                    var slide = channelTemplate.GetOriginalSlide(xmlElement);
                    // Children whose names have no slide in the template are skipped silently.
                    if (slide != null)
                    {
                        // The tag names are copied into a list first, because changing a
                        // dictionary value while enumerating its Keys collection throws. Each tag
                        // is filled from the text of the child element with the same name.
                        foreach (var nm in new List<string>(slide.Tags.Keys))
                        {
                            string value = node.SelectSingleNode(nm).FirstChild.Value;
                            slide.Tags[nm] = value;
                        }
                        textWriter.WriteLine(slide.SubstitutedContent);
                    }
                }
            }

            // Every file in the template folder except the main template is copied, overwriting,
            // into the folder of targetPath. The name comparison ignores case.
            var targetDir = Path.GetDirectoryName(targetPath);
            var allFileInfoInFolder = new DirectoryInfo(pathToChannelTemplates);
            foreach (var fileInfoInFolder in allFileInfoInFolder.GetFiles())
            {
                if (!fileInfoInFolder.Name.ToLower().Equals(Path.GetFileName(pathToMainTemplate).ToLower()))
                {
                    File.Copy(fileInfoInFolder.FullName, Path.Combine(targetDir, fileInfoInFolder.Name), true);
                }
            }

            return resultPath;
        }

        /// <summary>
        /// Encrypts or decrypts a file by streaming it through an ICryptoTransform into a new cache
        /// file named like the XSLT result. Base64 and AES256 are the algorithms that set a
        /// transform here. The EncAction value "decrypt" (exact match) selects decryption. Any
        /// other value encrypts.
        /// </summary>
        private static string ApplyFilterEncryption(string sourcePath, DTO.Filter filter, CancellationToken token)
        {
            var resultPath = Path.Combine(MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, "np$" + filter.TransformationId.ToString("X") + "-" + Guid.NewGuid() + Path.GetExtension(sourcePath));
            token.ThrowIfCancellationRequested();

            try
            {
                bool isEncryption = true;

                if (filter.GetPropertyByEnum(PropertyDefName.EncAction).PropertyValue == "decrypt")
                {
                    isEncryption = false;
                }
                var algorithm = EncryptionAlgorithmConvertor.ToEnum(filter.GetPropertyByEnum(PropertyDefName.EncAlgorithm).PropertyValue);
                ICryptoTransform encryptor = null;

                if (algorithm == EncryptionAlgorithm.Base64)
                {
                    if (isEncryption)
                    {
                        encryptor = new ToBase64Transform();
                    }
                    else
                    {
                        encryptor = new FromBase64Transform();
                    }
                }

                if (algorithm == EncryptionAlgorithm.AES256)
                {
                    var csp = new AesCryptoServiceProvider();

                    string key = filter.GetPropertyByEnum(PropertyDefName.EncKey).PropertyValue;
                    // A shorter key is padded with '0' characters to 32, so 32 ASCII bytes give a
                    // 256-bit key. For example, "secret" becomes "secret" followed by 26 zeros. A
                    // key longer than 32 characters is not cut.
                    if (key.Length < 32)
                    {
                        key = key.PadRight(32, '0');
                    }
                    // The IV is padded the same way to 16 characters, that is one 128-bit AES
                    // block. For example, "abc" gets 13 zeros.
                    string iv = filter.GetPropertyByEnum(PropertyDefName.EncInitializationVector).PropertyValue;
                    if (iv.Length < 16)
                    {
                        iv = iv.PadRight(16, '0');
                    }

                    csp.Key = Encoding.ASCII.GetBytes(key);
                    csp.IV = Encoding.ASCII.GetBytes(iv);

                    var mode = filter.GetPropertyByEnum(PropertyDefName.EncCipherMode).PropertyValue;
                    // Mode and padding are parsed by exact, case-sensitive enum name, such as
                    // "CBC" or "PKCS7". A name that does not match throws ArgumentException.
                    csp.Mode = (CipherMode)Enum.Parse(typeof(CipherMode), mode);

                    var padding = filter.GetPropertyByEnum(PropertyDefName.EncPaddingMode).PropertyValue;
                    csp.Padding = (PaddingMode)Enum.Parse(typeof(PaddingMode), padding);

                    if (isEncryption)
                    {
                        encryptor = csp.CreateEncryptor();
                    }
                    else
                    {
                        encryptor = csp.CreateDecryptor();
                    }
                }

                // The streams are disposed innermost first, so the CryptoStream writes its final
                // block and closes fsOut. Only then is the result complete. The input is copied in
                // chunks of 1024 bytes.
                using (FileStream fsIn = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
                using (FileStream fsOut = new FileStream(resultPath, FileMode.Create, FileAccess.Write))
                using (CryptoStream encryptStream = new CryptoStream(fsOut, encryptor, CryptoStreamMode.Write))
                {
                    byte[] buffer = new byte[1024];
                    int bytesread = fsIn.Read(buffer, 0, buffer.Length);
                    while (bytesread > 0)
                    {
                        encryptStream.Write(buffer, 0, bytesread);
                        bytesread = fsIn.Read(buffer, 0, buffer.Length);
                    }
                }
            }
            catch (XsltException xsltException)
            {
                throw new ApplicationException("error in encryption-filter: " + xsltException.Message, xsltException);
            }

            token.ThrowIfCancellationRequested();

            return resultPath;
        }

        /// <summary>
        /// Runs one regex replace over the whole file text and writes a new cache file. The find
        /// string is always used as a regex pattern. In "normal" and "extended" mode, WordOnly
        /// wraps it in \b, so "cat" becomes "\bcat\b" and no longer matches inside "concat". In the
        /// remaining mode, WordOnly is ignored.
        /// </summary>
        private static string ApplyFilterFindAndReplace(string sourcePath, DTO.Filter filter, CancellationToken token)
        {
            var resultPath = Path.Combine(MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, "np$" + filter.TransformationId.ToString("X") + "-" + Guid.NewGuid() + Path.GetExtension(sourcePath));

            var patternToFind = filter.GetPropertyByEnum(PropertyDefName.FindString).PropertyValue;
            var replacement = filter.GetPropertyByEnum(PropertyDefName.ReplaceString).PropertyValue;

            // Both flags must be the text "True" or "False" in any letter case. Anything else
            // makes bool.Parse throw.
            bool useCaseSensitive = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.CaseSensitive).PropertyValue);
            bool wholeWordsOnly = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.WordOnly).PropertyValue);
            string searchMode = filter.GetPropertyByEnum(PropertyDefName.SearchMode).PropertyValue;

            token.ThrowIfCancellationRequested();

            using (StreamReader reader = new StreamReader(sourcePath))
            {
                // The whole file is read into memory. The encoding is detected from a byte-order
                // mark, and UTF-8 is assumed without one.
                var content = reader.ReadToEnd();

                Regex reg;
                //looking at https://www.ultraedit.com/support/tutorials-power-tips/ultraedit-studio/regular-expressions-examples/character-classes-examples.html
                if (searchMode == "normal")
                {
                    if (wholeWordsOnly)
                    {
                        patternToFind = "\\b" + patternToFind + "\\b";
                    }

                    if (useCaseSensitive)
                    {
                        reg = new Regex(patternToFind);
                    }
                    else
                    {
                        reg = new Regex(patternToFind, RegexOptions.IgnoreCase);
                    }
                }
                else if (searchMode == "extended")
                {
                    if (wholeWordsOnly)
                    {
                        patternToFind = "\\b" + patternToFind + "\\b";
                    }

                    if (useCaseSensitive)
                    {
                        reg = new Regex(patternToFind);
                    }
                    else
                    {
                        reg = new Regex(patternToFind, RegexOptions.IgnoreCase);
                    }

                    // In this mode escapes in the replacement are decoded, so a typed "\n" inserts
                    // a newline. Regex substitutions such as "$1" work in every mode.
                    replacement = Regex.Unescape(replacement);
                }
                else //none
                {
                    if (useCaseSensitive)
                    {
                        reg = new Regex(patternToFind);
                    }
                    else
                    {
                        reg = new Regex(patternToFind, RegexOptions.IgnoreCase);
                    }

                    replacement = Regex.Unescape(replacement);
                }

                // Every match is replaced. File.CreateText writes the result as UTF-8 without a
                // byte-order mark.
                content = reg.Replace(content, replacement);

                using (StreamWriter streamWriter = File.CreateText(resultPath))
                {
                    streamWriter.Write(content);
                }
            }

            return resultPath;
        }

        /// <summary>
        /// Converts a JSON file to XML in a new cache file. A SurroundWith filter with exactly two
        /// properties puts its Header before the converted content and its Footer after it. In that
        /// case only the inner XML is written, so the header and footer stand in for the generated
        /// "Xml" root. Example: header "&lt;rss&gt;", footer "&lt;/rss&gt;" and JSON {"a":1} give
        /// "&lt;rss&gt;" + newline + "&lt;a&gt;1&lt;/a&gt;&lt;/rss&gt;".
        /// </summary>
        internal static string ApplyJsonToXmlConversion(DTO.Transformation dtoTransformation, string sourcePath, CancellationToken token)
        {
            // step 1 create the xml-document
            token.ThrowIfCancellationRequested();
            var resultPath = Path.Combine(MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, "np$" + dtoTransformation.Id.ToString("X") + "-" + Guid.NewGuid() + Path.GetExtension(sourcePath));
            using (var writer = new StreamWriter(resultPath))
            {
                try
                {
                    var xmlDocument = ConvertJsonFileToXmlDocument(sourcePath);
                    
                    //step 2 : check for prepend and append filter
                    bool hasPrependAppend = false;
                    // Only the first SurroundWith filter counts. With any other number of
                    // properties the full document, including its root, is written unchanged.
                    var filter = dtoTransformation.Filters.Find(f => f.FilterDef.FilterDefNameAsEnum == FilterDefName.SurroundWith);
                    if (filter != null && filter.Properties.Count == 2)
                    {
                        hasPrependAppend = true;
                        writer.Write(filter.GetPropertyByEnum(PropertyDefName.Header).PropertyValue);
                        writer.WriteLine();
                    }

                    // step 3: write the xml
                    var docElement = xmlDocument.DocumentElement;
 
                    if (docElement != null)
                    {
                        if (hasPrependAppend)
                        {
                            writer.Write(docElement.InnerXml);
                        }
                        else
                        {
                            writer.Write(docElement.OuterXml);
                        }
                    }

                    //step 4: finish it
                    if (filter != null && filter.Properties.Count == 2)
                    {
                        writer.Write(filter.GetPropertyByEnum(PropertyDefName.Footer).PropertyValue);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, from parsing to writing, is rethrown with a conversion prefix.
                    // The partly written result file stays in the cache directory.
                    throw new ApplicationException("error during conversion: " + e.Message, e);
                }
            }

            return resultPath;
        }

        /// <summary>
        /// Walks a JSON tree and renames every property with an empty name to replaceWithName. The
        /// new property is placed right after the old one, so member order stays the same. XML
        /// cannot have an element with an empty name.
        /// </summary>
        internal static void ReplaceEmptyPropertyNames(JToken token, string replaceWithName)
        {
            if (token.Type == JTokenType.Object)
            {
                // you can't change the keys of a loop, so add to a copy (ToList)
                foreach (var child in token.Children<JProperty>().ToList())
                {
                    if (child.Name == string.Empty)
                    {
                        child.AddAfterSelf(new JProperty(replaceWithName, child.Value));
                        child.Remove();
                    }
                    ReplaceEmptyPropertyNames(child.Value, replaceWithName);
                }
            }
            else if (token.Type == JTokenType.Array)
            {
                // Array items are visited only to reach objects nested inside them. Array tokens
                // themselves have no names.
                foreach (var child in token.Children())
                    ReplaceEmptyPropertyNames(child, replaceWithName);
            }
        }
        /// <summary>
        /// Reads a JSON file into an XmlDocument under a root element named "Xml". An array at the
        /// top is first wrapped as the "noname" property of a new object, because the converter
        /// needs an object root. For example, [1,2] becomes {"noname":[1,2]}, which converts to
        /// &lt;Xml&gt;&lt;noname&gt;1&lt;/noname&gt;&lt;noname&gt;2&lt;/noname&gt;&lt;/Xml&gt;.
        /// </summary>
        internal static XmlDocument ConvertJsonFileToXmlDocument(string fileName)
        {
            using (StreamReader stream = Common.GetContainerStream(fileName))
            {
                JToken token = JToken.Parse(stream.ReadToEnd());
                if (token.Type == JTokenType.Array)
                {
                    var newParent = new JObject();
                    newParent.Add("noname", token);
                    token = newParent;
                }
                ReplaceEmptyPropertyNames(token, "noname");
                return JsonConvert.DeserializeXmlNode(token.ToString(), "Xml");
            }
        }
    }

    public static class DatabaseFilters
    {
        /// <summary>
        /// Writes the result of the first filter's query as an XML file named by the
        /// transformation's FileName, then moves it to the destination. Only Filters[0] is read, so
        /// the list needs at least one entry.
        /// </summary>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var filter = dtoTransformation.Filters[0];
            var targetPath = Path.Combine(Transformation.IsDestinationFolderDirectAccessible(dtoTransformation) ?
                                     dtoTransformation.DestinationDirectory :
                                     MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, dtoTransformation.FileName);

            ApplyFilterReadDatabase(accessSource, filter, targetPath, token);
            targetPath = Transformation.MoveToDestinationFolder(dtoTransformation, targetPath, dtoTransformation.FileName);
            return targetPath;
        }

        private static void ApplyFilterReadDatabase(DTO.Source source, DTO.Filter filter, string targetPath, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var sqlProperty = filter.GetPropertyByEnum(PropertyDefName.DbSqlSelect);
            var tableNameProperty = filter.GetPropertyByEnum(PropertyDefName.DbTableTag);

            // A missing DbSqlSelect produces "SELECT * FROM (  ) as alias_npms", which the database
            // rejects.
            string sql = sqlProperty == null ? "" : sqlProperty.PropertyValue;
            string tableName = tableNameProperty == null ? "" : tableNameProperty.PropertyValue;

            // The query is wrapped as a derived table, and trailing semicolons are trimmed first
            // so the wrapper stays valid. For example, "SELECT a FROM t;" becomes "SELECT * FROM (
            // SELECT a FROM t ) as alias_npms".
            sql = "SELECT * FROM ( " + sql.TrimEnd(';') + " ) as alias_npms";

            // A missing server port is passed as 0. The source's own timeout applies to the query.
            var dataTable = DAL.DataBaseSupport.GetDataTable(source.DatabaseTypeAsEnum, source.Server, source.ServerPort ?? 0, source.Database, source.DatabasePassword, source.Workgroupfile, source.UserId, source.PassWord, sql, source.TimeoutSec);
            // The DbTableTag value becomes the element name that WriteXml uses for each row.
            dataTable.TableName = tableName;
            dataTable.WriteXml(targetPath);
        }
    }

    public static class WebpageFilters
    {
        /// <summary>
        /// Renders a source into a picture, runs the media filters on it and moves the result to
        /// the destination. takePicture, when given, replaces the built-in rendering. ExcelFilters
        /// uses it to capture a sheet. A transformation with no sources throws before anything is
        /// written.
        /// </summary>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, RealSource realSource, CancellationToken token, Action<string> takePicture = null)
        {
            token.ThrowIfCancellationRequested();

            if (dtoTransformation.Sources.Count == 0)
            {
                throw new ApplicationException("No source");
            }

            var targetDirectory = Transformation.IsDestinationFolderDirectAccessible(dtoTransformation) ?
                                  dtoTransformation.DestinationDirectory :
                                  MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value;

            // The cleaned name, with invalid file name characters replaced by '_', is used only
            // for Esi naming. Wildcard naming gets the raw source path.
            var sourcePath = Common.CreateValidFilename(realSource.SourcePath, '_');
            string realTargetFileName;
            if (accessSource.Esi == false)
            {
                realTargetFileName = Common.ApplyWildcardNaming(realSource.SourcePath, dtoTransformation.FileName, realSource.SourceNumber);
            }
            else
            {
                realTargetFileName = Common.ApplyEsiNaming(sourcePath, realSource);
            }

            // The test is a substring search in the joined list of extensions, and it is
            // case-sensitive. ".png" passes, while ".pdf" or ".PNG" get ".jpg" added, so
            // "page.pdf" becomes "page.pdf.jpg".
            if (!Path.HasExtension(realTargetFileName) || !(".jpg.jpeg.png.bmp.gif.raw.tiff".Contains(Path.GetExtension(realTargetFileName))))
            {
                realTargetFileName += ".jpg";
            }

            realSource.TargetPath = Path.Combine(targetDirectory, realTargetFileName);
            // A name that exists only once a picture was written there.
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                // The configured browser location decides which renderer is used when no
                // takePicture is given.
                var htmlToImageConV8 = MainConfiguration.GetByKeyAsEnum(MainConfigKey.ChromiumLocation);

                // Unless the caller takes the picture: when no Chromium path is configured, the
                // built-in renderer is used, and any message it returns is treated as an error. A
                // configured path that does not exist fails the run instead of falling back to the
                // built-in renderer.
                if (takePicture != null)
                {
                    takePicture(fileName);
                }
                else if (htmlToImageConV8.Value.IsNullOrBlanc())
                {
                    var message = new Transformations.Do_Html2Picture(dtoTransformation, token).Start(realSource.SourcePath, fileName, accessSource);
                    if (!message.IsNullOrBlanc())
                        throw new ApplicationException(message);
                }
                else if (File.Exists(htmlToImageConV8.Value))
                {
                    new Transformations.Do_Html2Picture_Chromium(dtoTransformation, token).Start(realSource.SourcePath, fileName, accessSource);
                }
                else
                {
                    throw new ApplicationException("Google Chrome not found.");
                }

                // filters
                MediaFilters.ApplyFilterSteps(fileName, realSource.TargetPath, dtoTransformation, token);

                // The media filters write to TargetPath, and the move then sets TargetPath to the
                // final location.
                realSource.TargetPath = Transformation.MoveToDestinationFolder(dtoTransformation, realSource.TargetPath, realTargetFileName);
            }
            finally
            {
                // The temporary picture is removed whether rendering and filtering worked or
                // failed. If nothing was written there, the delete does nothing.
                File.Delete(fileName);
            }

            return realSource.TargetPath;
        }
    }

    public static class ExcelFilters
    {
        /// <summary>
        /// Takes a picture of the workbook's sheet (ExcelView filter) through Excel; naming, picture
        /// filters and the move are WebpageFilters'.
        /// </summary>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, RealSource realSource, CancellationToken token)
        {
            // The lambda serves as takePicture, so the Do_Xls2Picture capture writes the picture
            // to WebpageFilters' temporary file and both renderer branches are skipped.
            return WebpageFilters.ApplyFilters(dtoTransformation, accessSource, realSource, token,
                fileName => new Transformations.Do_Xls2Picture(dtoTransformation, token).Start(accessSource, dtoTransformation.Id, realSource.SourcePath, fileName));
        }
    }
}
