/*
 * Describes the Bundle reporting context to the report engine: which object type it wraps, which
 * context types sit above and below it, the filters and sorter for its items, and how each bundle
 * is named and identified. The parent lookup goes from a stacked item through its stacked panel to
 * the bundle that owns that panel. The child lookup asks BundleUtilities for the bundle's entities
 * of the associated handler's type and passes them to GetReportableItems. The parent and child
 * methods are iterators, so their bodies run only when the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters;
using Daldaren.ServiceInterfaces.Stacking;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Infrastructure.Resources;
using LormeNix.Interfaces;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
	public class BundleContextHandler : BaseContextHandler
	{
		public override DataContextType HandledType
		{
			get
			{
				return DataContextType.Bundle;
			}
		}

		internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
		{
			get
			{
				// The two flags are reassigned between groups of yields, and each association
				// takes their values when it is built. As a result Wall and Stick are flagged as
				// children and the three types after the reassignment are flagged as parents.
				bool isParentItem = false;
				bool isChildItem = true;
				yield return new ContextHandlerTypeAssociation(DataContextType.Wall, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Stick, isParentItem, isChildItem);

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
				// A new list is built on every read, so a caller that changes it does not affect
				// later reads.
				return new List<DataFilter>() { new BundleFilter(), new BundleDuplicateFilter() };
			}
		}

		public override List<DataSort> Sorters
		{
			get
			{
				return new List<DataSort>() { new BundleAlphaNumericSorter() };
			}
		}

		public override Type TypeSupported
		{
			get
			{
				return typeof(IBundleEx);
			}
		}

		public override ReportStrings.ID PrimaryContextID
		{
			get
			{
				return ReportStrings.ID.ReportIntegration_ContextSelect_Bundle;
			}
		}

		internal override NoneContainerType? NoneType
		{
			get
			{
				return NoneContainerType.Bundle;
			}
		}

		protected override bool UsesSpecialChildrenLogic(DataContextType typeLookingFor)
		{
			return true;
		}

		protected override void GetTextAndIDForItem(Object itemToGet, out string itemName, out Guid itemID)
		{
			// Any object that is not an IBundleEx keeps these defaults: an empty name and
			// Guid.Empty, with no exception.
			itemName = String.Empty;
			itemID = Guid.Empty;

			IBundleEx bundleItem = itemToGet as IBundleEx;

			if (bundleItem != null)
			{
				itemName = bundleItem.Label.Text;
				itemID = bundleItem.ID;
			}
		}

		protected override IEnumerable<Object> GetParentItem(Object itemBeingUsed, bool onlyAllowSelected)
		{
			IStackable stackableItem = itemBeingUsed as IStackable;
			// Items that are not IStackable, or are not stacked, yield an empty sequence; a
			// stacked item yields at most one bundle.
			if (stackableItem != null && stackableItem.IsStacked)
			{
				// With onlyAllowSelected set, the parent bundle is reported only if its ID is
				// among the job's selected items.
				if (!onlyAllowSelected || stackableItem.ContainingJob.SelectedItems.Contains(stackableItem.AssociatedStackedPanel.ParentBundleEx.ID))
				{
					yield return stackableItem.AssociatedStackedPanel.ParentBundleEx;
				}
			}
		}

		internal override IEnumerable<Object> GetChildrenSpecial(object itemBeingUsed, ContextHandlerTypeAssociation association, bool onlyAllowSelected)
		{
            IBundleEx bundleItemBefore = itemBeingUsed as IBundleEx;
			if (bundleItemBefore != null)
			{
				// Both branches collect the same entities from the bundle; when the associated
				// handler has a NoneType, that type and this bundle are also passed to
				// GetReportableItems.
				if (association.AssociatedHandler.NoneType == null)
				{
					foreach (var item in GetReportableItems(BundleUtilities.GetEntitiesInBundles(bundleItemBefore, association.AssociatedHandler.TypeSupported), association.AssociatedHandler.TypeSupported, bundleItemBefore.ContainingJob, onlyAllowSelected))
					{
						yield return item;
					}
				}
				else
				{
					foreach (var item in GetReportableItems(BundleUtilities.GetEntitiesInBundles(bundleItemBefore, association.AssociatedHandler.TypeSupported), association.AssociatedHandler.TypeSupported, bundleItemBefore.ContainingJob, (NoneContainerType)association.AssociatedHandler.NoneType, bundleItemBefore, onlyAllowSelected))
					{
						yield return item;
					}
				}
			}
		}
	}
}
