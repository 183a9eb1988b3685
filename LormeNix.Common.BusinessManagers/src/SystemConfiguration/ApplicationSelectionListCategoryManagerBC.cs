using System.Collections;
using System.Linq;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of selection list categories.
    /// </summary>
    public class ApplicationSelectionListCategoryManagerBC : RootEntityManagerBC<ApplicationSelectionListCategory, ApplicationSelectionListCategoryManagerBC>, IApplicationSelectionListCategoryManagerBC
    {
        protected override bool Realize(ApplicationSelectionListCategory entity)
        {
            return true;
        }

        /// <summary>
        /// A category holds its selection list items, so <c>AddChild</c> puts a new value into
        /// the category's item collection.
        /// </summary>
        public override IList GetContainer(string childType, BaseEntity parent)
        {
            var category = parent as ApplicationSelectionListCategory;
            return category != null && childType == nameof(ApplicationSelectionListItem) ? category.ApplicationSelectionListItemCollection : base.GetContainer(childType, parent);
        }

        /// <summary>
        /// The category of a system selection list.
        /// </summary>
        public ApplicationSelectionListCategory Get(ApplicationSelectionListCategoryType categoryType)
        {
            return Get(ApplicationSelectionListCategoryBC.GetGuid(categoryType));
        }

        /// <summary>
        /// The system's selection list categories, predefined and user-defined, by name (callers
        /// filter by level).
        /// </summary>
        public static ListCollectionView GetSystemSelectionListCategories()
        {
            return new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
                .GetAllItems().Cast<ApplicationSelectionListCategory>().OrderBy(c => c.CategoryName).ToList());
        }
    }
}
