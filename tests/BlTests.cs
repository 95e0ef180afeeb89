/*
 * Drives BL.Job and its helpers against the test database: validating, repairing, saving, copying,
 * exporting, importing, cloning and ordering jobs, plus configuration checks and database logging.
 * NewJobWithTransformation supplies a job that passes validation, which single tests then break or
 * save. Most tests start from TestDb.Fresh, and the few that save nothing skip the reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BL.Enums;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>The jobs of the business layer (BL) on the MariaDB of the test run.</summary>
    public class BlTests
    {
        /// <summary>
        /// Builds an unsaved job with one XmlToXml transformation whose required fields are all
        /// filled, so BL.Job.Validate returns an empty string for it; tests then clear single
        /// fields to provoke messages.
        /// </summary>
        private static DTO.Job NewJobWithTransformation(string name)
        {
            var job = new DTO.Job { JobName = name, DefaultDestinationDirectory = Path.GetTempPath() };
            var tf = BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName(TransformationDefName.XmlToXml.ToString()), job.DataChangedDetector, true);
            tf.FileName = "out.xml";
            // The polling interval is held as a DateTime whose time of day is five minutes.
            tf.PollingInterval = new DateTime(2000, 1, 1, 0, 5, 0);
            // The obligate source is there already.
            tf.Sources.Single().SourceName = "feed";
            tf.Sources.Single().SourcePath = "/tmp/in.xml";
            // A find-and-replace filter needs a find string (Xml2Xml.Validate).
            BL.Transformation.AddFilter(tf, BL.FilterDef.GetByFilterDefName(FilterDefName.FindAndReplace.ToString()), job.DataChangedDetector)
                .GetPropertyByEnum(PropertyDefName.FindString).PropertyValue = "old";
            return job;
        }

        [Fact]
        public void Job_CreateValidateRepairSaveReload()
        {
            TestDb.Fresh();
            var job = NewJobWithTransformation("News");
            var tf = job.Transformations.Single();
            // An empty string means the job has no validation messages.
            Assert.Equal("", BL.Job.Validate(job));
            Assert.Equal(TfStatus.Idle, tf.StatusAsEnum);

            // Without polling interval nor dependency the transformation is invalid.
            tf.PollingInterval = null;
            // Validate writes its finding into the transformation's status, so a failed check
            // turns it to Error.
            Assert.Contains("Pollinginterval and Dependent transformation are both empty", BL.Job.Validate(job));
            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);

            // A filter that lost its properties gets them back.
            tf.Filters[0].Properties.Clear();
            // Repair reports what it restored; a second call finds nothing and returns an empty
            // report, so repeating it changes nothing.
            Assert.Contains("Repaired", BL.Job.Repair(job).ToString());
            Assert.NotEmpty(tf.Filters[0].Properties);
            Assert.Equal("", BL.Job.Repair(job).ToString());

            // The interval comes back before saving, so the stored job is valid again.
            tf.PollingInterval = new DateTime(2000, 1, 1, 0, 5, 0);
            BL.Job.Save(job, true, true);
            var loaded = BL.Job.GetById(job.Id, int.MaxValue);
            Assert.Equal("News", loaded.JobName);
            Assert.Equal("feed", loaded.Transformations.Single().Sources.Single().SourceName);
            Assert.Equal(tf.Filters[0].Properties.Count, loaded.Transformations.Single().Filters.Single().Properties.Count);

            // A save over changes made by another process is refused.
            DAL.Job.Save(loaded, false);
            Assert.Throws<BL.MyLocalException>(() => BL.Job.Save(job, true, false));
        }

        [Fact]
        public void Job_CopyExportImportDelete()
        {
            TestDb.Fresh();
            var job = NewJobWithTransformation("Export me");
            BL.Job.Save(job, true, true);

            // SaveAsCopy stores a second job named with the suffix " (copy)", disabled, with its
            // filter copied along.
            BL.Job.SaveAsCopy(job);
            var copy = BL.Job.GetAll(int.MaxValue).Single(j => j.JobName == "Export me (copy)");
            Assert.False(copy.Enabled);
            Assert.Single(copy.Transformations.Single().Filters);

            var file = Path.GetTempFileName();
            BL.Job.Export(job, file);
            BL.Job.Delete(job);
            BL.Job.Delete(copy);
            // After both deletes no job is left, so the job read back below can only come from the
            // import.
            Assert.Empty(BL.Job.GetAll(0));

            // The exported XML brings back the name and source path unchanged, and an empty error
            // string means the import reported nothing.
            BL.Job.Import(File.ReadAllText(file), out List<DTO.Job> imported, out string errors);
            Assert.Equal("", errors);
            var back = BL.Job.GetAll(int.MaxValue).Single();
            Assert.Equal("Export me", back.JobName);
            Assert.Equal("/tmp/in.xml", back.Transformations.Single().Sources.Single().SourcePath);
            File.Delete(file);
        }

        [Fact]
        public void DummyOperations_AddedToAJobWithADefaultDirectory_IsValid()
        {
            var job = new DTO.Job { JobName = "Waits", DefaultDestinationDirectory = Path.GetTempPath() };
            var tf = BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName(TransformationDefName.DummyOperations.ToString()), job.DataChangedDetector, true);
            // Validation passes with only what AddNewTransformation sets plus the job's default
            // destination directory.
            Assert.Equal("", BL.Transformation.Validate(tf));
        }

        [Fact]
        public void Import_AJobWithValidationMessagesDisablesOnlyItself()
        {
            TestDb.Fresh();
            var invalid = NewJobWithTransformation("Invalid");
            invalid.Transformations.Single().PollingInterval = null;
            // The export data carries the database's own version, so the version check lets it
            // through.
            var data = new DTO.ExportData { Version = BL.MainConfiguration.GetByKeyAsEnum(MainConfigKey.DatabaseVersion).Value };
            data.Jobs.Add(invalid);
            data.Jobs.Add(NewJobWithTransformation("Valid"));
            // Both jobs go in enabled; the import keeps only the valid one enabled and reports the
            // other's message in errors.
            data.Jobs.ForEach(j => j.Enabled = true);
            var xml = new StringWriter();
            new System.Xml.Serialization.XmlSerializer(typeof(DTO.ExportData)).Serialize(xml, data);

            BL.Job.Import(xml.ToString(), out List<DTO.Job> imported, out string errors);

            Assert.Contains("Pollinginterval and Dependent transformation are both empty", errors);
            Assert.Equal(new[] { "Invalid False", "Valid True" }, imported.Select(j => j.JobName + " " + j.Enabled));
        }

        [Fact]
        public void Import_FromNewerVersion_IsRefused()
        {
            TestDb.Fresh();
            // Version 99.0 is above the database version, so the import is refused outright:
            // errors names the mismatch and no job comes in.
            BL.Job.Import("<?xml version=\"1.0\"?><ExportData><Version>99.0</Version></ExportData>", out List<DTO.Job> imported, out string errors);
            Assert.Contains("is higher than the version of the media server db", errors);
            Assert.Empty(imported);
        }

        [Fact]
        public void Clone_GivesNewNegativeIdsAndKeepsLinks()
        {
            // Transformation 1 depends on 2; the clone must point its copy of 1 at the new
            // negative id of the copy of 2, not at the old id 2.
            var job = new DTO.Job { Id = 3, DefaultDestinationDirectory = "/tmp", Transformations = new List<DTO.Transformation>() };
            job.Transformations.Add(new DTO.Transformation { Id = 1, DependentTransformationId = 2, TransformationName = "a" });
            job.Transformations.Add(new DTO.Transformation { Id = 2, TransformationName = "b" });
            var clone = BL.Job.Clone(new DTO.JobCc { Jobs = new List<DTO.Job> { job } }, job);
            Assert.True(clone.Id < 0);
            Assert.All(clone.Transformations, t => Assert.True(t.Id < 0));
            Assert.Equal(clone.Transformations[1].Id, clone.Transformations[0].DependentTransformationId);
        }

        [Fact]
        public void SortAndRenumber_OrdersByExecLevel()
        {
            // DependentTransformationId names the transformation that waits: c runs before b, b before a.
            var job = new DTO.Job { Transformations = new List<DTO.Transformation>() };
            job.Transformations.Add(new DTO.Transformation { Id = 1, TransformationName = "a", SequenceNumber = 10 });
            job.Transformations.Add(new DTO.Transformation { Id = 2, TransformationName = "b", SequenceNumber = 20, DependentTransformationId = 1 });
            job.Transformations.Add(new DTO.Transformation { Id = 3, TransformationName = "c", SequenceNumber = 30, DependentTransformationId = 2 });
            // Trace: a waits on b and b on c, so c gets ExecLevel 2, b 1 and a 0; sorting by
            // descending level gives c, b, a, and 10, 20, 30 are reassigned in that new order.
            BL.Job.SortAndRenumberTransformations(job);
            Assert.Equal(new[] { "c", "b", "a" }, job.Transformations.Select(t => t.TransformationName));
            Assert.Equal(new[] { 2, 1, 0 }, job.Transformations.Select(t => t.ExecLevel));
            Assert.Equal(new[] { 10, 20, 30 }, job.Transformations.Select(t => t.SequenceNumber));
        }

        [Fact]
        public void ValidateStoredValues_ReportsBadValue()
        {
            TestDb.Fresh();
            // Configuration values are cached, so the cache is cleared to make validation read the
            // table; after the direct UPDATE a stale cache would still show the good value.
            BL.MainConfiguration.ClearCachedValues();
            Assert.Equal("", BL.MainConfiguration.ValidateStoredValues());
            // 'soon' is no valid cache expiring time, so validation must report it.
            TestDb.Execute("UPDATE MainConfiguration SET Value = 'soon' WHERE `Key` = 'CacheExpiringTime'");
            BL.MainConfiguration.ClearCachedValues();
            Assert.Contains("Cache expiring time is invalid", BL.MainConfiguration.ValidateStoredValues());
        }

        [Fact]
        public void LogWriter_WritesToDatabaseEventLog()
        {
            TestDb.Fresh();
            // In Database mode the writer adds one EventLog row; a message written with 0 is
            // stored with Information severity.
            new BL.LogWriter(LogMode.Database).WriteMessage(0, "Service started");
            var entry = DAL.EventLog.GetAll().Single();
            Assert.Equal("Service started", entry.Info);
            Assert.Equal((short)SeverityFlag.Information, entry.Severity);
        }
    }
}
