namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using LormeNix.Reporting.BusinessManagers.Helpers;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.Services.PageProcessingService.Drawing;
    using LormeNix.Reporting.Services.PageProcessingService.Rendering;
    using LormeNix.Reporting.SystemHelper;

    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// This class represents a single page within a report.
    /// </summary>
    public class PageThumbnail : INotifyPropertyChanged, IItemSizeChanged
    {
        /// <summary>
        /// Specifies if this page is a progress page.
        /// </summary>
        private bool _isProgressPage;

        /// <summary>
        /// The ratio of the output preview size to the actual report size.
        /// </summary>
        private float _ratio;

        /// <summary>
        /// The original width of the pre-processed report page.
        /// </summary>
        private float _orgWidth;

        /// <summary>
        /// The original height of the pre-processed report page.
        /// </summary>
        private float _orgHeight;

        /// <summary>
        /// The ReportEngine.Core.Page instance associated with this
        /// PageThumbnail instance.
        /// </summary>
        private Page _orgPage;

        /// <summary>
        /// The at-size DrawingImage for this page.
        /// </summary>
        private DrawingImage _drawingImage;

        /// <summary>
        /// The sub-image reference object for the thumbnail for this page.
        /// </summary>
        private SubImageReference _thumbnailImage;

        /// <summary>
        /// Indicates if this thumbnail image is dirty and should be regenerated.
        /// </summary>
        private bool _isThumbnailDirty;

        /// <summary>
        /// The watermark text for this page.
        /// </summary>
        private string _watermark;

        /// <summary>
        /// The sequence number for this page.
        /// </summary>
        private int? _sequence;

        /// <summary>
        /// The width of the page in WPF units or NULL if this is no restricted page size.
        /// </summary>
        private double? _pageWidth;

        /// <summary>
        /// The height of the page in WPF units or NULL if this is no restricted page size.
        /// </summary>
        private double? _pageHeight;

        /// <summary>
        /// The imageable area relative to the paper size within which the page requires to be rendered
        /// in order for it to be printed correctly.
        /// If NULL then no shape will be displayed.
        /// </summary>
        private CustomPageImageableArea _pageImageableArea;

        /// <summary>
        /// Indicates if to shrink to fit the imageable area bounds.
        /// </summary>
        private bool _shrinkToFit;

        /// <summary>
        /// Indicates if this page is not to be printed.
        /// </summary>
        private bool _skipPrinting;

        /// <summary>
        /// The main drawing for the page.
        /// </summary>
        private DrawingImage _mainDrawing;

        /// <summary>
        /// The width of the original non-scaled drawing.
        /// </summary>
        private double _originalDrawingWidth;

        /// <summary>
        /// The height the of original non-scaled drawing.
        /// </summary>
        private double _originalDrawingHeight;

        /// <summary>
        /// The X offset from the top-left of the page of the original non-scaled drawing.
        /// </summary>
        private double _originalDrawingX;

        /// <summary>
        /// The Y offset from the top-left of the page of the original non-scaled drawing.
        /// </summary>
        private double _originalDrawingY;

        /// <summary>
        /// Additional page thumbnails that may belong to this page.
        /// </summary>
        /// <remarks>
        /// Not used in this class, but required by other classes.
        /// </remarks>
        private EntityCollection<PageThumbnail> _subPageThumbnails;

        /// <summary>
        /// The unique Id of the output report from which this thumbnail was created.
        /// </summary>
        /// <remarks>
        /// Not used in this class, but required by other classes.
        /// </remarks>
        private Guid _outputReportId;

        /// <summary>
        /// Contains the optional number of pages that this preview thumbnail represents
        /// in the case of imported pdf or HTML files where there may be more than one page.
        /// </summary>
        private int? _importedPageCount;

        /// <summary>
        /// The items to highlight if this thumbnail represents a D3E page.
        /// </summary>
        private List<DrawCommand> _findHighlights;

        /// <summary>
        /// The transform to apply to use in calculating the adjusted content.
        /// </summary>
        private Transform _shrinkToFitTransform;

        /// <summary>
        /// Used in allocating portions of the image to blit.
        /// </summary>
        private CompositeImageCache _imageAllocator;

        /// <summary>
        /// Gets the application image, may be empty.
        /// </summary>
        private BitmapSource _applicationImage;

        /// <summary>
        /// Gets a value indicating whether is progress page.
        /// </summary>
        public bool IsProgressPage
        {
            get { return _isProgressPage; }
        }

        /// <summary>
        /// Gets page's ratio of preview size and actual output size.
        /// </summary>
        public float Ratio
        {
            get { return _ratio; }
        }

        /// <summary>
        /// Gets page's original width.
        /// </summary>
        public float OrgWidth
        {
            get { return _orgWidth; }
        }

        /// <summary>
        /// Gets page's original height.
        /// </summary>
        public float OrgHeight
        {
            get { return _orgHeight; }
        }

        /// <summary>
        /// Gets the original LormeNix.Reporting.ReportEngine.Core.Page instance.
        /// </summary>
        public Page OrgPage
        {
            get { return _orgPage; }
        }

        /// <summary>
        /// Gets the drawning image.
        /// </summary>
        public DrawingImage DrawingImage
        {
            get
            {
                // The drawing is built lazily on first read; progress pages never get one, so this
                // returns null for them.
                if ((_drawingImage == null) && (!_isProgressPage))
                {
                    // For ordinary pages this fills the main drawing and, once PageWidth and
                    // PageHeight are set, the framed drawing returned here; until then it may
                    // still be null.
                    this.CreateDrawingImage();
                }

                return _drawingImage;
            }
        }

        /// <summary>
        /// Gets the thumbnail width.
        /// </summary>
        public double ThumbnailWidth
        {
            get 
            {
                if (_thumbnailImage != null)
                {
                    return _thumbnailImage.Width;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the thumbnail height.
        /// </summary>
        public double ThumbnailHeight
        {
            get 
            {
                if (_thumbnailImage != null)
                {
                    return _thumbnailImage.Height;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the thumbnail image.
        /// </summary>
        public Brush ThumbnailImage
        {
            get
            {
                if (_thumbnailImage != null)
                {
                    // Reading the brush repaints a stale thumbnail first, so a binding that
                    // re-reads it after a "ThumbnailImage" notification sees current content.
                    if (_isThumbnailDirty)
                    {
                        this.UpdatePreviewImage();
                    }

                    return _thumbnailImage.ImageFill;
                }

                // Null until InitialiseThumbnailImage has allocated a surface.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the Sequence.
        /// </summary>
        public int? Sequence
        {
            get { return _sequence; }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    // Notifications are only queued once a main drawing exists, so changes made
                    // before then raise no event.
                    SafeOnPropertyChanged("Sequence");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the paper.
        /// </summary>
        public double? PageWidth
        {
            get { return _pageWidth; }
            set
            {
                if (_pageWidth != value)
                {
                    _pageWidth = value;
                    SafeOnPropertyChanged("PageWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the paper.
        /// </summary>
        public double? PageHeight
        {
            get { return _pageHeight; }
            set
            {
                if (_pageHeight != value)
                {
                    _pageHeight = value;
                    SafeOnPropertyChanged("PageHeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the page's 'ImageableArea' this defines the available space that the printer device
        /// can print to on the page. If Null then no non-printable area graphics are displayed.
        /// </summary>
        public CustomPageImageableArea PageImageableArea
        {
            get { return _pageImageableArea; }
            set
            {
                if (_pageImageableArea != value)
                {
                    _pageImageableArea = value;
                    SafeOnPropertyChanged("PageImageableArea");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the drawing image content should be shrunk to
        /// fit within available page hgt x width.
        /// </summary>
        public bool ShrinkToFit
        {
            get { return _shrinkToFit; }
            set
            {
                if (_shrinkToFit != value)
                {
                    _shrinkToFit = value;
                    // The framed drawing is rebuilt first because GenerateThumbnailImage reads
                    // DrawingImage and the new fit mode to size the surface.
                    this.AdjustImage();
                    if (this.GenerateThumbnailImage())
                    {
                        // Size listeners are told only when the thumbnail surface had to be
                        // reallocated.
                        this.SafeNotifyItemSizeChanged(new System.Windows.Size(_drawingImage.Width, _drawingImage.Height));                        
                    }                    
                    SafeOnPropertyChanged("ShrinkToFit");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating that the page is part of a set and should not be printed.
        /// </summary>
        public bool SkipPrinting
        {
            get { return _skipPrinting; }
            set
            {
                if (_skipPrinting != value)
                {
                    _skipPrinting = value;
                    SafeOnPropertyChanged("SkipPrinting");
                }
            }
        }

        /// <summary>
        /// Gets additional page thumbnails that may belong to this page.
        /// </summary>
        /// <remarks>
        /// Not used in this class, but required by other classes.
        /// </remarks>
        public IReadOnlyList<PageThumbnail> SubPageThumbnails
        {
            get 
            {
                // A new read-only wrapper is made on each read; it throws if the collection was
                // never created, as with the parameterless constructor.
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<PageThumbnail>(_subPageThumbnails);
            }
        }

        /// <summary>
        /// Gets or sets the runtime OutputReport ID.
        /// </summary>
        /// <remarks>
        /// Not used in this class, but required by other classes.
        /// </remarks>
        public Guid OutputReportId
        {
            // Plain storage with no change notification.
            get { return _outputReportId; }
            set
            {
                _outputReportId = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of pages within the imported report that
        /// this thumbnail represents.
        /// </summary>
        public int? ImportedPageCount
        {
            get { return _importedPageCount; }

            // Notifies unconditionally, including the two derived properties that depend on this
            // count.
            set
            {
                _importedPageCount = value;
                SafeOnPropertyChanged("ImportedPageCount");
                SafeOnPropertyChanged("ImportedMultiplePages");
                SafeOnPropertyChanged("SequenceText");
            }
        }

        /// <summary>
        /// Gets a value indicating if this preview page contains more than one page.
        /// </summary>
        public bool ImportedMultiplePages
        {
            get
            {
                // A count of 1 or null is shown as a single page.
                return ((ImportedPageCount != null) && (ImportedPageCount.Value > 1));
            }
        }

        /// <summary>
        /// Gets the text to display indicating this preview thumbnail page and the total number of pages
        /// it represents.
        /// </summary>
        public string SequenceText
        {
            get
            {
                if (ImportedMultiplePages)
                {
                    // Example: sequence 3 with 12 imported pages fills both slots of the resource
                    // format with 3 and 12.
                    return string.Format(ReportingResourceHelper.GetResourceString("PageThumbnail_MultiplePagesSequenceFormat"), _sequence, _importedPageCount.Value);
                }
                else
                {
                    return Sequence.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the associated application image.
        /// </summary>
        public BitmapSource ApplicationImage
        {
            get { return _applicationImage; }
        }

        /// <summary>
        /// Gets or sets the items to highlight if this thumbnail represents a D3E page.
        /// </summary>
        public List<DrawCommand> FindHighlights
        {
            get { return _findHighlights; }
            set 
            {
                if (_findHighlights != value)
                {
                    _findHighlights = value;
                    this.SafeOnPropertyChanged("FindHighlights");
                }
            }
        }

        /// <summary>
        /// Gets or sets the transform to apply to use in calculating the adjusted content.
        /// </summary>
        public Transform ShrinkToFitTransform
        {
            get { return _shrinkToFitTransform; }
            set 
            { 
                if (_shrinkToFitTransform != value)
                {
                    _shrinkToFitTransform = value;
                    this.SafeOnPropertyChanged("ShrinkToFitTransform");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of PageThumbnail class.
        /// </summary>
        public PageThumbnail()
        {
            // This constructor leaves no page, ratio or sub-page collection; Init must be called
            // on it before it can draw.
            _isProgressPage = false;            
            _skipPrinting = false;
            _importedPageCount = null;
        }

        /// <summary>
        /// Initializes a new instance of PageThumbnail class.
        /// </summary>
        /// <param name="isProgressPage">Indicates if this page is a progress page.</param>
        /// <param name="ratio">The ratio of the output preview size to the actual report size.</param>
        /// <param name="width">The original width of the pre-processed report page.</param>
        /// <param name="height">The original height of the pre-processed report page.</param>
        /// <param name="page">The ReportEngine.Core.Page instance associated with this
        /// PageThumbnail instance.</param>
        /// <param name="watermark">The watermark text for this page.</param>
        public PageThumbnail(bool isProgressPage, float ratio, float width, float height, Page page, string watermark)
        {
            _isProgressPage = isProgressPage;
            _importedPageCount = null;
            // Init subscribes to the page's events, so OnPageCompleted must be called later to
            // release them.
            this.Init(ratio, width, height, page, watermark);
            
            _subPageThumbnails = new EntityCollection<PageThumbnail>();
            FakePage fp = page as FakePage;
            if ((fp != null) && (fp.SubPages != null))
            {
                // Sub-pages share the parent's ratio, size and watermark, and are themselves
                // created without a sub-page collection.
                foreach (Page subpage in fp.SubPages)
                {
                    PageThumbnail subp = new PageThumbnail();
                    subp.Init(ratio, width, height, subpage, watermark);
                    _subPageThumbnails.Add(subp);
                }
            }

            _skipPrinting = false;
        }

        /// <summary>
        /// Initialise the thumbnail image early as this does not need associated page content.
        /// </summary>
        /// <param name="imageAllocator">The instance used to return a portion of the huge image
        /// required to contain all thumbnails.</param>
        public void InitialiseThumbnailImage(CompositeImageCache imageAllocator)
        {
            _imageAllocator = imageAllocator;
            // The surface can only be sized once a drawing exists, so this allocates nothing while
            // DrawingImage is still null.
            this.GenerateThumbnailImage();
        }

        /// <summary>
        /// Indicates if the content is too large for the imageable area (requiring clipping) or if
        /// there is unprintable content in the left_top area.
        /// </summary>
        /// <returns>True if the content is outside of the 'safe' area, otherwise false.</returns>
        public bool IsContentOutsideOfPrintableArea()
        {
            // Shrunk content is scaled into the imageable area, so it never counts as outside it.
            if (_shrinkToFit)
            {
                return false;
            }

            // With no measured content or no imageable area there is nothing to compare against.
            if ((_originalDrawingWidth == 0) || (_originalDrawingHeight == 0) || (_pageImageableArea == null))
            {
                return false;
            }
            
            double extentWidth = _pageImageableArea.ExtentWidth;
            double extentHeight = _pageImageableArea.ExtentHeight;

            // Content is outside if it starts before the area's origin or ends past origin plus
            // extent. Example: origin 20 and extent 500 give a right limit of 520, so content at X
            // 10 or ending at 530 is flagged.
            if ((_originalDrawingX < _pageImageableArea.OriginWidth) ||
                (_originalDrawingY < _pageImageableArea.OriginHeight) ||
                (_originalDrawingWidth + _originalDrawingX > extentWidth + _pageImageableArea.OriginWidth) ||
                (_originalDrawingHeight + _originalDrawingY > extentHeight + _pageImageableArea.OriginHeight))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Called when this page has been completed in order to detach from events and release
        /// other resources.
        /// </summary>
        public void OnPageCompleted()
        {
            if (_orgPage != null)
            {
                _orgPage.PageUpdated -= this.OnReportPageChanged;
                _orgPage.PageRefresh -= this.OnReportPageRefresh;
            }

            // A thumbnail still dirty at completion gets one last notification so bound views
            // repaint it.
            if (_isThumbnailDirty)
            {
                this.SafeOnPropertyChanged("ThumbnailImage");
            }
        }

        /// <summary>
        /// Raised when the page item changed notification is raised for a property that
        /// affects the width or height of the canvas region.
        /// </summary>
        public event ItemSizeChangedHandler ItemSizeChanged;

        /// <summary>
        /// Notify the report item has changed size handler.
        /// </summary>
        /// <param name="newSize">The size in report page units.</param>
        public void NotifyItemSizeChanged(Size newSize)
        {
            // The handler is called directly, so this must run on the thread that owns the
            // listeners; SafeNotifyItemSizeChanged queues it there.
            if (ItemSizeChanged != null)
            {
                ItemSizeChanged(this, new ItemSizeChangedEventArgs(newSize));
            }
        }

        /// <summary>
        /// Public event called when page properties have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a page property change has occurred.
        /// </summary>
        /// <param name="propertyName">The property name of the property that has changed.</param>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Initalize an instance of PageThumbnail class.
        /// </summary>
        /// <param name="ratio">The ratio of the output preview size to the actual report size.</param>
        /// <param name="width">The original width of the pre-processed report page.</param>
        /// <param name="height">The original height of the pre-processed report page.</param>
        /// <param name="page">The ReportEngine.Core.Page instance associated with this
        /// PageThumbnail instance.</param>
        /// <param name="watermark">The watermark text for this page.</param>
        private void Init(float ratio, float width, float height, Page page, string watermark)
        {          
            // A new page always starts with a dirty thumbnail so the first read draws it.
            _isThumbnailDirty = true;

            this._ratio = ratio;
            this._orgWidth = width;
            this._orgHeight = height;                        
            
            this._orgPage = page;
            if (_orgPage != null)
            {
                _orgPage.PageUpdated += this.OnReportPageChanged;
                _orgPage.PageRefresh += this.OnReportPageRefresh;
            }

            _watermark = watermark;
        }

        /// <summary>
        /// Create the drawing image for the page.
        /// </summary>
        private void CreateDrawingImage()
        {
            if (_orgPage == null)
            {
                return; // Nothing to do yet, we have no page.
            }

            int rendered;
            FakePage fp = _orgPage as FakePage;

            if (fp == null)
            {
                _mainDrawing = PageDrawing.CreateDrawingImage(
                        _orgPage,
                        _watermark,
                        _orgWidth,
                        _orgHeight,
                        false,
                        out rendered);

                // Items the first pass did not render are queued to be drawn later. Example: Count
                // 10 with 7 rendered queues items 7 to 9.
                if (rendered != _orgPage.Count)
                {
                    int count = _orgPage.Count - rendered;
                    // A negative remainder, with more rendered than present, is ignored.
                    if (count >= 0)
                    {
                        PageItem[] changedItems = new PageItem[count];
                        for (int i = 0; i < count; i++)
                        {
                            changedItems[i] = _orgPage[i + rendered];
                        }

                        this.DispatchUpdateDrawingImage(changedItems);
                    }
                }

                // Save the drawing image size
                this.SaveUnshrunkDrawingBounds();
                this.AdjustImage();
            }
            else if (fp.OutputToEmail)
            {
                PageText pt = _orgPage[0] as PageText;
                // E-mail pages carry their fields in the first text item, separated by '|', in the
                // order from, to, cc, subject, body and an optional attachment name.
                string[] vals = pt.Text.Split('|');
                if (vals.Length > 0)
                {
                     // Fields 0 to 4 are read without checking the count, so the text must hold at
                     // least five fields.
                     string txt = string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("DeliveryDefn_EmailFrom"), vals[0]);
                     txt += Environment.NewLine + string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("DeliveryDefn_EmailTo"), vals[1]);
                     txt += Environment.NewLine + string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("DeliveryDefn_EmailCC"), vals[2]);
                     txt += Environment.NewLine + string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("DeliveryDefn_EmailSubject"), vals[3]);
                     if (vals.Length > 5)
                     {
                         txt += Environment.NewLine + string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("DeliveryDefn_EmailAttachment"), vals[5]); //File attachment name
                     }
                     txt += Environment.NewLine + Environment.NewLine;
                     txt += vals[4];
                     // The text item is overwritten with the formatted version, so it is no longer
                     // in '|' form for any later pass.
                     pt.Text = txt;
                }
                else
                {
                    pt.Text = string.Empty;
                }
                
                _drawingImage = PageDrawing.CreateDrawingImage(
                        _orgPage,
                        string.Empty,
                        _orgWidth,
                        _orgHeight,
                        true,
                        out rendered);

                _isThumbnailDirty = true;
            }
            else
            {                
                // Imported-file pages keep the file path in the first item's Tooltip; the drawing
                // is made first and the file's text is drawn into it afterwards.
                _drawingImage = PageDrawing.CreateDrawingImage(
                        _orgPage,
                        string.Empty,
                        _orgWidth,
                        _orgHeight,
                        true,
                        out rendered);
                PageText pt;
                // Excel files show a description and the associated shell icon; any other path is
                // read in full as text.
                if (_orgPage[0].Tooltip.ToUpperInvariant().EndsWith(".XLSX"))
                {
                    pt = new PageText(LormeNix.Reporting.ReportEngine.Core.ExcelValet.GetDescription(_orgPage[0].Tooltip), null);
                    this._applicationImage = LormeNix.Reporting.SystemHelper.ShellHelper.GetAssociatedImage(_orgPage[0].Tooltip);
                }
                else
                {
                    pt = new PageText(System.IO.File.ReadAllText(_orgPage[0].Tooltip), null);
                }
                pt.SI = StyleInfo.CreateDefault(false);
                // The text is inset 10 units from the top left but sized to the full page, so it
                // can run 10 units past the right and bottom edges.
                pt.X = 10;
                pt.Y = 10;
                pt.W = _orgWidth;
                pt.H = _orgHeight;
                pt.NoClip = false;
                _isThumbnailDirty = true;
                PageDrawing.UpdateDrawingImage(_drawingImage, new PageItem[] { pt });
            }

            if (_isThumbnailDirty)
            {
                this.SafeOnPropertyChanged("ThumbnailImage");
            }
        }

        /// <summary>
        /// Obtain the main drawing's bounds and store the info to survive adjustments.
        /// </summary>
        private void SaveUnshrunkDrawingBounds()
        {
            // An empty bounds rectangle leaves the stored values unchanged rather than setting
            // them to empty.
            Rect bounds = _mainDrawing.Drawing.Bounds;
            if (!bounds.IsEmpty)
            {
                _originalDrawingWidth = bounds.Width;
                _originalDrawingHeight = bounds.Height;
                _originalDrawingX = bounds.X;
                _originalDrawingY = bounds.Y;
            }
        }

        /// <summary>
        /// Obtain the main drawing's bounds and if that has increased, preserve them.
        /// </summary>
        /// <returns>True if the bounds has increased, otherwise false.</returns>
        private bool UpdateUnshrunkDrawingBounds()
        {
            // The stored bounds only ever grow: a wider or taller size, or a smaller X or Y, each
            // count as an increase.
            bool increased = false;
            Rect bounds = _mainDrawing.Drawing.Bounds;
            if (_originalDrawingWidth < bounds.Width)
            {
                _originalDrawingWidth = bounds.Width;
                increased = true;
            }

            if (_originalDrawingHeight < bounds.Height)
            {
                _originalDrawingHeight = bounds.Height;
                increased = true;
            }

            if (_originalDrawingX > bounds.X)
            {
                _originalDrawingX = bounds.X;
                increased = true;
            }

            if (_originalDrawingY > bounds.Y)
            {
                _originalDrawingY = bounds.Y;
                increased = true;
            }

            return increased;
        }

        /// <summary>
        /// Obtain the current bounds in a Rect form for easier comparison.
        /// </summary>
        /// <returns>The bounds of the original drawing content.</returns>
        private Rect GetCurrentOriginalBounds()
        {
            // Used to take a snapshot before a redraw so HaveBoundsIncreased can compare against
            // it.
            return new Rect(_originalDrawingX, _originalDrawingY, _originalDrawingWidth, _originalDrawingHeight);
        }

        /// <summary>
        /// Determines if the given bounds have been increased to warrant a repaint.
        /// </summary>
        /// <param name="previousbounds">The previous bounds to test against the current bounds.</param>
        /// <returns>True if the given bounds have increased, otherwise false.</returns>
        private bool HaveBoundsIncreased(Rect previousbounds)
        {
            return (_originalDrawingX < previousbounds.X ||
                    _originalDrawingY < previousbounds.Y ||
                    _originalDrawingWidth > previousbounds.Width ||
                    _originalDrawingHeight > previousbounds.Height);
        }

        /// <summary>
        /// Called when the connected report page is updated.
        /// This is raised when more page items are made available.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnReportPageChanged(object sender, PageUpdatedEventArgs e)
        {
            // Items are dispatched only when the main drawing exists or some added item still
            // needs rendering; DispatchUpdateDrawingImage drops the request anyway if there is no
            // main drawing.
            if (_mainDrawing != null ||
                (e.AddedItems.Any(i => !i.IsPreviewRenderingDone)))
            {
                this.DispatchUpdateDrawingImage(e.AddedItems);
            }
        }

        /// <summary>
        /// Dispatch a 'draw new content' request to be executed in the correct context.
        /// </summary>
        /// <param name="changedItems">The items to draw.</param>
        private void DispatchUpdateDrawingImage(IList<PageItem> changedItems)
        {
            if (_mainDrawing != null)
            {
                // Work goes through the drawing's dispatcher because WPF objects can only be
                // changed on the thread that owns them; page events may arrive on other threads.
                _mainDrawing.Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new UpdateDrawingImageCallback(this.DoUpdateDrawingImage),
                        changedItems);
            }
        }

        /// <summary>
        /// Called when the connected report page is refreshed.
        /// This is raised when (for example) the shrink to fit content flag has been switched on.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnReportPageRefresh(object sender, PageRefreshEventArgs e)
        {
            if (_mainDrawing != null)
            {
                this.DispatchRefreshDrawingImage(e.ChangedItems);
            }
        }

        /// <summary>
        /// Dispatch a 'redraw all content' request to be executed in the correct context.
        /// </summary>
        /// <param name="changedItems">Ignored.</param>
        private void DispatchRefreshDrawingImage(IList<PageItem> changedItems)
        {
            if (_mainDrawing != null)
            {
                // The changed items are passed along but the handler redraws the whole page.
                _mainDrawing.Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new RefreshDrawingImageCallback(this.DoRefreshDrawingImage),
                        changedItems);
            }
        }

        /// <summary>
        /// Fire off an on propery changed in the correct context.
        /// </summary>
        /// <param name="propertyName">The property name that changed.</param>
        private void SafeOnPropertyChanged(string propertyName)
        {
            // With no main drawing yet, the notification is dropped rather than queued.
            if (_mainDrawing != null)
            {
                _mainDrawing.Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new OnPropertyChangedCallback(this.OnPropertyChanged),
                        propertyName);
            }
        }

        /// <summary>
        /// Fire off a NotifyItemSizeChanged in the correct context.
        /// </summary>
        /// <param name="newSize">The new size to broadcast.</param>
        private void SafeNotifyItemSizeChanged(Size newSize)
        {
            if (_mainDrawing != null)
            {
                _mainDrawing.Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new NotifyItemSizeChangedCallback(this.NotifyItemSizeChanged),
                        newSize);
            }
        }

        /// <summary>
        /// Draw extra page items that have arrived since this page was originally drawn.
        /// </summary>
        /// <param name="changedItems">The changed items.</param>
        private void DoUpdateDrawingImage(IList<PageItem> changedItems)
        {
            // Items already rendered for preview are skipped so content is not drawn twice.
            if (changedItems.Any(i => !i.IsPreviewRenderingDone))
            {
                // Draw the new changed items
                PageDrawing.UpdateDrawingImage(_mainDrawing, changedItems);

                // Attempt to adjust the size to suit the longest content in the main image.
                if (this.UpdateUnshrunkDrawingBounds())
                {
                    if (_drawingImage != null)
                    {
                        if (this.GenerateThumbnailImage())
                        {
                            this.SafeNotifyItemSizeChanged(new System.Windows.Size(_drawingImage.Width, _drawingImage.Height));
                        }
                    }
                }

                // Re-apply any fit transforms.
                this.AdjustImage();
            }
        }

        /// <summary>
        /// From the place where the changed items have been added to the legacy page, draw the whole set again.
        /// </summary>
        /// <param name="changedItems">Ignored.</param>
        private void DoRefreshDrawingImage(IList<PageItem> changedItems)
        {
            // Remember the bounds before refresh so we can compare the original content size before shrinking.
            Rect previousbounds = this.GetCurrentOriginalBounds();

            // A full rebuild also reruns the e-mail and imported-file paths, which rebuild their
            // text each time.
            this.CreateDrawingImage();
            if (this.HaveBoundsIncreased(previousbounds))
            {
                if (_drawingImage != null)
                {
                    // Small preview image dirty - regen.
                    if (this.GenerateThumbnailImage())
                    {
                        this.SafeNotifyItemSizeChanged(new System.Windows.Size(_drawingImage.Width, _drawingImage.Height));
                    }
                }
            }
        }

        /// <summary>
        /// Adjust the image based on the current settings.
        /// </summary>
        private void AdjustImage()
        {
            // Unable to progress with this request until the image has been generated.
            if ((_mainDrawing == null) || (!_pageWidth.HasValue) || (!_pageHeight.HasValue))
            {
                return;
            }

            // Work out the page transform if shrink to fit is specified
            // otherwise do nothing as the content is already correctly placed within the drawing.
            Transform pagetransform = null;
            DrawingGroup sourceDrawingGroup = _mainDrawing.Drawing as DrawingGroup;
            if (_shrinkToFit)
            {
                // The transform is worked out from the stored unscaled bounds, so repeat calls do
                // not keep shrinking content that is already shrunk.
                pagetransform = PageDrawing.CalculateShrinkToFitTransform(_pageImageableArea, _originalDrawingX, _originalDrawingY, _originalDrawingWidth, _originalDrawingHeight);
            }
            else
            {
                pagetransform = null;
            }

            // Transform the previous content into a new group.
            DrawingGroup newGroup = new DrawingGroup();
            DrawingContext dc = newGroup.Open();
            Rect pageBounds = new Rect(0, 0, _pageWidth.Value, _pageHeight.Value);
            // The white page with a black border is drawn before the content so the content sits
            // on top of it.
            dc.DrawRectangle(Brushes.White, new Pen(System.Windows.Media.Brushes.Black, 1.0), pageBounds);
            if (pagetransform != null)
            {
                dc.PushTransform(pagetransform);
            }

            // The main drawing itself is never changed; each call wraps it in a new group, so
            // repeated adjustments do not stack.
            dc.DrawDrawing(sourceDrawingGroup);

            if (pagetransform != null)
            {
                dc.Pop();
            }

            // The printable-area outline is left out in test mode so test output is not affected
            // by printer margins.
            if ((_pageImageableArea != null) && (!TestManager.Instance.InTestMode))
            {
                //Check if PageImageableArea and page bounds are near equal then dont draw a rectangle.
                Rect pageImageArea = new Rect(_pageImageableArea.OriginWidth, _pageImageableArea.OriginHeight, _pageImageableArea.ExtentWidth, _pageImageableArea.ExtentHeight);
                // A tolerance of 6 is passed so that an area that almost matches the page does not
                // get an outline drawn on the page edge.
                if (!PageDrawingHelper.AreRectsNearEqual(pageImageArea, pageBounds, 6))
                {
                    dc.DrawRectangle(Brushes.Transparent, PageDrawingHelper.PageImageableAreaPen, pageImageArea);
                }
            }

            dc.Close();
            // Replacing the image makes the thumbnail stale, so it is marked dirty to be repainted
            // on its next read.
            _drawingImage = new DrawingImage(newGroup);
            _isThumbnailDirty = true;
            this.ShrinkToFitTransform = pagetransform;
            this.SafeOnPropertyChanged("DrawingImage");
            this.SafeOnPropertyChanged("ThumbnailImage");
        }

        /// <summary>
        /// Updates the thumbnail image to represent any page changes.
        /// </summary>
        private void UpdatePreviewImage()
        {
            // Skipped while the surface is updating; the dirty flag stays set so a later read
            // tries again.
            if ((_thumbnailImage != null) && (DrawingImage != null) && (!_thumbnailImage.IsUpdating))
            {
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    // The page is drawn at preview scale; the ratio also sizes the surface in
                    // GenerateThumbnailImage.
                    drawingContext.PushTransform(new ScaleTransform(_ratio, _ratio));
                    if (_skipPrinting)
                    {
                        // Pages that will not be printed are dimmed to half opacity over a grey
                        // page-sized rectangle.
                        drawingContext.PushOpacity(0.5);
                        drawingContext.DrawRectangle(Brushes.LightGray, new Pen(Brushes.Black, 1), new Rect(new Size(PageDrawing.WPFPixelsX(_orgWidth), PageDrawing.WPFPixelsY(_orgHeight))));
                    }
                    drawingContext.DrawDrawing(_drawingImage.Drawing);
                    if (_skipPrinting)
                    {
                        drawingContext.Pop();
                    }

                    drawingContext.Pop();
                    drawingContext.Close();
                }

                // The flag is cleared only when the surface accepted the drawing, so a failed
                // write is retried.
                if (_thumbnailImage.UpdateImage(drawingVisual.Drawing))
                {
                    _isThumbnailDirty = false;
                }
            }
        }

        /// <summary>
        /// Creates the thumbnail image from the base size and scaling ratio.
        /// </summary>
        /// <returns>True if the surface was changed by this method.</returns>
        private bool GenerateThumbnailImage()
        {
            bool dirty = false;
            if ((DrawingImage != null) && (_imageAllocator != null))
            {
                double newWidth;
                double newHeight;
                if (!_pageWidth.HasValue || !_pageHeight.HasValue)
                {
                    // No restrictions, absolute size.
                    newWidth = _drawingImage.Width;
                    newHeight = _drawingImage.Height;
                }
                else if (_shrinkToFit)
                {
                    // Force unamplified.
                    newWidth = _pageWidth.Value;
                    newHeight = _pageHeight.Value;
                }
                else
                {
                    // If the content is expanded, show a border at full size.
                    newWidth = Math.Max(_pageWidth.Value, _originalDrawingX + _originalDrawingWidth);
                    newHeight = Math.Max(_pageHeight.Value, _originalDrawingY + _originalDrawingHeight);
                }

                newWidth *= _ratio;
                newHeight *= _ratio;

                if (_thumbnailImage != null)
                {
                    // Different circumstances, re-allocate the surface.
                    // Will scale floating into integer slots so this may report different bounds than the source.
                    if (((int)Math.Ceiling(newWidth) != _thumbnailImage.Width) ||
                        ((int)Math.Ceiling(newHeight) != _thumbnailImage.Height))
                    {
                        _thumbnailImage = _imageAllocator.AllocateImage(newWidth, newHeight);
                        _isThumbnailDirty = true;
                        dirty = true;
                    }
                }
                else
                {
                    // The thumbnail image has not been yet created.
                    _thumbnailImage = _imageAllocator.AllocateImage(newWidth, newHeight);
                    _isThumbnailDirty = true;
                    dirty = true;
                }

                if (dirty)
                {
                    // Inform the rest of the system of the changes
                    this.SafeOnPropertyChanged("ThumbnailWidth");
                    this.SafeOnPropertyChanged("ThumbnailHeight");
                }
            }

            return dirty;
        }

        /// <summary>
        /// Callback type for the NotifyItemSizeChanged method.
        /// </summary>
        /// <param name="newSize">The size in report page units.</param>
        private delegate void NotifyItemSizeChangedCallback(Size newSize);

        /// <summary>
        /// Callback type for the OnPropertyChanged method.
        /// </summary>
        /// <param name="propertyName">The property name to broadcast.</param>
        private delegate void OnPropertyChangedCallback(string propertyName);

        /// <summary>
        /// Callback type for the DoRefreshDrawingImage method.
        /// </summary>
        /// <param name="changedItems">The newly changed items.</param>
        private delegate void RefreshDrawingImageCallback(IList<PageItem> changedItems);

        /// <summary>
        /// Callback type for the DoUpdateDrawingImage method.
        /// </summary>
        /// <param name="changedItems">The recently added items to draw.</param>
        private delegate void UpdateDrawingImageCallback(IList<PageItem> changedItems);
    }
}
