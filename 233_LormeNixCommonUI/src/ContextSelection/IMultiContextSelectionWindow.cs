using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.ContextSelection
{
    /// <summary>
    /// The multi-context selection window as its view model and the dialog service drive it: the
    /// grids of available and selected search results, their columns, selected rows and ids.
    /// </summary>
    public interface IMultiContextSelectionWindow
    {
        MultiContextSelectionWindowViewModel ViewModel { get; set; }

        Window Owner { get; set; }

        bool? ShowDialog();

        void CreateAvailableSearchResultsGridColumns(BusinessObjectMetadata businessObject, IList<QueryProperty> queryProperties);

        void CreateSelectedSearchResultsGridColumns(BusinessObjectMetadata businessObject, IList<QueryProperty> queryProperties);

        void UpdateAvailableSearchResultsGridColumns(IList<QueryProperty> queryProperties);

        void UpdateSelectedSearchResultsGridColumns(IList<QueryProperty> queryProperties);

        IList<BusinessPropertyMetadata> GetAvailableSearchResultsGridColumnProperties(QueryPacket queryPacketToMerge, bool columnsChanged = false);

        IList<BusinessPropertyMetadata> GetSelectedSearchResultsGridColumnProperties(QueryPacket queryPacketToMerge);

        int GetAvailableSearchResultsFirstSelectedRow();

        int GetSelectedSearchResultsFirstSelectedRow();

        void SetAvailableSearchResultsSelectedRow(int rowToSelect);

        void SetSelectedSearchResultsSelectedRow(int rowToSelect);

        IList<KeyValuePair<Guid, long?>> GetAvailableSearchResultsAllIds();

        IList<KeyValuePair<Guid, long?>> GetSelectedSearchResultsAllIds();

        IList<KeyValuePair<Guid, long?>> GetAvailableSearchResultsSelectedIds();

        IList<KeyValuePair<Guid, long?>> GetSelectedSearchResultsSelectedIds();

        IList<KeyValuePair<long, int>> GetPrintItemQuantities();
    }
}
