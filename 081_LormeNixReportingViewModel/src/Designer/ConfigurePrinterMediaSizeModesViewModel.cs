using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// View model for dialog that edits the printer media size modes.
    /// </summary>
    public class ConfigurePrinterMediaSizeModesViewModel : BaseViewModel<ReportingSettings>
    {
        #region Cache

        private Visibility _duplicateNameErrorVisibility = Visibility.Collapsed;

        #endregion


        #region Classes

        /// <summary>
        /// Models a printer name and media adjustment mode override.
        /// </summary>
        public class PrinterOverrideDescriptor
        {
            #region Cache

            private string _printerName;
            private MediaSizeAdjustmentMode _mediaSizeAdjustmentMode;

            #endregion


            #region Properties

            /// <summary>
            /// Gets/sets the name of the printer.
            /// </summary>
            public string PrinterName
            {
                get { return _printerName; }
                set { _printerName = value; }
            }

            /// <summary>
            /// Gets/sets the media size adjustment mode for the printer.
            /// </summary>
            public MediaSizeAdjustmentMode MediaSizeAdjustmentMode
            {
                get { return _mediaSizeAdjustmentMode; }
                set { _mediaSizeAdjustmentMode = value; }
            }

            #endregion


            public PrinterOverrideDescriptor(string printerName, MediaSizeAdjustmentMode mediaSizeAdjustmentMode)
            {
                _printerName = printerName;
                _mediaSizeAdjustmentMode = mediaSizeAdjustmentMode;
            }
        }

        #endregion


        #region Cache

        private ObservableCollection<PrinterOverrideDescriptor> _values;
        private PrinterOverrideDescriptor _selectedValue;
        private Dictionary<string, MediaSizeAdjustmentMode> _printerMediaSizeAdjustmentModes;

        #endregion


        #region Properties

        /// <summary>
        /// Gets/sets the currently selected printer override.
        /// </summary>
        public PrinterOverrideDescriptor SelectedValue
        {
            get { return _selectedValue; }
            set { UpdateNonEntityProperty(nameof(SelectedValue), ref _selectedValue, value); }
        }

        /// <summary>
        /// Gets the collection of printer names and media size adjustment modes.
        /// </summary>
        public ICollection<PrinterOverrideDescriptor> Values { get { return _values; } }

        /// <summary>
        /// Gets the overridden printer media size adjustment mode entries.
        /// </summary>
        public Dictionary<string, MediaSizeAdjustmentMode> PrinterMediaSizeAdjustmentModes { get { return _printerMediaSizeAdjustmentModes; } }

        /// <summary>
        /// Gets the list of available printer names.
        /// </summary>
        public IList<string> AvailablePrinters
        {
            get
            {
                // The list is rebuilt and sorted on every read, so each binding gets a fresh copy
                // of the installed printers.
                List<string> availablePrinters = new List<string>(OutputPrinterMappingBC.InstalledPrinterNames);
                availablePrinters.Sort();
                return availablePrinters;
            }
        }

        /// <summary>
        /// Gets the available set of media size adjustment modes.
        /// </summary>
        public List<MediaSizeAdjustmentModeDescriptor> AvailableMediaSizeAdjustmentModes { get { return MediaSizeAdjustmentModeDescriptor.AvailableModes; } }

        /// <summary>
        /// Gets a special marker string that represents no printer selection.
        /// </summary>
        public string NoElement { get { return "None"; } }

        /// <summary>
        /// Gets/sets the visibility of the duplicate name error.
        /// </summary>
        public Visibility DuplicateNameErrorVisibility
        {
            get
            {
                return _duplicateNameErrorVisibility;
            }

            set
            {
                UpdateNonEntityProperty(nameof(DuplicateNameErrorVisibility), ref _duplicateNameErrorVisibility, value);
            }
        }

        #endregion


        #region Commands

        /// <summary>
        /// Gets the command to create a new printer.
        /// </summary>
        public ICommand NewOverrideCommand { get; private set; }

        /// <summary>
        /// Gets the command to delete an existing overridden printer.
        /// </summary>
        public ICommand DeleteOverrideCommand { get; private set; }

        /// <summary>
        /// Gets the command to store all changes and close.
        /// </summary>
        public ICommand OkCommand { get; private set; }

        #endregion


        public ConfigurePrinterMediaSizeModesViewModel(Dictionary<string, MediaSizeAdjustmentMode> printerMediaSizeAdjustmentModes)
            : base(new ReportingSettings(), EditMode.None)
        {
            _values = new ObservableCollection<PrinterOverrideDescriptor>();
            foreach (KeyValuePair<string, MediaSizeAdjustmentMode> pair in printerMediaSizeAdjustmentModes)
            {
                _values.Add(new PrinterOverrideDescriptor(pair.Key, pair.Value));
            }

            NewOverrideCommand = new DelegateCommand(NewOverride);
            DeleteOverrideCommand = new DelegateCommand(DeleteOverride, CanExecuteDeleteOverride);
            OkCommand = new DelegateCommand(CheckAndSaveData);
        }


        #region Command Processing

        private void NewOverride(object parameter)
        {
            // A new override starts with a blank printer name, so Validate reports it as blank
            // until the user picks a printer.
            PrinterOverrideDescriptor newDescriptor = new PrinterOverrideDescriptor(string.Empty, MediaSizeAdjustmentMode.Automatic);
            _values.Add(newDescriptor);
            // Selecting the new row lets the user edit it at once and enables the delete command.
            SelectedValue = newDescriptor;
        }

        private bool CanExecuteDeleteOverride(object parameter)
        {
            // Delete is only enabled while an override is selected.
            return (_selectedValue != null);
        }

        private void DeleteOverride(object parameter)
        {
            if (_selectedValue != null)
            {
                _values.Remove(_selectedValue);
                // Clearing the selection after removal keeps it from pointing at a row that is no
                // longer in the collection.
                SelectedValue = null;
            }
        }

        private void CheckAndSaveData(object parameter)
        {
            // Validation runs first because Dictionary.Add throws on a repeated key, and a blank
            // or duplicate name must never reach it.
            Validate();
            if (!HasErrors)
            {
                // The result dictionary is rebuilt from scratch on each successful OK, so rows
                // deleted in the dialog drop out, and it stays unset until OK succeeds.
                _printerMediaSizeAdjustmentModes = new Dictionary<string, MediaSizeAdjustmentMode>();
                foreach (PrinterOverrideDescriptor descriptor in Values)
                {
                    _printerMediaSizeAdjustmentModes.Add(descriptor.PrinterName, descriptor.MediaSizeAdjustmentMode);
                }

                // Close the dialog.
                Close(true);
            }
        }

        #endregion
        

        #region Validation

        /// <summary>
        /// Validates the current printer overrides.
        /// </summary>
        public override void Validate()
        {
            // Errors and the duplicate banner are reset first so that problems from an earlier
            // check do not persist once corrected.
            Errors.Clear();
            DuplicateNameErrorVisibility = Visibility.Collapsed;

            // The first occurrence of a name is accepted and each later repeat is flagged. Names
            // are compared by exact, case-sensitive string equality.
            HashSet<string> printerNameSet = new HashSet<string>();
            foreach (PrinterOverrideDescriptor descriptor in Values)
            {
                // Null, empty and whitespace-only names are all reported as blank and are never
                // added to the name set.
                if (string.IsNullOrWhiteSpace(descriptor.PrinterName))
                {
                    Errors.Add(new Foundation.Validation.BrokenRule(Entity,
                        "BlankPrinterNameError",
                        ReportingResourceHelper.GetResourceString("PrinterMediaSizeAdjustmentMode_NameBlank")));
                }
                else if (printerNameSet.Contains(descriptor.PrinterName))
                {
                    Errors.Add(new Foundation.Validation.BrokenRule(Entity,
                        "DuplicatePrinterNameError",
                        ReportingResourceHelper.GetResourceString("PrinterMediaSizeAdjustmentMode_DuplicateName")));
                    // Only duplicate names show this banner; blank names add an error without
                    // making it visible.
                    DuplicateNameErrorVisibility = Visibility.Visible;
                }
                else
                {
                    printerNameSet.Add(descriptor.PrinterName);
                }
            }
        }

        /// <summary>
        /// Checks whether the window can be closed.
        /// </summary>
        /// <param name="closeResult">The desired result of the window</param>
        /// <returns>True if it can be closed, otherwise false</returns>
        public override bool CanClose(bool closeResult)
        {
            // Cancelling always closes the dialog even when errors remain; only a positive result
            // is checked by the base class.
            if (!closeResult)
            {
                return true;
            }
            return base.CanClose(closeResult);
        }

        #endregion
    }
}
