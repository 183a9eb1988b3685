/*
 * Read-only record of a facility's id, name and block id; Same compares all three after a
 * reference check.
 */
using System;

namespace LormeNix.Materials.Model
{
    public class Facility
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly Guid _blockId;

        public Guid Id => _id;
        public string Name => _name;
        public Guid BlockId => _blockId;

        public Facility(Guid id, string name, Guid blockId)
        {
            _id = id;
            _name = name;
            _blockId = blockId;
        }

        public Boolean Same(Facility item)
        {
            // A null item throws when its fields are read.
            if(this == item)
                return true;

            return _id == item._id
                && _name == item._name
                && _blockId == item._blockId;
        }
    }
}
