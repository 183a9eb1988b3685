/*
 * Turns a grid's filter or sort event into an array of the rows currently visible in display
 * order, or null when the grid is empty or neither a filter nor an end-sort with sort columns
 * applies.
 */
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace LormeNix.Reporting.View.Converters
{
    public class FilterOrSortChangedEventArgsConverter : EventArgsConverterBase<RoutedEventArgs>
    {
        protected override object Convert(object sender, RoutedEventArgs args)
        {
            var grid = sender as GridControl;
            // Sorting counts only when this event is EndSorting and at least one sort column
            // remains; an active filter string counts for any event.
            if (grid != null && grid.VisibleRowCount > 0 &&
                (!string.IsNullOrEmpty(grid.FilterString) || (args.RoutedEvent == GridControl.EndSortingEvent && grid.SortInfo.Count > 0)))
            {
                object[] result = new object[grid.VisibleRowCount];
                for (int i = 0; i < grid.VisibleRowCount; i++)
                {
                    // Visible indexes are first turned into row handles, so the array follows what
                    // the user sees after filtering and sorting.
                    result[i] = grid.GetRow(grid.GetRowHandleByVisibleIndex(i));
                }

                return result;
            }
            return null;
        }
    }
}
