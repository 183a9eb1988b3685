/*
 * Backs an editor that chooses the printer target of a DeliveryDefinition. The constructor loads
 * print queue descriptors, fills in a missing printer name and required page size, and builds the
 * ordered option lists. While the editor is open, the model listens to the entity's
 * PropertyChanged so that any change of PrinterName drops the saved printer settings; Close
 * removes that handler and, on an accepting close, clears the fields the chosen selection type
 * does not use. Validate adds checks for the logical-printer and printer-name-pattern modes to the
 * business-rule errors, and two commands open modal dialogs for printer settings and printer
 * mappings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Printing;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Edits the delivery definition in EditMode.Edit; Entity is the object whose printer fields
    /// are read and written below.
    /// </summary>
    public class ConfigurePrinterDeliveryTargetUCViewModel
        : BaseViewModel<DeliveryDefinition>
    {
        #region Fields

        private readonly List<PrinterSelectionType> _printerSelectionTypes;
        private readonly List<PrinterErrorAction> _printerErrorActions;
        /// <summary>
        /// When false, Validate also requires the chosen logical printer to resolve to a real
        /// printer for the logged-in user and facility.
        /// </summary>
        private readonly bool _allowUnmappedLogicalPrinters;
        /// <summary>
        /// Keyed by printer name; CanConfigurePrinter and ConfigurePrinter look up the current
        /// PrinterName here to reach its print queue.
        /// </summary>
        private readonly Dictionary<string, PrintQueueDescriptor> _printQueueDescriptorMap;
        private readonly List<PrintQueueDescriptor> _printQueueDescriptors;

        #endregion

        #region Constructors

        public ConfigurePrinterDeliveryTargetUCViewModel(
            DeliveryDefinition deliveryDefinition,
            bool allowUnmappedLogicalPrinters)
            : base(deliveryDefinition, EditMode.Edit)
        {
            _allowUnmappedLogicalPrinters = allowUnmappedLogicalPrinters;
            // The name passed is either the stored concrete printer name or an empty string for
            // pattern mode, wildcard names and empty names.
            _printQueueDescriptorMap = PrintQueueDescriptor.GetPrintQueueDescriptors(
                ConfigurePrinterDeliveryTargetUCViewModel.GetSpecificPrinterName(deliveryDefinition));
            _printQueueDescriptors = new List<PrintQueueDescriptor>(
                _printQueueDescriptorMap.Values);
            // Sorting fixes which descriptor sits at index 0, the fallback default printer below.
            _printQueueDescriptors.Sort();

            // Must be paired with the removal in Close so the entity does not keep this view model
            // alive.
            this.Entity.PropertyChanged += 
                this.OnEntityPropertyChanged;

            // A missing printer name is filled with the system default printer when it is among
            // the known queues, else with the first sorted queue; with no queues it stays empty.
            if (string.IsNullOrEmpty(deliveryDefinition.PrinterName))
            {
                string printerName;
                // The PrintDocument is only used to read the default printer name and is disposed
                // right away.
                using (PrintDocument printDocument = new PrintDocument())
                {
                    printerName = printDocument.PrinterSettings.PrinterName;
                }
                if (!string.IsNullOrEmpty(printerName) &&
                    _printQueueDescriptorMap.ContainsKey(printerName))
                {
                    deliveryDefinition.PrinterName = printerName;
                }
                else if (_printQueueDescriptors.Count > 0)
                {
                    deliveryDefinition.PrinterName = _printQueueDescriptors[0].PrinterName;
                }
            }

            // Each PaperSizeList access builds a new filtered view, so index 0 is the first active
            // page size in the manager's order.
            if (deliveryDefinition.PrinterRequirePageSize == null && PaperSizeList.Count > 0)
            {
                deliveryDefinition.PrinterRequirePageSize = 
                    PaperSizeList.GetItemAt(0) as ReportingRequiredPageSize;
            }

            // The enum values are reordered by removing two entries and reinserting them at fixed
            // positions; the second insert at index 4 counts the entry already placed at index 2,
            // so at least four other values must remain.
            _printerSelectionTypes = 
                EnumHelper<PrinterSelectionType>.GetValuesList();
            _printerSelectionTypes.Remove(PrinterSelectionType.UseASpecificLogicalPrinter);
            _printerSelectionTypes.Insert(2, PrinterSelectionType.UseASpecificLogicalPrinter);
            _printerSelectionTypes.Remove(PrinterSelectionType.UseASpecificPrinter);
            _printerSelectionTypes.Insert(4, PrinterSelectionType.UseASpecificPrinter);

            _printerErrorActions =
                EnumHelper<PrinterErrorAction>.GetValuesList();

            ConfigurePrinterCommand = new DelegateCommand(
                this.ConfigurePrinter,
                this.CanConfigurePrinter);
            PrinterMappingCommand = new DelegateCommand(this.ManagePrinterMappings);
        }

        #endregion

        #region Properties

        public List<PrinterSelectionType> PrinterSelectionTypes
        {
            get { return _printerSelectionTypes; }
        }

        public List<PrinterErrorAction> PrinterErrorActions
        {
            get { return _printerErrorActions; }
        }

        /// <summary>
        /// Creates a new <c>ListCollectionView</c> of the paper size list.
        /// </summary>
        public ListCollectionView PaperSizeList
        {
            get
            {
                // Queried on every access, so each binding gets a fresh list rather than a cached
                // one.
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>();

                var list = manager.GetReportingRequiredPageSizes();

                // The filter hides page sizes that are not active, so inactive ones can neither be
                // shown nor picked as the default.
                var paperSize = new ListCollectionView((IList)list)
                    { Filter = LormeNixOwnershipHelper.IsEntityActive };
                return paperSize;
            }
        }

        public IReadOnlyList<PrintQueueDescriptor> PrintQueueDescriptors => _printQueueDescriptors;

        public ListCollectionView LogicalPrinterList
        {
            get
            {
                // Each access returns a new view of all logical printers, sorted by Name
                // ascending.
                var manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
                return new ListCollectionView(manager.GetAllItems())
                {
                    SortDescriptions =
                    {
                        new SortDescription("Name", ListSortDirection.Ascending)
                    }
                };
            }
        }

        #region Command Properties

        public ICommand ConfigurePrinterCommand { get; private set; }
        public ICommand PrinterMappingCommand { get; private set; }

        #endregion

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Closing is never blocked here; validation errors are collected by Validate instead.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        public override void Close(bool closeResult)
        {
            if (closeResult)
            {
                // Irrelevant fields are cleared only when the dialog is accepted; a cancel leaves
                // the entity as edited.
                this.CleanData();
            }

            this.Entity.PropertyChanged -=
                this.OnEntityPropertyChanged;

            base.Close(closeResult);
        }

        public override void Validate()
        {
            // Clearing first keeps repeated calls from piling up the same errors.
            this.Errors.Clear();
            base.Validate();

            // Passing null skips property-level results, so only entity-level broken rules are
            // merged.
            var errorsToAdd = DeliveryDefinitionBC.Validate(this.Entity, this.Entity, null /*not interested in property level*/);
            if (errorsToAdd != null && errorsToAdd.Length > 0)
            {
                this.Errors.AddRange(errorsToAdd);
            }

            // Each logical-printer check returns after its error, so at most one of these two
            // rules is added; the mapping lookup runs only when an id is set.
            if (Entity.PrinterSelectionType == PrinterSelectionType.UseASpecificLogicalPrinter)
            {
                if (this.Entity.OutputLogicalPrinterId == null || 
                    this.Entity.OutputLogicalPrinterId == System.Guid.Empty)
                {
                    this.Errors.Add(new BrokenRule(this.Entity, "OutputLogicalPrinter", "PrinterTargetConfiguration_LogicalPrinterMustBeSpecified"));
                    return;
                }

                if (!_allowUnmappedLogicalPrinters)
                {
                    if (!this.IsPrinterMappedForUser(this.Entity.OutputLogicalPrinterId.Value))
                    {
                        this.Errors.Add(new BrokenRule(this.Entity, "OutputLogicalPrinter", "PrinterTargetConfiguration_LogicalPrinterMustBeMapped"));
                        return;
                    }
                }
            }
            else if (Entity.PrinterSelectionType == PrinterSelectionType.UseASpecificPrinter)
            {
                // In this mode PrinterName holds a name pattern, which must be non-empty.
                if (string.IsNullOrEmpty(Entity.PrinterName))
                {
                    this.Errors.Add(new BrokenRule(this.Entity, "PrinterName", "PrinterTargetConfiguration_PrinterNamePatternMustBeSpecified"));
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Printer settings and page range are kept only for the prompt mode, and the logical
        /// printer only for the logical-printer mode.
        /// </summary>
        private void CleanData()
        {
            if (Entity.PrinterSelectionType != PrinterSelectionType.PromptUserForPrinter)
            {
                Entity.PrinterSettings = null;
                Entity.PrintPageFrom = null;
                Entity.PrintPageTo = null;
            }

            if (Entity.PrinterSelectionType != PrinterSelectionType.UseASpecificLogicalPrinter)
            {
                Entity.OutputLogicalPrinter = null;
            }
        }

        /// <summary>
        /// Returns whether the mapping manager can find a best printer for this logical printer,
        /// user and facility; the resolved name itself is discarded.
        /// </summary>
        private bool IsPrinterMappedForUser(Guid outputlogicalPrinterId)
        {
            var userId = LoggedInUserHelper.UserId;
            var facilityId = LoggedInUserHelper.FacilityIdFromUserId(userId);
            string printerName;
            return ManagerBCMapper.Instance
                .GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>()
                .TryGetBestPrinterName(outputlogicalPrinterId, userId, facilityId, out printerName);
        }

        /// <summary>
        /// Example: pattern mode gives ""; "Lab*" or "Lab?" in other modes gives ""; "Lab1" gives
        /// "Lab1".
        /// </summary>
        private static string GetSpecificPrinterName(DeliveryDefinition deliveryDefinition)
        {
            if (deliveryDefinition.PrinterSelectionType == PrinterSelectionType.UseASpecificPrinter)
            {
                // The printer name pattern mode gets no specific printer
                return string.Empty;
            }

            if (string.IsNullOrEmpty(deliveryDefinition.PrinterName) ||
                deliveryDefinition.PrinterName.IndexOf('*') >= 0 ||
                deliveryDefinition.PrinterName.IndexOf('?') >= 0)
            {
                // This is a wildcard pattern so no specific printer
                return string.Empty;
            }

            return deliveryDefinition.PrinterName;
        }

        /// <summary>
        /// Saved settings belong to the previous queue, so a new printer name invalidates them;
        /// other property changes leave them alone.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeliveryDefinition.PrinterName))
            {
                // Wipe out previous saved settings
                Entity.PrinterSettings = null;
            }
        }

        /// <summary>
        /// Example: with mode other than pattern and PrinterName "Lab1" present in the map with a
        /// non-null queue, this returns true; a blank name, an unknown name or pattern mode gives
        /// false.
        /// </summary>
        private bool CanConfigurePrinter(object parameter)
        {
            if (Entity.PrinterSelectionType != PrinterSelectionType.UseASpecificPrinter &&
                !string.IsNullOrWhiteSpace(Entity.PrinterName))
            {
                return _printQueueDescriptorMap.TryGetValue(
                        Entity.PrinterName, out PrintQueueDescriptor printQueueDescriptor) &&
                    (object)printQueueDescriptor != null && (object)printQueueDescriptor.PrintQueue != null;
            }

            return false;
        }

        /// <summary>
        /// Builds print settings from the current queue, stored settings and page range, then shows
        /// the configure dialog and copies the results back only when it returns true.
        /// </summary>
        private void ConfigurePrinter(object parameter)
        {
            PrintQueueDescriptor descriptor = null;
            if (!string.IsNullOrWhiteSpace(Entity.PrinterName))
            {
                descriptor = _printQueueDescriptorMap[Entity.PrinterName];
            }

            if ((object)descriptor != null && (object)descriptor.PrintQueue != null)
            {
                PrintSettings printSettings = new PrintSettings(
                    descriptor.PrintQueue,
                    Entity.PrinterSettings,
                    Entity.PrintPageFrom, Entity.PrintPageTo);
                var window = new ConfigurePrinterWindow();
                var configurePrinterVM = new ConfigurePrinterViewModel(true, printSettings);
                window.DataContext = configurePrinterVM;

                if (window.ShowDialog() == true)
                {
                    // Setting PrinterSettings does not hit the handler's wipe, which reacts only
                    // to PrinterName changes.
                    Entity.PrinterSettings = configurePrinterVM.ConfiguredPrintSettings.XmlPrinterSettings;
                    Entity.PrintPageFrom = configurePrinterVM.ConfiguredPrintSettings.PrintPageFrom;
                    Entity.PrintPageTo = configurePrinterVM.ConfiguredPrintSettings.PrintPageTo;
                }
            }
        }

        /// <summary>
        /// Opens the mapping dialog modally, preselecting the entity's logical printer when one is
        /// set; the entity is not updated from the dialog here.
        /// </summary>
        private void ManagePrinterMappings(object parameter)
        {
            var viewModel = new PrinterMappingViewModel();
            if (this.Entity.OutputLogicalPrinter != null)
            {
                viewModel.CurrentLogicalPrinter = this.Entity.OutputLogicalPrinter;
            }

            var printerMappingWindow = new PrinterMappingWindow(false)
            {
                DataContext = viewModel
            };
            printerMappingWindow.ShowDialog();
        }

        #endregion

        #endregion
    }
}
