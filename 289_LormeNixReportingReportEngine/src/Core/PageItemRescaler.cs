/*
 * Lets a page item inside a scaling panel switch between its stored geometry and a version scaled
 * by the item's ScaleX and ScaleY about the panel's origin. The constructor computes the scaled
 * position, size, padding and border widths into fields while the item still holds its unscaled
 * values. Each ToggleScale call swaps every field with the matching item property, so the fields
 * always hold whichever state is not currently applied. Content location is handled apart: both
 * versions are kept and the one to apply is chosen by the scaled flag, so two toggles return the
 * item to its original state.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Supports rescaling a page item that's within the bounds of a scaling panel.
    /// </summary>
    class PageItemRescaler
    {
        /// <summary>
        /// False while the item holds its unscaled geometry; it starts false because the item is
        /// unscaled when the rescaler is built.
        /// </summary>
        bool _isItemScaled;
        PageItem _pageItem;

        /// <summary>
        /// Position, size, padding and border fields hold the inactive state: the scaled values at
        /// first, then the unscaled values after each odd toggle.
        /// </summary>
        float _xPosition;
        float _yPosition;
        float _width;
        float _height;

        float _leftPadding;
        float _rightPadding;
        float _topPadding;
        float _bottomPadding;
        float _defaultBorderWidth;
        float _leftBorderWidth;
        float _rightBorderWidth;
        float _topBorderWidth;
        float _bottomBorderWidth;

        /// <summary>
        /// The unscaled content origin and extent are captured once and never swapped; they are
        /// reapplied when the item is scaled back.
        /// </summary>
        float _contentOriginX;
        float _contentOriginY;
        float _contentWidth;
        float _contentHeight;
        /// <summary>
        /// The scaled content values also stay fixed and are applied on every toggle into the
        /// scaled state.
        /// </summary>
        float _scaledContentOriginX;
        float _scaledContentOriginY;
        float _scaledContentWidth;
        float _scaledContentHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageItemRescaler"/> class.
        /// </summary>
        /// <param name="pageItem">The page item to rescale.</param>
        /// <param name="parentScalingPanel">The parent assembly scaling panel.</param>
        public PageItemRescaler(PageItem pageItem, PageScalingPanel parentScalingPanel)
        {
            _isItemScaled = false;
            _pageItem = pageItem;

            // Positions scale about the panel origin, not the page origin; for example, panel X
            // 10, item X 30 and ScaleX 0.5 give 10 + 20 × 0.5 = 20.
            _xPosition = parentScalingPanel.X + (pageItem.X - parentScalingPanel.X) * pageItem.ScaleX;
            _yPosition = parentScalingPanel.Y + (pageItem.Y - parentScalingPanel.Y) * pageItem.ScaleY;
            if (pageItem is PageLine)
            {
                // For a line, W and H are scaled like coordinates about the panel origin; for
                // example, panel X 10, W 50 and ScaleX 0.5 give 10 + 40 × 0.5 = 30.
                _width = parentScalingPanel.X + (pageItem.W - parentScalingPanel.X) * pageItem.ScaleX;
                _height = parentScalingPanel.Y + (pageItem.H - parentScalingPanel.Y) * pageItem.ScaleY;
            }
            else
            {
                // Other items scale their size directly; for example, width 100 with ScaleX 0.5
                // becomes 50.
                _width = pageItem.W * pageItem.ScaleX;
                _height = pageItem.H * pageItem.ScaleY;
            }

            // Left and right values scale by ScaleX and top and bottom values by ScaleY.
            _leftPadding = pageItem.SI.PaddingLeft * pageItem.ScaleX;
            _rightPadding = pageItem.SI.PaddingRight * pageItem.ScaleX;
            _topPadding = pageItem.SI.PaddingTop * pageItem.ScaleY;
            _bottomPadding = pageItem.SI.PaddingBottom * pageItem.ScaleY;

            _contentOriginX = pageItem.ContentOrigin.X;
            _contentOriginY = pageItem.ContentOrigin.Y;
            _contentWidth = pageItem.ContentExtent.Width;
            _contentHeight = pageItem.ContentExtent.Height;

            _scaledContentOriginX = pageItem.ContentOrigin.X * pageItem.ScaleX;
            _scaledContentOriginY = pageItem.ContentOrigin.Y * pageItem.ScaleY;
            _scaledContentWidth = pageItem.ContentExtent.Width * pageItem.ScaleX;
            _scaledContentHeight = pageItem.ContentExtent.Height * pageItem.ScaleY;

            // The default border width scales horizontally, like the left and right borders.
            _defaultBorderWidth = pageItem.SI.BWidthDefault * pageItem.ScaleX;
            _leftBorderWidth = pageItem.SI.BWidthLeft *pageItem.ScaleX;
            _rightBorderWidth = pageItem.SI.BWidthRight *pageItem.ScaleX;
            _topBorderWidth = pageItem.SI.BWidthTop * pageItem.ScaleY;
            _bottomBorderWidth = pageItem.SI.BWidthBottom * pageItem.ScaleY;
        }

        /// <summary>
        /// Gets a value indicating whether this item is scaled.
        /// </summary>
        /// <value><c>true</c> if this item is scaled; otherwise, <c>false</c>.</value>
        public bool IsItemScaled
        {
            get { return _isItemScaled; }
        }

        /// <summary>
        /// Gets the page item.
        /// </summary>
        /// <value>The page item.</value>
        public PageItem PageItem
        {
            get { return _pageItem; }
        }

        /// <summary>
        /// Toggles the scale of the item.
        /// </summary>
        public void ToggleScale()
        {
            // Each property takes the value held in its field, and the field takes the property's
            // previous value, ready for the next toggle.
            _pageItem.X = this.Swap(_pageItem.X, ref _xPosition);
            _pageItem.Y = this.Swap(_pageItem.Y, ref _yPosition);
            _pageItem.W = this.Swap(_pageItem.W, ref _width);
            _pageItem.H = this.Swap(_pageItem.H, ref _height);

            _pageItem.SI.PaddingLeft = this.Swap(_pageItem.SI.PaddingLeft, ref _leftPadding);
            _pageItem.SI.PaddingRight = this.Swap(_pageItem.SI.PaddingRight, ref _rightPadding);
            _pageItem.SI.PaddingTop = this.Swap(_pageItem.SI.PaddingTop, ref _topPadding);
            _pageItem.SI.PaddingBottom = this.Swap(_pageItem.SI.PaddingBottom, ref _bottomPadding);

            _pageItem.SI.BWidthDefault = this.Swap(_pageItem.SI.BWidthDefault, ref _defaultBorderWidth);
            _pageItem.SI.BWidthLeft = this.Swap(_pageItem.SI.BWidthLeft, ref _leftBorderWidth);
            _pageItem.SI.BWidthRight = this.Swap(_pageItem.SI.BWidthRight, ref _rightBorderWidth);
            _pageItem.SI.BWidthTop = this.Swap(_pageItem.SI.BWidthTop, ref _topBorderWidth);
            _pageItem.SI.BWidthBottom = this.Swap(_pageItem.SI.BWidthBottom, ref _bottomBorderWidth);

            // The flag still holds the state from before this toggle, so the scaled content values
            // are applied when moving into the scaled state.
            if (_isItemScaled)
            {
                _pageItem.UpdateContentLocation(_contentOriginX, _contentOriginY, _contentWidth, _contentHeight);
            }
            else
            {
                _pageItem.UpdateContentLocation(_scaledContentOriginX, _scaledContentOriginY, _scaledContentWidth, _scaledContentHeight);
            }

            // The flag flips only after every value has been exchanged, so it matches the geometry
            // now on the item.
            _isItemScaled = !_isItemScaled;
        }
        /// <summary>
        /// Returns the value stored in the field and puts the caller's value into that field, so
        /// one call both reads and replaces it.
        /// </summary>
        private T Swap<T>(T firstValue, ref T secondValue)
        {
            T temp = secondValue;
            secondValue = firstValue;
            return temp;
        }
    }
}
