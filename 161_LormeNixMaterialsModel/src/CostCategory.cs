using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A cost category of a block, as its provider reads and stores it.
    /// </summary>
    public class CostCategory
    {
        private readonly Guid _id;
        private readonly Guid _blockId;
        private readonly string _name;
        private readonly string _description;
        private readonly string _note;
        private readonly bool _isDefault;

        public Guid Id => _id;
        public Guid BlockId => _blockId;
        public string Name => _name;
        public string Description => _description;
        public string Note => _note;
        public bool IsDefault => _isDefault;
        public CostCategoryKey Key => new CostCategoryKey(_blockId, _id);

        public CostCategory(Guid id, Guid blockId, string name, string description, string note, bool isDefault)
        {
            _id = id;
            _blockId = blockId;
            _name = name;
            _description = description;
            _note = note;
            _isDefault = isDefault;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(CostCategory item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _blockId == item._blockId
                && _name == item._name
                && _description == item._description
                && _note == item._note
                && _isDefault == item._isDefault;
        }
    }
}
