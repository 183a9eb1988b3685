/*
 * A flat material with width, depth, thickness and a mass per area.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IFlat : IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasThickness
    {
        float MassPerArea { get; }
    }
}
