/*
 * Static helpers for reference items. One tests whether an item's name has a given selection-list
 * item type. The other appends the items of one non-generic list to another.
 */
using System.Collections;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.DataAccess.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Default Constructor Call for ReferenceItemBC
    /// </summary>
    public class ReferenceItemBC : RootEntityBC<ReferenceItem>
    {
        #region Methods

        public static bool IsProjectReferenceItem(ReferenceItem referenceItem, ApplicationSelectionListItemType projectReferenceItemType)
        {
            // A null item or a null Name gives false instead of an exception, so callers can pass
            // unchecked items.
            return referenceItem != null && referenceItem.Name != null && referenceItem.Name.ApplicationSelectionListItemType == projectReferenceItemType;
        }

        /// <summary>
        /// Items are added one at a time in source order, with no duplicate check. A null
        /// newReferenceItems throws at the foreach.
        /// </summary>
        public static void AddReferenceItems(IList referenceItems, IList newReferenceItems)
        {
            foreach (var item in newReferenceItems)
            {
                referenceItems.Add(item);
            }
        }
        #endregion
    }
}
