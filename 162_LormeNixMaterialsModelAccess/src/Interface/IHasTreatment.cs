/*
 * A read-only treatment string, part of IRectangular and of ILumber.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasTreatment
    {
        string Treatment { get; }
    }
}
