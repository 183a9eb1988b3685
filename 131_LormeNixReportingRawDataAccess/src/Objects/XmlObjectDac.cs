using System.Collections.Generic;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	internal abstract class XmlObjectDac : XmlHierarchyDac
	{
		public abstract IList<string> ElementIds { get; }
		public abstract IList<string> CollectionElementIds { get; }

		public XmlObjectDac(DatabaseAccessor database, ObjectDacDescriptor descriptor, IEnumerable<string> hierarchyTypes)
			: base(database, descriptor, hierarchyTypes)
		{ }

		protected XmlObjectDac(XmlHierarchyContext context, ObjectDacDescriptor descriptor)
			: base(context, descriptor)
		{ }

		//======================================================================
		#region Helper methods
		#region XML DATA

		// Helper method to write the contents of a non-null Field into a 
		// new XML attribute.  Writing an xml attribute for each field in
		// an entity's Schema via this method will provide for reconstruction
		// of that entity later in ParseXml.
		// Returns true if the field was non-null and a value was written.
		protected bool WriteAttributeField(XmlWriter writer, string name, object[] row, int columnId)
		{
			// Null fields write no attribute, so readers must treat a missing attribute as null.
			if (row[columnId] != null)
			{
				IValueFormatter formatter = Schema.Columns[columnId].Formatter;
				writer.WriteAttributeString(name, formatter.GetString(row[columnId]));
				return true;
			}
			return false;
		}

		// Helper method to write the contents of a non-null Field into a 
		// new XML element.  Writing a xml element for each field in
		// an entity's Schema via this method will provide for reconstruction
		// of that entity later in ParseXml.
		// Returns true if the field was non-null and a value was written.
		protected bool WriteElementField(XmlWriter writer, string name, object[] row, int columnId)
		{
			if (row[columnId] != null)
			{
				IValueFormatter formatter = Schema.Columns[columnId].Formatter;
				writer.WriteElementString(name, formatter.GetString(row[columnId]));
				return true;
			}
			return false;
		}

		#endregion // XML DATA
		//--------------------------------------------------------------------------

		//--------------------------------------------------------------------------
		#region XML data distribution and updates

		//======================================================================
		#region XML data distribution

		// Interpret a particular set of data and deliver it to each sub DAC
		public abstract object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined);

		// Create XML data output from the given sub DAC and deliver it to the writer
		public abstract bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined);

		#endregion // XML data distribution
		//======================================================================
		//======================================================================
		#region Update model mappings

		// Create a row for this object from the given data model obeject.
		public virtual object[] CreateRowFromObject(object obj)
		{
			return null;
		}

		// Create the given object type from the data in the given row
		public virtual object CreateObjectFromRow(object[] row)
		{
			return null;
		}

		#endregion // Update model mappings
		//======================================================================

		#endregion // XML data distribution and updates
		//--------------------------------------------------------------------------
		#endregion // Helper methods
		//======================================================================
		#region XmlObjectDac overridables

		protected override void EnsureRecordsLoaded()
		{
			// The shared context must be loaded before the base load, because GetAllRows reads its
			// records by type.
			Context.LoadAllRecords();
			base.EnsureRecordsLoaded();
		}

		#region ItemDac implementation

		// Get all data from this Dac's underlying data table
		protected override IEnumerable<object[]> GetAllRows()
		{
			// Rows come from the shared context, not from a table of this DAC's own.
			return Context.GetRecordsByType(Id);
		}

		/// <summary>
		/// Left empty: this DAC does not write its rows itself.
		/// </summary>
		protected override void UpdateAllRows(IEnumerable<object[]> rows)
		{
		}

		public override void SetModified()
		{
			// Marking the context as well as this DAC reflects that its data is held in the shared
			// context.
			Context.SetModified();
			base.SetModified();
		}

		#endregion // ItemDac implementation

		#endregion // XmlObjectDac overridables
		//======================================================================
	}
}
