/*
 * Tracks, per transformation, which items identified by a unique ID string have been executed,
 * using the ExecutedItem table created by DbConvertor23To24. Each public method opens its own
 * context, delegates to the internal overload and disposes the context. Each internal overload
 * runs one parameterized statement and rethrows any failure as ApplicationException. ItemExists
 * and GetByTransformationId read records, Insert adds one, and the three delete methods remove
 * records per transformation, per item or by age.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DTO;

namespace DAL
{
    public static class ExecutedItem
    {
        #region Public Methods and Operators

        public static List<string> GetByTransformationId(int transformationId)
        {
            using (var dbContext = DataBaseSupport.CreateDbContext())
            {
                return GetByTransformationId(transformationId, dbContext);
            }
        }

		/// <summary>
		/// Returns every UniqueID stored for the transformation in database order, since there is
		/// no ORDER BY. If the same pair was inserted twice, its ID appears twice. With no rows,
		/// the list is empty.
		/// </summary>
		internal static List<string> GetByTransformationId(int transformationId, DbContext dbContext)
		{
			var result = new List<string>();
			const string query = "SELECT [UniqueID] " +
								 "  FROM [ExecutedItem] " +
								 "  WHERE [TransformationID] = @par1";
			using (var command = dbContext.CreateDbCommand(query))
			{
				command.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
				try
				{
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							result.Add(ReaderToDto(reader, dbContext));
						}
						return result;
					}
				}
				catch (Exception ex)
				{
					throw new ApplicationException(ex.Message, ex);
				}
			}
		}

		public static void Insert(DTO.ExecutedItem executedItem)
		{
			using (var dbContext = DataBaseSupport.CreateDbContext())
			{
				Insert(executedItem, dbContext);
			}
		}

		/// <summary>
		/// Nothing here blocks inserting the same transformation and unique ID twice; ItemExists
		/// can be checked before calling. GetIdentity runs right after the insert on the same
		/// context, and the generated key is written back into executedItem.Id.
		/// </summary>
		internal static void Insert(DTO.ExecutedItem executedItem, DbContext dbContext)
		{
			const string qry = "INSERT INTO ExecutedItem " +
								"([TransformationID], [UniqueID], [ExecutionDate]) " +
								"VALUES " +
								"(@par1, @par2, @par3) ";

			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, executedItem.TransformationId));
				cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, executedItem.UniqueId));
				cmd.Parameters.Add(dbContext.CreateParameter("par3", DbType.DateTime, false, executedItem.ExecutionDateTime));
				try
				{
					cmd.ExecuteNonQuery();
					executedItem.Id = dbContext.GetIdentity();
				}
				catch (Exception ex)
				{
					throw new ApplicationException(ex.Message, ex);
				}
			}
		}

		public static void DeleteByTransformationId(int transformationId)
		{
			using (var dbContext = DataBaseSupport.CreateDbContext())
			{
				DeleteByTransformationId(transformationId, dbContext);
			}
		}

		/// <summary>
		/// Removes all records of the transformation; when none match, zero rows are affected and
		/// no error is raised.
		/// </summary>
		internal static void DeleteByTransformationId(int transformationId, DbContext dbContext)
		{
			var qry =
				"DELETE FROM [ExecutedItem] " +
				"WHERE [ExecutedItem].[TransformationID] = @par1";

			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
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

		public static void DeleteByTransformationIdAndUniqueId(int transformationId, string uniqueId)
		{
			using (var dbContext = DataBaseSupport.CreateDbContext())
			{
				DeleteByTransformationIdAndUniqueId(transformationId, uniqueId, dbContext);
			}
		}

		/// <summary>
		/// Removes only the rows that match both the transformation and the exact unique ID;
		/// duplicates of that pair go together.
		/// </summary>
		internal static void DeleteByTransformationIdAndUniqueId(int transformationId, string uniqueId, DbContext dbContext)
		{
			var qry =
				"DELETE FROM [ExecutedItem] " +
				"WHERE [ExecutedItem].[TransformationID] = @par1 " +
				"AND [ExecutedItem].[UniqueID] = @par2";

			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
				cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, uniqueId));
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

		public static void DeleteByTransformationIdAndExpirationDateTime(int transformationId, DateTime expirationDateTime)
		{
			using (var dbContext = DataBaseSupport.CreateDbContext())
			{
				DeleteByTransformationIdAndExpirationDateTime(transformationId, expirationDateTime, dbContext);
			}
		}

		/// <summary>
		/// Removes the transformation's records executed strictly before expirationDateTime.
		/// Example: with the limit at now minus 30 days, a record from 40 days ago is deleted, one
		/// from 10 days ago is kept, and one exactly at the limit is kept.
		/// </summary>
		internal static void DeleteByTransformationIdAndExpirationDateTime(int transformationId, DateTime expirationDateTime, DbContext dbContext)
		{
			var qry =
				"DELETE FROM [ExecutedItem] " +
				"WHERE [ExecutedItem].[TransformationID] = @par1 " +
				"AND [ExecutedItem].[ExecutionDate] < @par2";

			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
				cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.DateTime, false, expirationDateTime));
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

		public static bool ItemExists(int transformationId, string uniqueId)
		{
			using (var dbContext = DataBaseSupport.CreateDbContext())
			{
				return ItemExists(transformationId, uniqueId, dbContext);
			}
		}

		/// <summary>
		/// Only the first row is read, so the result is true when at least one record matches,
		/// whether it is one or several.
		/// </summary>
		internal static bool ItemExists(int transformationId, string uniqueId, DbContext dbContext)
		{
			const string qry =
				"SELECT [ID] " +
				"  FROM [ExecutedItem] " +
				"  WHERE [TransformationId] = @par1 " +
				"  AND [UniqueID] = @par2;";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.Int32, false, transformationId));
				cmd.Parameters.Add(dbContext.CreateParameter("par2", DbType.String, false, uniqueId));
				try
				{
					using (var reader = cmd.ExecuteReader())
					{
						return reader.Read();
					}
				}
				catch (Exception ex)
				{
					throw new ApplicationException(ex.Message, ex);
				}
			}
		}

		#endregion Public Methods and Operators

		#region Methods

		/// <summary>
		/// Reads only the UniqueID column of the current row, converted through the context's
		/// GetString.
		/// </summary>
		private static string ReaderToDto(IDataReader reader, DbContext dbContext)
		{
			return dbContext.GetString(reader["UniqueID"]);
		}

		#endregion Methods
	}
}
