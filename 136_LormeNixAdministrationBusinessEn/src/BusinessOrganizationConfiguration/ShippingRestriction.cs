namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;

    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Infrastructure.Entity;

    using BusinessObjectType = LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType;

    /// <summary>
    /// Represents an shipping restriction.
    /// </summary>
    public sealed class ShippingRestriction : Notifiable, ICloneable
    {
        #region Fields
        private Guid _salesDeliveryAreaId;
        /// <summary>
        /// A new restriction defaults to the current UTC date at midnight.
        /// </summary>
        private DateTime _date = DateTime.UtcNow.Date;
        private BusinessObjectType _businessObjectLevel;
        private string _rules;
        private string _description;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets the sales delivery area ID.
        /// </summary>
        public Guid SalesDeliveryAreaId
        {
            get { return _salesDeliveryAreaId; }
        }

        /// <summary>
        /// Gets or sets the shipping restriction date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return _date;
            }

            set
            {
                // Each setter raises a notification only when the value actually changes.
                if (value != _date)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                if (value != _description)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Gets or sets the rules.
        /// </summary>
        public string Rules
        {
            get
            {
                return _rules;
            }

            set
            {
                if (value != _rules)
                {
                    _rules = value;
                    OnPropertyChanged("Rules");
                }
            }
        }

        /// <summary>
        /// Gets or sets the business object level.
        /// </summary>
        public BusinessObjectType BusinessObjectLevel
        {
            get
            {
                return _businessObjectLevel;
            }

            set
            {
                // The level is compared by value, so assigning the same level raises nothing.
                if (value != _businessObjectLevel)
                {
                    _businessObjectLevel = value;
                    OnPropertyChanged("BusinessObjectLevel");
                }
            }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShippingRestriction"/> class.
        /// </summary>
        /// <param name="salesDeliveryAreaId">The sales delivery area id.</param>
        public ShippingRestriction(Guid salesDeliveryAreaId)
        {
            // The owning area id is set only here and has no setter.
            _salesDeliveryAreaId = salesDeliveryAreaId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShippingRestriction"/> class.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="date">The date.</param>
        /// <param name="businessObjectLevel">The business object level.</param>
        /// <param name="rules">The rules.</param>
        /// <param name="description">The description.</param>
        public ShippingRestriction(Guid ownerId, DateTime date, BusinessObjectType businessObjectLevel, string rules, string description)
            : this(ownerId)
        {
            // The time part is dropped here; the Date setter stores values as given.
            _date = date.Date;
            _businessObjectLevel = businessObjectLevel;
            _rules = rules;
            _description = description;
        }
        #endregion Constructor
        #region ICloneable

        /// <summary>
        /// Creates a shallow copy of the shipping restriction.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public object Clone()
        {
            // Building the copy through the full constructor makes it independent of the source,
            // apart from the shared strings.
            return new ShippingRestriction(SalesDeliveryAreaId, Date, BusinessObjectLevel, Rules, Description);
        }
        #endregion ICloneable
    }
}
