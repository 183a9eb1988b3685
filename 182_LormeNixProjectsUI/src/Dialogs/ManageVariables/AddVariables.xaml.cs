using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    /// <summary>
    /// The add variables dialog of a variables level. Unity builds it with the caller's level,
    /// facility name and facility values (the constructor's parameter names are the overrides'
    /// names); OK puts the chosen variables in the view model's selection and closes it with a
    /// true result.
    /// </summary>
    public partial class AddVariables : Window
    {
        public AddVariables(VariableValueNode parentNode, string facilityName, IEnumerable<VariableValue> facilityValues)
        {
            InitializeComponent();
            ViewModel = new AddVariablesViewModel(parentNode, facilityName, facilityValues);
        }

        public AddVariablesViewModel ViewModel
        {
            get => DataContext as AddVariablesViewModel;
            private set => DataContext = value;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            IList<VariableValue> selected = ViewModel.AddVariablesUserControlViewModel.SelectedValues;
            selected.Clear();
            foreach (VariableValue value in _variablesList.SelectedItems.OfType<VariableValue>())
            {
                selected.Add(value);
            }

            DialogResult = true;
        }
    }
}
