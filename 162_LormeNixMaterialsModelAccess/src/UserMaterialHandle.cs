using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Handle over a material that users manage: user-defined materials and the predefined kinds
    /// users add to (hybrids, odd sizes). Their name, description, applications and obsolete flag
    /// are edited here and written when the category commits.
    /// </summary>
    public abstract class UserMaterialHandle : MaterialHandle
    {
        public override bool IsUserDefined => true;

        internal UserMaterialHandle(IUserMaterialProvider provider)
            : base(provider)
        {
        }

        /// <summary>
        /// A new, empty material under the key.
        /// </summary>
        protected UserMaterialHandle(MaterialKey key, MaterialType materialType)
            : base(key, string.Empty, string.Empty, string.Empty, ApplicationGroup.Empty, false)
        {
        }

        protected UserMaterialHandle(MaterialKey key, string name, string description, string alias, ApplicationGroup appCatGroup, bool isObsolete)
            : base(key, name, description, alias, appCatGroup, isObsolete)
        {
        }

        /// <summary>
        /// A copy of the material under the same key (an editing copy).
        /// </summary>
        protected UserMaterialHandle(UserMaterialHandle material)
            : this(material.Key, material.OriginalName, material.Description, material.Alias, material.ApplicationGroup, material.IsObsolete)
        {
        }

        /// <summary>
        /// A new material in the same category with the given name and the source's other values.
        /// </summary>
        protected UserMaterialHandle(string name, UserMaterialHandle material)
            : this(new MaterialKey(material.MaterialCategoryID, Guid.NewGuid()), name, material.Description, material.Alias, material.ApplicationGroup, material.IsObsolete)
        {
        }

        /// <summary>
        /// A new material in the same category under the given id, with the source's values.
        /// </summary>
        protected UserMaterialHandle(Guid id, UserMaterialHandle material)
            : this(new MaterialKey(material.MaterialCategoryID, id), material.OriginalName, material.Description, material.Alias, material.ApplicationGroup, material.IsObsolete)
        {
        }
    }
}
