using System;
using System.Printing;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Finds the print queues of printers by name.
    /// </summary>
    public static partial class PrinterHelper
    {
        /// <summary>
        /// The queue of the printer: a local one by its name, a shared one by its full
        /// \\server\printer name. Null, after the failure is handed to onError, when it cannot be
        /// opened.
        /// </summary>
        public static PrintQueue GetPrintQueue(string printerName, Action<Exception> onError)
        {
            try
            {
                if (printerName.StartsWith(@"\\", StringComparison.Ordinal) && printerName.IndexOf('\\', 2) > 2)
                {
                    int split = printerName.IndexOf('\\', 2);
                    return new PrintServer(printerName.Substring(0, split)).GetPrintQueue(printerName.Substring(split + 1));
                }
                return new LocalPrintServer().GetPrintQueue(printerName);
            }
            catch (Exception ex)
            {
                onError?.Invoke(ex);
                return null;
            }
        }
    }
}
