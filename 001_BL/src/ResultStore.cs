using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using DAL;
using DTO.Enums;
using Cylerio.CommonLibrary.Database;
using Cylerio.CommonLibrary.Extensions;
using CalvoMex;
using CalvoMex.ApiStream;
using BL.Transformations;
using DatabaseType = Cylerio.CommonLibrary.Database.DatabaseType;

namespace BL
{
	// This class handles the storage of all received results.
	//
	// KNOWN LIMITATIONS:
	// - Array's are completely skipped
	// - The first four characters of parameters are changes to "par1", "par2" etc. So extra or more excactly defined parameters don't work!
	// - Only numeric and string ID field types are tested. Other types are likely to crash...
	// - The parameter names are renumbered at every insert event. If an error occurs, the error messages are wrong/off.
	// - Only MySQL has been really tested...
	public class ResultStore: IResultStore, IDisposable
	{
		private readonly DatabaseType			_npDatabaseType;			// enum for our database factory
		private readonly string					_idElement;					// xml element or xml attribute name
		private readonly string					_idField;					// our database field name (NOT the delimited version!)
		private readonly string					_idDatatype;				// our database field type ("Numeric" or "String" for now)
		private readonly string					_insertQuery;				// our database query template
		private readonly string					_tableName;					// extracted from query template (using initial reqular expression)
		private readonly DatabaseFactory		_dbf;						// our dbfactory for managing the db connection
		private readonly DbConnection			_dbConnection;				// our db connection


		public ResultStore(DTO.Transformation transformation)
		{
			// Validation runs first so the Find calls below can assume the DbConnection,
			// TdTable and TdInsertQuery filters exist.
			if (!string.IsNullOrWhiteSpace(Twitter2Database.Validate(transformation)))
				throw new ArgumentException("invalid transformation", nameof(transformation));

            DTO.Filter filterDb = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.DbConnection);

			// get database storage related properties from the transformation
			DTO.Enums.DatabaseType databaseType = Common.GetEnumFromDescription<DTO.Enums.DatabaseType>(filterDb.GetPropertyByEnum(PropertyDefName.XdDbType).PropertyValue);
			string dbHost		= filterDb.GetPropertyByEnum(PropertyDefName.XdServer).PropertyValue;
			string dbPortNr		= filterDb.GetPropertyByEnum(PropertyDefName.XdServerPort).PropertyValue;
			string dbFileOrName	= filterDb.GetPropertyByEnum(PropertyDefName.XdDatabase).PropertyValue;
			string dbPassword	= filterDb.GetPropertyByEnum(PropertyDefName.XdDbPassword).PropertyValue;
			string dbSysFile	= filterDb.GetPropertyByEnum(PropertyDefName.XdWorkgroupFile).PropertyValue;
			string dbUid		= filterDb.GetPropertyByEnum(PropertyDefName.XdUserId).PropertyValue;
			string dbPwd		= filterDb.GetPropertyByEnum(PropertyDefName.XdPassword).PropertyValue;
			
            // get and parse out  properties from the transformation
            DTO.Filter filterAppendRow = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.TdTable);
			
			_idElement			= filterAppendRow.GetPropertyByEnum(PropertyDefName.XdIdElement).PropertyValue;
			// Strips one surrounding angle bracket pair, so "<id>" and "id" both match the element
			// name "id".
			_idElement			= Regex.Replace(_idElement, "^\\<", "");
			_idElement			= Regex.Replace(_idElement, "\\>$", "");
			
			_idField			= filterAppendRow.GetPropertyByEnum(PropertyDefName.XdIdColumn).PropertyValue;
			// Strips square brackets so the plain field name can be wrapped in the delimiters of
			// the target database later.
			_idField			= Regex.Replace(_idField, "^\\[", "");
			_idField			= Regex.Replace(_idField, "\\]$", "");
			
			_idDatatype			= filterAppendRow.GetPropertyByEnum(PropertyDefName.XdIdDatatype).PropertyValue;

            // HACK: Take the custom query out of the parameter
            DTO.Filter filterCustomQuery = transformation.Filters.Find(f => f.FilterDefNameAsEnum == FilterDefName.TdInsertQuery);
			// The query is kept as a template; placeholders such as <name> or <user@id> are
			// replaced per message in Write.
			_insertQuery		= filterCustomQuery.GetPropertyByEnum(PropertyDefName.TdInsertQuery).PropertyValue;

			string dbString;

