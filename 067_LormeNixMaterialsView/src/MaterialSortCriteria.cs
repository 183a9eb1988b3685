/*
 * Abstract base for one sortable material property. It holds the property name, display text, an
 * enabled flag, the current direction and the directions offered, and raises property-change
 * notifications when the flag or direction changes. Each subclass supplies Compare, the ordering
 * of two materials.
 */
using System.Linq;
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    public abstract class MaterialSortCriteria : HandleBase, IComparer<MaterialHandle>
    {
        private bool _isChecked;
        private readonly string _propertyName;
        private readonly string _displayName;
        private SortDirection _sortDirection;
        private readonly SortDirection[] _sortDirections;

        public bool IsChecked 
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Assigning the current value returns early, so no PropertyChanged event fires for
                // a no-op.
                if(value == _isChecked)
                {
                    return;
                }
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public string PropertyName { get { return _propertyName; } }

        public string DisplayName { get { return _displayName; } }

        public SortDirection SortDirection 
        {
            get
            {
                return _sortDirection;
            }
            set
            {
                if (value == _sortDirection)
                {
                    return;
                }
                _sortDirection = value;
                // IsCustomOrder is derived from the direction, so its change is announced together
                // with it.
                OnPropertyChanged("SortDirection");
                OnPropertyChanged("IsCustomOrder");
            }
        }

        public bool IsCustomOrder
        {
            get
            {
                return _sortDirection == SortDirection.Custom;
            }
        }

        public IEnumerable<SortDirection> SortDirections { get { return _sortDirections; } }

        /// <summary>
        /// Criteria without indicators, such as the hanger cost and price ones, report an empty
        /// sequence; the Custom-order subclasses override this.
        /// </summary>
        public virtual IEnumerable<OrderIndicator> OrderIndicators { get { return Enumerable.Empty<OrderIndicator>(); } }

        protected MaterialSortCriteria(bool isChecked, string propertyName, string displayName, SortDirection sortDirection, IEnumerable<SortDirection> sortDirections)
        {
            _isChecked = isChecked;
            _propertyName = propertyName;
            _displayName = displayName;
            _sortDirection = sortDirection;
            // Copies the offered directions into an array when the criteria is constructed.
            _sortDirections = sortDirections.ToArray();
        }

        public abstract int Compare(MaterialHandle x, MaterialHandle y);
    }
}
