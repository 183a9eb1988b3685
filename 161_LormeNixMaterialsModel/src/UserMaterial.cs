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

        /// <summary>
        /// Whether item holds the same key, names, applications and obsolete flag, and the same
        /// values of its own kind; a provider writes nothing for an unchanged material. item must
        /// be of this material's type.
        /// </summary>
        public bool Same(UserMaterial item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return Key == item.Key
                && Name == item.Name
                && Description == item.Description
                && IsObsolete == item.IsObsolete
                && ApplicationGroup.Same(item.ApplicationGroup)
                && SameUserMaterial(item);
        }

        protected abstract bool SameUserMaterial(UserMaterial item);
    }
}
