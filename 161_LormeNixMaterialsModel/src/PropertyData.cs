namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A property value of a material, as its provider reads and stores it.
    /// </summary>
    public class PropertyData
    {
    }
}
