/*
 * A read-only size string, used by the plate and lumber interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasSize
    {
        string Size { get; }
    }
}
