using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    /// <summary>
    /// The add variables dialog's view model: the facility's variables that the level (the
    /// transaction or structure node) does not hold yet, to choose from.
    /// </summary>
    public class AddVariablesViewModel
    {
        public AddVariablesViewModel(VariableValueNode parentNode, string facilityName, IEnumerable<VariableValue> facilityValues)
        {
            ParentNode = parentNode;
            FacilityName = facilityName;
            var heldConstantIds = new HashSet<System.Guid>((parentNode?.VariableValues ?? Enumerable.Empty<VariableValue>()).Select(value => value.ConstantId));
            AddVariablesUserControlViewModel = new AddVariablesUserControlViewModel(new ObservableCollection<VariableValue>(
                (facilityValues ?? Enumerable.Empty<VariableValue>()).Where(value => value != null && !heldConstantIds.Contains(value.ConstantId))));
        }

        /// <summary>
        /// The level the variables are added to.
        /// </summary>
        public VariableValueNode ParentNode { get; }

        /// <summary>
        /// The facility whose variables are offered (the dialog's title).
        /// </summary>
        public string FacilityName { get; }

        public AddVariablesUserControlViewModel AddVariablesUserControlViewModel { get; }
    }
}
