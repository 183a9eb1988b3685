using System;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The categories of an item as the projects screens (part 182) show and export them: the
    /// material category of an individual item's piece and the item's application category, by id
    /// and by name (from the materials data the suite holds).
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// The material category of an individual item's piece; null for any other item, or a
        /// piece without one.
        /// </summary>
        public static Guid? GetMaterialCategoryId(Item item)
        {
            return (item as IndividualItem)?.Piece?.MaterialCategoriesID;
        }

        /// <summary>
        /// The name of the item's material category (see <see cref="GetMaterialCategoryId"/>); null
        /// where it has none, or one the materials data doesn't hold.
        /// </summary>
        public static string GetMaterialCategoryName(Item item)
        {
            Guid? materialCategoryId = GetMaterialCategoryId(item);
            if (!materialCategoryId.HasValue || materialCategoryId.Value == Guid.Empty)
            {
                return null;
            }

            MaterialCategoryModel materialCategory;
            return DataModel.Instance.MaterialCategoryCache.TryGetValue(materialCategoryId.Value, out materialCategory) ? materialCategory.Name : null;
        }

        /// <summary>
        /// The name of the item's application category; null where it has none, or one the
        /// materials data doesn't hold.
        /// </summary>
        public static string GetApplicationCategoryName(Item item)
        {
            Guid? applicationCategoryId = item?.ApplicationCategoryId;
            if (!applicationCategoryId.HasValue || applicationCategoryId.Value == Guid.Empty)
            {
                return null;
            }

            ApplicationCategoryHandle applicationCategory = MaterialApi.Instance.DataHandle.ApplicationCategoryCollection.Find(applicationCategoryId.Value);
            return applicationCategory?.Name;
        }
    }

    public partial interface IItemManagerBC
    {
        Item Get(Guid id, long? databaseId, bool safe);
    }
}
