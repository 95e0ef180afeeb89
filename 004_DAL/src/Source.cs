/*
 * Loads and saves Source rows through a DbContext, turning each row into a DTO.Source, or into an
 * OAuth2Source when the Kind column says OAuth2. Save probes for an existing row and then calls
 * Insert or Update, and Insert writes the new identity back to the DTO. SaveList saves a
 * transformation's whole Sources collection, then deletes that transformation's rows that the
 * collection no longer holds. The SourcePath column does double duty: for RestApi and OAuth2 kinds
 * it holds the kind-specific settings as JSON, which the writers serialize and ReaderToDto
 * deserializes, and for other kinds it holds the plain path. Every database error is rethrown as
 * an ApplicationException that carries the original message and the original exception as its
 * inner exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary;
using Cylerio.CommonLibrary.DataBaseSupport;
using System.Data;

using Cylerio.CommonLibrary.DataBaseSupportCBECompatible;
using Newtonsoft.Json;

namespace DAL
{
    /// <summary>
    /// Holds no state apart from the lock object; each method works on the DbContext it is given,
    /// or creates and disposes its own when none is passed in.
    /// </summary>
    public static class Source
    {
        /// <summary>
        /// Shared by all SaveList calls in the process, so two source lists are never saved and
        /// pruned at the same time from this process.
        /// </summary>
        private static readonly object DummyObjectForLocking = new object();

        /// <summary>
        /// Opens a fresh context for the lookup and disposes it on return, so the returned DTO
        /// keeps no open connection; callers that already hold a context use the internal overload
        /// instead.
        /// </summary>
        public static DTO.Source GetById(int id, int childLevel, ChangeDetector changeLog)
        {
            using (var dataBase = DataBaseSupport.CreateDbContext())
            {
                return GetById(id, dataBase, childLevel, changeLog);
            }
        }

        /// <summary>
        /// An Id of 0 or below means the DTO was never stored, so it goes straight to Insert
        /// without a query. A positive Id is checked with a childLevel 0 lookup and no change log.
        /// If the row for that Id is missing (for example Id 42 after its row was deleted), Insert
        /// also runs, and the DTO then gets a new identity in place of 42.
        /// </summary>
        public static void Save(DTO.Source dtoSource, DbContext dbContext)
        {
            // Check whether the Source already exists in the database
            // Find out by an id that is unequal to 0 (zero) and by loading it from the database.
            if (dtoSource.Id <= 0 || GetById(dtoSource.Id, dbContext,0,null) == null)
                Insert(dtoSource, dbContext);
            else
                Update(dtoSource, dbContext);
        }

        /// <summary>
        /// Returns null when no row has the Id; otherwise the row is mapped by ReaderToDto, which
        /// gets childLevel and changeLog unchanged. The column list must stay in step with
        /// GetByTransformationId and ReaderToDto, because ReaderToDto reads columns by name and the
        /// reader throws for a name that is not in the result.
        /// </summary>
        internal static DTO.Source GetById(int id, DbContext dbContext, int childLevel, ChangeDetector changeLog)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand("SELECT [ID], [TransformationId], [SequenceNumber], [SourceName], [AutoLink], " +
                                                             " [SourcePath], [Esi], [EsiXpath], [EsiRegexp], [EsiNaming], " +
                                                             " [AuthenticationEnabled], [UserId], [PassWord], [ProxyEnabled], [ProxyAddress], [ProxyPort], [ProxyAuthenticationEnabled], [ProxyUserName], [ProxyPassword], " +
                                                             " [TimeoutSec], [LastFetched], " +
                                                             " [Server], " +
                                                             " [ServerPort], " +
                                                             " [Database], " +
                                                             " [DatabasePassword], " +
                                                             " [Workgroupfile], " +
                                                             " [DatabaseType], " +
                                                             " [TwitterAccountId], " +
                                                             " [Kind] " +
                                                             "FROM [Source] " +
                                                             "WHERE [ID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, id));
                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read; the WHERE clause matches on ID by equality.
                        if (reader.Read() == false)
                            return null;
                        return ReaderToDto(reader, dbContext, childLevel, changeLog);
                    }
                }
                catch (Exception e)
                {
                    // Wrapping keeps the message and the original exception as InnerException but
                    // changes the type, so callers that catch provider-specific exceptions see
                    // only ApplicationException.
                    throw new ApplicationException(e.Message, e);
                }
            }
        }

        #region Database manipulation
        /// <summary>
        /// Overwrites every mapped column of the row whose ID equals the DTO's Id. Parameters par1
        /// to par28 follow the SET order and par29 feeds the WHERE clause. Save calls this only
        /// after GetById has found the row.
        /// </summary>
        private static void Update(DTO.Source dtoSource, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand(
                "UPDATE Source " +
                "SET [TransformationId] = @par1, [SequenceNumber] = @par2, [SourceName] = @par3, [AutoLink] = @par4, " +
                "[SourcePath] = @par5, [Esi] = @par6," +
                "[EsiXpath] = @par7," +
                "[EsiRegexp] = @par8," +
                "[EsiNaming] = @par9, " +
                "[AuthenticationEnabled] = @par10, [UserId] = @par11, [PassWord] = @par12, [ProxyEnabled] = @par13, [ProxyAddress] = @par14, [ProxyPort] = @par15, [ProxyAuthenticationEnabled] = @par16, [ProxyUserName] = @par17, [ProxyPassword] = @par18, " +
                "[TimeoutSec] = @par19, [LastFetched] = @par20, " +
                "[Server] = @par21, " +
                "[ServerPort] = @par22, " +
                "[Database] = @par23, " +
                "[DatabasePassword] = @par24, " +
                "[Workgroupfile] = @par25, " +
                "[DatabaseType] = @par26, " +
                "[TwitterAccountId] = @par27, " +
                "[Kind] = @par28 " +
                "WHERE [ID] = @par29;" ))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, dtoSource.TransformationId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.Int32, false, dtoSource.SequenceNumber));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, dtoSource.SourceName));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.Boolean, false, dtoSource.AutoLink));
                // SourcePath is chosen by Kind: RestApi stores RestApiData as JSON, OAuth2 stores
                // the OAuth2SourceData of an OAuth2Source as JSON, and any other kind stores the
                // DTO's SourcePath string as it is. ReaderToDto reverses the same split when
                // loading.
                if (dtoSource.Kind == SourceKind.RestApi)
                {
                    var jsonData = JsonConvert.SerializeObject(dtoSource.RestApiData);
                    cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, jsonData));
                }
                else if (dtoSource.Kind == SourceKind.OAuth2)
                {
                    // The as-cast gives null when the object is a plain DTO.Source rather than an
                    // OAuth2Source; objects that ReaderToDto builds for this kind are always
                    // OAuth2Source.
                    var oauth2Source = dtoSource as DTO.OAuth2Source;
                    if (oauth2Source != null)
                    {
                        var jsonData = JsonConvert.SerializeObject(oauth2Source.OAuth2SourceData);
                        cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, jsonData));
                    }
                }
                else
                {
                    cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, dtoSource.SourcePath));
                }
                cmd.Parameters.Add(dbContext.CreateParameter("par6", DbType.Boolean, true, dtoSource.Esi));
                cmd.Parameters.Add(dbContext.CreateParameter("par7", DbType.String, true, dtoSource.EsiXpath));
                cmd.Parameters.Add(dbContext.CreateParameter("par8", DbType.String, true, dtoSource.EsiRegexp));
                cmd.Parameters.Add(dbContext.CreateParameter("par9", DbType.String, true, dtoSource.EsiNaming));
                cmd.Parameters.Add(dbContext.CreateParameter("par10", DbType.Boolean, false, dtoSource.AuthenticationEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par11", DbType.String, true, dtoSource.UserId));
                cmd.Parameters.Add(dbContext.CreateParameter("par12", DbType.String, true, dtoSource.PassWord));
                cmd.Parameters.Add(dbContext.CreateParameter("par13", DbType.Boolean, false, dtoSource.ProxyEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par14", DbType.String, true, dtoSource.ProxyAddress));
                cmd.Parameters.Add(dbContext.CreateParameter("par15", DbType.Int32, true, dtoSource.ProxyPort));
                cmd.Parameters.Add(dbContext.CreateParameter("par16", DbType.Boolean, false, dtoSource.ProxyAuthenticationEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par17", DbType.String, true, dtoSource.ProxyUserName));
                cmd.Parameters.Add(dbContext.CreateParameter("par18", DbType.String, true, dtoSource.ProxyPassword));
                cmd.Parameters.Add(dbContext.CreateParameter("par19", DbType.Int32, true, dtoSource.TimeoutSec));
                cmd.Parameters.Add(dbContext.CreateParameter("par20", DbType.DateTime, true, dtoSource.LastFetched));
                cmd.Parameters.Add(dbContext.CreateParameter("par21", DbType.String, true, dtoSource.Server));
                cmd.Parameters.Add(dbContext.CreateParameter("par22", DbType.Int32, true, dtoSource.ServerPort));
                cmd.Parameters.Add(dbContext.CreateParameter("par23", DbType.String, true, dtoSource.Database));
                cmd.Parameters.Add(dbContext.CreateParameter("par24", DbType.String, true, dtoSource.DatabasePassword));
                cmd.Parameters.Add(dbContext.CreateParameter("par25", DbType.String, true, dtoSource.Workgroupfile));
                cmd.Parameters.Add(dbContext.CreateParameter("par26", DbType.String, true, dtoSource.DatabaseType));
                cmd.Parameters.Add(dbContext.CreateParameter("par27", DbType.Int32, true, dtoSource.TwitterAccountId));
                // Kind is passed as the enum value under a string DbType. ReaderToDto turns the
                // stored text back with SourceKindConvertor.ConvertToEnum, and a NULL Kind reads
                // back as Legacy.
                cmd.Parameters.Add(dbContext.CreateParameter("par28", DbType.String, true, dtoSource.Kind));
                // par29 is the only WHERE parameter; if no row has that Id, the UPDATE changes
                // nothing and raises no error.
                cmd.Parameters.Add(dbContext.CreateParameter("par29", DbType.Int32, false, dtoSource.Id));

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw new ApplicationException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Rewrites only the SourcePath column and leaves all other columns as they are, so a
        /// source's kind-specific JSON can be stored without a full Update. For the RestApi kind it
        /// writes RestApiData, and for the OAuth2 kind it writes the OAuth2SourceData of an
        /// OAuth2Source.
        /// </summary>
        public static void UpdateOAuth2SourceData(DTO.Source dtoSource, DbContext dbContext)
        {
            using (var cmd = dbContext.CreateDbCommand("UPDATE Source " + "SET [SourcePath] = @par1 " + "WHERE [ID] = @par2;"))
            {
                if (dtoSource.Kind == SourceKind.RestApi)
                {
                    var jsonData = JsonConvert.SerializeObject(dtoSource.RestApiData);
                    cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, true, jsonData));
                }
                else if (dtoSource.Kind == SourceKind.OAuth2)
                {
                    var oauth2Source = dtoSource as DTO.OAuth2Source;
                    if (oauth2Source != null)
                    {
                        var jsonData = JsonConvert.SerializeObject(oauth2Source.OAuth2SourceData);
                        cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, true, jsonData));
                    }
                }
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.Int32, false, dtoSource.Id));

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw new ApplicationException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Writes every column except ID, which the database assigns. Parameters par1 to par28
        /// match the column list in order and are filled the same way as in Update, including the
        /// Kind-dependent SourcePath.
        /// </summary>
        private static void Insert(DTO.Source dtoSource, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand(
                "INSERT INTO Source (" +
                "[TransformationId], [SequenceNumber], [SourceName], [AutoLink], " +
                "[SourcePath], [Esi],[EsiXpath],[EsiRegexp]," +
                "[EsiNaming],[AuthenticationEnabled], [UserId], [PassWord], [ProxyEnabled], [ProxyAddress], [ProxyPort], " +
                "[ProxyAuthenticationEnabled], [ProxyUserName], [ProxyPassword], " +
                "[TimeoutSec], " +
                "[LastFetched], " +
                "[Server], " +
                "[ServerPort], " +
                "[Database], " +
                "[DatabasePassword], " +
                "[Workgroupfile], " +
                "[DatabaseType], " +
                "[TwitterAccountId], " +
                "[Kind]" +
                ") VALUES (" +
                "@par1, @par2, @par3, @par4, @par5, @par6, @par7, @par8, @par9, @par10, @par11, @par12, @par13, @par14, @par15, " +
                "@par16, @par17, @par18, @par19, @par20, @par21, @par22, @par23, @par24, @par25, @par26, @par27, @par28" +
                ") "))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, dtoSource.TransformationId));
                cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.Int32, false, dtoSource.SequenceNumber));
                cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.String, false, dtoSource.SourceName));
                cmd.Parameters.Add(dbContext.CreateParameter("par4", DbType.Boolean, false, dtoSource.AutoLink));
                if (dtoSource.Kind == SourceKind.RestApi)
                {
                    var jsonData = JsonConvert.SerializeObject(dtoSource.RestApiData);
                    cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, jsonData));
                }
                else if (dtoSource.Kind == SourceKind.OAuth2)
                {
                    var oauth2Source = dtoSource as DTO.OAuth2Source;
                    if (oauth2Source != null)
                    {
                        var jsonData = JsonConvert.SerializeObject(oauth2Source.OAuth2SourceData);
                        cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, jsonData));
                    }
                }
                else
                {
                    cmd.Parameters.Add(dbContext.CreateParameter("par5", DbType.String, true, dtoSource.SourcePath));
                }
                cmd.Parameters.Add(dbContext.CreateParameter("par6", DbType.Boolean, true, dtoSource.Esi));
                cmd.Parameters.Add(dbContext.CreateParameter("par7", DbType.String, true, dtoSource.EsiXpath));
                cmd.Parameters.Add(dbContext.CreateParameter("par8", DbType.String, true, dtoSource.EsiRegexp));
                cmd.Parameters.Add(dbContext.CreateParameter("par9", DbType.String, true, dtoSource.EsiNaming));
                cmd.Parameters.Add(dbContext.CreateParameter("par10", DbType.Boolean, false, dtoSource.AuthenticationEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par11", DbType.String, true, dtoSource.UserId));
                cmd.Parameters.Add(dbContext.CreateParameter("par12", DbType.String, true, dtoSource.PassWord));
                cmd.Parameters.Add(dbContext.CreateParameter("par13", DbType.Boolean, false, dtoSource.ProxyEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par14", DbType.String, true, dtoSource.ProxyAddress));
                cmd.Parameters.Add(dbContext.CreateParameter("par15", DbType.Int32, true, dtoSource.ProxyPort));
                cmd.Parameters.Add(dbContext.CreateParameter("par16", DbType.Boolean, false, dtoSource.ProxyAuthenticationEnabled));
                cmd.Parameters.Add(dbContext.CreateParameter("par17", DbType.String, true, dtoSource.ProxyUserName));
                cmd.Parameters.Add(dbContext.CreateParameter("par18", DbType.String, true, dtoSource.ProxyPassword));
                cmd.Parameters.Add(dbContext.CreateParameter("par19", DbType.Int32, true, dtoSource.TimeoutSec));
                cmd.Parameters.Add(dbContext.CreateParameter("par20", DbType.DateTime, true, dtoSource.LastFetched));
                cmd.Parameters.Add(dbContext.CreateParameter("par21", DbType.String, true, dtoSource.Server));
                cmd.Parameters.Add(dbContext.CreateParameter("par22", DbType.Int32, true, dtoSource.ServerPort));
                cmd.Parameters.Add(dbContext.CreateParameter("par23", DbType.String, true, dtoSource.Database));
                cmd.Parameters.Add(dbContext.CreateParameter("par24", DbType.String, true, dtoSource.DatabasePassword));
                cmd.Parameters.Add(dbContext.CreateParameter("par25", DbType.String, true, dtoSource.Workgroupfile));
                cmd.Parameters.Add(dbContext.CreateParameter("par26", DbType.String, true, dtoSource.DatabaseType));
                cmd.Parameters.Add(dbContext.CreateParameter("par27", DbType.Int32, true, dtoSource.TwitterAccountId));
                cmd.Parameters.Add(dbContext.CreateParameter("par28", DbType.String, true, dtoSource.Kind));
                try
                {
                    cmd.ExecuteNonQuery();
                    // GetIdentity is read right after the INSERT on the same context and stored in
                    // the DTO. A source saved with Id 0 might get 57 here, so a later Save of the
                    // same object goes to Update, and SaveList keeps the new row out of its
                    // delete.
                    dtoSource.Id = dbContext.GetIdentity();
                }
                catch (Exception e)
                {
                    throw new ApplicationException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Removes every source row of the transformation in one statement; no DTO or change log is
        /// involved.
        /// </summary>
        public static void DeleteByTransformationId(int transformationId, DbContext dbContext)
        {
            using (DbCommand cmd = dbContext.CreateDbCommand(
                "DELETE FROM [Source] WHERE [Source].[TransformationID] = @par1"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw new ApplicationException(e.Message, e);
                }
            }
        }
        #endregion
        /// <summary>
        /// Loads all sources of one transformation ordered by SequenceNumber, so the list order
        /// follows that column rather than ID. A transformationId with no rows gives an empty list,
        /// not null.
        /// </summary>
        internal static List<DTO.Source> GetByTransformationId(int transformationId, DbContext dbContext, int childLevel,
                                                   ChangeDetector changeLog)
        {
            List<DTO.Source> sources = new List<DTO.Source>();
            using (DbCommand cmd = dbContext.CreateDbCommand(
                "SELECT [ID], [TransformationId], [SequenceNumber], [SourceName], [AutoLink], [SourcePath], [Esi], [EsiXpath], [EsiRegexp], [EsiNaming], [AuthenticationEnabled], [UserId], [PassWord], [ProxyEnabled], [ProxyAddress], [ProxyPort], [ProxyAuthenticationEnabled], [ProxyUserName], [ProxyPassword], [TimeoutSec], [LastFetched], " +
                " [Server], " +
                " [ServerPort], " +
                " [Database], " +
                " [DatabasePassword], " +
                " [Workgroupfile], " +
                " [DatabaseType], " +
                " [TwitterAccountId], " +
                " [Kind] " +
                "FROM [Source] " +
                " WHERE [TransformationId] = @par1 " +
                " ORDER BY [SequenceNumber]"))
            {
                cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
                try
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read() == true)
                        {
                            // Every DTO in the list is built with the same childLevel and
                            // changeLog.
                            sources.Add(ReaderToDto(reader, dbContext, childLevel, changeLog));
                        }
                        return sources;
                    }
                }
                catch (Exception e)
                {
                    throw new ApplicationException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Expects the reader to be positioned on a row by a successful Read. Fields are fetched by
        /// column name, so the column order in the SELECT does not matter, but each named column
        /// must be present.
        /// </summary>
        private static DTO.Source ReaderToDto(DbDataReader reader, DbContext dbContext, int childLevel,
                                              ChangeDetector changeLog)
        {
            // A NULL Kind maps to Legacy; any non-null text goes through
            // SourceKindConvertor.ConvertToEnum.
            SourceKind sourceKind = reader.IsDBNull(reader.GetOrdinal("Kind")) ? SourceKind.Legacy : SourceKindConvertor.ConvertToEnum(((string)reader["Kind"]));

            //Kollar Sourcekind eftersom Oauth2Source skall ha extra egenskaper
            DTO.Source dtoSource;
            if (sourceKind == SourceKind.OAuth2)
                dtoSource = new OAuth2Source(changeLog);
            else 
                dtoSource = new DTO.Source(changeLog);


            // Kind is assigned first because the SourcePath branch below tests dtoSource.Kind.
            dtoSource.Kind = sourceKind;
            dtoSource.Id = dbContext.GetInt(reader["ID"]);
            dtoSource.TransformationId = dbContext.GetInt(reader["TransformationId"]);
            dtoSource.SequenceNumber = dbContext.GetInt(reader["SequenceNumber"]);
            dtoSource.SourceName = dbContext.GetString(reader["SourceName"]);
            dtoSource.AutoLink = dbContext.GetBool(reader["AutoLink"]);
            dtoSource.Esi = dbContext.GetBool(reader["Esi"]);
            dtoSource.EsiXpath = dbContext.GetString(reader["EsiXpath"]);
            dtoSource.EsiRegexp = dbContext.GetString(reader["EsiRegexp"]);
            dtoSource.EsiNaming = dbContext.GetString(reader["EsiNaming"]);
            dtoSource.AuthenticationEnabled = dbContext.GetBool(reader["AuthenticationEnabled"]);
            dtoSource.UserId = dbContext.GetString(reader["UserId"]);
            dtoSource.PassWord = dbContext.GetString(reader["PassWord"]);
            dtoSource.ProxyEnabled = dbContext.GetBool(reader["ProxyEnabled"]);
            dtoSource.ProxyAddress = dbContext.GetString(reader["ProxyAddress"]);
            // ProxyPort, LastFetched, ServerPort and TwitterAccountId are nullable in the DTO, so
            // NULL is checked first and a value is cast directly. The unboxing cast needs the
            // column to arrive as exactly int or DateTime.
            dtoSource.ProxyPort = reader.IsDBNull(reader.GetOrdinal("ProxyPort")) ? null : (int?) reader["ProxyPort"];
            dtoSource.ProxyAuthenticationEnabled = dbContext.GetBool(reader["ProxyAuthenticationEnabled"]);
            dtoSource.ProxyUserName = dbContext.GetString(reader["ProxyUserName"]);
            dtoSource.ProxyPassword = dbContext.GetString(reader["ProxyPassword"]);
            dtoSource.TimeoutSec = dbContext.GetInt(reader["TimeoutSec"]);
            dtoSource.LastFetched = reader.IsDBNull(reader.GetOrdinal("LastFetched")) ? null : (DateTime?) reader["LastFetched"];
            dtoSource.Server = dbContext.GetString(reader["Server"]);
            dtoSource.ServerPort = reader.IsDBNull(reader.GetOrdinal("ServerPort")) ? null : (int?)reader["ServerPort"];
            dtoSource.Database = dbContext.GetString(reader["Database"]);
            dtoSource.DatabasePassword = dbContext.GetString(reader["DatabasePassword"]);
            dtoSource.Workgroupfile = dbContext.GetString(reader["Workgroupfile"]);
            dtoSource.DatabaseType = dbContext.GetString(reader["DatabaseType"]);
            dtoSource.TwitterAccountId = reader.IsDBNull(reader.GetOrdinal("TwitterAccountId")) ? null : (int?) reader["TwitterAccountId"];
            // SourcePath is read once and then interpreted by Kind, mirroring the writes in Insert
            // and Update.
            var sourcePath = dbContext.GetString(reader["SourcePath"]);
            if (dtoSource.Kind == SourceKind.RestApi)
            {
                // A column holding the JSON text null deserializes to null, and RestApiData is
                // then left unset.
                var restApiData = JsonConvert.DeserializeObject<RestApiData>(sourcePath);
                if (restApiData != null)
                {
                    // The nested objects receive the DTO's own DataChangedDetector, so parent and
                    // nested data use one detector; this happens before the object is attached to
                    // the DTO.
                    restApiData.DataChangedDetector = dtoSource.DataChangedDetector;
                    restApiData.Oauth2Data.DataChangedDetector = dtoSource.DataChangedDetector;
                    dtoSource.RestApiData = restApiData;
                }
            }
            else if (dtoSource.Kind == SourceKind.OAuth2)
            {
                var oauth2Source = dtoSource as OAuth2Source;
                if (oauth2Source != null)
                {
                    // Same pattern as the RestApi branch, with OAuth2SourceData and its Oauth2Data
                    // getting the parent's detector.
                    var oauth2SourceData = JsonConvert.DeserializeObject<OAuth2SourceData>(sourcePath);
                    if (oauth2SourceData != null)
                    {
                        oauth2SourceData.DataChangedDetector = dtoSource.DataChangedDetector;
                        oauth2SourceData.Oauth2Data.DataChangedDetector = dtoSource.DataChangedDetector;
                        oauth2Source.OAuth2SourceData = oauth2SourceData;
                    }
                }
            }
            else
            {
                // Only kinds other than RestApi and OAuth2 receive the raw column text; for those
                // two kinds, the DTO's SourcePath stays at whatever the constructor left.
                dtoSource.SourcePath = sourcePath;
            }
            return dtoSource;
        }

        /// <summary>
        /// Saves each source under the transformation's Id, then deletes the transformation's rows
        /// whose IDs are not in the collection, all on the caller's context and under the class
        /// lock. For example, if the database holds sources 5, 7 and 9 for transformation 3 and the
        /// collection has 5, 9 and a new source, the new one is inserted (say as 12) and the delete
        /// removes only 7.
        /// </summary>
        internal static void SaveList(DTO.Transformation dtoTransformation, DbContext dbContext)
        {
            lock (DummyObjectForLocking)
            {
                foreach (DTO.Source dtoSource in dtoTransformation.Sources)
                {
                    // Set before Save, so inserted rows and updated rows are both written with the
                    // transformation's current Id.
                    dtoSource.TransformationId = dtoTransformation.Id;
                    //Clear out access token will make sure we always try to get an access token when job is executed
                    if (dtoSource.Kind == SourceKind.RestApi && dtoSource.RestApiData != null &&
                        dtoSource.RestApiData.OAuth2Enabled && dtoSource.RestApiData.Oauth2Data != null)
                        dtoSource.RestApiData.Oauth2Data.AccessToken = null;

                    Save(dtoSource, dbContext);
                }
                //Delete Sources all Sources that was present in the database (filtered by transformationId) but was not in the collection.
                StringBuilder sql = new StringBuilder("DELETE FROM [Source] " +
                                                      "WHERE [TransformationID] = " +
                                                      dtoTransformation.Id.ToString() +
                                                      " AND [ID] NOT IN (");
                // The ID list is built after the save loop, so newly inserted sources already hold
                // their identity values and are kept.
                foreach (DTO.Source source in dtoTransformation.Sources)
                {
                    sql.Append(source.Id.ToString() + ", ");
                }
                // The closing 0 ends the list after the last ", " and keeps the IN list non-empty.
                // Ids 5 and 12 give NOT IN (5, 12, 0), and an empty collection gives NOT IN (0),
                // which removes every row of the transformation whose ID is not 0.
                sql.Append("0)");
                using (DbCommand cmd = dbContext.CreateDbCommand(sql.ToString()))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException(e.Message, e);
                    }
                }
            }
        }

        /// <summary>
        /// Opens and disposes its own context; both the job call and the Source update run on it,
        /// and the code opens no transaction of its own.
        /// </summary>
        public static void ResetTwitterAccount(DTO.TwitterAccount twitterAccount)
        {
            using (var dataBase = DataBaseSupport.CreateDbContext())
            {
                // Runs before the sources lose their account reference, so it still sees the
                // account as linked.
                DAL.Job.DisableJobsByTwitterAccount(twitterAccount, dataBase);
                using (DbCommand sourceCommand = dataBase.CreateDbCommand("UPDATE Source " +
                                                                          "   SET TwitterAccountID = NULL " +
                                                                          " WHERE TwitterAccountID = @par1"))
                {
                    // After this update, sources that pointed at the account keep all other
                    // settings with TwitterAccountID set to NULL.
                    sourceCommand.Parameters.Add(dataBase.CreateParameter("par1", DbType.Int32, false,
                                                                        twitterAccount.Id));
                    try
                    {
                        sourceCommand.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException(e.Message, e);
                    }
                }
            }
        }

        /// <summary>
        /// Opens and disposes its own context and, unlike ResetTwitterAccount, makes no call on
        /// DAL.Job; only Source rows change.
        /// </summary>
        public static void ResetFacebookAccount(DTO.FacebookAccount facebookAccount)
        {
            using (var dataBase = DataBaseSupport.CreateDbContext())
            {
                // Every source that referred to the account keeps its other settings and has its
                // FacebookAccountID set to NULL.
                using (DbCommand sourceCommand = dataBase.CreateDbCommand("UPDATE Source " +
                                                                          "   SET FacebookAccountID = NULL " +
                                                                          " WHERE FacebookAccountID = @par1"))
                {
                    sourceCommand.Parameters.Add(dataBase.CreateParameter("par1", DbType.Int32, false,
                                                                        facebookAccount.Id));
                    try
                    {
                        sourceCommand.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException(e.Message, e);
                    }
                }
            }
        }
    }
}
