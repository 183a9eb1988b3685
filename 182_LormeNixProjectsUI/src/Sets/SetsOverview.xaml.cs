/*
 * Code-behind for a WPF control showing a set's structure in a DevExpress grid, with a view model
 * Unity injects into DataContext. A custom summary handler supplies the grid's total from the view
 * model's set. The Loaded handler reads a view model flag to decide whether to focus the name box.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Unity;

namespace LormeNix.Projects.UI.Sets
{
    public partial class SetsOverview : UserControl
    {
        public SetsOverview()
        {
            InitializeComponent();
        }

        [Dependency]
        public SetsOverviewViewModel ViewModel
        {
            get
            {
                return (SetsOverviewViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// Replaces the grid's own total with the set's AggregatePieceCount, and only when the view
        /// model holds an AggregateSet.
        /// </summary>
        private void OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.Set is AggregateSet set)
                {
                    e.TotalValue = set.AggregatePieceCount;
                }
            }

            // Marked ready in every case, so the grid uses TotalValue as given and does no summary
            // of its own.
            e.TotalValueReady = true;
        }

        private void _setOverview_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.FocusSelectAllNameTextbox)
            {
                // Focus first, then select all, so typing replaces the whole current name.
                _setsOverviewStructureNameTextBox.Focus();
                _setsOverviewStructureNameTextBox.SelectAll();
            }
        }
    }
}
