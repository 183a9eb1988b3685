using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The materials a block keeps in inventory.
    /// </summary>
    public class InventoryList
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly IEnumerable<Guid> _materialIds;

        public Guid Id => _id;
        public string Name => _name;
        public IEnumerable<Guid> MaterialIds => _materialIds;

        public InventoryList(Guid id, string name, IEnumerable<Guid> materialIds)
        {
            _id = id;
            _name = name;
            _materialIds = materialIds;
        }
    }
}
