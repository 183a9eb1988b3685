using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of the materials a user defines by shape; two are the same user material when their
    /// shape properties agree.
    /// </summary>
    public abstract class UserDefinedMaterial : UserMaterial
    {
        protected UserDefinedMaterial(MaterialKey key, string name, string description, ApplicationGroup applicationGroup, bool isObsolete)
            : base(key, name, description, applicationGroup, isObsolete)
        {
        }

        protected sealed override bool SameUserMaterial(UserMaterial item) => SameShapeProperties((UserDefinedMaterial)item);

        protected abstract bool SameShapeProperties(UserDefinedMaterial item);
    }
}
