using System;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A material held in the inventory of a costing configuration block. The older materials API
    /// (part 079) lists them per organization and hands their ids to the data sync, which reads
    /// this type as the parent type of the inventory rows.
    /// </summary>
    [Serializable]
    public class InventoryMaterial : BaseEntity
    {
        public InventoryMaterial(IMaterial material, IConfigurationBlock block)
            : base(material.Id)
        {
            Material = material;
            BlockId = block.Id;
        }

        public IMaterial Material { get; private set; }

        public Guid BlockId { get; private set; }
    }
}
