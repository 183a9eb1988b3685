using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The contract of <see cref="ApplicationSelectionListCategoryManagerBC"/>, as the production API
    /// (part 153) is handed it: a category by its id, or the category of a system selection list.
    /// </summary>
    public interface IApplicationSelectionListCategoryManagerBC : IRootEntityManagerBC<ApplicationSelectionListCategory>
    {
        ApplicationSelectionListCategory Get(ApplicationSelectionListCategoryType categoryType);
    }
}
