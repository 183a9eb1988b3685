/*
 * A cacheable, serializable definition of a tracking point: mostly display flags, naming and
 * reporting fields, an order byte, an optional transaction status and several self-referencing
 * collections of related definitions. Setters route through the base Set and SetString helpers and
 * act only when these return true. Some setters keep related values in step: Name can fill an
 * empty ReportingField, IsSetAtCreation clears TransactionStatus, and TransactionStatus updates
 * TransactionStatusId. ItemOrder exposes the same byte as ListOrder for IOrderable. Cloning
 * through ICloneable gives the copy its own ParentsIds list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    /// <summary>
    /// Represents a tracking point definition.
    /// </summary>
    [Serializable]
    public class TrackingPointDefinition : CacheableEntity, ICloneable, IOrderable, ITrackingDefinition
    {
        #region Private Fields

        private string _trackingPointName;
        private string _description;
        private bool _isActive;
        private bool _isReadOnly;
        private bool _isDateShown;
        private bool _isTimeShown;
        private bool _isWeekCommencingShown;
        private bool _isUserAliasShown;
        private bool _isTextEntryShown;
        private bool _isSelectionListShown;
        private Guid? _selectionListCategoryId;
        private bool _isPercentShown;
        private bool _isCompletedShown;
        /// <summary>
        /// Backs both ListOrder and ItemOrder, so its range is 0 to 255.
        /// </summary>
        private byte _listOrder;
        private bool _isPreDefined;
        private int _productsTracked;
        private string _reportingField;
        private string _reportingFieldLink;
        private bool _isSecure;
        private Guid _trackingPointDefinitionGroupId;
        private bool _isSetAtCreation;
        private bool _inheritParentValues;
        private int? _offsetDays;
        private bool _isJobRestrictor;
        private bool _isFlattened;
        private bool _isResubmitter;
        private Guid? _transactionStatusId;
        /// <summary>
        /// The attribute names _transactionStatusId, the id field that the TransactionStatus setter
        /// keeps in step with this object.
        /// </summary>
        [Associate("_transactionStatusId")]
        private TransactionStatus _transactionStatus;
        /// <summary>
        /// Starts as empty rather than null. The full constructor can still store a null here,
        /// because it assigns the argument directly.
        /// </summary>
        private string _flattenedFieldName = String.Empty;
        [AssociateChildren("BusinessMgmt", "TrackingPointPredecessors", "SuccessorTrackingPointsId", "PredecessorTrackingPointsId")]
        private readonly EntityCollection<TrackingPointDefinition> _predecessorTrackingPointDefinitions = new EntityCollection<TrackingPointDefinition>();
        [AssociateChildren("BusinessMgmt", "TrackingPointDependentRelationships", "DependentConfigureTrackingPointsId", "IndependentConfigureTrackingPointsId")]
        private readonly EntityCollection<TrackingPointDefinition> _independentTrackingPointDefinitions = new EntityCollection<TrackingPointDefinition>();
        [AssociateChildren("BusinessMgmt", "TrackingPointExceptionalRelationships", "ConfigureTrackingPointsId", "ExceptionalConfigureTrackingPointsId")]
        private readonly EntityCollection<TrackingPointDefinition> _exceptionalTrackingPointDefinitions = new EntityCollection<TrackingPointDefinition>();
        /// <summary>
        /// A plain list of parent ids that ICloneable.Clone copies element by element, so each
        /// clone owns a separate list.
        /// </summary>
        [ClientOnly]
        private List<Guid> _parentsIds = new List<Guid>();
        [AssociateChildren("BusinessMgmt", "ParentConfigureTrackingPoints", "ParentConfigureTrackingPointsId", "ConfigureTrackingPointsId")]
        private readonly EntityCollection<TrackingPointDefinition> _children = new EntityCollection<TrackingPointDefinition>();


        #endregion Private Fields

        #region Constructors

        public TrackingPointDefinition()
        {
        }

        /// <summary>
        /// Stores every argument without validation and without the derivations the setters
        /// perform. For example, passing a Name with an empty reportingField leaves ReportingField
        /// empty.
        /// </summary>
        public TrackingPointDefinition(Guid id, string trackingPointName, string description, bool isActive, bool isReadOnly,
            bool isDateShown, bool isTimeShown, bool isWeekCommencingShown, bool isUserAliasShown, bool isPercentShown, bool isCompletedShown,
            short listOrder, bool isPreDefined, Guid trackingPointDefinitionGroupId, Guid? transactionStatusId, int productsTracked, string reportingField,
            bool isTextEntryShown, bool isSelectionListShown, Guid? selectionListCategoryId, bool isSetAtCreation, bool inheritParentValues, int? offsetDays, bool isJobRestrictor,
            bool isFlattened, string flattenedFieldName, string reportingFieldLink, bool isResubmitter, System.Data.SqlTypes.SqlBinary timeStamp)
            : base(id)
        {
            _trackingPointName = trackingPointName;
            _description = description;
            _isActive = isActive;
            _isReadOnly = isReadOnly;
            _isDateShown = isDateShown;
            _isTimeShown = isTimeShown;
            _isWeekCommencingShown = isWeekCommencingShown;
            _isUserAliasShown = isUserAliasShown;
            _isPercentShown = isPercentShown;
            _isCompletedShown = isCompletedShown;
            // The short is narrowed to a byte. In an unchecked context, values outside 0 to 255
            // wrap: 300 becomes 44 and -1 becomes 255.
            _listOrder = (byte)listOrder;
            _isPreDefined = isPreDefined;
            _trackingPointDefinitionGroupId = trackingPointDefinitionGroupId;
            _transactionStatusId = transactionStatusId;
            _productsTracked = productsTracked;
            _reportingField = reportingField;
            _isTextEntryShown = isTextEntryShown;
            _isSelectionListShown = isSelectionListShown;
            _selectionListCategoryId = selectionListCategoryId;
            _isSetAtCreation = isSetAtCreation;
            _inheritParentValues = inheritParentValues;
            _offsetDays = offsetDays;
            _isJobRestrictor = isJobRestrictor;
            _isFlattened = isFlattened;
            _flattenedFieldName = flattenedFieldName;
            _reportingFieldLink = reportingFieldLink;
            _isResubmitter = isResubmitter;
            this.TimeStamp = timeStamp;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Returns the live list, not a copy, so adding or removing ids here changes this
        /// definition directly.
        /// </summary>
        public IList<Guid> ParentsIds
        {
            get { return _parentsIds; }
        }

        public EntityCollection<TrackingPointDefinition> Children
        {
            get { return _children; }
        }

        public string Name
        {
            get { return _trackingPointName; }
            set
            {
                // The ReportingField fallback runs only when SetString returns true.
                if(SetString(ref _trackingPointName, value, true, "Name"))
                {
                    // If ReportingField has no value, set it to a reasonable alternative
                    if(String.IsNullOrWhiteSpace(_reportingField))
                    {
                        // Keeps only letters, digits and underscores from the incoming value; a
                        // null name yields an empty string. For example, "Ship Date #2" becomes
                        // "ShipDate2". Assigning through ReportingField, not the field, makes the
                        // change go through SetString and its notification.
                        var chars = (value ?? String.Empty).Where(c => Char.IsLetterOrDigit(c) || c == '_');
                        ReportingField = new string(chars.ToArray());
                    }

                }

            }
        }

        public string Description
        {
            get { return _description; }
            set { SetString(ref _description, value, true, "Description"); }
        }
        public string ReportingField
        {
            get { return _reportingField; }
            set { SetString(ref _reportingField, value, true, "ReportingField"); }
        }

        public string ReportingFieldLink
        {
            get { return _reportingFieldLink; }
            set { SetString(ref _reportingFieldLink, value, true, "ReportingFieldLink"); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value, "IsActive"); }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { Set(ref _isReadOnly, value, "IsReadOnly"); }
        }

        public bool IsDateShown
        {
            get { return _isDateShown; }
            set { Set(ref _isDateShown, value, "IsDateShown"); }
        }

        public bool IsTimeShown
        {
            get { return _isTimeShown; }
            set { Set(ref _isTimeShown, value, "IsTimeShown"); }
        }

        public bool IsWeekCommencingShown
        {
            get { return _isWeekCommencingShown; }
            set { Set(ref _isWeekCommencingShown, value, "IsWeekCommencingShown"); }
        }

        public bool IsUserAliasShown
        {
            get { return _isUserAliasShown; }
            set { Set(ref _isUserAliasShown, value, "IsUserAliasShown"); }
        }

        public bool IsTextEntryShown
        {
            get { return _isTextEntryShown; }
            set { Set(ref _isTextEntryShown, value, "IsTextEntryShown"); }
        }

        public bool IsSelectionListShown
        {
            get { return _isSelectionListShown; }
            set { Set(ref _isSelectionListShown, value, "IsSelectionListShown"); }
        }

        public bool IsSetAtCreation
        {
            get { return _isSetAtCreation; }
            set
            {
                // Acts only when Set returns true and the new value is true. Turning the flag off
                // does not bring back the status that was cleared.
                if (Set(ref _isSetAtCreation, value, "IsSetAtCreation") && _isSetAtCreation)
                {
                    // A point set at creation carries no transaction status. Setting the status to
                    // null also sets TransactionStatusId to null through the TransactionStatus
                    // setter, provided Set reports a change there.
                    TransactionStatus = null;
                }
            }
        }

        public bool InheritParentValues
        {
            get { return _inheritParentValues; }
            set { Set(ref _inheritParentValues, value, "InheritParentValues"); }
        }

        public Guid? SelectionListCategoryId
        {
            get { return _selectionListCategoryId; }
            set { Set(ref _selectionListCategoryId, value, "SelectionListCategoryId"); }
        }

        public bool IsPercentShown
        {
            get { return _isPercentShown; }
            set { Set(ref _isPercentShown, value, "IsPercentShown"); }
        }

        public bool IsCompletedShown
        {
            get { return _isCompletedShown; }
            set { Set(ref _isCompletedShown, value, "IsCompletedShown"); }
        }

        public byte ListOrder
        {
            get { return _listOrder; }
            set { Set(ref _listOrder, value, "ListOrder"); }
        }

        public bool IsPreDefined
        {
            get { return _isPreDefined; }
            set { Set(ref _isPreDefined, value, "IsPreDefined"); }
        }

        public Guid TrackingPointDefinitionGroupId
        {
            get { return _trackingPointDefinitionGroupId; }
            set { Set(ref _trackingPointDefinitionGroupId, value, "TrackingPointDefinitionGroupId"); }
        }

        public Guid? TransactionStatusId
        {
            get { return _transactionStatusId; }
            // Setting the id directly does not update the TransactionStatus object, so the two can
            // differ until TransactionStatus is assigned again.
            set { Set(ref _transactionStatusId, value, "TransactionStatusId"); }
        }

        public TransactionStatus TransactionStatus
        {
            get { return _transactionStatus; }
            set
            {
                // The id is updated only when Set returns true for the status object itself.
                if (Set(ref _transactionStatus, value, "TransactionStatus"))
                {
                    // A status whose Id is Guid.Empty counts as having no id, so
                    // TransactionStatusId becomes null, just as it does for a null status.
                    if (value != null && value.Id != Guid.Empty)
                    {
                        TransactionStatusId = value.Id;
                        return;
                    }
                    TransactionStatusId = null;
                }
            }
        }

        public int ProductsTracked
        {
            get { return _productsTracked; }
            set { Set(ref _productsTracked, value, "ProductsTracked"); }
        }

        public bool IsSecure
        {
            get { return _isSecure; }
            set { Set(ref _isSecure, value, "IsSecure"); }
        }

        /// <summary>
        /// Like the two collections below it, this getter exposes the readonly instance, so callers
        /// edit its contents in place and never replace it.
        /// </summary>
        public EntityCollection<TrackingPointDefinition> PredecessorTrackingPointDefinitions
        {
            get { return _predecessorTrackingPointDefinitions; }
        }

        public EntityCollection<TrackingPointDefinition> IndependentTrackingPointDefinitions
        {
            get { return _independentTrackingPointDefinitions; }
        }

        public EntityCollection<TrackingPointDefinition> ExceptionalTrackingPointDefinitions
        {
            get { return _exceptionalTrackingPointDefinitions; }
        }

        public int? OffsetDays
        {
            get { return _offsetDays; }
            set { Set(ref _offsetDays, value, "OffsetDays"); }
        }

        public bool IsJobRestrictor
        {
            get { return _isJobRestrictor; }
            set { Set(ref _isJobRestrictor, value, "IsJobRestrictor"); }
        }

        public bool IsFlattened
        {
            get { return _isFlattened; }
            set { Set(ref _isFlattened, value, "IsFlattened"); }
        }

        public string FlattenedFieldName
        {
            get { return _flattenedFieldName; }
            set
            {
                // Normalizes null to an empty string before storing, so after any assignment
                // through this setter the property never returns null.
                value = value ?? String.Empty;
                Set(ref _flattenedFieldName, value, "FlattenedFieldName");
            }
        }

        public bool IsResubmitter
        {
            get { return _isResubmitter; }
            set { Set(ref _isResubmitter, value, "IsResubmitter"); }
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns the Name of the tracking definition.
        /// </summary>
        /// <returns>The Name of the tracking definition.</returns>
        public override string ToString()
        {
            // May return null, for example on an instance built with the empty constructor whose
            // Name was never set.
            return _trackingPointName;
        }

        #endregion Public Methods

        #region ICloneable Implementation

        /// <summary>
        /// Explicit ICloneable implementation built on the public Clone. The cast with "as" gives
        /// null if Clone returns another type, and the next statements would then throw.
        /// </summary>
        object ICloneable.Clone()
        {
            // Clone() here is the inherited public method; this method only adds separate handling
            // of ParentsIds.
            var def = Clone() as TrackingPointDefinition;
            // Builds a new list by copying each id, so adding or removing ids on the clone's
            // ParentsIds leaves the original's list untouched.
            var l = new List<Guid>();
            foreach (var id in ParentsIds)
            {
                l.Add(id);
            }
            // Assigns the private field of the copy directly, because ParentsIds has no setter.
            def._parentsIds = l;
            return def;
        }

        #endregion ICloneable Implementation

        #region IOrderable Implementation

        /// <summary>
        /// IOrderable view of the same _listOrder byte that ListOrder uses, widened to int on read.
        /// </summary>
        public int ItemOrder
        {
            get { return _listOrder; }
            set
            {
                // The comparison uses the byte-cast value, so out-of-range input wraps first. For
                // example, with _listOrder at 1, setting 257 casts to 1 and nothing changes.
                if (_listOrder != (byte)value)
                {
                    _listOrder = (byte)value;
                    // This setter bypasses Set and raises only "ItemOrder", not "ListOrder",
                    // although both properties read the same field.
                    OnPropertyChanged("ItemOrder");
                }
            }
        }

        #endregion IOrderable Implementation
    }
}
