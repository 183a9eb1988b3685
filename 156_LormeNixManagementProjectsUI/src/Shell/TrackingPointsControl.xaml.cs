/*
 * WPF user control that receives its tracking point, save-and-load and navigation selection
 * services through dependency properties. Its two routed-event handlers write out pending tracking
 * point changes when unloaded, and save then reload the tracking points for the selected
 * navigation node when a visible grid loads.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Management.Projects.UI.Services;

namespace LormeNix.Management.Projects.UI.Shell
{
    public partial class TrackingPointsControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so each service property starts as null until assigned or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty TrackingPointServiceProperty = DependencyProperty.Register("TrackingPointService", typeof(ITrackingPointService), typeof(TrackingPointsControl));
        public static readonly DependencyProperty SaveAndLoadServiceProperty = DependencyProperty.Register("SaveAndLoadService", typeof(ISaveAndLoadService), typeof(TrackingPointsControl));
        public static readonly DependencyProperty SelectionServiceProperty = DependencyProperty.Register("SelectionService", typeof(INavigationSelectionService), typeof(TrackingPointsControl));

        public TrackingPointsControl()
        {
            InitializeComponent();
        }

        public ITrackingPointService TrackingPointService
        {
            get { return (ITrackingPointService)GetValue(TrackingPointServiceProperty); }
            set { SetValue(TrackingPointServiceProperty, value); }
        }

        public ISaveAndLoadService SaveAndLoadService
        {
            get { return (ISaveAndLoadService)GetValue(SaveAndLoadServiceProperty); }
            set { SetValue(SaveAndLoadServiceProperty, value); }
        }

        public INavigationSelectionService SelectionService
        {
            get { return (INavigationSelectionService)GetValue(SelectionServiceProperty); }
            set { SetValue(SelectionServiceProperty, value); }
        }

        private void SaveChanges_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saving happens only when the tracking point service reports pending changes, and is
            // skipped when no save-and-load service is set.
            if (TrackingPointService.HasChanges)
            {
                SaveAndLoadService?.SaveChanges();
            }
        }

        private void RefreshTrackingPointService_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Any sender other than a DevExpress GridControl, or a grid that is not visible, makes
            // this handler do nothing.
            var target = sender as DevExpress.Xpf.Grid.GridControl;
            if (target != null && target.IsVisible)
            {
                // Pending changes are saved first, so they are written out before the service is
                // reloaded.
                if (TrackingPointService.HasChanges)
                {
                    SaveAndLoadService?.SaveChanges();
                }
                var node = SelectionService?.SelectedNavigationNode;
                if (node != null)
                {
                    // The reload uses the node's Id and DatabaseId, and passes null as the type
                    // when no save-and-load service is set.
                    TrackingPointService.ForceReload(node.Id, node.DatabaseId, SaveAndLoadService?.CurrentType);
                }
            }
        }
    }
}
