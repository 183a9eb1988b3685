using System.Printing;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Print settings from last print by the user, for a specific print subsystem.
    /// </summary>
    public class PrintSettings
    {
        private string _xmlPrinterSettings;
        private PrintQueue _printQueue;
        /// <summary>
        /// Null means no page range was given; the constructor does not check that the range is
        /// ordered or positive.
        /// </summary>
        private int? _printPageFrom;
        private int? _printPageTo;

        /// <summary>
        /// Gets the print queue for the last print settings by the user
        /// </summary>
        public PrintQueue PrintQueue
        {
            get { return _printQueue; }
        }

        /// <summary>
        /// Gets the name of the print queue for the last print settings by the user
        /// </summary>
        public string PrinterName
        {
            // A null queue gives an empty printer name instead of null, so it will not match any
            // per-printer media size entry.
            get { return _printQueue != null ? _printQueue.FullName : string.Empty; }
        }

        /// <summary>
        /// Gets the printer settings XML shorthand for the last print setting by the user
        /// </summary>
        public string XmlPrinterSettings
        {
            get { return _xmlPrinterSettings; }
        }

        /// <summary>
        /// Gets the page from for the last print setting by the user
        /// </summary>
        public int? PrintPageFrom
        {
            get { return _printPageFrom; }
        }

        /// <summary>
        /// Gets the page to for the last print setting by the user
        /// </summary>
        public int? PrintPageTo
        {
            get { return _printPageTo; }
        }

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="printQueue">The printer queue for this print setting.</param>
        /// <param name="xmlPrinterSettings">The printer settings shorthand XML for the user's printer preferences.</param>
        public PrintSettings(PrintQueue printQueue, string xmlPrinterSettings = "") : this(printQueue, xmlPrinterSettings, null, null) { }

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="printQueue">The printer queue for this print setting.</param>
        /// <param name="xmlPrinterSettings">The printer settings shorthand XML for the user's printer preferences.</param>
        /// <param name="printPageFrom">The starting page number for this print setting.</param>
        /// <param name="printPageTo">The ending page number for this print setting.</param>
        public PrintSettings(PrintQueue printQueue, string xmlPrinterSettings, int? printPageFrom, int? printPageTo)
        {
            _printQueue = printQueue;
            _xmlPrinterSettings = xmlPrinterSettings;
            this._printPageFrom = printPageFrom;
            this._printPageTo = printPageTo;
        }
    }
}
