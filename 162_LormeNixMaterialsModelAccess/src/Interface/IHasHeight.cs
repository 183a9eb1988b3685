/*
 * A read-only float height, shared by connector and hardware interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasHeight
    {
        float Height { get; }
    }
}
