/*
 * Gives a DAC a hierarchy context and lists the other DACs of that context as its children. The
 * database constructor creates and owns a new context, while the context constructor joins an
 * existing one and leaves ChildDacs empty.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	/// <summary>
	/// A DAC that owns a hierarchy context and exposes the other DACs of that hierarchy as children.
	/// </summary>
	internal abstract class XmlHierarchyDac :
		BaseObjectDac
	{
		XmlHierarchyContext _hierarchyContext;
		ItemDac[] _childDacs;

		public IEnumerable<ItemDac> ChildDacs
		{
			get
			{
				// Null only for DACs built on an existing context, which share one empty array.
				if (_childDacs == null)
					return _emptyChildren;

				return _childDacs;
			}
		}

		public XmlHierarchyContext Context
		{
			get { return _hierarchyContext; }
		}

		protected XmlHierarchyDac(DatabaseAccessor database, ObjectDacDescriptor descriptor, IEnumerable<string> hierarchyTypes)
			: base(database, descriptor)
		{
			_hierarchyContext = new XmlHierarchyContext(database, this, hierarchyTypes);

			// Define our child dacs
			List<ItemDac> tmp = new List<ItemDac>(_hierarchyContext.AllDacs.Count);
			foreach (ItemDac dac in _hierarchyContext.AllDacs)
			{
				// Reference comparison keeps the owning DAC out of its own child list.
				if ((object)dac != (object)this)
				{
					tmp.Add(dac);
				}
			}

			_childDacs = tmp.ToArray();
		}

		protected XmlHierarchyDac(XmlHierarchyContext context, ObjectDacDescriptor descriptor)
			: base(context.Database, descriptor)
		{
			_hierarchyContext = context;
		}

		public void LoadFromCoreRecords()
		{
			EnsureRecordsLoaded();
		}

		private static ItemDac[] _emptyChildren = new ItemDac[0];
	}
}
