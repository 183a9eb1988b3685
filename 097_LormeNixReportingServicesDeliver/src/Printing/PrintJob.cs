/*
 * Sends rendered report pages to Windows printers through WPF XPS printing. Print first sorts the
 * items of each non-imported page set. PrintPages then pairs each page set with the delivery
 * definition at the same index, builds a ticket for every page in range and turns the page into a
 * WPF visual. Each visual is filed under a per-printer PrintingDescriptor and a per-ticket
 * PrintJobDescriptor. Once every page is collected, each PrintJobDescriptor is written to its
 * queue as one batched XPS document. Write failures surface as PrintingException carrying the
 * error action recorded for the failing page ticket.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Xps;

namespace LormeNix.Reporting.Services.DeliveryService.Printing
{
    /// <summary>
    /// Holds one print request whose two lists are parallel: delivery definition i says where and
    /// how page set i is printed.
    /// </summary>
    internal class PrintJob
    {
        private List<DeliveryDefinition> _deliveryDefinitions;
        private List<Pages> _processedPgs;
        /// <summary>
        /// Passed to PageDrawing.CreateDrawingImage for every drawn page.
        /// </summary>
        private string _watermark;
        /// <summary>
        /// Set as the job description on each printer's queue just before its jobs are written.
        /// </summary>
        private string _description;
        /// <summary>
        /// When true, every page sent to one printer goes into a single XPS job built on the first
        /// page's ticket. When false, pages are split into jobs by distinct validated ticket.
        /// </summary>
        private bool _mergePrinterSettings;

        public PrintJob(string description, List<Pages> processedPgs, List<DeliveryDefinition> deliveryDefinitions, string watermark, bool mergePrinterSettings)
        {
            _processedPgs  = processedPgs;
            _deliveryDefinitions = deliveryDefinitions;
            _watermark = watermark;
            _description = description;
            _mergePrinterSettings = mergePrinterSettings;
        }

        /// <summary>
        /// Does nothing when either list is null or empty. Sorting must finish before PrintPages,
        /// which draws every page.
        /// </summary>
        public void Print()
        {
            if (_processedPgs == null || _deliveryDefinitions == null)
                return;

            if (_processedPgs.Count > 0 && _deliveryDefinitions.Count > 0)
            {
                // Post process all the pages (i.e. order the page items)
                foreach (Pages processedPgs in _processedPgs)
                {
                    // Imported page sets keep their item order; PrintPages also adds no visuals
                    // for them.
                    if (!processedPgs.IsImported)
                        processedPgs.SortPageItems();
                }

                PrintPages();
            }
        }

        /// <summary>
        /// Returns null only for a null queue. PrintPages never passes one, because it throws for a
        /// missing queue first.
        /// </summary>
        private PrintTicket CreatePrintTicket(PrintQueue printQueue, DeliveryDefinition deliveryDefinition, Page page)
        {
            if (printQueue == null)
                return null;

            PrintTicket printTicket;
            PrintCapabilities printCapabilities;

            // A ticket loaded from the stored printer settings is returned unchanged. Copies,
            // collation, colour, size and borderless below apply only to a ticket built here.
            if (!PrinterHelper.TryLoadPrintTicket(deliveryDefinition.PrinterSettings, out printTicket))
            {
                // Populate the print ticket ourselves
                printTicket = new PrintTicket();

                // = Core setting.
                printTicket.CopyCount = deliveryDefinition.Copies;

                // = Core setting.
                printTicket.Collation = Collation.Collated;

                // Colour and page size requirements are honoured only when the definition accepts
                // any printer that supports them. A null colour requirement leaves the printer's
                // colour setting alone.
                if (deliveryDefinition.PrinterSelectionType == PrinterSelectionType.AnyPrinterThatSupports)
                {
                    if (deliveryDefinition.PrinterRequireColour.HasValue)
                    {
                        if (deliveryDefinition.PrinterRequireColour.Value)
                            printTicket.OutputColor = OutputColor.Color;
                        else
                            printTicket.OutputColor = OutputColor.Monochrome;
                    }

                    // A size id whose size is the "any" size places no constraint on the media. If
                    // GetPaperSize yields no size, the fallback below still tries to fill one.
                    if (deliveryDefinition.PrinterRequirePageSizeId.HasValue && !ReportingRequiredPageSizeBC.IsAnyPageSize(deliveryDefinition.PrinterRequirePageSize))
                        printTicket.PageMediaSize = PageRendering.GetPaperSize(deliveryDefinition.PrinterRequirePageSize, printQueue);
                }

                // Set the borderless page setting.
                // Ideally this shou;d be set in the printing routine, but HP printers don't allow you to do this, for those printers we will have to set the paper size to bordered.
                if (PageRendering.TryGetPrintCapabilities(printQueue, out printCapabilities) && printCapabilities.PageBorderlessCapability.Contains(PageBorderless.Borderless))
                {
                    printTicket.PageBorderless = PageBorderless.Borderless;
                }

                // If we reached here then we could not set the page size by format
                if (printTicket.PageMediaSize == null)
                {
                    // Get width and height in inches
                    double width = RSize.ConvertDouble(page.PageWidth, RSizeUnit.Points, RSizeUnit.Inches);
                    double height = RSize.ConvertDouble(page.PageHeight, RSizeUnit.Points, RSizeUnit.Inches);

                    // A 612 x 792 point page gives 8.5 x 11 inches at 72 points per inch. A queue
                    // paper size matching that is used, otherwise the queue's default size.
                    if (PageRendering.TryGetPaperSize(printQueue, width, height, out PageMediaSize mediaSize))
                    {
                        printTicket.PageMediaSize = mediaSize;
                    }
                    else
                    {
                        printTicket.PageMediaSize = PrinterHelper.GetDefaultPageMediaSize(printQueue);
                    }
                }
            }

            return printTicket;
        }

        /// <summary>
        /// Runs after the descriptor is chosen, and also on loaded tickets, so it overrides any
        /// stored orientation. A page wider than tall is landscape; anything else, a square page
        /// included, is portrait.
        /// </summary>
        private void UpdatePrintOrientation(PrintQueue printQueue, PrintTicket printTicket, Page currentPage, Pages processedPgs, DeliveryDefinition deliveryDefinition)
        {
            if (currentPage.PageWidth > currentPage.PageHeight)
            {
                printTicket.PageOrientation = PageOrientation.Landscape;
                // The correction is looked up by queue name; a null result keeps the current media
                // size.
                PageMediaSize newPageMediaSize = MediaSizeAdjustment.ApplyPageMediaSizeCorrection(printQueue.Name, printTicket.PageMediaSize, true);

                if (newPageMediaSize != null)
                {
                    printTicket.PageMediaSize = newPageMediaSize;
                }
            }
            else
            {
                printTicket.PageOrientation = PageOrientation.Portrait;
                PageMediaSize newPageMediaSize = MediaSizeAdjustment.ApplyPageMediaSizeCorrection(printQueue.Name, printTicket.PageMediaSize, false);
                if (newPageMediaSize != null)
                {
                    printTicket.PageMediaSize = newPageMediaSize;
                }
            }

            // Duplexing is changed only for AnyPrinterThatSupports with a stated preference;
            // otherwise the ticket's duplex setting is left as it was.
            if (deliveryDefinition.PrinterSelectionType == PrinterSelectionType.AnyPrinterThatSupports && deliveryDefinition.PrinterRequireDoubleSided.HasValue)
            {
                // Two-sided needs more than one page in the whole page set, counted before any
                // page range. Landscape flips on the short edge and portrait on the long edge.
                if (deliveryDefinition.PrinterRequireDoubleSided.Value && processedPgs.Count > 1)
                {
                    if (printTicket.PageOrientation == PageOrientation.Landscape)
                    {
                        printTicket.Duplexing = Duplexing.TwoSidedShortEdge;
                    }
                    else
                    {
                        printTicket.Duplexing = Duplexing.TwoSidedLongEdge;
                    }
                }
                else
                {
                    printTicket.Duplexing = Duplexing.OneSided;
                }
            }            
        }

        /// <summary>
        /// Works in two passes: first it collects a visual for each page in range, then it writes
        /// the collected jobs, so nothing reaches a printer until every page is drawn. A printer
        /// name with no queue therefore aborts the whole request with DeleteThePrintJob before any
        /// output. Printers are keyed by name, so page sets naming the same printer share one queue
        /// descriptor.
        /// </summary>
        private void PrintPages()
        {
            Dictionary<string, PrintingDescriptor> printingDescriptors = new Dictionary<string, PrintingDescriptor>();

            // _deliveryDefinitions is read at the same index, so it must hold at least as many
            // entries as _processedPgs.
            for (int index = 0; index < _processedPgs.Count; index++)
            {
                string printerName = _deliveryDefinitions[index].PrinterName;
                // A page set with a blank printer name is skipped without error.
                if (string.IsNullOrWhiteSpace(printerName))
                    continue;

                PrintingDescriptor printingDescriptor;
                if (!printingDescriptors.TryGetValue(printerName, out printingDescriptor))
                {
                    PrintQueue printQueue = PageRendering.GetPrintQueue(printerName);
                    if (printQueue == null)
                        throw new PrintingException( string.Format(ReportingResourceHelper.GetResourceString("NoPrintQueueForPrinterFormat"), printerName), PrinterErrorAction.DeleteThePrintJob);

                    // A descriptor is created even for an imported page set, which adds no
                    // visuals. Its queue then gets a description but no document.
                    printingDescriptor = new PrintingDescriptor(printQueue, _mergePrinterSettings);
                    printingDescriptors.Add(printerName, printingDescriptor);
                }

                var processedPgs = _processedPgs[index];
                var deliveryDefinition = _deliveryDefinitions[index];

                // Store XPS data in grouping of print tickets
                if (!processedPgs.IsImported)
                {
                    // pageNumber is 1-based and counts only when both bounds are set. With From 2
                    // and To 3 on a five-page set, pages 1, 4 and 5 are skipped. If either bound
                    // is null, every page prints.
                    int pageNumber = 0;
                    foreach (Page page in processedPgs)
                    {
                        if (deliveryDefinition.PrintPageFrom.HasValue && deliveryDefinition.PrintPageTo.HasValue)
                        {
                            // We only increment page number when in a specified range, all other times the range wouldn't be set
                            pageNumber++;

                            // We only action this page if the page number is >= the start page, but <= the end page, any other page we skip over.
                            if (pageNumber < deliveryDefinition.PrintPageFrom.Value)
                                continue;

                            if (pageNumber > deliveryDefinition.PrintPageTo.Value)
                                continue;
                        }

                        // Each page gets its own ticket built from its own size. With merge mode
                        // off, pages of one set can land in different jobs when their validated
                        // tickets differ.
                        PrintTicket jobPrintTicket = CreatePrintTicket(printingDescriptor.PrintQueue, deliveryDefinition, page);

                        // The job is chosen from the ticket before UpdatePrintOrientation changes
                        // it. The error action and the visual are both stored under this same page
                        // ticket object, which is the key the write loop uses.
                        PrintJobDescriptor printJobDescriptor = printingDescriptor.DefinePrintJobDescriptor(jobPrintTicket);
                        printJobDescriptor.AddErrorAction(jobPrintTicket, deliveryDefinition.PrinterErrorAction);

                        // Apply paper orientation overrides.
                        UpdatePrintOrientation(printingDescriptor.PrintQueue, jobPrintTicket, page, processedPgs, deliveryDefinition);

                        // Get page description from print queue.
                        PrintCapabilities printerCapabilities = null;
                        // Capabilities are queried after orientation is set, so the oriented media
                        // size matches the page. A null result turns shrink-to-fit off for this
                        // page.
                        PageRendering.TryGetPrintCapabilities(printingDescriptor.PrintQueue, jobPrintTicket, out printerCapabilities);

                        DrawingImage drawingImage = PageDrawing.CreateDrawingImage(page, _watermark, page.PageWidth, page.PageHeight, true, out int imageCount);

                        // Note - Using get true maximum imageable area gives unwanted result.
                        if (deliveryDefinition.ShrinkToFit && printerCapabilities != null)
                        {
                            CustomPageImageableArea imageableArea;
                            if (printerCapabilities.PageImageableArea != null)
                            {
                                imageableArea = new CustomPageImageableArea(printerCapabilities.PageImageableArea);
                            }
                            else
                            {
                                // Without a reported imageable area, the whole oriented media from
                                // origin 0,0 is used. Each dimension falls back to the page size
                                // in inches.
                                imageableArea = new CustomPageImageableArea(0, 0, printerCapabilities.OrientedPageMediaWidth.GetValueOrDefault(RSize.ConvertDouble(page.PageWidth, RSizeUnit.Points, RSizeUnit.Inches)), printerCapabilities.OrientedPageMediaHeight.GetValueOrDefault(RSize.ConvertDouble(page.PageHeight, RSizeUnit.Points, RSizeUnit.Inches)));
                            }

                            // Transform the outer drawing group.
                            PerformTransform(drawingImage, imageableArea);
                        }

                        // Built after the shrink transform so the visual includes it.
                        Visual visual = WpfVisualConverter.CreateVisualFromDrawing(drawingImage.Drawing);
                        printJobDescriptor.AddVisual(jobPrintTicket, visual);
                    }
                }
            }

            // After loading the drawings into the respective print job descriptors, we then setup for task then write the visuals to the printer.
            if (printingDescriptors.Count > 0)
            {
                // Each PrintJobDescriptor becomes one separate XPS document on its printer's
                // queue.
                foreach (var kvp in printingDescriptors.Keys)
                {
                    PrintingDescriptor printingDescriptor = printingDescriptors[kvp];

                    PrintQueue printQueue = printingDescriptor.PrintQueue;

                    // We need to set the description (i.e. name) of the print job.
                    printQueue.CurrentJobSettings.Description = _description;

                    foreach (PrintJobDescriptor printJobDescriptor in printingDescriptor.PrintJobDescriptors)
                    {
                        // The collator gets the descriptor's validated ticket as the job-level
                        // setting, while each Write passes the page's own ticket. Begin and
                        // EndBatchWrite bracket all the descriptor's visuals into one document;
                        // the finally ends the batch even when a write throws.
                        VisualsToXpsDocument visualsToXpsDocumentWriter = (VisualsToXpsDocument)PrintQueue.CreateXpsDocumentWriter(printQueue).CreateVisualsCollator(printJobDescriptor.JobPrintTicket, null);
                        visualsToXpsDocumentWriter.BeginBatchWrite();
                        try
                        {
                            foreach (PrintTicket printTicket in printJobDescriptor.PrintingVisuals.Keys)
                            {
                                try
                                {
                                    // If one write fails, the exception is rethrown; this batch is
                                    // still ended, but later printers are not written.
                                    if (printJobDescriptor.PrintingVisuals.TryGetValues(printTicket, out IEnumerable<Visual> visuals))
                                    {
                                        // Write each of the visuals at once.
                                        foreach (Visual visual in visuals)
                                        {
                                            visualsToXpsDocumentWriter.Write(visual, printTicket);
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    // Only the message of the caught exception is carried over.
                                    // The error action is the one stored for this page ticket, or
                                    // null if none was stored.
                                    if (!printJobDescriptor.TryFindErrorAction(printTicket, out PrinterErrorAction? printerErrorAction))
                                        printerErrorAction = null;

                                    // Convert to PrintingException to handoff error action provided by user.
                                    throw new PrintingException(ex.Message, printerErrorAction);
                                }
                            }
                        }
                        finally
                        {
                            visualsToXpsDocumentWriter.EndBatchWrite();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets a transform on the drawing's outer DrawingGroup, replacing any it had. The
        /// transform is computed from the drawing's measured bounds and the imageable area, so it
        /// fits the content's actual extent rather than the nominal page size.
        /// </summary>
        private static void PerformTransform(DrawingImage drawingImage, CustomPageImageableArea pageImageableArea)
        {
            Rect bounds = drawingImage.Drawing.Bounds;

            // Create transform.
            (drawingImage.Drawing as DrawingGroup).Transform = PageDrawing.CalculateShrinkToFitTransform(pageImageableArea, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// One XPS job: the validated job ticket, the visuals grouped by page ticket, and an error
        /// action per page ticket.
        /// </summary>
        internal class PrintJobDescriptor
        {
            private PrintTicket _jobPrintTicket;
            private MultiMap<PrintTicket, Visual> _printingVisuals;
            private Dictionary<PrintTicket, PrinterErrorAction?> _printTicketErrorActions;

            public PrintTicket JobPrintTicket { get { return _jobPrintTicket; } }

            public MultiMap<PrintTicket, Visual> PrintingVisuals { get { return _printingVisuals; } }

            public PrintJobDescriptor(PrintTicket jobPrintTicket)
            {
                _jobPrintTicket = jobPrintTicket;
                // Duplicates are allowed, so repeated adds of a visual under one ticket are all
                // kept and all written.
                _printingVisuals = new MultiMap<PrintTicket, Visual>(allowDuplicateValues: true);
                _printTicketErrorActions = new Dictionary<PrintTicket, PrinterErrorAction?>();
            }

            /// <summary>
            /// The first action recorded for a ticket wins; later calls for the same ticket are
            /// ignored.
            /// </summary>
            public void AddErrorAction(PrintTicket printTicket, PrinterErrorAction? errorAction)
            {
                if (!_printTicketErrorActions.ContainsKey(printTicket))
                {
                    _printTicketErrorActions.Add(printTicket, errorAction);
                }
            }

            public bool TryFindErrorAction(PrintTicket printTicket, out PrinterErrorAction? errorAction)
            {
                return _printTicketErrorActions.TryGetValue(printTicket, out errorAction);
            }

            public void AddVisual(PrintTicket printTicket, Visual visual)
            {
                _printingVisuals.Add(printTicket, visual);
            }
        }

        /// <summary>
        /// Everything bound for one printer queue, with its job descriptors keyed by the XML of
        /// their validated ticket.
        /// </summary>
        internal class PrintingDescriptor
        {
            private PrintQueue _printQueue;
            private Dictionary<string, PrintJobDescriptor> _printJobDescriptors;
            private bool _mergePrintTicket;

            public PrintQueue PrintQueue { get { return _printQueue; } }

            public ICollection<PrintJobDescriptor> PrintJobDescriptors { get { return _printJobDescriptors.Values; } }

            public PrintingDescriptor(PrintQueue printQueue, bool mergePrintTicket)
            {
                _printQueue = printQueue;
                _printJobDescriptors = new Dictionary<string, PrintJobDescriptor>();
                _mergePrintTicket = mergePrintTicket;
            }

            /// <summary>
            /// Validates the page ticket against the queue, then uses its XML text as the grouping
            /// key. In merge mode the first descriptor is returned for every later ticket, whatever
            /// that ticket says. Otherwise, tickets that serialise identically share one
            /// descriptor. Returns null when the XML is blank.
            /// </summary>
            public PrintJobDescriptor DefinePrintJobDescriptor(PrintTicket printTicket)
            {
                PrintJobDescriptor printJobDescriptor = null;

                // Validate the job print ticket
                PrintTicket jobPrintTicket = ValidateJobPrintTicket(printTicket);

                // Print ticket may have chnge because of the update print ticket merge with the existing printer.
                string printTicketStr = PrinterHelper.ConvertPrintTicketToXml(jobPrintTicket);
                if (!string.IsNullOrWhiteSpace(printTicketStr))
                {
                    if (_mergePrintTicket)
                    {
                        if (_printJobDescriptors.Count > 0)
                        {
                            // We should only be a single single entry.
                            foreach (PrintJobDescriptor item in PrintJobDescriptors)
                            {
                                printJobDescriptor = item;
                                break;
                            }
                        }
                        else
                        {
                            // The first descriptor is stored under the first ticket's XML and
                            // keeps that validated ticket as the job-level setting.
                            printJobDescriptor = new PrintJobDescriptor(jobPrintTicket);
                            _printJobDescriptors.Add(printTicketStr, printJobDescriptor);
                        }
                    }
                    else
                    {
                        if (!_printJobDescriptors.TryGetValue(printTicketStr, out printJobDescriptor))
                        {
                            printJobDescriptor = new PrintJobDescriptor(jobPrintTicket);
                            _printJobDescriptors.Add(printTicketStr, printJobDescriptor);
                        }
                    }

                    return printJobDescriptor;
                }

                return printJobDescriptor;
            }

            /// <summary>
            /// Merges the page ticket as the delta over a clone of the queue's user ticket, so the
            /// page's settings take priority. Returns the result validated against the device,
            /// which may differ from what the page asked for.
            /// </summary>
            private PrintTicket ValidateJobPrintTicket(PrintTicket jobPrintTicket)
            {
                PrintTicket mergedUserPrintTicket = _printQueue.UserPrintTicket.Clone();
                return _printQueue.MergeAndValidatePrintTicket(mergedUserPrintTicket, jobPrintTicket).ValidatedPrintTicket;
            }
        }
    }
}
