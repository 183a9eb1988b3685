namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The design regions of a material category, as its provider reads them.
    /// </summary>
    public class DesignRegionLookup
    {
    }
}
