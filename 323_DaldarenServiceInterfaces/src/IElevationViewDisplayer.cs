namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that shows itself in an elevation view (walls, floor trusses, non-modelled solids):
    /// told when its elevation view opens, closes or must be redrawn.
    /// </summary>
    public interface IElevationViewDisplayer
    {
        void ElevationViewOpening();

        void ElevationViewClosing();

        void RefreshElevationView();
    }
}
