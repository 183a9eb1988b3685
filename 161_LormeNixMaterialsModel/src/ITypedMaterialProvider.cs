/*
 * Gives a system material its type T plus its design data.
 */
namespace LormeNix.Materials.Model
{
    public interface ITypedMaterialProvider<T> : ISystemMaterialProvider, IDesignMaterialProvider where T : SystemMaterial
    {
        T TypedMaterial { get; }
    }
}
