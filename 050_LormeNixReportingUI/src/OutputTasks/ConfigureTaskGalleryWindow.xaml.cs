/*
 * Code-behind for a dialog that lists output tasks in a popup gallery grouped by category; the
 * view model arrives through Unity property injection and becomes the DataContext. Whenever the
 * gallery's bound data updates, each task gets a group header made from its category name and a
 * private or public label, and the category filter is reset. Each change of selected item queues a
 * scroll that brings the selected task's container into view.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Unity;

namespace LormeNix.Reporting.UI.OutputTasks
{
    /// <summary>
    /// Interaction logic for ConfigureTaskGalleryWindow.xaml
    /// </summary>
    public partial class ConfigureTaskGalleryWindow : Window
    {
        #region Constructor...
        public ConfigureTaskGalleryWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
        #endregion

        #region Properties...
        /// <summary>
        /// Unity sets this after construction; the value lives only in DataContext, so the getter
        /// returns null if DataContext holds another type.
        /// </summary>
        [Dependency]
        public ConfigureTaskGalleryViewModel ViewModel
        {
            get { return DataContext as ConfigureTaskGalleryViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Private methods...

        /// <summary>
        /// Runs on a binding target update, so headers are rebuilt after every data change instead
        /// of once at load time.
        /// </summary>
        private void OnTargetUpdated_TaskGallery(object sender, DataTransferEventArgs e)
        {
            var gallery = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupGallery;
            string privateString = ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Private");
            string publicString = ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Public");

            foreach (var gg in gallery.Items)
            {
                var tt = gg as OutputTaskDependencyObject;
                // For a task with CategoryName "Reports" whose category is private, the header is
                // "Reports - " followed by the private resource string.
                string groupHeader = String.Format(CultureInfo.CurrentUICulture, "{0} - {1}", tt.CategoryName,
                    tt.IsCategoryPrivate ? privateString : publicString);
                ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupGallery.SetCategory(tt, groupHeader);
            }

            // The filter is set to the "all" resource string and then cleared, so after the
            // headers are rebuilt no category filter is left in effect.
            gallery.FilterCategory = ReportingResourceHelper.GetResourceString("ConfigureTaskGallery_GalleryFilter_All");
            gallery.FilterCategory = null;
        }

        private void TaskGallery_SelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            // BeginInvoke queues the scroll at Input priority rather than running it inside the
            // selection-change event.
            this.Dispatcher.BeginInvoke((Action)(() => EnsureCurrentItemInView()), DispatcherPriority.Input);
        }

        private void EnsureCurrentItemInView()
        {
            if (_taskGallery.SelectedItem != null)
            {
                // ContainerFromItem returns null when no container exists yet for the item, for
                // example under virtualization, so that case is skipped.
                FrameworkElement item = _taskGallery.ItemContainerGenerator.ContainerFromItem(_taskGallery.SelectedItem) as FrameworkElement;
                if (item != null)
                {
                    item.BringIntoView();
                }
            }
        }

        #endregion
    }

}
