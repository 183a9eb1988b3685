namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A property definition of a material category, as its provider reads and stores it.
    /// </summary>
    public class PropertyDefinition
    {
    }
}
