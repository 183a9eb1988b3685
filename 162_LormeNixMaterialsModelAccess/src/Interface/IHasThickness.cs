/*
 * A read-only float thickness, shared by flat and connector interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasThickness
    {
        float Thickness { get; }
    }
}
