/*
 * Describes the FloorContainer context. It wraps IFloorContainer objects and lists wall panels,
 * wall sticks and floor panels as children, with job, layer and hanger as parents. Its items pass
 * through a type filter and a duplicate filter and are ordered by a type sorter. No parent or
 * child method is overridden, so traversal uses the BaseContextHandler implementations, and this
 * class supplies only the EntityName and ID of each item.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
	public class FloorContainerContextHandler : BaseContextHandler
	{
		public override DataContextType HandledType
		{
			get
			{
				return DataContextType.FloorContainer;
			}
		}

		internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
		{
			get
			{
				// Each association copies the flag values in force when it is created, so the
				// reassignment before the next group turns the last three into parent
				// associations.
				bool isParentItem = false;
				bool isChildItem = true;
				yield return new ContextHandlerTypeAssociation(DataContextType.WallPanel, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.WallSticks, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.FloorPanel, isParentItem, isChildItem);

				isParentItem = true;
				isChildItem = false;
				yield return new ContextHandlerTypeAssociation(DataContextType.Job, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Layer, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Hanger, isParentItem, isChildItem);
			}
		}

		public override List<DataFilter> Filters
		{
			get
			{
				// A new list is created on every read, so changes a caller makes are not seen by
				// later reads.
				return new List<DataFilter>() { new FloorContainerTypeFilter(), new FloorContainerDuplicateFilter() }; 
			}
		}

		public override List<DataSort> Sorters
		{
			get
			{
				return new List<DataSort>() { new FloorContainerTypeSorter() };
			}
		}

		public override Type TypeSupported
		{
			get
			{
				return typeof(IFloorContainer);
			}
		}

		public override ReportStrings.ID PrimaryContextID
		{
			get
			{
				return ReportStrings.ID.FloorContainer;
			}
		}

		protected override void GetTextAndIDForItem(Object itemToGet, out string itemName, out Guid itemID)
		{
			// Anything that is not an IFloorContainer keeps these defaults: an empty name and
			// Guid.Empty.
			itemName = String.Empty;
			itemID = Guid.Empty;

			IFloorContainer floorContainerItem = itemToGet as IFloorContainer;

			if (floorContainerItem != null)
			{
				itemName = floorContainerItem.EntityName;
				itemID = floorContainerItem.ID;
			}
		}
	}
}
