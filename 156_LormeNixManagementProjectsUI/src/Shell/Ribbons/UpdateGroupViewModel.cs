/*
 * Backs the update ribbon group with Save and Cancel commands and a command that changes the
 * selected order transaction's status. Save and Cancel are enabled only while the controller
 * reports HasChanges. The view model watches the controller's PropertyChanged so both commands
 * re-query their state whenever HasChanges changes. A status change is audited first. If the audit
 * accepts it, changes are saved and the status-change handler runs, and pending changes are
 * cancelled afterwards either way.
 */
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.Transactions;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Projects.UI.Services;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace LormeNix.Management.Projects.UI.Shell.Ribbons
{
    public sealed class UpdateGroupViewModel : EmptyViewModel
    {
        /// <summary>
        /// These are kept as concrete DelegateCommands so RaiseCanExecuteChanged can be called on
        /// them; they are exposed only as ICommand.
        /// </summary>
        private readonly DelegateCommand _cancelCommand;
        private readonly IProjectsController _controller;
        private readonly DelegateCommand _saveCommand;
        private readonly ISaveAndLoadService _saveAndLoadService;
        private readonly INavigationSelectionService _selectionService;
        private readonly ITransactionStatusChangeHandlerService _transactionStatusChangeHandlerService;

        public UpdateGroupViewModel(IProjectsController controller, ISaveAndLoadService saveAndLoadService, INavigationSelectionService selectionService,
                                    ITransactionService transactionService, ITransactionStatusChangeHandlerService transactionStatusChangeHandlerService)
        {
            _controller = controller;
            _controller.PropertyChanged += Controller_PropertyChanged;
            _saveAndLoadService = saveAndLoadService;
            _selectionService = selectionService;
            TransactionService = transactionService;
            _transactionStatusChangeHandlerService = transactionStatusChangeHandlerService;

            _cancelCommand = new DelegateCommand(Cancel, () => _controller.HasChanges);
            _saveCommand = new DelegateCommand(Save, () => _controller.HasChanges);
            SelectedStatusChangedCommand = new DelegateCommand<ObjectValueCommandParameter>(ChangeStatus);
        }

        public ICommand CancelCommand => _cancelCommand;

        public ICommand SaveCommand => _saveCommand;

        public ICommand SelectedStatusChangedCommand { get; }

        /// <summary>
        /// Public so the view can register and unregister itself with the transaction service.
        /// </summary>
        public ITransactionService TransactionService { get; }

        private void Cancel()
        {
            _saveAndLoadService.CancelChanges();
            // Resetting the flag lets Controller_PropertyChanged disable Save and Cancel when the
            // controller raises the change.
            _controller.HasChanges = false;
        }

        private void Controller_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IProjectsController.HasChanges))
            {
                _cancelCommand.RaiseCanExecuteChanged();
                _saveCommand.RaiseCanExecuteChanged();
            }
        }

        private void ChangeStatus(ObjectValueCommandParameter commandParameter)
        {
            // The change is ignored unless the parameter carries a StatusModel, a status is
            // currently selected, and their ids differ. Picking the current status again does
            // nothing.
            if (commandParameter.Value is StatusModel statusModel && TransactionService.SelectedStatus != null && statusModel.Id != TransactionService.SelectedStatus.Id)
            {
                if (TransactionService.AuditTransactionStatusChanged(statusModel))
                {
                    _saveAndLoadService.SaveChanges();
                    // The handler receives the selected order transaction's id and database id,
                    // the new status id and the controller's shell id.
                    _transactionStatusChangeHandlerService.HandleStatusChange(_selectionService.SelectedOrderTransaction.Id, _selectionService.SelectedOrderTransaction.DatabaseId,
                                                                              statusModel.Id, _controller.ShellId);
                }
                // This runs whether or not the audit accepted the status change.
                _saveAndLoadService.CancelChanges();
            }
        }

        private void Save()
        {
            _saveAndLoadService.SaveChanges();
            // Cleared after saving so Save and Cancel become disabled again.
            _controller.HasChanges = false;
        }
    }
}
