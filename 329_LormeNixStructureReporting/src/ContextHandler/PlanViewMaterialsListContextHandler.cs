using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using Daldaren.ServiceInterfaces;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Class for Handling PlanViewMaterialsListContexts.
    /// </summary>
    public class PlanViewMaterialsListContextHandler : BaseContextHandler
    {
        /// <summary>
        /// The type handled.
        /// </summary>
        public override DataContextType HandledType
        {
            get
            {
                return DataContextType.PlanViewMaterialsList;
            }
        }

        /// <summary>
        /// A property to return all of the other contexts that can be associated with this type.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // PlanViewMaterialsListContext is a child of Job and Level(RefUnit)
                var isParentItem = true;
                var isChildItem = false;
                yield return new ContextHandlerTypeAssociation(DataContextType.Job, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.RefUnit, isParentItem, isChildItem);
            }
        }

        /// <summary>
        /// Gets the list of filters for the PlanViewMaterialsListContexts.
        /// </summary>
        public override List<DataFilter> Filters
        {
            get { return new List<DataFilter>(); ; }
        }

        /// <summary>
        /// Gets the list of sorters for the PlanViewMaterialsListContexts.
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
            get { return typeof(IPlanViewMaterialList); }
        }

        /// <summary>
        /// A property to return the primary context id for the items this object supports.
        /// </summary>
        public override ReportingStrings.ReportStrings.ID PrimaryContextID
        {
            get
            {
                return ReportingStrings.ReportStrings.ID.ReportIntegration_ContextName_PlanViewMaterialList;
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
            // Defaults are returned for items that are not IPlanViewMaterialList.
            itemName = String.Empty;
            itemID = Guid.Empty;
            var pMatList = itemToGet as IPlanViewMaterialList;
            if (null != pMatList)
            {
                // The name is built as "<level name> - <entity name>", so the same list name on
                // different levels stays distinct. ContainingLevel and its Properties are
                // dereferenced without a null check.
                itemName = pMatList.ContainingLevel.Properties.LevelName + " - " + pMatList.EntityName;
                itemID = pMatList.ID;
            }
        }
    }
}
