// Stand-in for ActiproSoftware.Windows.Controls.Grids.PropertyData (ActiproSoftware.Grids.Wpf): the
// model of one property shown in the property grid.
namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    public interface IPropertyModel : IDataModel
    {
        string Name { get; }

        string DisplayName { get; }

        object Target { get; }

        object Value { get; set; }

        /// <summary>Sets the value to the standard value after the current one; false where there is none.</summary>
        bool CycleToNextStandardValue();

        /// <summary>The converter that turns the property's values into text and back.</summary>
        System.ComponentModel.TypeConverter Converter { get; }

        /// <summary>Tells the grid to read the model again.</summary>
        void Refresh();

        /// <summary>The property's value on each of its targets.</summary>
        System.Collections.Generic.IList<object> Values { get; }
    }
}
