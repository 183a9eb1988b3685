/*
 * Wraps a user material: the constructor accepts only a UserMaterial, so the UserMaterial property
 * can cast the stored material back to that type.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class UserMaterialProvider : MaterialProvider, IUserMaterialProvider
    {
        public UserMaterial UserMaterial
        {
            get { return (UserMaterial)((IMaterialProvider)this).Material; }
        }

        public UserMaterialProvider(Connection connection, UserMaterial material)
            : base(connection, material)
        {
        }
    }
}