			switch (databaseType)
			{
				case DTO.Enums.DatabaseType.Access:
				case DTO.Enums.DatabaseType.Access2007:
					_npDatabaseType = (databaseType == DTO.Enums.DatabaseType.Access) ? DatabaseType.MicrosoftAccessJETEngine : DatabaseType.MicrosoftAccessACEEngine;
					if (_npDatabaseType == DatabaseType.MicrosoftAccessJETEngine)
					{
						dbString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + dbFileOrName + ";";
					}
					else
					{
						dbString ="Provider=Microsoft.ACE.OLEDB.12.0;Data source=" + dbFileOrName + ";";
					}
					// The database password and the system database file are only added when
					// filled in; blank values leave them out of the connection string.
					if (!dbPassword.IsNullOrBlanc()) dbString += "Jet OLEDB:Database Password=" + dbPassword + ";";
					if (!dbSysFile.IsNullOrBlanc())
					{
						dbString += "Jet OLEDB:System database=" + dbSysFile + ";";
						dbString += "User Id=" + dbUid + ";";
						dbString += "Password=" + dbPwd + ";";
					}
					break;
				case DTO.Enums.DatabaseType.MsSql:
					_npDatabaseType = DatabaseType.MicrosoftSQLServer;
					dbString = "Server=" + dbHost + ";Initial Catalog=" + dbFileOrName + ";User Id=" + dbUid + ";Password=" + dbPwd + ";";
					// A blank user id switches to integrated Windows authentication, while the
					// empty User Id and Password stay in the string.
					if (dbUid.IsNullOrBlanc()) dbString += "Integrated Security=SSPI;Persist Security Info=False;";
					break;
				case DTO.Enums.DatabaseType.MySql:
					_npDatabaseType = DatabaseType.MySql;
					dbString = "Server=" + dbHost + ";Database=" + dbFileOrName + ";Uid=" + dbUid + ";Pwd=" + dbPwd + ";";
					int dbPort;
					// The port is added only when it parses as a whole number; otherwise the
					// driver's default port applies.
					if (Int32.TryParse(dbPortNr, out dbPort)) dbString += "Port=" + dbPortNr + ";";
					break;
				default:
					throw new ArgumentException("Invalid databasetype in transformation");
			}

			// create our database connection and object
			_dbf = new DatabaseFactory(_npDatabaseType);
			_dbConnection = _dbf.CreateDbConnection();

			_dbConnection.ConnectionString = dbString;

