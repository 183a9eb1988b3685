using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Themes;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// This adorner is used in the designer to show the size of the item being dragged by
    /// a thumb.  
    /// </summary>
    public class ThumbDisplaySizeAdorner  : Adorner
    {
        /// <summary>
        /// Exactly one of _source and _alternateSource is set, depending on which constructor ran;
        /// the text comes from whichever is non-null.
        /// </summary>
        DesignRSize _source;
        ComposerSize _alternateSource;
        /// <summary>
        /// Brushes are static and looked up by the first instance only, so a later theme change
        /// never reaches them.
        /// </summary>
        static Brush _backgroundBrush;
        static Brush _borderBrush;
        double _scaleFactor;

        /// <summary>
        /// Intialize a new instance of ThumbDisplaySizeAdorner
        /// <param name="sourceControl">The element being adorned.</param>
        /// </summary>
        /// <param name="source">The size information that should be shown with this adorner.</param>
        /// <param name="scaleFactor">Zoom factor for the current page</param>
        public ThumbDisplaySizeAdorner(UIElement sourceControl, DesignRSize source, double scaleFactor)
            : base(sourceControl)
        {
            _source = source;
            InitialiseCommonFields(scaleFactor);
        }
        /// <summary>
        /// Intialize a new instance of ThumbDisplaySizeAdorner that uses ComposerSize
        /// <param name="sourceControl">The element being adorned.</param>
        /// </summary>
        /// <param name="scaleFactor">Zoom factor for the current page</param>
        public ThumbDisplaySizeAdorner(UIElement sourceControl, ComposerSize source, double scaleFactor)
            : base(sourceControl)
        {
            _alternateSource = source;
            InitialiseCommonFields(scaleFactor);
        }

        /// <summary>
        /// Implement this method to support the drawing of adorner content.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element. Sub-classes of Adorner and those that
        /// override this method can utilize this drawing context to provide content.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Sizes are divided by the zoom factor so the label keeps a constant on-screen size;
            // at zoom 2.0 the font is 5 units, which shows as 10.
            double minWidth = 58.36 / _scaleFactor;
            double border = 2.0 / _scaleFactor;
            double fontSize = 10.0 / _scaleFactor;

            string displayText = string.Empty;
            if(_source != null)
            {
                displayText = _source.DisplayOriginal;
            }
            else if(_alternateSource != null)
            {
                displayText = _alternateSource.DisplaySize;
            }

            var title = new FormattedText(displayText, CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                fontSize,
                Brushes.Black,
                WpfHelper.ScreenPixelsPerDip);
            title.TextAlignment = TextAlignment.Left;

            //Cursor offset
            double mouseOffsetX = SystemParameters.CursorWidth / 2;
            double mouseOffsetY = SystemParameters.CursorHeight / 2;

            var pos = Mouse.GetPosition(AdornedElement);
            // The label is offset by half the system cursor size, so it sits below and right of
            // the pointer instead of under it.
            pos.X += mouseOffsetX / _scaleFactor;
            pos.Y += mouseOffsetY / _scaleFactor;

            double width = Math.Max(minWidth, title.Width) + border;
            double lineCenter = (Math.Max(0, minWidth - title.Width) + border) / 2;
            double widthHeight = title.Extent + border * 2;

            var parent = VisualTreeHelper.GetParent(AdornedElement) as FrameworkElement;
            if(parent != null)
            {
                var adornerOffset = VisualTreeHelper.GetOffset(AdornedElement);
                var visibleBounds = GetVisibleBounds(parent, new Rect(0, 0, parent.ActualWidth, parent.ActualHeight));

                var mousePos = Mouse.GetPosition(parent);
                mousePos.X += mouseOffsetX;
                mousePos.Y += mouseOffsetY;

                var startXPos = mousePos.X;
                var startYPos = mousePos.Y;
                // These edges are in the parent's unscaled space, so the label width is multiplied
                // back by the zoom factor before being compared with the visible bounds.
                var endXPos = startXPos + width * _scaleFactor;
                var endYPos = startYPos + widthHeight * _scaleFactor;

                double XDelta = 0;
                double YDelta = 0;

                // A label that crosses the left or top edge gets a negative delta and is pushed
                // back inside; one that crosses the right or bottom edge is pulled back by the
                // overflow, so it stays in the viewport.
                if (startXPos < visibleBounds.X)
                {
                    XDelta = startXPos - visibleBounds.X;
                }
                else if (endXPos > visibleBounds.Right)
                {
                    XDelta = endXPos - visibleBounds.Right;
                }

                if(startYPos < visibleBounds.Y)
                {
                    YDelta = startYPos - visibleBounds.Y;
                }
                else if(endYPos > visibleBounds.Bottom)
                {
                    YDelta = endYPos - visibleBounds.Bottom;
                }

                // The shift was measured in screen units and is divided by the zoom to get adorner
                // units; at zoom 2.0 a 20-unit overflow moves the label 10.
                pos.X -= XDelta / _scaleFactor;
                pos.Y -= YDelta / _scaleFactor;
            }

            
            var rectCol = new Rect(pos.X, pos.Y, width, widthHeight);
            // A pen width of 1/zoom draws a one-unit border at any zoom.
            double halfSX = 1.0 / _scaleFactor;
            drawingContext.DrawRectangle(_backgroundBrush, new Pen(_borderBrush, halfSX), rectCol);
            pos.X += lineCenter;
            double lineY = Math.Abs(widthHeight - title.Height) / 2;
            pos.Y += lineY;
            drawingContext.DrawText(title, pos);
        }
        private void InitialiseCommonFields(double scaleFactor)
        {
            // NaN zoom falls back to 1.0.
            _scaleFactor = double.IsNaN(scaleFactor) ? 1.0 : scaleFactor;
            // Avoid memory overhead if we don't have to
            if (_backgroundBrush == null)
            {
                _backgroundBrush = TryFindResource(AssetResourceKeys.ToolTipBackgroundNormalBrushKey) as Brush;
                if(_backgroundBrush == null)
                {
                    _backgroundBrush = Brushes.White;
                }
                _borderBrush = TryFindResource(AssetResourceKeys.ToolTipBorderNormalBrushKey) as Brush;
                if (_borderBrush == null)
                {
                    _borderBrush = Brushes.Black;
                }
            }
        }
        /// <summary>
        /// Returns the size of given element that is visible.  If an element
        /// is being clipped by a parent ScrollViewer.  The actual size will be too large and
        /// force the caller to unexpectedly scroll down to see the entire element.
        /// recursively call to get the visible bounds rect.
        /// </summary>
        /// <param name="element">The framework element whose visible bounds is desired</param>
        /// <param name="bounds">The original bounds of the element.</param>
        /// <returns>The size of the framework element that is visible.</returns>
        Rect GetVisibleBounds(FrameworkElement element, Rect bounds)
        {
            // Walks up until a ScrollContentPresenter is found and returns its viewport in
            // scrolled coordinates; a tree without one returns Rect.Empty.
            if (element != null)
            {
                //Find our parent and stop if this is null
                var parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
                if(parent != null)
                {
                    //if the next parent is the the same as content presenter then we are done
                    var content = parent as ScrollContentPresenter;
                    if(content == null)
                    {
                        //check to see if we are bigger than our parent
                        if(bounds.Width <= parent.ActualWidth && bounds.Height <= parent.ActualHeight)
                        {
                            //were done
                            return bounds;
                        }
                        //We should use the parent because its smaller
                        double newHeight = Math.Min(bounds.Height, parent.ActualHeight);
                        double newWidth = Math.Min(bounds.Width, parent.ActualWidth);
                        return GetVisibleBounds(parent, new Rect(bounds.X, bounds.Y, newWidth, newHeight));

                    }
                    //we found the content presenter, use its visible viewport
                    return new Rect(content.HorizontalOffset, content.VerticalOffset, content.ViewportWidth, content.ViewportHeight);
                }
            }
            return Rect.Empty;
        }
    }
}
