/*
 * Backs a print setup dialog: it reads a print queue's capabilities, loads a print ticket from
 * saved XML or from the queue's own tickets, lets the user set copies, collation and an optional
 * page range, and on OK writes these back into the ticket and builds a new PrintSettings. The
 * constructor must run SetDefaultValues, then CheckPrinterCapabilities, then LoadPrintTicket,
 * because the ticket's copy count is clamped to the maximum found by the capability check and
 * collation is read only when the printer supports it. Printer-specific properties are edited
 * through PrinterConfigurationHelper, either from this dialog or through the static
 * EditPrinterProperties, which needs no view model. ConfiguredPrintSettings stays null until OK
 * succeeds.
 */
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Viewer;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ConfigurePrinterViewModel : BaseViewModel
    {
        #region Constants

        /// <summary>
        /// Accepts one page number or two joined by one hyphen, such as "5" or "3-7". Regex.Matches
        /// also finds partial matches, so IsWholeStringMatch is used to reject text such as "3-7x".
        /// </summary>
        private const String _validPageRangePattern = @"\d+(-\d+)?";
        /// <summary>
        /// This copy limit stays in force when the printer returns no capabilities or reports no
        /// MaxCopyCount.
        /// </summary>
        private const int _defaultMaxCopies = 9999;

        #endregion

        #region Private Fields

        /// <summary>
        /// These static lists are shared by every instance and are filled once in the static
        /// constructor, giving the view its fixed choices for page selection and collation.
        /// </summary>
        static private IReadOnlyList<PageRangeSelection> _pageSelectionTypes;
        static private IReadOnlyList<Collation> _printerCollationTypes;

        private PrintQueue _printQueue;
        private PrintTicket _printTicket;
        private PrintSettings _configuredPrintSettings;

        private bool _pageRangeEnabled;
        private PageRangeSelection _currentPageRangeSelection;
        private String _pageRangeText;
        private int _copies;
        private int _maxCopies;
        private bool _collationEnabled;
        private Collation _selectedCollationType;

        #endregion

        #region Construction

        static ConfigurePrinterViewModel()
        {
            _printerCollationTypes = new List<Collation>() { System.Printing.Collation.Collated, System.Printing.Collation.Uncollated };
            _pageSelectionTypes = new List<PageRangeSelection>() { PageRangeSelection.AllPages, PageRangeSelection.UserPages };
        }

        /// <summary>
        /// initialPrintSettings must not be null and its PrintQueue must be set, since
        /// CheckPrinterCapabilities calls into that queue straight away.
        /// </summary>
        public ConfigurePrinterViewModel(bool pageRangeEnabled, PrintSettings initialPrintSettings)
        {
            _printQueue = initialPrintSettings.PrintQueue;
            _pageRangeEnabled = pageRangeEnabled;

            SetDefaultValues();
            CheckPrinterCapabilities();

            LoadPrintTicket(initialPrintSettings);

            if (_pageRangeEnabled)
            {
                // A page range is taken only when both ends are present; otherwise the defaults,
                // AllPages and empty text, remain. For example, 2 to 9 gives "2-9", and 4 to 4
                // gives just "4".
                if (initialPrintSettings.PrintPageFrom != null && initialPrintSettings.PrintPageTo != null)
                {
                    _currentPageRangeSelection = PageRangeSelection.UserPages;

                    if (initialPrintSettings.PrintPageFrom != initialPrintSettings.PrintPageTo)
                    {
                        _pageRangeText = $"{initialPrintSettings.PrintPageFrom}-{initialPrintSettings.PrintPageTo}";
                    }
                    else
                    {
                        _pageRangeText = $"{initialPrintSettings.PrintPageFrom}";
                    }
                }
            }

            // The properties command does nothing unless the view passes the
            // ConfigurePrinterWindow as its parameter.
            PrinterPropertiesCommand = new DelegateCommand(this.EditPrinterProperties);
            OKCommand = new DelegateCommand(OnOk);
        }
        #endregion

        #region Properties

        public System.Printing.PrintQueue PrintQueue { get { return _printQueue; } }
        public bool PageRangeEnabled { get { return _pageRangeEnabled; } }

        public PageRangeSelection CurrentPageRangeSelection
        {
            get { return _currentPageRangeSelection; }
            set { UpdateProperty("CurrentPageRangeSelection", ref _currentPageRangeSelection, value); }

        }

        public String PageRangeText
        {
            get { return _pageRangeText; }
            set { UpdateProperty("PageRangeText", ref _pageRangeText, value); }
        }

        public int Copies
        {
            get { return _copies; }
            set { UpdateProperty("Copies", ref _copies, value); }
        }

        /// <summary>
        /// The clamp to this limit happens only when copies are read from a ticket; a value set
        /// through Copies is stored as given.
        /// </summary>
        public int MaxCopies { get { return _maxCopies; } }

        public bool CollationEnabled { get { return _collationEnabled; } }
        public Collation SelectedCollationType
        {
            get { return _selectedCollationType; }
            set { UpdateProperty("SelectedCollationType", ref _selectedCollationType, value); }
        }

        public PrintSettings ConfiguredPrintSettings { get { return _configuredPrintSettings; } }

        public static IReadOnlyList<PageRangeSelection> PageSelectionTypes { get { return _pageSelectionTypes; } }
        public static IReadOnlyList<Collation> PrinterCollationTypes { get { return _printerCollationTypes; } }

        public ICommand PrinterPropertiesCommand
        {
            get;
            private set;
        }

        public ICommand OKCommand
        {
            get;
            private set;
        }

        #endregion

        #region Static Internal Method

        /// <summary>
        /// Open printer configuration window that allows editing of print ticket xml.
        /// </summary>
        /// <param name="printQueue">The print queue associated with the printer.</param>
        /// <param name="originalPrintTicketXml">The print ticket xml that is being infomed.</param>
        /// <param name="newPrintTicketXml">The output print ticket xml resulting from this dialog.</param>
        /// <returns>Returns true if user made changes to the print ticket.</returns>
        internal static bool EditPrinterProperties(PrintQueue printQueue, string originalPrintTicketXml, out String newPrintTicketXml)
        {
            // The output stays empty on every path that returns false.
            newPrintTicketXml = String.Empty;

            // If the XML cannot be loaded, the queue's user ticket, its default ticket, or a new
            // ticket is used in its place.
            var originalPrintTicket = LoadPrintTicket(originalPrintTicketXml, printQueue);

            if (originalPrintTicket != null)
            {
                try
                {
                    // Returns true only when the helper reports that the user accepted changes;
                    // the edited ticket is then turned back into XML for the caller.
                    if (PrinterConfigurationHelper.EditPrinterSpecificProperties(WindowHelper.GetActiveWindow(), printQueue, originalPrintTicket, out var newPrintTicket))
                    {
                        newPrintTicketXml = PrinterHelper.ConvertPrintTicketToXml(newPrintTicket);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // A failure in the printer dialog is logged and shown to the user, and the
                    // method then falls through to return false with an empty output.
                    ExceptionHelper.Instance.ProcessException(e);
                    ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("ConfigurePrinterViewModel_EditPrinterPropertiesErrorFormat"), e.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            return false;
        }
        #endregion

        #region Private Methods

        private void SetDefaultValues()
        {
            _currentPageRangeSelection = PageRangeSelection.AllPages;
            _pageRangeText = string.Empty;
            _copies = 1;
            _maxCopies = _defaultMaxCopies;
            _selectedCollationType = System.Printing.Collation.Uncollated;
        }

        /// <summary>
        /// Collation is enabled only when the printer lists Collated among its capabilities. If no
        /// capabilities are returned, collation stays disabled and the copy limit stays at 9999.
        /// </summary>
        private void CheckPrinterCapabilities()
        {
            PrintCapabilities printCapabilities = _printQueue.GetPrintCapabilities();

            if (printCapabilities != null)
            {
                _collationEnabled = printCapabilities.CollationCapability.Contains(System.Printing.Collation.Collated);

                if (printCapabilities.MaxCopyCount.HasValue)
                {
                    _maxCopies = printCapabilities.MaxCopyCount.Value;
                }
            }
        }

        private void LoadPrintTicket(PrintSettings initialPrintSettings)
        {
            // The ticket is loaded after the capability check, so LoadPrintTicketSettings can
            // clamp copies and respect collation support.
            _printTicket = LoadPrintTicket(initialPrintSettings.XmlPrinterSettings, _printQueue);

            LoadPrintTicketSettings();
        }

        private static PrintTicket LoadPrintTicket(string printerTicketXml, PrintQueue printQueue)
        {
            PrintTicket originalPrintTicket = null;
            if (!PrinterHelper.TryLoadPrintTicket(printerTicketXml, out originalPrintTicket))
            {
                // The user ticket is preferred over the default ticket. The chosen one is cloned,
                // so later edits to _printTicket do not change the queue's own ticket object.
                originalPrintTicket = printQueue.UserPrintTicket ?? printQueue.DefaultPrintTicket;
                if (originalPrintTicket != null)
                {
                    originalPrintTicket = originalPrintTicket.Clone();
                }
                else
                {
                    originalPrintTicket = new PrintTicket();
                }
            }

            return originalPrintTicket;
        }

        private void LoadPrintTicketSettings()
        {
            if (_printTicket.CopyCount.HasValue)
            {
                // The value goes through the Copies setter. For example, a ticket with a copy
                // count of 20000 on a printer with no reported limit gives 9999; a ticket with no
                // count keeps the default of 1.
                Copies = Math.Min(_printTicket.CopyCount.Value, _maxCopies);
            }

            // When the printer cannot collate, the ticket's collation is ignored and the selection
            // stays Uncollated.
            if (_collationEnabled)
            {
                if (_printTicket.Collation.HasValue)
                {
                    SelectedCollationType = _printTicket.Collation.Value;
                }
            }
        }

        private void SavePrintTicketSettings()
        {
            // Copies the dialog's values into the ticket. This runs before the driver dialog
            // opens, so that dialog sees them, and again before the ticket is serialized on OK.
            // Collation is written even when collation is disabled.
            _printTicket.CopyCount = _copies;
            _printTicket.Collation = _selectedCollationType;
        }

        /// <summary>
        /// pageFrom and pageTo change only when the result is true. For example, "3-7" gives 3 and
        /// 7, "5" gives 5 and 5, while "7-3" fails the from &lt;= to check and "" fails the
        /// pattern.
        /// </summary>
        private static bool TryParseSpecificPageRange(String input, ref int? pageFrom, ref int? pageTo)
        {

            if (IsWholeStringMatch(input, _validPageRangePattern))
            {
                String[] ranges = input.Split('-');

                // Digit strings longer than int allows are rejected here, even though the pattern
                // has already matched.
                if (!Int32.TryParse(ranges[0], out int from))
                    return false;
                int to;

                // The pattern allows at most one hyphen, so Split gives either one part or two.
                if (ranges.Length > 1)
                {
                    if (!Int32.TryParse(ranges[1], out to))
                        return false;
                }
                else
                {
                    to = from;
                }

                if (from <= to)
                {
                    pageFrom = from;
                    pageTo = to;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when some match covers the whole input. For example, "12-3" matches in
        /// full, while "a1" yields only "1", of length 1 against 2, and "1-2-3" yields "1-2" and
        /// "3", and neither covers all 5 characters.
        /// </summary>
        private static bool IsWholeStringMatch(string input, string pattern)
        {
            var matches = Regex.Matches(input, pattern);

            for (int i = 0; i < matches.Count; i++)
            {
                if (matches[i].Length == input.Length)
                    return true;
            }

            return false;
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// The window is used as the owner of the driver dialog. The current values are saved into
        /// the ticket first; if the user accepts, the returned ticket replaces _printTicket and
        /// copies and collation are reloaded from it, clamped as on first load.
        /// </summary>
        private void EditPrinterProperties(Object parameter)
        {
            if (parameter is ConfigurePrinterWindow)
            {
                SavePrintTicketSettings();
                try
                {
                    if (PrinterConfigurationHelper.EditPrinterSpecificProperties(parameter as ConfigurePrinterWindow, _printQueue, _printTicket, out var tmpPrintTicket))
                    {
                        _printTicket = tmpPrintTicket;
                        LoadPrintTicketSettings();
                    }
                }
                catch (Exception e)
                {
                    // On failure the previous ticket and values are kept.
                    ExceptionHelper.Instance.ProcessException(e);
                    ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("ConfigurePrinterViewModel_EditPrinterPropertiesErrorFormat"), e.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void OnOk(object parameter)
        {
            int? pageFrom = null;
            int? pageTo = null;

            // The range is parsed only when page ranges are enabled and UserPages is chosen;
            // otherwise pageFrom and pageTo go to PrintSettings as null.
            if (_pageRangeEnabled && _currentPageRangeSelection == PageRangeSelection.UserPages && !TryParseSpecificPageRange(_pageRangeText, ref pageFrom, ref pageTo))
            {
                ReportingMessageBox.Show(ReportingResourceHelper.GetResourceString("ConfigurePrinterViewModel_InvalidPageRangeError"), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                // Returning here leaves the dialog open, so the user can correct the text.
                return;
            }

            SavePrintTicketSettings();

            var printTicketXml = PrinterHelper.ConvertPrintTicketToXml(_printTicket);

            // This is the only place the configured settings are set, just before the dialog
            // closes with true.
            _configuredPrintSettings = new PrintSettings(_printQueue, printTicketXml, pageFrom, pageTo);

            Close(true);
        }

        #endregion
    }
}
