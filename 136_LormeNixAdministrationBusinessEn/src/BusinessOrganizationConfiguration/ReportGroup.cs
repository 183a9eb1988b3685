namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;
    using System.Data.SqlTypes;

    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// The report group.
    /// </summary>
    [Serializable]
    public class ReportGroup : CacheableEntity, IOrderable
    {
        #region Fields

        private Guid? _groupCompositionId;
        private string _header;
        private int _itemOrder;
        private string _name;
        private Guid? _organizingRuleId;
        private bool _includeAsOptional;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether include as optional.
        /// </summary>
        public bool IncludeAsOptional
        {
            get
            {
                return _includeAsOptional;
            }

            set
            {
                this.Set(ref _includeAsOptional, value, "IncludeAsOptional");
            }
        }

        /// <summary>
        /// Gets or sets the group composition id.
        /// </summary>
        public Guid? GroupCompositionId
        {
            get
            {
                // Null means no group composition is linked.
                return _groupCompositionId;
            }

            set
            {
                this.Set(ref _groupCompositionId, value, "GroupCompositionId");
            }
        }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        public string Header
        {
            get
            {
                return _header;
            }

            set
            {
                this.Set(ref _header, value, "Header");
            }
        }

        /// <summary>
        /// Gets or sets the item order.
        /// </summary>
        public int ItemOrder
        {
            get
            {
                return _itemOrder;
            }

            set
            {
                // ItemOrder is the ordering value used through IOrderable. Nothing here keeps it
                // unique among groups.
                this.Set(ref _itemOrder, value, "ItemOrder");
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                this.Set(ref _name, value, "Name");
            }
        }

        /// <summary>
        /// Gets or sets the organizing rule id.
        /// </summary>
        public Guid? OrganizingRuleId
        {
            get
            {
                // Null means no organizing rule is linked.
                return _organizingRuleId;
            }

            set
            {
                this.Set(ref _organizingRuleId, value, "OrganizingRuleId");
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGroup"/> class.
        /// </summary>
        public ReportGroup()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGroup"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        public ReportGroup(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGroup"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="header">
        /// The header.
        /// </param>
        /// <param name="groupCompositionId">
        /// The group composition id.
        /// </param>
        /// <param name="organizingRuleId">
        /// The organizing rule id.
        /// </param>
        /// <param name="itemOrder">
        /// The item order.
        /// </param>
        /// <param name="includeAsOptional">
        /// The include As Optional.
        /// </param>
        /// <param name="timeStamp">
        /// The time stamp.
        /// </param>
        public ReportGroup(Guid id, string name, string header, Guid? groupCompositionId, Guid? organizingRuleId, int itemOrder, bool includeAsOptional, SqlBinary timeStamp)
            : this(id)
        {
            // The id is assigned again after this(id) has passed it to the base. The fields below
            // are written directly, so construction raises no change notifications.
            this._id = id;
            this._name = name;
            this._header = header;
            this._groupCompositionId = groupCompositionId;
            this._organizingRuleId = organizingRuleId;
            this._itemOrder = itemOrder;
            this._includeAsOptional = includeAsOptional;
            // TimeStamp goes through the inherited property, unlike the other values, which are
            // written to fields.
            this.TimeStamp = timeStamp;
        }

        #endregion Constructor
    }
}
