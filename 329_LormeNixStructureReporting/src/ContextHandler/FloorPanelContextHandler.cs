/*
 * Describes the FloorPanel context. It wraps IFloorPanel objects and lists wall panels as
 * children, with job, layer, hanger and floor container as parents; it removes duplicates with one
 * filter and orders panels with an order sorter. The parent is the cassette reached through
 * IAllowCassetteAssociation, found either on the item itself or on its nearest such ancestor.
 * Children come from the panel's AssociatedEntities, which are passed to GetReportableItems with
 * the associated handler's type. Both lookups are iterators and run only when enumerated.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Interfaces;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
	public class FloorPanelContextHandler : BaseContextHandler
	{
		public override DataContextType HandledType
		{
			get
			{
				return DataContextType.FloorPanel;
			}
		}

		internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
		{
			get
			{
				bool isParentItem = false;
				bool isChildItem = true;
				yield return new ContextHandlerTypeAssociation(DataContextType.WallPanel, isParentItem, isChildItem);

				// FloorContainer is listed as a parent here, which matches
				// FloorContainerContextHandler listing FloorPanel as a child.
				isParentItem = true;
				isChildItem = false;
				yield return new ContextHandlerTypeAssociation(DataContextType.Job, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Layer, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Hanger, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.FloorContainer, isParentItem, isChildItem);
			}
		}

		public override List<DataFilter> Filters
		{
			get
			{
				return new List<DataFilter>() { new FloorPanelDuplicateFilter() };
			}
		}

		public override List<DataSort> Sorters
		{
			get
			{
				return new List<DataSort>() { new FloorPanelOrderSorter() };
			}
		}

		public override Type TypeSupported
		{
			get
			{
				return typeof(IFloorPanel);
			}
		}

		public override ReportStrings.ID PrimaryContextID
		{
			get
			{
				return ReportStrings.ID.ReportIntegration_ContextName_FloorPanel;
			}
		}

		protected override bool UsesSpecialChildrenLogic(DataContextType typeLookingFor)
		{
			return true;
		}

		protected override void GetTextAndIDForItem(Object itemToGet, out string itemName, out Guid itemID)
		{
			itemName = String.Empty;
			itemID = Guid.Empty;

			IFloorPanel panelItem = itemToGet as IFloorPanel;

			if (panelItem != null)
			{
				itemName = panelItem.EntityName;
				itemID = panelItem.ID;
			}
		}

		protected override IEnumerable<Object> GetParentItem(Object itemBeingUsed, bool onlyAllowSelected)
		{
			IAllowCassetteAssociation associationItem = itemBeingUsed as IAllowCassetteAssociation;

			// When the item does not carry the cassette link itself, the search moves up its
			// IEntity ancestors through FindParent. Objects that are not entities stop at this
			// point.
			if (associationItem == null)
			{
				IEntity itemAsEntity = itemBeingUsed as IEntity;
				if(itemAsEntity != null)
				{
					associationItem = itemAsEntity.FindParent<IAllowCassetteAssociation>();
				}
			}

			// Nothing is yielded when no association is found or when it has no cassette. With
			// onlyAllowSelected set, the cassette's ID must also be among the job's selected
			// items.
			if (associationItem != null && associationItem.ParentCassette != null)
			{
				if (!onlyAllowSelected || associationItem.ContainingJob.SelectedItems.Contains(associationItem.ParentCassette.ID))
				{
					yield return associationItem.ParentCassette;
				}
			}
		}

		internal override IEnumerable<object> GetChildrenSpecial(object itemBeingUsed, ContextHandlerTypeAssociation association, bool onlyAllowSelected)
		{
            // Unlike the bundle handler, this method never checks the association's NoneType, so
            // every association draws from the same AssociatedEntities source.
            IFloorPanel floorPanel = itemBeingUsed as IFloorPanel;
			if (floorPanel != null)
			{
				foreach (var item in GetReportableItems(floorPanel.AssociatedEntities, association.AssociatedHandler.TypeSupported, floorPanel.ContainingJob, onlyAllowSelected))
				{
					yield return item;
				}
			}
		}
	}
}
