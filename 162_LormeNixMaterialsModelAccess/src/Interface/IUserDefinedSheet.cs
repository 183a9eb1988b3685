namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined sheet.
    /// </summary>
    public interface IUserDefinedSheet : ISheet, IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct
    {
    }
}
