namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A property type, as its provider reads and stores it.
    /// </summary>
    public class PropertyType
    {
    }
}
