/*
 * Maps RemovedDimensionObject to and from rows of a three-column table: a composite string key,
 * the owning dimension set's identifier, and the removed dimension's Guid stored as text. The
 * static constructor builds the schema once and looks up each column's position. It also registers
 * a prerequisite dependency on the dimension set dac through the DimensionSetId column.
 * FindByDimensionSetId fetches one set's rows through the parent-aware base class and turns each
 * one back into an object.
 */
using System.Collections.Generic;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	internal class RemovedDimensionObjectDac : ParentalObjectDac
	{
		// Database table column names:
		private const string _dimSetIdFieldName = "DimensionSetId";
		private const string _dimIdFieldName = "ElementId";

		// Database table row indexes for easy access when working with individual rows.
		private const string _idFieldName = "Id";
		/// <summary>
		/// Column positions are looked up by name in the static constructor, so they do not depend
		/// on the order in which the columns are declared.
		/// </summary>
		private static readonly int _idFieldIndex;
		private static readonly int _parentIdFieldIndex;
		private static readonly int _valueFieldIndex;
		private static readonly ObjectDacDescriptor _descriptor;

		/// <summary>
		/// Get the descriptor detailing this dac's persistence options.
		/// </summary>
		public static ObjectDacDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		static RemovedDimensionObjectDac()
		{
			TableColumn[] columns = new TableColumn[] {
				new TableColumn(_idFieldName, "NVARCHAR", false, false),
				new TableColumn(_dimSetIdFieldName, "NVARCHAR", false, false),
				new TableColumn(_dimIdFieldName, "NVARCHAR", false, false),
			};
			columns[0].IsPrimaryKey = true;

			TableSchema schema = new TableSchema(FrameImageRemovedDimensionSchemaRevision.ExpectedTableName, columns);
			DacProfile profile = new DacProfile(schema.Id);

			DependencyProfile profileDependency = new DependencyProfile(DimensionSetObjectDac.Descriptor.Id.Identifer, _dimSetIdFieldName);
			profile.AddPrerequisiteDependency(profileDependency); 

			_idFieldIndex = schema.LookupFieldByName(_idFieldName);
			_parentIdFieldIndex = schema.LookupFieldByName(_dimSetIdFieldName);
			_valueFieldIndex = schema.LookupFieldByName(_dimIdFieldName);
			_descriptor = new ObjectDacDescriptor(typeof(RemovedDimensionObjectDac), profile, schema);
		}

		public RemovedDimensionObjectDac(DatabaseAccessor database)
			: base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
		{ }

		public static object[] RowFromObject(RemovedDimensionObject dimensionIdsToRemove)
		{
			object[] row = new object[_descriptor.Schema.Columns.Length];
			row[_idFieldIndex] = MakeIdentifier(dimensionIdsToRemove.DimensionSetId, dimensionIdsToRemove.DimensionId);
			row[_parentIdFieldIndex] = dimensionIdsToRemove.DimensionSetId;
			// The Guid is stored as text because the ElementId column is declared NVARCHAR.
			// ObjectFromRow reads it back through that column formatter's GetGuid.
			row[_valueFieldIndex] = dimensionIdsToRemove.DimensionId.ToString();
			return row;
		}

		public static RemovedDimensionObject ObjectFromRow(object[] row)
		{
			TableSchema schema = _descriptor.Schema;
			IValueFormatter parentFormatter = schema.Columns[_parentIdFieldIndex].Formatter;
			IValueFormatter valueFormatter = schema.Columns[_valueFieldIndex].Formatter;

			return new RemovedDimensionObject(parentFormatter.GetString(row[_parentIdFieldIndex]), 
				valueFormatter.GetGuid(row[_valueFieldIndex]));
		}

		/// <inheritdoc/>
		public override object CreateObjectFromRow(object[] row)
		{
			return ObjectFromRow(row);
		}

		/// <inheritdoc/>
		public override object[] CreateRowFromObject(object obj)
		{
			RemovedDimensionObject dimension = obj as RemovedDimensionObject;
			// Anything other than a RemovedDimensionObject, including null, goes to the base
			// implementation.
			if (dimension == null) return base.CreateRowFromObject(obj);
			return RowFromObject(dimension);
		}
		
		public List<RemovedDimensionObject> FindByDimensionSetId(string id)
		{
			List<RemovedDimensionObject> values = new List<RemovedDimensionObject>();
			// Rows come from the base class's lookup keyed on the dimension set identifier. Each
			// one is converted with ObjectFromRow, in the order the lookup returns them.
			object[] rows = this.GetRowsForParentId(id);
			foreach (object[] row in rows)
				values.Add(ObjectFromRow(row));
			return values;
		}

		/// <summary>
		/// Joins the two parts with a colon. The same format fills the Id column and the entity's
		/// EntityId, so the two must stay in step.
		/// </summary>
		public static object MakeIdentifier(object parent, object dimensionId)
		{
			return string.Format("{0}:{1}", parent, dimensionId);
		}
	}
}
