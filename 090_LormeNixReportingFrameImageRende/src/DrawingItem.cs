using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    #region Sortable Item

    /// <summary> Base class for DrawingItems.  </summary>
    internal abstract class DrawingItem : ILoggable
    {
        #region Class Data
        /// <summary>
        /// The non draw colour.  Used as a place holder for no draw value.
        /// </summary>
        protected static readonly Colour _noFillColour = new Colour(1, 1, 1);
        /// <summary>
        /// Comparer to sort DrawingItem based on DrawingItemType.
        /// </summary>
        public static readonly IComparer<DrawingItem> CompareByType = new CompareDrawingItemByType();
        #endregion

        #region Member Variables
        /// <summary>
        /// The Reference Identification Number assigned to this drawing item.
        /// For Debug only.
        /// </summary>
        private int _refId;

        /// <summary>
        /// Line colour.  The color the edges of a drawing item will be drawn.
        /// </summary>
        protected Colour _lineColour;
        /// <summary>
        /// Fill colour.  The colour the inside of a drawing item will be drawn.
        /// </summary>
        protected Colour _fillColour;
        /// <summary>
        /// Currently: Rectangle, XRectangle, Gap.
        /// </summary>
        protected DrawingItemType _itemType;

        #endregion

        #region Comparer

        /// <summary>
        /// Comparer object to allow drawing item sort by type.
        /// </summary>
        private class CompareDrawingItemByType : IComparer<DrawingItem>
        {
            /// <summary>
            /// Comparison function called by the CompareByType Comparer.
            /// </summary>
            /// <param name="lhs">DrawingItem to be compared to rhs.  </param>
            /// <param name="rhs">DrawingItem to which lhs will be compared.</param>
            /// <returns>The index comparison between lhs and rhs.</returns>
            public int Compare(DrawingItem lhs, DrawingItem rhs)
            {
                // Orders only by item type; items of the same type compare equal, and the result
                // does not fix their relative order.
                return lhs._itemType.CompareTo(rhs._itemType);
            }
        }
        #endregion

        #region Member Functions
        public int RefId
        {
            get { return _refId; }
            set { _refId = value; }
        }

        /// <summary>
        /// Base Drawing Class constructor.  
        /// </summary>
        public DrawingItem()
        {
            // -1 marks an id not yet assigned; LogId then shows it as "#-1".
            _refId = -1;
            _lineColour = Colour.Black;
            // Fill starts white, not _noFillColour, so a fresh item gets a white brush when drawn.
            _fillColour = Colour.White;
            _itemType = DrawingItemType.NoItem;
        }
        /// <summary>
        /// Virtual function, defined in child classes.  Allows drawing of each drawing item.
        /// </summary>
        /// <param name="output">Output device where drawing item will be rendered.</param>
        /// <param name="drawingOffset">Offset in x any y to align the current drawing (PanelDrawing or TrussDrawing) to the drawing frame.</param>
        public abstract void Draw(OutputContext output, Vector2 drawingOffset);
        /// <summary>
        /// Updates the fill color.  
        /// </summary>
        /// <param name="fillColour">The colour to set the fill colour to.</param>
        public void UpdateFillColour(Colour fillColour)
        {
            _fillColour = fillColour;
        }
        /// <summary>
        /// Find extreme edges on a drawing item.  Usually and Rectangle or X-Rectangle, but could also find extreme of
        /// an incomplete gap (one with just 3 points e.g. 3 sides)
        /// </summary>
        /// <param name="extremityType">Which extreme boundary will be used.</param>
        /// <returns>The point value for the specified edge.</returns>
        public abstract Vector2 FindExtremity(ExtremityType extremityType);
        /// <summary>
        /// Getter setter accessor for a list of vertices that make up a drawing item.
        /// </summary>
        public abstract Vector2Collection Points { get; set; }
        #endregion

        #region ILoggable Interface
        /// <summary>
        /// Logging Id - For debugging Only.  Left as pass through.
        /// </summary>
        public string LogId
        {
            // D2 pads to at least two digits, so 7 becomes "#07" and 123 stays "#123".
            get { return String.Format(System.Globalization.CultureInfo.InvariantCulture, "#{0:D2}", this._refId); }
        }

        /// <summary>
        /// Textual Description of the object state corresponding to the _itemType member.
        /// For debugging only.
        /// </summary>
        public string ObjectType
        {
            get
            {
                switch (_itemType)
                {
                    case DrawingItemType.NoItem:
                        return "Null Drawing Item";
                    case DrawingItemType.Rectangle:
                        return "Rectangle Drawing Item";
                    case DrawingItemType.XRectangle:
                        return "X-Rectangle Drawing Item";
                    case DrawingItemType.Gap:
                        return "Gap Drawing Item";
                    default:
                        return "(unknown Drawing Item)";
                }
            }
        }

        /// <summary>
        /// Generic dump that only dumps the Line and Fill colors.  Logging for Drawing itemes overridden to derived drawing type classes.
        /// </summary>
        /// <param name="output">Output log to display the debug information.</param>
        public virtual void DumpState(Log output)
        {
            output.WriteColourField("Line Colour", _lineColour);
            output.WriteColourField("Fill Colour", _fillColour);
        }
        #endregion

    }
    #endregion

}
