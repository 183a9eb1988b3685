/*
 * Describes the Job context, which sits at the top of the context tree in these handlers. All of
 * its associations are children, ranging from bundles and hangers down to sticks, bracing and
 * trusses, and none of them is a parent. It has no filters or sorters and returns no name or ID
 * for items. Its primary context part is built directly from the current job and its FullPath.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
	public class JobContextHandler : BaseContextHandler
	{
		public override DataContextType HandledType
		{
			get
			{
				return DataContextType.Job;
			}
		}

		internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
		{
			get
			{
				// Only the child flag is set, and it never changes, so each of the eleven types
				// below is a child association.
				bool isParentItem = false;
				bool isChildItem = true;
				yield return new ContextHandlerTypeAssociation(DataContextType.Bundle, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Hanger, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Layer, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.FloorPanel, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Wall, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.WallPanel, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Stick, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.WallSticks, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Bracing, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.FloorContainer, isParentItem, isChildItem);
				yield return new ContextHandlerTypeAssociation(DataContextType.Truss, isParentItem, isChildItem);
			}
		}

		public override List<DataFilter> Filters
		{
			get
			{
				return new List<DataFilter>() { }; 
			}
		}

		public override List<DataSort> Sorters
		{
			get
			{
				return new List<DataSort>();
			}
		}

		public override Type TypeSupported
		{
			get
			{
				return typeof(IJob);
			}
		}

		public override ReportStrings.ID PrimaryContextID
		{
			get
			{
				// The job uses the generic none text as its primary context ID instead of a
				// job-specific string.
				return ReportStrings.ID.GenericText_None;
			}
		}

		protected override void GetTextAndIDForItem(Object itemToGet, out string itemName, out Guid itemID)
		{
			// Every item, whether it is a job or not, gets an empty name and Guid.Empty.
			itemName = String.Empty;
			itemID = Guid.Empty;
		}

		public override DataContextPart GetPrimaryContextPart(IJob currentJob)
		{
			// currentJob is dereferenced to read FullPath, so it must not be null.
			return OfsDataProviderHelper.CreateContextPart(DataContextType.Job, currentJob, currentJob.FullPath);
		}
	}
}
