/*
 * Hosts an archive/purge query editor inside a dialog and forwards change tracking and cleanup to
 * the child view model passed to the constructor. The close command and the window's X button both
 * ask the child to cancel changes. A true result keeps the dialog open in both cases. A false
 * result on the close path cleans up the child and then closes the dialog.
 */
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Common.UI.UserControls.FilterConfiguration;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;

// ReSharper disable once CheckNamespace
namespace LormeNix.Projects.UI.Dialogs
{
    public class ArchivePurgeQueriesAndSettingsViewModel : EmptyViewModel, ICleanupable
    {
        private readonly EditArchivePurgeQueriesUCViewModel _editArchivePurgeQueriesViewModel;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand<CancelEventArgs> _xButtonClickedCommand;

        public ArchivePurgeQueriesAndSettingsViewModel(EditArchivePurgeQueriesUCViewModel editQueriesUserControl)
        {
            _editArchivePurgeQueriesViewModel = editQueriesUserControl;
            _closeCommand = new DelegateCommand(OnClose);
            _xButtonClickedCommand = new DelegateCommand<CancelEventArgs>(OnXButtonClicked);
        }

        public string WindowTitle => Resource.PurgeJobs_ArchivePurgeSettingsTitle;

        public EditArchivePurgeQueriesUCViewModel EditArchivePurgeQueriesViewModel => _editArchivePurgeQueriesViewModel;
        public ICommand CloseCommand => _closeCommand;
        public ICommand XButtonClickedCommand => _xButtonClickedCommand;

        public void Cleanup()
        {
            _editArchivePurgeQueriesViewModel.Cleanup();
        }

        /// <summary>
        /// Hides the base HasChanges and stores the flag on the child editor; each set raises
        /// CanExecuteChanged on both commands so bound controls re-query them.
        /// </summary>
        public new bool HasChanges
        {
            get => _editArchivePurgeQueriesViewModel.HasChanges;
            set
            {
                _editArchivePurgeQueriesViewModel.HasChanges = value;
                UpdateCommands();
            }
        }

        private void UpdateCommands()
        {
            _closeCommand.RaiseCanExecuteChanged();
            _xButtonClickedCommand.RaiseCanExecuteChanged();
        }

        private void OnClose()
        {
            // Closing goes ahead only when CancelChanges returns false, and Cleanup runs before
            // OnRequestClose(true), so the child is released before the dialog is asked to close.
            if (!_editArchivePurgeQueriesViewModel.CancelChanges())
            {
                Cleanup();
                OnRequestClose(true);
            }
        }

        private void OnXButtonClicked(CancelEventArgs e)
        {
            if (_editArchivePurgeQueriesViewModel.CancelChanges())
            {
                // Setting Cancel on the closing event args stops the X button from closing the
                // window.
                e.Cancel = true;
            }
        }
    }
}
