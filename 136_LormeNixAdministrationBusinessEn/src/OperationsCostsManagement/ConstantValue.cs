/*
 * Holds one constant's value for one facility, with a flag for using the constant's default, an
 * ApplyToLevel, and an optional selection list item. Each associated object (constant, facility,
 * selection list item) sits beside its id field. Setting the object copies its Id into that id
 * field. Setting the id alone leaves the object field unchanged. Every setter raises a change
 * notification only when the stored value actually differs.
 */
using System;
using System.Data.SqlTypes;
using Business = LormeNix.Administration.BusinessEntities;
using Common = LormeNix.Common;
using EntityInfo = LormeNix.Infrastructure.Entity;
using Foundation = LormeNix.Foundation;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
    [Serializable, Foundation.Utilities.Serialization.PersistentlySerializable]
    public class ConstantValue : EntityInfo.CacheableEntity
    {
        #region private member variables

        private string _value;
        private bool _useDefault;
        private ApplyToLevel _applyToLevel;

        private Guid? _selectionListId; //To track the Selection list Item Id
        [EntityInfo.AssociateAttribute("_selectionListId")]
        private Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem _selectionListItem;

        private Guid _constantId;
        [EntityInfo.AssociateAttribute("_constantId")]
        private Constant _constant;

        private Guid _facilityId;
        [EntityInfo.AssociateAttribute("_facilityId")]
        private Business.BusinessOrganizationConfiguration.Facility _facility;

        #endregion

        #region  Constructors

        public ConstantValue()
        {
        }

        /// <summary>
        /// The id goes through the base constructor. The other fields are assigned directly, so
        /// loading raises no change notifications.
        /// </summary>
        public ConstantValue(Guid id, string value, bool useDefault, Guid facilityId,
               Guid constantId, ApplyToLevel applyToLevel, Guid? selectionListId, SqlBinary timeStamp):
                base(id)
        {
            _value = value;
            _useDefault = useDefault;
            _facilityId = facilityId;
            _constantId = constantId;
            _applyToLevel = applyToLevel;
            _selectionListId = selectionListId;
            TimeStamp = timeStamp;
        }

        #endregion
        #region Public Properties

        public string Value
        {
            get { return _value; }
            set
            {
                // A null value is ignored, so the existing Value is kept and no notification is
                // raised; a value can be replaced but not cleared through this setter.
                if (value != null && _value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool UseDefault
        {
            get { return _useDefault; }
            set
            {
                if (_useDefault != value)
                {
                    _useDefault = value;
                    OnPropertyChanged("UseDefault");
                }
            }
        }

        public ApplyToLevel ApplyToLevel
        {
            get { return _applyToLevel; }
            set
            {
                if (_applyToLevel != value)
                {
                    _applyToLevel = value;
                    OnPropertyChanged("ApplyToLevel");
                }
            }
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
            set
            {
                if (_facilityId != value)
                {
                    _facilityId = value;
                    OnPropertyChanged("FacilityId");
                }
            }
        }

        /// <summary>
        /// Only code inside this assembly can assign the facility; outside callers can change
        /// FacilityId instead.
        /// </summary>
        [EntityInfo.Parent]
        public Business.BusinessOrganizationConfiguration.Facility Facility
        {
            get { return _facility; }
            internal set
            {
                // Compared by reference, so assigning a different but equal facility object still
                // counts as a change. The new facility's Id is then copied into FacilityId.
                if (!ReferenceEquals(_facility, value))
                {
                    _facility = value;
                    _facilityId = _facility.Id;
                    OnPropertyChanged("Facility");
                }
            }
        }

        public Guid ConstantId
        {
            get { return _constantId; }
            set
            {
                if (_constantId != value)
                {
                    _constantId = value;
                    OnPropertyChanged("ConstantId");
                }
            }
        }

        public Constant Constant
        {
            get { return _constant; }
            set
            {
                // Same pattern as Facility: a reference change replaces the object and copies its
                // Id into ConstantId in one step.
                if (!ReferenceEquals(_constant, value))
                {
                    _constant = value;
                    _constantId = _constant.Id;
                    OnPropertyChanged("Constant");
                }
            }
        }

        public Guid? SelectionListId
        {
            get { return _selectionListId; }
            set
            {
                // Changes the id only; an attached SelectionListItem is not replaced, so the two
                // can point at different items until the item is set again.
                if (_selectionListId != value)
                {
                    _selectionListId = value;
                    OnPropertyChanged("SelectionListId");
                }
            }
        }

        public Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem SelectionListItem
        {
            get { return _selectionListItem; }
            set
            {
                if (!ReferenceEquals(_selectionListItem, value))
                {
                    _selectionListItem = value;
                    // A null item clears the id to null, keeping the pair consistent when the
                    // selection is removed.
                    _selectionListId = (value != null) ? value.Id : (Guid?)null;
                    OnPropertyChanged("SelectionListItem");
                }
            }
        }

        #endregion
    }
}
