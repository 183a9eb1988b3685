using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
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
    /// Class for Handling WoodWallContexts.
    /// </summary>
    public class WoodWallContextHandler : BaseContextHandler
    {
        /// <summary>
        /// The type handled.
        /// </summary>
        public override DataContextType HandledType
        {
            get
            {
                return DataContextType.WoodWall;
            }
        }

        /// <summary>
        /// A property to return all of the other contexts that can be associated with this type.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // WoodWall is a parent of Member
                var isParentItem = false;
                var isChildItem = true;
                yield return new ContextHandlerTypeAssociation(DataContextType.Member, isParentItem, isChildItem);

                // WoodWall is also a child of Job, Level(RefUnit), RefPoint and Bundle
                isParentItem = true;
                isChildItem = false;
                yield return new ContextHandlerTypeAssociation(DataContextType.Job, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.RefUnit, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.RefPoint, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.Bundle, isParentItem, isChildItem);
            }
        }

        /// <summary>
        /// Gets the list of filters for the WoodWallContexts.
        /// </summary>
        public override List<DataFilter> Filters
        {
            get { return new List<DataFilter>() { new WoodWallDuplicateFilter() }; }
        }

        /// <summary>
        /// Gets the list of sorters for the WoodWallContexts.
        /// </summary>
        public override List<DataSort> Sorters
        {
            get { return new List<DataSort>() { new WoodWallOrderSorter() }; }
        }

        /// <summary>
        /// The type supported by this class.
        /// </summary>
        public override Type TypeSupported
        {
            // The fully qualified Daldaren.Entity type is used, not an IWoodWall from the
            // imported namespaces.
            get { return typeof(Daldaren.Entity.IWoodWall); }
        }

        /// <summary>
        /// A property to return the primary context id for the items this object supports.
        /// </summary>
        public override ReportingStrings.ReportStrings.ID PrimaryContextID
        {
            get
            {
                return ReportingStrings.ReportStrings.ID.ReportIntegration_ContextName_WoodWall;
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
            // Defaults are returned for items that are not an Daldaren.Entity.IWoodWall.
            itemName = String.Empty;
            itemID = Guid.Empty;
            var wall = itemToGet as Daldaren.Entity.IWoodWall;
            if (null != wall)
            {
                itemName = wall.EntityName;
                itemID = wall.ID;
            }
        }
    }
}
