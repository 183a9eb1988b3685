/*
 * Draws report elements onto one PDF page through a single XGraphics created for that page: lines,
 * borders with regular, filleted, chamfered or scalloped corners, solid and gradient fills,
 * images, simple shapes and text. The Add* methods turn StyleInfo values into PdfSharpCore pens,
 * brushes and fonts. Borders are split into per-edge AddLine calls, which pick a path builder by
 * corner style and edge, and draw double borders as two strokes, each a third of the width, offset
 * outward and inward. Clipping, rotation and image transforms are wrapped in XGraphics
 * Save/Restore so they do not carry over into later drawing. Non-WPF images are re-encoded
 * according to ImageQualityLevel and cached as XImage in a static dictionary shared by all
 * instances until FlushImageCache. Hyperlinks become web-link annotations whose rectangles are
 * flipped into PDF bottom-up coordinates and given a zero-width border.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Windows;

using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Annotations;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Class representing all elements on a PDF page.
    /// </summary>
    /// <remarks>
    /// In case a certain XGraphicsMeasureUnits has been specified, make sure to use XGraphics.Save() and .Restore()
    /// around all calls made in this class, as they all use "default" units for PdfSharp.
    /// </remarks>
    internal class PdfElements
    {
        #region Constants

        /// <summary>
        /// Starting value for WpfDrawingOutputResolution; it lies within the 50 to 600 range that
        /// the property setter enforces.
        /// </summary>
        public const int DefaultWpfDrawingOutputResolution = 200;
        /// <summary>
        /// Marker value for ImageQualityLevel: the setter stores any negative value as this. While
        /// it is in effect, JPEG bytes are embedded unchanged and other formats are re-encoded with
        /// a quality parameter of 80 (see CompressImageAccordingToQualityLevel).
        /// </summary>
        public const int UseDefaultImageQuality = -1;

        #endregion

        #region Members

        /// <summary>
        /// Page this instance draws on. It is also the target for web-link annotations, and its
        /// height is used to flip link rectangles into PDF page coordinates.
        /// </summary>
        private PdfPage _pdfPage;
        /// <summary>
        /// Created once from _pdfPage in the constructor and used for every draw call. Clip,
        /// transform and rotation changes made on it are undone through Save/Restore inside the
        /// method that made them.
        /// </summary>
        private XGraphics _xGraphics;
        private const double _rads = -1.5722222222222222;
        
        /// <summary>
        /// Static, so one cache serves every PdfElements instance and every page drawn in the
        /// process. AddImage adds an entry when no matching ImageKey built from the image bytes is
        /// present. Entries stay until FlushImageCache disposes and removes them.
        /// </summary>
        private static Dictionary<ImageKey, XImage> _cachedImages = new Dictionary<ImageKey, XImage>();

        /// <summary>
        /// Backing field for WpfDrawingOutputResolution; the property only lets values from 50 to
        /// 600 through.
        /// </summary>
        private int _wpfDrawingOutputResolution = DefaultWpfDrawingOutputResolution;
        /// <summary>
        /// After the setter clamps it, this holds -1 or a value from 0 to 100. It is passed to
        /// CompressImageAccordingToQualityLevel for every non-WPF image.
        /// </summary>
        private int _imageQualityLevel = UseDefaultImageQuality; // -1 means that the image quality should be determined by the PDF-Sharp engine itself

        #endregion

        #region Constructors

        /// <summary>
        /// Binds the instance to a single page; the XGraphics obtained here is the only drawing
        /// surface the instance uses.
        /// </summary>
        internal PdfElements(PdfPage pdfPage)
        {
            _pdfPage = pdfPage;
            _xGraphics = XGraphics.FromPdfPage(pdfPage);
        }
 
        #endregion

        #region Properties

        /// <summary>
        /// Returns the XGraphics instance related to the PDF (page) that is drawn.
        /// </summary>
        /// <value>The graphics.</value>
        public XGraphics Graphics
        {
            get
            {
                return _xGraphics;
            }
        }

        /// <summary>
        /// Determines the outputresolution of WPFDrawings (i.e. vector images like charts).
        /// </summary>
        public int WpfDrawingOutputResolution
        {
            get
            {
                return _wpfDrawingOutputResolution;
            }
            set
            {
                // Assigning the current value returns without validation. Any other value outside
                // 50..600 throws and leaves the old value in place.
                if (_wpfDrawingOutputResolution != value)
                {
                    if (value < 50 || value > 600)
                    {
                        throw new ArgumentOutOfRangeException("WpfDrawingOutputResolution", Resources.EngineResourceHelper.GetResourceString("RDLEngine_PdfElements_RangeException"));
                    }

                    _wpfDrawingOutputResolution = value;
                }
            }
        }

        /// <summary>
        /// Determines lossless (0) .. best quality jpeg (100).
        /// The image will only be recompressed if the engine think it's worth the efford, otherwise the original image is used, regardless of this setting.
        /// If the image is bigger than 32k pixels in one of it´s dimensions it´s scaled to be below 32 whatever the quality setting.
        /// </summary>
        public int ImageQualityLevel
        {
            get
            {
                return _imageQualityLevel;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: for example 150 is stored
                // as 100, and -5 as UseDefaultImageQuality (-1).
                if (_imageQualityLevel != value)
                {
                    if (value < 0)
                    {
                        _imageQualityLevel = UseDefaultImageQuality;
                    }
                    else if (value > 100)
                    {
                        _imageQualityLevel = 100;
                    }
                    else
                    {
                        _imageQualityLevel = value;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Flushes the image cache so that pictures will be inserted again on next PDF creation.
        /// </summary>
        internal static void FlushImageCache()
        {
            // Disposes every cached XImage before clearing. Because the dictionary is static, this
            // drops images cached by all instances, and later AddImage calls load images from
            // their bytes again.
            foreach (XImage image in _cachedImages.Values)
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
            _cachedImages.Clear();
        }

        /// <summary>
        /// Draws a plain segment using only the top border's width, colour and style from
        /// styleInfo; the other three border settings are ignored.
        /// </summary>
        internal void AddLine(float startX, float startY, float endX, float endY, StyleInfo styleInfo)
        {
            AddLine(startX, startY, endX, endY, styleInfo.BWidthTop, styleInfo.BColorTop, styleInfo.BStyleTop, LineIntent.Line);
        }

        /// <summary>
        /// Convenience overload with no mitre holdback at either end.
        /// </summary>
        internal void AddLine(float startX, float startY, float endX, float endY, float width, Color colour, BorderStyleEnum lineStyle, LineIntent lineIntent)
        {
            AddLine(startX, startY, endX, endY, width, colour, lineStyle, lineIntent, false, false);
        }

        /// <summary>
        /// Passes Regular corners and a zero corner offset, so the resulting path is a straight
        /// segment between the given points.
        /// </summary>
        internal void AddLine(float startX, float startY, float endX, float endY, float width, Color colour, BorderStyleEnum lineStyle, LineIntent lineIntent, bool mitreHoldback1, bool mitreHoldback2)
        {
            AddLine(startX, startY, endX, endY, width, colour, lineStyle, CornerStyle.Regular, 0f, lineIntent, mitreHoldback1, mitreHoldback2);
        }

        /// <summary>
        /// Builds the pen and adjusts caps and joins for rectangle edges and corner styles. It then
        /// draws either one path or, for double borders wider than 1, two thinner parallel paths.
        /// It returns without drawing when CreatePen yields no pen because the colour is empty.
        /// </summary>
        internal void AddLine(float startX, float startY, float endX, float endY, float width, Color colour, BorderStyleEnum lineStyle, CornerStyle cornerStyle, float cornerOffset, LineIntent lineIntent, bool mitreHoldback1, bool mitreHoldback2)
        {
            XPen pen = CreatePen(width, colour, lineStyle);

            if (pen == null)
            {
                return;
            }
            
            if (lineIntent != LineIntent.Line)
            {
                // For the edges of a rectangle the lines are joined with a mitre, and solid lines
                // get square caps so that horizontal and vertical lines meet without gaps.
                pen.LineJoin = XLineJoin.Miter;

                if (pen.DashStyle == XDashStyle.Solid)
                {
                    pen.LineCap = XLineCap.Square;
                }
            }
            XGraphicsPath path;

            // Holds one third of the border width: a double border is drawn as two strokes of
            // width/3 whose centre lines are shifted by width/3 outward and inward. Example: width
            // 3 gives pen width 1 with centres at -1 and +1, so the strokes cover -1.5..-0.5 and
            // 0.5..1.5, a band of 3 with a gap of 1 in the middle.
            float halfBorderWidth = width/3;
            float outerCornerOffset = 0;
            float innerCornerOffset = 0;

            // The outer and inner strokes of a double border get different corner offsets so the
            // two parallel lines stay concentric around the corner; a single stroke uses
            // cornerOffset directly.
            switch (cornerStyle)
            {
                case CornerStyle.Filleted:
                    // Filleted: the outer radius grows by a third of the width and the inner
                    // radius shrinks by the same amount, clamped at 0. Example: cornerOffset 5 and
                    // width 3 give outer 6 and inner 4.
                    outerCornerOffset = cornerOffset + halfBorderWidth;
                    innerCornerOffset = Math.Max(cornerOffset - halfBorderWidth, 0);

                    pen.LineCap = XLineCap.Flat; // otherwise there'll be gaps in the corners...
                    // Forcing both holdbacks makes CalculateInnerPoints pull the inner stroke in
                    // at each end instead of extending it, whatever the caller passed.
                    mitreHoldback1 = true;
                    mitreHoldback2 = true;

                    break;
                case CornerStyle.Chamfered:
                    // Chamfered: the outer and inner offsets differ from cornerOffset by a sixth
                    // of the width each way. The inner value is not clamped and goes negative for
                    // a small cornerOffset. Example: cornerOffset 6 and width 3 give 6.5 and 5.5.
                    outerCornerOffset = cornerOffset + halfBorderWidth/2;
                    innerCornerOffset = cornerOffset - halfBorderWidth/2;

                    pen.LineCap = XLineCap.Flat; // otherwise there'll be gaps in the corners...
                    mitreHoldback1 = true;
                    mitreHoldback2 = true;

                    break;
                case CornerStyle.Scalloped:
                    // Scalloped keeps the same offset for both strokes; GetScallopedLinePath tells
                    // them apart by its isOuterEdge argument instead.
                    outerCornerOffset = cornerOffset;
                    innerCornerOffset = cornerOffset;

                    pen.LineCap = XLineCap.Flat;
                    pen.LineJoin = XLineJoin.Miter;
                    mitreHoldback1 = true;
                    mitreHoldback2 = true;

                    break;
                // Regular and any other style: no corner shaping, and the mitre flags keep the
                // caller's values.
                default:
                    outerCornerOffset = cornerOffset;
                    innerCornerOffset = cornerOffset;

                    break;
            }

            // Double borders of width 1 or less fall through to a single stroke at full width.
            if (lineStyle == BorderStyleEnum.Double && width > 1)
            {
                // Both strokes of the double border share this reduced pen width.
                pen.Width = halfBorderWidth;

                double xa, ya, xe, ye;
                // The outer stroke is moved away from the rectangle interior and extended at its
                // ends (see CalculateOuterPoints); isOuterEdge true selects the smaller outer
                // scallop shape.
                CalculateOuterPoints(startX, startY, endX, endY, halfBorderWidth, lineIntent, out xa, out ya, out xe, out ye);
                path = GetLinePath(xa, ya, xe, ye, cornerStyle, outerCornerOffset, lineIntent, pen, true);
                _xGraphics.DrawPath(pen, path);

                // The inner stroke is moved toward the interior; each mitre flag decides whether
                // that end is pulled in or extended.
                CalculateInnerPoints(startX, startY, endX, endY, halfBorderWidth, lineIntent, mitreHoldback1, mitreHoldback2, out xa, out ya, out xe, out ye);
                path = GetLinePath(xa, ya, xe, ye, cornerStyle, innerCornerOffset, lineIntent, pen, false);
                _xGraphics.DrawPath(pen, path);
            }
            else
            {
                // Single stroke on the original coordinates at the caller's pen width, using the
                // unadjusted cornerOffset.
                path = GetLinePath(startX, startY, endX, endY, cornerStyle, cornerOffset, lineIntent, pen, false);
                _xGraphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Returns the line with the correct corners or a straight line without offset.
        /// </summary>
        /// <param name="startX">The x-coordinate for the start of the line.</param>
        /// <param name="startY">The y-coordinate for the start of the line.</param>
        /// <param name="endX">The x-coordinate for the end of the line.</param>
        /// <param name="endY">The y-coordinate for the end of the line.</param>
        /// <param name="cornerStyle"></param>
        /// <param name="cornerOffset"></param>
        /// <param name="lineIntent"></param>
        /// <param name="pen"></param>
        /// <param name="isOuterEdge"></param>
        /// <returns></returns>
        private static XGraphicsPath GetLinePath(double startX, double startY, double endX, double endY, CornerStyle cornerStyle, float cornerOffset, LineIntent lineIntent, XPen pen, bool isOuterEdge)
        {
            XGraphicsPath path;

            // Plain lines ignore corner style. On rectangle edges, shaped corners are built only
            // on the top and bottom edges, which carry both corners of their side. Filleted left
            // and right edges are shortened by the offset at each end to meet those arcs.
            // Chamfered and scalloped side edges get a null path here, because AddBorder draws
            // those sides itself rather than through AddLine.
            if (lineIntent == LineIntent.Line)
            {
                path = GetStraightLinePath(startX, startY, endX, endY);
            }
            else
            {
                switch (cornerStyle)
                {
                    case CornerStyle.Filleted:
                        // uses arc
                        if (lineIntent == LineIntent.TopEdge || lineIntent == LineIntent.BottomEdge)
                        {
                            path = GetFilletedLinePath(startX, startY, endX, endY, cornerOffset, lineIntent);
                        }
                        else
                        {
                            // Example: a left edge from (0,0) to (0,100) with offset 10 becomes
                            // the segment (0,10)-(0,90).
                            path = GetStraightLinePath(startX, startY + cornerOffset, endX, endY - cornerOffset);
                        }
                        break;
                    case CornerStyle.Chamfered:
                        // adds 45 degree angle
                        if (lineIntent == LineIntent.TopEdge || lineIntent == LineIntent.BottomEdge)
                        {
                            path = GetChamferedLinePath(startX, startY, endX, endY, cornerOffset, lineIntent, pen);
                        }
                        else
                        {
                            path = null;
                        }
                        break;
                    case CornerStyle.Scalloped:
                        // uses arc
                        if (lineIntent == LineIntent.TopEdge || lineIntent == LineIntent.BottomEdge)
                        {
                            path = GetScallopedLinePath(startX, startY, endX, endY, cornerOffset, lineIntent, pen, isOuterEdge);
                        }
                        else
                        {
                            path = null;
                        }
                        break;
                    default:
                        path = GetStraightLinePath(startX, startY, endX, endY);
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// Wraps one segment in a new path so that every caller can draw through DrawPath.
        /// </summary>
        private static XGraphicsPath GetStraightLinePath(double startX, double startY, double endX, double endY)
        {
            XGraphicsPath path = new XGraphicsPath();
            path.AddLine(startX, startY, endX, endY);

            return path;
        }

        /// <summary>
        /// Builds the two rounded corners of a top or bottom edge as quarter arcs of radius offset.
        /// Both arcs sit in one figure, so the link from the first arc's end to the second arc's
        /// start forms the straight middle of the edge. A zero offset gives a plain segment.
        /// </summary>
        private static XGraphicsPath GetFilletedLinePath(double startX, double startY, double endX, double endY, double offset, LineIntent lineIntent)
        {
            XGraphicsPath path = new XGraphicsPath();

            if (offset != 0)
            {
                // Arc bounding boxes are squares of side 2*offset placed inside the corner. Angles
                // are in degrees with y pointing down, so a sweep from 180 to 270 runs from the
                // left point of the circle up to its top point.
                double arc = 2*offset;

                if (lineIntent == LineIntent.TopEdge)
                {
                    // Top edge: the start arc runs from (startX, startY+offset) to (startX+offset,
                    // startY), and the end arc runs from (endX-offset, endY) to (endX,
                    // endY+offset).
                    path.AddArc(startX, startY, arc, arc, 180, 90);
                    path.AddArc(endX - arc, endY, arc, arc, 270, 90);
                }
                else
                {
                    // The bottom edge mirrors the top: boxes sit above the line and sweeps are
                    // negative, so the corners curve upward into the side edges.
                    path.AddArc(startX, startY - arc, arc, arc, 180, -90);
                    path.AddArc(endX - arc, endY - arc, arc, arc, 90, -90);
                }
            }
            else
            {
                // if offset is 0, will create a straight line between the start and end point
                path = GetStraightLinePath(startX, startY, endX, endY);
            }

            return path;
        }

        /// <summary>
        /// Builds the cut corners of a top or bottom edge. At each end it adds a short vertical
        /// stub on the side and a 45-degree diagonal from offset down the side to offset along the
        /// edge. The straight edge comes from the link between the two diagonals in the same
        /// figure.
        /// </summary>
        private static XGraphicsPath GetChamferedLinePath(double startX, double startY, double endX, double endY, double offset, LineIntent lineIntent, XPen pen)
        {
            XGraphicsPath path = new XGraphicsPath();
            bool isTop = lineIntent == LineIntent.TopEdge;

            // The stub reaches past the chamfer start by half the pen width times
            // DrawLineHelper.Sin45. AddBorder computes the same kind of amount from the top and
            // bottom border widths for GetChamferedLineBorderExtents.
            double extendedOffset = offset + (pen.Width/2)*DrawLineHelper.Sin45;

            // isTop flips every vertical displacement: a top edge extends downward (+y) and a
            // bottom edge extends upward (-y).
            path.AddLine(startX, startY + (isTop ? extendedOffset : -extendedOffset), startX, startY + (isTop ? offset : -offset));
            path.AddLine(startX, startY + (isTop ? offset : -offset), startX + offset, startY);

            path.AddLine(endX - offset, endY, endX, endY + (isTop ? offset : -offset));
            path.AddLine(endX, endY + (isTop ? offset : -offset), endX, endY + (isTop ? extendedOffset : -extendedOffset));

            return path;
        }

        /// <summary>
        /// Selects the scallop builder. A zero offset gives a straight segment, the outer stroke of
        /// a double border gets smaller arcs, and inner or single strokes get arcs of radius
        /// offset.
        /// </summary>
        private static XGraphicsPath GetScallopedLinePath(double startX, double startY, double endX, double endY, double offset, LineIntent lineIntent, XPen pen, bool isOuterEdge)
        {
            XGraphicsPath path;
            bool isTop = lineIntent == LineIntent.TopEdge;
            // The stub end point lies half the pen width past the arc start, so the corner stroke
            // continues a little way down the side.
            double extendedOffset = offset + (pen.Width/2);

            if (offset == 0)
            {
                path = GetStraightLinePath(startX, startY, endX, endY);
            }
            else if (isOuterEdge)
            {
                path = GetScallopedOuterLinePath(startX, startY, endX, endY, offset, extendedOffset, isTop, pen);
            }
            else
            {
                path = GetScallopedInnerOrSingleLinePath(startX, startY, endX, endY, offset, extendedOffset, isTop, pen);
            }

            return path;
        }

        /// <summary>
        /// Builds concave quarter circles of radius offset centred on the edge's two corner points,
        /// with short vertical stubs at both ends, all in one figure. For a top edge the start arc
        /// runs from (startX, startY+offset) to (startX+offset, startY), and the end arc from
        /// (endX-offset, endY) to (endX, endY+offset).
        /// </summary>
        private static XGraphicsPath GetScallopedInnerOrSingleLinePath(double startX, double startY, double endX, double endY, double offset, double extendedOffset, bool isTop, XPen pen)
        {
            XGraphicsPath path = new XGraphicsPath();

            double arcSize = offset*2;

            path.AddLine(startX, startY + (isTop ? extendedOffset : -extendedOffset), startX, startY + (isTop ? offset : -offset));

            if (isTop)
            {
                path.AddArc(startX - offset, startY - offset, arcSize, arcSize, 90, -90);
                path.AddArc(endX - offset, endY - offset, arcSize, arcSize, 180, -90);
            }
            else
            {
                // Bottom edge: the sweeps are positive, so the start arc runs from (startX,
                // startY-offset) to (startX+offset, startY), and the end arc from (endX-offset,
                // endY) to (endX, endY-offset).
                path.AddArc(startX - offset, startY - offset, arcSize, arcSize, 270, 90);
                path.AddArc(endX - offset, endY - offset, arcSize, arcSize, 180, 90);
            }

            path.AddLine(endX, startY + (isTop ? offset : -offset), endX, endY + (isTop ? extendedOffset : -extendedOffset));

            return path;
        }

        /// <summary>
        /// Outer stroke of a double scalloped border. It uses arcs of the reduced radius offset -
        /// 2*pen width, shifted toward the rectangle, plus an explicit straight segment between the
        /// two corner stations.
        /// </summary>
        private static XGraphicsPath GetScallopedOuterLinePath(double startX, double startY, double endX, double endY, double offset, double extendedOffset, bool isTop, XPen pen)
        {
            XGraphicsPath path = new XGraphicsPath();
            double arcOverlap = 2*pen.Width;

            // Example for a top edge with offset 10 and pen width 1: arcOverlap is 2 and arcSize
            // 16 (radius 8). The start arc box is at (startX-6, startY-6), so its centre is
            // (startX+2, startY+2) and it runs from (startX+2, startY+10) to (startX+10,
            // startY+2). When offset is 2*pen width or less, the size is zero or negative.
            double arcSize = 2*(offset - arcOverlap);

            path.AddLine(startX, startY + (isTop ? extendedOffset : -extendedOffset), startX, startY + (isTop ? offset : -offset));

            if (isTop)
            {
                path.AddArc(startX - offset + 2*arcOverlap, startY - offset + 2*arcOverlap, arcSize, arcSize, 90, -90);
                // Straight part of the edge between the two corner stations, each one offset in
                // from its end of the edge.
                path.AddLine(startX + offset, startY, endX - offset, endY);
                path.AddArc(endX - offset, endY - offset + 2*arcOverlap, arcSize, arcSize, 180, -90);
            }
            else
            {
                path.AddArc(startX - offset + 2*arcOverlap, startY - offset, arcSize, arcSize, 270, 90);
                path.AddLine(startX + offset, startY, endX - offset, endY);
                path.AddArc(endX - offset, endY - offset, arcSize, arcSize, 180, 90);
            }

            path.AddLine(endX, startY + (isTop ? offset : -offset), endX, endY + (isTop ? extendedOffset : -extendedOffset));

            return path;
        }

        /// <summary>
        /// Returns null when the colour is empty; callers treat that as nothing to draw. Dashed and
        /// Dotted map to PDF dash patterns. Every other style, including Double and None, gives a
        /// solid pen at the given width.
        /// </summary>
        private static XPen CreatePen(float width, Color colour, BorderStyleEnum lineStyle)
        {
            if (colour.IsEmpty)
            {
                return null;
            }

            XPen pen = new XPen(XColor.FromArgb(colour.ToArgb()), width);

            switch (lineStyle)
            {
                case BorderStyleEnum.Dashed:
                {
                    pen.DashStyle = XDashStyle.Dash;
                    break;
                }
                case BorderStyleEnum.Dotted:
                {
                    pen.DashStyle = XDashStyle.Dot;
                    break;
                }
                case BorderStyleEnum.Solid:
                default:
                {
                    pen.DashStyle = XDashStyle.Solid;
                    break;
                }
            }

            return pen;
        }

        /// <summary>
        /// Returns true if mitring should occur on the left hand side of the rectangle.
        /// </summary>
        private static bool MitreOnLeft(StyleInfo styleInfo)
        {
            // These four helpers supply the mitre flags for AddLine. A neighbouring side with any
            // border style other than None makes the inner stroke of a double border pull in at
            // that end.
            return styleInfo.BStyleLeft != BorderStyleEnum.None;
        }

        /// <summary>
        /// Returns true if mitring should occur on the right hand side of the rectangle.
        /// </summary>
        private static bool MitreOnRight(StyleInfo styleInfo)
        {
            return styleInfo.BStyleRight != BorderStyleEnum.None;
        }

        /// <summary>
        /// Returns true if mitring should occur on the top of the rectangle.
        /// </summary>
        private static bool MitreOnTop(StyleInfo styleInfo)
        {
            return styleInfo.BStyleTop != BorderStyleEnum.None;
        }

        /// <summary>
        /// Returns true if mitring should occur on the bottom of the rectangle.
        /// </summary>
        public static bool MitreOnBottom(StyleInfo styleInfo)
        {
            return styleInfo.BStyleBottom != BorderStyleEnum.None;
        }

        /// <summary>
        /// Moves a segment's end points outward from the rectangle by offset, both perpendicular to
        /// the edge and along it past each end. Example: TopEdge (10,20)-(110,20) with offset 1
        /// gives (9,19)-(111,19).
        /// </summary>
        private static void CalculateOuterPoints(double startX, double startY, double endX, double endY,
            double offset, LineIntent intent, out double startXAdjust, out double startYAdjust, out double endXAdjust, out double endYAdjust)
        {
            switch (intent)
            {
                case LineIntent.TopEdge:
                    {
                        startXAdjust = startX - offset;
                        startYAdjust = startY - offset;
                        endXAdjust = endX + offset;
                        endYAdjust = endY - offset;
                    }
                    break;
                case LineIntent.LeftEdge:
                    {
                        startXAdjust = startX - offset;
                        startYAdjust = startY - offset;
                        endXAdjust = endX - offset;
                        endYAdjust = endY + offset;
                    }
                    break;
                case LineIntent.RightEdge:
                    {
                        startXAdjust = startX + offset;
                        startYAdjust = startY - offset;
                        endXAdjust = endX + offset;
                        endYAdjust = endY + offset;
                    }
                    break;
                case LineIntent.BottomEdge:
                    {
                        startXAdjust = startX - offset;
                        startYAdjust = startY + offset;
                        endXAdjust = endX + offset;
                        endYAdjust = endY + offset;
                    }
                    break;
                default:
                    {
                        // A free line has no inside, so it is only shifted sideways by offset
                        // along the segment's normal.
                        startXAdjust = startX;
                        startYAdjust = startY;
                        endXAdjust = endX;
                        endYAdjust = endY;
                        OffsetLineSegmentPerpendicular(offset, ref startXAdjust, ref startYAdjust, ref endXAdjust, ref endYAdjust);
                    }
                    break;
            }
        }

        /// <summary>
        /// Counterpart of CalculateOuterPoints. It shifts the segment toward the interior, and
        /// pulls each end in by offset when its mitre flag is set or extends it by offset
        /// otherwise. Example: TopEdge (10,20)-(110,20) with offset 1 gives (11,21)-(109,21) when
        /// both flags are set, and (9,21)-(111,21) when both are clear.
        /// </summary>
        private static void CalculateInnerPoints(double startX, double startY, double endX, double endY,
            double offset, LineIntent intent, bool mitre, bool mitre2, out double startXAdjust, out double startYAdjust, out double endXAdjust, out double endYAdjust)
        {
            switch (intent)
            {
                case LineIntent.TopEdge:
                    {
                        startXAdjust = mitre ? startX + offset : startX - offset;
                        startYAdjust = startY + offset;
                        endXAdjust = mitre2 ? endX - offset : endX + offset;
                        endYAdjust = endY + offset;
                    }
                    break;
                case LineIntent.LeftEdge:
                    {
                        startXAdjust = startX + offset;
                        startYAdjust = mitre ? startY + offset : startY - offset;
                        endXAdjust = endX + offset;
                        endYAdjust = mitre2 ? endY - offset : endY + offset;
                    }
                    break;
                case LineIntent.RightEdge:
                    {
                        startXAdjust = startX - offset;
                        startYAdjust = mitre ? startY + offset : startY - offset;
                        endXAdjust = endX - offset;
                        endYAdjust = mitre2 ? endY - offset : endY + offset;
                    }
                    break;
                case LineIntent.BottomEdge:
                    {
                        startXAdjust = mitre ? startX + offset : startX - offset;
                        startYAdjust = startY - offset;
                        endXAdjust = mitre2 ? endX - offset : endX + offset;
                        endYAdjust = endY - offset;
                    }
                    break;
                default:
                    {
                        startXAdjust = startX;
                        startYAdjust = startY;
                        endXAdjust = endX;
                        endYAdjust = endY;
                        // The negated offset moves a free line to the opposite side from the one
                        // CalculateOuterPoints uses.
                        OffsetLineSegmentPerpendicular(-offset, ref startXAdjust, ref startYAdjust, ref endXAdjust, ref endYAdjust);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Reciprocally moves two points on a line-segment by a supplied distance.
        /// </summary>
        /// <param name="offset">The distance that the supplied points will be moved, maintaining perpendicularity to their line segment.</param>
        /// <param name="x1">The x-coordinate of the first point of the line segment.</param>
        /// <param name="y1">The y-coordinate of the first point of the line segment.</param>
        /// <param name="x2">The x-coordinate of the last point of the line segment.</param>
        /// <param name="y2">The y-coordinate of the last point of the line segment.</param>
        private static void OffsetLineSegmentPerpendicular(double offset, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            // The shift vector is offset times the unit normal (-dy/len, dx/len). Example:
            // (0,0)-(10,0) with offset 2 gives u=0 and v=2, so both points move to y=2. A
            // zero-length segment makes hyp 0, and every result becomes NaN.
            double xDiff = x2 - x1;
            double yDiff = y2 - y1;
            double hyp = Math.Sqrt(xDiff*xDiff + yDiff*yDiff);
            double ySines = yDiff/hyp;
            double xCosin = xDiff/hyp;
            double u = offset*ySines*-1;
            double v = offset*xCosin;
            x1 = x1 + u;
            y1 = y1 + v;
            x2 = x2 + u;
            y2 = y2 + v;
        }

        /// <summary>
        /// Create and add a filled rectangle
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="colour">The colour.</param>
        internal void AddFillRect(float x, float y, float width, float height, Color colour)
        {
            // Regular corners with a zero offset, so no clipping path is built.
            AddFillRect(x, y, width, height, CornerStyle.Regular, 0f, colour);
        }

        /// <summary>
        /// Create and add a filled rectangle.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="cornerStyle">The style of the corners.</param>
        /// <param name="cornerOffset">The corner offset.</param>
        /// <param name="colour">The colour.</param>
        internal void AddFillRect(float x, float y, float width, float height, CornerStyle cornerStyle, float cornerOffset, Color colour)
        {
            // A solid brush from the given colour's ARGB value; any alpha in the colour is carried
            // into the XColor.
            XBrush brush = new XSolidBrush(XColor.FromArgb(colour.ToArgb()));
            RectangleF pr = new RectangleF(x, y, width, height);

            // The state saved before clipping is restored at the end, so the corner clip applies
            // only to this fill. The whole rectangle is filled and the clip path trims the
            // corners; the test below is the same as ShouldPerformClipping.
            XGraphicsState saveState = _xGraphics.Save();
            if (!pr.IsEmpty && cornerStyle != CornerStyle.Regular && cornerOffset != 0f) // Make clipping path only when needed.
            {
                
                XGraphicsPath path = GetRectanglePath(x, y, width, height, cornerStyle, cornerOffset);
                _xGraphics.IntersectClip(path);
                _xGraphics.DrawRectangle(brush, pr);
            }
            else
            {
                _xGraphics.DrawRectangle(brush, pr);
            }   
            _xGraphics.Restore(saveState);
        }

        /// <summary>
        /// Dispatches to the builder for the corner shape; Regular and any unknown style give a
        /// plain closed rectangle.
        /// </summary>
        private XGraphicsPath GetRectanglePath(float x, float y, float width, float height, CornerStyle cornerStyle, float cornerOffset)
        {
            XGraphicsPath path;

            switch (cornerStyle)
            {
                case CornerStyle.Filleted:
                    path = GetFilletedRectanglePath(x, y, width, height, cornerOffset);
                    break;
                case CornerStyle.Chamfered:
                    path = GetChamferedRectanglePath(x, y, width, height, cornerOffset);
                    break;
                case CornerStyle.Scalloped:
                    path = GetScallopedRectanglePath(x, y, width, height, cornerOffset);
                    break;
                default:
                    path = GetRegularRectanglePath(x, y, width, height);
                    break;
            }

            return path;
        }

        /// <summary>
        /// Three segments plus CloseFigure, which adds the left side back to (x, y).
        /// </summary>
        private XGraphicsPath GetRegularRectanglePath(float x, float y, float width, float height)
        {
            XGraphicsPath path = new XGraphicsPath();

            path.AddLine(x, y, x + width, y);
            path.AddLine(x + width, y, x + width, y + height);
            path.AddLine(x + width, y + height, x, y + height);
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Rounded rectangle traced clockwise from the top-left corner with radius cornerOffset.
        /// Each side is the link between consecutive arcs in the figure, and CloseFigure supplies
        /// the left side.
        /// </summary>
        private XGraphicsPath GetFilletedRectanglePath(float x, float y, float width, float height, float cornerOffset)
        {
            XGraphicsPath path = new XGraphicsPath();

            if (cornerOffset != 0)
            {
                double arcSize = 2*cornerOffset;
                path.AddArc(x, y, arcSize, arcSize, 180, 90);
                path.AddArc(x + width - arcSize, y, arcSize, arcSize, 270, 90);
                path.AddArc(x + width - arcSize, y + height - arcSize, arcSize, arcSize, 0, 90);
                path.AddArc(x, y + height - arcSize, arcSize, arcSize, 90, 90);
                path.CloseFigure();
            }
            else
            {
                // if offset is 0, will create a rectangle without any edge
                path = GetRegularRectanglePath(x, y, width, height);
            }

            return path;
        }

        /// <summary>
        /// One diagonal cut of cornerOffset at each corner, traced clockwise from the top-left; the
        /// sides are the links between cuts. Example: x=0, y=0, width 100, height 50, cornerOffset
        /// 10 start with (0,10)-(10,0) and then (90,0)-(100,10).
        /// </summary>
        private XGraphicsPath GetChamferedRectanglePath(float x, float y, float width, float height, float cornerOffset)
        {
            XGraphicsPath path = new XGraphicsPath();

            if (cornerOffset != 0)
            {
                path.AddLine(x, y + cornerOffset, x + cornerOffset, y);
                path.AddLine(x + width - cornerOffset, y, x + width, y + cornerOffset);
                path.AddLine(x + width, y + height - cornerOffset, x + width - cornerOffset, y + height);
                path.AddLine(x + cornerOffset, y + height, x, y + height - cornerOffset);
                path.CloseFigure();
            }
            else
            {
                // if offset is 0, will create a rectangle without any edge
                path = GetRegularRectanglePath(x, y, width, height);
            }

            return path;
        }

        /// <summary>
        /// Concave corners: each arc is a quarter circle of radius cornerOffset centred on a corner
        /// of the rectangle, swept negatively so it bends inward. The top-left arc runs from (x,
        /// y+cornerOffset) to (x+cornerOffset, y).
        /// </summary>
        private XGraphicsPath GetScallopedRectanglePath(float x, float y, float width, float height, float cornerOffset)
        {
            XGraphicsPath path = new XGraphicsPath();

            if (cornerOffset != 0)
            {
                double arcSize = cornerOffset*2;
                path.AddArc(x - cornerOffset, y - cornerOffset, arcSize, arcSize, 90, -90);
                path.AddArc(x + width - cornerOffset, y - cornerOffset, arcSize, arcSize, 180, -90);
                path.AddArc(x + width - cornerOffset, y + height - cornerOffset, arcSize, arcSize, 270, -90);
                path.AddArc(x - cornerOffset, y + height - cornerOffset, arcSize, arcSize, 0, -90);
                path.CloseFigure();
            }
            else
            {
                // if offset is 0, will create a rectangle without any edge
                path = GetRegularRectanglePath(x, y, width, height);
            }

            return path;
        }

        /// <summary>
        /// Create and add a filled rectangle with a gradient
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="startColour">The colour at the start of the gradient.</param>
        /// <param name="endColour">The color at the end of the gradient.</param>
        /// <param name="gradientType">The type of gradient.</param>
        internal void AddFillGradientRect(float x, float y, float width, float height, Color startColour, Color endColour,
            BackgroundGradientTypeEnum gradientType)
        {
            // Regular corners with a zero offset, so ShouldPerformClipping returns false and no
            // clip is set.
            AddFillGradientRect(x, y, width, height, CornerStyle.Regular, 0f, startColour, endColour, gradientType);
        }

        /// <summary>
        /// Create and add a filled rectangle with a gradient
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="cornerStyle">The style of the corners.</param>
        /// <param name="cornerOffset">The corner offset.</param>
        /// <param name="startColour">The colour at the start of the gradient.</param>
        /// <param name="endColour">The color at the end of the gradient.</param>
        /// <param name="gradientType">The type of gradient.</param>
        internal void AddFillGradientRect(float x, float y, float width, float height, CornerStyle cornerStyle, float cornerOffset, Color startColour, Color endColour,
            BackgroundGradientTypeEnum gradientType)
        {
            // Stays null for gradient types not handled below; such rectangles are left unfilled.
            XBrush brush = null;
            
            RectangleF pr = new RectangleF(x, y, width, height);
            XColor startXColour = XColor.FromArgb(startColour.ToArgb());
            XColor endXColour = XColor.FromArgb(endColour.ToArgb());

            // The clip is set before any brush is used and inside the state restored at the end,
            // so both single and split fills are trimmed to the corner shape.
            bool needsClipping = ShouldPerformClipping(pr, cornerStyle, cornerOffset);
            XGraphicsState saveState = _xGraphics.Save();
            if (needsClipping)
            {
                XGraphicsPath path = GetRectanglePath(x, y, width, height, cornerStyle, cornerOffset);
                _xGraphics.IntersectClip(path);
            }

            switch (gradientType)
            {
                case BackgroundGradientTypeEnum.LeftRight:
                    {
                        brush = new XLinearGradientBrush(pr.ToXRect(), startXColour, endXColour, XLinearGradientMode.Horizontal);
                    }
                    break;
                case BackgroundGradientTypeEnum.TopBottom:
                    {
                        brush = new XLinearGradientBrush(pr.ToXRect(), startXColour, endXColour, XLinearGradientMode.Vertical);
                    }
                    break;
                case BackgroundGradientTypeEnum.Center:
                    {
                        // Radial gradient centred on the rectangle, from a small inner circle of
                        // radius width/20 to a circle through the corners. Example: 200×150 gives
                        // an inner radius of 10 and an outer radius of sqrt(200²+150²)/2 = 125.
                        brush = new XRadialGradientBrush(
                            new XPoint(x + width/2, y + height/2), 
                            new XPoint(x + width/2, y + height/2), 
                            width/20, 
                            Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2))/2, 
                            startXColour, 
                            endXColour);
                    }
                    break;
                case BackgroundGradientTypeEnum.DiagonalLeft:
                    {
                        brush = new XLinearGradientBrush(pr.ToXRect(), startXColour, endXColour, XLinearGradientMode.ForwardDiagonal);
                    }
                    break;
                case BackgroundGradientTypeEnum.DiagonalRight:
                    {
                        brush = new XLinearGradientBrush(pr.ToXRect(), startXColour, endXColour, XLinearGradientMode.BackwardDiagonal);
                    }
                    break;
            }

            // Centre gradients are drawn as two halves with mirrored brushes, each running from
            // startColour at the middle line to endColour at the outer edge.
            if (gradientType == BackgroundGradientTypeEnum.HorizontalCenter || gradientType == BackgroundGradientTypeEnum.VerticalCenter)
            {
                XBrush brush2 = null;
                
                if (gradientType == BackgroundGradientTypeEnum.HorizontalCenter)
                {
                    // Upper half: gradient from the horizontal middle (startColour) up to the top
                    // edge (endColour); the lower half runs from the middle down to the bottom
                    // edge.
                    brush = new XLinearGradientBrush(new XPoint(x, y + height/2), new XPoint(x, y), 
                        startXColour, endXColour);
                    brush2 = new XLinearGradientBrush(new XPoint(x, y + height/2), new XPoint(x, y + height), 
                        startXColour, endXColour);
                
                    _xGraphics.DrawRectangle(brush, x, y, width, height/2);
                    _xGraphics.DrawRectangle(brush2, x, y + height/2, width, height/2);
                }
                else if (gradientType == BackgroundGradientTypeEnum.VerticalCenter)
                {
                    // The left half runs from the vertical middle out to the left edge; the right
                    // half runs from the middle to the right edge.
                    brush = new XLinearGradientBrush(new XPoint(x + width/2, y), new XPoint(x, y), 
                        startXColour, endXColour);
                    brush2 = new XLinearGradientBrush(new XPoint(x + width/2, y), new XPoint(x + width, y), 
                        startXColour, endXColour);
                    
                    _xGraphics.DrawRectangle(brush, x, y, width/2, height);
                    _xGraphics.DrawRectangle(brush2, x + width/2, y, width/2, height);
                }
            }
            else
            {
                // Covers the five single-brush types; any other type leaves brush null and draws
                // nothing.
                if (brush != null)
                {
                    _xGraphics.DrawRectangle(brush, pr);
                }
            }

            _xGraphics.Restore(saveState);
        }

        /// <summary>
        /// Draws an image at a certain location. If applicable adds a hyperlinkR rectangle.
        /// </summary>
        /// <param name="styleInfo">The style info.</param>
        /// <param name="imageFormat">The image format.</param>
        /// <param name="imageRect">The image rectangle.</param>
        /// <param name="clipRect">The rectangle use for clipping.</param>
        /// <param name="borderRect">The border rectangle.</param>
        /// <param name="imageData">The image data.</param>
        /// <param name="samplesWidth">Width of the samples.</param>
        /// <param name="samplesHeight">Height of the samples.</param>
        /// <param name="url">The hyperlink url.</param>
        /// <param name="fixTextAlignment">If true text alignment is fixed.</param>
        /// <remarks>If RenderOptions.ImageQualityLevel is more than 0 and image is JPeg, then this PdfElements.ImageQualityLevel
        /// property value is used for the compressing the image, so if RenderOptions.ImageQualityLevel is 50 and the image's quality is 100,
        /// the image will be compressed to have a 50 quality.</remarks>
        internal void AddImage(StyleInfo styleInfo, ImageFormat imageFormat, RectangleF imageRect, RectangleF clipRect, RectangleF borderRect, Object imageData, float samplesWidth, float samplesHeight, string url, bool fixTextAlignment)
        {
            // Regular corners with a zero offset; clipping then uses the plain clipRect when one
            // is given.
            AddImage(styleInfo, imageFormat, imageRect, clipRect, CornerStyle.Regular, 0f, borderRect, imageData, samplesWidth, samplesHeight, url, fixTextAlignment);
        }

        /// <summary>
        /// Draws an image at a certain location. If applicable adds a hyperlink R rectangle.
        /// </summary>
        /// <param name="styleInfo">The style info.</param>
        /// <param name="imageFormat">The image format.</param>
        /// <param name="imageRect">The image rectangle.</param>
        /// <param name="clipRect">The rectangle use for clipping.</param>
        /// <param name="cornerStyle">The style of the corners.</param>
        /// <param name="cornerOffset">The corner offset.</param>
        /// <param name="borderRect">The border rectangle.</param>
        /// <param name="imageData">The image data.</param>
        /// <param name="samplesWidth">Width of the samples.</param>
        /// <param name="samplesHeight">Height of the samples.</param>
        /// <param name="url">The hyperlink url.</param>
        /// <param name="fixTextAlignment">If true text alignment is fixed.</param>
        /// <remarks>If RenderOptions.ImageQualityLevel is more than 0 and image is JPeg, then this PdfElements.ImageQualityLevel
        /// property value is used for the compressing the image, so if RenderOptions.ImageQualityLevel is 50 and the image's quality is 100,
        /// the image will be compressed to have a 50 quality.</remarks>
        internal void AddImage(StyleInfo styleInfo, ImageFormat imageFormat, RectangleF imageRect, RectangleF clipRect, CornerStyle cornerStyle, float cornerOffset, RectangleF borderRect, Object imageData, float samplesWidth, float samplesHeight, string url, bool fixTextAlignment)
        {
            // Everything set between here and the Restore below (clip, and the WPF translate and
            // scale) is undone afterwards. The link and border are added after the Restore, so
            // they are neither clipped nor scaled.
            XGraphicsState saveState = _xGraphics.Save();

            // Shaped corners clip to the corner path; otherwise a clipRect that differs from
            // RectangleF.Empty clips to its plain rectangle.
            if (ShouldPerformClipping(clipRect, cornerStyle, cornerOffset))
            {
                XGraphicsPath path = GetRectanglePath(clipRect.X, clipRect.Y, clipRect.Width, clipRect.Height, cornerStyle, cornerOffset);
                _xGraphics.IntersectClip(path);
            }
            else if (clipRect != RectangleF.Empty)
            {
                _xGraphics.IntersectClip(clipRect);
            }
            
            byte[] bytes = null;

            /*
             * Warning: Take care when rendering wpfDrawing, because a wpfDrawing that previously has been rendered in an _xGraphics object, 
             * cannot be rendered in a new _xGraphics object! reason is that the wpfDrawing has been redefined in _xGraphics as a CachedPdfImage Pdf object,
             * which has been merged into the Pdf document. Just creating a clone of the wpfDrawing and rendering the clone does not solve it... :-(
             * Scenario can only be solved by some pretty fancy wpfDrawing cloning code...
             */
            if (imageFormat == LormeNixImageFormats.WpfDrawing)
            {
                bytes = null;

                if (imageData == null)
                {
                    // In case the report contains an OfficeShape element that could not be found in un-embedded in the report or
                    // in a WpfDrawingSource, make the reserved area transparent by drawing an empty rectangle over it, since the 
                    // right hand corner shows a missing image "X" marker
                    _xGraphics.DrawRectangle(XBrushes.Transparent, imageRect);
                }
                else
                {
                    // The scale maps the drawing's sample size onto the target rectangle. Example:
                    // imageRect 300×200 with samples 150×100 gives a scale of 2 on both axes,
                    // applied after moving the origin to the rectangle's top-left corner.
                    double scaleX = imageRect.Width / samplesWidth;
                    double scaleY = imageRect.Height / samplesHeight;

                    _xGraphics.TranslateTransform(imageRect.X, imageRect.Y);
                    _xGraphics.ScaleTransform(scaleX, scaleY);

                    // The drawing is rendered through the translated and scaled graphics, so its
                    // own coordinates stay in sample units.
                    WPFDrawingHelper.DrawWPFDrawing((System.Windows.Media.Drawing)imageData, _xGraphics, fixTextAlignment);
                }
            }
            else
            {
                // Only non-WPF images reach this call. imageFormat is passed by reference and is
                // changed to Png when the source format is not one of the five formats handled by
                // the encoder path.
                bytes = CompressImageAccordingToQualityLevel((byte[])imageData, _imageQualityLevel, ref imageFormat);
            }
            
            // The XImage is looked up by an ImageKey built from the bytes after re-encoding. On a
            // miss it is created and stored in the static cache, so a later lookup with a matching
            // key reuses it until FlushImageCache.
            if (imageFormat != LormeNixImageFormats.WpfDrawing)
            {
                XImage image;
                ImageKey imageKey = new ImageKey(bytes);
                if (!_cachedImages.TryGetValue(imageKey, out image))
                {
                    byte[] imageBytes = bytes;
                    // The lambda captures imageBytes and builds a new MemoryStream over it on each
                    // call.
                    image = XImage.FromStream(() => new MemoryStream(imageBytes));
                    _cachedImages[imageKey] = image;
                }
                _xGraphics.DrawImage(image, imageRect);
            }
            
            _xGraphics.Restore(saveState);

            if (url != null)
            {
                // The link covers imageRect rather than the clipped area, and CreateLinkRectangle
                // flips it into PDF's bottom-up coordinates.
                PdfLinkAnnotation annotation = _pdfPage.AddWebLink(CreateLinkRectangle(imageRect.Location.X, imageRect.Location.Y, imageRect.Size.Width, imageRect.Size.Height), url);
                ApplyLinkBorder(annotation);
            }

            if (!borderRect.IsEmpty)
            {
                // The border uses the same corner style and offset as the clip and is drawn after
                // the state was restored.
                AddBorder(styleInfo, borderRect.X, borderRect.Y, borderRect.Width, borderRect.Height, cornerStyle, cornerOffset);
            }
            
        }

        /// <summary>
        /// True only for a non-empty rectangle with shaped corners and a nonzero offset;
        /// RectangleF.IsEmpty is true when the width or height is zero or less.
        /// </summary>
        static bool ShouldPerformClipping(RectangleF clipRect, CornerStyle cornerStyle, float cornerOffset)
        {
            return !clipRect.IsEmpty && cornerStyle != CornerStyle.Regular && cornerOffset != 0f;
        }

        /// <summary>
        /// Only JPEG at the default quality (-1) passes through untouched; every other case decodes
        /// the bytes into a Bitmap and re-encodes it. Example: a PNG at quality -1 is still
        /// re-encoded, with a quality parameter of 80.
        /// </summary>
        static byte[] CompressImageAccordingToQualityLevel(byte[] imageBytes, int qualityLevel, ref ImageFormat imageFormat)
        {
            if (qualityLevel < 0 && imageFormat == ImageFormat.Jpeg)
            {
                return imageBytes;
            }

            using (MemoryStream imageStream = new MemoryStream())
            {
                // The bytes are copied into a stream that is rewound to 0, so the Bitmap reads
                // from the start. The Bitmap is disposed before the stream, after re-encoding has
                // produced a new array.
                imageStream.Write(imageBytes, 0, imageBytes.Length);
                imageStream.Flush();
                imageStream.Position = 0;
                using (Bitmap bitmap = new Bitmap(imageStream))
                {
                    return CompressImageAccordingToQualityLevel(bitmap, qualityLevel, ref imageFormat);
                }
            }
        }

        /// <summary>
        /// Clamps quality (negative becomes 80, above 100 becomes 100) and turns formats other than
        /// Bmp, Png, Gif, Tiff and Jpeg into Png. It then writes the bitmap with that format's
        /// encoder and a single Quality parameter, and returns the format through imageFormat.
        /// </summary>
        static byte[] CompressImageAccordingToQualityLevel(Bitmap bitmap, int qualityLevel, ref ImageFormat imageFormat)
        {
            if (qualityLevel < 0)
            {
                qualityLevel = 80;
            }
            else if (qualityLevel > 100)
            {
                qualityLevel = 100;
            }
            
            // Restricting the format to these five keeps the MIME type built below, such as
            // "image/png" from ImageFormat.Png or "image/jpeg" from ImageFormat.Jpeg, among the
            // names of the built-in GDI+ encoders that GetEncoderInfo matches.
            if (imageFormat != ImageFormat.Bmp &&
                imageFormat != ImageFormat.Png &&
                imageFormat != ImageFormat.Gif &&
                imageFormat != ImageFormat.Tiff &&
                imageFormat != ImageFormat.Jpeg)
            {
                imageFormat = ImageFormat.Png;
            }

            // Get the encoder info for the specified image format
            ImageCodecInfo imageCodecInfo = GetEncoderInfo("image/" + imageFormat.ToString().ToLower(CultureInfo.InvariantCulture));
            System.Drawing.Imaging.Encoder imageEncoder = System.Drawing.Imaging.Encoder.Quality;
            EncoderParameter imageQualityParameter;
            EncoderParameters imageEncoderParameters = new EncoderParameters(1);
            // Quality is the only encoder parameter set; its value is the clamped 0..100 level.
            imageQualityParameter = new EncoderParameter(imageEncoder, qualityLevel);
            imageEncoderParameters.Param[0] = imageQualityParameter;

            using (MemoryStream imageStream = new MemoryStream())
            {
                // Save the image in the specified image format with the specified quality
                bitmap.Save(imageStream, imageCodecInfo, imageEncoderParameters);
                return imageStream.ToArray();
            }

        }

        /// <summary>
        /// Writes the bitmap in the given format with default encoder settings and returns a new
        /// byte array.
        /// </summary>
        static byte[] SerializeBitmapToArray(Bitmap bitmap, ImageFormat imageFormat)
        {
            using (MemoryStream imageStream = new MemoryStream())
            {
                // Save the image in the specified image format
                bitmap.Save(imageStream, imageFormat);
                return imageStream.ToArray();
            }
        }

        // Returns the image encoder for the specified image format
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // Linear scan over the installed encoders with an exact, case-sensitive MIME match;
            // returns null when none matches.
            int j;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                {
                    return encoders[j];
                }
            }

            return null;
        }

        /// <summary>
        /// Draws a filled rectangle around an element. Also add an hyperlink rectangle
        /// if an hyperlink url is specified.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="styleInfo">The style info.</param>
        /// <param name="url">The hyperlink url.</param>
        internal void AddRectangle(float x, float y, float width, float height, StyleInfo styleInfo, string url)
        {
            // Regular corners with a zero offset.
            AddRectangle(x, y, width, height, CornerStyle.Regular, 0f, styleInfo, url);
        }

        /// <summary>
        /// Draws a filled rectangle around an element. Also add an hyperlink rectangle
        /// if an hyperlink url is specified.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="cornerStyle">The style of the corners.</param>
        /// <param name="cornerOffset">The corner offset.</param>
        /// <param name="styleInfo">The style info.</param>
        /// <param name="url">The hyperlink url.</param>
        internal void AddRectangle(float x, float y, float width, float height, CornerStyle cornerStyle, float cornerOffset, StyleInfo styleInfo, string url)
        {
            // The background is drawn only for a set colour and a positive size, and no border is
            // drawn here. A gradient needs both a type other than None and a set end colour;
            // otherwise BackgroundColor is used as a solid fill.
            if (!styleInfo.BackgroundColor.IsEmpty && height > 0 && width > 0)
            {
                if (styleInfo.BackgroundGradientType != BackgroundGradientTypeEnum.None &&
                    !styleInfo.BackgroundGradientEndColor.IsEmpty)
                {
                    AddFillGradientRect(x, y, width, height, cornerStyle, cornerOffset, styleInfo.BackgroundColor, styleInfo.BackgroundGradientEndColor, styleInfo.BackgroundGradientType);
                }
                else
                {
                    AddFillRect(x, y, width, height, cornerStyle, cornerOffset, styleInfo.BackgroundColor);
                }
            }

            // The link is added even when no background was drawn, and covers the full x, y,
            // width, height box.
            if (url != null)
            {
                PdfLinkAnnotation annotation = _pdfPage.AddWebLink(CreateLinkRectangle(x, y, width, height), url);
                ApplyLinkBorder(annotation);
            }
        }

        /// <summary>
        /// Height comes before width in this parameter list, while DrawEllipse takes width and then
        /// height. The fill brush is null when BackgroundColor is empty, and the outline comes from
        /// the top border through GetStrokePen, which is null when that style is None.
        /// </summary>
        internal void AddEllipse(float x, float y, float height, float width, StyleInfo styleInfo)
        {
            XBrush backbrush = null;
            if (!styleInfo.BackgroundColor.IsEmpty)
            {
                backbrush = new XSolidBrush(XColor.FromArgb(styleInfo.BackgroundColor.ToArgb()));
            }

            XPen pen = GetStrokePen(styleInfo);
            _xGraphics.DrawEllipse(pen, backbrush, x, y, width, height);
        }

        internal void AddPie(float x, float y, float height, float width, float startAngle, float sweepAngle, StyleInfo styleInfo)
        {
            // A zero or negative sweep draws nothing.
            if (sweepAngle > 0)
            {
                XBrush backbrush = null;
                if (!styleInfo.BackgroundColor.IsEmpty)
                {
                    backbrush = new XSolidBrush(XColor.FromArgb(styleInfo.BackgroundColor.ToArgb()));
                }

                XPen pen = GetStrokePen(styleInfo);
                _xGraphics.DrawPie(pen, backbrush, x, y, width, height, startAngle, sweepAngle);
            }
        }

        /// <summary>
        /// Fill only, with no outline. Alternate is the even-odd rule, so overlapping regions of a
        /// self-intersecting polygon are left unfilled.
        /// </summary>
        internal void AddFillPolygon(PointF[] points, StyleInfo styleInfo)
        {
            if (!styleInfo.BackgroundColor.IsEmpty)
            {
                _xGraphics.DrawPolygon(new XSolidBrush(XColor.FromArgb(styleInfo.BackgroundColor.ToArgb())), points, XFillMode.Alternate);
            }
        }

        /// <summary>
        /// Draws points[offset..] as a cardinal curve with the given tension, only when the top
        /// border yields a pen. Example: 10 points with offset 2 copy 8 points starting at index 2.
        /// An offset larger than the array length makes the array size negative, and the allocation
        /// throws.
        /// </summary>
        internal void AddCurve(PointF[] points, int offset, float tension, StyleInfo styleInfo)
        {
            XPen pen = GetStrokePen(styleInfo);

            if (pen != null)
            {
                PointF[] tmpPoints = new PointF[points.Length - offset];
                Array.Copy(points, offset, tmpPoints, 0, tmpPoints.Length);

                _xGraphics.DrawCurve(pen, tmpPoints, tension);
            }
        }

        /// <summary>
        /// Builds a stroke pen from the top border only and returns null when that style is None.
        /// Dashed and Dotted get dash patterns; Solid, Double and any other style are stroked
        /// solid.
        /// </summary>
        private static XPen GetStrokePen(StyleInfo styleInfo)
        {
            XPen pen = null;
            if (styleInfo.BStyleTop != BorderStyleEnum.None)
            {
                //use only top border info to draw curve
                pen = new XPen(XColor.FromArgb(styleInfo.BColorTop.ToArgb()), styleInfo.BWidthTop);
                switch (styleInfo.BStyleTop)
                {
                    case BorderStyleEnum.Dashed:
                    {
                        pen.DashStyle = XDashStyle.Dash;
                        break;
                    }
                    case BorderStyleEnum.Dotted:
                    {
                        pen.DashStyle = XDashStyle.Dot;
                        break;
                    }
                    default:
                    {
                        pen.DashStyle = XDashStyle.Solid;
                        break;
                    }
                }
            }
            return pen;
        }

        /// <summary>
        /// Draw a text string. If applicable adds a hyperlink rectangle.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="height">The height.</param>
        /// <param name="width">The width.</param>
        /// <param name="textLines">The text splitted into lines.</param>
        /// <param name="styleInfo">The style info.</param>
        /// <param name="textLinesWidth">Width of the text lines.</param>
        /// <param name="url">The hyperlink url.</param>
        /// <param name="needsClipping">if set to <c>true</c> clipping is necessary.</param>
        /// <param name="angle">Rotation angle.</param>
        internal void AddText(float x, float y, float height, float width, string[] textLines, StyleInfo styleInfo, 
            float[] textLinesWidth, string url, bool needsClipping, double? angle)
        {
            // Nothing is drawn, and no link is added, for a non-positive width or height.
            if (width <= 0 || height <= 0)
            {
                return;
            }

            // WinAnsi encoding is used unless some line contains a character above code 127, in
            // which case the font is built with Unicode encoding.
            XFont font = GetFont(styleInfo, IsUnicodeText(textLines));
            XBrush brush = new XSolidBrush(XColor.FromArgb(styleInfo.Color.ToArgb()));
            
            XGraphicsState saveState = null;
            // The clip is the box minus its padding; in vertical writing mode, top and bottom
            // padding shrink the width and left and right padding shrink the height. Each size
            // stays at least 0.1. Example: width 100 with left and right padding of 60 each gives
            // a clip width of 0.1.
            if (needsClipping)
            {
                // Deflates the width and height of rectangle with padding so lines will be painted correctly
                RectangleF pr;

                if (styleInfo.WritingMode == WritingModeEnum.lr_tb)
                {
                    pr = new RectangleF(
                        x + styleInfo.PaddingLeft,
                        y + styleInfo.PaddingTop,
                        Math.Max(0.1f, width - styleInfo.PaddingLeft - styleInfo.PaddingRight),
                        Math.Max(0.1f, height - styleInfo.PaddingTop - styleInfo.PaddingBottom));
                }
                else
                {
                    pr = new RectangleF(
                        x + styleInfo.PaddingTop,
                        y + styleInfo.PaddingLeft,
                        Math.Max(0.1f, width - styleInfo.PaddingTop - styleInfo.PaddingBottom),
                        Math.Max(0.1f, height - styleInfo.PaddingLeft - styleInfo.PaddingRight));
                }

                saveState = _xGraphics.Save();
                _xGraphics.IntersectClip(pr);
            }
            
            // The link covers the whole box without padding and is added whether or not clipping
            // is on.
            if (url != null)
            {
                PdfLinkAnnotation annotation = _pdfPage.AddWebLink(
                    CreateLinkRectangle(x, y, width, height), url);

                ApplyLinkBorder(annotation);
            }

            float originX;
            float originY;
            float lineSpacing;

            // originX and originY give the anchor from alignment and padding; lineSpacing is the
            // step between consecutive lines.
            CalculateTextOriginPosition(x, y, height, width, styleInfo, out originX, out originY, out lineSpacing);

            // Do not print empty lines that have no text at end of paragragraph:
            int lineCount = -1;
            // lineCount becomes the index after the last non-blank line, so trailing blank or
            // whitespace lines are dropped while inner blank lines are kept. Example: ["a", "",
            // "b", " "] gives 3. If every line is blank it stays -1 and the loop below draws
            // nothing.
            for (int i = textLines.Length - 1; i >= 0; i--)
            {
                if (!String.IsNullOrWhiteSpace(textLines[i]))
                {
                    lineCount = i+1;
                    break;
                }
            }

            for (int i = 0; i < lineCount; i++)
            {
                string textLine = textLines[i];
                // textLinesWidth is read by the same index as textLines, so it needs at least
                // lineCount entries.
                float lineWidth = textLinesWidth[i];

                // print the lines of the text from initial position
                float xpos = 0;
                float ypos = 0;
                XGraphicsState rotationState = null;
                //rotated text origin
                if (styleInfo.WritingMode == WritingModeEnum.lr_tb)
                {
                    // Center and Right move the line start left by half or all of its measured
                    // width, because originX is then the middle or the right padding edge.
                    switch (styleInfo.TextAlign)
                    {
                        case TextAlignEnum.Left:
                        default:
                        {
                            xpos = originX;
                            break;
                        }
                        case TextAlignEnum.Center:
                        {
                            xpos = originX - (float) lineWidth/2;
                            break;
                        }
                        case TextAlignEnum.Right:
                        {
                            xpos = originX - (float) lineWidth;
                            break;
                        }
                    }

                    // Vertical position of line i. Bottom counts upward from the last line, which
                    // lands one lineSpacing above originY.
                    switch (styleInfo.VerticalAlign)
                    {
                        case VerticalAlignEnum.Top:
                        default:
                        {
                            ypos = originY + i*lineSpacing;
                            break;
                        }
                        case VerticalAlignEnum.Middle:
                        {
                            if (height > 0)
                            {
                                if (lineCount == 1)
                                {
                                    ypos = originY;
                                }
                                else // Not-optimally centered, but definitely an improvement vs TextBox alignment as WordWrap = False
                                {
                                    // Lines are spread around originY using integer division.
                                    // Example with spacing 10: three lines get offsets -10, 0 and
                                    // +10; two lines get -10+5 and 0+5, that is -5 and +5.
                                    ypos = originY - ((lineCount/2) - i)*lineSpacing;
                                    if (lineCount % 2 == 0) ypos += (lineSpacing/2.0f);
                                }
                            }
                            break;
                        }
                        case VerticalAlignEnum.Bottom:
                        {
                            if (height > 0)
                            {
                                // Example: lineCount 3 and spacing 10 place the lines at
                                // originY-30, originY-20 and originY-10.
                                ypos = originY - lineSpacing*(lineCount - i);
                            }
                            break;
                        }
                    }

                    //rotated text origin
                    if (angle.HasValue)
                    {
                        // Each line rotates about its own start point, and the state is restored
                        // after the line is drawn, so rotations do not add up across lines.
                        rotationState = _xGraphics.Save();
                        _xGraphics.RotateAtTransform(angle.Value, new XPoint(xpos, ypos));
                    }
                }
                else
                {
                    // Vertical writing mode swaps roles: TextAlign moves the line along y, and
                    // VerticalAlign chooses the column along x.
                    switch (styleInfo.TextAlign)
                    {
                        case TextAlignEnum.Left:
                        default:
                        {
                            // In vertical mode the text alignment controls the position along the
                            // y axis. The origin already includes the top padding.
                            ypos = originY;
                            break;
                        }
                        case TextAlignEnum.Center:
                        {
                            if (height > 0)
                            {
                                ypos = originY - (float) lineWidth/2;
                            }

                            break;
                        }
                        case TextAlignEnum.Right:
                        {
                            if (height > 0)
                            {
                                ypos = originY - lineWidth;
                            }
                            break;
                        }
                    }

                    // Top starts at originX, the right padding edge, and each further line moves
                    // one spacing to the left.
                    switch (styleInfo.VerticalAlign)
                    {
                        case VerticalAlignEnum.Top:
                        default:
                        {
                            if (width > 0)
                            {
                                xpos = originX - lineSpacing*i;
                            }

                            break;
                        }
                        case VerticalAlignEnum.Middle:
                        {
                            if (width > 0)
                            {
                                if (textLines.Length == 1)
                                {
                                    xpos = originX;
                                }
                                else // Not-optimally centered, but definitely an improvement vs TextBox alignment as WordWrap = False
                                {
                                    // Same integer-division spread as the horizontal case, but
                                    // along x and with the sign reversed, so with three lines the
                                    // first lies one spacing to the right of centre.
                                    xpos = originX + ((lineCount / 2) - i)*lineSpacing;
                                    if (lineCount % 2 == 0) xpos += (lineSpacing / 2.0f);
                                }
                            }
                            break;
                        }
                        // Example: lineCount 2 and spacing 10 place the columns at originX+20 and
                        // originX+10.
                        case VerticalAlignEnum.Bottom:
                        {
                            // word wrap should be always available in vertical writing mode
                            xpos = originX + lineSpacing*(lineCount - i);
                            break;
                        }
                    }

                    //rotated text 90* positive always
                    rotationState = _xGraphics.Save();
                    // The 90-degree rotation about (xpos, ypos), with y pointing down, turns the
                    // line to run down the page.
                    _xGraphics.RotateAtTransform(90, new XPoint(xpos, ypos));
                }
                // The y passed is ypos plus the font size. DrawString places text on its baseline
                // by default, so ypos acts roughly as the top of the line.
                _xGraphics.DrawString(textLine, font, brush, xpos, ypos + styleInfo.FontSize);

                // Restoring here undoes the per-line rotation before the overline is drawn, so the
                // overline uses unrotated coordinates.
                if (rotationState != null)
                {
                    _xGraphics.Restore(rotationState);
                }

                // handle text decoration
                if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
                {
                    // Overline isn't native to PDF support, so must be added separately
                    float toX = width > 0 ? Math.Min(x + width, xpos + lineWidth) : xpos + lineWidth;
                    AddLine(xpos, ypos + 1, toX, ypos + 1, 1, styleInfo.Color, BorderStyleEnum.Solid, LineIntent.Line);
                }
            }
            
            // Removes the padding clip set before the loop.
            if (saveState != null)
            {
                _xGraphics.Restore(saveState);
            }
        }

        /// <summary>
        /// Computes the text anchor from alignment and padding; LineSpacingFromStyleInfo also
        /// supplies a baseline offset used for Middle and Bottom. In horizontal mode TextAlign sets
        /// originX and VerticalAlign sets originY; in vertical mode the pairings swap.
        /// </summary>
        private static void CalculateTextOriginPosition(float x, float y, float height, float width, StyleInfo styleInfo, out float originX, out float originY, out float lineSpacing)
        {
            float baselineOffset;
            WpfHelper.LineSpacingFromStyleInfo(styleInfo, out lineSpacing, out baselineOffset);

            //horizontal writing mode
            if (styleInfo.WritingMode == WritingModeEnum.lr_tb)
            {
                //position of text depending on alignment
                switch (styleInfo.TextAlign)
                {
                    case TextAlignEnum.Left:
                    default:
                    {
                        originX = x + styleInfo.PaddingLeft;
                        break;
                    }
                    case TextAlignEnum.Center:
                    {
                        // Middle of the padded width. Example: x=0, width 100, left padding 10 and
                        // right padding 20 give 10 + 70/2 = 45.
                        originX = x + styleInfo.PaddingLeft + (width - (styleInfo.PaddingLeft + styleInfo.PaddingRight))/2;
                        break;
                    }
                    case TextAlignEnum.Right:
                    {
                        // Right padding edge; AddText then subtracts each line's width from it.
                        originX = x + width - styleInfo.PaddingRight;
                        break;
                    }
                }

                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                    default:
                    {
                        originY = y + styleInfo.PaddingTop;
                        break;
                    }
                    case VerticalAlignEnum.Middle:
                    {
                        // Middle of the padded height, raised by half of lineSpacing minus
                        // baselineOffset.
                        originY = y + styleInfo.PaddingTop + (height - (styleInfo.PaddingTop + styleInfo.PaddingBottom))/2 -
                                  (lineSpacing - baselineOffset)/2;
                        break;
                    }
                    case VerticalAlignEnum.Bottom:
                    {
                        // Bottom padding edge plus baselineOffset; AddText places line i at
                        // lineCount - i spacings above this point.
                        originY = y + height - styleInfo.PaddingBottom + baselineOffset;
                        break;
                    }
                }
            }
            //vertical writing mode
            else
            {
                //position of text depending on alignment
                switch (styleInfo.TextAlign)
                {
                    case TextAlignEnum.Left:
                    default:
                    {
                        originY = y + styleInfo.PaddingTop;
                        break;
                    }
                    case TextAlignEnum.Center:
                    {
                        originY = y + styleInfo.PaddingTop + (height - (styleInfo.PaddingTop + styleInfo.PaddingBottom))/2;
                        break;
                    }
                    case TextAlignEnum.Right:
                    {
                        originY = y + height - styleInfo.PaddingBottom;
                        break;
                    }
                }

                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                    default:
                    {
                        // Top in vertical mode puts the first column at the right padding edge;
                        // AddText moves later columns to the left.
                        originX = x + width - styleInfo.PaddingRight;
                        break;
                    }
                    case VerticalAlignEnum.Middle:
                    {
                        // Centre of the padded width plus half a line spacing.
                        originX = x + styleInfo.PaddingLeft + (width - (styleInfo.PaddingLeft + styleInfo.PaddingRight))/2 +
                                  lineSpacing/2;
                        break;
                    }
                    case VerticalAlignEnum.Bottom:
                    {
                        // Bottom starts at the left padding edge, and AddText adds one spacing for
                        // each remaining line.
                        originX = x + styleInfo.PaddingLeft;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any character is above code 127, that is outside ASCII; null or
        /// all-ASCII text returns false.
        /// </summary>
        internal static bool IsUnicodeText(string text)
        {
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] > 127)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when any entry needs Unicode; null entries count as not needing it, through the
        /// single-string overload.
        /// </summary>
        static bool IsUnicodeText(string[] texts)
        {
            foreach (string text in texts)
            {
                if (IsUnicodeText(text))
                {
                    return true;
                }
            }
            return false;
        }

       /// <summary>
       /// Bold and italic combine into one of four base styles. Underline and LineThrough are OR'ed
       /// in as font flags, while Overline is drawn as a separate line in AddText.
       /// </summary>
       private static XFont GetFont(StyleInfo styleInfo, bool unicode)
        {
            XFontStyle xStyle;

            if (styleInfo.IsFontBold() && styleInfo.FontStyle == FontStyleEnum.Italic)
            {
                xStyle = XFontStyle.BoldItalic;
            }
            else if (styleInfo.IsFontBold())
            {
                xStyle = XFontStyle.Bold;
            }
            else if (styleInfo.FontStyle == FontStyleEnum.Italic)
            {
                xStyle = XFontStyle.Italic;
            }
            else
            {
                xStyle = XFontStyle.Regular;
            }

            switch (styleInfo.TextDecoration)
            {
                case TextDecorationEnum.Underline:
                    {
                        xStyle = xStyle | XFontStyle.Underline;
                        break;
                    }

                case TextDecorationEnum.LineThrough:
                    {
                        xStyle = xStyle | XFontStyle.Strikeout;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // The unicode flag comes from IsUnicodeText over every line passed to AddText, so one
            // non-ASCII character switches the whole text to Unicode encoding.
            XPdfFontOptions fontOptions = new XPdfFontOptions(unicode ? PdfFontEncoding.Unicode : PdfFontEncoding.WinAnsi);

            return new XFont(styleInfo.FontFamily, styleInfo.FontSize, xStyle, fontOptions);
        }

        /// <summary>
        /// Regular corners with a zero offset.
        /// </summary>
        internal void AddBorder(StyleInfo styleInfo, float x, float y, float width, float height)
        {
            AddBorder(styleInfo, x, y, width, height, CornerStyle.Regular, 0f);
        }

        /// <summary>
        /// Same as the next overload, with Regular corners.
        /// </summary>
        internal void AddBorder(StyleInfo styleInfo, RectangleF bounds, XPoint rotationCentre, double angle)
        {
            AddBorder(styleInfo, bounds, rotationCentre, angle, CornerStyle.Regular, 0f);
        }

        /// <summary>
        /// Rotation is applied only for a nonzero angle and undone afterwards, so the border
        /// rectangle is drawn turned by angle around rotationCentre.
        /// </summary>
        internal void AddBorder(StyleInfo styleInfo, RectangleF bounds, XPoint rotationCentre, double angle, CornerStyle cornerStyle, float cornerOffset)
        {
            XGraphicsState saveState = null;
            if (angle != 0)
            {
                saveState = _xGraphics.Save();
                _xGraphics.RotateAtTransform(angle, rotationCentre);
            }

            AddBorder(styleInfo, bounds.X, bounds.Y, bounds.Width, bounds.Height, cornerStyle, cornerOffset);
            
            if (saveState != null)
            {
                _xGraphics.Restore(saveState);
            }
        }

        /// <summary>
        /// Draws the border of a box either as one outline, when all four borders match and are not
        /// Double, or edge by edge in the order top, right, left, bottom. Later edges paint over
        /// earlier ones where they meet.
        /// </summary>
        internal void AddBorder(StyleInfo styleInfo, float x, float y, float width, float height, CornerStyle cornerStyle, float cornerOffset)
        {
            if (height <= 0 || width <= 0)
            {
                return;
            }

            // We only have to print a single border if all borders have same size AND style
            if (styleInfo.AreBordersAllTheSame())
            {
                // If borders are set to "None", return
                if (styleInfo.BStyleTop == BorderStyleEnum.None)
                {
                    // Matching borders with style None mean there is no border at all.
                    return;
                }
                    
                // Double needs two parallel strokes per edge, so matching double borders fall
                // through to per-edge drawing.
                if (styleInfo.BStyleTop != BorderStyleEnum.Double)
                {
                    // One closed path stroked with the top border's pen follows the corner shape;
                    // it is stroked only when the colour yields a pen.
                    XPen allPen = CreatePen(styleInfo.BWidthTop, styleInfo.BColorTop, styleInfo.BStyleTop);
                    XGraphicsPath path = GetRectanglePath(x, y, width, height, cornerStyle, cornerOffset);
                    if (allPen != null)
                    {
                        _xGraphics.DrawPath(allPen, path);
                    }
                    
                    return;
                }
            }
            
            float yb = y + height;
            float xb = x + width;
            
            // Top and bottom edges do not test the colour here; an empty colour makes CreatePen
            // return null, and AddLine then returns without drawing. A zero corner offset uses the
            // overload with Regular corners.
            if (styleInfo.BStyleTop != BorderStyleEnum.None && styleInfo.BWidthTop > 0)
            {
                if (cornerOffset != 0f)
                {
                    AddLine(x, y, xb, y, styleInfo.BWidthTop, styleInfo.BColorTop, styleInfo.BStyleTop, cornerStyle, cornerOffset, LineIntent.TopEdge, MitreOnLeft(styleInfo), MitreOnRight(styleInfo));
                }
                else
                {
                    AddLine(x, y, xb, y, styleInfo.BWidthTop, styleInfo.BColorTop, styleInfo.BStyleTop, LineIntent.TopEdge, MitreOnLeft(styleInfo), MitreOnRight(styleInfo));
                }
            }

            // right border
            if (styleInfo.BStyleRight != BorderStyleEnum.None && styleInfo.BWidthRight > 0 && !styleInfo.BColorRight.IsEmpty)
            {
                // With a nonzero offset, scalloped and chamfered sides are drawn from end points
                // computed by DrawLineHelper instead of through AddLine, whose path builder
                // returns no side path for those styles.
                if (cornerOffset != 0f)
                {
                    if (cornerStyle == CornerStyle.Scalloped)
                    {
                        // The colour check above ensures CreatePen returns a pen here, so its
                        // LineCap and Width can be changed directly.
                        XPen pen = CreatePen(styleInfo.BWidthRight, styleInfo.BColorRight, styleInfo.BStyleRight);
                        pen.LineCap = XLineCap.Flat;
                        System.Windows.Point a, b, c, d;
                        XGraphicsPath path;

                        // When the helper returns true, two parallel segments a-b and c-d are
                        // drawn solid at a third of the pen width; otherwise the single segment
                        // a-b is drawn with the full pen.
                        if (DrawLineHelper.GetScallopedLineBorderExtents(styleInfo, xb, y, yb, cornerOffset, styleInfo.BStyleRight, styleInfo.BWidthRight, styleInfo.BWidthTop, styleInfo.BWidthBottom, true, out a, out b, out c, out d))
                        {
                            pen.Width = pen.Width/3;
                            pen.DashStyle = XDashStyle.Solid;
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);

                            path = GetStraightLinePath(c.X, c.Y, d.X, d.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                        else
                        {
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                    }
                    else if (cornerStyle == CornerStyle.Chamfered)
                    {
                        XPen pen = CreatePen(styleInfo.BWidthRight, styleInfo.BColorRight, styleInfo.BStyleRight);
                        pen.LineCap = XLineCap.Flat;
                        System.Windows.Point a, b, c, d;
                        XGraphicsPath path;

                        // Half the top and bottom border widths times Sin45, the same form
                        // GetChamferedLinePath uses for its stub length.
                        double extendedOffsetTop = styleInfo.BWidthTop/2*DrawLineHelper.Sin45;
                        double extendedOffsetBottom = styleInfo.BWidthBottom/2*DrawLineHelper.Sin45;

                        if (DrawLineHelper.GetChamferedLineBorderExtents(styleInfo, xb, y, yb, cornerOffset, extendedOffsetTop, extendedOffsetBottom, styleInfo.BStyleRight, styleInfo.BWidthRight, styleInfo.BWidthTop, styleInfo.BWidthBottom, true, out a, out b, out c, out d))
                        {
                            pen.Width = pen.Width/3;
                            pen.DashStyle = XDashStyle.Solid;
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);

                            path = GetStraightLinePath(c.X, c.Y, d.X, d.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                        else
                        {
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                    }
                    else
                    {
                        // Filleted and other styles go through AddLine, which shortens filleted
                        // side edges by the offset at each end.
                        AddLine(xb, y, xb, yb, styleInfo.BWidthRight, styleInfo.BColorRight, styleInfo.BStyleRight, cornerStyle, cornerOffset, LineIntent.RightEdge, MitreOnTop(styleInfo), MitreOnBottom(styleInfo));
                    }
                }
                else
                {
                    AddLine(xb, y, xb, yb, styleInfo.BWidthRight, styleInfo.BColorRight, styleInfo.BStyleRight, LineIntent.RightEdge, MitreOnTop(styleInfo), MitreOnBottom(styleInfo));
                }
            }

            // The left border mirrors the right one, passing x and false instead of xb and true to
            // the DrawLineHelper extents.
            if (styleInfo.BStyleLeft != BorderStyleEnum.None && styleInfo.BWidthLeft > 0 && !styleInfo.BColorLeft.IsEmpty)
            {
                if (cornerOffset != 0f)
                {
                    if (cornerStyle == CornerStyle.Scalloped)
                    {
                        XPen pen = CreatePen(styleInfo.BWidthLeft, styleInfo.BColorLeft, styleInfo.BStyleLeft);
                        pen.LineCap = XLineCap.Flat;
                        System.Windows.Point a, b, c, d;
                        XGraphicsPath path;

                        if (DrawLineHelper.GetScallopedLineBorderExtents(styleInfo, x, y, yb, cornerOffset, styleInfo.BStyleLeft, styleInfo.BWidthLeft, styleInfo.BWidthTop, styleInfo.BWidthBottom, false, out a, out b, out c, out d))
                        {
                            pen.Width = pen.Width/3;
                            pen.DashStyle = XDashStyle.Solid;
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);

                            path = GetStraightLinePath(c.X, c.Y, d.X, d.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                        else
                        {
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                    }
                    else if (cornerStyle == CornerStyle.Chamfered)
                    {
                        XPen pen = CreatePen(styleInfo.BWidthLeft, styleInfo.BColorLeft, styleInfo.BStyleLeft);
                        pen.LineCap = XLineCap.Flat;
                        System.Windows.Point a, b, c, d;
                        XGraphicsPath path;

                        double extendedOffsetTop = styleInfo.BWidthTop/2*DrawLineHelper.Sin45;
                        double extendedOffsetBottom = styleInfo.BWidthBottom/2*DrawLineHelper.Sin45;

                        if (DrawLineHelper.GetChamferedLineBorderExtents(styleInfo, x, y, yb, cornerOffset, extendedOffsetTop, extendedOffsetBottom, styleInfo.BStyleLeft, styleInfo.BWidthLeft, styleInfo.BWidthTop, styleInfo.BWidthBottom, false, out a, out b, out c, out d))
                        {
                            pen.Width = pen.Width/3;
                            pen.DashStyle = XDashStyle.Solid;
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);

                            path = GetStraightLinePath(c.X, c.Y, d.X, d.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                        else
                        {
                            path = GetStraightLinePath(a.X, a.Y, b.X, b.Y);
                            _xGraphics.DrawPath(pen, path);
                        }
                    }
                    else
                    {
                        AddLine(x, y, x, yb, styleInfo.BWidthLeft, styleInfo.BColorLeft, styleInfo.BStyleLeft, cornerStyle, cornerOffset, LineIntent.LeftEdge, MitreOnTop(styleInfo), MitreOnBottom(styleInfo));
                    }
                }
                else
                {
                    AddLine(x, y, x, yb, styleInfo.BWidthLeft, styleInfo.BColorLeft, styleInfo.BStyleLeft, LineIntent.LeftEdge, MitreOnTop(styleInfo), MitreOnBottom(styleInfo));
                }
            }

            // The bottom edge carries the two lower corners of shaped borders, as the top edge
            // carries the upper ones.
            if (styleInfo.BStyleBottom != BorderStyleEnum.None && styleInfo.BWidthBottom > 0)
            {
                if (cornerOffset != 0f)
                {
                    AddLine(x, yb, xb, yb, styleInfo.BWidthBottom, styleInfo.BColorBottom, styleInfo.BStyleBottom, cornerStyle, cornerOffset, LineIntent.BottomEdge, MitreOnLeft(styleInfo), MitreOnRight(styleInfo));
                }
                else
                {
                    AddLine(x, yb, xb, yb, styleInfo.BWidthBottom, styleInfo.BColorBottom, styleInfo.BStyleBottom, LineIntent.BottomEdge, MitreOnLeft(styleInfo), MitreOnRight(styleInfo));
                }
            }
        }

        /// <summary>
        /// Link annotations use PDF's bottom-left origin, so the top-down y is flipped using the
        /// page height. Example: page height 842, y 100 and height 50 give a lower-left corner at y
        /// 692.
        /// </summary>
        private PdfRectangle CreateLinkRectangle(float x, float y, float width, float height)
        {
            float newY = (float) _pdfPage.Height.Point - (y + height);
            return new PdfRectangle(new XPoint(x, newY), new XSize(width, height));
        }

        private void ApplyLinkBorder(PdfLinkAnnotation annotation)
        {
            // Sets the annotation's border style dictionary to width 0, so no frame is drawn
            // around the link.
            annotation.Elements[PdfAnnotation.Keys.BS] = new PdfLiteral("<</Type/Border/W 0>>");
        }

        /// <summary>
        /// Line is a free segment. The edge values name which side of a rectangle a segment forms;
        /// they select the outward and inward directions in CalculateOuterPoints and
        /// CalculateInnerPoints and the corner shaping in GetLinePath.
        /// </summary>
        internal enum LineIntent { Line, TopEdge, LeftEdge, RightEdge, BottomEdge }

        #endregion
    }
}
