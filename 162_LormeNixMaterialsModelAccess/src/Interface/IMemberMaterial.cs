namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A material that frames a member (lumber, engineered wood, steel).
    /// </summary>
    public interface IMemberMaterial : IMaterial, ISimpleProduct, IMaterialProduct
    {
    }
}
