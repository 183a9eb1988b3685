/*
 * A tab that shows a grid for an injected FacilityOverviewSettingsViewModel, starts the view
 * model's endpoint on load and stops it on unload. SetFocusOnItem moves focus to an item's
 * FileName cell, passing an editor type only when the name should get focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
    using Foundation.UI.Helpers;

    [FusionInjection("FacilityOverview", 1)]
    public partial class FacilityOverviewSettingsView : TabItem, IFacilityOverviewSettingsView
    {
        public FacilityOverviewSettingsView()
        {
            InitializeComponent();
        }

        [Dependency]
        public FacilityOverviewSettingsViewModel ViewModel
        {
            get { return DataContext as FacilityOverviewSettingsViewModel; }
            set
            {
                if(DataContext != value)
                    DataContext = value;
            }
        }

        public void SetFocusOnItem(object item, bool setFocusOnName)
        {
            // Queued at Render priority, so pending higher-priority work such as data binding runs
            // before focus is moved.
            Dispatcher.BeginInvoke(new Action(() =>
                DxGridHelper
                    .SetFocusOnCell(_dxGrid, item, "FileName",
                                    DevExpress.Data.ColumnSortOrder.None,
                                    setFocusOnName ? typeof(Foundation.UI.Controls.AlmedexTextBox) : null)),
                DispatcherPriority.Render);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.StartEndPoint();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.StopEndPoint();
        }
    }
}
