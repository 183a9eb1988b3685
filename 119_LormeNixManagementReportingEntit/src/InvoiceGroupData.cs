/*
 * Extends GroupData with an order transaction id, an associated owner, a purchase order number,
 * and empty pricing and user-defined field dictionaries.
 */
using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
    public class InvoiceGroupData : GroupData, IPricingFields, IUserDefinedFields
    {
        #region Properties

        public long OrderTransactionId
        {
            get { return _otId; }
        }

        public long AssociatedOwnerId
        {
            get { return _associatedOwnerId; }
        }

        public CommonBusinessObjectType AssociatedOwnerType
        {
            get { return _associatedOwnerType; }
        }

        public Dictionary<String, Object> PricingFields
        {
            get { return _pricingFields; }
            set { _pricingFields = value; }
        }

        public Dictionary<string, object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }

        public String PurchaseOrderNumber
        {
            get { return _purchaseOrderNumber; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// AssociatedOwnerId defaults to otId. Only when groupManageLevel is System and
        /// systemOwnerId has a value does the owner switch to that id, with type JobSite. Example:
        /// otId 42, System and systemOwnerId 7 give owner 7 of type JobSite. With systemOwnerId
        /// null, or any other manage level, the owner stays 42.
        /// </summary>
        public InvoiceGroupData(long groupId, long otId, String reference, String description, String formattedNote, int itemOrderInParent, CommonBusinessObjectType groupType, Guid guidId, long? systemOwnerId, GroupManageLevel groupManageLevel, string purchaseOrderNumber)
            : base(groupId, reference, description, formattedNote, itemOrderInParent, groupType, guidId)
        {
            _otId = otId;
            _associatedOwnerId = otId;

            if (groupManageLevel == GroupManageLevel.System && systemOwnerId != null)
            {
                _associatedOwnerId = systemOwnerId.Value;

                _associatedOwnerType = CommonBusinessObjectType.JobSite;
            }

            // When the branch is skipped, AssociatedOwnerType keeps the default value of
            // CommonBusinessObjectType, since nothing else assigns it.
            _pricingFields = new Dictionary<string, object>();
            _userDefinedFields = new Dictionary<string, object>();
            _purchaseOrderNumber = purchaseOrderNumber;
        }

        #endregion

        #region Private Fields

        private long _otId;
        /// <summary>
        /// Readonly, so only the constructor can decide the owner; later changes to the group
        /// cannot move it.
        /// </summary>
        private readonly long _associatedOwnerId;
        private readonly CommonBusinessObjectType _associatedOwnerType;
        private Dictionary<string, object> _pricingFields;
        private Dictionary<string, object> _userDefinedFields;
        private String _purchaseOrderNumber;
        #endregion
    }
}
