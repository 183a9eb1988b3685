using System;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessManagers
{
    /// <summary>
    /// Helpers of the material managers: which material category holds the materials of an
    /// entity type (a category holds materials of one class), stable ids made from text, and the
    /// administration entities read through their registered manager controllers.
    /// </summary>
    public sealed class MaterialManagementManagerBCHelper
    {
        private static readonly MaterialManagementManagerBCHelper _instance = new MaterialManagementManagerBCHelper();

        private MaterialManagementManagerBCHelper()
        {
        }

        public static MaterialManagementManagerBCHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The id of the material category whose materials are of the entity type (or derive
        /// from it), or Guid.Empty when none is.
        /// </summary>
        public Guid GetEntityTypeAndMaterialCategoryMapping(Type entityType)
        {
            if (entityType == null)
                return Guid.Empty;
            var category = DataModel.Instance.MaterialCategoryCache.Where(m => m.IsValid).Select(m => m.Entity)
                .FirstOrDefault(c => c.Materials.Any(material => entityType.IsInstanceOfType(material)));
            return category == null ? Guid.Empty : category.Id;
        }

        public Guid GetEntityTypeAndMaterialCategoryMapping(MaterialClassType matClassType)
        {
            var category = DataModel.Instance.MaterialCategoryCache.Where(m => m.IsValid).Select(m => m.Entity)
                .FirstOrDefault(c => c.Materials.Any(material => material.MaterialClassType == matClassType));
            return category == null ? Guid.Empty : category.Id;
        }

        /// <summary>
        /// The entity type of the category's materials, or null for a category without materials.
        /// </summary>
        public Type GetEntityTypeAndMaterialCategoryMapping(MaterialCategory materialCategory)
        {
            if (materialCategory == null)
                return null;
            var first = materialCategory.Materials.FirstOrDefault();
            return first == null ? null : first.GetType();
        }

        public Type GetEntityTypeAndMaterialCategoryMapping(Guid materialCategoriesId)
        {
            return GetEntityTypeAndMaterialCategoryMapping(MaterialsInventoryPurchasing.MaterialCategoryManagerBC.Get(materialCategoriesId));
        }

        /// <summary>
        /// The category of the entity type that the engineering material type names.
        /// </summary>
        public Guid GetUSTypesMappedMaterialCategoriesID(MATERIAL_TYPE matType)
        {
            Type entityType;
            return ConstantTable.USMaterialTypeEnumMapper.TryGetValue(matType, out entityType) ? GetEntityTypeAndMaterialCategoryMapping(entityType) : Guid.Empty;
        }

        /// <summary>
        /// The same id for the same text (an MD5 of it).
        /// </summary>
        public Guid GenerateGuid(string input)
        {
            return Util.GenerateGuid(input);
        }

        public TEntity GetFusionAdministrationEntity<TEntity>(Guid entitiesId)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC(typeof(TEntity)) as IRootEntityManagerBC;
            return manager == null ? default(TEntity) : (TEntity)(object)manager.Get(entitiesId);
        }

        public Guid[] GetFusionAdministrationEntityIds<TEntity>(Type parentType, Guid parentId)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC(typeof(TEntity)) as IRootEntityManagerBC;
            return manager == null ? new Guid[0] : manager.GetIdsByParent(parentType, parentId);
        }
    }
}
