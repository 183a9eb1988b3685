/*
 * Hosts the grid dialog in which the user edits a list of aggregate definitions. The list
 * constructor makes an AddAggregateViewModel, passing itself and the selected materials, and sets
 * it as DataContext; the view model then calls SetFocusToRow back after it inserts or removes
 * rows. Tabbing out of the ActivationQuantity cell on the last row asks the view model to append a
 * row. OK closes with DialogResult true only when validation reports no broken rules.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using DevExpress.Xpf.Grid;

using DevExpress.Xpf.Editors;

using LormeNix.Foundation.UI.Helpers;

namespace LormeNix.Materials.View
{
    public partial class AddAggregateWindow : Window
    {
        /// <summary>
        /// Casts DataContext, so it works only once DataContext is an AddAggregateViewModel, as the
        /// list constructor sets it.
        /// </summary>
        public IEnumerable<AggregateDefinition> AggregateDefinitionCollection
        {
            get { return ((AddAggregateViewModel) DataContext).AggregateDefinitionCollection; }
        }
        public AddAggregateWindow()
        {
            InitializeComponent();
        }

        public AddAggregateWindow(List<AggregateMaterialKeyAndName> selectedMaterials)
        {
            InitializeComponent();

            DataContext = new AddAggregateViewModel(this, selectedMaterials);
            Loaded += OnLoaded;
            _gridControl.PreviewKeyDown += OnGridPreviewKeyDown;
        }

        /// <summary>
        /// Fire the save event if the user tabs from the last cell in the row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only a plain Tab qualifies, so Shift+Tab never adds a row; OnAddAggregate still adds
            // nothing while validation finds broken rules.
            if( System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None &&
                e.Key == System.Windows.Input.Key.Tab &&
                _tableView.DataControl.CurrentColumn.FieldName == "ActivationQuantity")
            {
                var viewModel = DataContext as AddAggregateViewModel;

                var selectedItem = _tableView.DataControl.SelectedItem as AggregateDefinition;

                // Comparing with the last item lets Tab on earlier rows move through the grid as
                // usual.
                if(viewModel != null && selectedItem == viewModel.AggregateDefinitionCollection.LastOrDefault())
                {
                    viewModel.OnAddAggregate();
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFocusToRow();
        }

        /// <summary>
        /// Set the focus to a valid cell in the aggregate list.
        /// </summary>
        /// <param name="row"></param>
        public void SetFocusToRow(int? row = null)
        {
            // A null row means the last visible row; with 3 visible rows that is row 2, column 0.
            DxGridHelper.SetFocusToEditableCell(_gridControl, row ?? _gridControl.VisibleRowCount - 1, 0);
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            IList<Foundation.Validation.BrokenRule> brokenRules = ((AddAggregateViewModel) DataContext).Validate();

            // A null list and an empty list both let the dialog close.
            if(brokenRules != null && brokenRules.Count > 0)
                return;

            DialogResult = true;

            Close();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            Close();
        }
    }
}
