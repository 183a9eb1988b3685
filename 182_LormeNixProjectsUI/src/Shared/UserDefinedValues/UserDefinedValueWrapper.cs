using System;
using System.ComponentModel;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Projects.UI.Shared.UserDefinedValues
{
    /// <summary>
    /// One user-defined value of the selected project, order, structure or item as a row of the
    /// overviews' user-defined values grid (its field picks the cell template), for the facility
    /// whose configuration it follows. The value's changes are passed on to the grid until Cleanup.
    /// </summary>
    public class UserDefinedValueWrapper : INotifyPropertyChanged, ICleanupable
    {
        private readonly UserDefinedValue _value;

        public UserDefinedValueWrapper(UserDefinedValue value, Guid? facilityId)
        {
            _value = value;
            FacilityId = facilityId;
            _value.PropertyChanged += ValuePropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid? FacilityId { get; }

        public UserDefinedField UserDefinedField => _value.UserDefinedField;

        public void Cleanup()
        {
            _value.PropertyChanged -= ValuePropertyChanged;
        }

        private void ValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
