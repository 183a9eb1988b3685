using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Attributes;
using System;
using System.Windows;
using WindowStartupLocation = System.Windows.WindowStartupLocation;
using WindowStyle = System.Windows.WindowStyle;

namespace LormeNix.Materials.View
{

    public partial class AccumulationRuleWindow
    {
        /// <summary>
        /// Throws InvalidCastException if DataContext is not an AccumulationRuleViewModel, and
        /// returns null when the parameterless constructor was used.
        /// </summary>
        private AccumulationRuleViewModel ViewModel => (AccumulationRuleViewModel)DataContext;

        #region Constructors

        /// <summary>
        /// This constructor sets no DataContext and does not hook Loaded, so OnLoaded and
        /// ViewModel.Init never run for a window built this way.
        /// </summary>
        public AccumulationRuleWindow()
        {
            InitializeComponent();
        }

        public AccumulationRuleWindow(AccumulationRuleViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            // Hooked after DataContext is set, so OnLoaded can reach the view model.
            Loaded += OnLoaded;
        }

        #endregion

        #region Public Interfaces

        // HACK: The grid ultimately _MUST_ reference every visible row in the grid to bring the scroll bar location
        // in line with the visible rows. This eliminates the empty gap problem that the grid has on the available
        // and assigned materials datagrids.

        public IEnumerable<int> GetVisibleAvailableMaterials()
        {
            return GetVisibleMaterials(_availableMaterialsGridControl);
        }

        public IEnumerable<int> GetVisibleAssignedMaterials()
        {
            return GetVisibleMaterials(_assignedMaterialsGridControl);
        }

        /// <summary>
        /// Returns list indexes into the bound source, in on-screen order, not material ids. For
        /// example, if sorting shows source items 4, 0 and 2 from the top, the result is [4, 0, 2].
        /// An empty grid gives an empty list.
        /// </summary>
        private IEnumerable<int> GetVisibleMaterials(GridControl gridControl)
        {
            List<int> visibleMaterialIds = new List<int>();

            for (int i = 0; i < gridControl.VisibleRowCount; i++)
            {
                int rowHandle = gridControl.GetRowHandleByVisibleIndex(i);
                int rowIndex = gridControl.GetListIndexByRowHandle(rowHandle);

                visibleMaterialIds.Add(rowIndex);
            }

            return visibleMaterialIds;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// When Init returns true, focus goes to the first cell of the last row in whichever grid
        /// matches the rule type. Otherwise it goes to the name box.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
                if (ViewModel.Init(this))
                {
                    if (ViewModel.SelectedRuleType == AccumulationRuleType.Range)
                    {
                        // Guards against an empty grid, where VisibleRowCount - 1 would be -1.
                        // With 3 rows, focus lands on visible row 2.
                        if (_rangeGridControl.VisibleRowCount > 0)
                        {
                            LormeNix.Foundation.UI.Helpers.DxGridHelper.SetFocusToEditableCell(_rangeGridControl, _rangeGridControl.VisibleRowCount - 1, 0);
                        }
                    }
                    else
                    {
                        if (_randomLengthGridControl.VisibleRowCount > 0)
                        {
                            LormeNix.Foundation.UI.Helpers.DxGridHelper.SetFocusToEditableCell(_randomLengthGridControl, _randomLengthGridControl.VisibleRowCount - 1, 0);
                        }
                    }
                }
                else
                {
                    _textBoxRuleName.Focus();
                }
        }

        /// <summary>
        /// Marking the event handled stops the grid from also acting on the double click, so the
        /// selection made by SelectAll stays.
        /// </summary>
        private void OnTextBoxMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Select All in the TextBox Area and Preset the Handler from happening on this event
            if (sender is Foundation.UI.Controls.AlmedexTextBox text)
            {
                text.SelectAll();
                e.Handled = true;
            }
        }

        private void AvailableMaterialsTableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (sender != null)
            {
                // HACK: We need to process the double click event from both the hit test of the row and
                // verification that the selected row is the row that was double clicked. Occasionally we
                // are seeing a fault where the right row is double clicked, but the selected row is another row.

                if (e.HitInfo.InRow)
                {
                    // Reselects the row under the pointer when a single different row is selected,
                    // so the view model sees the clicked row.
                    if (_availableMaterialsTableView.DataControl.SelectedItems.Count == 1
                        && _availableMaterialsTableView.DataControl.GetSelectedRowHandles()[0] != e.HitInfo.RowHandle)
                    {
                        _availableMaterialsTableView.DataControl.UnselectAll();
                        _availableMaterialsTableView.DataControl.SelectItem(e.HitInfo.RowHandle);
                        ViewModel.OnAvailableMaterialsRowDoubleClick();
                    }
                    else
                    {
                        ViewModel.OnAvailableMaterialsRowDoubleClick();
                    }
                }
            }
        }

        private void AssignedMaterialsTableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (sender != null)
            {
                // HACK: We need to process the double click event from both the hit test of the row and
                // verification that the selected row is the row that was double clicked. Occasionally we
                // are seeing a fault where the right row is double clicked, but the selected row is another row.

                if (e.HitInfo.InRow)
                {
                    if (_assignedMaterialsTableView.DataControl.SelectedItems.Count == 1
                        && _assignedMaterialsTableView.DataControl.GetSelectedRowHandles()[0] != e.HitInfo.RowHandle)
                    {
                        _assignedMaterialsTableView.DataControl.UnselectAll();
                        _assignedMaterialsTableView.DataControl.SelectItem(e.HitInfo.RowHandle);
                        ViewModel.OnAssignedMaterialsRowDoubleClick();
                    }
                    else
                    {
                        ViewModel.OnAssignedMaterialsRowDoubleClick();
                    }
                }
            }
        }

        /// <summary>
        /// The window stays open while time errors exist, and DialogResult is left unset.
        /// </summary>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(ViewModel))
            {
                return;
            }

            // Setting DialogResult works only on a window shown with ShowDialog; otherwise WPF
            // throws InvalidOperationException.
            DialogResult = true;
            Close();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #endregion
    }
}
