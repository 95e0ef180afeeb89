using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Extensions;

namespace BL
{
    /// <summary>
    /// Import and export of the whole configuration (the tables that DAL.Common.DeleteTablesByKind
    /// clears, one kind per check box of FormImportExport), and the import of jobs from the old
    /// Newsfeed Server 2.0 job files.
    /// </summary>
    public static class ImportExport
    {
        private const string ConfigurationElement = "MediaServerConfiguration";
        private const string TableElement = "Table";

        /// <summary>
        /// The tables of each kind, in an order in which their rows can be inserted (the reverse of
        /// the order DeleteTablesByKind clears them in).
        /// </summary>
        private static List<string> TablesByKind(bool includeMainConfiguration, bool includeJobs, bool includeLogfiles, bool includeDefaults)
        {
            var tables = new List<string>();
            if (includeMainConfiguration)
                tables.Add("MainConfiguration");
            if (includeJobs)
                tables.AddRange(new[] { "Job", "Transformation", "Filter", "Property", "TwitterAccount", "Source" });
            if (includeLogfiles)
                tables.AddRange(new[] { "ResultLog", "EventLog" });
            if (includeDefaults)
                tables.Add("PropertyDefault");
            return tables;
        }

        /// <summary>
        /// Writes the chosen tables with their schema to one xml file, marked with the database
        /// version they come from.
        /// </summary>
        public static void ExportConfiguration(string fileName, bool includeMainConfiguration, bool includeJobs, bool includeLogfiles, bool includeDefaults, Action<string, int, bool> updateProgressInfo)
        {
            var tables = TablesByKind(includeMainConfiguration, includeJobs, includeLogfiles, includeDefaults);
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement(ConfigurationElement);
                writer.WriteAttributeString("Version", MainConfiguration.GetByKeyAsEnum(MainConfigKey.DatabaseVersion).Value);
                foreach (var table in tables)
                {
                    updateProgressInfo("Exporting " + table + "...", 80 / tables.Count, true);
                    writer.WriteStartElement(TableElement);
                    writer.WriteAttributeString("Name", table);
                    using (var reader = DAL.Common.XmlReaderFromTable(table, ""))
                    {
                        reader.MoveToContent();
                        writer.WriteNode(reader, true);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Replaces the chosen kinds of tables with the rows of an exported file. The file must come
        /// from a database of the same version, because the rows are inserted column by column.
        /// </summary>
        public static void ImportConfiguration(string fileName, bool includeMainConfiguration, bool includeJobs, bool includeLogfiles, bool includeDefaults, Action<string, int, bool> updateProgressInfo)
        {
            var xmlDocument = LoadXmlDocument(fileName);
            if (xmlDocument.DocumentElement == null || xmlDocument.DocumentElement.Name != ConfigurationElement)
                throw new ApplicationException("The file " + fileName + " is not a configuration file of the " + MediaServerConstants.Constants.ApplicationName + ".");
            var fileVersion = xmlDocument.DocumentElement.GetAttribute("Version");
            var dbVersion = MainConfiguration.GetByKeyAsEnum(MainConfigKey.DatabaseVersion).Value;
            if (fileVersion != dbVersion)
                throw new ApplicationException("The configuration file comes from database version " + fileVersion + ", the current database has version " + dbVersion + ".");

            var tables = TablesByKind(includeMainConfiguration, includeJobs, includeLogfiles, includeDefaults);
            updateProgressInfo("Deleting current configuration...", 10, true);
            DAL.Common.DeleteTablesByKind(includeMainConfiguration, includeJobs, includeLogfiles, includeDefaults);
            foreach (var table in tables)
            {
                updateProgressInfo("Importing " + table + "...", 70 / tables.Count, true);
                var tableNode = xmlDocument.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(n => n.Name == TableElement && n.GetAttribute("Name") == table);
                if (tableNode == null || tableNode.FirstChild == null)
                    continue;
                var dataTable = new DataTable();
                using (var reader = new XmlNodeReader(tableNode.ChildNodes.OfType<XmlElement>().First()))
                {
                    dataTable.ReadXml(reader);
                }
                dataTable.TableName = table;
                DAL.Common.FillTableFromDataTable(dataTable);
            }
            MainConfiguration.ClearCachedValues();
        }

        public static XmlDocument LoadXmlDocument(string filePath)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(filePath);
            return xmlDocument;
        }

        /// <summary>
        /// Reads the jobs of a Newsfeed Server 2.0 job file: one element per job under the root,
        /// named after its class (NewsfeedServerJob, RssFeedJob, WebImageJob, HtmlPageJob,
        /// ExcelJob), with one child element per property, e.g. &lt;PollingInterval&gt;00:05:00&lt;/PollingInterval&gt;.
        /// Elements of other names are skipped.
        /// </summary>
        public static List<NewsfeedServerJob> CreateNfsJoblistFromXmlDocument(XmlDocument xmlDocument)
        {
            var nfsJobs = new List<NewsfeedServerJob>();
            if (xmlDocument.DocumentElement == null)
                return nfsJobs;
            foreach (XmlElement jobNode in xmlDocument.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                var jobClass = typeof(NewsfeedServerJob).Assembly.GetType(typeof(NewsfeedServerJob).Namespace + "." + jobNode.Name);
                if (jobClass == null || !typeof(NewsfeedServerJob).IsAssignableFrom(jobClass))
                    continue;
                var nfsJob = (NewsfeedServerJob)Activator.CreateInstance(jobClass);
                // The class name gives the type unless a Type element says otherwise (a ChannelJob
                // has no class of its own).
                NewsfeedServerJob.JobType jobType;
                if (Enum.TryParse(jobNode.Name, out jobType))
                    nfsJob.Type = jobType;
                foreach (XmlElement valueNode in jobNode.ChildNodes.OfType<XmlElement>())
                {
                    var property = jobClass.GetProperty(valueNode.Name);
                    if (property == null || !property.CanWrite)
                        continue;
                    property.SetValue(nfsJob, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(valueNode.InnerText));
                }
                nfsJobs.Add(nfsJob);
            }
            return nfsJobs;
        }

        /// <summary>
        /// Combines the Newsfeed Server jobs into one new, disabled job holding one transformation
        /// per Newsfeed Server job, with its source, destination and polling interval.
        /// </summary>
        public static DTO.Job CreateJobFromNfsJobList(List<NewsfeedServerJob> nfsJobs)
        {
            var job = new DTO.Job
            {
                JobName = nfsJobs.Count == 1 ? nfsJobs[0].Name : "Newsfeed Server jobs",
                DefaultDestinationDirectory = MainConfiguration.GetByKeyAsEnum(MainConfigKey.PublicationDirectory).Value,
                Enabled = false
            };
            foreach (var nfsJob in nfsJobs)
            {
                var transformationDef = DAL.TransformationDef.GetByTransformationDefName(NfsJobTypeToTransformationDefName(nfsJob.Type).ToString());
                var tf = Job.AddNewTransformation(job, transformationDef, job.DataChangedDetector, true);
                if (!nfsJob.Name.IsNullOrBlanc() && !job.Transformations.Exists(t => t.TransformationName == nfsJob.Name))
                    tf.TransformationName = nfsJob.Name;
                if (!nfsJob.Destination.IsNullOrBlanc())
                {
                    tf.DestinationDirectory = Path.GetDirectoryName(nfsJob.Destination) ?? "";
                    tf.FileName = Path.GetFileName(nfsJob.Destination);
                }
                // Polling intervals are stored as a time of day on 2000-01-01; none is stored as null.
                tf.PollingInterval = nfsJob.PollingInterval > TimeSpan.Zero ? new DateTime(2000, 1, 1).Add(nfsJob.PollingInterval) : (DateTime?)null;

                if (nfsJob.Source.IsNullOrBlanc())
                    continue;
                var source = tf.Sources.FirstOrDefault();
                if (source == null)
                {
                    source = new DTO.Source(job.DataChangedDetector)
                    {
                        Id = Common.GetInitialId(job.Transformations.SelectMany(t => t.Sources).Select(s => s.Id).ToList()),
                        TransformationId = tf.Id,
                        SequenceNumber = 10,
                        SourceName = "Source"
                    };
                    tf.Sources.Add(source);
                }
                source.SourcePath = nfsJob.Source;
                source.AuthenticationEnabled = nfsJob.Authentication;
                source.UserId = nfsJob.UserName;
                source.PassWord = nfsJob.Password;
                source.ProxyEnabled = nfsJob.ProxyEnabled;
                source.ProxyAddress = nfsJob.ProxyAddress;
                source.ProxyPort = nfsJob.ProxyPort;
                source.ProxyAuthenticationEnabled = nfsJob.ProxyAuthenticationEnabled;
                source.ProxyUserName = nfsJob.ProxyUsername;
                source.ProxyPassword = nfsJob.ProxyPassword;
            }
            return job;
        }

        private static TransformationDefName NfsJobTypeToTransformationDefName(NewsfeedServerJob.JobType jobType)
        {
            switch (jobType)
            {
                case NewsfeedServerJob.JobType.RssFeedJob:
                    return TransformationDefName.XmlToXml;
                case NewsfeedServerJob.JobType.HtmlPageJob:
                    return TransformationDefName.HtmlToPicture;
                case NewsfeedServerJob.JobType.WebImageJob:
                    return TransformationDefName.PictureToPicture;
                case NewsfeedServerJob.JobType.ChannelJob:
                    return TransformationDefName.ChnToChannel;
                case NewsfeedServerJob.JobType.ExcelJob:
                    return TransformationDefName.ExcelToPicture;
                default:
                    throw new ApplicationException("Unknown Newsfeed Server job type: " + jobType);
            }
        }
    }
}
