using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// One definition of a projects tree level: the property shown in (or sorting) the level's
    /// labels, its place in the sort ("" for none), the direction, and whether it is displayed.
    /// Name is the level's tree type, the element name the definition is stored under.
    /// </summary>
    public class ProjectTreeDefinition : Notifiable, IProjectTreeDefinition
    {
        private string _selectedPropertyValue;
        private string _selectedOrder;
        private string _selectedSortDirection;
        private bool _display;
        private byte _listOrder;
        private List<string> _orderSelections;

        public ProjectTreeDefinition(Guid parentsId, string selectedPropertyValue, string selectedOrder, int listOrder, string selectedSortDirection, bool display, string name)
        {
            ParentsId = parentsId;
            _selectedPropertyValue = selectedPropertyValue;
            _selectedOrder = selectedOrder;
            _listOrder = (byte)listOrder;
            _selectedSortDirection = selectedSortDirection;
            _display = display;
            Name = name;
            _orderSelections = new List<string> { string.Empty };
            for (int order = 1; order <= listOrder; order++)
            {
                _orderSelections.Add(order.ToString());
            }
        }

        public Guid ParentsId { get; }

        public string Name { get; }

        public string SelectedPropertyValue
        {
            get { return _selectedPropertyValue; }
            set { SetValue(ref _selectedPropertyValue, value, nameof(SelectedPropertyValue)); }
        }

        public string SelectedOrder
        {
            get { return _selectedOrder; }
            set { SetValue(ref _selectedOrder, value, nameof(SelectedOrder)); }
        }

        public string SelectedSortDirection
        {
            get { return _selectedSortDirection; }
            set { SetValue(ref _selectedSortDirection, value, nameof(SelectedSortDirection)); }
        }

        public bool Display
        {
            get { return _display; }
            set { SetValue(ref _display, value, nameof(Display)); }
        }

        public byte ListOrder
        {
            get { return _listOrder; }
            set { SetValue(ref _listOrder, value, nameof(ListOrder)); }
        }

        /// <summary>
        /// The sort places the definition can take: blank, then 1 to the group's count.
        /// </summary>
        public List<string> OrderSelections
        {
            get { return _orderSelections; }
            set { SetValue(ref _orderSelections, value, nameof(OrderSelections)); }
        }

        private void SetValue<T>(ref T field, T value, string propertyName)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }
    }
}
