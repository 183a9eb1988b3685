/*
 * Lets the line chart view model detach and reattach its chart binding.
 */
namespace LormeNix.Fusion.Gadgets.Lines
{
    public interface ILineGadget
    {
        LineGadgetViewModel ViewModel { get; set; }

        void ClearChartSourceBinding();

        void SetChartSourceBinding();
    }
}
