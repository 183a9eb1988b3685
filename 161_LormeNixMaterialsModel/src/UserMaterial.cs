using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of the materials a user adds, predefined or user-defined; each subclass says when
    /// another item of its type holds the same values.
    /// </summary>
    public abstract class UserMaterial : Material
    {
        protected UserMaterial(MaterialKey key, string name, string description, ApplicationGroup applicationGroup, bool isObsolete)
            : base(key, name, description, applicationGroup, isObsolete)
        {
        }

        protected abstract bool SameUserMaterial(UserMaterial item);
    }
}
