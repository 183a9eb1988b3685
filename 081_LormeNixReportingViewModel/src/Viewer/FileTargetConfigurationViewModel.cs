/*
 * Backs the file-delivery target dialog. It wraps a single ConfigureFileDeliveryTargetUCViewModel
 * built on the same DeliveryDefinition. Validate merges the base errors and the child's errors. OK
 * closes the child and then itself, and only when no errors remain.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class FileTargetConfigurationViewModel : BaseViewModel<DeliveryDefinition>
    {
        private ConfigureFileDeliveryTargetUCViewModel _fileTargetUCViewModel;

        public FileTargetConfigurationViewModel(DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> reportSymbols, string reportXmlFileExtension)
            : base(deliveryDefinition, EditMode.Edit)
        {
            _fileTargetUCViewModel = new ConfigureFileDeliveryTargetUCViewModel(deliveryDefinition, reportSymbols, reportXmlFileExtension, false);
            this.OKCommand = new DelegateCommand(ExecuteOKCommand);
        }

        public ConfigureFileDeliveryTargetUCViewModel FileTargetUCViewModel => _fileTargetUCViewModel;
        public ICommand OKCommand { get; private set; }


        //This can fire on close from the OK, so it's an override of base that is overriden again in the views
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        public override void Validate()
        {
            // Cleared first so a repeated OK does not keep errors from the previous attempt.
            this.Errors.Clear();

            base.Validate();

            ConfigureDeliveryHelper.CopyValidationErrors(_fileTargetUCViewModel, this);
        }


        private void ExecuteOKCommand(object parameter)
        {
            // On errors nothing closes and the dialog stays open showing the merged errors.
            Validate();
            if (!this.HasErrors)
            {
                // The child is closed with true before the dialog itself.
                _fileTargetUCViewModel.Close(true);
                this.Close(true);
            }
        }
    }

}
