using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material default scheme of a block, and whether it is the block's default.
    /// </summary>
    public class MaterialDefaultScheme
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly bool _isDefault;

        public Guid Id => _id;
        public string Name => _name;
        public bool IsDefault => _isDefault;

        public MaterialDefaultScheme(Guid id, string name, bool isDefault)
        {
            _id = id;
            _name = name;
            _isDefault = isDefault;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialDefaultScheme item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _name == item._name
                && _isDefault == item._isDefault;
        }
    }
}
