namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The design values of a material, as its provider reads and stores them.
    /// </summary>
    public class DesignData
    {
    }
}
