/*
 * Calls DAL directly on the test database: checking and creating the schema, converting older
 * versions, saving a job tree and reading it back, writing the event and result logs, and reading
 * encrypted configuration. Each test first resets the database with TestDb.Empty or TestDb.Fresh;
 * the conversion tests then reshape the fresh schema with raw SQL before calling GetDbInfo and
 * TryConvert.
 */
using System;
using System.Linq;
using DAL;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>The job database through DAL, as BL calls it, on the MariaDB of the test run.</summary>
    public class DalTests
    {
        [Fact]
        public void GetDbInfo_OnEmptyDatabase_IsInvalidWithCheckResult()
        {
            // With no tables GetDbInfo reports the database invalid, and CheckResult begins with
            // the read failure.
            TestDb.Empty();
            var info = DataBaseSupport.GetDbInfo();
            Assert.False(info.DbValid);
            Assert.StartsWith("Unable to read data", info.CheckResult);
        }

        [Fact]
        public void CreateDbTables_MakesValidDatabaseAtRequiredVersion()
        {
            TestDb.Empty();
            // CreateDbTables builds the schema from the info just read; a second GetDbInfo then
            // finds it valid at version 0.29.
            DataBaseSupport.CreateDbTables(DataBaseSupport.GetDbInfo());
            var info = DataBaseSupport.GetDbInfo();
            Assert.True(info.DbValid, info.CheckResult);
            Assert.Equal("0.29", info.VersionFound);
        }

        [Fact]
        public void Job_WithTransformationSourceFilterAndProperty_SavesAndReadsBack()
        {
            TestDb.Fresh();
            var job = new DTO.Job { JobName = "News", Enabled = true };
            var tf = new DTO.Transformation { TransformationDefName = TransformationDefName.XmlToXml.ToString(), TransformationName = "Step 1" };
            tf.TransformationDef = TransformationDef.GetByTransformationDefName(tf.TransformationDefName);
            tf.Sources.Add(new DTO.Source { SourceName = "feed", SourcePath = "/tmp/in.xml", Kind = DTO.SourceKind.General, TimeoutSec = 30 });
            var filter = new DTO.Filter { FilterDefName = FilterDefName.FindAndReplace.ToString(), SequenceNumber = 1, Properties = new System.Collections.Generic.List<DTO.Property>() };
            filter.Properties.Add(new DTO.Property { Id = -1, FilterDefName = filter.FilterDefName, PropertyDefName = PropertyDefName.FindString.ToString(), PropertyValue = "abc" });
            tf.Filters.Add(filter);
            job.Transformations.Add(tf);

            // One Save stores job, transformation, source, filter and property and fills in job.Id
            // for the read below.
            Job.Save(job, true);
            var read = Job.GetById(job.Id, 3);

            Assert.Equal("News", read.JobName);
            Assert.True(read.Enabled);
            var readTf = Assert.Single(read.Transformations);
            Assert.Equal("Step 1", readTf.TransformationName);
            Assert.Equal("/tmp/in.xml", Assert.Single(readTf.Sources).SourcePath);
            var readFilter = Assert.Single(readTf.Filters);
            // The filter's definition comes back from the definition table, shown here by its
            // label.
            Assert.Equal("Find and replace", readFilter.FilterDef.Label);
            Assert.Equal("abc", readFilter.GetPropertyByEnum(PropertyDefName.FindString).PropertyValue);
            // Saving raises JobChangeCount; on a fresh database one save leaves it at "1".
            Assert.Equal("1", MainConfiguration.GetByKey(MainConfigKey.JobChangeCount.ToString()).Value);
        }

        [Fact]
        public void EventLogAndResultLog_RowsAreWrittenAndReadWithTheirJob()
        {
            TestDb.Fresh();
            var job = new DTO.Job { JobName = "Logged" };
            var tf = new DTO.Transformation { TransformationDefName = TransformationDefName.FileCopy.ToString(), TransformationName = "Copy" };
            tf.TransformationDef = TransformationDef.GetByTransformationDefName(tf.TransformationDefName);
            job.Transformations.Add(tf);
            Job.Save(job, true);

            EventLog.Insert(new DTO.EventLog { DateTime = DateTime.Now, Info = "started", Data = "x", Severity = 1 }, -1);
            ResultLog.Insert(new DTO.ResultLog { TransformationId = tf.Id, DateTime = DateTime.Now, Info = "copied", Severity = 0 }, -1);

            Assert.Equal("started", Assert.Single(EventLog.GetAll()).Info);
            // GetAllWithParents adds the owning job's name to each result row, found through its
            // TransformationId.
            var result = Assert.Single(ResultLog.GetAllWithParents());
            Assert.Equal("Logged", result.JobName);
            Assert.Equal("copied", result.Info);
        }

        [Fact]
        public void MainConfiguration_EncryptedValueIsReadDecrypted()
        {
            TestDb.Fresh();
            // ConsumptionKey is flagged Encrypted; ReplaceUnencryptedValues encrypts stored plain
            // values, so the raw column then differs from the plain text while GetByKey still
            // returns it decrypted.
            Assert.True(MainConfiguration.GetByKey(MainConfigKey.ConsumptionKey.ToString()).Encrypted);
            BL.MainConfiguration.ReplaceUnencryptedValues();

            Assert.NotEqual("http://127.0.0.1/license", TestDb.Execute("SELECT `Value` FROM MainConfiguration WHERE `Key` = 'ConsumptionKey'"));
            Assert.Equal("http://127.0.0.1/license", MainConfiguration.GetByKey(MainConfigKey.ConsumptionKey.ToString()).Value);
            // A missing key yields a row carrying the given default.
            Assert.Equal("-1", MainConfiguration.GetByKey("NoSuchKey", "-1").Value);
        }

        [Fact]
        public void TryConvert_UpgradesVersion023To029()
        {
            // Starts from the 0.29 schema and rolls it back by raw SQL to the 0.23 shape,
            // including a Property row pointing at FilterID 999; after conversion the Property
            // table is empty.
            TestDb.Fresh();
            // The 0.23 shape: tables and columns that later steps drop, no ExecutedItem yet.
            TestDb.Execute("DROP TABLE `ExecutedItem`; CREATE TABLE `FacebookPermission` (`ID` INT); CREATE TABLE `FacebookAccount` (`ID` INT); CREATE TABLE `EmbeddedItem` (`ID` INT); " +
                "ALTER TABLE `Source` ADD `FacebookAccountID` INT NULL, ADD `TimeoutError` INT NULL; INSERT INTO `Property` (`FilterDefName`, `PropertyDefName`, `FilterID`) VALUES ('Xslt', 'Xslt', 999); UPDATE `MainConfiguration` SET `Value` = '0.23' WHERE `Key` = 'DatabaseVersion'");
            var info = DataBaseSupport.GetDbInfo();
            Assert.True(info.DbCanBeConverted);

            // TryConvert runs the steps from 0.23 up to 0.29 and updates info in place through
            // ref, so the asserts read its outcome.
            DataBaseSupport.TryConvert(false, ref info);

            Assert.True(info.DbValid, info.CheckResult);
            Assert.Equal("0.29", info.VersionFound);
            Assert.Equal(0L, Convert.ToInt64(TestDb.Execute("SELECT COUNT(*) FROM `Property`")));
        }

        [Fact]
        public void TryConvert_FailingStep_KeepsVersionAndReports()
        {
            TestDb.Fresh();
            // 0.27 to 0.28 drops Source.TimeoutError, which this database lacks.
            TestDb.Execute("UPDATE `MainConfiguration` SET `Value` = '0.27' WHERE `Key` = 'DatabaseVersion'");
            var info = DataBaseSupport.GetDbInfo();

            // The first step fails, so TryConvert marks info invalid with a CheckResult beginning
            // "Conversion failed." and the stored version stays 0.27, as a new GetDbInfo confirms.
            DataBaseSupport.TryConvert(false, ref info);

            Assert.False(info.DbValid);
            Assert.StartsWith("Conversion failed.", info.CheckResult);
            Assert.Equal("0.27", DataBaseSupport.GetDbInfo().VersionFound);
        }
    }
}
