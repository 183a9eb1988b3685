/*
 * Runs page rendering for an output scheme and turns the worker pool's progress reports into an
 * observable list of page thumbnails on the view's thread. StartRendering resets all state through
 * Initialize, builds a fresh PageProcessingPool, hands it the delivery processor and watermark
 * text, and subscribes to its progress. Each progress callback is marshalled onto the dispatcher.
 * There, page feedback adds a thumbnail and, for pages tied to an output report, sizes it against
 * the effective delivery target. Delivery definitions, page sizing settings and printer
 * capabilities are cached in dictionaries that Initialize empties on each run. Scheme feedback or
 * an exception ends the run, raises PageProcessingCompleted and unsubscribes from the pool.
 */
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ResultProcessors;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Constants.ReportElements;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Printing;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

namespace LormeNix.Reporting.Services.PageProcessingService.Rendering
{
    public class PageRendering : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so one lock is shared by every PageRendering instance. It serialises all
        /// handling of dispatched progress feedback.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Replaced on every Initialize. The old pool is cancelled, unsubscribed and disposed
        /// before the new one is created.
        /// </summary>
        private PageProcessingPool _pageProcessingPool;
        private System.Collections.ObjectModel.ObservableCollection<PageThumbnail> _pageThumbnails;
        /// <summary>
        /// Maps each rendered thumbnail to its output report. Only thumbnails whose OutputReportId
        /// is not Guid.Empty get an entry.
        /// </summary>
        private Dictionary<PageThumbnail, OutputReport> _outputReportDictionary;
        /// <summary>
        /// Keyed by output report Id. Values are cloned definitions, so the overrides applied here
        /// never touch the scheme's own objects.
        /// </summary>
        private Dictionary<Guid, DeliveryDefinition> _effectiveDeliveryDefinitionsById;
        /// <summary>
        /// Keyed by the definition's ParentId. All reports that inherit the scheme's delivery
        /// definition share one entry under the scheme Id.
        /// </summary>
        private Dictionary<Guid, PageSizingSettings> _pageSizingSettingsById;
        /// <summary>
        /// Keyed by the string from PageSizingSettings.GetCapabilitiesKey, so pages that resolve to
        /// the same printer and paper reuse one capabilities query.
        /// </summary>
        private Dictionary<string, CachedPrinterCapabilities> _printerCapabilitiesCache;

        private CompositeImageCache _pageThumbnailImageCache;

        private OutputScheme _outputScheme;
        private SchemeSubmissionOptions _submitOptions;
        private string _errorMessage;
        private bool _hasError;
        private int _errorMaximumSeverity;
        private int _reportInstructionsCount;
        private int _selectedPageThumbnailIndex;

        private Dispatcher _viewDispatcher;
        private bool _isCancelRequested;

        /// <summary>
        /// Raised with aborted false and a null exception when scheme feedback arrives, and with
        /// aborted true and the exception when the pool reports an exception.
        /// </summary>
        public event PageProcessingCompleteHandler PageProcessingCompleted;
        public delegate void PageProcessingCompleteHandler(bool aborted, Exception ex);
        /// <summary>
        /// Lets the progress handler queue PageProcessingPoolProgressChangedDispatcher on the
        /// dispatcher with the event args as its single argument.
        /// </summary>
        private delegate void PageProcessingPoolProgressChangedDispatcherHandler(ProgressChangedEventArgs e);

        public System.Collections.ObjectModel.ObservableCollection<PageThumbnail> PageThumbnails
        {
            get { return _pageThumbnails; }
        }

        /// <summary>
        /// Holds the most recent AccumulatedErrors text from report or scheme feedback. Each new
        /// value replaces the previous one rather than being appended.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        public bool HasError
        {
            get { return _hasError; }
            set
            {
                if (_hasError != value)
                {
                    _hasError = value;
                    OnPropertyChanged("HasError");
                }
            }
        }

        /// <summary>
        /// Only grows during a run, through Math.Max over each feedback's severity. Initialize
        /// resets it to 0, and so does an exception ending the run.
        /// </summary>
        public int ErrorMaximumSeverity
        {
            get { return _errorMaximumSeverity; }
            set
            {
                if (_errorMaximumSeverity != value)
                {
                    _errorMaximumSeverity = value;
                    OnPropertyChanged("ErrorMaximumSeverity");
                }
            }
        }

        /// <summary>
        /// Read straight from the pool and never announced through PropertyChanged, so bindings
        /// must re-query it. It is false before the first StartRendering.
        /// </summary>
        public bool RenderingInProgress
        {
            get { return _pageProcessingPool != null && _pageProcessingPool.IsBusy; }
        }

        /// <summary>
        /// Set by CancelRendering and cleared only by Initialize, so it stays true after a
        /// cancelled run until the next StartRendering.
        /// </summary>
        public bool CancellationInProgress
        {
            get { return _isCancelRequested; }
        }

        public PageRendering(Dispatcher viewDispatcher)
        {
            _pageThumbnails = new System.Collections.ObjectModel.ObservableCollection<PageThumbnail>();
            _viewDispatcher = viewDispatcher;

            _effectiveDeliveryDefinitionsById = new Dictionary<Guid, DeliveryDefinition>();
            _pageSizingSettingsById = new Dictionary<Guid, PageSizingSettings>();
            _printerCapabilitiesCache = new Dictionary<string, CachedPrinterCapabilities>();

            // The image cache lives for the lifetime of this object. Initialize clears it rather
            // than replacing it.
            _pageThumbnailImageCache = new CompositeImageCache(32768);
        }

