/*
 * A read-only float web thickness for materials that have a web.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasWebThickness
    {
        float WebThickness { get; }
    }
}
