using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of application categories (where materials are used: roof trusses,
    /// floor trusses, wall panels, ...), held in the material business model's cache.
    /// </summary>
    public static class ApplicationCategoryManagerBC
    {
        public static ApplicationCategory Get(Guid id)
        {
            var model = DataModel.Instance.ApplicationCategoryCache[id];
            return model == null || !model.IsValid ? null : model.Entity;
        }

        /// <summary>
        /// The application category the suite knows by the enum value, or null.
        /// </summary>
        public static ApplicationCategory GetApplicationCategory(ApplicationCategoryEnum appCatEnum)
        {
            var model = DataModel.Instance.ApplicationCategoryCache.GetApplicationCategory(appCatEnum);
            return model == null || !model.IsValid ? null : model.Entity;
        }

        public static IEnumerable<ApplicationCategoryEnum> GetApplicationCategoryTypes(IApplicationCategory applicationCategory)
        {
            if (applicationCategory == null)
                return Enumerable.Empty<ApplicationCategoryEnum>();
            return DataModel.Instance.ApplicationCategoryCache.GetApplicationCategoryTypes(applicationCategory.Id);
        }

        /// <summary>
        /// Adds every application category of the organization's catalogue to the collection.
        /// </summary>
        public static void GetByParent(IOrganization organization, IList<ApplicationCategory> applicationCategories)
        {
            foreach (var model in DataModel.Instance.ApplicationCategoryCache.Where(m => m.IsValid))
            {
                applicationCategories.Add(model.Entity);
            }
        }

        /// <summary>
        /// The fixed id of the application category that the enum value names.
        /// </summary>
        public static Guid GetApplicationCategoryId(ApplicationCategoryEnum appCatEnum)
        {
            return AppCatEnumID.Lookup(appCatEnum);
        }

        /// <summary>
        /// Whether a material may be used in the application: its material category is one of the
        /// application's and the application does not exclude it.
        /// </summary>
        public static bool IsAvailableInApplication(IMaterial material, ApplicationCategory application)
        {
            if (material == null || application == null)
                return false;
            var cache = DataModel.Instance.ApplicationCategoryCache;
            if (!cache.GetApplicationCategoryIdsForMaterialCategory(material.MaterialCategoriesId).Contains(application.Id))
                return false;
            return !cache.GetExcludedMaterials(application.Id).Any(m => m.Entity != null && m.Entity.Id == material.Id);
        }

        /// <summary>
        /// The assembly application categories whose consider lists follow a connector category's.
        /// </summary>
        public static IEnumerable<Guid> AssemblyApplicationCategoryIds => AppCatEnumID.AssemblyApplicationCategoryIds;

        public static Guid GetConnectorApplicationCategoryId(Guid assemblyAppCatId)
        {
            return AppCatEnumID.GetConnectorApplicationCategoryId(assemblyAppCatId);
        }

        public static Guid GetAssemblyApplicationCategoryId(Guid connectorAppCatId)
        {
            return AppCatEnumID.GetAssemblyApplicationCategoryId(connectorAppCatId);
        }
    }
}
