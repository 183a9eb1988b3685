using System;
using System.IO;
using System.Printing;
using System.Text;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class PrinterHelper
    {
        /// <summary>
        /// The page size the printer uses when a job asks for none.
        /// </summary>
        public static PageMediaSize GetDefaultPageMediaSize(PrintQueue printQueue)
        {
            return printQueue.DefaultPrintTicket.PageMediaSize;
        }

        /// <summary>
        /// Reads a print ticket from the printer settings a delivery definition keeps as XML.
        /// False, with no ticket, when there are none or they are not a valid ticket.
        /// </summary>
        public static bool TryLoadPrintTicket(string printTicketXml, out PrintTicket printTicket)
        {
            printTicket = null;
            if (String.IsNullOrEmpty(printTicketXml))
                return false;
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(printTicketXml)))
                {
                    printTicket = new PrintTicket(stream);
                }
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is System.Xml.XmlException || ex is ArgumentException)
            {
                return false;
            }
        }
    }
}
