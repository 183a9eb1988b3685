using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Edits a delivery definition. Each target type has its own tab view model, and all of them
    /// edit the same entity instance.
    /// </summary>
    public class ConfigureDeliveryDefinitionViewModel : BaseViewModel<DeliveryDefinition>
    {
        #region declaraciones
        public enum ConfigurationType
        {
            DefaultDeliveryDefinition,
            SchemeDeliveryTarget,
            ReportDeliveryTarget,
            ReportDeliveryDefinition
        }

        private ConfigurationType _configurationType;
        private bool _showFullConfiguration;

        private List<TargetType> _targetTypes;
        private ListCollectionView _outputUnits;
        private ListCollectionView _outputLanguages;

        private ConfigurePrinterDeliveryTargetUCViewModel _printerTabViewModel;
        private ConfigureFileDeliveryTargetUCViewModel _fileTabViewModel;
        private ConfigureEmailDeliveryTargetUCViewModel _emailAttachTabViewModel;
        private ConfigureFileDeliveryTargetUCViewModel _emailAttachFileViewModel;
        private ConfigureEmailDeliveryTargetUCViewModel _emailTabViewModel;
        private ConfigureAdditionalAttachmentsUCViewModel _additionalAttachmentsViewModel;
        private bool _showAttachToPrevious;

        #endregion

        #region Constructors

        public ConfigureDeliveryDefinitionViewModel(ConfigurationType configurationType, DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> reportSymbols, string reportXmlFileExtension, bool allowUnmappedLogicalFields, bool showFullConfiguration, bool showAttachToPrevious)
            : base(deliveryDefinition, EditMode.Edit)
        {
            _configurationType = configurationType;
            _showFullConfiguration = showFullConfiguration;

            // Load available TargetTypes.
            _targetTypes = EnumHelper<TargetType>.GetValuesList();
            // Inherit is never offered as a target type in this dialog.
            _targetTypes.Remove(TargetType.Inherit);

            // Load available output units.
            _outputUnits = GetAvailableOutputUnits();

            // Load available output languages.
            _outputLanguages = GetAvailableOutputLanguages();

            // Set default settings for the various configuration types.
            if (configurationType == ConfigurationType.DefaultDeliveryDefinition)
            {
                // Initialize reportSymbols list.
                if (reportSymbols == null)
                {
                    // The caller's collection is changed when one is passed in: the report-name
                    // symbol is added to it. Sized for that single entry when none was given.
                    reportSymbols = new List<DataContextSymbol>(1);
                }

                // Add ReportNameSymbol to the list of report symbols.
                reportSymbols.Add(new ReportNameSymbol());
            }
            else if (configurationType == ConfigurationType.ReportDeliveryDefinition)
            {
                // Report delivery definitions always start from page 1 here, overwriting any
                // stored start page.
                Entity.InitialPageNumber = 1;
            }

            // Create TabViewModels:
            // All prepared for editing, configuration type ConfigureDelveryDefinition, show full configuration.
            _printerTabViewModel = new ConfigurePrinterDeliveryTargetUCViewModel(deliveryDefinition, allowUnmappedLogicalFields);

            // All prepared for editing, configuration type ConfigureDelveryDefinition, show full configuration.
            _fileTabViewModel = new ConfigureFileDeliveryTargetUCViewModel(deliveryDefinition, reportSymbols, reportXmlFileExtension, allowUnmappedLogicalFields);

            // All prepared for editing, configuration type ConfigureDelveryDefinition, show full configuration.
            _emailAttachTabViewModel = new ConfigureEmailDeliveryTargetUCViewModel(deliveryDefinition, reportSymbols);

            // Email Attach File target:
            // All prepared for editing, configuration type ConfigureDelveryDefinition, show full configuration,
            // pass in "true" for doNotAllowInheritTargetType as this is an explicit File target..
            _emailAttachFileViewModel = new ConfigureFileDeliveryTargetUCViewModel(deliveryDefinition, reportSymbols, reportXmlFileExtension, true);

            // All prepared for editing, configuration type ConfigureDelveryDefinition, show full configuration.
            _emailTabViewModel = new ConfigureEmailDeliveryTargetUCViewModel(deliveryDefinition, reportSymbols);

            // All prepared for editing, configuration type ConfigureDelveryDefinition, show full configuration.
            _additionalAttachmentsViewModel = new ConfigureAdditionalAttachmentsUCViewModel(deliveryDefinition, reportSymbols);

            // Also decides whether the email tab is validated when the definition attaches to a
            // previous e-mail.
            _showAttachToPrevious = showAttachToPrevious;

            // Register to be notified when the state of the entity being edited changes.
            Entity.PropertyChanged += new PropertyChangedEventHandler(OnDeliveryDefinitionPropertyChanged);

            // Create the commands.
            OKCommand = new DelegateCommand(ExecuteOKCommand);
        }
        #endregion

        #region propiedades
        public ConfigurationType CurrentConfigurationType
        {
            get { return _configurationType; }
        }

        /// <summary>
        /// Gets the title for the window.
        /// </summary>
        public string Title
        {
            // The resource key is built from the enum name, e.g.
            // "ConfigureDeliveryDefinitionWindow_Title_ReportDeliveryTarget", so renaming an enum
            // value needs a matching resource.
            get { return ReportingResourceHelper.GetResourceString(string.Format("ConfigureDeliveryDefinitionWindow_Title_{0}", _configurationType)); }
        }

        /// <summary>
        /// Gets a value indicating whether the the full configuration form should be shown.
        /// </summary>
        public bool ShowFullDefinitionConfiguration
        {
            // Default and report delivery definitions always show the full form, whatever flag was
            // passed in.
            get { return _showFullConfiguration || _configurationType == ConfigurationType.DefaultDeliveryDefinition || _configurationType == ConfigurationType.ReportDeliveryDefinition; }
        }

        /// <summary>
        /// Gets a value indicating whether the the page selection configuration form should be shown.
        /// </summary>
        public bool ShowFirstPageNumber
        {
            get { return _configurationType == ConfigurationType.ReportDeliveryDefinition; }
        }

        /// <summary>
        /// Gets the available TargetTypes.
        /// </summary>
        public List<TargetType> TargetTypes
        {
            get { return _targetTypes; }
        }

        /// <summary>
        /// Gets the available OutputUnits.
        /// </summary>
        public ListCollectionView OutputUnits
        {
            get { return _outputUnits; }
        }

        /// <summary>
        /// Gets the available OutputLanguages.
        /// </summary>
        public ListCollectionView OutputLanguages
        {
            get { return _outputLanguages; }
        }

        /// <summary>
        /// Gets the viewmodel for printer tab.
        /// </summary>
        public ConfigurePrinterDeliveryTargetUCViewModel PrinterTabViewModel
        {
            get { return _printerTabViewModel; }
        }

        /// <summary>
        /// Gets the viewmodel for file tab.
        /// </summary>
        public ConfigureFileDeliveryTargetUCViewModel FileTabViewModel
        {
            get { return _fileTabViewModel; }
        }

        /// <summary>
        /// Gets the viewmodel for email attachment tab.
        /// </summary>
        public ConfigureEmailDeliveryTargetUCViewModel EmailAttachTabViewModel
        {
            get { return _emailAttachTabViewModel; }
        }

        /// <summary>
        /// Gets the viewmodel for email attachment file tab.
        /// </summary>
        public ConfigureFileDeliveryTargetUCViewModel EmailAttachFileViewModel
        {
            get { return _emailAttachFileViewModel; }
        }


        /// <summary>
        /// Gets tthe viewmodel for email tab.
        /// </summary>
        public ConfigureEmailDeliveryTargetUCViewModel EmailTabViewModel
        {
            get { return _emailTabViewModel; }
        }

        /// <summary>
        /// Gets the viewmodel for email attachments tab.
        /// </summary>
        public ConfigureAdditionalAttachmentsUCViewModel AdditionalAttachmentsViewModel
        {
            get { return _additionalAttachmentsViewModel; }
        }

        /// <summary>
        /// Gets a value  indicating if the AttachToPrevious option should be shown.
        /// </summary>
        public bool ShowAttachToPrevious
        {
            get { return _showAttachToPrevious; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the OK command.
        /// </summary>
        public ICommand OKCommand { get; private set; }

        #endregion

        #region Notification handler methods

        /// <summary>
        /// Closes the view containing the view model.
        /// </summary>
        /// <param name="closeResult">The close result.</param>
        /// <returns></returns>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        /// <summary>
        /// Closes the view containing the view model.
        /// </summary>
        /// <param name="closeResult">The close result.</param>
        public override void Close(bool closeResult)
        {
            // Unregister from the entity state change notification service.
            Entity.PropertyChanged -= new PropertyChangedEventHandler(OnDeliveryDefinitionPropertyChanged);

            base.Close(closeResult);
        }
        #endregion

        #region Validation methods
        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override void Validate()
        {
            Errors.Clear();
            base.Validate();

            // Only the tabs for the selected target are checked; errors on the other tabs never
            // block OK.
            switch (Entity.TargetType)
            {
                case TargetType.Printer:
                    ConfigureDeliveryHelper.CopyValidationErrors(_printerTabViewModel, this);
                    break;

                case TargetType.File:
                    ConfigureDeliveryHelper.CopyValidationErrors(_fileTabViewModel, this);
                    break;

                case TargetType.EmailAttach:
                    // When attaching to a previous e-mail, its e-mail settings come from that
                    // message, so the e-mail tab is not validated; the attached file settings
                    // still are.
                    if (!(_showAttachToPrevious && Entity.AttachToPreviousEmail == true))
                    {
                        ConfigureDeliveryHelper.CopyValidationErrors(_emailAttachTabViewModel, this);
                    }

                    ConfigureDeliveryHelper.CopyValidationErrors(_emailAttachFileViewModel, this);

                    // Validating attachments also writes them into the entity as XML.
                    ConfigureDeliveryHelper.CopyValidationErrors(_additionalAttachmentsViewModel, this);
                    break;

                case TargetType.EmailBody:
                    ConfigureDeliveryHelper.CopyValidationErrors(_emailTabViewModel, this);

                    ConfigureDeliveryHelper.CopyValidationErrors(_additionalAttachmentsViewModel, this);
                    break;
            }
        }
        #endregion

        #region Private helper methods

        private ListCollectionView GetAvailableOutputUnits()
        {
            List<ReportingUnitSet> reportingUnitSets = new List<ReportingUnitSet>();
            reportingUnitSets.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().GetReportingUnitSets());

            // Only the first inherit entry is removed; the loop stops after one match.
            if (Entity.AllowInheritTargetType == false)
            {
                for (int i = 0; i < reportingUnitSets.Count; i++)
                {
                    if (ReportingUnitSetBC.IsInheritItem(reportingUnitSets[i]))
                    {
                        reportingUnitSets.RemoveAt(i);
                        break;
                    }
                }
            }

            ListCollectionView collectionView = new ListCollectionView(reportingUnitSets);
            // Inactive entries are filtered out of the view, not out of the list, and the rest are
            // sorted by display name.
            collectionView.Filter = LormeNixOwnershipHelper.IsEntityActive;
            collectionView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            return collectionView;
        }

        private ListCollectionView GetAvailableOutputLanguages()
        {
            List<ReportingLanguage> availableLanguages = new List<ReportingLanguage>();
            availableLanguages.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().GetReportingLanguages());

            if (Entity.AllowInheritTargetType == false)
            {
                for (int i = 0; i < availableLanguages.Count; i++)
                {
                    if (ReportingLanguageBC.IsInheritItem(availableLanguages[i]))
                    {
                        availableLanguages.RemoveAt(i);
                        break;
                    }
                }
            }

            ListCollectionView collectionView = new ListCollectionView(availableLanguages);
            collectionView.Filter = LormeNixOwnershipHelper.IsEntityActive;
            collectionView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            return collectionView;
        }
        #endregion

        #region Event handler methods
        /// <summary>
        /// Keeps the summary DisplayText in step with every other property change. Setting
        /// DisplayText raises this event again, and the name check stops that from looping.
        /// </summary>
        private void OnDeliveryDefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If the DisplayText property has changed, it's because of a property update independent from the view,
            // so we don't need to update the DisplayText property.
            if (e.PropertyName != "DisplayText")
            {
                // Update the DisplayText property.
                Entity.DisplayText = DeliveryDefinitionBC.GetDisplayText(Entity);
            }
        }
        #endregion

        #region Command handler methods
        /// <summary>
        /// Handles the OK command execution.
        /// </summary>
        private void ExecuteOKCommand(object parameter)
        {
            // Validate the inputs.
            Validate();

            // Only close the window if there are no errors.
            if (!HasErrors)
            {
                // Tab view models are closed only on success; a failed validation keeps the dialog
                // and all tabs open.
                _printerTabViewModel.Close();
                _fileTabViewModel.Close();
                _emailAttachTabViewModel.Close();
                _emailAttachFileViewModel.Close();
                _emailTabViewModel.Close();

                Close(true);
            }
        }
        #endregion
    }
}