        /// <summary>
        /// Initialize must run first, because it creates the pool that the following lines
        /// configure and subscribe to.
        /// </summary>
        public void StartRendering(IDeliveryProcessor deliveryProcessor, SchemeSubmissionOptions options, int selectedPageThumbnailIndex)
        {
            Initialize();
            _pageProcessingPool.WorkerSupportsCancellation = true;

            // The watermark is resolved from the original scheme and data selection and passed to
            // the pool together with the delivery processor.
            string watermarkText = ContextManagerBC.GetWatermarkValue(options.OriginalScheme, options.DataSelection);
            _pageProcessingPool.AddScheme(deliveryProcessor, watermarkText);

            _outputScheme = options.OriginalScheme;
            _submitOptions = options;
            _reportInstructionsCount = 0;
            // Counts only the ReportInstruction entries among the output instructions. For
            // example, three instructions of which two are ReportInstruction give 2.
            foreach (var outputInstruction in options.OutputInstructions)
            {
                if (outputInstruction is ReportInstruction)
                {
                    _reportInstructionsCount++;
                }
            }

            // Subscribed on the new pool created by Initialize. The completion branches of the
            // dispatcher handler remove this subscription again.
            _pageProcessingPool.ProgressChanged += new ProgressChangedEventHandler(PageProcessingPoolProgressChanged);
            _selectedPageThumbnailIndex = selectedPageThumbnailIndex;
        }

