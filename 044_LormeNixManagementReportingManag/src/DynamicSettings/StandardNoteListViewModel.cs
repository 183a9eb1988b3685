/*
 * Backs the note-selection dialog. It holds the note list, the rows currently selected in the view
 * and two commands. OkCommand asks for the dialog to close with a true result.
 * ToggleSelectedCommand applies one new check state to every selected row, whether category or
 * note, and then recomputes the category checks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class StandardNoteListViewModel : EmptyViewModel
    {
        private StandardNoteList _standardNoteList;
        /// <summary>
        /// The toggle acts on every node in this collection, not only on the checkbox that was
        /// clicked.
        /// </summary>
        private ObservableCollection<DisplayStandardNote> _selectedNodes = new ObservableCollection<DisplayStandardNote>();

        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand<bool?> _toggleSelectedCommand;

        public StandardNoteList StandardNoteList
        {
            get { return _standardNoteList; }
        }

        public ObservableCollection<DisplayStandardNote> SelectedNodes
        {
            get { return _selectedNodes; }
        }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand ToggleSelectedCommand
        {
            get { return _toggleSelectedCommand; }
        }

        public StandardNoteListViewModel(StandardNoteList standardNoteList)
        {
            _standardNoteList = standardNoteList;
            _okCommand = new DelegateCommand(OnOK);
            _toggleSelectedCommand = new DelegateCommand<bool?>(ToggleIsSelected);
        }

        private void OnOK()
        {
            OnRequestClose(true);
        }

        /// <summary>
        /// previousValue is the clicked box's state before the click; null (a mixed category) is
        /// treated as false, so clicking a mixed category selects all of its notes, and clicking a
        /// true box clears all selected rows.
        /// </summary>
        private void ToggleIsSelected(bool? previousValue)
        {
            if (!previousValue.HasValue)
                previousValue = false;

            // flip it the opposite of the first node state
            var newValue = !previousValue.Value;

            var categoryNames = new List<string>();

            // update the category nodes and children
            foreach (var node in _selectedNodes.Where(n => n.IsCategory))
            {
                categoryNames.Add(node.Name);

                foreach (var child in node.Children)
                {
                    child.IsSelected = newValue;
                }
            }

            // update anything left (child nodes)
            foreach (var node in _selectedNodes.Where(n => !n.IsCategory))
            {
                // skip any that share category with nodes we looked at above
                if (categoryNames.Contains(node.CategoryName)) continue;

                node.IsSelected = newValue;
            }

            // Needed because the children were changed directly, and otherwise the category checks
            // would show their old state.
            _standardNoteList.UpdateNoteCategoryState();
        }
    }
}
