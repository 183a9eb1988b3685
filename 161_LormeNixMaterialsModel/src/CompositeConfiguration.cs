namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A configuration of a composite material, as its provider reads and stores it.
    /// </summary>
    public class CompositeConfiguration
    {
    }
}
