/*
 * Removes every Displaymode filter with its property defaults, every RegisterEmbeddedSources
 * transformation and the EmbeddedItem table, then gives each Trace filter a new RecordIfnoValues
 * property set to false.
 */
using DTO;
using Enums = DTO.Enums;
using System.Data;

namespace DAL
{
	internal class DbConvertor25To26 : DbConvertorBase
	{
		public DbConvertor25To26()
		{
			vOld = @"0.25";
			vNew = @"0.26";
		}

		protected override void ExecuteQueries(DbContext dbContext)
		{
			// Each delete binds the definition name as a parameter, so rows are matched by the
			// enum member's name text.
			var qry = "DELETE FROM [Filter] WHERE [FilterDefName] = @par1";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, Enums.FilterDefName.Displaymode.ToString()));
				cmd.ExecuteNonQuery();
			}
			qry = "DELETE FROM [PropertyDefault] WHERE [FilterDefName] = @par1";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, Enums.FilterDefName.Displaymode.ToString()));
				cmd.ExecuteNonQuery();
			}
			qry = "DELETE FROM [Transformation] WHERE [TransformationDefName] = @par1";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.Parameters.Add(dbContext.CreateParameter("par1", DbType.String, false, Enums.TransformationDefName.RegisterEmbeddedSources.ToString()));
				cmd.ExecuteNonQuery();
			}
			qry = "DROP TABLE [EmbeddedItem];";
			using (var cmd = dbContext.CreateDbCommand(qry))
			{
				cmd.ExecuteNonQuery();
			}

			// The new property is added to the filter's property list, and Filter.Save is called
			// once per filter to store the property together with its filter.
			foreach (var filter in Filter.GetByFilterDefName(Enums.FilterDefName.Trace.ToString(), dbContext, 1, null))
			{
				var property = new DTO.Property();
				property.Id = -1;
				property.FilterId = filter.Id;
				property.FilterDefName = filter.FilterDefName;
				property.PropertyDefName = Enums.PropertyDefName.RecordIfnoValues.ToString();
				property.PropertyDef = PropertyDef.GetByDefNames(property.FilterDefName, property.PropertyDefName);
				property.PropertyValueAsBool = false;
				filter.Properties.Add(property);
				Filter.Save(filter, dbContext);
			}
		}
	}
}
