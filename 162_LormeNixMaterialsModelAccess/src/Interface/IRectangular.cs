/*
 * Groups the traits of a rectangular section and adds whether the section can be rotated.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IRectangular : IHasDepth, IHasWidth, IHasNominals, IHasTreatment, IHasGrade, IHasDensity, IHasCondition, IHasMaxLength
    {
        bool CanBeRotated { get; }
    }
}
