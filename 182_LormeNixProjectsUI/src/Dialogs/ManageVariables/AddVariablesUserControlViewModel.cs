using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    /// <summary>
    /// The variables to add (the facility's values), dragged into the managed variables.
    /// </summary>
    public class AddVariablesUserControlViewModel : EmptyViewModel
    {
        private readonly ObservableCollection<VariableValue> _variableValues;
        private bool _isDragSource;

        /// <summary>
        /// The manage variables dialog builds it once over the facility's values, which also
        /// feed its add variables dialog.
        /// </summary>
        public AddVariablesUserControlViewModel(ObservableCollection<VariableValue> variableValues)
        {
            _variableValues = variableValues ?? new ObservableCollection<VariableValue>();
        }

        /// <summary>
        /// The facility's variables offered for adding.
        /// </summary>
        public ObservableCollection<VariableValue> VariableValues => _variableValues;

        /// <summary>
        /// Whether its list can be dragged from (into the managed variables tree).
        /// </summary>
        public bool IsDragSource
        {
            get { return _isDragSource; }
            set
            {
                if (_isDragSource != value)
                {
                    _isDragSource = value;
                    OnPropertyChanged(nameof(IsDragSource));
                }
            }
        }

        /// <summary>
        /// The variables chosen in its list (the add variables dialog hands them back on OK).
        /// </summary>
        public System.Collections.Generic.IList<VariableValue> SelectedValues { get; } = new ObservableCollection<VariableValue>();
    }
}
