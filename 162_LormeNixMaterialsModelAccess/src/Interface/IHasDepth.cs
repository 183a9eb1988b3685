/*
 * A read-only float depth, mixed into many sized material interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasDepth
    {
        float Depth { get; }
    }
}
