// Stand-in for ActiproSoftware.Windows.Controls.Grids.PropertyData (ActiproSoftware.Grids.Wpf): the
// model of one property shown in the property grid.
namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    public interface IPropertyModel
    {
        string Name { get; }

        string DisplayName { get; }

        object Target { get; }

        object Value { get; set; }

        /// <summary>Sets the value to the standard value after the current one; false where there is none.</summary>
        bool CycleToNextStandardValue();
    }
}
