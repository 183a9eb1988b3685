/*
 * The base wrapper that exposes one Material; ISystemMaterialProvider extends it.
 */
namespace LormeNix.Materials.Model
{
    public interface IMaterialProvider : IProvider
    {
        Material Material { get; }
    }
}
