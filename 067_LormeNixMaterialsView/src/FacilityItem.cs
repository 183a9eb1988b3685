/*
 * Holds one facility choice for a selectable list. The choice is a system entry, a named factory
 * or business, or a location wrapping a FacilityHandle. Each constructor sets a different identity
 * and initial selection, and only IsSelected can change afterwards.
 */
namespace LormeNix.Materials.View {
    using System;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.MaterialManagement.Resources;
    public class FacilityItem : HandleBase {
        private readonly FacilityHandle _facility;
        private readonly Guid _id;
        private readonly string _name;
        private bool _isSelected;
        private readonly bool _isBusiness;

        public FacilityHandle Facility {
            get { return _facility; }
        }

        public Guid Id {
            get { return _id; }
        }

        public String Name {
            get {
                return _name;
            }
        }

        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                // Setting the same value raises no change notification.
                if (value == _isSelected) { return; }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public bool IsBusiness
        {
            get
            {
                return _isBusiness;
            }
        }

        /// <summary>
        /// System entry: no facility, Guid.Empty id, a resource-provided name, selected from the
        /// start.
        /// </summary>
        public FacilityItem() { // System
            _facility = null;
            _id = Guid.Empty;
            _name = Resource.MaterialPartCodes_System;
            _isSelected = true;
        }

        /// <summary>
        /// Without an id the item gets Guid.Empty and starts selected; with an id it starts
        /// unselected.
        /// </summary>
        public FacilityItem(String name, Guid? id = null, bool isBusiness = false) { // Factory or business
            _facility = null;
            if (id != null) {
                _id = (Guid) id;
            } else {
                _id = Guid.Empty;
                _isSelected = true;
            }
            _name = name;
            _isBusiness = isBusiness;
        }

        /// <summary>
        /// facility must be non-null; its Id and Name are read once here, so later changes to the
        /// handle are not reflected.
        /// </summary>
        public FacilityItem(FacilityHandle facility, bool isSelected = false) { // Location
            _facility = facility;
            _id = _facility.Id;
            _name = _facility.Name;
            _isSelected = isSelected;
        }
    }
}
