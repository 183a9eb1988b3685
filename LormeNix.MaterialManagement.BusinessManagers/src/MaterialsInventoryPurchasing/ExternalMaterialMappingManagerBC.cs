using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of the mappings of materials to the ids a manufacturer (or the
    /// system, under the empty mapping code) gives them, read from the database.
    /// </summary>
    public class ExternalMaterialMappingManagerBC : RootEntityManagerBC<ExternalMaterialMapping, ExternalMaterialMappingManagerBC>
    {
        protected override bool Realize(ExternalMaterialMapping entity)
        {
            return true;
        }

        /// <summary>
        /// The material that the manufacturer's id maps to, or Guid.Empty when none does.
        /// </summary>
        public static Guid GetMaterialIDUsingAlternateID(string alternateId, IManufacturer manufacturer)
        {
            Guid code = MappingCode(manufacturer);
            var mapping = Mappings().FirstOrDefault(m => m.ExternalMappingCode == code && m.ExternalMappingId == alternateId);
            return mapping == null ? Guid.Empty : mapping.MaterialsId;
        }

        /// <summary>
        /// The material's id under the system's own mapping, or under any mapping; null when none.
        /// </summary>
        public static string GetAlternateID(IMaterial material, bool systemDefined)
        {
            var mapping = Mappings().FirstOrDefault(m => m.MaterialsId == material.Id && (!systemDefined || m.ExternalMappingCode == Guid.Empty));
            return mapping == null ? null : mapping.ExternalMappingId;
        }

        public static string GetAlternateID(IMaterial material, IManufacturer manufacturer)
        {
            return GetAlternateID(material, MappingCode(manufacturer));
        }

        public static string GetAlternateID(IMaterial material, Guid mappingCode)
        {
            var mapping = Mappings().FirstOrDefault(m => m.MaterialsId == material.Id && m.ExternalMappingCode == mappingCode);
            return mapping == null ? null : mapping.ExternalMappingId;
        }

        private static Guid MappingCode(IManufacturer manufacturer)
        {
            var entity = manufacturer as BaseEntity;
            return entity == null ? Guid.Empty : entity.Id;
        }

        private static IEnumerable<ExternalMaterialMapping> Mappings()
        {
            return _instance.Value.GetAllItems().Cast<ExternalMaterialMapping>();
        }

        private static readonly Lazy<ExternalMaterialMappingManagerBC> _instance = new Lazy<ExternalMaterialMappingManagerBC>(() => new ExternalMaterialMappingManagerBC());
    }
}
