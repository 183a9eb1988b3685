namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined T-shape member material.
    /// </summary>
    public interface IUserDefinedTShape : IUserDefinedMaterial, IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasNominals, IHasManufactureDimensions, IHasFlangeDepth, IHasWebThickness, IHasGrade, IHasTreatment, IHasCondition, IHasMaxLength, IHasMassPerLength
    {
    }
}
