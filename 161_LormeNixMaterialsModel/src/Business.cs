/*
 * Read-only record of a business with its name, parent id, operating-company flag and block id;
 * Same compares all five values after a reference check.
 */
using System;

namespace LormeNix.Materials.Model
{
    public class Business
    {
        private readonly Guid _id;
        private readonly string _name;
        /// <summary>
        /// ParentId and BlockId are plain Guids; nothing here checks that they refer to existing
        /// records, and Guid.Empty is accepted.
        /// </summary>
        private readonly Guid _parentId;
        private readonly Boolean _isOperatingCompany;
        private readonly Guid _blockId;

        public Guid Id => _id;
        public string Name => _name;
        public Guid ParentId => _parentId;
        public Boolean IsOperatingCompany => _isOperatingCompany;
        public Guid BlockId => _blockId;

        public Business(Guid id,
            string name,
            Guid parentId,
            Boolean isOperatingCompany,
            Guid blockId)
        {
            _id = id;
            _name = name;
            _parentId = parentId;
            _isOperatingCompany = isOperatingCompany;
            _blockId = blockId;
        }

        public Boolean Same(Business item)
        {
            // A null item throws once its fields are read.
            if(this == item)
                return true;

            return _id == item._id
                && _name == item._name
                && _parentId == item._parentId
                && _isOperatingCompany == item._isOperatingCompany
                && _blockId == item._blockId;
        }
    }
}
