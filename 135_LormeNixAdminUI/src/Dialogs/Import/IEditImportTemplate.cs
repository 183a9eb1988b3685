/*
 * Dialog contract for editing an import template, through which the view model sets name focus and
 * reads or resets the set type and application category selections held by the view.
 */
using System.Collections;
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs.Import
{
    public interface IEditImportTemplate
    {
        EditImportTemplateViewModel ViewModel { get; set; }
        void FocusOnName();
        void ClearSetTypeSelection();
        void SelectFirstSetType();
        object GetSetTypeSelection();
        void ClearAppCatSelections();
        IList GetAppCatSelections();

        Window Owner { set; get; }
        bool? ShowDialog();
    }
}
