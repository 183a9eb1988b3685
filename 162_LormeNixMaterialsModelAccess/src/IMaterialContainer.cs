/*
 * Implemented by anything that exposes a single read-only MaterialHandle.
 */
namespace LormeNix.Materials.ModelAccess
{
    public interface IMaterialContainer
    {
        MaterialHandle Material { get; }
    }
}
