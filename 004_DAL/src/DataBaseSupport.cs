/*
 * Checks, upgrades and opens the configured database, and also reads from or writes to separately
 * described Access, SQL Server or MySQL databases. GetDbInfo resolves a connection string from
 * app.config or from the caller, opens the database, reads the DatabaseVersion setting and writes
 * it back, then reports in a DbInfo whether the version equals RequiredVersion. On a mismatch it
 * calls TryConvert in check-only mode to learn whether an upgrade path exists. A later non-check
 * TryConvert call runs the upgrade as a chain of one-version steps, and each step re-reads the
 * DbInfo so the next step sees the new version. SaveDbInfo writes the chosen connection back to
 * the exe configuration, CreateDbContext and CreateDbTables depend on the static DbInfo property,
 * and GetDataTable and UpdateTableFromXml build their own provider-specific connection strings
 * from loose fields.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Cylerio.CommonLibrary.Extensions;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary.Database;
using Cylerio.CommonLibrary.Helpers;
using DatabaseType = DTO.Enums.DatabaseType;
using Environment = System.Environment;

namespace DAL
{
    public static class DataBaseSupport
    {
        /// <summary>
        /// Version that GetDbInfo demands for DbValid; it is the target of the last step in
        /// TryConvert's chain, so adding a conversion step means adding a block there and raising
        /// this value together.
        /// </summary>
        private const string RequiredVersion = "0.29";

        #region Properties

        /// <summary>
        /// Shared connection details that CreateDbContext uses; nothing in this class assigns it,
        /// so callers must set it before creating contexts, or CreateDbContext falls back to a
        /// parameterless DbContext.
        /// </summary>
        public static DbInfo DbInfo
        {
            get;
            set;
        }

        #endregion


        #region Database converting

        /// <summary>
        /// With checkOnly true it only sets DbCanBeConverted when VersionFound is a version it has
        /// a step for (0.11 to 0.28) and changes nothing else, so at most one block fires. With
        /// checkOnly false each successful step replaces dbInfo with a fresh GetDbInfo result whose
        /// VersionFound is one higher, so the plain sequential ifs run as a chain: a database at
        /// 0.26 passes the 0.26, 0.27 and 0.28 blocks and ends at 0.29. A failed step leaves
        /// VersionFound unchanged, so no later block matches and the chain stops there.
        /// </summary>
        public static void TryConvert(bool checkOnly, ref DbInfo dbInfo)
        {
            // These blocks must stay as separate ifs in ascending order; turning them into else-if
            // or reordering them would run at most one step per call.
            if (dbInfo.VersionFound == "0.11")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    // Uses ref because the step replaces the whole DbInfo on success and only sets
                    // CheckResult on failure.
                    Convert011To012(ref dbInfo);
                }
            }

            if (dbInfo.VersionFound == "0.12")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert012To013(ref dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.13")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert013To014(ref dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.14")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert014To015(ref dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.15")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert015To016(ref dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.16")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert016To017(ref dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.17")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert017To018(ref dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.18")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert018To019(ref dbInfo);
                }
            }

            if (dbInfo.VersionFound == "0.19")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert019To020(ref dbInfo);
                }
            }

            if (dbInfo.VersionFound == "0.20")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    Convert020To021(ref dbInfo);
                }
            }

            if (dbInfo.VersionFound == "0.21")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    // From here on the steps are convertor objects; Convert returns either the
                    // re-read DbInfo or the unchanged one, and the assignment keeps the chain
                    // logic identical to the ref-based steps above.
                    dbInfo = Convert(new DbConvertor21To22(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.22")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor22To23(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.23")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor23To24(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.24")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor24To25(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.25")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor25To26(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.26")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor26To27(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.27")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor27To28(), dbInfo);
                }
            }
            if (dbInfo.VersionFound == "0.28")
            {
                if (checkOnly)
                {
                    dbInfo.DbCanBeConverted = true;
                }
                else
                {
                    dbInfo = Convert(new DbConvertor28To29(), dbInfo);
                }
            }

            // DbValid is true only when the last re-read found RequiredVersion; otherwise the
            // message from the failing step, or the earlier "Invalid databaseversion" text, is
            // kept and prefixed.
            if (!checkOnly && !dbInfo.DbValid)
            {
                dbInfo.CheckResult = "Conversion failed. Ask your system administrator for support. Checkresult: " + dbInfo.CheckResult;
            }
        }

        #pragma warning disable "CA1031"

        /// <summary>
        /// Every ConvertXXXToYYY method follows the same pattern: back up the file for Access
        /// types, run the schema or data changes, write the new DatabaseVersion last, restore the
        /// backup on any exception, always delete the backup, and on success re-read the DbInfo.
        /// This step adds the EsiNaming text column to Source.
        /// </summary>
        private static void Convert011To012(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                // The backup name is the temp folder plus a new GUID plus the data file's
                // extension, so concurrent runs cannot collide; for server databases backupName
                // stays empty and no file work happens.
                try
                {
                    // Without the overwrite flag the copy throws if the target exists, which the
                    // GUID name makes very unlikely.
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.11 to 0.12. Error creating backup-file: " + ex.Message;
                    // Removes a partly written copy; File.Delete does not throw when the file is
                    // missing, so this is harmless when the copy never started. The database is
                    // untouched at this point.
                    File.Delete(backupName);
                    return;
                }
            }

            // The context is opened only after the backup exists, so the file copied is the state
            // before any change.
            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    // DDL runs outside any explicit transaction here, so for server databases a
                    // failure after this statement leaves the column added while the version stays
                    // at 0.11.
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE Source " +
                                                                     "    ADD EsiNaming varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // The version is written after all changes, so a failure in any earlier
                    // statement leaves the old version in place and the step can be retried.
                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.12";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    // The error text names both versions and the phase, and it ends up in
                    // CheckResult, which TryConvert then prefixes.
                    dbInfo.CheckResult = "Error converting database from 0.11 to 0.12. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        // Overwrites the data file with the pre-change copy; only Access types get
                        // this rollback, since only they had a backup made.
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    // A finally block runs after the return in the catch too, so the backup is
                    // deleted both after success and after a restore.
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            // Reading the database again picks up the new VersionFound and DbValid, which drives
            // the next if in TryConvert; the connection string is passed explicitly so the same
            // database is re-read even if the configuration names another.
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Changes no schema or data; only the DatabaseVersion value moves from 0.12 to 0.13,
        /// wrapped in the same backup and restore steps as the others.
        /// </summary>
        private static void Convert012To013(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.12 to 0.13. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.13";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.12 to 0.13. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Widens Transformation.FileName to varchar(255), then sets the version to 0.14.
        /// </summary>
        private static void Convert013To014(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.13 to 0.14. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    // Transformation is bracketed in these statements, matching how the other
                    // table names are written in the later steps.
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] " +
                                                                     "ALTER COLUMN FileName varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.14";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.13 to 0.14. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Turns five path and text columns in EmbeddedItem, Job, Source and Transformation into
        /// Memo columns, one statement each, then sets the version to 0.15. An exception in any
        /// statement skips the rest and triggers the restore for Access files.
        /// </summary>
        private static void Convert014To015(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.14 to 0.15. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [EmbeddedItem] " +
                                                                     "    ALTER COLUMN Item Memo;"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Job] " +
                                                                     "    ALTER COLUMN DefaultDestinationDirectory Memo;"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] " +
                                                                     "    ALTER COLUMN SourcePath Memo;"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] " +
                                                                     "    ALTER COLUMN DestinationDirectory Memo;"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] " +
                                                                     "    ALTER COLUMN FileName Memo;"))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.15";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.14 to 0.15. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Updates one stored default value instead of the schema: the default for the
        /// FacebookGraphParameter property of the FacebookGraphApi filter, then sets the version to
        /// 0.16.
        /// </summary>
        private static void Convert015To016(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.15 to 0.16. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    // Both keys are the enum member names as strings; when no such row exists the
                    // value update is skipped and only the version changes.
                    var propertyDefault = PropertyDefault.GetByKeys(FilterDefName.FacebookGraphApi.ToString(), PropertyDefName.FacebookGraphParameter.ToString(), dbContext);
                    if (propertyDefault != null)
                    {
                        propertyDefault.DefaultValue = "me?fields=id,name,posts.fields(story)";
                        // Save persists the changed DefaultValue of the row just read.
                        PropertyDefault.Save(propertyDefault, dbContext);
                    }

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.16";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.15 to 0.16. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Sets six credential and server columns of Source to varchar(255), one statement each,
        /// then sets the version to 0.17.
        /// </summary>
        private static void Convert016To017(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.16 to 0.17. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ALTER COLUMN UserID varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ALTER COLUMN [Password] varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ALTER COLUMN ProxyUserName varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ALTER COLUMN ProxyPassword varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ALTER COLUMN Server varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ALTER COLUMN DatabasePassword varchar(255);"))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.17";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.16 to 0.17. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// The column changes in this step run only when DatabaseType is MsSql; for Access and
        /// MySQL only the version moves to 0.18, still inside the backup and restore pattern.
        /// </summary>
        private static void Convert017To018(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.17 to 0.18. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    // conversion from OLE TO SQL
                    if (dbInfo.DatabaseType == DatabaseType.MsSql)
                    {
                        // Each statement is created, executed and disposed in one line; they run
                        // in order, and an exception in any one skips the rest.
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [EmbeddedItem] ALTER COLUMN Item Memo;")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [EventLog] ALTER COLUMN Data nvarchar(max);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Job] ALTER COLUMN Description nvarchar(max);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Job] ALTER COLUMN DefaultDestinationDirectory nvarchar(max);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [PropertyDefault] ALTER COLUMN DefaultValue nvarchar(max);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Property] ALTER COLUMN PropertyValue nvarchar(max);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [ResultLog] ALTER COLUMN Info nvarchar(max);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source]     ALTER COLUMN SourcePath Memo;")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation]     ALTER COLUMN DestinationDirectory Memo;")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation]     ALTER COLUMN FileName Memo;")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ALTER COLUMN Description nvarchar(max);")) cmd.ExecuteNonQuery();
                    }

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.18";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.17 to 0.18. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Adds AuthenticationEnabled to Transformation for every database type, then adds UserId
        /// and Password to Transformation and Kind to Source, with the text type chosen per
        /// database, and sets the version to 0.19.
        /// </summary>
        private static void Convert018To019(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.18 to 0.19. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    // This statement is the same for all types, so it runs before the
                    // type-specific branch.
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ADD AuthenticationEnabled YESNO;")) cmd.ExecuteNonQuery();
                    // SQL Server gets nvarchar columns; Access and MySQL get varchar(255) columns
                    // from the else branch.
                    if (dbInfo.DatabaseType == DatabaseType.MsSql)
                    {
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ADD [UserId] nvarchar(255);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ADD [Password] nvarchar(255);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ADD [Kind] nvarchar(255);")) cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ADD [UserId] varchar(255);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ADD [Password] varchar(255);")) cmd.ExecuteNonQuery();
                        using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Source] ADD [Kind] varchar(255);")) cmd.ExecuteNonQuery();
                    }

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.19";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.18 to 0.19. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Adds a ServiceConnectTimestamp configuration entry with value "0", then sets the version
        /// to 0.20.
        /// </summary>
        private static void Convert019To020(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    // From this step on the backup copy is made with overwrite enabled, so an
                    // existing file with the GUID name would be replaced rather than cause a
                    // failure.
                    File.Copy(dbInfo.DataSource, backupName, true);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.19 to 0.20. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    // Inserts only when the key is missing, so re-running the step after a partial
                    // failure does not create a duplicate key.
                    InsertNewMainConfiguration(dbContext, "ServiceConnectTimestamp", "0");

                    var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                    configuration.Value = "0.20";
                    MainConfiguration.UpdateValue(configuration, dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.19 to 0.20. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        /// <summary>
        /// Adds the CheckSourceTimestamp flag column to Transformation, then sets the version to
        /// 0.21 through UpdateDbVersion instead of the inline three lines used by the earlier
        /// steps.
        /// </summary>
        private static void Convert020To021(ref DbInfo dbInfo)
        {
            var backupName = "";

            if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
            {
                //Erstellen einer Kopie der Datenbank (Sicherung)
                backupName = Path.GetTempPath() + Guid.NewGuid() + Path.GetExtension(dbInfo.DataSource);
                try
                {
                    File.Copy(dbInfo.DataSource, backupName, true);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.20 to 0.21. Error creating backup-file: " + ex.Message;
                    File.Delete(backupName);
                    return;
                }
            }

            using (DbContext dbContext = new DbContext(dbInfo.DatabaseType, dbInfo.ConnectionString))
            {
                try
                {
                    using (DbCommand cmd = dbContext.CreateDbCommand("ALTER TABLE [Transformation] ADD CheckSourceTimestamp YESNO;")) cmd.ExecuteNonQuery();

                    UpdateDbVersion("0.21", dbContext);
                }
                catch (Exception ex)
                {
                    dbInfo.CheckResult = "Error converting database from 0.20 to 0.21. Error altering database: " + ex.Message;
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Copy(backupName, dbInfo.DataSource, true);
                    }
                    return;
                }
                finally
                {
                    if (dbInfo.DatabaseType == DatabaseType.Access || dbInfo.DatabaseType == DatabaseType.Access2007)
                    {
                        File.Delete(backupName);
                    }
                }
            }
            dbInfo = GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            return;
        }

        #pragma warning restore "CA1031"


        /// <summary>
        /// Delegates one conversion step to a convertor object; a true result means the step
        /// succeeded, so the database is read again to pick up the new version, while false returns
        /// the same DbInfo so TryConvert's next comparison fails and the chain stops.
        /// </summary>
        private static DbInfo Convert(DbConvertorBase dbConvertorBase, DbInfo dbInfo)
        {
            if (dbConvertorBase.Convert(dbInfo))
            {
                return GetDbInfo(dbInfo.DatabaseType, dbInfo.ConnectionString);
            }
            else
            {
                return dbInfo;
            }
        }


        /// <summary>
        /// Reads the DatabaseVersion row, changes its Value and writes it back; GetByKey must find
        /// the row, since its Value is set without a null check.
        /// </summary>
        private static void UpdateDbVersion(string vNew, DbContext dbContext)
        {
            var configuration = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
            configuration.Value = vNew;
            MainConfiguration.UpdateValue(configuration, dbContext);
        }

        #endregion

        #region some static methods

        /// <summary>
        /// just returns a DataTable filled by the selectCommand
        /// </summary>
        public static DataTable GetDataTable(DatabaseType? databaseTypeAsEnum, string servername, int port, string database, string databasePassword, string workgroupFile, string userId, string password, string selectCommand, int timeoutSec)
        {
            // Each call builds its own connection from the loose arguments and fills a new table;
            // the static DbInfo is not used.
            DataTable table = new DataTable();

            Cylerio.CommonLibrary.Database.DatabaseType databaseTypeNew;
            string connectionString;
            // A null databaseTypeAsEnum or any type other than the four handled ones reaches the
            // default branch and throws.
            switch (databaseTypeAsEnum)
            {
                case DatabaseType.Access:
                case DatabaseType.Access2007:
                    // Maps Access to the library's Ole type and Access2007 to its Jet type; the
                    // two differ only in the OLE DB provider string chosen below.
                    databaseTypeNew = databaseTypeAsEnum == DatabaseType.Access ? Cylerio.CommonLibrary.Database.DatabaseType.Ole : Cylerio.CommonLibrary.Database.DatabaseType.Jet;
                    if (databaseTypeNew == Cylerio.CommonLibrary.Database.DatabaseType.Ole)
                    {
                        connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + database + ";";
                    }
                    else
                    {
                        // The ACE string opens the file read-only through Mode=Read, which is
                        // enough because this method only selects.
                        connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Mode=Read;Data source=" + database + ";";
                    }
                    // A blank database password adds nothing; a non-blank one is appended as the
                    // Jet password setting.
                    if (!databasePassword.IsNullOrBlanc())
                    {
                        connectionString = connectionString + "Jet OLEDB:Database Password=" + databasePassword + ";";
                    }
                    // With a workgroup file the user name and password are added as well; without
                    // one, userId and password are ignored for Access.
                    if (!workgroupFile.IsNullOrBlanc())
                    {
                        connectionString = connectionString + "Jet OLEDB:System database=" + workgroupFile + ";";
                        connectionString = connectionString + "User Id=" + userId + ";";
                        connectionString = connectionString + "Password=" + password + ";";
                    }
                    break;
                case DatabaseType.MsSql:
                    databaseTypeNew = Cylerio.CommonLibrary.Database.DatabaseType.Sql;
                    // User Id and Password are always written; when userId is blank, Integrated
                    // Security is appended as well, so the Windows login is used.
                    connectionString = "Server=" + servername + ";Initial Catalog=" + database + ";User Id=" + userId + ";Password=" + password + ";";
                    if (userId.IsNullOrBlanc())
                    {
                        connectionString += "Integrated Security=SSPI;Persist Security Info=False;";
                    }
                    break;
                case DatabaseType.MySql:
                    databaseTypeNew = Cylerio.CommonLibrary.Database.DatabaseType.MySql;
                    connectionString = "Server=" + servername + ";Database=" + database + ";Uid=" + userId + ";Pwd=" + password + ";";
                    // A port of 0 means the provider default, so no Port setting is added. For
                    // example server "db1", database "media", user "u", password "p" and port 3307
                    // give "Server=db1;Database=media;Uid=u;Pwd=p;Port=3307;".
                    if (port != 0)
                    {
                        connectionString = connectionString + "Port=" + port + ";";
                    }
                    break;
                default:
                    throw new ApplicationException("invalid transformationdef");
            }


            // The factory produces the provider-specific adapter, command and connection for the
            // mapped type.
            DatabaseFactory factory = new DatabaseFactory(databaseTypeNew);
            using (DbDataAdapter da = factory.CreateDbDataAdapter())
            {
                da.SelectCommand = factory.CreateDbCommand();
                da.SelectCommand.CommandText = selectCommand;
                // The connection is given to the adapter unopened; DbDataAdapter.Fill opens a
                // closed connection itself and closes it again afterwards.
                da.SelectCommand.Connection = factory.CreateDbConnection();
                da.SelectCommand.Connection.ConnectionString = connectionString;
                // timeoutSec is the command timeout in seconds.
                da.SelectCommand.CommandTimeout = timeoutSec;
                try
                {
                    da.Fill(table);
                }
                #pragma warning disable "CA1303"
                catch (Exception ex)
                {
                    // Any provider error is rethrown as ApplicationException with the original
                    // kept as inner exception, so callers see one exception type for read
                    // failures.
                    throw new ApplicationException("Exception reading database: " + ex.Message, ex);
                }
                #pragma warning restore "CA1303"
            }

            return table;
        }

        /// <summary>
        /// Chooses the first connection string in app.config whose name parses, ignoring case, as a
        /// DatabaseType member, so the order of entries decides which database is used; SaveDbInfo
        /// relies on this by moving the saved entry to the front.
        /// </summary>
        public static DbInfo GetDbInfo()
        {
            // Enum.TryParse is used only as a filter here; the parsed value is discarded and
            // parsed again below.
            var connectionName = ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>().Select(c => c.Name).FirstOrDefault(c => Enum.TryParse(c, true, out DatabaseType result));

            if (connectionName == null)
            {
                // Without a usable entry the result is an Access-typed DbInfo that carries only
                // this message; nothing is opened.
                return new DbInfo(DatabaseType.Access) { CheckResult = "No valid connection name found in app.config" };
            }

            return GetDbInfo((DatabaseType)Enum.Parse(typeof(DatabaseType), connectionName, true));
        }

        /// <summary>
        /// Builds a DbInfo for one database type and fills it step by step; each early return
        /// leaves the flags set so far, so callers read CheckResult to learn which stage failed. A
        /// non-blank connectString wins over the app.config entry named after databaseType.
        /// </summary>
        public static DbInfo GetDbInfo(DatabaseType databaseType, string connectString = "")
        {
            DbInfo dbInfo = new DbInfo(databaseType);
            dbInfo.CheckResult = "unknown";
            dbInfo.VersionRequired = RequiredVersion;
            #pragma warning disable "CA1031"
            ConnectionStringSettings connectionString;
            try
            {
                // The ConnectionStrings indexer returns null for a missing name; the catch only
                // covers errors raised while reading the configuration itself.
                connectionString = ConfigurationManager.ConnectionStrings[databaseType.ToString()];
            }
            catch (Exception)
            {
                dbInfo.CheckResult = "No connection named " + databaseType + " found in app.config";
                return dbInfo;
            }
            #pragma warning restore "CA1031"

            // The method can continue with only one of the two sources: the configuration entry or
            // the explicit string.
            if (connectionString == null && connectString.IsNullOrBlanc())
            {
                dbInfo.CheckResult = "No connection named " + databaseType + " found in app.config";
                return dbInfo;
            }

            #pragma warning disable "CA1854"
            // connectionString cannot be null here, because the earlier check returned when both
            // sources were empty.
            if(connectString.IsNullOrBlanc())
                connectString = connectionString.ConnectionString;
            #pragma warning restore "CA1854"

            if (connectionString != null)
                dbInfo.ConnectionName = connectionString.Name;
            
            dbInfo.ConnectionString = connectString;
            if (connectionString != null)
            {
                // IsSaved tells whether the string in use is exactly the saved one (ordinal,
                // case-sensitive comparison); with only an explicit string and no entry it keeps
                // its default.
                dbInfo.IsSaved = dbInfo.ConnectionString.Equals(connectionString.ConnectionString);
                dbInfo.ProviderName = connectionString.ProviderName;
            }

            #pragma warning disable "CA1307"
            // Each of these patterns takes the text between the key and the next semicolon,
            // ignoring case; the leading greedy .* makes it take the last occurrence of the key,
            // and a key whose value is not followed by a semicolon yields an empty string.
            dbInfo.DataSource = new Regex(".*Data Source=([^;]*);", RegexOptions.IgnoreCase).Match(connectString).Groups[1].Value;
            #pragma warning restore "CA1307"

            #pragma warning disable "CA1307"
            dbInfo.DatabasePassword = new Regex(".*Database Password=([^;]*);",
                RegexOptions.IgnoreCase).Match(connectString).Groups[1].Value;
            #pragma warning restore "CA1307"
            // Server and port are not parsed from the string; they are always set to these fixed
            // values here.
            dbInfo.Server = "n.a.";
            dbInfo.ServerPort = 0;
            #pragma warning disable "CA1307"
            dbInfo.WorkgroupFile = new Regex(".*System Database=([^;]*);",
                RegexOptions.IgnoreCase).Match(connectString).Groups[1].Value;
            #pragma warning restore "CA1307"

            #pragma warning disable "CA1307"
            dbInfo.UserId = new Regex(".*User Id=([^;]*);", RegexOptions.IgnoreCase).Match(connectString).Groups[1].Value;
            #pragma warning restore "CA1307"

            #pragma warning disable "CA1307"
            dbInfo.Password = new Regex(".*Password=([^;]*);", RegexOptions.IgnoreCase).Match(connectString).Groups[1].Value;
            #pragma warning restore "CA1307"

            DTO.MainConfiguration database;
            try
            {
                // Failures while opening or disposing the context land in the outer catch, which
                // also marks the database as not found.
                using (DbContext dbContext = new DbContext(databaseType, connectString))
                {
                    try
                    {
                        // Reading the version row proves that the database can be read; a failure
                        // leaves VersionFound empty instead of unset.
                        database = MainConfiguration.GetByKey("DatabaseVersion", dbContext);
                        dbInfo.VersionFound = database.Value;
                    }
                    catch (Exception ex)
                    {
                        dbInfo.CheckResult = "Unable to read data" + Environment.NewLine + ex.Message;
                        dbInfo.VersionFound = "";
                        return dbInfo;
                    }
                    try
                    {
                        // Writes back the unchanged row to prove write access, so a read-only
                        // database is reported as unusable even though its version could be read.
                        MainConfiguration.UpdateValue(database, dbContext);
                    }
                    catch (Exception ex)
                    {
                        dbInfo.CheckResult = "Unable to write data" + Environment.NewLine + ex.Message;
                        return dbInfo;
                    }
                }
            }
            catch (Exception ex)
            {
                dbInfo.CheckResult = "Unable to open database" + Environment.NewLine + ex.Message;
                dbInfo.DbFound = false;
                return dbInfo;
            }

            // These flags are set only after both the read and the write succeeded.
            dbInfo.DbCanBeOpened = true;
            dbInfo.DbFound = true;

            // The comparison ignores case but is otherwise exact: "0.29" passes, while "0.28" or
            // "0.290" fail.
            if (!dbInfo.VersionFound.Equals(dbInfo.VersionRequired, StringComparison.CurrentCultureIgnoreCase))
            {
                dbInfo.CheckResult = "Invalid databaseversion";
                // Check-only mode only sets DbCanBeConverted, so DbValid stays false and the
                // caller decides whether to run the real conversion.
                TryConvert(checkOnly: true, ref dbInfo);
                return dbInfo;
            }
            else
            {
                dbInfo.CheckResult = "Ok";
                dbInfo.DbValid = true;
            }
            return dbInfo;
        }

        #pragma warning disable "CA1031"
        /// <summary>
        /// Writes the DbInfo's connection into the exe configuration, saves twice, and returns a
        /// fresh GetDbInfo(), so the result describes whatever entry is first after saving.
        /// </summary>
        public static DbInfo SaveDbInfo(DbInfo dbInfo)
        {
            // ConfigurationUserLevel.None opens the application's own .config file, so saving
            // needs write access to that file.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var csColection = config.ConnectionStrings.ConnectionStrings;
            var destinationArray = new ConnectionStringSettings[csColection.Count];
            csColection.CopyTo(destinationArray, 0);
            // The collection is copied into an array to search it with LINQ; this first lookup
            // compares names with exact case.
            var cs = destinationArray.FirstOrDefault(csse => csse.Name == dbInfo.ConnectionName);

            if (cs == null)
            {
                // An unknown name adds a new entry with the name, string and provider from dbInfo;
                // a known one is updated in place.
                csColection.Add(new ConnectionStringSettings { Name = dbInfo.ConnectionName, ConnectionString = dbInfo.ConnectionString, ProviderName = dbInfo.ProviderName });
            }
            else
            {
                cs.ConnectionString = dbInfo.ConnectionString;
                cs.ProviderName = dbInfo.ProviderName;
            }
            // RefreshSection drops the cached section, so the next
            // ConfigurationManager.ConnectionStrings read sees the saved values.
            config.Save();
            ConfigurationManager.RefreshSection("connectionStrings");

            // The configuration is reopened so the reordering works on the file as just saved.
            config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            csColection = config.ConnectionStrings.ConnectionStrings;
            destinationArray = new ConnectionStringSettings[csColection.Count];
            csColection.CopyTo(destinationArray, 0);
            csColection.Clear();
            // Rebuilds the collection with the saved entry first and the rest in their old order,
            // because the parameterless GetDbInfo takes the first entry whose name parses as a
            // DatabaseType. First cannot fail here, since the entry was added or updated above.
            var csNew = destinationArray.First(c => c.Name.Equals(dbInfo.ConnectionName, StringComparison.InvariantCultureIgnoreCase));
            csColection.Add(csNew);
            foreach (ConnectionStringSettings conStrOld in destinationArray.Where(c => !c.Name.Equals(dbInfo.ConnectionName, StringComparison.InvariantCultureIgnoreCase)))
            {
                csColection.Add(conStrOld);
            }

            config.Save();
            ConfigurationManager.RefreshSection("connectionStrings");

            // The returned DbInfo comes from the configuration now on disk, not from the argument.
            return GetDbInfo();
        }
        #pragma warning restore "CA1031"

        #pragma warning disable "CA2100"
        /// <summary>
        /// Writes each record element of the XML into a table: it counts rows whose id field equals
        /// the record's id, then runs the insert pattern when none exist and the update pattern
        /// otherwise. Placeholders such as &lt;Title&gt; or &lt;Title@lang&gt; in the patterns
        /// become parameters filled from child elements and their attributes. Errors from OleDb
        /// commands are collected and returned as text; any other exception propagates.
        /// </summary>
        public static string UpdateTableFromXml(XmlDocument xmlDocument, DatabaseType databaseTypeAsEnum, string server, int serverPort, string database, string dbPassword, string workgroupFile, string userId, string password, string insertQueryPattern, string updateQueryPattern, int timeoutSec, string recordElement, string idElement, string idField, string idDatatype)
        {
            #pragma warning restore "CA2100"
            //idDatatype numeric
            StringBuilder sb = new StringBuilder();
            // Only the exact lower-case text "numeric" makes the id a decimal parameter; any other
            // value passes the id as a string.
            bool idIsNumeric = idDatatype.Equals("numeric");

            Cylerio.CommonLibrary.Database.DatabaseType databaseTypeNew;
            string connectionString;

            // The connection string is built the same way as in GetDataTable, except that the ACE
            // string has no Mode=Read.
            switch (databaseTypeAsEnum)
            {
                case DatabaseType.Access:
                case DatabaseType.Access2007:
                    databaseTypeNew = databaseTypeAsEnum == DatabaseType.Access ? Cylerio.CommonLibrary.Database.DatabaseType.Ole : Cylerio.CommonLibrary.Database.DatabaseType.Jet;
                    if (databaseTypeNew == Cylerio.CommonLibrary.Database.DatabaseType.Ole)
                    {
                        connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + database + ";";
                    }
                    else
                    {
                        connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data source=" + database + ";";

                    }

                    if (!dbPassword.IsNullOrBlanc())
                    {
                        connectionString = connectionString + "Jet OLEDB:Database Password=" + dbPassword + ";";
                    }

                    if (!workgroupFile.IsNullOrBlanc())
                    {
                        connectionString += "Jet OLEDB:System database=" + workgroupFile + ";";
                        connectionString += "User Id=" + userId + ";";
                        connectionString += "Password=" + password + ";";
                    }
                    break;
                case DatabaseType.MsSql:
                    databaseTypeNew = Cylerio.CommonLibrary.Database.DatabaseType.Sql;
                    connectionString = "Server=" + server + ";Initial Catalog=" + database + ";User Id=" + userId + ";Password=" + password + ";";
                    if (userId.IsNullOrBlanc())
                    {
                        connectionString += "Integrated Security=SSPI;Persist Security Info=False;";
                    }
                    break;
                case DatabaseType.MySql:
                    databaseTypeNew = Cylerio.CommonLibrary.Database.DatabaseType.MySql;
                    connectionString = "Server=" + server + ";Database=" + database + ";Uid=" + userId + ";Pwd=" + password + ";";
                    if (serverPort != 0)
                    {
                        connectionString = connectionString + "Port=" + serverPort + ";";
                    }
                    break;
                default:
                    // A type outside the four handled ones throws before any query is checked or
                    // connection opened.
                    throw new ArgumentException("Invalid argument in UpdateTableFromXml", nameof(databaseTypeAsEnum));
            }

            //check queries
            if (string.IsNullOrWhiteSpace(insertQueryPattern + updateQueryPattern))
            {
                //no UPDATE or INSERT
                throw new ArgumentException("No query specified", nameof(insertQueryPattern));
            }

            //get tablename from queries

            string tablename = "";
            if (!string.IsNullOrWhiteSpace(insertQueryPattern))
            {
                // Takes a word-character table name with an optional single non-word delimiter on
                // each side, ignoring case. "INSERT INTO [Media] (Title) VALUES ('<Title>')" gives
                // "Media", while a name containing a dot or space is not captured whole, and no
                // match gives an empty string.
                tablename = Regex.Match(insertQueryPattern, @"INSERT INTO [\W]?([\w]+)[\W]?\s.+", RegexOptions.IgnoreCase).Groups[1].Value;
            }

            if (!string.IsNullOrWhiteSpace(updateQueryPattern))
            {
                // An update pattern that does not match the regex gives an empty name, which
                // differs from a non-empty insert table name and therefore throws.
                string tablenameUpdate = Regex.Match(updateQueryPattern, @"UPDATE [\W]?([\w]+)[\W]?\s.+", RegexOptions.IgnoreCase).Groups[1].Value;
                if (!string.IsNullOrWhiteSpace(tablename) && !tablename.Equals(tablenameUpdate, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new ArgumentException("tablename in insert query does not match table name in update query");
                }
                // When both patterns are given and agree, the update pattern's spelling is kept;
                // the name is used only in the existence check.
                tablename = tablenameUpdate;
            }

            //write to target database
            DatabaseFactory factory = new DatabaseFactory(databaseTypeNew);
            using (DbConnection idbc = factory.CreateDbConnection())
            {
                idbc.ConnectionString = connectionString;
                // One connection is opened for the whole document and each record runs its own
                // commands on it without a transaction, so earlier records stay written when a
                // later one fails.
                idbc.Open();
                // GetElementsByTagName finds matching elements at any depth, in document order,
                // and matches the name case-sensitively.
                foreach (XmlNode xmlNode in xmlDocument.GetElementsByTagName(recordElement))
                {
                    var insertQuery = insertQueryPattern;
                    var updateQuery = updateQueryPattern;
                    var idValue = "";
                    var insertValues = new List<string>();
                    var updateValues = new List<string>();
                    // Only the direct children of a record are used as fields; deeper elements
                    // reach the query only as part of a child's InnerXml.
                    foreach (XmlNode dataNode in xmlNode.ChildNodes)
                    {
                        foreach (XmlAttribute xmlAttribute in dataNode.Attributes)
                        {
                            var attributeValue = xmlAttribute.Value;
                            // In the regex, \@ matches a literal @, so an attribute is addressed
                            // as <element@attribute> in the patterns; attributes are replaced
                            // before the element itself.
                            insertQuery = ReplaceByParameter(insertQuery, dataNode.Name + @"\@" + xmlAttribute.Name, attributeValue, insertValues, databaseTypeNew);
                            updateQuery = ReplaceByParameter(updateQuery, dataNode.Name + @"\@" + xmlAttribute.Name, attributeValue, updateValues, databaseTypeNew);
                        }

                        // InnerXml keeps child markup and entity escapes, so a value like a & b is
                        // stored as "a &amp; b".
                        var nodeValue = dataNode.InnerXml;
                        insertQuery = ReplaceByParameter(insertQuery, dataNode.Name, nodeValue, insertValues, databaseTypeNew);
                        updateQuery = ReplaceByParameter(updateQuery, dataNode.Name, nodeValue, updateValues, databaseTypeNew);
                        // The id element is matched ignoring case; a record without it keeps the
                        // empty id, which makes decimal.Parse throw when the id is numeric.
                        if (dataNode.Name.Equals(idElement, StringComparison.InvariantCultureIgnoreCase))
                        {
                            idValue = dataNode.InnerXml;
                        }
                    }
                    // OLE DB uses positional ? markers, so for Access the id is bound by position;
                    // the other providers bind it by the name @idValue.
                    string idPlaceholder = (databaseTypeNew == Cylerio.CommonLibrary.Database.DatabaseType.Ole || databaseTypeNew == Cylerio.CommonLibrary.Database.DatabaseType.Jet) ? "?" : "@idValue";
                    var matchIdentifierCaluse = Common.GetFieldDelimiterOpen(databaseTypeNew) + idField + Common.GetFieldDelimiterClose(databaseTypeNew) + " = " + idPlaceholder;
                    
                    bool isInsert;
                    using (var queryCommand = idbc.CreateCommand())
                    {
                        // The id field and table name are wrapped in the provider's field
                        // delimiters from Common; the id value always travels as a parameter.
                        queryCommand.CommandText = "SELECT COUNT(*) FROM " + Common.GetFieldDelimiterOpen(databaseTypeNew) + tablename + Common.GetFieldDelimiterClose(databaseTypeNew) + " WHERE " + matchIdentifierCaluse;
                        AddIdParameter(queryCommand, idValue, idIsNumeric);
                        // ExecuteScalar's result is turned into text and parsed, so any numeric
                        // COUNT type works; zero rows means the record is inserted.
                        isInsert = long.Parse(queryCommand.ExecuteScalar().ToString()) == 0;
                    }
                    // With only one of the two queries given, a record that needs the other is left as it is.
                    if (string.IsNullOrWhiteSpace(isInsert ? insertQueryPattern : updateQueryPattern))
                    {
                        continue;
                    }

                    // Trailing semicolons are removed so that a WHERE or AND clause can be
                    // appended to the update query.
                    insertQuery = (Regex.Replace(insertQuery, ";$", ""));
                    updateQuery = (Regex.Replace(updateQuery, ";$", ""));

                    using (DbCommand cmd = idbc.CreateCommand())
                    {
                        // Parameters are added in the order their values were collected and named
                        // @p0, @p1 and so on, which matches the numbering ReplaceByParameter wrote
                        // into the query.
                        foreach (var value in isInsert ? insertValues : updateValues)
                        {
                            DbParameter parameter = cmd.CreateParameter();
                            parameter.ParameterName = "@p" + cmd.Parameters.Count;
                            parameter.Value = value;
                            cmd.Parameters.Add(parameter);
                        }
                        if (isInsert)
                        {
                            cmd.CommandText = insertQuery;
                        }
                        else
                        {
                            //build Update Query
                            if (updateQuery.Contains(" WHERE "))
                            {
                                // Only an upper-case " WHERE " with a space on each side counts as
                                // an existing condition; then the id test is joined with AND. For
                                // example "UPDATE Media SET Title = @p0 WHERE Kind = @p1" becomes
                                // "... WHERE Kind = @p1 AND (<delimited id field> = @idValue)".
                                cmd.CommandText = updateQuery + " AND (" + matchIdentifierCaluse + ")";
                            }
                            else
                            {
                                cmd.CommandText = updateQuery + " WHERE " + matchIdentifierCaluse;
                            }
                            // The id parameter is added after the value parameters, so its
                            // position also matches the id marker at the end of the query for
                            // positional OLE DB binding.
                            AddIdParameter(cmd, idValue, idIsNumeric);
                        }
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
#pragma warning disable "CA1031"
                        catch (OleDbException ex)
                        {
                            // Each failed OLE DB command adds its message as one line and the loop
                            // goes on with the next record.
                            sb.AppendLine(ex.Message);
                        }
#pragma warning restore "CA1031"

                    }
                }
            }

            // An empty string means that every executed command succeeded or that no record needed
            // a command.
            return sb.ToString();
        }

        /// <summary>
        /// Puts a parameter in place of each &lt;placeholder&gt; in the query, with the single quotes
        /// around it, and keeps its value in values: @p0, @p1, ... in that order, or ? for Access.
        /// </summary>
        private static string ReplaceByParameter(string query, string placeholder, string value, List<string> values, Cylerio.CommonLibrary.Database.DatabaseType databaseType)
        {
            // The quoted form is listed first, so '<Title>' is replaced together with its quotes
            // and the parameter is not inside a string literal. Matching ignores case, and every
            // occurrence adds the value again, so a placeholder used twice yields two parameters,
            // for example @p0 and @p1 with the same value. Because values is shared across calls
            // for one record, numbering continues from call to call.
            return Regex.Replace(query, @"'\<" + placeholder + @"\>'|\<" + placeholder + @"\>", match =>
            {
                values.Add(value);
                // The index is taken after the Add, so the first value gets @p0.
                return databaseType == Cylerio.CommonLibrary.Database.DatabaseType.Ole || databaseType == Cylerio.CommonLibrary.Database.DatabaseType.Jet ? "?" : "@p" + (values.Count - 1);
            }, RegexOptions.IgnoreCase);
        }

        private static void AddIdParameter(DbCommand command, string idValue, bool numeric)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@idValue";
            if (numeric)
            {
                // NumberStyles.Number with the invariant culture accepts signs, thousands commas
                // and a point: "1,234.5" gives 1234.5m, while "1.234,5" or an empty string throws
                // FormatException.
                parameter.Value = decimal.Parse(idValue, NumberStyles.Number, CultureInfo.InvariantCulture);
            }
            else
            {
                parameter.Value = idValue;
            }
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// A context for the static DbInfo when it is set; otherwise DbContext's parameterless
        /// constructor decides the connection.
        /// </summary>
        public static DbContext CreateDbContext()
        {
            DbContext result;

            if (DbInfo != null)
            {
                result = new DbContext(DbInfo.DatabaseType, DbInfo.ConnectionString);
            }
            else
            {
                result = new DbContext();
            }

            return result;
        }

        /// <summary>
        /// Runs the setup script for MsSql or MySql from the common application data folder; other
        /// types do nothing. The connection comes from CreateDbContext, that is from the static
        /// DbInfo, while the argument only selects the script and supplies the SQL Server database
        /// name.
        /// </summary>
        public static void CreateDbTables(DbInfo dbInfo)
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (dbInfo.DatabaseType == DatabaseType.MsSql)
            {
                // A missing script file makes File.ReadAllText throw before any database work.
                string sqlString = File.ReadAllText(Path.Combine(folderPath, @"Cylerio\Media Server\Data\SQLServer_CreateAndFillTables.sql"));
                string dbName = new Regex(".*Database=([^;]*);",
                    RegexOptions.IgnoreCase).Match(dbInfo.ConnectionString).Groups[1].Value;
                // The script's fixed database name is replaced with the value after "Database=" in
                // the connection string; without that key the replacement is an empty string.
                sqlString = sqlString.Replace("[MediaServer_v11]", dbName);
                using (var dbContext = CreateDbContext())
                {
                    // Splits on lines that contain only GO, ignoring case, because GO is a batch
                    // separator for tools and not a T-SQL statement; each batch runs as its own
                    // command.
                    var commands = Regex.Split(sqlString, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                    foreach (string command in commands)
                    {
                        // Whitespace-only pieces, such as the text after a final GO, are skipped.
                        if (command.Trim() != "")
                        {
                            using (var cmd = dbContext.CreateDbCommand(command))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }

            if (dbInfo.DatabaseType == DatabaseType.MySql)
            {
                string sqlString = File.ReadAllText(Path.Combine(folderPath, @"Cylerio\Media Server\Data\MySql_CreateAndFillTables.sql"));
                using (var dbContext = CreateDbContext())
                {
                    // The MySQL script is sent as one command with all its statements, without any
                    // splitting.
                    using (var cmd = dbContext.Connection.CreateCommand())
                    {
                        cmd.CommandText = sqlString;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a configuration row only when the key is absent; an existing row keeps its value,
        /// so a conversion step that calls it can run again without duplicates.
        /// </summary>
        private static void InsertNewMainConfiguration(DbContext dbContext, string key, string value, bool encrypted = false)
        {
            if (!MainConfiguration.KeyExists(key, dbContext))
            {
                MainConfiguration.Insert(new DTO.MainConfiguration { Key = key, Value = value, Encrypted = encrypted }, dbContext);
            }
        }


        #endregion
    }
}
