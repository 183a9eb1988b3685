namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.SqlTypes;
    using System.Linq;

    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// Represents an sales / delivery area.
    /// </summary>
    [Serializable]
    public class SalesDeliveryArea : CacheableEntity, IConfigurationBlockItem, IShallowLoadable
    {
        #region Fields
        private string _name = string.Empty;
        private string _description = string.Empty;
        private Guid _configurationBlockId;
        private Guid _typeId;
        /// <summary>
        /// New areas default to Monday through Friday.
        /// </summary>
        private ShippingDays _shippingDays = ShippingDays.Weekdays;
        private EnhancedObservableCollection<ShippingRestriction> _shippingRestrictions = new EnhancedObservableCollection<ShippingRestriction>();
        private EntityCollection<SalesPerson> _salesPeople = new EntityCollection<SalesPerson>();
        [Associate("_configurationBlockId", true)]
        private IConfigurationBlock _configurationBlock;
        [Associate("_typeId")]
        private ApplicationSelectionListItem _type;
        private bool _shallowLoaded;
        private int _matrixSequence;
        #endregion

        #region Properties

        /// <summary>
        /// Get or Sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                // Null is stored as an empty string, so Name is never null once it has been set
                // through the property.
                this.Set(ref this._name, value ?? string.Empty, "Name");
            }
        }

        /// <summary>
        /// Gets or sets the matrix sequence.
        /// </summary>
        public int MatrixSequence
        {
            get
            {
                return this._matrixSequence;
            }
            set
            {
                this.Set(ref this._matrixSequence, value, nameof(this.MatrixSequence));
            }
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                // The same null-to-empty rule applies to Description.
                this.Set(ref this._description, value ?? String.Empty, "Description");
            }
        }

        /// <summary>
        /// Gets or sets the Configuration Block ID.
        /// </summary>
        public Guid ConfigurationBlockId
        {
            get
            {
                return this._configurationBlockId;
            }

            set
            {
                this.Set(ref this._configurationBlockId, value, "ConfigurationBlockId");
            }
        }

        /// <summary>
        /// Gets or sets the Configuration Block.
        /// </summary>
        [Parent]
        public IConfigurationBlock ConfigurationBlock
        {
            get
            {
                return this._configurationBlock;
            }

            set
            {
                // Assigning the same instance does nothing. A null value is ignored, so an
                // existing block cannot be cleared this way.
                if (!ReferenceEquals(this._configurationBlock, value))
                {
                    if (value == null)
                    {
                        return;
                    }

                    this._configurationBlock = value;
                    // The id is kept in step with the block. The change is announced under the
                    // property name.
                    this._configurationBlockId = this._configurationBlock.Id;
                    this.OnPropertyChangedWithNoChangeType("ConfigurationBlock");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ShippingDay.
        /// </summary>
        public ShippingDays ShippingDays
        {
            get
            {
                return this._shippingDays;
            }

            set
            {
                this.Set(ref this._shippingDays, value, "ShippingDays");
            }
        }

        /// <summary>
        /// Gets or sets the Type ID.
        /// </summary>
        public Guid TypeId
        {
            get
            {
                return this._typeId;
            }

            set
            {
                this.Set(ref this._typeId, value, "TypeId");
            }
        }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public ApplicationSelectionListItem Type
        {
            get
            {
                return this._type;
            }

            set
            {
                // A null value is ignored. TypeId is updated only when Set reports that the
                // reference actually changed.
                if (value != null && this.Set(ref this._type, value, "Type"))
                {
                    this.TypeId = this._type.Id;
                }
            }
        }

        /// <summary>
        /// Gets the shipping restrictions.
        /// </summary>
        public EnhancedObservableCollection<ShippingRestriction> ShippingRestrictions
        {
            get
            {
                return this._shippingRestrictions;
            }
        }

        /// <summary>
        /// Gets the readonly collection of sales people.
        /// </summary>
        public IReadOnlyList<SalesPerson> SalesPeople
        {
            get
            {
                // Each call returns a new read-only wrapper. Changes to the list must go through
                // GetSalesPeople, and those changes show through existing wrappers.
                return new ReadOnlyObservableCollection<SalesPerson>(this._salesPeople);
            }
        }

        /// <summary>
        /// Gets or sets a value informing us if the item has been shallow loaded.
        /// </summary>
        public bool ShallowLoaded
        {
            get
            {
                return _shallowLoaded;
            }

            set
            {
                _shallowLoaded = value;
            }
        }

        /// <summary>
        /// Gets the sales people.
        /// </summary>
        /// <returns>The sales people.</returns>
        internal EntityCollection<SalesPerson> GetSalesPeople()
        {
            // This returns the mutable backing collection for use inside the assembly.
            return this._salesPeople;
        }

        /// <summary>
        /// Gets a value indicating whether the entity is a Sales Area.
        /// </summary>
        public bool IsSalesArea
        {
            get
            {
                // The area kind is decided only by TypeId. A BothArea type makes IsSalesArea and
                // IsDeliveryArea false.
                return _typeId.Equals(SystemSelectionListItemIds.SalesArea);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the entity is a Delivery Area.
        /// </summary>
        public bool IsDeliveryArea
        {
            get
            {
                return _typeId.Equals(SystemSelectionListItemIds.DeliveryArea);
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the entity is both Area.
        /// </summary>
        public bool IsBothArea
        {
            get
            {
                return _typeId.Equals(SystemSelectionListItemIds.BothArea);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Empty Constructor for the serializer.
        /// </summary>
        public SalesDeliveryArea()
        {
        }

        /// <summary>
        /// Constructor taking in an ID.
        /// </summary>
        /// <param name = "id">The ID.</param>
        public SalesDeliveryArea(Guid id, int matrixSequence)
            : this()
        {
            this._id = id;
            this._matrixSequence = matrixSequence;
        }

        /// <summary>
        /// Constructor taking in an Entity.
        /// </summary>
        /// <param name = "id">The sales delivery area id.</param>
        /// <param name = "name">The name.</param>
        /// <param name = "description">The description.</param>
        /// <param name = "typeId">The type id.</param>
        /// <param name = "salesDeliveryAreaConfigurationBlockId">The configBlock id.</param>
        /// <param name = "shippingDays">The shipping days.</param>
        /// <param name = "timeStamp">The time stamp.</param>
        public SalesDeliveryArea(Guid id, string name, string description, Guid typeId, Guid salesDeliveryAreaConfigurationBlockId, ShippingDays shippingDays, SqlBinary timeStamp, int matrixSequence)
            : this(id, matrixSequence)
        {
            // These values are written to the fields, so null name or description bypass the
            // empty-string rule in the setters.
            this._name = name;
            this._description = description;
            this._typeId = typeId;
            this._configurationBlockId = salesDeliveryAreaConfigurationBlockId;
            this._shippingDays = shippingDays;
            this.TimeStamp = timeStamp;
        }
        #endregion

        #region Overrides of Clonable
        /// <summary>
        /// Clones the object.
        /// </summary>
        public override object Clone()
        {
            var clone = (SalesDeliveryArea)base.Clone();
            // Restrictions are cloned one by one through the restriction constructor. This gives
            // the clone its own list and items, and each date is cut back to midnight.
            clone._shippingRestrictions = new EnhancedObservableCollection<ShippingRestriction>(_shippingRestrictions.Select(x => x.Clone() as ShippingRestriction).ToList());
            return clone;
        }
        #endregion
    }
}
