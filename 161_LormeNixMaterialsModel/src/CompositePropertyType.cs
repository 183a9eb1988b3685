namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A property type of composite materials, as its provider reads and stores it.
    /// </summary>
    public class CompositePropertyType
    {
    }
}