        /// <summary>
        /// Blocks the caller until the pool stops being busy. It re-reads IsBusy through the
        /// dispatcher at Background priority and sleeps 100 ms between checks.
        /// </summary>
        public void CancelRendering()
        {
            if (_pageProcessingPool != null)
            {
                // Set before CancelAsync so that feedback already queued on the dispatcher is
                // dropped instead of adding thumbnails for pages nobody needs.
                _isCancelRequested = true;

                _pageProcessingPool.CancelAsync();
                bool isInAction = _pageProcessingPool.IsBusy;
                while (isInAction)
                {
                    _viewDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                    {
                        isInAction = _pageProcessingPool.IsBusy;
                    }));

                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Returns null for a null thumbnail, and also for a thumbnail that was never linked to an
        /// output report during rendering.
        /// </summary>
        public OutputReport GetOutputReportByPageThumbnail(PageThumbnail pageThumbnail)
        {
            if (pageThumbnail == null)
            {
                return null;
            }

            OutputReport outputReport = null;
            if (_outputReportDictionary.Count > 0)
            {
                _outputReportDictionary.TryGetValue(pageThumbnail, out outputReport);
            }

            return outputReport;
        }

        /// <summary>
        /// Callers treat a null result as an unavailable printer and skip the printer-specific
        /// work.
        /// </summary>
        public static PrintQueue GetPrintQueue(string printerName)
        {
            return PrinterHelper.GetPrintQueue(printerName, LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException);
        }

        /// <summary>
        /// Returns the first media size the printer offers that matches the required size. If the
        /// capabilities can't be read or nothing matches, it falls back to the printer's default
        /// media size.
        /// </summary>
        public static PageMediaSize GetPaperSize(ReportingRequiredPageSize paperSize, PrintQueue printQueue)
        {
            PrintCapabilities printCaps;
            PageMediaSize bestMediaSize;
            if (TryGetPrintCapabilities(printQueue, out printCaps) && TryGetPaperSize(paperSize, printCaps, out bestMediaSize))
            {
                return bestMediaSize;
            }

            return PrinterHelper.GetDefaultPageMediaSize(printQueue);
        }

        /// <summary>
        /// False if the printer's capabilities can't be read, or if no offered media size matches
        /// the given WPF-unit dimensions in either orientation.
        /// </summary>
        public static bool TryGetPaperSize(PrintQueue printQueue, double wpfWidth, double wpfHeight, out PageMediaSize bestPaperSize)
        {
            bestPaperSize = null;
            PrintCapabilities printCaps;
            return TryGetPrintCapabilities(printQueue, out printCaps) && TryGetPaperSize(printCaps, wpfWidth, wpfHeight, out bestPaperSize);
        }

        /// <summary>
        /// Any exception from the print queue is swallowed and reported as false with a null
        /// capabilities object.
        /// </summary>
        public static bool TryGetPrintCapabilities(PrintQueue printQueue, out PrintCapabilities printCap)
        {
            try
            {
                printCap = printQueue.GetPrintCapabilities();
                return true;
            }
            catch
            {
                printCap = null;
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, but the capabilities are evaluated against the given print
        /// ticket, which lets orientation and media size influence the imageable area.
        /// </summary>
        public static bool TryGetPrintCapabilities(PrintQueue printQueue, PrintTicket userPrintTicket, out PrintCapabilities printCap)
        {
            try
            {
                printCap = printQueue.GetPrintCapabilities(userPrintTicket);
                return true;
            }
            catch
            {
                printCap = null;
                return false;
            }
        }

        #region [ Helper Classes ]

        /// <summary>
        /// An immutable snapshot of one orientation: the printer's imageable area plus the page
        /// width and height in that orientation.
        /// </summary>
        class CachedPageCapabilities
        {
            private System.Printing.PageImageableArea _imageableArea;
            private double? _pageWidth;
            private double? _pageHeight;

            public System.Printing.PageImageableArea ImageableArea
            {
                get { return _imageableArea; }
            }

            public double? PageWidth
            {
                get { return _pageWidth; }
            }

            public double? PageHeight
            {
                get { return _pageHeight; }
            }

            public CachedPageCapabilities(System.Printing.PageImageableArea imageableArea, double? pageWidth, double? pageHeight)
            {
                _imageableArea = imageableArea;
                _pageWidth = pageWidth;
                _pageHeight = pageHeight;
            }
        }

        /// <summary>
        /// Holds portrait and landscape snapshots for one paper size. Either one stays null when
        /// its capabilities query fails.
        /// </summary>
        class CachedPrinterCapabilities
        {
            private CachedPageCapabilities _portrait;
            private CachedPageCapabilities _landscape;

            public CachedPageCapabilities Portrait
            {
                get { return _portrait; }
            }

            public CachedPageCapabilities Landscape
            {
                get { return _landscape; }
            }

            public CachedPrinterCapabilities(PrintQueue printQueue, PageMediaSize paperSize)
            {
                // Writes the chosen paper size onto the queue's user print ticket before reading
                // the ticket back, so both capability queries below use that size.
                printQueue.UserPrintTicket.PageMediaSize = paperSize;
                PrintTicket userPrintTicket = printQueue.UserPrintTicket;

                // Portrait keeps the paper's width and height as given. For example, a 793 by 1123
                // paper is stored as 793 wide and 1123 high.
                userPrintTicket.PageOrientation = PageOrientation.Portrait;
                PrintCapabilities printCaps;
                if (TryGetPrintCapabilities(printQueue, userPrintTicket, out printCaps))
                {
                    _portrait = new CachedPageCapabilities(printCaps.PageImageableArea, paperSize.Width, paperSize.Height);
                }

                // The same ticket is reused with landscape orientation, and the dimensions are
                // swapped so that the stored width is the paper's height.
                userPrintTicket.PageOrientation = PageOrientation.Landscape;
                if (TryGetPrintCapabilities(printQueue, userPrintTicket, out printCaps))
                {
                    _landscape = new CachedPageCapabilities(printCaps.PageImageableArea, paperSize.Height, paperSize.Width);
                }
            }
        }

        /// <summary>
        /// Decides, once per delivery parent, how the paper size for printed pages is chosen. It
        /// also decides which cache key the resulting printer capabilities are stored under.
        /// </summary>
        class PageSizingSettings
        {
            /// <summary>
            /// None is kept only when the print queue can't be obtained. The other modes are tried
            /// in the order RequiredPageSize, PrintTicket, BestMatch, Default.
            /// </summary>
            enum PageSizingMode
            {
                None,
                Default,
                RequiredPageSize,
                PrintTicket,
                BestMatch
            }

            private string _printerName;
            private PageSizingMode _pageSizingMode;
            private string _printCapabilitiesKey;
            private string _defaultPrintCapabilitiesKey;
            private PageMediaSize _defaultPaperSize;

            private PrintTicket _printTicket;
            private ReportingRequiredPageSize _requiredPageSize;
            private PrintCapabilities _printCapabilities;

            internal PageSizingSettings(DeliveryDefinition deliveryDef, Guid parentId, string printerName, string xmlPrinterSettings)
            {
                _printerName = printerName;
                _pageSizingMode = PageSizingMode.None;
                // For example, a printer named P gives the key "[P]_Default". It is the fallback
                // key for the Default and BestMatch modes.
                _defaultPrintCapabilitiesKey = $"[{_printerName}]_{PageSizingMode.Default}";

                // When no queue is returned, the mode stays None and CanPerformPageSizing is
                // false, so AdjustPrintSettings skips capability lookup for this printer.
                using (PrintQueue printQueue = GetPrintQueue(_printerName))
                if (printQueue != null)
                {
                    _defaultPaperSize = PrinterHelper.GetDefaultPageMediaSize(printQueue);

                    // Note: Do _not_ apply printer page size logic when printer selection type
                    // is "select at run time". Rust and cpd didn't do this in the past and doing
                    // it now will only confuse users.
                    if (deliveryDef.PrinterSelectionType == PrinterSelectionType.UseASpecificPrinter &&
                        deliveryDef.PrinterRequirePageSize != null &&
                        !ReportingRequiredPageSizeBC.IsAnyPageSize(deliveryDef.PrinterRequirePageSize) &&
                        TryGetPrintCapabilities(printQueue, out _printCapabilities))
                    {
                        // RequiredPageSize and PrintTicket both key capabilities by the parent Id,
                        // so every page under that parent shares one cached entry whatever its
                        // size.
                        _pageSizingMode = PageSizingMode.RequiredPageSize;
                        _printCapabilitiesKey = parentId.ToString();
                        _requiredPageSize = deliveryDef.PrinterRequirePageSize;
                    }
                    else if (PrinterHelper.TryLoadPrintTicket(xmlPrinterSettings, out _printTicket))
                    {
                        _pageSizingMode = PageSizingMode.PrintTicket;
                        _printCapabilitiesKey = parentId.ToString();
                    }
                    else if (TryGetPrintCapabilities(printQueue, out _printCapabilities))
                    {
                        // BestMatch leaves the key unset, so GetCapabilitiesKey computes it per
                        // page from the page's dimensions.
                        _pageSizingMode = PageSizingMode.BestMatch;
                    }
                    else
                    {
                        _pageSizingMode = PageSizingMode.Default;
                        _printCapabilitiesKey = _defaultPrintCapabilitiesKey;
                    }
                }
            }

            internal string PrinterName
            {
                get { return _printerName; }
            }

            internal bool CanPerformPageSizing
            {
                get { return _pageSizingMode != PageSizingMode.None; }
            }

            /// <summary>
            /// Returns the fixed key when one was set in the constructor. Otherwise, in BestMatch
            /// mode, the key is derived from the matched paper size; in all other cases it is the
            /// default key.
            /// </summary>
            internal string GetCapabilitiesKey(double wpfWidth, double wpfHeight)
            {
                if (!string.IsNullOrWhiteSpace(_printCapabilitiesKey))
                {
                    return _printCapabilitiesKey;
                }

                if (_pageSizingMode == PageSizingMode.BestMatch)
                {
                    PageMediaSize bestPaperSize;
                    // A match that has the same size as the printer's default paper reuses the
                    // default key, so it shares the default capabilities entry.
                    if (TryGetPaperSize(_printCapabilities, wpfWidth, wpfHeight, out bestPaperSize) && !AreSameSize(bestPaperSize, _defaultPaperSize))
                    {
                        // It is a size request for computed page, so use that size to create the capabilities key.
                        if (bestPaperSize.PageMediaSizeName.HasValue)
                        {
                            // Standard size like A4, fine.
                            return $"[{_printerName}]_{bestPaperSize.PageMediaSizeName.Value}";
                        }
                        else
                        {
                            // For other non-standard page sizes, we use the max X min of wpfWidth, wpfHeight.
                            // This _may_ cause us to miss out non-standard page sizes which have the same max X min
                            // combination but in reverse order. No such combination exists so far but we may need
                            // to revisit if there are any with the same total area blah x blah and blah x blah in
                            // both orientation, e.g. 4in x 3in and 3in x 4in (when converted into WPF units).
                            return $"[{_printerName}]_{Math.Max(wpfWidth, wpfHeight)}x{Math.Min(wpfWidth, wpfHeight)}";
                        }
                    }

                    // Note: If PrintTicket's PageMediaSize has been specified, our best paper size will
                    // be exactly the same as the default, therefore fall through to return the default
                    // printer capabilities key.
                }

                // Reached in BestMatch mode when no offered size matches the page, or when the
                // match equals the default paper.
                return _defaultPrintCapabilitiesKey;
            }

            /// <summary>
            /// Starts from the printer's default paper and replaces it only when the current mode
            /// produces a size. A failed required-size or best-match lookup keeps the default.
            /// </summary>
            internal PageMediaSize GetPaperSize(double wpfWidth, double wpfHeight)
            {
                PageMediaSize paperSize = _defaultPaperSize;
                switch (_pageSizingMode)
                {
                    case PageSizingMode.RequiredPageSize:
                        {
                            PageMediaSize requiredSize;
                            if (TryGetPaperSize(_requiredPageSize, _printCapabilities, out requiredSize))
                            {
                                paperSize = requiredSize;
                            }
                            break;
                        }
                    case PageSizingMode.PrintTicket:
                        {
                            // PrintTicket.PageMediaSize will already have been configured accordingly.
                            paperSize = _printTicket.PageMediaSize;
                            break;
                        }
                    case PageSizingMode.BestMatch:
                        {
                            PageMediaSize bestPaperSize;
                            if (TryGetPaperSize(_printCapabilities, wpfWidth, wpfHeight, out bestPaperSize))
                            {
                                paperSize = bestPaperSize;
                            }
                            break;
                        }
                    default:
                        {
                            // Default System.Printing.PrintTicket.PageMediaSize applies.
                            break;
                        }
                }

                return paperSize;
            }

            /// <summary>
            /// Only in PrintTicket mode, and only with a loaded ticket, does this replace the
            /// queue's user ticket. The capabilities built next then start from the stored
            /// settings.
            /// </summary>
            public void ConfigureUserPrintTicket(PrintQueue printQueue)
            {
                if (_pageSizingMode == PageSizingMode.PrintTicket && _printTicket != null)
                {
                    printQueue.UserPrintTicket = _printTicket;
                }
            }

            /// <summary>
            /// Two sizes count as equal if both have the same media name, or if both have full
            /// dimensions that agree within a tolerance of 6 in either orientation.
            /// </summary>
            private static bool AreSameSize(PageMediaSize lhs, PageMediaSize rhs)
            {
                if ((lhs.PageMediaSizeName.HasValue && rhs.PageMediaSizeName.HasValue && lhs.PageMediaSizeName.Value == rhs.PageMediaSizeName.Value) ||
                    (lhs.Width.HasValue && lhs.Height.HasValue && rhs.Width.HasValue && rhs.Height.HasValue &&
                        ((Tolerance.IsNearEqual(lhs.Width.Value, rhs.Width.Value, 6d) && Tolerance.IsNearEqual(lhs.Height.Value, rhs.Height.Value, 6d)) ||
                         (Tolerance.IsNearEqual(lhs.Width.Value, rhs.Height.Value, 6d) && Tolerance.IsNearEqual(lhs.Height.Value, rhs.Width.Value, 6d)))))
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region [ Event Handlers ]

        /// <summary>
        /// Runs on the pool's thread and only queues work on the view's dispatcher at Input
        /// priority. With no dispatcher, the feedback is dropped.
        /// </summary>
        private void PageProcessingPoolProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_viewDispatcher != null)
            {
                _viewDispatcher.BeginInvoke(DispatcherPriority.Input, new PageProcessingPoolProgressChangedDispatcherHandler(PageProcessingPoolProgressChangedDispatcher), e);
            }
        }

        private void PageProcessingPoolProgressChangedDispatcher(ProgressChangedEventArgs e)
        {
            // Note: When this dispatched method is invoked (on the GUI thread), do check for !_isCancelRequested
            // to ensure we are not processing pages that are not required. If page count is large, this flag could
            // have changed while the dispatched method is in the queue waiting to be processed.

            // Lock to ensure PageThumbnail instances are added in order despite rendering being completed out-of-order.
            // This is particularly important during multiple phase page processing (out-of-bounds processing).
            lock (locker)
            {
                // Page feedback adds one thumbnail. Report and scheme feedback record errors,
                // scheme feedback also finishes the run, and exception feedback aborts it.
                if (e.UserState is PageProcessingFeedback)
                {
                    if (!_isCancelRequested)
                    {
                        PageThumbnail pageThumbnail = (e.UserState as PageProcessingFeedback).PageThumbnail;
                        // A page without an output report gets neither a dictionary entry nor any
                        // print-size adjustment.
                        if (pageThumbnail.OutputReportId != Guid.Empty)
                        {
                            _outputReportDictionary[pageThumbnail] = OutputSchemeBC.GetOutputReportById(_outputScheme, pageThumbnail.OutputReportId);
                            // Must follow the dictionary assignment, because the report just
                            // stored is passed in and its delivery definition drives the page's
                            // paper and imageable area.
                            AdjustPrintSettings(pageThumbnail, _outputReportDictionary[pageThumbnail]);
                        }

                        pageThumbnail.InitialiseThumbnailImage(_pageThumbnailImageCache);

                        // Sequence is the 1-based position among rendered pages. When the last
                        // entry is a progress page, the new page is inserted in front of it so the
                        // progress page stays last. For example, with only a progress page
                        // present, the first page gets Sequence 1 at index 0 and the next gets
                        // Sequence 2 at index 1. With an empty list, the first page gets Sequence
                        // 1 and is appended.
                        int thumbnailIndex = _pageThumbnails.Count;
                        if (thumbnailIndex < 1 || !_pageThumbnails[thumbnailIndex - 1].IsProgressPage)
                        {
                            thumbnailIndex++;

                            pageThumbnail.Sequence = thumbnailIndex;
                            _pageThumbnails.Add(pageThumbnail);
                        }
                        else
                        {
                            // Insert rendered page before the progress page.
                            pageThumbnail.Sequence = thumbnailIndex;
                            _pageThumbnails.Insert(thumbnailIndex - 1, pageThumbnail);
                        }

                        // A count of 2 means the first rendered page has just joined the single
                        // entry from Initialize. The view's current item is moved to the front so
                        // it lands on that page.
                        if (_pageThumbnails.Count == 2)
                        {
                            CollectionViewSource.GetDefaultView(_pageThumbnails).MoveCurrentToFirst();
                        }
                    }
                }
                else if (e.UserState is ReportProcessingFeedback)
                {
                    ReportProcessingFeedback reportProcessingFeedback = e.UserState as ReportProcessingFeedback;
                    // Errors are recorded only when the accumulated text is not empty. The message
                    // is replaced by the latest text, while the severity keeps its maximum.
                    if (reportProcessingFeedback != null && !string.IsNullOrEmpty(reportProcessingFeedback.AccumulatedErrors))
                    {
                        HasError = true;
                        ErrorMessage = reportProcessingFeedback.AccumulatedErrors;
                        ErrorMaximumSeverity = Math.Max(ErrorMaximumSeverity, reportProcessingFeedback.ErrorMaximumSeverity);
                    }
                }
                else if (e.UserState is SchemeProcessingFeedback)
                {
                    SchemeProcessingFeedback schemeProcessingFeedback = e.UserState as SchemeProcessingFeedback;
                    if (schemeProcessingFeedback != null && !string.IsNullOrEmpty(schemeProcessingFeedback.AccumulatedErrors))
                    {
                        HasError = true;
                        ErrorMessage = schemeProcessingFeedback.AccumulatedErrors;
                        ErrorMaximumSeverity = Math.Max(ErrorMaximumSeverity, schemeProcessingFeedback.ErrorMaximumSeverity);
                    }

                    // When the view's current item is the last entry, it is first moved back one
                    // place so that removing that entry doesn't leave the current item dangling.
                    if (CollectionViewSource.GetDefaultView(_pageThumbnails).CurrentPosition == _pageThumbnails.Count - 1)
                    {
                        CollectionViewSource.GetDefaultView(_pageThumbnails).MoveCurrentToPrevious();
                    }
                    // Removes the last entry. Under the insertion rule above, this is the trailing
                    // progress page whenever one is present.
                    _pageThumbnails.RemoveAt(_pageThumbnails.Count - 1);

                    // Every remaining thumbnail is told its page is complete before
                    // PageProcessingCompleted reports a normal finish.
                    foreach (PageThumbnail pageThumbnail in PageThumbnails)
                    {
                        pageThumbnail.OnPageCompleted();
                    }

                    if (PageProcessingCompleted != null)
                    {
                        PageProcessingCompleted(false, null);
                    }

                    // Unsubscribing ends this run's feedback. A later StartRendering subscribes
                    // again on a new pool.
                    _pageProcessingPool.ProgressChanged -= new ProgressChangedEventHandler(PageProcessingPoolProgressChanged);
                }
                else if (e.UserState is Exception)
                {
                    // Every thumbnail is notified before the list is emptied. Errors are also
                    // reset, so after an exception the view shows no pages and no error state, and
                    // the exception is passed only through PageProcessingCompleted.
                    foreach (PageThumbnail pageThumbnail in _pageThumbnails)
                    {
                        pageThumbnail.OnPageCompleted();
                    }

                    _pageThumbnails.Clear();

                    ErrorMessage = string.Empty;
                    HasError = false;
                    ErrorMaximumSeverity = 0;

                    if (PageProcessingCompleted != null)
                    {
                        PageProcessingCompleted(true, e.UserState as Exception);
                    }

                    _pageProcessingPool.ProgressChanged -= new ProgressChangedEventHandler(PageProcessingPoolProgressChanged);
                }
            }
        }

        #endregion

        /// <summary>
        /// Resets error state and the cancel flag. It also seeds the thumbnail list with one entry
        /// and makes it current, empties every per-run cache, and replaces the pool.
        /// </summary>
        private void Initialize()
        {
            ErrorMessage = string.Empty;
            HasError = false;
            ErrorMaximumSeverity = 0;
            _isCancelRequested = false;

            if (_pageThumbnails != null)
            {
                _pageThumbnails.Clear();
            }
            else
            {
                _pageThumbnails = new System.Collections.ObjectModel.ObservableCollection<PageThumbnail>();
            }

            // The only thumbnail created here. Page feedback later inserts rendered pages ahead of
            // it when it is a progress page, and scheme completion removes the last entry.
            _pageThumbnails.Add(new PageThumbnail(true, 1.0f, 113, 147, null, string.Empty));
            CollectionViewSource.GetDefaultView(_pageThumbnails).MoveCurrentToFirst();

            if (_outputReportDictionary != null)
            {
                _outputReportDictionary.Clear();
            }
            else
            {
                _outputReportDictionary = new Dictionary<PageThumbnail, OutputReport>();
            }

            _effectiveDeliveryDefinitionsById.Clear();
            _pageSizingSettingsById.Clear();
            _printerCapabilitiesCache.Clear();

            // The previous pool is cancelled, unsubscribed and disposed before it is replaced, so
            // its later progress events no longer reach this handler.
            if (_pageProcessingPool != null)
            {
                _pageProcessingPool.CancelAsync();
                _pageProcessingPool.ProgressChanged -= new ProgressChangedEventHandler(PageProcessingPoolProgressChanged);
                _pageProcessingPool.Dispose();
            }
            _pageProcessingPool = new PageProcessingPool();

            _pageThumbnailImageCache.Clear();
        }

        /// <summary>
        /// Builds the delivery definition that applies to a report, then caches it by report Id. A
        /// null result is not cached and is recomputed on each call.
        /// </summary>
        private DeliveryDefinition GetEffectiveDeliveryDefinition(OutputReport outputReport)
        {
            DeliveryDefinition deliveryDefn;
            if (!_effectiveDeliveryDefinitionsById.TryGetValue(outputReport.Id, out deliveryDefn))
            {
                bool shrinkToFit = false;
                bool isInheritedDeliveryDefinition = false;
                // The report's override takes precedence over its own definition. If neither gives
                // a usable target (null, or TargetType.Inherit), the scheme's definition is used.
                deliveryDefn = outputReport.OverriddenDeliveryDefinition ?? outputReport.DeliveryDefinition;
                if (deliveryDefn != null)
                {
                    // ShrinkToFit always comes from the report's own definition, even when the
                    // scheme's definition is used below. With no report definition it is false.
                    shrinkToFit = deliveryDefn.ShrinkToFit;
                }

                if (deliveryDefn == null || deliveryDefn.TargetType == TargetType.Inherit)
                {
                    deliveryDefn = _outputScheme.OverriddenDeliveryDefinition ?? _outputScheme.DeliveryDefinition;
                    isInheritedDeliveryDefinition = true;
                }

                if (deliveryDefn != null)
                {
                    deliveryDefn = deliveryDefn.Clone() as DeliveryDefinition;
                    // The ParentId picks the page sizing entry. Inherited definitions use the
                    // scheme Id, so every inheriting report shares one PageSizingSettings.
                    deliveryDefn.ParentId = isInheritedDeliveryDefinition ? _outputScheme.Id : outputReport.Id;
                    deliveryDefn.ShrinkToFit = shrinkToFit;

                    if (deliveryDefn.TargetType == TargetType.Printer)
                    {
                        // Note: (Obsolete) This is for legacy reasons, it wouldn't make sense anywhere else.
                        ApplyPrinterOverrides(deliveryDefn, isInheritedDeliveryDefinition, outputReport);
                    }

                    _effectiveDeliveryDefinitionsById.Add(outputReport.Id, deliveryDefn);
                }
            }
            return deliveryDefn;
        }

        /// <summary>
        /// With a prompt-for-printer selection, the printer chosen at submission is applied: the
        /// scheme-level choice for inherited definitions, the per-report choice otherwise. Any
        /// other selection type takes the printer from the logged-in user's settings.
        /// </summary>
        private void ApplyPrinterOverrides(DeliveryDefinition deliveryDefn, bool isInherited, OutputReport outputReport)
        {
            // Note: (Obsolete) This is for legacy reasons, it wouldn't make sense anywhere else.
            if (deliveryDefn.PrinterSelectionType == PrinterSelectionType.PromptUserForPrinter)
            {
                PrintSettings userSelectedSettings;
                if ((isInherited && _submitOptions.TryGetSchemeOverridePrinter(out userSelectedSettings)) ||
                    (!isInherited && _submitOptions.TryGetOverriddenPrinter(outputReport, out userSelectedSettings)))
                {
                    DeliveryDefinitionManagerBC.SetPrinterAccordingToPrintSettings(deliveryDefn, userSelectedSettings);
                }
            }
            else
            {
                DeliveryDefinitionManagerBC.SetPrinterAccordingToSettings(deliveryDefn, LoggedInUserHelper.UserId);
            }
        }

        /// <summary>
        /// Fills in the thumbnail's imageable area, page size, shrink-to-fit flag and skip flag
        /// from the effective delivery target. Reports with no delivery definition are left
        /// unchanged.
        /// </summary>
        private void AdjustPrintSettings(PageThumbnail pageThumbnail, OutputReport outputRpt)
        {
            // Note: Default paper size refers to printer's default paper size, it has nothing to do with the report's concept of page size.
            DeliveryDefinition deliveryDefn = GetEffectiveDeliveryDefinition(outputRpt);
            if (deliveryDefn == null)
            {
                return;
            }

            // Points are 1/72 inch and WPF units 1/96 inch, so a 595 by 842 point page becomes
            // about 793 by 1123 WPF units.
            double defaultPaperWpfWidth = RSize.ConvertDouble(pageThumbnail.OrgWidth, RSizeUnit.Points, RSizeUnit.WpfUnits);
            double defaultPaperWpfHeight = RSize.ConvertDouble(pageThumbnail.OrgHeight, RSizeUnit.Points, RSizeUnit.WpfUnits);

            if (deliveryDefn.TargetType == TargetType.Printer)
            {
                // Note: Default paper size refers to printer's default paper size, it has nothing to do with the report's concept of page size.
                PageSizingSettings pageSizingSettings = GetPageSizingSettings(deliveryDefn);
                if (pageSizingSettings.CanPerformPageSizing)
                {
                    string capabilitiesKey = pageSizingSettings.GetCapabilitiesKey(defaultPaperWpfWidth, defaultPaperWpfHeight);
                    CachedPrinterCapabilities cachedCapabilities;
                    // Capabilities are queried from the printer only on a cache miss. If the queue
                    // can't be obtained, nothing is cached and the thumbnail falls through to the
                    // defaults below.
                    if (!_printerCapabilitiesCache.TryGetValue(capabilitiesKey, out cachedCapabilities))
                    {
                        using (PrintQueue printQueue = GetPrintQueue(pageSizingSettings.PrinterName))
                        if (printQueue != null)
                        {
                            // The paper size and user ticket must be set up before
                            // CachedPrinterCapabilities reads the queue, because its constructor
                            // queries the queue's current user ticket.
                            PageMediaSize newPaperSize = pageSizingSettings.GetPaperSize(defaultPaperWpfWidth, defaultPaperWpfHeight);

                            pageSizingSettings.ConfigureUserPrintTicket(printQueue);
                            cachedCapabilities = new CachedPrinterCapabilities(printQueue, newPaperSize);
                            _printerCapabilitiesCache.Add(capabilitiesKey, cachedCapabilities);
                        }
                    }

                    if (cachedCapabilities != null)
                    {
                        // A page wider than it is tall uses the landscape snapshot. A square page
                        // uses portrait.
                        CachedPageCapabilities pageCapabilities = (pageThumbnail.OrgWidth > pageThumbnail.OrgHeight) ? cachedCapabilities.Landscape : cachedCapabilities.Portrait;
                        if (pageCapabilities != null)
                        {
                            if (pageCapabilities.ImageableArea != null)
                            {
                                pageThumbnail.PageImageableArea = new CustomPageImageableArea(pageCapabilities.ImageableArea);
                            }
                            else
                            {
                                // Without a reported imageable area, the whole page is treated as
                                // printable, starting at the origin.
                                pageThumbnail.PageImageableArea = new CustomPageImageableArea(0, 0, defaultPaperWpfWidth, defaultPaperWpfHeight);
                            }

                            pageThumbnail.PageWidth = pageCapabilities.PageWidth;
                            pageThumbnail.PageHeight = pageCapabilities.PageHeight;
                            pageThumbnail.ShrinkToFit = deliveryDefn.ShrinkToFit;

                            if (deliveryDefn != null)
                            {
                                if (deliveryDefn.PrintPageFrom.HasValue && deliveryDefn.PrintPageTo.HasValue)
                                {
                                    // !Attn: You must not use page thumbnail's PositionInOutputReport here.

                                    // TRICKY: Multiple phase processing renders non-out-of-bounds pages first. Overflow pages' position are >0 depends on processing.
                                    int pageNo = pageThumbnail.OrgPage.PositionInReport;
                                    // Only positive positions are tested. For example, with
                                    // PrintPageFrom 2 and PrintPageTo 3, pages 1 and 4 are marked
                                    // to skip, while a page at position 0 is always printed.
                                    if (pageNo > 0 && (pageNo < deliveryDefn.PrintPageFrom.Value || pageNo > deliveryDefn.PrintPageTo.Value))
                                    {
                                        pageThumbnail.SkipPrinting = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Applies whenever sizing was not possible or its snapshot was missing: the page
                // keeps its own converted dimensions.
                if (!pageThumbnail.PageWidth.HasValue)
                {
                    pageThumbnail.PageWidth = defaultPaperWpfWidth;
                }

                if (!pageThumbnail.PageHeight.HasValue)
                {
                    pageThumbnail.PageHeight = defaultPaperWpfHeight;
                }
            }
            else if (deliveryDefn.TargetType == TargetType.File || deliveryDefn.TargetType == TargetType.EmailAttach)
            {
                // HTML and PDF pages are printable edge to edge at their own size. Other file
                // types receive no adjustment here.
                if (deliveryDefn.FileType.GetValueOrDefault() == FileType.Html)
                {
                    pageThumbnail.PageImageableArea = new CustomPageImageableArea(0, 0, defaultPaperWpfWidth, defaultPaperWpfHeight);
                    pageThumbnail.PageWidth = defaultPaperWpfWidth;
                    pageThumbnail.PageHeight = defaultPaperWpfHeight;
                    pageThumbnail.ShrinkToFit = deliveryDefn.ShrinkToFit;
                }
                else if (deliveryDefn.FileType.GetValueOrDefault() == FileType.Pdf)
                {
                    // Note: There is no equivalent of margins here and PDFSharp by default treats (0,0) to be at
                    // top left corner of page. From experimentation,the top/right/left/bottom margins start roughly
                    // at (0,0), (0,595), (829,0), (829,595) so no need to offset ImageableArea here.
                    pageThumbnail.PageImageableArea = new CustomPageImageableArea(0, 0, defaultPaperWpfWidth, defaultPaperWpfHeight);
                    pageThumbnail.PageWidth = defaultPaperWpfWidth;
                    pageThumbnail.PageHeight = defaultPaperWpfHeight;
                    // PDF output always disables shrink-to-fit, whatever the delivery definition
                    // says.
                    pageThumbnail.ShrinkToFit = false;
                }
            }
        }


        /// <summary>
        /// Relies on ParentId having been set by GetEffectiveDeliveryDefinition. Settings are
        /// created once per parent and then reused for every later page.
        /// </summary>
        private PageSizingSettings GetPageSizingSettings(DeliveryDefinition deliveryDefn)
        {
            PageSizingSettings pageSizingSettings;
            if (!_pageSizingSettingsById.TryGetValue(deliveryDefn.ParentId.Value, out pageSizingSettings))
            {
                pageSizingSettings = new PageSizingSettings(deliveryDefn, deliveryDefn.ParentId.Value, deliveryDefn.PrinterName, deliveryDefn.PrinterSettings);
                _pageSizingSettingsById.Add(deliveryDefn.ParentId.Value, pageSizingSettings);
            }
            return pageSizingSettings;
        }

        /// <summary>
        /// Returns the first media size in capability order that matches. Named sizes are compared
        /// by enum value; otherwise sizes are compared by width and height, with missing dimensions
        /// counted as 0.
        /// </summary>
        private static bool TryGetPaperSize(ReportingRequiredPageSize paperSize, PrintCapabilities printCapabilities, out PageMediaSize bestMediaSize)
        {
            foreach (PageMediaSize pageMediaSize in printCapabilities.PageMediaSizeCapability)
            {
                if (paperSize.MediaSize.HasValue)
                {
                    // Hard coded page media size is known by the system, simply compare the enum values.
                    if (pageMediaSize.PageMediaSizeName == paperSize.MediaSize)
                    {
                        bestMediaSize = pageMediaSize;
                        return true;
                    }
                }
                else
                {
                    // User defined page media size is compared against the width and height.
                    System.Windows.Size size = new System.Windows.Size(pageMediaSize.Width ?? 0, pageMediaSize.Height ?? 0);
                    if (ReportingRequiredPageSizeManagerBC.IsSameSizes(paperSize, size))
                    {
                        bestMediaSize = pageMediaSize;
                        return true;
                    }
                }
            }

            bestMediaSize = null;
            return false;
        }

        /// <summary>
        /// Media sizes without both dimensions are skipped. The first size within a tolerance of 6
        /// in either orientation wins, so for example a 1123 by 793 page matches a 793 by 1123
        /// sheet.
        /// </summary>
        private static bool TryGetPaperSize(PrintCapabilities printCapabilities, double wpfWidth, double wpfHeight, out PageMediaSize bestPaperSize)
        {
            bestPaperSize = null;
            foreach (PageMediaSize pageMediaSize in printCapabilities.PageMediaSizeCapability)
            {
                if (pageMediaSize.Width.HasValue && pageMediaSize.Height.HasValue)
                {
                    // Note: Comparing using specific orientation during page calcuation (e.g. GetPageOffsetRegions) produces erroneous results.
                    if (!(Tolerance.IsNearEqual(wpfWidth, pageMediaSize.Width.Value, 6d) && Tolerance.IsNearEqual(wpfHeight, pageMediaSize.Height.Value, 6d)) &&
                        !(Tolerance.IsNearEqual(wpfWidth, pageMediaSize.Height.Value, 6d) && Tolerance.IsNearEqual(wpfHeight, pageMediaSize.Width.Value, 6d)))
                    {
                        continue;
                    }

                    bestPaperSize = pageMediaSize;
                    return true;
                }
            }

            return false;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only from setters whose value actually changed, so assigning the same value again
        /// produces no notification.
        /// </summary>
        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion
    }
}
