/*
 * Extends group data with the owning order transaction id, a supplier name and a user-defined
 * field dictionary. Group id, reference, description, note, order, group type and guid go to
 * GroupData. The order transaction id and supplier name are fixed once set, and the dictionary
 * starts empty.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using System;

namespace LormeNix.Management.Reporting.Entities
{
    public class SupplierGroupData : GroupData, IUserDefinedFields
    {
        #region Variables
        readonly private long _otId;
        readonly private string _supplierName;
        private Dictionary<string, object> _userDefinedFields;
        #endregion
        
        #region Constructors
        public SupplierGroupData(long groupId, long otId, string reference, string description, string formattedNote, int itemOrderInParent, string supplierName, CommonBusinessObjectType groupType, Guid guidId)
            : base(groupId, reference, description, formattedNote, itemOrderInParent, groupType, guidId)
        {
            _otId = otId;
            _supplierName = supplierName;
            _userDefinedFields = new Dictionary<string, object>();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Exposes the otId argument under a longer name; it is separate from the group's own id.
        /// </summary>
        public long OrderTransactionId
        {
            get { return _otId; }
        }

        public string SupplierName
        {
            get { return _supplierName; }
        }

        public Dictionary<string, object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }
        #endregion Properties
    }
}
