/*
 * Declares a window that can be shown and raises Closed, reports whether it has processed any
 * items, brackets batches of collection changes, and tells its source-item list controls apart
 * from its items-to-process list controls.
 */
using System;
using System.Windows;

namespace LormeNix.Scheduling.UI.Dialogs
{
    public interface IBulkSchedulingWindow
    {
        event EventHandler Closed;

        void Show();

        bool HasProcessedItems { get; }

        void BeginCollectionChanges();
        void EndCollectionChanges();

        bool IsASourceItemsListControl(FrameworkElement control);
        bool IsAnItemsToProcessListControl(FrameworkElement control);
    }
}
