using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Utility
{
    /// <summary>
    /// Provider interface used to provide all the required seals data.
    /// </summary>
    public interface ISealsDataProviderService
    {
        /// <summary>
        ///  Provide all the components not having the Seals.
        /// </summary>
        IEnumerable<ComponentItemData> GetItemsWithoutSeals(ReadOnlyCollection<DataContextPart> currentDataSelection);

        /// <summary>
        /// Provides the seals data for the selected item id.
        /// </summary>
        Tuple<string, string> GetItemSealsData(long itemId, ref string structureIdString, Guid? componentFilesId);
    }
}
