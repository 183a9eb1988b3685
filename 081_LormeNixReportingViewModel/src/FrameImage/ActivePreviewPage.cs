/*
 * Wraps report page items as bindable entries for an active preview canvas, converting each item's
 * page coordinates to WPF pixels through PageDrawing. The base class holds the source item, its
 * parent page and a rectangle exposed as X, Y, Width and Height. Subclasses may replace that
 * rectangle through UpdatePosition. The design-item subclass can only be built through CreateItem,
 * which filters by item kind, and it labels the item with a localized type name, a source path
 * and, for text boxes, the value's source. The image subclass paints its item once into a frozen
 * drawing and resizes itself to the painted bounds.
 */
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// ActivePreviewCanvasItem represents one item that can be drawn on the active preview canvas.
    /// </summary>
    public class ActivePreviewCanvasItem : BaseObservable
    {
        private PageItem _source;
        /// <summary>
        /// Held in WPF pixel units, not page units, and replaced only through UpdatePosition.
        /// </summary>
        private Rect _positionAndSize;
        private ActivePreviewPage _parent;

        public PageItem Source
        {
            get
            {
                return _source;
            }
        }

        public double X
        {
            get
            {
                return _positionAndSize.X;
            }
        }

        public double Y
        {
            get
            {
                return _positionAndSize.Y;
            }
        }

        public double Width
        {
            get
            {
                return _positionAndSize.Width;
            }
        }

        public double Height
        {
            get
            {
                return _positionAndSize.Height;
            }
        }

        internal ActivePreviewPage ParentPage
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Starts from the item's own page rectangle, each coordinate converted separately on its
        /// axis; subclasses may correct it later.
        /// </summary>
        public ActivePreviewCanvasItem(PageItem pageItem, ActivePreviewPage parent)
        {
            _source = pageItem;
            _parent = parent;

            // Initialize our position and size
            _positionAndSize = new Rect(PageDrawing.WPFPixelsX(pageItem.X), PageDrawing.WPFPixelsY(pageItem.Y), PageDrawing.WPFPixelsX(pageItem.W), PageDrawing.WPFPixelsY(pageItem.H));
        }

        /// <summary>
        /// Raises a change for all four geometry properties, since any of them may differ after the
        /// rectangle is swapped.
        /// </summary>
        protected void UpdatePosition(Rect positionAndSize)
        {
            _positionAndSize = positionAndSize;
            OnPropertyChanged("X");
            OnPropertyChanged("Y");
            OnPropertyChanged("Width");
            OnPropertyChanged("Height");
        }
    }

    /// <summary>
    /// ActivePreviewDesignItem is a UX-view of PageItems created from DesignItems, e.g. ReportItems.
    /// </summary>
    public class ActivePreviewDesignItem : ActivePreviewCanvasItem
    {
        private string _sourceType;
        private string _sourcePath;
        private string _extendedData;

        /// <summary>
        /// Returns an item only for text, images and chart rectangles; any other page item,
        /// including a rectangle whose source is not a chart, yields null, so callers must check
        /// the result.
        /// </summary>
        public static ActivePreviewDesignItem CreateItem(PageItem pageItem, ActivePreviewPage parent)
        {
            ActivePreviewDesignItem item = null;
            if (pageItem is PageText)
            {
                item = new ActivePreviewDesignItem(pageItem, parent);
            }
            else if (pageItem is PageImage)
            {
                item = new ActivePreviewDesignItem(pageItem, parent);
            }
            else if (pageItem is PageRectangle && IsChartItem(pageItem))
            {
                item = new ActivePreviewDesignItem(pageItem, parent);
            }

            return item;
        }

        private ActivePreviewDesignItem(PageItem pageItem, ActivePreviewPage parent) : base(pageItem, parent)
        {
            // A page item without a source report item gets the page-background label and leaves
            // SourcePath and ExtendedData null.
            if (pageItem.SourceItem != null)
            {
                _sourceType = GetTypeDesignerName(pageItem.SourceItem);
                _sourcePath = pageItem.SourceItem.SourcePath();
                _extendedData = BuildExtendedData(pageItem);
            }
            else
            {
                _sourceType = ReportingResourceHelper.GetResourceString("ReportItemPath_PageBackground");
            }
        }

        public string SourceType
        {
            get { return _sourceType; }
        }

        public string SourcePath
        {
            get { return _sourcePath; }
        }

        public string ExtendedData
        {
            get { return _extendedData; }
        }

        /// <summary>
        /// Test if the given PageItem renders an Chart
        /// </summary>
        private static bool IsChartItem(PageItem pageItem)
        {
            // Matches on the simple type name only, so any source item type named Chart qualifies
            // regardless of namespace.
            return pageItem.SourceItem != null && pageItem.SourceItem.GetType().Name == "Chart";
        }

        /// <summary>
        /// Builds a resource key from the type name, e.g. a Textbox gives DesignTextbox_TypeText,
        /// and returns the localized text for that key.
        /// </summary>
        private static string GetTypeDesignerName(ReportItem reportItem)
        {
            string reportItemTypeName = reportItem.GetType().Name;

            string designerRes = string.Format("Design{0}_TypeText", reportItemTypeName);
            string reportItemType = ReportingResourceHelper.GetResourceString(designerRes);

            // A lookup that returns the key itself is treated as not found, and the raw type name
            // is used instead.
            if (string.Compare(designerRes, reportItemType) == 0)
            {
                reportItemType = reportItemTypeName;
            }

            return reportItemType;
        }

        private static string BuildExtendedData(PageItem pageItem)
        {
            // Only Textbox sources carry extended data, namely the source of their value; every
            // other item gets null.
            Textbox textItem = pageItem.SourceItem as Textbox;
            if (textItem != null)
            {
                return textItem.Value.Source;
            }

            return null;
        }
    }

    public class ActivePreviewImageItem : ActivePreviewCanvasItem
    {
        private ImageSource _image;

        public ImageSource Image
        {
            get
            {
                return _image;
            }
        }

        /// <summary>
        /// Renders the image once at construction, so later changes to the page item are not
        /// reflected in Image.
        /// </summary>
        public ActivePreviewImageItem(PageImage pageImage, ActivePreviewPage parent) : base(pageImage, parent)
        {
            // Render the PageImage into a Drawing so we can capture a static rendering of it for active preview

            DrawingGroup drawing = new DrawingGroup();
            double left = PageDrawing.WPFPixelsX(pageImage.X);
            double top = PageDrawing.WPFPixelsY(pageImage.Y);
            double width = PageDrawing.WPFPixelsX(pageImage.W);
            double height = PageDrawing.WPFPixelsY(pageImage.H);

            // Paint the white paper page
            using (DrawingContext renderContext = drawing.Append())
            {
                // The white rectangle has the item's size at the origin, so the drawing's bounds
                // always cover at least that area.
                renderContext.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));

                // Shift the image to (0,0) so that it is located within the drawing
                renderContext.PushTransform(new TranslateTransform(-left, -top));

                // The item draws at its page position, which the pushed translation moves to the
                // drawing's origin; Pop must follow so the transform does not outlive this item.
                PageDrawing.RenderPageItem(renderContext, pageImage);
                renderContext.Pop();
            }

            // Freezing makes the drawing and the image below read-only, which also lets them be
            // used from threads other than the one that created them.
            drawing.Freeze();

            _image = new DrawingImage(drawing);
            _image.Freeze();

            // Update our bounds to match what is actually painted for the PageImage
            Rect drawingBounds = drawing.Bounds;
            // Shifts the stored rectangle by the drawing's offset, e.g. left 100 with bounds X of
            // -4 gives X 96 and a width grown by whatever was painted outside the item.
            UpdatePosition(new Rect(left + drawingBounds.X, top + drawingBounds.Y, drawingBounds.Width, drawingBounds.Height));
        }

    }
}
