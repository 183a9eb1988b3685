/*
 * Gives a diagram tab reset and delete commands that forward to the parent interactive diagram
 * view model. The parent relays its property changes through OnParentPropertyChanged, so bindings
 * on the tab refresh too.
 */
using System.Windows.Input;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class DiagramTabViewModel : BaseObservable
    {
        private InteractiveDiagramViewModel _parentViewModel;

        public ICommand ResetCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }

        public DiagramTabViewModel(InteractiveDiagramViewModel parent)
        {
            _parentViewModel = parent;

            ResetCommand = new DelegateCommand(OnReset);
            DeleteCommand = new DelegateCommand(OnDelete, CanExecuteDelete);
        }

        internal void OnParentPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        private void OnReset(object parameter)
        {
            _parentViewModel.DiscardChanges();
        }

        /// <summary>
        /// Delete is enabled only while the parent reports that its selection can be deleted.
        /// </summary>
        private bool CanExecuteDelete(object parameter)
        {
            return _parentViewModel.CanDeleteSelection();
        }

        private void OnDelete(object parameter)
        {
            _parentViewModel.DeleteSelection();
        }
    }
}
