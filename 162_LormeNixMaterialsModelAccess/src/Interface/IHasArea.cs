/*
 * A read-only float area, shared by the plate and sheet interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasArea
    {
        float Area { get; }
    }
}
