using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// This is the entity for Group structures available for selection, contains status available flags to track selection and quantities and the related structure for group creation.
    /// </summary>
    [Serializable]
    public class GroupStructureInfoContainer : BaseEntity
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public GroupStructureInfoContainer()
        {
        }

        private bool _isSelected;
        /// <summary>
        /// Backing storage for IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            {
                // Delivery is cleared only after the selection change is stored, so unselecting
                // hands the whole delivered quantity back to Available.
                Set(ref _isSelected, value, nameof(IsSelected));
                //when unselecting the delivery should be zero, so this takes care of that
                if (!_isSelected)
                    Delivery = Decimal.Zero;
            }
        }

        private bool _isEditable;
        /// <summary>
        /// Backing storage for IsEditable.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set { Set(ref _isEditable, value, nameof(IsEditable)); }
        }

        private decimal _available;
        /// <summary>
        /// Backing storage for Available. When the quantity is updated the isEditable property should be triggered.
        /// </summary>
        public decimal Available 
        {
            get { return _available; }
            set 
            {
                Set(ref _available, value, nameof(Available));
                // A row stays editable while any quantity is left on either side; it locks only
                // when both Available and Delivery are zero.
                IsEditable = _delivery != decimal.Zero || _available != decimal.Zero ? true : false;
            }
        }

        private decimal _delivery;
        /// <summary>
        /// Backing storage for Delivery. The quantity should be taken from the available total so setters trigger both setters.
        /// </summary>
        public decimal Delivery
        {
            get { return _delivery; }
            set 
            {
                // The delivered amount moves between the two totals, so their sum stays fixed. For
                // example, with Available 10 and Delivery 0, setting Delivery to 4 gives a
                // difference of -4 and leaves Available at 6.
                var difference = _delivery - value;
                Set(ref _delivery, value, nameof(Delivery));
                // This goes through the Available setter, which also raises its change notice and
                // recomputes IsEditable before the line below.
                Available += difference;
                IsEditable = _delivery != decimal.Zero || _available != decimal.Zero ? true : false;
            }
        }

        private Structure _structure;
        /// <summary>
        /// Backing storage for structure
        /// </summary>
        public Structure Structure
        {
            get { return _structure; }
            // This setter raises no change notice, unlike the other properties.
            set { _structure = value; }
        }
    }
}
