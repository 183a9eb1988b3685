/*
 * Presents one report page for live preview. The constructor registers the page with the report
 * descriptor, converts its size from points to pixels, reads its margins, renders it once into a
 * frozen drawing image and looks up the printable area for that size. The page items exposed for
 * binding come from the page descriptor that registration returns. While alive, the view model
 * listens to the design report's live preview update event and flags selection-related items for
 * refresh. Clicking a layout item routes through SelectLayoutItemCommand to the shared selection
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The View Model for the <see cref="LivePreviewPageItemsControl"/> 
    /// </summary>
    public class LivePreviewPageItemsControlViewModel : BaseViewModel
    {
        #region Constructors / Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LivePreviewPageItemsControlViewModel(
            ReportDescriptor reportDescriptor,
            LormeNix.Reporting.ReportEngine.Core.Page page,
            DesignerMainViewModel designerMainViewModel)
        {
            // Assigned before the subscription at the end of the constructor, which reads the
            // design report through this field.
            _designerMainViewModel = designerMainViewModel;

            SelectLayoutItemCommand = new DelegateCommand(SelectLayoutItem);

            // AddPage returns the descriptor behind PageDescriptor and PageItems; the field is
            // readonly, so it stays fixed for this object's life.
            _pageDescriptor = reportDescriptor.AddPage(page);

            // Page dimensions arrive in points and are stored in pixels, so PageWidth and
            // PageHeight are in the units the WPF view lays out in.
            PageWidth = RSize.ConvertDouble(page.PageWidth, RSizeUnit.Points, RSizeUnit.Pixels);
            PageHeight = RSize.ConvertDouble(page.PageHeight, RSizeUnit.Points, RSizeUnit.Pixels);

            // Unlike the size, the margins are stored exactly as the helper returns them, with no
            // unit conversion here.
            TopMargin = RdlPropertyHelper.PageTopMargin(page);
            LeftMargin = RdlPropertyHelper.PageLeftMargin(page);
            RightMargin = RdlPropertyHelper.PageRightMargin(page);
            BottomMargin = RdlPropertyHelper.PageBottomMargin(page);

            int pageNumber;
            // Renders the whole page at its point size into a single DrawingImage that the view
            // shows behind the page items.
            DrawingImage returnValue = PageDrawing.CreateDrawingImage(page, null,
                page.PageWidth, page.PageHeight, false, out pageNumber);

            // Freezing makes the drawing read-only, so WPF can share it across threads without
            // change tracking; it cannot be modified after this.
            returnValue.Freeze();

            PageImage = returnValue;

            // The paper size is matched on the pixel dimensions just computed, so PageWidth and
            // PageHeight must be set before this call. When no paper size matches, the imageable
            // area is Rect.Empty rather than a zero-sized rectangle.
            PageImageableArea paperSize = DesignerMainViewModel.LivePreviewManager.GetPaperSize(PageWidth, PageHeight);
            if( paperSize != null )
            {
                // The origin becomes the rectangle's position and the extent becomes its width and
                // height.
                _pageImageableArea = new Rect(paperSize.OriginWidth, paperSize.OriginHeight, paperSize.ExtentWidth, paperSize.ExtentHeight);
            }
            else
            {
                _pageImageableArea = Rect.Empty;
            }

            // This subscription keeps the object reachable from the design report until
            // ReleasePage removes it.
            _designerMainViewModel.DesignReport.LivePreviewUpdateNeeded +=
                OnDesignReportLivePreviewUpdateNeeded;

            // Makes every bound command re-evaluate whether it can execute, now that the page data
            // is in place.
            RequestInvalidateRequery("Commands");
        }

        #endregion

        #region Public Properties

        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }

            set
            {
                this.UpdateProperty("DesignerMainViewModel", ref _designerMainViewModel, value);
            }
        }

        /// <summary>
        /// Gets the PageDescriptor.
        /// </summary>
        public PageDescriptor PageDescriptor
        {
            get { return _pageDescriptor; }
        }

        /// <summary>
        /// Gets the PageItems
        /// </summary>
        public List<PageItemDescriptor> PageItems
        {
            get { return _pageDescriptor.PageItemDescriptors; }
        }

        /// <summary>
        /// Gets or sets the PageHeight.
        /// </summary>
        public double PageHeight
        {
            get
            {
                return _pageHeight;
            }

            set
            {
                this.UpdateProperty(
                        "PageHeight", ref _pageHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets the PageWidth.
        /// </summary>
        public double PageWidth
        {
            get
            {
                return _pageWidth;
            }

            set
            {
                this.UpdateProperty(
                        "PageWidth", ref _pageWidth, value);
            }
        }

        /// <summary>
        /// Gets or sets the PageTop.
        /// </summary>
        public double PageTop
        {
            // The constructor never sets this, so it stays 0 until a caller assigns it; PageLeft
            // behaves the same way.
            get
            {
                return _pageTop;
            }

            set
            {
                this.UpdateProperty(
                        "PageTop", ref _pageTop, value);
            }
        }

        /// <summary>
        /// Gets or sets the PageLeft.
        /// </summary>
        public double PageLeft
        {
            get
            {
                return _pageLeft;
            }

            set
            {
                this.UpdateProperty(
                        "PageLeft", ref _pageLeft, value);
            }
        }

        /// <summary>
        /// Gets or sets the TopMargin.
        /// </summary>
        public double TopMargin
        {
            get
            {
                return _topMargin;
            }

            set
            {
                this.UpdateProperty(
                        "TopMargin", ref _topMargin, value);
            }
        }

        /// <summary>
        /// Gets or sets the LeftMargin.
        /// </summary>
        public double LeftMargin
        {
            get
            {
                return _leftMargin;
            }

            set
            {
                this.UpdateProperty(
                        "LeftMargin", ref _leftMargin, value);
            }
        }

        /// <summary>
        /// Gets or sets the RightMargin.
        /// </summary>
        public double RightMargin
        {
            get
            {
                return _rightMargin;
            }

            set
            {
                this.UpdateProperty(
                        "RightMargin", ref _rightMargin, value);
            }
        }

        /// <summary>
        /// Gets or sets the BottomMargin.
        /// </summary>
        public double BottomMargin
        {
            get
            {
                return _bottomMargin;
            }

            set
            {
                this.UpdateProperty(
                        "BottomMargin", ref _bottomMargin, value);
            }
        }

        /// <summary>
        /// Gets or sets the PageImage.
        /// </summary>
        public DrawingImage PageImage
        {
            get
            {
                return _pageImage;
            }

            set
            {
                this.UpdateProperty(
                        "PageImage", ref _pageImage, value);
            }
        }

        /// <summary>
        /// Gets or sets the PageImageableArea.
        /// </summary>
        public Rect PageImageableArea
        {
            get
            {
                return _pageImageableArea;
            }

            set
            {
                this.UpdateProperty(
                        "PageImageableArea", ref _pageImageableArea, value);
            }
        }

        /// <summary>
        /// Gets the SelectLayoutItemCommand
        /// </summary>
        public ICommand SelectLayoutItemCommand { get; private set; }

        #endregion

        #region Public Methods
        /// <summary>
        /// Forces WPF's CommandManager to raise RequerySuggested, so every command re-evaluates its
        /// CanExecute state.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Sees if the given <see cref="PageItemDescriptor"/> is in its collection.
        /// </summary>
        /// <param name="pageItemDescriptor"></param>
        /// <returns></returns>
        internal bool PageContainsItem(PageItemDescriptor pageItemDescriptor)
        {
            return _pageDescriptor.PageContainsItem(pageItemDescriptor);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Detaches the live preview handler. Call it when the page leaves the preview, because
        /// nothing else removes the constructor's subscription.
        /// </summary>
        internal void ReleasePage()
        {
            _designerMainViewModel.DesignReport.LivePreviewUpdateNeeded -=
                OnDesignReportLivePreviewUpdateNeeded;
        }

        /// <summary>
        /// Acts only when a design report exists and its live preview is stale. The selection
        /// manager decides whether the whole preview must refresh. Separately, every item that is
        /// selected, related to the selection or affected by it is marked for refresh, except
        /// charts. Items with no tie to the selection keep their current flag, and nothing here
        /// clears NeedsRefresh.
        /// </summary>
        private void OnDesignReportLivePreviewUpdateNeeded(object sender, EventArgs e)
        {
            if (DesignerMainViewModel.DesignReport != null
                && !DesignerMainViewModel.DesignReport.IsLivePreviewFresh)
            {
                if (DesignerMainViewModel.SelectionManager.LivePreviewMustRefresh())
                {
                    DesignerMainViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                }

                foreach (PageItemDescriptor pageItemDescriptor in PageItems)
                {
                    if ((pageItemDescriptor.IsSelected || pageItemDescriptor.IsRelatedToSelection
                        || pageItemDescriptor.IsEffectedBySelection))
                    {
                        // Chart items are left untouched even when they are tied to the selection.
                        if (!(pageItemDescriptor.IsChart))
                        {
                            pageItemDescriptor.NeedsRefresh = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the layout item for designing
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectLayoutItem(object parameter)
        {
            // Parameters that are not a LayoutDesignItem, including null, are ignored without
            // error.
            LayoutDesignItem designItem = parameter as LayoutDesignItem;

            if (designItem != null)
            {
                DesignerMainViewModel.SelectionManager.SelectItem(designItem);
            }
        }
        #endregion
        #region Fields

        // The DesignerMainViewModel
        private DesignerMainViewModel _designerMainViewModel;

        // The PageDescriptor
        private readonly PageDescriptor _pageDescriptor;

        // The PageHeight
        private double _pageHeight;

        // The PageWidth
        private double _pageWidth;

        // The PageTop
        private double _pageTop;

        // The PageLeft
        private double _pageLeft;

        // The TopMargin
        private double _topMargin;

        // The LeftMargin
        private double _leftMargin;

        // The RightMargin
        private double _rightMargin;

        // The BottomMargin
        private double _bottomMargin;

        // The PageImage
        private DrawingImage _pageImage;

        // The PageImageableArea
        private Rect _pageImageableArea;

        #endregion
    }
}
