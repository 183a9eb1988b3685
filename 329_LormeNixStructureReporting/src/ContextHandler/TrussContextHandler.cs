using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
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
    /// Class for Handling TrussContexts.
    /// </summary>
    public class TrussContextHandler : BaseContextHandler
    {
        /// <summary>
        /// The type handled.
        /// </summary>
        public override DataContextType HandledType
        {
            get
            {
                return DataContextType.Truss;
            }
        }

        /// <summary>
        /// A property to return all of the other contexts that can be associated with this type.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // TrussContext is a child of Level(RefUnit), Job, RefPoint, RURefPoint
                var isParentItem = true;
                var isChildItem = false;
                yield return new ContextHandlerTypeAssociation(DataContextType.Job, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.RefUnit, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.RefPoint, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.FloorContainer, isParentItem, isChildItem);
            }
        }

        /// <summary>
        /// Gets the list of filters for the TrussContexts.
        /// </summary>
        public override List<DataFilter> Filters
        {
            // The filters are listed in this order: fabrication type, build type, groups, then
            // duplicate.
            get { return new List<DataFilter>() { new TrussFabricationTypeFilter(), new TrussBuildTypeFilter(), new TrussGroupsFilter(), new TrussDuplicateFilter() }; }
        }

        /// <summary>
        /// Gets the list of sorters for the TrussContexts.
        /// </summary>
        public override List<DataSort> Sorters
        {
            // The sorters are listed in this order: type, alphanumeric, then groups.
            get { return new List<DataSort>() { new TrussTypeSorter(), new TrussAlphaNumericSorter(), new TrussGroupsSorter() }; }
        }

        /// <summary>
        /// The type supported by this class.
        /// </summary>
        public override Type TypeSupported
        {
            get { return typeof(ITrussProfile); }
        }

        /// <summary>
        /// A property to return the primary context id for the items this object supports.
        /// </summary>
        public override ReportingStrings.ReportStrings.ID PrimaryContextID
        {
            get
            {
                return ReportingStrings.ReportStrings.ID.ReportIntegration_ContextName_Truss;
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
            // Defaults are returned for items that are not ITrussProfile.
            itemName = String.Empty;
            itemID = Guid.Empty;
            var truss = itemToGet as ITrussProfile;
            if (null != truss)
            {
                itemName = truss.EntityName;
                itemID = truss.ID;
            }
        }
    }
}
