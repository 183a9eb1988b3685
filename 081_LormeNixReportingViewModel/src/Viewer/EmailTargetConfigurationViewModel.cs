/*
 * Drives the dialog that sets up e-mail delivery, either with the report in the mail body or
 * attached to it. View models for the e-mail target and for additional attachments are always
 * created, and a file-target view model is added in attachment mode; all of them share the same
 * DeliveryDefinition. Validate gathers the base errors and each child's errors into this view
 * model's Errors. OK closes the children and then the dialog only when that list is empty.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class EmailTargetConfigurationViewModel : BaseViewModel<DeliveryDefinition>
    {
        private bool                                    _isEmailAsAttachment;
        private ConfigureEmailDeliveryTargetUCViewModel _emailTargetUCViewModel;
        private ConfigureFileDeliveryTargetUCViewModel  _fileTargetUCViewModel;
        private ConfigureAdditionalAttachmentsUCViewModel _additionalAttachmentsUCViewModel;

        /// <summary>
        /// This shorter constructor means body mode with no file extension, so no file-target view
        /// model is created.
        /// </summary>
        public EmailTargetConfigurationViewModel(DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> contextSymbols) :
            this(deliveryDefinition, contextSymbols, false, null)
        {

        }

        public EmailTargetConfigurationViewModel(DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> contextSymbols, bool isEmailAsAttachment, string reportXmlFileExtension)
            : base(deliveryDefinition, EditMode.Edit)
        {
            _isEmailAsAttachment = isEmailAsAttachment;

            _emailTargetUCViewModel = new ConfigureEmailDeliveryTargetUCViewModel(deliveryDefinition, contextSymbols);
            _additionalAttachmentsUCViewModel = new ConfigureAdditionalAttachmentsUCViewModel(deliveryDefinition, contextSymbols);
            if (isEmailAsAttachment)
            {
                // In body mode _fileTargetUCViewModel stays null; Validate and the OK handler test
                // _isEmailAsAttachment before using it.
                _fileTargetUCViewModel = new ConfigureFileDeliveryTargetUCViewModel(deliveryDefinition, contextSymbols, reportXmlFileExtension, true);
            }
            this.OKCommand = new DelegateCommand(ExecuteOKCommand);
        }

        public string Title
        {
            get
            {
                // The title resource follows the mode chosen at construction, which never changes
                // afterwards.
                if (this.IsEmailAsAttachment)
                {
                    return ReportingResourceHelper.GetResourceString("OutputReport_EmailTargetConfiguration_AsAttachment_Title");
                }
                return ReportingResourceHelper.GetResourceString("OutputReport_EmailTargetConfiguration_AsBody_Title");
            }
        }
        public bool IsEmailAsAttachment => _isEmailAsAttachment;
        public ConfigureEmailDeliveryTargetUCViewModel EmailTargetUCViewModel => _emailTargetUCViewModel;
        public ConfigureFileDeliveryTargetUCViewModel FileTargetUCViewModel => _fileTargetUCViewModel;
        public ConfigureAdditionalAttachmentsUCViewModel AdditionalAttachmentsUCViewModel => _additionalAttachmentsUCViewModel;
        public ICommand OKCommand { get; private set; }


        //This can fire on close from the OK, so it's an override of base that is overriden again in the views
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        public override void Validate()
        {
            // Cleared first so that pressing OK again starts from an empty error list before base
            // and child errors are copied in.
            this.Errors.Clear();

            base.Validate();

            // Children are checked in a fixed order: e-mail target, then file target in attachment
            // mode, then additional attachments. Their errors are appended to this view model's
            // Errors.
            ConfigureDeliveryHelper.CopyValidationErrors(_emailTargetUCViewModel, this);
            if (_isEmailAsAttachment)
            {
                ConfigureDeliveryHelper.CopyValidationErrors(_fileTargetUCViewModel, this);
            }

            ConfigureDeliveryHelper.CopyValidationErrors(_additionalAttachmentsUCViewModel, this);
        }


        private void ExecuteOKCommand(object parameter)
        {
            // Validate runs on every OK, so HasErrors reflects the current values of every child.
            Validate();
            if (!this.HasErrors)
            {
                // Child view models are closed with true before the dialog itself; the attachments
                // view model is not closed here.
                _emailTargetUCViewModel.Close(true);
                if (_isEmailAsAttachment)
                {
                    _fileTargetUCViewModel.Close(true);
                }
                this.Close(true);
            }
        }
    }

}
