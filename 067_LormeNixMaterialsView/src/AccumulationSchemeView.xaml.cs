/*
 * Hosts the accumulation scheme grid, receives its view model through Unity property injection
 * into DataContext, and forwards grid events to that view model. Once loaded, the view hands
 * itself to InitModel. Selection and focused-row changes both report one rule item through
 * SetSelectedRule, and a row double click passes the selected items to OnRuleDoubleClick. Every
 * handler returns early while no view model is set.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Materials.View
{
    [FusionInjectionAttribute("Materials Rounding / Wastage", 3)]
    public partial class AccumulationSchemeView
    {
        #region Protected Properties

        /// <summary>The view model.</summary>
        [Dependency]
        public AccumulationSchemeViewModel ViewModel
        {
            get => (AccumulationSchemeViewModel)DataContext;
            set
            {
                if (value == DataContext) { return; }
                DataContext = value;
            }
        }

        #endregion

        #region Init

        public AccumulationSchemeView()
        {
            InitializeComponent();

            // InitModel runs on Loaded rather than here because Unity sets injected properties
            // only after the constructor finishes.
            Loaded += OnViewLoaded;
        }

        #endregion

        #region Methods

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null) { return; }
            ViewModel.InitModel(this);
        }

        private void OnTableViewRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (ViewModel == null) { return; }

            if (sender != null)
            {
                // Passes the whole selection collection, which may hold more than the
                // double-clicked row.
                ViewModel.OnRuleDoubleClick(((TableView)sender).DataControl.SelectedItems);
            }
        }

        private void OnTableViewSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (ViewModel == null) { return; }

            TableView tableView = sender as TableView;
            if (sender == null)
            {
                return;
            }

            // The "as" cast gives null when nothing is selected or the item is another type, and
            // that null still reaches SetSelectedRule.
            AccumulationRuleItem accumulationRuleItems = tableView.DataControl.SelectedItem as AccumulationRuleItem;

            ViewModel.SetSelectedRule(accumulationRuleItems);
        }

        private void OnTableViewFocusedRowChanged(object sender, FocusedRowChangedEventArgs focusedRowChangedEventArgs)
        {
            if (ViewModel == null) { return; }

            TableView tableView = sender as TableView;
            if (sender == null)
            {
                return;
            }

            // Reads the focused row's item rather than the selection, so the chosen rule follows
            // focus moves as well.
            AccumulationRuleItem accumulationRuleItems = tableView.DataControl.CurrentItem as AccumulationRuleItem;

            ViewModel.SetSelectedRule(accumulationRuleItems);
        }

        #endregion
    }
}
