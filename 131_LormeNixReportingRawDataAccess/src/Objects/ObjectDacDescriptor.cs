/*
 * Bundles a DAC's concrete type with its profile and table schema, and builds DAC instances from
 * that type by reflection. The database overload returns the new DAC followed by any children it
 * exposes as an XmlHierarchyDac, while the context overload builds one DAC that shares an existing
 * hierarchy context.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	internal class ObjectDacDescriptor
	{
		private Type _dacType;
		private DacProfile _profile;
		private TableSchema _schema;

		public Type DacType
		{
			get { return _dacType; }
		}

		public SqlIdentifier Id
		{
			get { return _schema.Id; }
		}

		public DacProfile Profile
		{
			get { return _profile; }
		}

		public TableSchema Schema
		{
			get { return _schema; }
		}

		public ObjectDacDescriptor(Type dacType, DacProfile profile, TableSchema schema)
		{
			_dacType = dacType;
			_profile = profile;
			_schema = schema;
		}

		public virtual IList<ItemDac> CreateInstance(DatabaseAccessor database)
		{
			// Hierarchical DACs must add their children as well:
			List<ItemDac> results = new List<ItemDac>();
			// The type needs a constructor taking the DatabaseAccessor; an instance that is not a
			// BaseObjectDac yields an empty list rather than an error.
			BaseObjectDac dac = Activator.CreateInstance(_dacType, database) as BaseObjectDac;
			if (dac != null)
			{
				results.Add(dac);
				XmlHierarchyDac xmlhDac = dac as XmlHierarchyDac;
				if (xmlhDac != null)
				{
					// Add the sub-dacs as well
					results.AddRange(xmlhDac.ChildDacs);
				}
			}
			return results;
		}

		public virtual ItemDac CreateInstance(XmlHierarchyContext context)
		{
			return Activator.CreateInstance(_dacType, context) as ItemDac;
		}

		public override string ToString()
		{
			return _dacType.Name;
		}
	}
}
