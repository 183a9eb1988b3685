using System.IO;
using System.Printing;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class PrinterHelper
    {
        /// <summary>
        /// The print ticket written as its XML text, the form <see cref="TryLoadPrintTicket"/> reads.
        /// </summary>
        public static string ConvertPrintTicketToXml(PrintTicket printTicket)
        {
            using (MemoryStream stream = printTicket.GetXmlStream())
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
