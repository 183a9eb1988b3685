/*
 * Shared base for the scheduling grid edit customizations. Subclasses choose which column kind to
 * hook in Customize and route its bulk-update row filter here. For each selected schedule item,
 * AuthorizeSelectedRows builds an edit request from the item's owner entity, the logged-in user,
 * the item's facility and the column's property. It removes the item from the filter unless the
 * permission check returns Full. The base Customize throws, so each concrete subclass must
 * override it.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Scheduling.UI.Main;
using System;
using System.Linq;

namespace LormeNix.Scheduling.UI.Customizations
{
    /// <summary>
    /// A common helper class for authorizing the edit controls upon InitNewRow event (Shared by both Gadget/part). This is used for Scheduling specific controls
    /// </summary>
    public class AuthorizeSchedulingControlCustomizationBase : AuthorizeControlCustomizationBase
    {
        public AuthorizeSchedulingControlCustomizationBase(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            // Only the concrete subclasses know which editor a column needs; customizing through
            // this type throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Authorizes the selected rows while performing the bulk edit operation.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="columnData"></param>
        protected override void AuthorizeSelectedRows(BulkGridUpdateRowFilter filter, IBusinessPropertyGridColumnData columnData)
        {
            var customColumnData = columnData as SchedulingBusinessPropertyGridColumnData;
            if (customColumnData != null)
            {
                // Cast throws InvalidCastException if any selected item is not an
                // IScheduleItemInfo.
                foreach (IScheduleItemInfo item in filter.SelectedItems.Cast<IScheduleItemInfo>())
                {
                    var ownerTypeEntityID = BusinessObjectIdMapper.ToBusinessObjectId(item.OwnerType);
                    var entityKey = new EntityKey(ownerTypeEntityID, item.OwnerDbId, item.OwnerType, null);
                    // An item without a facility ID is checked with Guid.Empty as its facility.
                    var request = new EditBusinessObjectRequest(entityKey, LogonAPI.Instance.CurrentlyLoggedInUserId, item.FacilitiesID ?? Guid.Empty, customColumnData.Property);
                    var permission = Permission.CanEdit(request);
                    // Any result other than Full removes the row, so the bulk edit skips it rather
                    // than failing on it.
                    if (permission != BusinessObjectPermission.Full)
                        filter.Remove(item);
                }
            }
        }
    }
}
