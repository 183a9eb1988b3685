namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A strip: a flat material sold by length.
    /// </summary>
    public interface IStrip : IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasThickness, IHasMassPerLength
    {
    }
}
