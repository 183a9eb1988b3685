namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A material made of wood.
    /// </summary>
    public interface IWoodMaterial : IMaterial, ISimpleProduct, IMaterialProduct
    {
    }
}
