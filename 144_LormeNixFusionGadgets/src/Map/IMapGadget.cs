/*
 * Lets the map view model reach its control and ask it to clean up.
 */
namespace LormeNix.Fusion.Gadgets.Map
{
    public interface IMapGadget
    {
        MapGadgetViewModel ViewModel { get; set; }
        void Cleanup();
    }
}
