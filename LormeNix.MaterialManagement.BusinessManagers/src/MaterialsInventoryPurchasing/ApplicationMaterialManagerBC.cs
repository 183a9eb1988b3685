using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of the materials listed in a user defined application category.
    /// </summary>
    public static class ApplicationMaterialManagerBC
    {
        /// <summary>
        /// Removes the material from its application; the change is saved with the next commit,
        /// so no rule is broken here.
        /// </summary>
        public static List<BrokenRule> Delete(ApplicationMaterial applicationMaterial)
        {
            var model = DataModel.Instance.ApplicationCategoryCache[applicationMaterial.ApplicationCategoryId];
            if (model != null)
                model.Delete(applicationMaterial);
            return new List<BrokenRule>();
        }

        /// <summary>
        /// The materials of a suite-defined application: those of its material categories that it
        /// does not exclude.
        /// </summary>
        public static IEnumerable<IMaterial> GetMaterialsByLormeNixApplicationCategory(ApplicationCategory applicationCategory)
        {
            var excluded = new HashSet<System.Guid>(DataModel.Instance.ApplicationCategoryCache.GetExcludedMaterials(applicationCategory.Id)
                .Where(m => m.Entity != null).Select(m => m.Entity.Id));
            return applicationCategory.ApplicationMaterialCategories
                .SelectMany(category => category.Materials)
                .Where(material => !excluded.Contains(material.Id))
                .ToList();
        }
    }
}
