/*
 * Holds the text of a note being edited and offers Save and Cancel commands that request closing
 * with true or false. Save can execute only while HasChanges is true.
 */
using LormeNix.Foundation.UI.ViewModel;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Shared
{
    public class NoteEditorUCViewModel : ValidatableViewModel
    {
        private string _currentNote;
        private readonly Prism.Commands.DelegateCommand _okCommand;
        private readonly Prism.Commands.DelegateCommand _cancelCommand;

        public NoteEditorUCViewModel()
        {
            _okCommand = new Prism.Commands.DelegateCommand(() => OnRequestClose(true), () => HasChanges);
            // Cancel has no can-execute check, so it is always available.
            _cancelCommand = new Prism.Commands.DelegateCommand(() => OnRequestClose(false));
        }

        public string CurrentNote
        {
            get => _currentNote;
            set => Set(ref _currentNote, value, nameof(CurrentNote));
        }

        public ICommand SaveCommand => _okCommand;

        public ICommand CancelCommand => _cancelCommand;

        public override bool HasChanges
        {
            get => base.HasChanges;
            set
            {
                base.HasChanges = value;
                // Re-raising CanExecuteChanged on every set keeps the Save button's enabled state
                // in step with HasChanges.
                _okCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
