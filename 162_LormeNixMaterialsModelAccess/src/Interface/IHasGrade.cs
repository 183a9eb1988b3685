/*
 * A read-only grade string, used by the rectangular and sheet interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasGrade
    {
        string Grade { get; }
    }
}
