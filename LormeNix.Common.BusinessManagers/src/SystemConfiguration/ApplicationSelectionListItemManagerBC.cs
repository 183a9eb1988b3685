using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of selection list items.
    /// </summary>
    public class ApplicationSelectionListItemManagerBC : RootEntityManagerBC<ApplicationSelectionListItem, ApplicationSelectionListItemManagerBC>, IApplicationSelectionListItemManagerBC
    {
        /// <summary>
        /// The value of a loaded item; null when the item is not loaded (its category's items come
        /// in through GetByParent).
        /// </summary>
        public string GetApplicationSelectionListValue(Guid id)
        {
            return Lookup(id)?.Value;
        }

        /// <summary>
        /// The id and value of each active item of a selection list, in their order.
        /// </summary>
        public IEnumerable<IdValuePair> GetActiveApplicationSelectionListItemNamesByCategory(ApplicationSelectionListCategoryType categoryType)
        {
            return GetApplicationSelectionListItemsByCategory(categoryType, true).Select(item => new IdValuePair(item.Id, item.Value)).ToList();
        }

        /// <summary>
        /// The (predefined) item of the type, read from the database; null where none is stored.
        /// </summary>
        public ApplicationSelectionListItem GetApplicationSelectionListItem(ApplicationSelectionListItemType itemType)
        {
            return GetAllItems().Cast<ApplicationSelectionListItem>().FirstOrDefault(item => item.ApplicationSelectionListItemType == itemType);
        }

        protected override bool Realize(ApplicationSelectionListItem entity)
        {
            return true;
        }

        /// <summary>
        /// The items of a system selection list in their order, the active ones only where asked
        /// (the lists that screens offer, named by the kind alone, hold the active ones).
        /// </summary>
        public static ReadOnlyObservableCollection<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType categoryType, bool activeOnly = true)
        {
            return GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryBC.GetGuid(categoryType), activeOnly);
        }

        /// <summary>
        /// The same, for a category named by its id (a user's own selection list).
        /// </summary>
        public static ReadOnlyObservableCollection<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory(Guid categoryId, bool activeOnly = true)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            return new ReadOnlyObservableCollection<ApplicationSelectionListItem>(new ObservableCollection<ApplicationSelectionListItem>(
                manager.GetIdsByParent(typeof(ApplicationSelectionListCategory), categoryId)
                .Select(id => manager.Get(id))
                .Where(item => item != null && (!activeOnly || item.IsActive))
                .OrderBy(item => item.ItemOrder)));
        }

        /// <summary>
        /// Every item of a selection list category named by its kind, through the category
        /// controller's table of stored ids.
        /// </summary>
        public static IEnumerable<ApplicationSelectionListItem> GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType categoryType)
        {
            return GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryBC.GetGuid(categoryType));
        }

        /// <summary>
        /// Every item of a selection list category, active or not, as loaded (callers order them).
        /// </summary>
        public static IEnumerable<ApplicationSelectionListItem> GetAllApplicationSelectionListItemsByCategory(Guid categoryId)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            return manager.GetIdsByParent(typeof(ApplicationSelectionListCategory), categoryId)
                .Select(id => manager.Get(id))
                .Where(item => item != null)
                .ToList();
        }

        /// <summary>
        /// Deletes items of a category in one save.
        /// </summary>
        public List<BrokenRule> DeleteValue(IEnumerable<ApplicationSelectionListItem> items, ApplicationSelectionListCategory category)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (category == null)
            {
                throw new ArgumentNullException(nameof(category));
            }

            return UpdateChanges(items.Where(item => item.CategoryId == category.Id).Select(item => new ChangedEntity(item, ChangedStatus.Removed)).ToList());
        }

        /// <summary>
        /// The active items of a system selection list in their order.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategoryType(ApplicationSelectionListCategoryType categoryType)
        {
            return GetApplicationSelectionListItemsByCategory(categoryType, true);
        }
    }
}
