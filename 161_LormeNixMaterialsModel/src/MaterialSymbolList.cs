using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A list of material symbols of a block, by display index.
    /// </summary>
    public class MaterialSymbolList
    {
        private readonly Guid _blockId;
        private readonly byte _displayIndex;
        private readonly string _name;

        public Guid BlockId => _blockId;
        public byte DisplayIndex => _displayIndex;
        public string Name => _name;

        public MaterialSymbolList(Guid blockId, byte displayIndex, string name)
        {
            _blockId = blockId;
            _displayIndex = displayIndex;
            _name = name;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialSymbolList item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _blockId == item._blockId
                && _displayIndex == item._displayIndex
                && _name == item._name;
        }
    }
}
