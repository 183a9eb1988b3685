using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Interaction logic for AssignedPermissionUserControl.xaml
    /// </summary>
    public partial class AssignedPermissionUserControl : UserControl
    {
        public AssignedPermissionUserControl()
        {
            InitializeComponent();
            DataContextChanged += AssignedPermissionUserControl_DataContextChanged;
        }

        /// <summary>
        /// Runs on Loaded, so DataContext is expected to be an AssignedPermissionViewModel by then;
        /// any other value makes the cast throw.
        /// </summary>
        private void _assignedPermissionUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            GridColumn facilityGridColumn = _permissionsGrid.Columns["AllFacilities"];
            GridColumn facilityNameGridColumn = _permissionQualifiersGrid.Columns["qualifierName"];

            // With one facility the facility columns carry no information and are removed outright
            // instead of hidden.
            if (((AssignedPermissionViewModel)DataContext).Controller.IsSingleFacility)
            {
                if (facilityGridColumn != null)
                {
                    _permissionsGrid.Columns.Remove(facilityGridColumn);
                }

                if (facilityNameGridColumn != null)
                {
                    _permissionQualifiersGrid.Columns.Remove(facilityNameGridColumn);
                }
            }
            else
            {
                if (facilityGridColumn != null)
                {
                    // A visible facility column sitting at the last visible position is moved back
                    // to its declared index in the column collection.
                    if (facilityGridColumn.Visible && facilityGridColumn.VisibleIndex == _permissionsGrid.Columns.Count - 1)
                    {
                        facilityGridColumn.VisibleIndex = _permissionsGrid.Columns.IndexOf(facilityGridColumn);
                    }
                }

                if (facilityNameGridColumn != null)
                {
                    if (facilityNameGridColumn.Visible && facilityNameGridColumn.VisibleIndex == _permissionQualifiersGrid.Columns.Count - 1)
                    {
                        facilityNameGridColumn.VisibleIndex = _permissionQualifiersGrid.Columns.IndexOf(facilityNameGridColumn);
                    }
                }
            }
        }

        private void AssignedPermissionUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Both checks run, so when one view model replaces another the new one is attached
            // and the old handler is detached.
            if (e.NewValue is AssignedPermissionViewModel newViewModel)
            {
                newViewModel.AssignedPermissionsChanged += BestFitColumns;
            }
            if (e.OldValue is AssignedPermissionViewModel oldViewModel)
            {
                oldViewModel.AssignedPermissionsChanged -= BestFitColumns;
            }
        }

        /// <summary>
        /// Loading items from the data source triggers the column set to dynamically
        /// expand as needed, but the row does not necessarily get dynamically adjusted
        /// to the new column width.
        /// <para />
        /// Therefore, we need to wait until the dispatcher is idle (i.e. after the data loading
        /// has completed) before the column widths can be correctly determined to regenerate
        /// the rows appropriately.
        /// </summary>
        private void BestFitColumns(object sender, EventArgs e)
        {
            // SystemIdle priority defers the best fit until pending layout and data binding work
            // has finished.
            Dispatcher.BeginInvoke(new Action(() => _permissionsTableView.BestFitColumns()),
                DispatcherPriority.SystemIdle);
        }
    }
}
