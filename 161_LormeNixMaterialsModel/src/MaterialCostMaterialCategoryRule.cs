namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material category rule of a material cost scheme, as its provider reads and stores it.
    /// </summary>
    public class MaterialCostMaterialCategoryRule
    {
    }
}
