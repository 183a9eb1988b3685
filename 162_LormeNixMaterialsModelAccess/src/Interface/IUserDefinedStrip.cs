namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined strip with a grade.
    /// </summary>
    public interface IUserDefinedStrip : IStrip, IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasGrade
    {
    }
}
