/*
 * A read-only float density, included in IRectangular and in ILumber.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasDensity
    {
        float Density { get; }
    }
}
