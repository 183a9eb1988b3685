using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.MaterialList;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// Lightweight, read-only copies of the material and application categories (names, shape,
    /// parent links) for the enterprise sync, without their materials.
    /// </summary>
    public static class ReadOnlyCategoryManagerBC
    {
        public static IEnumerable<ReadOnlyMaterialCategory> GetMaterialCategories()
        {
            return DataModel.Instance.MaterialCategoryCache.Where(m => m.IsValid).Select(m => ToReadOnly(m.Entity)).ToList();
        }

        public static ReadOnlyMaterialCategory GetMaterialCategory(Guid materialCategoryId)
        {
            var category = MaterialCategoryManagerBC.Get(materialCategoryId);
            return category == null ? null : ToReadOnly(category);
        }

        /// <summary>
        /// Every application category, each linked to its parent's copy.
        /// </summary>
        public static IEnumerable<ReadOnlyApplicationCategory> GetApplicationCategories()
        {
            var copies = DataModel.Instance.ApplicationCategoryCache.Where(m => m.IsValid)
                .Select(m => ToReadOnly(m.Entity))
                .ToDictionary(c => c.Id);
            foreach (var copy in copies.Values)
            {
                ReadOnlyApplicationCategory parent;
                if (copy.ParentId != Guid.Empty && copies.TryGetValue(copy.ParentId, out parent))
                    copy.SetParent(parent);
            }
            return copies.Values.ToList();
        }

        public static ReadOnlyApplicationCategory GetApplicationCategory(Guid applicationCategoryId)
        {
            return GetApplicationCategories().FirstOrDefault(c => c.Id == applicationCategoryId);
        }

        /// <summary>
        /// The application categories that the suite's enum values name.
        /// </summary>
        public static IDictionary<ApplicationCategoryEnum, ReadOnlyApplicationCategory> GetApplicationCategoriesEnumMap()
        {
            var copies = GetApplicationCategories().ToDictionary(c => c.Id);
            var map = new Dictionary<ApplicationCategoryEnum, ReadOnlyApplicationCategory>();
            foreach (ApplicationCategoryEnum appCatEnum in Enum.GetValues(typeof(ApplicationCategoryEnum)))
            {
                ReadOnlyApplicationCategory copy;
                if (!map.ContainsKey(appCatEnum) && copies.TryGetValue(AppCatEnumID.Lookup(appCatEnum), out copy))
                    map.Add(appCatEnum, copy);
            }
            return map;
        }

        private static ReadOnlyMaterialCategory ToReadOnly(MaterialCategory category)
        {
            return new ReadOnlyMaterialCategory(category.Id, category.Name, category.IsUserDefined, category.Shape, category.IsStockLength);
        }

        private static ReadOnlyApplicationCategory ToReadOnly(ApplicationCategory category)
        {
            return new ReadOnlyApplicationCategory(category.Id, category.Name, category.IsUserDefined, category.ParentApplicationCategoryId ?? Guid.Empty);
        }
    }
}
