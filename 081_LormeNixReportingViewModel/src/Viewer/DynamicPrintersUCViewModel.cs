/*
 * Builds printer prompts for an output scheme and the reports its collation flow uses, and keeps a
 * print-settings cache keyed by scheme Id and report Id so that choices survive when Refresh
 * rebuilds the prompts. The constructor takes prompts from PrinterSelectionHelper, seeds the cache
 * from the runtime settings, subscribes to each prompt's PropertyChanged, and builds a print-queue
 * descriptor map once. When a prompt's selected printer changes, its settings are synced from that
 * map and written into the cache, and the configure command does the same after its dialog is
 * accepted. Cleanup must run before the prompt list is replaced so that old prompts stop calling
 * back. Validate and GetPrinterSettings read the current prompts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Printing;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class DynamicPrintersUCViewModel : BaseViewModel<OutputScheme>
    {
        // Private Fields
        private List<PrinterSelectionHelper.ReportPrinterPrompt> _prompts;
        /// <summary>
        /// Queue given to every cache entry created in CreatePrintSettingsCache, so it is assigned
        /// before that method runs.
        /// </summary>
        private PrintQueue _defaultPrintQueue;
        /// <summary>
        /// Outlives each prompt list, and Refresh passes it to the new prompts so that selections
        /// and configured settings carry over.
        /// </summary>
        private Dictionary<Guid, PrintSettings> _printSettingsCache;
        /// <summary>
        /// Built once from the constructor's prompts, and OnPromptPropertyChanged indexes it by
        /// SelectedPrinter, so every printer a prompt can select needs an entry here.
        /// </summary>
        private Dictionary<string, PrintQueueDescriptor> _printQueueDescriptorMap; // key = PrintQueue.FullName
        /// <summary>
        /// Sorted copy of the map's values, exposed read-only through PrintQueueDescriptors.
        /// </summary>
        private List<PrintQueueDescriptor> _printQueueDescriptors;

        // Public Properties
        public List<PrinterSelectionHelper.ReportPrinterPrompt> Prompts
        {
            get
            {
                return _prompts;
            }
            private set
            {
                if (_prompts != value)
                {
                    _prompts = value;
                    OnPropertyChanged(nameof(Prompts));
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary and not a copy, so callers see later edits; only
        /// ConfigurePrinter raises a change notification for it.
        /// </summary>
        public Dictionary<Guid, PrintSettings> PrintSettingsCache
        {
            get
            {
                return _printSettingsCache;
            }
        }

        public IReadOnlyList<PrintQueueDescriptor> PrintQueueDescriptors
        {
            get
            {
                return _printQueueDescriptors;
            }
        }

        public System.Windows.Input.ICommand ConfigurePrinterCommand
        {
            get;

            private set;
        }

        // Constructors
        // OutputScheme scheme - The OutputScheme to process
        // IReadOnlyList<OutputReport> usedReports - OutputReport instances actually used by the CollationFlow
        // Dictionary<Guid, PrintSettings> runtimePrinterSettings - Current PrintSettings indexed by Output.Id
        internal DynamicPrintersUCViewModel(OutputScheme scheme, IReadOnlyList<OutputReport> usedReports, Dictionary<Guid, PrintSettings> runtimePrinterSettings)
            : base(scheme, EditMode.View)
        {
            PrinterSelectionHelper.SchemePrintersDescriptor descriptor = PrinterSelectionHelper.GetPrintersDescriptor(scheme, usedReports, false);
            // The runtime settings are handed to the descriptor before its prompts are stored, so
            // the first prompts start from what the caller had.
            PrinterSelectionHelper.AddPrintSettings(descriptor, runtimePrinterSettings);

            _prompts = descriptor.Prompts;
            _defaultPrintQueue = PrinterSelectionHelper.GetDefaultPrintQueue();

            // Must follow the default-queue lookup on the line above, because missing entries are
            // filled with that queue.
            CreatePrintSettingsCache(scheme, runtimePrinterSettings);

            foreach (PrinterSelectionHelper.ReportPrinterPrompt prompt in _prompts)
            {
                // Each subscription is removed again in Cleanup.
                prompt.PropertyChanged += new PropertyChangedEventHandler(OnPromptPropertyChanged);
            }

            // Built from the initial prompts only; Refresh does not rebuild it.
            _printQueueDescriptorMap = PrintQueueDescriptor.GetPrintQueueDescriptors(_prompts, null);
            _printQueueDescriptors = new List<PrintQueueDescriptor>(_printQueueDescriptorMap.Values);
            _printQueueDescriptors.Sort(); // Sort rather than SortedList or SortedDictionary since _printSettingsCache is probably going to be the one looked up more than getting sorted list of PrintQueueDescriptors.

            // The view passes the prompt as the command parameter to both delegates.
            ConfigurePrinterCommand = new DelegateCommand(ConfigurePrinter, CanConfigurePrinter);
        }

        // BaseViewModel<OutputScheme>
        public override void Validate()
        {
            // Cleared first so that repeated calls don't pile up stale broken rules; the base
            // class may then add its own.
            Errors.Clear();
            base.Validate();

            // Make sure that all the reports have printers selected.
            foreach (PrinterSelectionHelper.ReportPrinterPrompt prompt in _prompts)
            {
                // A null settings object or a printer name such as "  " both count as missing, and
                // each such prompt adds one rule with its display name as the format argument.
                if (prompt.SelectedPrinterSettings == null || string.IsNullOrWhiteSpace(prompt.SelectedPrinterSettings.PrinterName))
                {
                    Errors.Add(new BrokenRule(
                        Entity,
                        "DeliveryDefinition",
                        "PrinterSelection_MissingSelectionErrorFormat",
                        new string[] { prompt.EntityDisplayName }));
                }
            }
        }

        // Public Methods
        internal Dictionary<Guid, PrintSettings> GetPrinterSettings()
        {
            Dictionary<Guid, PrintSettings> printerSettings = new Dictionary<Guid, PrintSettings>(Prompts.Count);
            foreach (PrinterSelectionHelper.ReportPrinterPrompt prompt in Prompts)
            {
                // Indexer assignment means a repeated Id keeps the later prompt's settings instead
                // of throwing; a value can be null when nothing is selected.
                printerSettings[prompt.Entity.Id] = prompt.SelectedPrinterSettings;
            }

            return printerSettings;
        }

        // Reports are being used based on the selected input or there were no inputs, but reports are dynamically added, then select them
        // Rebuild the prompts list and add any PrintSettings from the cache 
        internal void Refresh(OutputScheme scheme, CollationFlow collationFlow)
        {
            // Only show prompts for OutputReports used by the CollationFlow.
            // NOTE: Don't use CollationFlow.GetOutputReportsByInputListId to find the used OutputReports.  There can be duplicate
            // OutputReport instances with the same Id so the return values must be filtered using the OutputScheme.OutputReports.
            // This ensures that only a single OutputReport instance for a given Id is used.
            IReadOnlyList<OutputReport> usedReports = CollationProcessor.FindUsedOutputReports(scheme, collationFlow);

            // Filter duplicate Id OutputReport instances.
            List<OutputReport> filteredReports = new List<OutputReport>(usedReports.Count);
            // Each used report is swapped for the instance the scheme returns for its Id, so
            // instances that share an Id resolve to the same object; Ids the scheme does not
            // return are dropped.
            foreach (OutputReport outputReport in usedReports)
            {
                OutputReport report = OutputSchemeBC.GetOutputReportById(scheme, outputReport.Id);
                if (report != null)
                {
                    filteredReports.Add(report);
                }
            }
            usedReports = filteredReports;

            // Runs while _prompts still holds the old list, which is replaced only at the end of
            // this method.
            Cleanup();

            PrinterSelectionHelper.SchemePrintersDescriptor printerDescriptor = PrinterSelectionHelper.GetPrintersDescriptor(scheme, usedReports, false);
            // Uses the cache instead of the constructor's runtime settings, so edits made since
            // construction are applied to the rebuilt prompts.
            PrinterSelectionHelper.AddPrintSettings(printerDescriptor, _printSettingsCache);

            foreach (PrinterSelectionHelper.ReportPrinterPrompt prompt in printerDescriptor.Prompts)
            {
                prompt.PropertyChanged += new PropertyChangedEventHandler(OnPromptPropertyChanged);
            }

            // Set through the property so the view is notified, and only after every new prompt is
            // subscribed.
            Prompts = printerDescriptor.Prompts;
        }

        internal void Cleanup()
        {
            // Remove the Prompt PropertyChanged handlers
            foreach (PrinterSelectionHelper.ReportPrinterPrompt prompt in _prompts)
            {
                // A new delegate instance still removes the handler, because delegates compare
                // equal by target and method.
                prompt.PropertyChanged -= new PropertyChangedEventHandler(OnPromptPropertyChanged);
            }
        }

        // Private Methods
        private void CreatePrintSettingsCache(OutputScheme scheme, Dictionary<Guid, PrintSettings> runtimePrinterSettings)
        {
            if (runtimePrinterSettings != null)
            {
                // A new dictionary, so adding entries later leaves the caller's dictionary
                // unchanged.
                _printSettingsCache = new Dictionary<Guid, PrintSettings>(runtimePrinterSettings);
            }
            else
            {
                _printSettingsCache = new Dictionary<Guid, PrintSettings>(scheme.OutputReports.Count);
            }

            // Existing entries are never replaced. Example: runtime holds report A, scheme has
            // reports A and B, so the cache keeps A's runtime settings and adds default entries
            // for B and the scheme Id.
            if (!_printSettingsCache.ContainsKey(scheme.Id))
            {
                _printSettingsCache.Add(scheme.Id, new PrintSettings(_defaultPrintQueue, string.Empty));
            }

            foreach (OutputReport outputReport in scheme.OutputReports)
            {
                if (!_printSettingsCache.ContainsKey(outputReport.Id))
                {
                    _printSettingsCache.Add(outputReport.Id, new PrintSettings(_defaultPrintQueue, string.Empty));
                }
            }
        }

        private void OnPromptPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the prompt property with this exact name triggers a sync.
            if (e.PropertyName == "SelectedPrinter")
            {
                PrinterSelectionHelper.ReportPrinterPrompt prompt = sender as PrinterSelectionHelper.ReportPrinterPrompt;
                if (prompt != null)
                {
                    // SelectedPrinter is the map key, and the synced settings are then stored
                    // under the prompt's entity Id.
                    prompt.SyncPrinterSettings(_printQueueDescriptorMap[prompt.SelectedPrinter]);
                    _printSettingsCache[prompt.Entity.Id] = prompt.SelectedPrinterSettings;
                }
            }
        }

        // System.Windows.Input.ICommand
        private bool CanConfigurePrinter(Object parameter)
        {
            bool canConfigure = false;
            PrinterSelectionHelper.ReportPrinterPrompt prompt = parameter as PrinterSelectionHelper.ReportPrinterPrompt;
            // The command is enabled only for a prompt whose selected settings carry a print
            // queue.
            if (prompt != null && prompt.SelectedPrinterSettings != null && prompt.SelectedPrinterSettings.PrintQueue != null)
            {
                canConfigure = true;
            }

            return canConfigure;
        }

        private void ConfigurePrinter(Object parameter)
        {
            PrinterSelectionHelper.ReportPrinterPrompt prompt = parameter as PrinterSelectionHelper.ReportPrinterPrompt;
            if (prompt != null)
            {
                ConfigurePrinterWindow window = new ConfigurePrinterWindow();
                ConfigurePrinterViewModel viewModel = new ConfigurePrinterViewModel(true, prompt.SelectedPrinterSettings);
                window.DataContext = viewModel;

                // A null or false dialog result counts as cancel and leaves the prompt and the
                // cache unchanged.
                if (window.ShowDialog().GetValueOrDefault())
                {
                    // The prompt and the cache get the same configured object.
                    prompt.SelectedPrinterSettings = viewModel.ConfiguredPrintSettings;
                    _printSettingsCache[prompt.Entity.Id] = viewModel.ConfiguredPrintSettings;
                    OnPropertyChanged(nameof(PrintSettingsCache));
                }
            }
        }
    }
}
