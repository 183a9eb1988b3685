namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;
    using System.Data.SqlTypes;

    using LormeNix.Foundation.Utilities;

    /// <summary>
    /// The report group relationship.
    /// </summary>
    [Serializable]
    public class ReportGroupRelationship : ObservableObject, ICloneable
    {
        #region Fields

        private Guid? _itemSettingsId;
        private Guid _ownerId;
        private ReportGroupRelationshipType _ownerType;
        private Guid? _reportGroupId;
        private Guid _id;
        private SqlBinary _timeStamp;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the item settings id.
        /// </summary>
        public Guid? ItemSettingsId
        {
            get
            {
                return _itemSettingsId;
            }

            set
            {
                this.Set(ref _itemSettingsId, value, "ItemSettingsId");
            }
        }

        /// <summary>
        /// Gets or sets the owner id.
        /// </summary>
        public Guid OwnerId
        {
            get
            {
                return _ownerId;
            }

            set
            {
                this.Set(ref _ownerId, value, "OwnerId");
            }
        }

        /// <summary>
        /// Gets or sets the owner type.
        /// </summary>
        public ReportGroupRelationshipType OwnerType
        {
            get
            {
                return _ownerType;
            }

            set
            {
                this.Set(ref _ownerType, value, "OwnerType");
            }
        }

        /// <summary>
        /// Gets or sets the report group id.
        /// </summary>
        public Guid? ReportGroupId
        {
            get
            {
                return _reportGroupId;
            }

            set
            {
                this.Set(ref _reportGroupId, value, "ReportGroupId");
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public Guid Id
        {
            // Id has no setter; it can only be fixed through a constructor.
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        public SqlBinary TimeStamp
        {
            get
            {
                return _timeStamp;
            }

            set
            {
                this.Set(ref _timeStamp, value, "TimeStamp");
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGroupRelationship"/> class.
        /// </summary>
        public ReportGroupRelationship()
        {
            // A new relationship gets a fresh id and an 8-byte zero timestamp. This keeps
            // TimeStamp non-null before the relationship is first stored.
            _id = Guid.NewGuid();
            _timeStamp = new SqlBinary(new byte[8]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGroupRelationship"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        public ReportGroupRelationship(Guid id)
        {
            _id = id;
            // The zero timestamp is used here too, so a relationship built from an id alone always
            // holds a value.
            _timeStamp = new SqlBinary(new byte[8]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGroupRelationship"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="itemSettingsId">
        /// The item settings id.
        /// </param>
        /// <param name="ownerId">
        /// The owner id.
        /// </param>
        /// <param name="ownerType">
        /// The owner type.
        /// </param>
        /// <param name="reportGroupId">
        /// The report group id.
        /// </param>
        /// <param name="timeStamp">
        /// The time stamp.
        /// </param>
        public ReportGroupRelationship(Guid id, Guid? itemSettingsId, Guid ownerId, ReportGroupRelationshipType ownerType, Guid? reportGroupId, SqlBinary timeStamp)
            : this(id)
        {
            // The id and timestamp overwrite what this(id) set. The full constructor takes the
            // stored timestamp instead of the zero one.
            this._id = id;
            this._itemSettingsId = itemSettingsId;
            this._ownerId = ownerId;
            this._ownerType = ownerType;
            this._reportGroupId = reportGroupId;
            _timeStamp = timeStamp;
        }
        #endregion Constructor

        #region ICloneable Members

        /// <summary>
        /// Creates a shallow copy of the report group relationship.
        /// </summary>
        /// <returns>
        /// A clone of the report group relationship.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone gives a shallow copy that keeps the same Id. The clone and the
            // original refer to the same stored row.
            return MemberwiseClone();
        }
        #endregion ICloneable Members
    }
}
