using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The categories of an item as the projects screens (part 182) show and export them: the
    /// material category of an individual item's piece and the item's application category, by id
    /// and by name (from the materials data the suite holds), and whether the material is one sold
    /// in stock lengths.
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

        /// <summary>
        /// Whether the item's material is sold in stock lengths: its material category (see
        /// <see cref="GetMaterialCategoryId"/>) is a stock length category in the materials data.
        /// An item with no such category is not.
        /// </summary>
        public bool IsStockLengthMaterial(Item item)
        {
            Guid? materialCategoryId = GetMaterialCategoryId(item);
            MaterialCategoryModel materialCategory;
            return materialCategoryId.HasValue && materialCategoryId.Value != Guid.Empty
                && DataModel.Instance.MaterialCategoryCache.TryGetValue(materialCategoryId.Value, out materialCategory)
                && materialCategory.IsStockLength;
        }

        /// <summary>
        /// The cost lines of an item's breakdown (an individual, composite or component item's),
        /// in their list order; none for another item.
        /// </summary>
        public static IEnumerable<ItemCostBreakdown> GetItemCostBreakDowns(Item item)
        {
            IEnumerable<ItemCostBreakdown> itemCostBreakdowns;
            switch (item)
            {
                case IndividualItem individualItem:
                    itemCostBreakdowns = individualItem.ItemCostBreakDowns;
                    break;
                case CompositeItem compositeItem:
                    itemCostBreakdowns = compositeItem.ItemCostBreakDowns;
                    break;
                case ComponentItem componentItem:
                    itemCostBreakdowns = componentItem.ItemCostBreakDowns;
                    break;
                default:
                    itemCostBreakdowns = null;
                    break;
            }

            return (itemCostBreakdowns ?? Enumerable.Empty<ItemCostBreakdown>()).OrderBy(itemCostBreakdown => itemCostBreakdown.ListOrder).ToList();
        }

        /// <summary>
        /// The item's cost lines (see <see cref="GetItemCostBreakDowns"/>) in a new collection, as
        /// a view shows them again after the item was costed again.
        /// </summary>
        public static ObservableCollection<ItemCostBreakdown> GetItemCostBreakDownCollection(Item item)
        {
            return new ObservableCollection<ItemCostBreakdown>(GetItemCostBreakDowns(item));
        }
    }

    public partial interface IItemManagerBC
    {
        Item Get(Guid id, long? databaseId, bool safe);
    }
}
