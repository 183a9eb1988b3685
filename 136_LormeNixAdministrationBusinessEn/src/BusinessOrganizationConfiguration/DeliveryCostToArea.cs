/*
 * Holds one facility's delivery cost to a sales delivery area, with a flag marking the default
 * area. The area id is paired with an optional associated SalesDeliveryArea object, and the
 * facility id is reported as the parent through IParentId. Setters raise change notifications, and
 * changing the cost to zero clears the default flag.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    [Serializable]
    public class DeliveryCostToArea : BaseEntity, IParentId, IDeliveryCostToArea
    {
        #region Fields

        Guid _salesDeliveryAreaId;

        [Associate("_salesDeliveryAreaId")]
        SalesDeliveryArea _salesDeliveryArea;

        decimal _costToArea;
        Guid _facilityId;
        bool _isDefault;
        #endregion

        #region Constructors

        public DeliveryCostToArea()
        {

        }

        /// <summary>
        /// Reads salesDeliveryArea.Id, so a null area throws NullReferenceException. FacilityId and
        /// the entity id stay at their defaults.
        /// </summary>
        public DeliveryCostToArea(SalesDeliveryArea salesDeliveryArea, decimal value, bool isDefault)
            : this()
        {
            _salesDeliveryArea = salesDeliveryArea;
            _salesDeliveryAreaId = salesDeliveryArea.Id;
            _costToArea = value;
            _isDefault = isDefault;
        }

        /// <summary>
        /// Stores only the area id, so SalesDeliveryArea stays null until it is assigned.
        /// </summary>
        public DeliveryCostToArea(Guid id, Guid salesDeliveryAreaId, Guid facilityId, decimal value, bool isDefault, SqlBinary timeStamp)
            : base(id)
        {
            _salesDeliveryAreaId = salesDeliveryAreaId;
            _facilityId = facilityId;
            _costToArea = value;
            _isDefault = isDefault;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Copies the field values but not the entity id or TimeStamp. The copy shares the same
        /// SalesDeliveryArea object rather than a clone of it.
        /// </summary>
        public DeliveryCostToArea(DeliveryCostToArea source)
        {
            _salesDeliveryAreaId = source.SalesDeliveryAreaId;
            _salesDeliveryArea = source.SalesDeliveryArea;
            _costToArea = source.CostToArea;
            _isDefault = source.IsDefault;
            _facilityId = source.FacilityId;
        }

        #endregion

        #region Properties

        public Guid SalesDeliveryAreaId
        {
            get
            {
                return _salesDeliveryAreaId;
            }
            set
            {
                // Neither this setter nor the SalesDeliveryArea setter updates the other field, so
                // the id and the object can differ.
                if (_salesDeliveryAreaId != value)
                {
                    _salesDeliveryAreaId = value;
                    OnPropertyChanged("SalesDeliveryAreaId");
                }
            }
        }

        public SalesDeliveryArea SalesDeliveryArea
        {
            get
            {
                return _salesDeliveryArea;
            }
            set
            {
                if (_salesDeliveryArea != value)
                {
                    _salesDeliveryArea = value;
                    OnPropertyChanged("SalesDeliveryArea");
                }
            }
        }

        public decimal CostToArea
        {
            get
            {
                return _costToArea;
            }
            set
            {
                if (_costToArea != value)
                {
                    _costToArea = value;
                    // CostToArea is notified before IsDefault. The reset runs only when the cost
                    // changes, so the constructors can still build a zero cost that is marked
                    // default.
                    OnPropertyChanged("CostToArea");

                    // if we set a cost to zero and the default flage is checked, it needs to be reset.
                    if (_costToArea == 0 && _isDefault)
                        IsDefault = false;
                }
            }
        }

        public Guid FacilityId
        {
            get
            {
                return _facilityId;
            }
            set
            {
                Set(ref _facilityId, value, "FacilityId");
            }
        }
        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                if (_isDefault != value)
                {
                    _isDefault = value;
                    OnPropertyChanged("IsDefault");
                }
            }
        }
        #endregion

        #region Methods

        public override object Clone()
        {
            // Delegates to the inherited ManualClone. The as cast yields null if that result is
            // not a DeliveryCostToArea.
            return ManualClone() as DeliveryCostToArea;
        }

        #endregion

        #region Interface Implementations

        public Guid ParentId
        {
            // The owning facility's id serves as the parent id.
            get { return _facilityId; }
        }
        #endregion
    }
}
