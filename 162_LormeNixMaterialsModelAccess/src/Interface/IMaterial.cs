/*
 * The base material product, which adds composite and obsolete flags.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IMaterial : ISimpleProduct, IMaterialProduct
    {
        bool IsComposite { get; }
        bool IsObsolete { get; }
    }
}
