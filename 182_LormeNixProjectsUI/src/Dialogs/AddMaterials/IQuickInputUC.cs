/*
 * Quick-input control contract with a write-only view model, a settable focused row handle and a
 * key event raised when a cycle completes.
 */
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public interface IQuickInputUC
    {
        QuickInputViewModel ViewModel { set; }

        event KeyEventHandler QuickInputCycleComplete;

        int FocusedRowHandle { get; set; }

        bool IsLoaded { get; }

        void SetFocusToInput();
    }
}
