using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The contract of <see cref="ApplicationSelectionListItemManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IApplicationSelectionListItemManagerBC
    {
        ApplicationSelectionListItem Get(Guid id = default(Guid), long? databaseId = null);

        /// <summary>
        /// The entity of this id (and database id); with <paramref name="safe"/>, null where it can't be read
        /// instead of an error (the manager controller's safe read).
        /// </summary>
        ApplicationSelectionListItem Get(Guid id, long? databaseId, bool safe);
        ApplicationSelectionListItem GetApplicationSelectionListItem(ApplicationSelectionListItemType itemType);

        /// <summary>
        /// The active items of a system selection list in their order (the static
        /// <see cref="ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType, bool)"/>
        /// through the contract).
        /// </summary>
        IEnumerable<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategoryType(ApplicationSelectionListCategoryType categoryType);
    }
}
