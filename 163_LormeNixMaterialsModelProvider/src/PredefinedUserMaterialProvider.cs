/*
 * Gives user material providers a typed view: PredefinedUserMaterial casts the held material back
 * to T, which the constructor requires, so the cast matches what was stored.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal abstract class PredefinedUserMaterialProvider<T> : UserMaterialProvider, IPredefinedUserMaterialProvider<T>
        where T : PredefinedUserMaterial
    {
        public T PredefinedUserMaterial
        {
            get { return (T)((IMaterialProvider)this).Material; }
        }

        public PredefinedUserMaterialProvider(Connection connection, T material)
            : base(connection, material)
        {
        }
    }
}
