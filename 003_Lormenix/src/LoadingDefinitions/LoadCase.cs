namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The load cases that load types fall into. A load combination's factors are listed in this
    /// order, so a factor array { 0, 1, 0, 0.5, 0 } is live plus half snow.
    /// </summary>
    public enum LoadCase
    {
        Dead,
        Live,
        LiveRoof,
        Snow,
        Wind,
    }
}
