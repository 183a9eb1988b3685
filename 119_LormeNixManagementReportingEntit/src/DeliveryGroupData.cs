/*
 * Describes a delivery group within a project, adding to the GroupData base a project id, an
 * optional structure id and sort order, a group type string and a purchase order number, all fixed
 * at construction. The remaining values are delivery summaries assigned after loading through
 * setters: component and special-order quantities, unique design count, weight, nominal volume,
 * and the largest regular and alternate shipping height and length. A user-defined field
 * dictionary is created empty, while the calendar field dictionary and valid delivery days stay
 * null until set.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;


namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Represents a poco entity loaded from the database
    /// </summary>
    public class DeliveryGroupData : GroupData, IUserDefinedFields
    {
        #region private members
        private Int64 _projectId;
        /// <summary>
        /// Nullable here, unlike the required structure id on BandingPackData.
        /// </summary>
        private Int64? _structureId;
        private Int32? _sortOrder;
        private string _deliveryDetailsGroupType;
        private Dictionary<string, object> _userDefinedFields;
        private string _validDeliveryDays;
        /// <summary>
        /// Not created by the constructor, so it is null until CalendarFields is assigned, unlike
        /// the user-defined field dictionary.
        /// </summary>
        private Dictionary<string, object> _calendarFields;
        private string _purchaseOrderNumber;
        /// <summary>
        /// These totals and maximums all start at zero and change only through their setters;
        /// nothing here recomputes them from the group's items.
        /// </summary>
        private int _totalComponentQuantity;
        private int _totalUniqueDesigns;
        private float _maximumShippingHeight;
        private float _maximumShippingLength;
        private float _totalWeight;
        private int _totalSpecialOrderItemQuantity;
        private float _maximumAlternateShippingHeight;
        private float _maximumAlternateShippingLength;
        private float _totalComponentNominalVolume;
        #endregion
        #region public members and properties
        /// <summary>
        /// Passes the identity, text and order values on to GroupData and keeps the rest; the
        /// purchase order number has no setter, so it can only come in here.
        /// </summary>
        public DeliveryGroupData(Int64 groupId, Int64 projectId, Int64? structureId, string reference, string description, Int32? sortOrder, string formattedNote, string deliveryDetailsGroupType, Int32 itemOrderInParent, CommonBusinessObjectType groupType, Guid guidId,string purchaseOrderNumber)
            : base(groupId, reference, description, formattedNote, itemOrderInParent, groupType, guidId)
        {
           
            _projectId = projectId;
            _structureId = structureId;
            _sortOrder = sortOrder;
            _deliveryDetailsGroupType = deliveryDetailsGroupType;
            _userDefinedFields = new Dictionary<string, object>();
            _purchaseOrderNumber = purchaseOrderNumber;
        }
      
        public Int64 ProjectId
        {
            get { return _projectId; }
        }

        public Int64? StructureId
        {
            get { return _structureId; }
        }

        public Int32? SortOrder
        {
            get { return _sortOrder; }
        }

        public string DeliveryDetailsGroupType
        {
            get { return _deliveryDetailsGroupType; }
        }

        public Dictionary<string, object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }

        public string ValidDeliveryDays
        {
            get { return _validDeliveryDays; }
            set { _validDeliveryDays = value; }
        }


        /// <summary>
        /// Readers must allow for null, since no default dictionary is supplied.
        /// </summary>
        public Dictionary<string, object> CalendarFields
        {
            get { return _calendarFields; }
            set { _calendarFields = value; }
        }

        public string PurchaseOrderNumber
        {
            get { return _purchaseOrderNumber; }
        }

        public Int32 TotalComponentQuantity
        {
            get { return _totalComponentQuantity; }
            set { _totalComponentQuantity = value; }
        }

        public Int32 TotalUniqueDesigns
        {
            get { return _totalUniqueDesigns; }
            set { _totalUniqueDesigns = value; }
        }

        /// <summary>
        /// The setter stores any value without comparing it to the current one, so keeping a true
        /// maximum is left to the caller.
        /// </summary>
        public float MaximumShippingHeight
        {
            get { return _maximumShippingHeight; }
            set { _maximumShippingHeight = value; }
        }

        public float MaximumShippingLength
        {
            get { return _maximumShippingLength; }
            set { _maximumShippingLength = value; }
        }

        public float TotalComponentNominalVolume
        {
            get { return _totalComponentNominalVolume; }
            set { _totalComponentNominalVolume = value; }
        }

        /// <summary>
        /// Kept as a float like the other measurements; this class does no unit check or
        /// conversion.
        /// </summary>
        public float TotalWeight
        {
            get { return _totalWeight; }
            set { _totalWeight = value; }
        }

        public Int32 TotalSpecialOrderItemQuantity
        {
            get { return _totalSpecialOrderItemQuantity; }
            set { _totalSpecialOrderItemQuantity = value; }
        }

        /// <summary>
        /// Holds the maximum height for alternate shippings (ex. a single 1/12 truss that must be shipped with 5/12 trusses
        /// </summary>
        /// <returns></returns>
        public float MaximumAlternateShippingHeight
        {
            get { return _maximumAlternateShippingHeight; }
            set { _maximumAlternateShippingHeight = value; }
        }

        /// <summary>
        /// Holds the maximum length for alternate shippings (ex. a single 16" oc truss that must be shipped with 24" oc trusses
        /// </summary>
        /// <returns></returns>
        public float MaximumAlternateShippingLength
        {
            get { return _maximumAlternateShippingLength; }
            set { _maximumAlternateShippingLength = value; }
        }
        #endregion
    }
}
