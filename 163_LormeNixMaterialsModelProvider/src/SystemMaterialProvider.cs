/*
 * Base for system material providers; it stores the material through MaterialProvider and exposes
 * it as SystemMaterial only through the explicit interface member.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal abstract class SystemMaterialProvider : MaterialProvider, ISystemMaterialProvider
    {
        SystemMaterial ISystemMaterialProvider.SystemMaterial
        {
            get { return (SystemMaterial)((IMaterialProvider)this).Material; }
        }

        public SystemMaterialProvider(Connection connection, SystemMaterial material)
            : base(connection, material)
        {
        }
    }
}
