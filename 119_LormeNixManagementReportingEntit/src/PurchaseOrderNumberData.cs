/*
 * Holds one purchase order number record for reporting. The Guid goes to the IdData base, the
 * constructor copies the remaining arguments unchanged, and only OwnerId can change afterwards.
 */
using System;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Reporting.Entities
{
    public class PurchaseOrderNumberData : IdData
    {
        private string _name;
        private PurchaseOrderNumberType _level;
        private string _reference;
        private string _description;
        private long _ownerId;

        public string Name
        {
            get { return _name; }
        }

        public PurchaseOrderNumberType Level
        {
            get { return _level; }
        }

        public string Reference
        {
            get { return _reference; }
        }

        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// The only settable property, so code holding the record can reassign the owner; name,
        /// level, reference and description stay as passed.
        /// </summary>
        public long OwnerId
        {
            get
            {
                return _ownerId;
            }
            set
            {
                _ownerId = value;
            }
        }

        public PurchaseOrderNumberData(Guid purchaseOrderNumberId, string name, PurchaseOrderNumberType level, string reference, string description, long ownerId)
            : base(purchaseOrderNumberId)
        {
            _name = name;
            _level = level;
            _reference = reference;
            _description = description;
            _ownerId = ownerId;
        }
    }
}
