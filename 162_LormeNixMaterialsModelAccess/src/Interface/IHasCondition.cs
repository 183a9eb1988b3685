/*
 * A read-only condition string, part of IRectangular and therefore of ILumber.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasCondition
    {
        string Condition { get; }
    }
}
