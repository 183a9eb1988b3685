/*
 * Lets the pie chart view model detach and reattach its chart binding.
 */
namespace LormeNix.Fusion.Gadgets.PieChart
{
    public interface IPieChartGadget
    {
        PieChartGadgetViewModel ViewModel { get; set; }

        void ClearChartSourceBinding();

        void SetChartSourceBinding();
    }
}
