/*
 * Lets the column chart view model detach and reattach its chart binding.
 */
namespace LormeNix.Fusion.Gadgets.ColumnChart
{
    public interface IColumnChartGadget
    {
        ColumnChartGadgetViewModel ViewModel { get; set; }

        void ClearChartSourceBinding();

        void SetChartSourceBinding();
    }
}
