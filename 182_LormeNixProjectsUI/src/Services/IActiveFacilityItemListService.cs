using System.Collections.Generic;
using LormeNix.Projects.UI.Dialogs;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Service for processing of Active Facility item lists.
    /// </summary>
    public interface IActiveFacilityItemListService
    {
        /// <summary>
        /// Checks if any of the elements is an Active Facility item list.
        /// </summary>
        /// <param name="standardItemListModels">Set of item lists</param>
        /// <returns>true if any of the item lists is Active Facility item list</returns>
        bool HasActiveFacilityItemList(IEnumerable<StandardItemListModel> standardItemListModels);

        /// <summary>
        /// Inserts wildcards into Active Facility item list that is being added.
        /// </summary>
        /// <param name="itemListsToAdd">Item lists being added</param>
        void InsertActiveFacilityItemList(IEnumerable<StandardItemListModel> itemListsToAdd);
    }
}
