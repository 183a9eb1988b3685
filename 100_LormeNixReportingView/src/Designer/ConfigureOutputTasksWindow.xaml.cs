/*
 * Dialog window that shows output tasks in a popup gallery grouped by category and keeps the
 * selected task scrolled into view. When the gallery's bound items update, each item is given a
 * category name from its own data. A selection change schedules, at input priority, a call that
 * brings the selected item's container into view.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Events;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ConfigureOutputTasksWindow.xaml
    /// </summary>
    public partial class ConfigureOutputTasksWindow : BaseWindow
    {
        #region Construction and Initialization

        public ConfigureOutputTasksWindow()
        {
            InitializeComponent();
            // Applies the same dialog setup as the page sizes window, after the markup has been
            // loaded.
            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Construction and Initialization

        #region Target Updated

        private void OnTargetUpdated_TaskGallery(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupGallery gallery = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupGallery;

            foreach (Object item in gallery.Items)
            {
                OutputTaskDependencyObject outputTaskItem = item as OutputTaskDependencyObject;
                // Every item must be an OutputTaskDependencyObject, because the cast result is
                // used without a null check.
                ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupGallery.SetCategory(outputTaskItem, outputTaskItem.MakeGalleryCategoryName());
            }

            // Switching the filter to "All" and then back to null causes two filter changes, so
            // the gallery regroups by the categories just set and ends unfiltered.
            gallery.FilterCategory = "All";
            gallery.FilterCategory = null;
        }

        #endregion Target Updated

        #region Gallery events

        private void TaskGallery_SelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            // Deferred to input priority so the container for the newly selected item has been
            // generated before it is looked up.
            Dispatcher.BeginInvoke(new Action(EnsureCurrentItemInView), System.Windows.Threading.DispatcherPriority.Input);
        }

        private void EnsureCurrentItemInView()
        {
            if (TaskGallery.SelectedItem != null)
            {
                // ContainerFromItem returns null when no container exists for the item, such as
                // when it is virtualized, and scrolling is then skipped.
                FrameworkElement itemContainer = TaskGallery.ItemContainerGenerator.ContainerFromItem(TaskGallery.SelectedItem) as FrameworkElement;
                if (itemContainer != null)
                {
                    itemContainer.BringIntoView();
                }
            }
        }

        #endregion Gallery events
    }
}
