using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.Utilities.MathHelper;
using Size = System.Windows.Size;
using M = LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    public static class PageDrawingHelper
    {
        #region Static Construction

        /// <summary>
        /// Create the common resources for drawing
        /// </summary>
        static PageDrawingHelper()
        {
            // Dash pattern in pen-thickness units: 2 on, 2 off.
            _dashedLineStyle = new DashStyle(new double[]{2.0,2.0},0.0);
            _dashedLineStyle.Freeze();
            //
            _dottedLineStyle = new DashStyle(new double[] {0, 2.0}, 0.0);
            _dottedLineStyle.Freeze();
            //
            _pageImageableAreaPen = new Pen(Brushes.Black, 1.0);
            _pageImageableAreaPen.DashStyle = new DashStyle(new double[] { 10.0, 10.0 }, 0.0);
            _pageImageableAreaPen.DashStyle.Freeze();
            // Frozen resources can be shared between threads and render passes without copying.
            _pageImageableAreaPen.Freeze();
        }
        #endregion
        #region Static Properties

        public static DashStyle DashedLineStyle
        {
            get
            {
                return _dashedLineStyle;
            }
        }
        public static DashStyle DottedLineStyle
        {
            get
            {
                return _dottedLineStyle;
            }
        }
        public static Pen PageImageableAreaPen
        {
            get
            {
                return _pageImageableAreaPen;
            }
        }
        #endregion
        #region Brushes and Pens

        /// <summary>
        /// Find a Frozen WPF Solid Brush for Colour.
        /// </summary>
        /// <param name="red">Red component</param>
        /// <param name="green">Green component</param>
        /// <param name="blue">Blue component</param>
        /// <returns>Cached or Generated SolidColorBrush</returns>
        public static SolidColorBrush FindSolidBrush(byte red, byte green, byte blue)
        {
            return WpfHelper.GetCachedBrush(red, green, blue, 255);
        }

        /// <summary>
        /// Find a Frozen WPF Solid Brush for Colour.
        /// </summary>
        /// <param name="brushColour">Colour to match</param>
        /// <returns>Cached or Generated SolidColorBrush</returns>
        public static SolidColorBrush FindSolidBrush(System.Drawing.Color brushColour)
        {
            return WpfHelper.GetCachedBrush(brushColour.R, brushColour.G, brushColour.B, brushColour.A);
        }
        /// <summary>
        /// Find a Frozen WPF Solid Brush for Colour.
        /// </summary>
        /// <param name="brushColour">Colour to match</param>
        /// <returns>Cached or Generated SolidColorBrush</returns>
        public static SolidColorBrush FindSolidBrush(Color brushColour)
        {
            return WpfHelper.GetCachedBrush(brushColour.R, brushColour.G, brushColour.B, brushColour.A);
        }

        /// <summary>
        /// Find a Frozen WPF Solid Brush for Colour.
        /// </summary>
        /// <param name="red">Red component</param>
        /// <param name="green">Green component</param>
        /// <param name="blue">Blue component</param>
        /// <param name="alpha">Alpha component</param>
        /// <returns>Cached or Generated SolidColorBrush</returns>
        public static SolidColorBrush FindSolidBrush(byte red, byte green, byte blue, byte alpha)
        {
            return WpfHelper.GetCachedBrush(red, green, blue, alpha);
        }
        /// <summary>
        /// Find a WPF Frozen Pen for Rendering.
        /// </summary>
        /// <param name="penColour">Border Colour to use.</param>
        /// <param name="width">Line thickness </param>
        /// <param name="style">Border style of the line.</param>
        /// <returns>Corresponding pen (or a newly created one if needed).</returns>
        public static Pen FindPen(Color penColour, double width, M.BorderStyleEnum style)
        {
            Pen pen;
            // The key combines thickness, packed ARGB colour and style, so each distinct
            // combination is cached once and reused.
            PenKey key = new PenKey();
            key.PenThickness = width;
            key.PenColour = PageDrawingHelper.EncodeColour(penColour.R, penColour.G, 
                penColour.B, penColour.A);
            key.PenStyle = EncodeBorderStyle(style);
            // The cache is static and unlocked, and entries are never removed, so it grows with
            // each new pen combination.
            if (_cachedPens.TryGetValue(key, out pen) == false)
            {
                pen = new Pen(FindSolidBrush(penColour), width);
                if (key.PenStyle == 1) //dash
                {
                    pen.DashStyle = PageDrawingHelper.DashedLineStyle;
                }
                else if (key.PenStyle == 2) // dot
                {
                    pen.DashStyle = PageDrawingHelper.DottedLineStyle;
                }
                else
                {
                    pen.DashStyle = System.Windows.Media.DashStyles.Solid;
                }
                // Square caps extend each dash by half the thickness at both ends, which also
                // makes the zero-length dot visible.
                pen.EndLineCap = PenLineCap.Square;
                pen.StartLineCap = PenLineCap.Square;
                pen.Freeze();
                _cachedPens[key] = pen;
            }
            return pen;
        }
        /// <summary>
        /// Encode the given colour to match our key storage format.
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        private static UInt32 EncodeColour (byte red, byte green, byte blue, byte alpha)
        {
            // Packs as ARGB: alpha 255, red 16, green 32, blue 48 gives 0xFF102030.
            return ((UInt32)alpha << 24) | ((UInt32)red << 16) | ((UInt32)green << 8) | ((UInt32)blue);
        }
        /// <summary>
        /// Encode the BorderStyle as fitting the internal representation of 'Style' for 
        /// Pen drawing.
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        private static UInt32 EncodeBorderStyle (M.BorderStyleEnum style)
        {
            UInt32 encoded = 0;
            switch (style)
            {
                case M.BorderStyleEnum.Dashed:
                    encoded = 1;
                    break;
                case M.BorderStyleEnum.Dotted:
                    encoded = 2;
                    break;
                default:
                    break;
            }
            return encoded;
        }
        #endregion
        #region Geometry Calcuations

        /// <summary>
        /// Get the path of a simple rectangular geometry
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public static Geometry GetRectanglePath(Rect bounds)
        {
            return new RectangleGeometry(bounds);
        }


        /// <summary>
        /// Get the path of a frilleted rectangular geometry.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Geometry GetFilletedRectanglePath(Rect bounds, double offset)
        {
            return new RectangleGeometry(bounds, offset, offset);
        }
        /// <summary>
        /// Get the path of a chamferened rectangular geometry.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Geometry GetChamferedRectanglePath(Rect bounds, double offset)
        {
            List<PathSegment> ltError = new List<PathSegment>(7);
            ltError.Add(new LineSegment(new Point(bounds.Left + offset, bounds.Top),false));
            ltError.Add(new LineSegment(new Point(bounds.Right - offset, bounds.Top),false));
            ltError.Add(new LineSegment(new Point(bounds.Right, bounds.Top + offset),false));
            ltError.Add(new LineSegment(new Point(bounds.Right, bounds.Bottom - offset),false));
            ltError.Add(new LineSegment(new Point(bounds.Right - offset, bounds.Bottom),false));
            ltError.Add(new LineSegment(new Point(bounds.Left + offset, bounds.Bottom),false));
            ltError.Add(new LineSegment(new Point(bounds.Left, bounds.Bottom - offset),false));

            List<PathFigure> plPathData = new List<PathFigure>(1);
            Point ptStart = new Point(bounds.Left, bounds.Top + offset);
            plPathData.Add(new PathFigure(ptStart, ltError, true));
            return new PathGeometry(plPathData, FillRule.EvenOdd, null);
        }

        /// <summary>
        /// Get the path for drawing a rectangle with scalloped edges
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Geometry GetScallopedRectanglePath(Rect bounds, double offset)
        {
            List<PathSegment> ltError = new List<PathSegment>(7);
            // Each corner is a quarter arc of radius offset swept counterclockwise, so it curves
            // inward instead of rounding outward.
            ltError.Add(new ArcSegment(
                new Point(bounds.Left + offset, bounds.Top),
                new Size(offset, offset), 90.0,false, 
                SweepDirection.Counterclockwise,true));
            ltError.Add(new LineSegment(new Point(bounds.Right - offset, bounds.Top),false));
            ltError.Add(new ArcSegment(
                new Point(bounds.Right, bounds.Top + offset), 
                new Size(offset, offset), 90.0, false,
                SweepDirection.Counterclockwise,true));
            ltError.Add(new LineSegment(new Point(bounds.Right, bounds.Bottom - offset), false));
            ltError.Add(new ArcSegment(
                new Point(bounds.Right - offset, bounds.Bottom),
                new Size(offset, offset), 90.0, false, 
                SweepDirection.Counterclockwise, true));
            ltError.Add(new LineSegment(new Point(bounds.Left + offset, bounds.Bottom), false));
            ltError.Add(new ArcSegment(
                new Point(bounds.Left, bounds.Bottom - offset),
                new Size(offset, offset), 90.0, false, 
                SweepDirection.Counterclockwise, true));

            List<PathFigure> plPathData = new List<PathFigure>(1);
            Point ptStart = new Point(bounds.Left, bounds.Top + offset);
            plPathData.Add(new PathFigure(ptStart, ltError, true));
            return new PathGeometry(plPathData, FillRule.EvenOdd, null);
        }
        #endregion
        #region Image Helpers

        /// <summary>
        /// Get the repeat across span for the repeating Page image.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="image"></param>
        /// <param name="repeatX"></param>
        /// <param name="repeatY"></param>
        public static void GetImageTileRepeatCounts(Rect bounds, M.PageImage image, 
            out int repeatX, out int repeatY)
        {
            int iDestFraction = 0;                
            // When partial tiles are allowed, one extra tile covers the leftover; a 250-wide area
            // with 100-wide samples gives 2 whole tiles, or 3.
            if (image.DisplayWholeTiles == false)
            {
                iDestFraction = 1;
            }
            switch (image.Repeat)
            {
                case M.ImageRepeat.Repeat:
                    repeatX = (int)Math.Floor(bounds.Width / image.SamplesW) + iDestFraction;
                    repeatY = (int)Math.Floor(bounds.Height / image.SamplesH) + iDestFraction;
                    break;
                case M.ImageRepeat.RepeatX:
                    repeatX = (int)Math.Floor(bounds.Width / image.SamplesW) + iDestFraction;
                    repeatY = 1;
                    break;
                case M.ImageRepeat.RepeatY:
                    repeatY = (int)Math.Floor(bounds.Height / image.SamplesH) + iDestFraction;
                    repeatX = 1;
                    break;
                default:
                    repeatX = 1;
                    repeatY = 1;
                    break;
            }
            // At least one tile is always returned in each direction, even when the image is
            // larger than the bounds.
            repeatX = Math.Max(repeatX, 1);
            repeatY = Math.Max(repeatY, 1);
        }
        /// <summary>
        /// Get the left and top nominates for the image alignment type
        /// </summary>
        /// <param name="initialLeft"></param>
        /// <param name="initialTop"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="centreX"></param>
        /// <param name="centreY"></param>
        /// <param name="image"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        public static void GetImageLeftAndTop(double initialLeft, double initialTop,
            double width, double height, double centreX, double centreY, M.PageImage image, 
            ref double left, ref double top)
        {
            // Only the axes an alignment names are changed; the other coordinate keeps the value
            // passed in through ref, and TopLeft falls to the default.
            switch (image.Alignment)
            {
                case M.ImageAlignment.TopCentre:
                    left = centreX - (image.SamplesW / 2);
                    break;
                case M.ImageAlignment.TopRight:
                    left = left + width - image.SamplesW;
                    break;
                case M.ImageAlignment.MiddleLeft:
                    top = centreY - (image.SamplesH / 2);
                    break;
                case M.ImageAlignment.Centre:
                    top = centreY - (image.SamplesH / 2);
                    left = centreX - (image.SamplesW / 2);
                    break;
                case M.ImageAlignment.MiddleRight:
                    left = left + width - image.SamplesW;
                    top = centreY - (image.SamplesH / 2);
                    break;
                case M.ImageAlignment.BottomLeft:
                    top = top + height - image.SamplesH;
                    break;
                case M.ImageAlignment.BottomCentre:
                    left = centreX - (image.SamplesW / 2);
                    top = top + height - image.SamplesH;
                    break;
                case M.ImageAlignment.BottomRight:
                    left = left + width - image.SamplesW;
                    top = top + height - image.SamplesH;
                    break;
                default:
                    break;
            }
           // The initial offset is added after alignment, so it shifts the aligned position
           // instead of replacing it.
           if (initialLeft  != 0)
            {
                left += initialLeft;
            }
            if (initialTop != 0)
            {
                top += initialTop;
            }
        }
        #endregion
        #region General helper Functions
        /// <summary>
        /// Test whether the item is exactly a page rectangle (not a derived type).
        /// </summary>
        /// <param name="pi1"></param>
        /// <returns></returns>
        internal static bool IsStrictlyPageRectangle(M.PageItem pi1)
        {
            // An exact type check excludes subclasses that a plain type test would accept.
            return pi1.GetType() == typeof(M.PageRectangle);
        }
        /// <summary>
        /// Perform precision test on items which may be Rectangles which on the
        /// page-raster are the same (allow for rounding errors accumulated in the 
        /// page compaction process).
        /// </summary>
        public static bool AreRectsNearEqual(Rect rect1, Rect rect2, double tolerance)
        {
            return Tolerance.IsNearEqual(rect1.Left, rect2.Left, tolerance) &&
                   Tolerance.IsNearEqual(rect1.Top, rect2.Top, tolerance) &&
                   Tolerance.IsNearEqual(rect1.Right, rect2.Right, tolerance) &&
                   Tolerance.IsNearEqual(rect1.Bottom, rect2.Bottom, tolerance) &&
                   Tolerance.IsNearEqual(rect1.Width, rect2.Width, tolerance) &&
                   Tolerance.IsNearEqual(rect1.Height, rect2.Height, tolerance);
        }
        #endregion
        #region Structures
        /// <summary>
        /// Thickness values within 0.0001 compare as equal, then style, then colour decides the
        /// order, so near-equal widths hit the same cached pen.
        /// </summary>
        private struct PenKey : IComparable<PenKey>
        {
            public double PenThickness;
            public UInt32 PenStyle;
            public UInt32 PenColour;

            public int CompareTo(PenKey Rhs)
            {
                int res = 0;
                //Thicknesses if equal to precision,...
                if (Math.Abs(this.PenThickness - Rhs.PenThickness) < 0.0001)
                {
                    if (this.PenStyle == Rhs.PenStyle)
                    {
                        if (this.PenColour < Rhs.PenColour)
                        {
                            res = -1;
                        }
                        else if (this.PenColour > Rhs.PenColour)
                        {
                            res = 1;
                        }
                    }
                    else
                    {
                        res = (this.PenStyle < Rhs.PenStyle ? -1 : 1);
                    }
                }
                else
                {
                    res = (this.PenThickness < Rhs.PenThickness ? -1 : 1);
                }
                return res;
            }
        }

        #endregion
        #region Private Data Members

        /// <summary>
        /// Resource dash style
        /// </summary>
        private static DashStyle _dashedLineStyle;
        /// <summary>
        /// Resource dot style
        /// </summary>
        private static DashStyle _dottedLineStyle;
            /// <summary>
        /// Indicates the area of the page chosen by the page layout to show
        /// the printable area.
        /// </summary>
        private static Pen _pageImageableAreaPen;
        /// <summary>
        /// Indexed cache of all pens previously determined.
        /// Supports borders and outlines.
        /// </summary>
        private static SortedDictionary<PenKey, Pen> _cachedPens = new SortedDictionary<PenKey, Pen>();

        #endregion
    }
}
