using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// The choice an output task without an action asks the user for: preview the scheme in the
    /// viewer, submit it to the processing queue, or neither (the action stays unknown).
    /// </summary>
    public class SelectActionViewModel : BaseViewModel
    {
        public SelectActionViewModel()
        {
            PreviewCommand = new DelegateCommand(parameter => Choose(OutputTaskAction.OpenInViewer));
            SubmitCommand = new DelegateCommand(parameter => Choose(OutputTaskAction.SendToProcessingQueue));
            CancelCommand = new DelegateCommand(parameter => Close(false));
        }

        /// <summary>The action chosen; Unknown until the user picks one.</summary>
        public OutputTaskAction SelectedAction { get; private set; } = OutputTaskAction.Unknown;

        public ICommand PreviewCommand { get; }

        public ICommand SubmitCommand { get; }

        public ICommand CancelCommand { get; }

        private void Choose(OutputTaskAction action)
        {
            SelectedAction = action;
            OnNonEntityPropertyChanged(nameof(SelectedAction));
            Close(true);
        }
    }
}
