/*
 * Builds one descriptor per printer name, pairing the name with its print queue and that queue's
 * status. The public factory overloads gather non-blank names from a single name, from output
 * printer mappings, or from prompts and mapping descriptors. They then share one private step that
 * adds every installed printer and looks up each distinct name once. For example, a request for
 * "X" with installed printers "A" and "B" returns three entries, keyed "X", "A" and "B".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;

namespace LormeNix.Reporting.Helper.Output
{
    /// <summary>
    /// Sorting uses the resolved printer name, compared ordinally.
    /// </summary>
    public class PrintQueueDescriptor : IComparable<PrintQueueDescriptor>
    {
        /// <summary>
        /// Null when the name could not be resolved to a queue.
        /// </summary>
        private PrintQueue _printQueue;
        private string _printerName;
        private PrintQueueStatus _queueStatus;

        /// <summary>
        /// The name and status are read once here and never refreshed, so a descriptor reports the
        /// queue as it was when it was built.
        /// </summary>
        public PrintQueueDescriptor(string printerName)
        {
            _printQueue = PageRendering.GetPrintQueue(printerName);

            // For a resolved queue, the queue's FullName replaces the name that was passed in. The
            // dictionary key stays as the name that was collected.
            if (_printQueue != null)
            {
                _printerName = _printQueue.FullName;
                _queueStatus = _printQueue.QueueStatus;
            }
            else
            {
                // An unresolved printer keeps the requested name and is marked NotAvailable rather
                // than being dropped.
                _printerName = printerName;
                _queueStatus = PrintQueueStatus.NotAvailable;
            }
        }
        
        public PrintQueue PrintQueue { get { return _printQueue; } }
        public string PrinterName { get { return _printerName; } }
        public PrintQueueStatus QueueStatus { get { return _queueStatus; } }

        /// <summary>
        /// Blank or whitespace names are skipped, so a null name yields only the installed
        /// printers.
        /// </summary>
        public static Dictionary<string, PrintQueueDescriptor> GetPrintQueueDescriptors(string printerName)
        {
            // Hash-set removes any duplicates in case printer exists in installed printers list.
            var printerNames = new HashSet<string>();
            AddIfPopulated(printerName, printerNames);

            return GetPrintQueueDescriptors(printerNames);
        }

        /// <summary>
        /// A null mapping list is treated as empty, and each mapping contributes its physical
        /// printer.
        /// </summary>
        public static Dictionary<string, PrintQueueDescriptor> GetPrintQueueDescriptors(IList<OutputPrinterMapping> outputPrinterMappings)
        {
            // Hash-set removes any duplicates in case printer exists in installed printers list.
            var printerNames = new HashSet<string>();
            if (outputPrinterMappings != null)
            {
                foreach (var outputPrinterMapping in outputPrinterMappings)
                {
                    AddIfPopulated(outputPrinterMapping.PhysicalPrinter, printerNames);
                }
            }
            return GetPrintQueueDescriptors(printerNames);
        }

        /// <summary>
        /// Either list may be null. Each prompt adds its selected printer, and each descriptor adds
        /// both its user and facility mapping texts.
        /// </summary>
        public static Dictionary<string, PrintQueueDescriptor> GetPrintQueueDescriptors(IList<PrinterSelectionHelper.ReportPrinterPrompt> prompts, IList<PrinterSelectionHelper.PrinterMappingDescriptor> mappingDescriptors)
        {
            // Hash-set removes any duplicates in case printer exists in installed printers list.
            var printerNames = new HashSet<string>();
            if (prompts != null)
            {
                foreach (var prompt in prompts)
                {
                    AddIfPopulated(prompt.SelectedPrinter, printerNames);
                }
            }
            if (mappingDescriptors != null)
            {
                foreach (var mappingDescriptor in mappingDescriptors)
                {
                    AddIfPopulated(mappingDescriptor.UserMappingText, printerNames);
                    AddIfPopulated(mappingDescriptor.FacilityMappingText, printerNames);
                }
            }
            return GetPrintQueueDescriptors(printerNames);
        }

        /// <summary>
        /// Null, empty and whitespace-only values are ignored. The set's default comparer is
        /// case-sensitive, so names that differ only by case are both kept.
        /// </summary>
        private static void AddIfPopulated(string value, HashSet<string> hashSet)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                hashSet.Add(value);
            }
        }

        /// <summary>
        /// Mutates the caller's set by adding the installed printer names to it.
        /// </summary>
        private static Dictionary<string, PrintQueueDescriptor> GetPrintQueueDescriptors(HashSet<string> printerNames)
        {
            // Add installed printer names...
            foreach (string installedPrinterName in OutputPrinterMappingBC.InstalledPrinterNames)
            {
                printerNames.Add(installedPrinterName);
            }

            // Amass the descriptors...
            var descriptors = new Dictionary<string, PrintQueueDescriptor>(printerNames.Count);
            
            foreach (string printerName in printerNames)
            {
                // Add cannot hit a duplicate key here, because the names come from a set.
                descriptors.Add(printerName, new PrintQueueDescriptor(printerName));
            }
            return descriptors;
        }

        /// <summary>
        /// Ordinal comparison, so case and culture are not folded; "a" sorts after "B".
        /// </summary>
        public int CompareTo(PrintQueueDescriptor rhs)
        {
            return string.CompareOrdinal(_printerName, rhs.PrinterName);
        }
    }
}
