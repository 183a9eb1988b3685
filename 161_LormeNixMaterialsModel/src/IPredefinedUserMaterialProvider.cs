/*
 * Exposes a user material as its predefined type T.
 */
namespace LormeNix.Materials.Model
{
    public interface IPredefinedUserMaterialProvider<T> : IUserMaterialProvider where T : PredefinedUserMaterial
    {
        T PredefinedUserMaterial { get; }
    }
}
