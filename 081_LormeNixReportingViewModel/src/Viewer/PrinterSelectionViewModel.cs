using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.PrintingLogic;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Helper.Output;
using static LormeNix.Reporting.Helper.Output.PrinterSelectionHelper;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel;


namespace LormeNix.Reporting.ViewModel.Viewer
{


    /// <summary>
    /// the ViewModel that consumed by <see cref="PrinterSelectionWindow"/>
    /// </summary>
    public class PrinterSelectionViewModel : BaseViewModel<OutputScheme>
    {
        #region fields

        /// <summary>
        /// Each prompt carries its own selected printer settings; the constructor hooks a
        /// property-changed handler onto every prompt, and Cleanup must unhook it again.
        /// </summary>
        private IList<ReportPrinterPrompt> _prompts;
        /// <summary>
        /// Mappings not yet resolved to a physical printer. Each descriptor exposes a user and a
        /// facility mapping, and both are saved on Ok.
        /// </summary>
        private IList<PrinterMappingDescriptor> _printerMappingDescriptors;
        private bool _allowEditFacilityLevel;
        /// <summary>
        /// Keyed by logical printer name. Lookups use the indexer, so a name missing from the map
        /// throws KeyNotFoundException instead of returning null.
        /// </summary>
        private Dictionary<string, PrintQueueDescriptor> _printQueueDescriptorMap;
        private List<PrintQueueDescriptor> _printQueueDescriptors;

        #endregion

        #region properties

        /// <summary>
        /// Gets the printer selection prompts.
        /// </summary>
        /// <value>The prompts.</value>
        public IEnumerable Prompts
        {
            get
            {
                return _prompts;
            }
        }

