/*
 * Adds a SystemMaterial view to the base material provider.
 */
namespace LormeNix.Materials.Model
{
    public interface ISystemMaterialProvider : IMaterialProvider
    {
        SystemMaterial SystemMaterial { get; }
    }
}
