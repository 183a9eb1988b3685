/*
 * Draws a report page for the designer: a white, black-bordered page of PhysicalWidth by
 * PhysicalHeight, margin bands filled with a resource brush, the page's DrawingImage on top, and
 * last an outline of PageImageableArea. Every input is a dependency property registered with
 * AffectsRender, so setting any of them re-runs OnRender. The border pen is built and frozen once
 * in the static constructor and the margin brush is resolved by the first instance, and all
 * canvases share them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Resources.Properties;

#nullable disable

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A canvas control which displays the edges and margins of the report page,
    /// then produces the image items.
    /// </summary>
    public partial class LivePreviewPageCanvas : Canvas
    {

        /// <summary>
        /// Properties are registered here, before any instance exists; the zero defaults mean no
        /// page or margin bands are drawn until values are set, and an empty PageImageableArea
        /// means no outline.
        /// </summary>
        static LivePreviewPageCanvas()
        {
            PhysicalWidthProperty = RegisterVisualProperty("PhysicalWidth", typeof(double), 0d);
            PhysicalHeightProperty = RegisterVisualProperty("PhysicalHeight", typeof(double), 0d);
            LeftMarginProperty = RegisterVisualProperty("LeftMargin", typeof(double), 0d);
            TopMarginProperty = RegisterVisualProperty("TopMargin", typeof(double), 0d);
            RightMarginProperty = RegisterVisualProperty("RightMargin", typeof(double), 0d);
            BottomMarginProperty = RegisterVisualProperty("BottomMargin", typeof(double), 0d);
            PageImageProperty = RegisterVisualProperty("PageImage", typeof(DrawingImage), null);
            PageImageableAreaProperty = RegisterVisualProperty("PageImageableArea", typeof(Rect), Rect.Empty);
            _marginPen = new Pen(Brushes.Black, 1d);
            _marginPen.DashStyle = DashStyles.Dash;
            // Frozen pens cannot be modified, so one instance can be shared by every canvas.
            _marginPen.Freeze();
            _borderPen = new Pen(Brushes.Black, 1d);
            _borderPen.Freeze();

        }

        public LivePreviewPageCanvas()
        {
            this.InitializeComponent();
            // Only the first instance that finds a SolidColorBrush under the resource key sets the
            // shared brush; a brush of another type leaves it null and the next instance tries
            // again.
            if (_marginBackgroundBrush == null)
            {
                object resource = this.FindResource(ResourceKeys.DesignerPageMarginBrushKey);
                if (resource != null)
                {
                    _marginBackgroundBrush = resource as SolidColorBrush;
                }
            }
        }

        public double PhysicalWidth
        {
            get { return (double)this.GetValue(PhysicalWidthProperty); }
            set { this.SetValue(PhysicalWidthProperty, value); }
        }

        public double PhysicalHeight
        {
            get { return (double)this.GetValue(PhysicalHeightProperty); }
            set { this.SetValue(PhysicalHeightProperty, value); }
        }

        public double LeftMargin
        {
            get { return (double)this.GetValue(LeftMarginProperty); }
            set { this.SetValue(LeftMarginProperty, value); }
        }

        public double TopMargin
        {
            get { return (double)this.GetValue(TopMarginProperty); }
            set { this.SetValue(TopMarginProperty, value); }
        }

        public double RightMargin
        {
            get { return (double)this.GetValue(RightMarginProperty); }
            set { this.SetValue(RightMarginProperty, value); }
        }

        public double BottomMargin
        {
            get { return (double)this.GetValue(BottomMarginProperty); }
            set { this.SetValue(BottomMarginProperty, value); }
        }

        public DrawingImage PageImage
        {
            get { return (DrawingImage)this.GetValue(PageImageProperty); }
            set { this.SetValue(PageImageProperty, value); }
        }

        public Rect PageImageableArea
        {
            get { return (Rect)this.GetValue(PageImageableAreaProperty); }
            set { this.SetValue(PageImageableAreaProperty, value); }
        }

        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            // Negative sizes and margins are clamped to zero before any rectangle is built.
            double leftSpacing = Math.Max(this.LeftMargin, 0);
            double rightSpacing = Math.Max(this.RightMargin, 0);
            double topSpacing = Math.Max(this.TopMargin, 0);
            double bottomSpacing = Math.Max(this.BottomMargin, 0);
            double pageRight = Math.Max(this.PhysicalWidth, 0);
            double pageBottom = Math.Max(this.PhysicalHeight, 0);
            // Always zero, so each band runs exactly from the page edge to its margin line.
            double hangSpacing = 0d;

            // Draw the outer rectangle...
            Rect outerRect = new Rect(0, 0, pageRight, pageBottom);
            context.DrawRectangle(Brushes.White, _borderPen, outerRect);

            // Inner edges of the right and bottom margins. Example: a 600 by 800 page with margins
            // 50 left, 30 top, 40 right and 30 bottom gives bands (0,0)-(50,800),
            // (560,0)-(600,800), (0,0)-(600,30) and (0,770)-(600,800); side bands need a positive
            // height, top and bottom bands a positive width.
            double physicalRight = pageRight - rightSpacing;
            double physicalBottom = pageBottom - bottomSpacing;

            // If we have a real report page then draw the margins...
            if (pageBottom > 0)
            {
                // Draw the spacing to the left (if any)...
                if (leftSpacing > 0)
                    context.DrawRectangle(_marginBackgroundBrush, null, new Rect(
                        new Point(0, 0),
                        new Point(leftSpacing - hangSpacing, pageBottom - hangSpacing)));

                // Draw the spacing to the right (if any)...
                if (rightSpacing > 0)
                    context.DrawRectangle(_marginBackgroundBrush, null, new Rect(
                        new Point(physicalRight + hangSpacing, 0),
                        new Point(pageRight - hangSpacing, pageBottom - hangSpacing)));
            }

            // If we have a real report page then draw the margins...
            if (pageRight > 0)
            {
                // Draw the spacing to the top (if any)...
                if (topSpacing > 0)
                    context.DrawRectangle(_marginBackgroundBrush, null, new Rect(
                        new Point(0, 0),
                        new Point(pageRight, topSpacing)));

                // Draw the spacing to the bottom (if any)...
                if (bottomSpacing > 0)
                    context.DrawRectangle(_marginBackgroundBrush, null, new Rect(
                        new Point(0, physicalBottom),
                        new Point(pageRight, pageBottom)));
            }

            // Add the image data (if any)...
            DrawingImage image = this.PageImage;

            // The page image is drawn after the margin bands, so page content overlays the
            // shading.
            if (image != null)
                context.DrawDrawing(image.Drawing);

            // The outline is skipped when no imageable area is set or when AreRectsNearEqual,
            // called with 6, finds it close to the whole page, where it would only retrace the
            // border.
            if (!PageImageableArea.IsEmpty && !PageDrawingHelper.AreRectsNearEqual(PageImageableArea, outerRect, 6))
                context.DrawRectangle(null, PageDrawingHelper.PageImageableAreaPen, PageImageableArea);
        }

        /// <summary>
        /// Every property registered here gets AffectsRender, so WPF re-renders the canvas when its
        /// value changes, and takes the given start value as its default.
        /// </summary>
        private static DependencyProperty RegisterVisualProperty(string name, Type dataType, object startValue)
        {
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(startValue);
            metadata.AffectsRender = true;
            return DependencyProperty.Register(name, dataType, typeof(LivePreviewPageCanvas), metadata);
        }

        /// <summary>
        /// Static and shared by all canvases; _marginBackgroundBrush stays null until an instance
        /// resolves it.
        /// </summary>
        private static Pen _marginPen;
        private static Pen _borderPen;
        private static Brush _marginBackgroundBrush;

        private const double MarginPageEdgeOffset = 0d;
        private const double MarginDesignAreaOffset = 0d;

        /// <summary>
        /// Identifiers assigned once in the static constructor and wrapped by the public CLR
        /// properties above.
        /// </summary>
        private static readonly DependencyProperty PhysicalWidthProperty;
        private static readonly DependencyProperty PhysicalHeightProperty;
        private static readonly DependencyProperty LeftMarginProperty;
        private static readonly DependencyProperty TopMarginProperty;
        private static readonly DependencyProperty RightMarginProperty;
        private static readonly DependencyProperty BottomMarginProperty;
        private static readonly DependencyProperty PageImageProperty;
        private static readonly DependencyProperty PageImageableAreaProperty;
    }
}
