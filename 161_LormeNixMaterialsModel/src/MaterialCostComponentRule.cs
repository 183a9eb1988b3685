namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A component rule of a material cost scheme, as its provider reads and stores it.
    /// </summary>
    public class MaterialCostComponentRule
    {
    }
}
