/*
 * A read-only float maximum length, used by the rectangular and odd-size interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasMaxLength
    {
        float MaxLength { get; }
    }
}
