/*
 * A read-only float weight, shared by many material interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasWeight
    {
        float Weight { get; }
    }
}
