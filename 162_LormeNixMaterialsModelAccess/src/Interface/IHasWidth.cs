/*
 * A read-only float width, shared by many material interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasWidth
    {
        float Width { get; }
    }
}
