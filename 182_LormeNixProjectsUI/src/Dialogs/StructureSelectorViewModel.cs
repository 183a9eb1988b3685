/*
 * Builds the list of structures a dialog offers for selection, wrapping each one in a
 * StructureSelectorWrapper that decides whether it can be ticked. When the controller's cached
 * selection is a Project, structures come from a clone of that project, across its order
 * transactions except those that are shallow loaded, archived, purged or hold any restricted
 * structure. Otherwise they come from the controller's cloned current order transaction alone.
 * Select all and deselect all touch only enabled wrappers, and callers read the choices back
 * through StructureWrappers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using Prism.Commands;
namespace LormeNix.Projects.UI.Dialogs;

public class StructureSelectorViewModel : EmptyViewModel
{
    private readonly DelegateCommand _closeCommand;
    private readonly DelegateCommand _selectAllCommand;
    private readonly DelegateCommand _deselectAllCommand;
    private readonly IProjectsController _controller;
    /// <summary>
    /// Filled once in the constructor and never added to or removed from afterwards, so the set of
    /// offered structures is fixed for the dialog's life.
    /// </summary>
    private readonly List<StructureSelectorWrapper> _structureWrappers;

    public StructureSelectorViewModel(IProjectsController controller, bool isSyncModel)
    {
        _controller = controller;
        _closeCommand = new DelegateCommand(Close);
        _selectAllCommand = new DelegateCommand(SelectAll);
        _deselectAllCommand = new DelegateCommand(DeselectAll);

        _structureWrappers = new List<StructureSelectorWrapper>();

        if (_controller.CachedSelectedObject is Project project)
        {
            // Wrappers hold structures reached through this clone, and the cloned transaction
            // becomes each wrapper's OrderTransaction.
            var tempClone = (Project)project.Clone();
            foreach (var orderTransaction in tempClone.OrderTransactions)
            {
                if (orderTransaction.ShallowLoaded || orderTransaction.IsArchived || orderTransaction.IsPurged)
                {
                    continue;
                }
                // One restricted structure excludes the whole transaction, including its
                // unrestricted structures.
                if (orderTransaction.Structures.Any(structure => structure.IsRestricted))
                {
                    continue;
                }
                foreach (var structure in orderTransaction.Structures)
                {
                    // isProject is true here, so each wrapper's Reference is prefixed with its
                    // transaction reference.
                    var newStructureWrapper = new StructureSelectorWrapper(structure, isSyncModel, orderTransaction, true);
                    _structureWrappers.Add(newStructureWrapper);
                }
            }
        }
        else
        {
            // Single-transaction path: no archived, purged or restricted filtering, and references
            // show only the structure's own reference.
            foreach (var structure in _controller.ClonedCurrentOrderTransaction.Structures)
            {
                var newStructureWrapper = new StructureSelectorWrapper(structure, isSyncModel, _controller.ClonedCurrentOrderTransaction, false);
                _structureWrappers.Add(newStructureWrapper);
            }
        }
    }

    public IEnumerable<StructureSelectorWrapper> StructureWrappers =>
        _structureWrappers;

    public ICommand CloseCommand =>
        _closeCommand;

    public ICommand SelectAllCommand =>
        _selectAllCommand;

    public ICommand DeselectAllCommand =>
        _deselectAllCommand;

    private void Close()
    {
        // Close always reports a true result; selections stay on the wrappers.
        OnRequestClose(true);
    }

    private void SelectAll()
    {
        foreach (var wrapper in _structureWrappers)
        {
            // Disabled wrappers keep their current IsSelected, so a disabled but out-of-sync
            // structure stays preselected.
            if (wrapper.IsStructureEnabled)
            {
                wrapper.IsSelected = true;
            }
        }
    }

    private void DeselectAll()
    {
        foreach (var wrapper in _structureWrappers)
        {
            if (wrapper.IsStructureEnabled)
            {
                wrapper.IsSelected = false;
            }
        }
    }
}
