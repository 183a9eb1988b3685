/*
 * Runs the tracking-point selection dialog's code-behind. On the first load it focuses and expands
 * the node of the selected user entry, then fits the columns. Its button expands or collapses the
 * whole subtree under the focused node. The window's DataContext is supplied by the caller.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using DevExpress.Xpf.Grid;
using LormeNix.Reporting.Helper;


namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// Interaction logic for TrackingPointUserListWindow.xaml
    /// </summary>
    public partial class TrackingPointUserListWindow : Window
    {
        public TrackingPointUserListWindow()
        {
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            this.Loaded += TrackingPointUserListWindow_Loaded;
        }

        private void TrackingPointUserListWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so the search runs only once.
            this.Loaded -= TrackingPointUserListWindow_Loaded;
            TreeListNodeIterator it = new TreeListNodeIterator(TrackingPointsView.Nodes, false);
            while (it.MoveNext())
            {
                // Stops at the first selected entry; at most one is expected.
                if (it.Current.Content is DisplayTrackingPointUser tpUser && tpUser.IsSelected)
                {
                    TrackingPointsView.FocusedNode = it.Current;
                    it.Current.IsExpanded = true;
                    break;
                }
            }

            TrackingPointsView.BestFitColumns();
        }

        private void ExpandCollapseButton_Click(object sender, RoutedEventArgs e)
        {
            var focusedNode = TrackingPointsView.FocusedNode;
            if (focusedNode != null)
            {
                if (focusedNode.IsExpanded)
                {
                    focusedNode.CollapseAll();
                }
                else
                {
                    focusedNode.ExpandAll();
                    // Refits the name column after expanding, because deeper nodes may have longer
                    // names.
                    TrackingPointsView.BestFitColumn(TrackingPointNameColumn);
                }
            }
        }
    }
}
