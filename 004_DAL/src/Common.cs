/*
 * Static data-access helpers for clearing whole tables by group, inserting DataTable rows,
 * exporting a table as XML, resetting the job change counter, pruning log tables by ID, listing
 * enum members, picking SQL dialect details per database type, guessing a parameter type from
 * text, and keeping a heartbeat timestamp in MainConfiguration. Public methods that touch the
 * database open a context with DataBaseSupport.CreateDbContext, pass it to an internal overload of
 * the same name and dispose it on return. Internal callers pass their own context, so several
 * steps share one connection. Command failures are rethrown as ApplicationException with the
 * original as inner exception, except database errors in DeleteOverflow, which are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Cylerio.CommonLibrary.Database;
using Cylerio.CommonLibrary.Extensions;
using DTO;
using DTO.Enums;
using DatabaseType = Cylerio.CommonLibrary.Database.DatabaseType;

namespace DAL
{
    public static class Common
    {
        /// <summary>
        /// deletes specified tables
        /// </summary>
        public static void DeleteTablesByKind(bool includeMainConfiguration, bool includeJobs, bool includeLogfiles, bool includePropertyDefaults)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                DeleteTablesByKind(includeMainConfiguration, includeJobs, includeLogfiles, includePropertyDefaults, dbContext);
            }
        }
      
        /// <summary>
        /// Each flag adds an independent group of tables; with all four false nothing runs. Because
        /// DeleteTableByName throws on the first failure, tables later in the sequence stay
        /// untouched when an earlier delete fails.
        /// </summary>
        internal static void DeleteTablesByKind(bool includeMainConfiguration, bool includeJobs, bool includeLogfiles, bool includePropertyDefaults, DbContext dbContext)
        {
            // The job group clears its tables in this fixed order, with Job last.
            if (includeJobs)
            {
                DeleteTableByName("source", dbContext);
                DeleteTableByName("twitteraccount", dbContext);
                DeleteTableByName("property", dbContext);
                DeleteTableByName("filter", dbContext);
                DeleteTableByName("resultlog", dbContext);
                DeleteTableByName("transformation", dbContext);
                DeleteTableByName("Job", dbContext);
            }
            if (includeMainConfiguration)
            {
                DeleteTableByName("MainConfiguration", dbContext);
            }
            // ResultLog is also in the job group, so with both flags set it is cleared twice; the
            // second delete just affects no rows.
            if (includeLogfiles)
            {
                DeleteTableByName("EventLog", dbContext);
                DeleteTableByName("ResultLog", dbContext);
            }
            if (includePropertyDefaults)
            {
                DeleteTableByName("PropertyDefault", dbContext);
            }
        }

        /// <summary>
        /// The name goes between brackets as given, so only the fixed literal names above are
        /// passed in. Any failure is rethrown with the table name in the message.
        /// </summary>
        private static void DeleteTableByName(string table, DbContext dbContext)
        {
            var qry = "DELETE FROM [" + table + "]";
            using (var cmd = dbContext.CreateDbCommand(qry))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Error deleting table [" + table + "]: " + ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// fills a specified table with values of a DataTable
        /// </summary>
        /// <param name="dataTable">name of the columns must be the same as the name in Database</param>
        public static void FillTableFromDataTable(DataTable dataTable)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                FillTableFromDataTable(dataTable, dbContext);
            }
        }


      
        internal static void FillTableFromDataTable(DataTable dataTable, DbContext dbContext)
        {
			// Identity insert is enabled for every table whose name does not contain
			// "PropertyDefault", so the ID values carried in the data are written as they are on
			// SQL Server.
			var setIdentityInsert = false;
			if (!dataTable.TableName.Contains("PropertyDefault"))
				setIdentityInsert = true;
			foreach (DataRow row in dataTable.Rows)
			{
				var columns = new StringBuilder("");
				var values = new StringBuilder("");
				var qry = new StringBuilder("");

				var parameterises = new List<DbParameter>();
				foreach (DataColumn column in dataTable.Columns)
				{
					if (columns.Length > 0)
					{
						columns.Append(", ");
						values.Append(", ");
					}

					var datatype = column.DataType;
					var value = row[column];
					var columnname = column.ColumnName;

					columns.Append("[" + columnname + "]");
					values.Append("@par" + columnname);
					// add as parameterized query:

					if (datatype == typeof(string)) //nvarchar
					{
						// Non-blank strings have each bare newline replaced by
						// Environment.NewLine; blank or null values pass through unchanged.
						if (!value.ToString().IsNullOrBlanc())
							value = value.ToString().Replace("\n", Environment.NewLine);
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.String, true, value));
						continue;
					}
					if (datatype == typeof(byte) || datatype == typeof(sbyte)) //tinyint
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.Byte, true, value));
						continue;
					}
					if (datatype == typeof(short)) //smallint
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.Int16, true, value));
						continue;
					}
					if (datatype == typeof(int)) //integer
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.Int32, true, value));
						continue;
					}
					if (datatype == typeof(long)) //bigint
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.Int64, true, value));
						continue;
					}
					if (datatype == typeof(decimal)) //decimal, money, smallmoney
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.Decimal, true, value));
						continue;
					}
					if (datatype == typeof(bool))
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.Boolean, true, value));
						continue;
					}
					if (datatype == typeof(DateTime)) //datetime, smalldatetime
					{
						parameterises.Add(dbContext.CreateParameter("par" + columnname, DbType.DateTime, true, value));
						continue;
					}
					// Any other column type, for example double, Guid or byte[], aborts the import
					// at this row.
					throw new ApplicationException("unknown valuetype in xml-file: " + datatype);
				}

				// SQL Server allows explicit identity values only while IDENTITY_INSERT is on for
				// that table in the session, so ON and OFF wrap the INSERT in the same batch.
				// Other database types get the plain INSERT.
				if (dbContext.CurrentDatabaseType == DatabaseType.Microsoft && setIdentityInsert)
					qry.Append("SET IDENTITY_INSERT " + dataTable.TableName + " ON; ");

				qry.Append("INSERT INTO ").Append(dataTable.TableName).Append(" (").Append(columns).Append(") VALUES (").Append(values).Append(")");
				if (dbContext.CurrentDatabaseType == DatabaseType.Microsoft && setIdentityInsert)
					qry.Append("; SET IDENTITY_INSERT " + dataTable.TableName + " OFF; ");

				using (var cmd = dbContext.CreateDbCommand(qry.ToString()))
				{
					// The parameters are attached in column order, matching the @par names written
					// into the VALUES list.
					cmd.Parameters.AddRange(parameterises.ToArray());
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						throw new ApplicationException(ex.Message, ex);
					}
				}
			}
		}

        /// <summary>
        /// returns an xml-representation of a database table or view
        /// </summary>
        /// <param name="tableName">name of table with namespace</param>
        /// <param name="orderBy">columnname</param>
        public static XmlReader XmlReaderFromTable(string tableName, string orderBy)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return XmlReaderFromTable(tableName, orderBy, dbContext);
            }
        }

        /// <summary>
        /// Loads the whole result into memory and returns an XmlReader over that buffer, so the
        /// reader stays usable after the public overload disposes the context.
        /// </summary>
        internal static XmlReader XmlReaderFromTable(string tableName, string orderBy, DbContext dbContext)
        {
            var ms = new MemoryStream();
            // Closing brackets in the name are doubled so the name stays inside one bracketed
            // identifier; for example, a]b becomes [a]]b].
            var qry = "SELECT * FROM [" + tableName?.Replace("]", "]]") + "]";
            if (!orderBy.IsNullOrBlanc())
            {
                // The ORDER BY text may contain only word characters, brackets, dots, commas and
                // whitespace. "[Key], ID" passes, while anything containing a semicolon, quote or
                // parenthesis is rejected before the query is built.
                if (!System.Text.RegularExpressions.Regex.IsMatch(orderBy, @"^[\w\[\]\.,\s]+$"))
                    throw new ApplicationException("invalid order by clause: " + orderBy);
                qry += " ORDER BY " + orderBy;
            }
            using (var cmd = dbContext.CreateDbCommand(qry))
            {
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        // The DataTable is named and namespaced after the table, and WriteSchema
                        // embeds the column definitions so the column types travel with the rows.
                        var dt = new DataTable(tableName) { Namespace = tableName };
                        dt.Load(reader, LoadOption.OverwriteChanges);
                        dt.WriteXml(ms, XmlWriteMode.WriteSchema);
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(ex.Message, ex);
                }
            }
            // The stream is rewound after writing; otherwise the reader would start at the end and
            // see no content.
            ms.Position = 0;
            return XmlReader.Create(ms);
        }

      
        /// <summary>
        /// resets the counter of changed jobs to zero  
        /// </summary>
        /// <returns>number of changed jobs</returns>
        public static int ResetJobChangeCount()
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return ResetJobChangeCount(dbContext);
            }
        }

        /// <summary>
        /// Reads the JobChangeCount entry and sets it to "0". Job.ResetChangeCount then clears the
        /// per-job counts in the same context, and the entry is saved after that. If the
        /// JobChangeCount entry does not exist, this fails before anything is reset.
        /// </summary>
        internal static int ResetJobChangeCount(DbContext dbContext)
        {
            var mc = MainConfiguration.GetByKey(MainConfigKey.JobChangeCount.ToString(), dbContext);
            mc.Value = @"0";
            Job.ResetChangeCount(dbContext);
            MainConfiguration.UpdateValue(mc, dbContext);
            return Int32.Parse(mc.Value);
        }

        /// <summary>
        /// Keeps a log table bounded by ID distance: rows more than maxCount IDs behind lastId are
        /// deleted. The delete runs only on every tenth of maxCount. Example: maxCount 500 gives a
        /// step of 50; lastId 1000 deletes ID &lt; 500, while lastId 1001 does nothing. With
        /// maxCount below 10 the step is 1, so every call prunes. DbException is caught and
        /// dropped, so a failed prune is not reported to the caller; other exceptions are wrapped.
        /// </summary>
        internal static void DeleteOverflow(DbContext dbContext, string tableName, int maxCount, int lastId)
        {
            // maxCount==-1 : unlimited
            // maxCount==0 : log disabled - deleted completely
            // lastId==-1 : no id delivered for check
            if (maxCount == -1 ||
                maxCount == 0 ||
                lastId == -1)
                return;
            // Dont delete all the time..
            if (lastId % Math.Max(1, maxCount / 10) != 0)
                return;
            // delete outdated items
            var qry = "DELETE FROM [" + tableName + "] WHERE [ID] < " + (lastId - maxCount);
            using (var cmd = dbContext.CreateDbCommand(qry))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (DbException)
                {
                    // Incoherent internal error / no correction possible
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("DeleteOverflow: " + ex.Message, ex);
                }
            }
        }

        // returns all enums of enumtype as commaseparated list (key)
        internal static string GetNamelistFromEnum(Type enumtype)
        {
            return GetListFromEnum(enumtype, true);
        }

        /// <summary>
        /// Same as GetNamelistFromEnum, but lists the DescriptionAttribute texts instead of the
        /// member names.
        /// </summary>
        internal static string GetDescriptionlistFromEnum(Type enumtype)
        {
            return GetListFromEnum(enumtype, false);
        }

        /// <summary>
        /// Every member must carry a DescriptionAttribute, even for the name list, because both
        /// maps are built first; a missing one throws. Two members sharing a value give the same
        /// name and make ToDictionary throw. Example: A with description "Alpha" and B with "Beta"
        /// yield "A,B" or "Alpha,Beta". The leading comma is cut off at the end, which throws on an
        /// enum with no members.
        /// </summary>
        private static string GetListFromEnum(Type enumtype, bool key)
        {
            IDictionary<string, string> values = Enum.GetValues(enumtype).Cast<Enum>().ToDictionary(ie => ie.ToString(),
                ie => ((DescriptionAttribute)enumtype.GetMember(ie.ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description);
            var result = "";
            foreach (var value in values)
                result += "," + (key ? value.Key : value.Value);
            return result.Substring(1);
        }

        /// <summary>
        /// Gives the literal written into SQL text for a boolean: "1" or "0" for SQL Server and
        /// MySQL, "True" or "False" for any other database type.
        /// </summary>
        internal static string GetBoolValue(DatabaseType databaseType, bool boolValue)
        {
            string result;
            switch (databaseType)
            {
                case DatabaseType.Microsoft:
                    result = boolValue ? "1" : "0";
                    break;
                case DatabaseType.MySql:
                    result = boolValue ? "1" : "0";
                    break;
                default:
                    result = boolValue ? "True" : "False";
                    break;
            }
            return result;
        }

        public static string GetFieldDelimiterOpen(DatabaseType databaseType)
        {
            var delimiters = GetFieldDelimiters(databaseType);
            return delimiters[0].ToString();
        }

        public static string GetFieldDelimiterClose(DatabaseType databaseType)
        {
            var delimiters = GetFieldDelimiters(databaseType);
            return delimiters[1].ToString();
        }


        /// <summary>
        /// Returns a two-character string whose first character opens and second closes an
        /// identifier: backticks for MySQL, square brackets for every other type.
        /// </summary>
        private static string GetFieldDelimiters(DatabaseType databaseType)
        {
            switch (databaseType)
            {
                case DatabaseType.Microsoft:
                    return @"[]";
                case DatabaseType.MySql:
                    return @"``";
                default:
                    return @"[]";
            }
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. A placeholder written as
        /// '&lt;name&gt;' inside quotes in the query forces String. After that the order is: date,
        /// yes/no/true/false, small numbers, Int32, Int64, Double, and finally String. "300" misses
        /// the small-number check and becomes Int32, "3000000000" becomes Int64, "1.5" reaches
        /// Double, and "abc" falls through to String. A null value gets past the date test and
        /// throws at Trim.
        /// </summary>
        public static DbType GuessDbType(string sqlQuery, string name, string value)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(sqlQuery, @"\'\<" + name + @"\>\'", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return DbType.String;

            // DateTime
            DateTime dateTime;
            if (DateTime.TryParse(value, out dateTime))
                return DbType.DateTime;

            // Boolean
            if (System.Text.RegularExpressions.Regex.IsMatch(value.Trim(), @"^(yes|no|true|false)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return DbType.Boolean;

            // Byte
            byte byteValue;
            if (byte.TryParse(value, out byteValue))
                return DbType.SByte;

            // Int
            int intValue;
            if (Int32.TryParse(value, out intValue))
                return DbType.Int32;

            // Long
            long longValue;
            if (Int64.TryParse(value, out longValue))
                return DbType.Int64;

            // Double
            double doubleValue;
            if (Double.TryParse(value, out doubleValue))
                return DbType.Double;

            // Default to String
            return DbType.String;
        }

        #region ConnectionClient Lifeness

        /// <summary>
        /// Writes the current UTC time as Unix seconds into ServiceConnectTimestamp. GetTimestamp
        /// reads the same entry, so its age in seconds is ToUnixTime(DateTime.UtcNow) minus that
        /// value.
        /// </summary>
        public static void UpdateTimestamp()
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                var value = MainConfiguration.GetByKey(MainConfigKey.ServiceConnectTimestamp.ToString(), dbContext);
                value.Value = ToUnixTime(DateTime.UtcNow).ToString();
                MainConfiguration.UpdateValue(value, dbContext);
            }
        }

        /// <summary>
        /// Throws if the stored value is not a whole number.
        /// </summary>
        public static long GetTimestamp()
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return Convert.ToInt64(MainConfiguration.GetByKey(MainConfigKey.ServiceConnectTimestamp.ToString(), dbContext).Value);
            }
        }


        /// <summary>
        /// Subtracts the Unix epoch and rounds the seconds to the nearest whole value; for example,
        /// 00:01:30 on the epoch day gives 90. DateTime subtraction ignores Kind, so a local time
        /// is treated as if it were UTC.
        /// </summary>
        public static long ToUnixTime(this DateTime date)
        {
            var epoch = new DateTime(1970, 01, 01, 00, 00, 00, DateTimeKind.Utc);
            return Convert.ToInt64((date - epoch).TotalSeconds);
        }

        #endregion ConnectionClient Lifeness
    }
}
