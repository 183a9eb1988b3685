using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of every material record: its key, names, applications and obsolete flag, as read;
    /// each subclass names its material type.
    /// </summary>
    public abstract class Material
    {
        private readonly MaterialKey _key;
        private readonly string _name;
        private readonly string _description;
        private readonly ApplicationGroup _applicationGroup;
        private readonly bool _isObsolete;

        public MaterialKey Key => _key;
        public Guid Id => _key.EntityID;
        public Guid MaterialCategoryId => _key.MaterialCategoryKey;
        public string Name => _name;
        public string Description => _description;
        public ApplicationGroup ApplicationGroup => _applicationGroup;
        public bool IsObsolete => _isObsolete;

        public abstract MaterialType MaterialType { get; }

        protected Material(MaterialKey key, string name, string description, ApplicationGroup applicationGroup, bool isObsolete)
        {
            _key = key;
            _name = name;
            _description = description;
            _applicationGroup = applicationGroup;
            _isObsolete = isObsolete;
        }
    }
}