			// dertermine the table generically
			_tableName = Regex.Match(_insertQuery, "INSERT INTO [\\W]*([\\w]+)[\\W]*\\s.+", RegexOptions.IgnoreCase).Groups[1].Value;
			// The table name is needed for the duplicate check, so a query the regex cannot parse
			// fails here rather than on the first message.
			if (string.IsNullOrWhiteSpace(_tableName)) throw new ApplicationException("Table name couldn't be extracted from the insert query");
		}

		// cleanly makes sure the database is closed
		public void Close()
		{
			// Safe to call repeatedly; Write calls it both inside the lock and again in finally.
			if (_dbConnection != null && _dbConnection.State != ConnectionState.Closed) _dbConnection.Close();
		}

		// the hard part :-)
		public string Write(JSONObject jsonObject, CancellationToken token)
		{
			StringBuilder errorSb = new StringBuilder();
			
			try
			{
				// Cancellation is checked before each expensive step; the
				// OperationCanceledException is caught below and returned as error text.
				token.ThrowIfCancellationRequested();
				
				// first convert to JSON and XML
				XmlDocument xmlDoc = Utils.JsonToXml(jsonObject, "root");
				
				// Note: The connection must be locked because the service framework is running asynchronous and can push simultaneous updates...
				lock (_dbConnection)
				{
                    // One shared connection serves all threads, so opening, counting, inserting
                    // and closing all happen inside this lock.
                    using (DbCommand cmdInsert = _dbConnection.CreateCommand())
					{
						// create a copy of our insert template so we can change it on the fly without upsetting other threads
						string insertQuery = Regex.Replace(_insertQuery, ";$", "");

						// extract the root element, which should be it's first childnode
						XmlNode root = xmlDoc.GetElementsByTagName("root")[0];

						// Stays empty when no element or attribute matches the identifier name;
						// the count then runs against an empty value.
						string idValue = "";

						// loop through all childnodes of the root element; for the time being we do not dive deeper than one level!
						foreach (XmlNode xmlNode in root.ChildNodes)
						{
							// Only direct children of root are mapped; deeper nesting is never
							// substituted into the query.
							token.ThrowIfCancellationRequested();
							
							// Check if this is our identifying element or make sure we have an attribute or something critical; if not, we don't
							// append the row to the database because it already exists
							if (xmlNode.Name.Equals(_idElement, StringComparison.InvariantCultureIgnoreCase)) idValue = xmlNode.InnerXml;

							// replace all elements in our insert template
							string regularExpression = @"\<" + xmlNode.Name + @"\>";
							if (Regex.IsMatch(insertQuery, regularExpression, RegexOptions.IgnoreCase))
							{
								// Parameter names come from the current parameter count, so the
								// first match is always par1, the second par2, and so on per
								// message.
								string parameterName = "par" + (cmdInsert.Parameters.Count + 1);
								string parameterValue = xmlNode.InnerXml;
								DbType parameterType = DAL.Common.GuessDbType(insertQuery, xmlNode.Name, parameterValue);
								cmdInsert.Parameters.Add(_dbf.CreateParameter(parameterName, parameterType, 0, ParameterDirection.Input, 0, 0, "", DataRowVersion.Current, true, parameterValue));
								// Every occurrence of the placeholder becomes the same parameter,
								// so one value may be used more than once.
								insertQuery = Regex.Replace(insertQuery, regularExpression, "@" + parameterName, RegexOptions.IgnoreCase);
								// Removes quotes around a placeholder written as '<name>', which
								// would otherwise turn the parameter into a string literal.
								insertQuery = Regex.Replace(insertQuery, @"\'\@" + parameterName + @"\'", "@" + parameterName);
							}

							// replace all attributes in our insert template
							foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
							{
								token.ThrowIfCancellationRequested();

								// Check if this is our identifying element or make sure we have an attribute or something critical; if not, we don't
								// append the row to the database because it already exists
								if ((xmlNode.Name + "@" + xmlAttribute.Name).Equals(_idElement, StringComparison.InvariantCultureIgnoreCase)) idValue = xmlAttribute.Value;

								// Attributes are referenced as <element@attribute>, e.g.
								// <user@id>.
								regularExpression = @"\<" + xmlNode.Name + @"\@" + xmlAttribute.Name + @"\>";
								if (Regex.IsMatch(insertQuery, regularExpression, RegexOptions.IgnoreCase))
								{
									string parameterName = "par" + (cmdInsert.Parameters.Count + 1);
									string parameterValue = xmlAttribute.Value;
									DbType parameterType = DAL.Common.GuessDbType(insertQuery, xmlNode.Name + "@" + xmlAttribute.Name, parameterValue);
									cmdInsert.Parameters.Add(_dbf.CreateParameter(parameterName, parameterType, 0, ParameterDirection.Input, 0, 0, "", DataRowVersion.Current, true, parameterValue));
									insertQuery = Regex.Replace(insertQuery, regularExpression, "@" + parameterName, RegexOptions.IgnoreCase);
									insertQuery = Regex.Replace(insertQuery, @"\'\@" + parameterName + @"\'", "@" + parameterName);
								}
							}
						}

						// open the database for usage
						_dbConnection.Open();

						// first make sure this entry doesn't exist in the database by doing a count on the ID field
						string delimitedIdField = DAL.Common.GetFieldDelimiterOpen(_npDatabaseType) + _idField + DAL.Common.GetFieldDelimiterClose(_npDatabaseType);
						// Deduplication is done by counting rows with the same identifier; the
						// value is bound as its own par1 on a separate command.
						string queryCount = "SELECT COUNT(*) FROM " + DAL.Common.GetFieldDelimiterOpen(_npDatabaseType) + _tableName + DAL.Common.GetFieldDelimiterClose(_npDatabaseType) + " WHERE " + delimitedIdField + " = @par1";

						// do the actual query
						bool doInsert;
                        using (DbCommand cmdCount = _dbConnection.CreateCommand())
						{
							cmdCount.CommandText = queryCount;
							// Only "numeric" (any casing) binds as a number; every other type is
							// bound as a string.
							cmdCount.Parameters.Add(_dbf.CreateParameter("par1", _idDatatype.ToLower() == "numeric" ? DbType.VarNumeric : DbType.String, 0, ParameterDirection.Input, 0, 0, "", DataRowVersion.Current, false, idValue));
							token.ThrowIfCancellationRequested();
							// ExecuteScalar's result goes through ToString and parsing, which
							// copes with providers that return the count as int, long or decimal.
							long count = Int64.Parse(cmdCount.ExecuteScalar().ToString());
							// An existing identifier skips the insert silently; no error text is
							// produced for duplicates.
							doInsert = (count == 0);
						}

						// run our query
						if (doInsert)
						{
							cmdInsert.CommandText = insertQuery;
							try
							{
								token.ThrowIfCancellationRequested();
								cmdInsert.ExecuteNonQuery();
							}
							catch (OleDbException e)
							{
								// Only OLE DB errors from the insert are kept here; any other
								// exception reaches the outer catch.
								errorSb.AppendLine(e.Message);
							}
						}

						// make sure the connection is cleanly closed to prevent unwanted errors afterwards
						Close();
					}
				}
			}
			catch (Exception e)
			{
				errorSb.AppendLine(Common.ExceptionToString(e));
			}
			finally
			{
				Close();
			}

			// An empty string means success, including when the row was skipped as a duplicate.
			return errorSb.ToString();
		}


		// dispose of this object
		public void Dispose()
		{
			// Only closes the connection; the connection object itself is not disposed here.
			Close();
		}
	}
}
