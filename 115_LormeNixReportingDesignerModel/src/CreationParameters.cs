/*
 * Describes where and how a new visual design item is placed. The constructor turns a start and
 * end point into bounds, gives a square default size when the insertion has no extent, and can
 * stretch the width to fill the parent's canvas. Callers may then set the page and expansion flags
 * and call ClipBoundsToParent, which can only shrink the bounds. IsConstrainedToPage must be set
 * before clipping for it to have any effect when the parent is a report part.
 */
using System.Windows;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel
{
    public class CreationParameters
    {
        /// <summary>
        /// Used for both width and height when the insertion start and end enclose no area.
        /// </summary>
        public const double DefaultSize = 96.0;

        Point _insertionStart;
        Point _insertionEnd;
        Rect _itemBounds;
        VisualDesignItem _designParent;
        bool _defaultSizeRequired;
        bool _isConstrainedToPage;
        object _extraParameters;

        bool _expandParentBoundaries;
        readonly bool _fillParentBoundaries;
        readonly bool _useRelativeSizes;

        public CreationParameters(VisualDesignItem parent, Point start, Point end, bool useRelativeSizes, bool fillParentBoundaries)
        {
            _designParent = parent;
            _insertionStart = start;
            _extraParameters = null;
            _insertionEnd = end;
            // The Rect point constructor normalises the two corners, so start (50,40) and end
            // (10,10) give X=10, Y=10, width 40 and height 30; width and height are never
            // negative.
            _itemBounds = new Rect(_insertionStart, _insertionEnd);
            // Both sides must be zero for the default to apply: a click with no drag gives 96 by
            // 96, but a horizontal drag of 100 by 0 keeps its zero height.
            if (this._itemBounds.Width <= 0 && this._itemBounds.Height <= 0)
            {
                this._itemBounds.Width = _itemBounds.Height = CreationParameters.DefaultSize;
                this._defaultSizeRequired = true;
            }
            else
            {
                this._defaultSizeRequired = false;
            }

            _useRelativeSizes = useRelativeSizes;
            _fillParentBoundaries = fillParentBoundaries;

            // This runs after default sizing, so a default width of 96 is replaced by the parent's
            // available width; Y and height are left as they are.
            if (_fillParentBoundaries && _designParent != null)
            {
                _itemBounds.X = _designParent.CanvasLeft;
                _itemBounds.Width = _designParent.AvailableCanvasWidth;
            }

            _expandParentBoundaries = false;
        }

        public Point Start
        {
            get
            {
                return _insertionStart;
            }
        }
        public Point End
        {
            get
            {
                return _insertionEnd;
            }
        }
        public Rect Bounds
        {
            get
            {
                return _itemBounds;
            }
        }
        public VisualDesignItem VisualParent
        {
            get
            {
                return _designParent;
            }
        }
        public bool HasDefaultSize
        {
            get
            {
                return this._defaultSizeRequired;
            }
        }
        public bool IsConstrainedToPage
        {
            get
            {
                return _isConstrainedToPage;
            }
            set
            {
                _isConstrainedToPage = value;
            }
        }
        public object ExtraParameters
        {
            get
            {
                return _extraParameters;
            }
            set
            {
                _extraParameters = value;
            }
        }
        public bool ExpandParentBoundaries
        {
            get
            {
                return _expandParentBoundaries;
            }
            set
            {
                _expandParentBoundaries = value;
            }
        }
        public bool UseRelativeSizes
        {
            get
            {
                return _useRelativeSizes;
            }
        }
        public bool FillParentBoundaries
        {
            get
            {
                return _fillParentBoundaries;
            }
        }

        /// <summary>
        /// Clips the bounds of this object to the required parent boundaries.
        /// </summary>
        /// <param name="parent">The parent to clip to.</param>
        public void ClipBoundsToParent(VisualDesignItem parent)
        {
            if (parent != null)
            {
                double newWidth;
                double newHeight;

                DesignReportPart reportSection = parent as DesignReportPart;
                if (reportSection != null)
                {
                    // When the item is not constrained to the page, the new size equals the
                    // current size, so the checks below leave a report part's child unclipped.
                    if (this._isConstrainedToPage)
                    {
                        Rect legalCanvasBounds = reportSection.CalculateLegalCanvasBounds();
                        // The item is only clipped when its origin lies inside the legal bounds;
                        // an origin at or past the right or bottom edge keeps its current size.
                        if (this._itemBounds.X < legalCanvasBounds.Right && this._itemBounds.Y < legalCanvasBounds.Bottom)
                        {
                            newWidth = (legalCanvasBounds.Right - this._itemBounds.X);
                            newHeight = (legalCanvasBounds.Bottom - this._itemBounds.Y);
                        }
                        else
                        {
                            newWidth = this._itemBounds.Width;
                            newHeight = this._itemBounds.Height;
                        }
                    }
                    else
                    {
                        newWidth = this._itemBounds.Width;
                        newHeight = this._itemBounds.Height;
                    }
                }
                else
                {
                    // Measures the room from the item's origin to the parent's canvas edge:
                    // CanvasLeft 0, AvailableCanvasWidth 200 and X 150 give newWidth 50, so a
                    // width of 96 shrinks to 50.
                    newWidth = (parent.CanvasLeft + parent.AvailableCanvasWidth) - this._itemBounds.X;
                    newHeight = (parent.CanvasTop + parent.AvailableCanvasHeight) - this._itemBounds.Y;
                }
                // Bounds only shrink and never reach zero or below; an item whose origin lies past
                // the edge gets a non-positive value and keeps its size.
                if (newWidth > 0 && newWidth < this._itemBounds.Width)
                {
                    this._itemBounds.Width = newWidth;
                }
                if (newHeight > 0 && newHeight < this._itemBounds.Height)
                {
                    this._itemBounds.Height = newHeight;
                }
            }
        }
    }
}