        /// <summary>
        /// Gets the printer mapping descriptors.
        /// </summary>
        /// <value>The printer mapping descriptors.</value>
        public IEnumerable PrinterMappingDescriptors
        {
            get
            {
                return _printerMappingDescriptors;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has printer selection.
        /// </summary>
        /// <value><c>true</c> if this instance has printer selection; otherwise, <c>false</c>.</value>
        public bool HasPrinterSelection
        {
            // False when the list is null or empty. The window can hide the printer selection
            // section in that case.
            get { return _prompts != null && _prompts.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance printer mapping.
        /// </summary>
        /// <value><c>true</c> if this instance has printer mapping; otherwise, <c>false</c>.</value>
        public bool HasPrinterMapping
        {
            get { return _printerMappingDescriptors != null && _printerMappingDescriptors.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has both printer mapping and selection section.
        /// </summary>
        /// <value><c>true</c> if this instance has both printer mapping and selection section; otherwise, <c>false</c>.</value>
        public bool HasPrinterMappingAndSelectionSections
        {
            get
            {
                return HasPrinterMapping && HasPrinterSelection;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance allow edit at facility level.
        /// </summary>
        /// <value><c>true</c> if this instance allow edit facility level; otherwise, <c>false</c>.</value>
        public bool AllowEditFacilityLevel
        {
            get { return _allowEditFacilityLevel; }
        }

        /// <summary>
        /// Gets the print queue descriptors.
        /// </summary>
        /// <value>The print queue descriptors.</value>
        public IReadOnlyList<PrintQueueDescriptor> PrintQueueDescriptors
        {
            get { return _printQueueDescriptors; }
        }

        #endregion

        #region commands

        /// <summary>
        /// Gets the Ok command.
        /// </summary>
        /// <value>The Ok command.</value>
        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// Gets the command to configure the printer.
        /// </summary>
        /// <value>The command to configure the printer.</value>
        public ICommand ConfigurePrinterCommand { get; private set; }

        /// <summary>
        /// Gets the command to configure the user printer mapping.
        /// </summary>
        /// <value>The command to configure the user printer mapping.</value>
        public ICommand ConfigureUserPrinterMappingCommand { get; private set; }

        /// <summary>
        /// Gets the command to configure the facility printer mapping.
        /// </summary>
        /// <value>The command to configure the facility printer mapping.</value>
        public ICommand ConfigureFacilityPrinterMappingCommand { get; private set; }

        /// <summary>
        /// Gets the command to remove the User Mapping for the Printer.
        /// </summary>
        /// <value>The command to remove the user mapping.</value>
        public ICommand RemoveUserMappingCommand { get; private set; }

        /// <summary>
        /// Gets the command to remove the Facility Mapping for the Printer.
        /// </summary>
        public ICommand RemoveFacilityMappingCommand { get; private set; }

        #endregion

        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterSelectionViewModel"/> class.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        /// <param name="prompts">The prompts.</param>
        /// <param name="mappingDescriptors">The printer mapping descriptors.</param>
        internal PrinterSelectionViewModel(OutputScheme scheme, IList<ReportPrinterPrompt> prompts, IList<PrinterMappingDescriptor> mappingDescriptors)
            : base(scheme, EditMode.View)
        {
            _prompts = prompts;
            _printerMappingDescriptors = mappingDescriptors;

            // This is checked once, at construction. A permission change while the dialog is open
            // is not picked up by the facility commands.
            _allowEditFacilityLevel = ReportingSecurityManager.CanCurrentUserExecute(BusinessEntities.SecurityLogic.ReportingPermission.PrinterMapping);

            // setup initial prompt selections
            if (OutputPrinterMappingBC.InstalledPrinterNames.Count > 0)
            {
                // PrintDocument is created only to read the default printer name, so no prompt
                // gets preset when no printers are installed.
                using (var pd = new PrintDocument())
                {
                    var defaultPrinterQueue = PageRendering.GetPrintQueue(pd.PrinterSettings.PrinterName);
                    foreach (var prompt in prompts)
                    {
                        // Every prompt starts on the same default printer, and each gets its own
                        // PrintSettings instance, so configuring one prompt does not affect
                        // another.
                        prompt.SelectedPrinterSettings = new PrintSettings(defaultPrinterQueue);

                        // when a prompt changes printers, we need to synchronize the printer settings
                        prompt.PropertyChanged += OnPromptPropertyChanged;
                    }
                }
            }

            // when a mapping changes printers, we need to clear the printer settings
            foreach (var mappingDescriptor in _printerMappingDescriptors)
            {
                // Both mappings are dereferenced without a null check, so every descriptor must
                // supply non-null UserMapping and FacilityMapping.
                mappingDescriptor.UserMapping.PropertyChanged += OnMappingPropertyChanged;
                mappingDescriptor.FacilityMapping.PropertyChanged += OnMappingPropertyChanged;
            }

            // build the printer queue descriptor map - we need it in combination with the prompts to synch the printer settings
            _printQueueDescriptorMap = PrintQueueDescriptor.GetPrintQueueDescriptors(_prompts, _printerMappingDescriptors);
            // The descriptors are copied into a list and sorted, so PrintQueueDescriptors gives a
            // stable display order independent of dictionary order.
            _printQueueDescriptors = new List<PrintQueueDescriptor>(_printQueueDescriptorMap.Values);
            _printQueueDescriptors.Sort();

            OkCommand = new DelegateCommand(OnOk, CanExecuteOk);
            ConfigurePrinterCommand = new DelegateCommand(ConfigurePrinter, CanConfigurePrinter);
            ConfigureUserPrinterMappingCommand = new DelegateCommand(ConfigureUserPrinterMapping, CanConfigureUserPrinterMapping);
            ConfigureFacilityPrinterMappingCommand = new DelegateCommand(ConfigureFacilityPrinterMapping, CanConfigureFacilityPrinterMapping);
            RemoveUserMappingCommand = new DelegateCommand(RemoveUserMapping, CanRemoveUserMapping);
            RemoveFacilityMappingCommand = new DelegateCommand(RemoveFacilityMapping, CanRemoveFacilityMapping);
        }

        /// <summary>
        /// Prompts the user for printers.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        /// <param name="usedReports">The reports that will be rendered using this scheme</param>
        /// <param name="overriddenPrinters">A map of overridePrinters to the entity they override, if prompting is successful.</param>
        /// <returns><c>true</c> if the user was successfully prompted and <c>overridePrinters</c> has been populated; otherwise, <c>false</c> and <c>overridePrinters</c> is invalid.</returns>
        public static bool PromptForPrinters(OutputScheme scheme, IReadOnlyList<OutputReport> usedReports, out Dictionary<Guid, PrintSettings> overriddenPrinters)
        {
            var printers = PrinterSelectionHelper.GetPrintersDescriptor(scheme, usedReports, true);
            // Prompting is needed only if there are prompts or unmapped printers. Otherwise this
            // returns true with a null map, and callers must treat null as "no overrides".
            if (printers.Prompts.Count > 0 || printers.UnmappedPrinterDescriptors.Count > 0)
            {
                // In headless mode FailSubmission is chosen by which kinds of input are missing.
                // Execution then falls through to building and showing the window below.
                if (HeadlessProcessingHelper.IsProcessingHeadless)
                {
                    // we cannot prompt user
                    if ((printers.Prompts.Count > 0) && (printers.UnmappedPrinterDescriptors.Count > 0))
                    {
                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrintersAndPrinterMappingsError");
                    }
                    else if (printers.Prompts.Count > 0)
                    {
                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrintersError");
                    }
                    else
                    {
                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrinterMappingsError");
                    }
                }
                else if (TestManager.Instance.InTestMode)
                {
                    // need to bypass this while in test mode
                    overriddenPrinters = new Dictionary<Guid, PrintSettings>(0);
                    return true;
                }

                var viewModel = new PrinterSelectionViewModel(scheme, printers.Prompts, printers.UnmappedPrinterDescriptors);
                var view = new PrinterSelectionWindow
                {
                    DataContext = viewModel
                };

                // The splash screen is suppressed while the modal window is shown, and restored
                // only on the Ok path below.
                FusionIntegrationHelper.SuppressSplashScreenOnIdle(view);

                if (view.ShowDialog().GetValueOrDefault(false))
                {
                    FusionIntegrationHelper.RestoreSplashScreen();

                    // user clicked ok, construct our override collection
                    overriddenPrinters = new Dictionary<Guid, PrintSettings>(printers.Prompts.Count);
                    foreach (var prompt in printers.Prompts)
                    {
                        if (prompt.IsScheme)
                        {
                            overriddenPrinters[scheme.Id] = prompt.SelectedPrinterSettings;
                        }
                        else
                        {
                            overriddenPrinters[prompt.Entity.Id] = prompt.SelectedPrinterSettings;
                        }
                    }
                    // The handlers are detached on both Ok and Cancel. Otherwise the prompts and
                    // mappings would keep this view model alive through their events.
                    viewModel.Cleanup();
                    return true;
                }
                // user canceled print operation
                viewModel.Cleanup();
                overriddenPrinters = null;
                return false;
            }

            overriddenPrinters = null;
            return true;
        }

        #endregion

        #region printer & mapping command methods

        private bool CanExecuteOk(object parameter)
        {
            // This is re-queried by the command system, so Ok becomes enabled again once every
            // mapping descriptor reports IsValid.
            foreach (var mappingDescriptor in _printerMappingDescriptors)
            {
                // disable Ok while any mapping is invalid
                if (!mappingDescriptor.IsValid)
                {
                    return false;
                }
            }
            return true;
        }

        private void OnOk(object parameter)
        {
            Validate();
            // Save runs only when validation added no errors. It returns false when broken rules
            // were shown, which keeps the window open.
            if (!HasErrors && Save())
            {
                Close(true);
            }
        }

        private bool CanConfigurePrinter(object parameter)
        {
            var prompt = parameter as ReportPrinterPrompt;
            // Configuring needs an actual print queue, not just a name, because the configure
            // dialog edits that queue's settings.
            return prompt?.SelectedPrinterSettings?.PrintQueue != null;
        }

        private void ConfigurePrinter(object parameter)
        {
            var prompt = parameter as ReportPrinterPrompt;
            if (prompt != null)
            {
                var configureWindow = new ConfigurePrinterWindow();
                var configureViewModel = new ConfigurePrinterViewModel(true, prompt.SelectedPrinterSettings);
                configureWindow.DataContext = configureViewModel;
                if (configureWindow.ShowDialog().GetValueOrDefault())
                {
                    // initialize the prompt with the new settings
                    prompt.SelectedPrinterSettings = configureViewModel.ConfiguredPrintSettings;
                }
            }
        }

        private bool CanConfigureFacilityPrinterMapping(object parameter)
        {
            // Facility-level mappings need the PrinterMapping permission and a resolvable print
            // queue for the facility mapping's name.
            return _allowEditFacilityLevel && IsPrinterAvailable(parameter, true);
        }

        private void ConfigureFacilityPrinterMapping(object parameter)
        {
            var mapping = parameter as PrinterMappingDescriptor;
            if (mapping != null)
            {
                ConfigureLogicalPrinterMapping(mapping.FacilityMapping);
                // The descriptor's derived text and validity are refreshed so bindings and
                // CanExecuteOk see the new physical printer.
                mapping.NotifyPropertyChanges();
            }
        }

        private bool CanConfigureUserPrinterMapping(object parameter)
        {
            return IsPrinterAvailable(parameter, false);
        }

        private void ConfigureUserPrinterMapping(object parameter)
        {
            var mapping = parameter as PrinterMappingDescriptor;
            if (mapping != null)
            {
                ConfigureLogicalPrinterMapping(mapping.UserMapping);
                mapping.NotifyPropertyChanges();
            }
        }

        private void ConfigureLogicalPrinterMapping(OutputPrinterMapping printerMapping)
        {
            if (printerMapping != null)
            {
                PrintQueue defaultPrinterQueue = null;
                // With no physical printer yet, the settings are built with a null queue so the
                // dialog starts without a preselected printer.
                if (!string.IsNullOrWhiteSpace(printerMapping.PhysicalPrinter))
                {
                    defaultPrinterQueue = PageRendering.GetPrintQueue(printerMapping.PhysicalPrinter);
                }
                var printSettings = new PrintSettings(defaultPrinterQueue, printerMapping.PhysicalPrinterSettings);

                var configureWindow = new ConfigurePrinterWindow();
                var configureViewModel = new ConfigurePrinterViewModel(false, printSettings);
                configureWindow.DataContext = configureViewModel;
                if (configureWindow.ShowDialog().GetValueOrDefault())
                {
                    // cache the new print settings for later session persist operation
                    printerMapping.PhysicalPrinter = configureViewModel.ConfiguredPrintSettings.PrintQueue.FullName;
                    printerMapping.PhysicalPrinterSettings = configureViewModel.ConfiguredPrintSettings.XmlPrinterSettings;
                }
            }
        }

        private bool CanRemoveUserMapping(object parameter)
        {
            var mapping = parameter as PrinterMappingDescriptor;
            return mapping != null && !string.IsNullOrEmpty(mapping.UserMappingText);
        }

        private void RemoveUserMapping(object parameter)
        {
            var mapping = parameter as PrinterMappingDescriptor;
            mapping?.RemoveUserMapping();
        }

        private bool CanRemoveFacilityMapping(object parameter)
        {
            PrinterMappingDescriptor mapping = parameter as PrinterMappingDescriptor;
            return mapping != null && _allowEditFacilityLevel && !string.IsNullOrEmpty(mapping.FacilityMappingText);
        }

        private void RemoveFacilityMapping(object parameter)
        {
            var mapping = parameter as PrinterMappingDescriptor;
            mapping?.RemoveFacilityMapping();
        }

        /// <summary>
        /// Determines whether the printer is available.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="checkFacilityMapping">if set to <c>true</c> [check facility mapping].</param>
        /// <returns><c>true</c> if printer is available; otherwise, <c>false</c>.</returns>
        private bool IsPrinterAvailable(object parameter, bool checkFacilityMapping)
        {
            var mapping = parameter as PrinterMappingDescriptor;
            if (mapping != null)
            {
                var mappingName = checkFacilityMapping ? mapping.FacilityMappingText : mapping.UserMappingText;
                if (!string.IsNullOrWhiteSpace(mappingName))
                {
                    // The indexer throws if mappingName is not a key of the map built in the
                    // constructor.
                    PrintQueueDescriptor printQueue = _printQueueDescriptorMap[mappingName];
                    return printQueue != null && printQueue.PrintQueue != null;
                }
            }
            return false;
        }

        #endregion

        #region event methods

        /// <summary>
        /// Called when [prompt property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnPromptPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is matched as a literal string. Renaming SelectedPrinter on the
            // prompt silently stops this synchronisation.
            if (e.PropertyName == "SelectedPrinter")
            {
                ReportPrinterPrompt prompt = sender as ReportPrinterPrompt;
                if (prompt != null)
                {
                    // synchronize the selected printer queue with the selected printer settings based upon
                    // the logical printer mapping selection
                    prompt.SyncPrinterSettings(_printQueueDescriptorMap[prompt.SelectedPrinter]);
                }
            }
        }

        private void OnMappingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PhysicalPrinter") {
                OutputPrinterMapping printerMapping = sender as OutputPrinterMapping;
                if (printerMapping != null)
                {
                    // Settings saved for one printer are not valid for another, so changing the
                    // physical printer discards them. Any later assignment of settings must follow
                    // the printer change.
                    printerMapping.PhysicalPrinterSettings = string.Empty;
                }
            }
        }

        private void Cleanup()
        {
            // Prompts is cast element by element, so every item must be a ReportPrinterPrompt.
            foreach (ReportPrinterPrompt prompt in Prompts)
            {
                prompt.PropertyChanged -= OnPromptPropertyChanged;
            }
            foreach (PrinterMappingDescriptor printerMappingDescriptor in _printerMappingDescriptors)
            {
                printerMappingDescriptor.UserMapping.PropertyChanged -= OnMappingPropertyChanged;
                printerMappingDescriptor.FacilityMapping.PropertyChanged -= OnMappingPropertyChanged;
            }
        }

        #endregion

        #region callback methods

        /// <summary>
        /// Handles the validation step in save operation
        /// </summary>
        public override void Validate()
        {
            // Errors are cleared before the base validation so that repeated Ok clicks do not pile
            // up duplicate broken rules.
            Errors.Clear();
            base.Validate();

            foreach (ReportPrinterPrompt reportPrinterPrompt in _prompts)
            {
                // A prompt counts as unselected when it has either no settings or a blank printer
                // name.
                if (reportPrinterPrompt.SelectedPrinterSettings == null || string.IsNullOrWhiteSpace(reportPrinterPrompt.SelectedPrinterSettings.PrinterName))
                {
                    Errors.Add(new BrokenRule(Entity, "DeliveryDefinition", "PrinterSelection_MissingSelectionErrorFormat", new[] { reportPrinterPrompt.EntityDisplayName }));
                }
            }
        }

        /// <summary>
        /// Handles the save operation
        /// </summary>
        /// <returns>True in success otherwise false</returns>
        public override bool Save()
        {
            // A set is used so a mapping object reached through more than one descriptor is
            // written only once. Mappings without a physical printer are skipped and never saved.
            HashSet<OutputPrinterMapping> printerMappingCollection = new HashSet<OutputPrinterMapping>();
            foreach (PrinterMappingDescriptor printerMappingDescriptor in _printerMappingDescriptors)
            {
                OutputPrinterMapping printerMapping = printerMappingDescriptor.UserMapping;
                if (printerMapping != null && !string.IsNullOrEmpty(printerMapping.PhysicalPrinter))
                {
                    printerMappingCollection.Add(printerMapping);
                }
                printerMapping = printerMappingDescriptor.FacilityMapping;
                if (printerMapping != null && !string.IsNullOrEmpty(printerMapping.PhysicalPrinter))
                {
                    printerMappingCollection.Add(printerMapping);
                }
            }

            var brokenRules = new List<BrokenRule>();
            var printerMappingManager = ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, BusinessEntities.Printers.OutputPrinterMapping>();
            foreach (var printerMapping in printerMappingCollection)
            {
                // Each mapping is inserted or updated depending on whether its id is already
                // stored. Broken rules from all writes are collected and shown together.
                if (printerMappingManager.Get(printerMapping.Id) != null)
                {
                    brokenRules.AddRange(printerMappingManager.Update(printerMapping));
                }
                else
                {
                    brokenRules.AddRange(printerMappingManager.Insert(printerMapping));
                }
            }

            // This returns true when rules were shown. Earlier writes in the loop are not rolled
            // back when that happens.
            if (BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "LogicalPrinterMapping_Title"))
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
