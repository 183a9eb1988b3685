using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using Daldaren.ServiceInterfaces;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Class for Handling PlaneContexts.
    /// </summary>
    public class PlaneContextHandler : BaseContextHandler
    {
        /// <summary>
        /// The type handled.
        /// </summary>
        public override DataContextType HandledType
        {
            get
            {
                return DataContextType.Plane;
            }
        }

        /// <summary>
        /// A property to return all of the other contexts that can be associated with this type.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // PlaneContext is a child of Job and Level(RefUnit)
                var isParentItem = true;
                var isChildItem = false;
                yield return new ContextHandlerTypeAssociation(DataContextType.Job, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.RefUnit, isParentItem, isChildItem);
            }
        }

        /// <summary>
        /// Gets the list of filters for the PlaneContexts.
        /// </summary>
        public override List<DataFilter> Filters
        {
            // PlaneDuplicateFilter is the only filter, and no sorters are offered, so planes keep
            // the order in which they were gathered.
            get { return new List<DataFilter>() { new PlaneDuplicateFilter() }; }
        }

        /// <summary>
        /// Gets the list of sorters for the PlaneContexts.
        /// </summary>
        public override List<DataSort> Sorters
        {
            get { return new List<DataSort>(); }
        }

        /// <summary>
        /// The type supported by this class.
        /// </summary>
        public override Type TypeSupported
        {
            get { return typeof(IPlane); }
        }

        /// <summary>
        /// A property to return the primary context id for the items this object supports.
        /// </summary>
        public override ReportingStrings.ReportStrings.ID PrimaryContextID
        {
            get
            {
                return ReportingStrings.ReportStrings.ID.PlaneName;
            }
        }

        /// <summary>
        /// Method to get the name and id of the item passed in for this handler.
        /// </summary>
        /// <param name="itemToGet">The item to get the name and id for.</param>
        /// <param name="itemName">Out Param the item name.</param>
        /// <param name="itemID">Out Param the items id.</param>
        protected override void GetTextAndIDForItem(Object itemToGet, out String itemName, out Guid itemID)
        {
            // Defaults leave an empty name and Guid.Empty for anything that is not an IPlane.
            itemName = String.Empty;
            itemID = Guid.Empty;
            var plane = itemToGet as IPlane;
            if (null != plane)
            {
                itemName = plane.EntityName;
                itemID = plane.ID;
            }
        }
    }
}
