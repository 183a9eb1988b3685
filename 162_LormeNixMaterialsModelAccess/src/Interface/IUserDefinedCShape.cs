namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined C-shape member material.
    /// </summary>
    public interface IUserDefinedCShape : IUserDefinedMaterial, IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasNominals, IHasManufactureDimensions, IHasFlangeDepth, IHasWebThickness, IHasGrade, IHasTreatment, IHasCondition, IHasMaxLength, IHasMassPerLength
    {
    }
}
