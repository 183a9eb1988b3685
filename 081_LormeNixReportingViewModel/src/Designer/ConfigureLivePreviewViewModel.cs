/*
 * Prepares a DeliveryDefinition for the live preview settings dialog and keeps its printer choice
 * and printer settings consistent while it is edited. The constructor loads the output unit and
 * language views, fetches the available print queues as a map keyed by printer name plus a sorted
 * list copy, fills in a printer name and a PrintPageTo value when they are missing, and only then
 * subscribes to the entity's PropertyChanged. From then on, any change of PrinterName discards
 * PrinterSettings and recomputes DisplayText until Close unsubscribes. The configure and clear
 * commands look the current printer name up in the same map, and OK closes only after validation
 * passes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Utilities.Output;
using LormeNix.Reporting.ViewModel.Viewer;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ConfigureLivePreviewViewModel : BaseViewModel<DeliveryDefinition>
    {
        private ListCollectionView _outputUnitsSets;
        private ListCollectionView _outputLanguages;
        /// <summary>
        /// Lookup by printer name, used by the constructor and both printer commands;
        /// _printQueueDescriptors holds the same descriptors as a sorted list for the view.
        /// </summary>
        private Dictionary<string, PrintQueueDescriptor> _printQueueDescriptorMap;
        private List<PrintQueueDescriptor> _printQueueDescriptors;

        public ConfigureLivePreviewViewModel(DeliveryDefinition deliveryDefinition)
             : base(deliveryDefinition, EditMode.Edit)
        {
            _outputUnitsSets = ViewModelHelper.GetAvailableOutputUnits(false);
            _outputLanguages = ViewModelHelper.GetAvailableOutputLanguages(false, true);
            // Built once here from the entity's current printer name; neither this map nor the
            // list below is rebuilt later, so printers added afterwards do not appear.
            _printQueueDescriptorMap = PrintQueueDescriptor.GetPrintQueueDescriptors(deliveryDefinition.PrinterName);
            _printQueueDescriptors = new List<PrintQueueDescriptor>(_printQueueDescriptorMap.Values);
            // Sorts by the descriptors' own comparison, so the view and the fallback at index 0
            // below share one order.
            _printQueueDescriptors.Sort();

            // With no printer chosen, the system default printer is preferred, but only if it is
            // one of the listed queues; otherwise the first sorted descriptor is used. If no
            // queues are listed, PrinterName stays empty.
            if (string.IsNullOrEmpty(deliveryDefinition.PrinterName))
            {
                string defaultPrinterName;
                // A fresh PrintDocument reports the system default printer in its PrinterSettings;
                // the using block disposes it right after the name is read.
                using (PrintDocument doc = new PrintDocument())
                {
                    defaultPrinterName = doc.PrinterSettings.PrinterName;
                }

                if (!string.IsNullOrEmpty(defaultPrinterName) && _printQueueDescriptorMap.ContainsKey(defaultPrinterName))
                {
                    deliveryDefinition.PrinterName = defaultPrinterName;
                }
                else if (_printQueueDescriptors.Count > 0)
                {
                    deliveryDefinition.PrinterName = _printQueueDescriptors[0].PrinterName;
                }
            }

            // A null upper page bound is stored as 0, so the dialog starts with a concrete value.
            if (deliveryDefinition.PrintPageTo == null)
            {
                deliveryDefinition.PrintPageTo = 0;
            }

            // Subscribed after the defaults above, so setting PrinterName there does not trigger
            // the handler and wipe PrinterSettings.
            this.Entity.PropertyChanged += OnDeliveryDefinitionPropertyChanged;

            ConfigurePrinterCommand = new DelegateCommand(ConfigurePrinter, CanConfigurePrinter);
            ClearPrinterPropertiesCommand = new DelegateCommand(ClearPrinterProperties, CanClearPrinterProperties);
            OKCommand = new DelegateCommand(ExecuteOKCommand);
        }

        public ListCollectionView OutputUnitsSets
        {
            get { return _outputUnitsSets; }
        }

        public ListCollectionView OutputLanguages
        {
            get { return _outputLanguages; }
        }

        public IReadOnlyList<PrintQueueDescriptor> PrintQueueDescriptors
        {
            get { return _printQueueDescriptors; }
        }

        public ICommand ConfigurePrinterCommand { get; private set; }
        public ICommand ClearPrinterPropertiesCommand { get; private set; }
        public ICommand OKCommand { get; private set; }

        #region BaseViewModel Overrides

        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        public override void Close(bool closeResult)
        {
            // Detaches the handler added in the constructor before the base close runs, so the
            // entity no longer references this view model.
            this.Entity.PropertyChanged -= OnDeliveryDefinitionPropertyChanged;
            base.Close(closeResult);
        }

        #endregion

        /// <summary>
        /// Settings edited for one printer are dropped whenever PrinterName changes, and
        /// DisplayText is recomputed from the updated entity.
        /// </summary>
        private void OnDeliveryDefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PrinterName")
            {
                Entity.PrinterSettings = null;
                Entity.DisplayText = DeliveryDefinitionBC.GetDisplayText(Entity);
            }
        }

        #region Commands

        /// <summary>
        /// Enabled only when the printer name is non-blank and maps to a descriptor with a non-null
        /// PrintQueue; a name missing from the map leaves the descriptor null and disables the
        /// command.
        /// </summary>
        private bool CanConfigurePrinter(object parameter)
        {
            if (!string.IsNullOrWhiteSpace(this.Entity.PrinterName))
            {
                 PrintQueueDescriptor printQueueDescriptor;
                _printQueueDescriptorMap.TryGetValue(this.Entity.PrinterName, out printQueueDescriptor);

                return printQueueDescriptor != null && printQueueDescriptor.PrintQueue != null;
            }

            return false;
        }

        private void ConfigurePrinter(object parameter)
        {
            PrintQueueDescriptor printQueueDescriptor = null;
            if (!string.IsNullOrWhiteSpace(this.Entity.PrinterName))
            {
                _printQueueDescriptorMap.TryGetValue(this.Entity.PrinterName, out printQueueDescriptor);
            }

            string newPrinterSettings;
            // The && order keeps the editor from opening without a PrintQueue; the entity is
            // updated only when EditPrinterProperties returns true, otherwise the old settings
            // stay.
            if (printQueueDescriptor != null && printQueueDescriptor.PrintQueue != null &&
                ConfigurePrinterViewModel.EditPrinterProperties(printQueueDescriptor.PrintQueue, Entity.PrinterSettings, out newPrinterSettings))
            {
                this.Entity.PrinterSettings = newPrinterSettings;
            }
        }

        private bool CanClearPrinterProperties(object parameter)
        {
            return !string.IsNullOrWhiteSpace(this.Entity.PrinterName) && !string.IsNullOrWhiteSpace(this.Entity.PrinterSettings);
        }

        private void ClearPrinterProperties(object parameter)
        {
            this.Entity.PrinterSettings = null;
        }

        /// <summary>
        /// Validation errors keep the dialog open; only an error-free entity closes it with a true
        /// result.
        /// </summary>
        private void ExecuteOKCommand(object parameter)
        {
            this.Validate();
            if (!this.HasErrors)
            {
                this.Close(true);
            }
        }

        #endregion
    }
}
