namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined I-shape member material.
    /// </summary>
    public interface IUserDefinedIShape : IUserDefinedMaterial, IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasNominals, IHasManufactureDimensions, IHasFlangeDepth, IHasWebThickness, IHasGrade, IHasTreatment, IHasCondition, IHasMaxLength, IHasMassPerLength
    {
    }
}
