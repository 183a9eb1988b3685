using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Handles all specific context rules related to members.
    /// </summary>
    public class MemberContextHandler : BaseContextHandler
    {
        /// <summary>
        /// indicates the type the context handler is covering
        /// </summary>
        public override DataContextType HandledType
        {
            get { return DataContextType.Member; }
        }

        /// <summary>
        /// Dictates what context types are allowed to go under this context.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // Every association here marks the other type as a parent of members; members
                // never have children of their own.
                bool isParentItem = true;
                bool isChildItem = false;
                yield return new ContextHandlerTypeAssociation(DataContextType.All, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.Level, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.MultiFamilyUnit, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.DetailObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.InternalObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.JointObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.ComponentObject, isParentItem, isChildItem);
            }
        }

        /// <summary>
        /// The <see cref="Filters"/> associated with members.
        /// </summary>
        /// <remarks>
        /// We want to filter out ones that are removed and ignored as like .2 reporting
        /// </remarks>
        public override List<DataFilter> Filters
        {
            // Filters run in list order, so type and tag filtering happen before duplicates are
            // removed.
            get { return new List<DataFilter>() { new MemberTypeFilter(),new MemberTagFilter(),new MemberDuplicateFilter(), new AdditionalDrawablesFilter(),new RequiredLayersFilter()}; }
        }

        /// <summary>
        /// The <see cref="Sorters"/> associated with members.
        /// </summary>
        /// <remarks>
        /// We want to sort them by the member type then by the name.
        /// </remarks>
        public override List<DataSort> Sorters
        {
            // Type sorting comes first and the name sorter orders within each type, giving members
            // grouped by type then by name.
            get { return new List<DataSort>() { new MemberTypeSorter(),new MemberNameSorter()}; }
        }

        /// <summary>
        /// indicates the type the context handler is covering
        /// </summary>
        public override Type TypeSupported
        {
            get { return typeof(IDraw); }
        }

        /// <summary>
        /// Returns the context type for the secondary context selection
        /// </summary>
        public override ReportStrings.ID PrimaryContextID
        {
            get { return ReportStrings.ID.ReportIntegration_ContextName_Member; }
        }

        /// <summary>
        /// Dictates how the name and id should be gotten for the given item.
        /// </summary>
        /// <param name="itemToGet">the item to get the name and id from</param>
        /// <param name="itemName">out the name we determined</param>
        /// <param name="itemID">out the id we determined</param>
        protected override void GetTextAndIDForItem(object itemToGet, out string itemName, out Guid itemID)
        {
            itemName = string.Empty;
            itemID = Guid.Empty;

            //try to cast as a member reportable
            var member = itemToGet as IMemberReportable;
            // Member reportables are checked first, so an object that is both a reportable and an
            // IDraw takes its name and id from the reportable.
            if (member != null)
            {
                itemName = member.EntityName;
                itemID = member.ID;
            }
            //try to cast as an internal object
            else if(itemToGet is IDraw)
            {
                // An IDraw that is not also an IEntity keeps the empty name and id defaults.
                var internalObject = itemToGet as IEntity;
                if (internalObject != null)
                {
                    itemName = internalObject.EntityName;
                    itemID = internalObject.ID;
                }
            }
        }  
    }
}
