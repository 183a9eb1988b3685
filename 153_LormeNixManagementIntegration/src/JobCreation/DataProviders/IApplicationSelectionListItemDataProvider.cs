using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    /// <summary>
    /// Defines a provider for Application Selection List Items,
    /// the items are read only items used for skills and code of conducts
    /// on the employee object.
    /// </summary>
    public interface IApplicationSelectionListItemDataProvider
    {
        #region PublicMethods

        /// <summary>
        /// Gets an application selection list item by its category.
        /// </summary>
        /// <param name="categoryType">The category of the item to look for.</param>
        /// <param name="forceRefresh">True to recreate the cache, false otherwise.</param>
        /// <returns>The application selection list items.</returns>
        IList<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory(
            ApplicationSelectionListCategoryType categoryType,
            bool forceRefresh = true);


        /// <summary>
		/// Gets the Application Selection List Item By Category type
		/// </summary>
		/// <param name="categoryId">The category id of the item to look for.</param>
        /// <param name="forceRefresh">True to recreate the cache, false otherwise.</param>
        /// <returns>The application selection list items.</returns>
        IList<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory(
            Guid categoryId,
            bool forceRefresh = true);

        #endregion PublicMethods
    }
}
