/*
 * Describes the Wall context to the report engine. It wraps ICommonWall objects, lists wall panels
 * as children and job, layer and hanger as parents, removes duplicates with one filter and applies
 * no sorting. Names come from each wall's EntityName. No parent or child method is overridden, so
 * lookups use the BaseContextHandler implementations.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
	public class CommonWallContextHandler : BaseContextHandler
	{
		public override DataContextType HandledType
		{
			get
			{
				return DataContextType.Wall;
			}
		}

		internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
		{
			get
			{
				// The flags are reassigned after the first yield, so WallPanel is the only child
				// association and the last three are parents.
				bool isParentItem = false;
				bool isChildItem = true;
				yield return new ContextHandlerTypeAssociation(DataContextType.WallPanel, isParentItem, isChildItem);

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
				return new List<DataFilter>() { new CommonWallDuplicateFilter() }; 
			}
		}

		public override List<DataSort> Sorters
		{
			get
			{
				// Returns an empty list rather than null, so callers can enumerate it and no
				// sorting is applied.
				return new List<DataSort>();
			}
		}

		public override Type TypeSupported
		{
			get
			{
				return typeof(ICommonWall);
			}
		}

		public override ReportStrings.ID PrimaryContextID
		{
			get
			{
				return ReportStrings.ID.ReportIntegration_ContextName_Wall;
			}
		}

		protected override void GetTextAndIDForItem(Object itemToGet, out string itemName, out Guid itemID)
		{
			// Input that is not a wall comes back with an empty name and Guid.Empty.
			itemName = String.Empty;
			itemID = Guid.Empty;

			ICommonWall wallItem = itemToGet as ICommonWall;

			if (wallItem != null)
			{
				itemName = wallItem.EntityName;
				itemID = wallItem.ID;
			}
		}
	}
}
