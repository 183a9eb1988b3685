/*
 * Renders a WPF Drawing tree onto a PdfSharpCore XGraphics surface, turning geometry into PDF
 * shapes and glyph runs into PDF text. DrawWPFDrawing first flattens the tree with GetSubDrawings
 * into a list of leaf drawings plus DrawingState records, each of which maps an inclusive index
 * range to a group's transform and clip. Each leaf is then drawn between a Save and a Restore of
 * the graphics state, with the states covering its index applied by ApplyStateChanges. Geometry
 * goes through the DrawGeometry overloads and DrawPathGeometry, using brushes and pens converted
 * by GetXBrush and GetXColor. Glyph runs become XFont text, and leaves of any other Drawing type
 * draw nothing.
 */
using System;

using PdfSharpCore.Drawing;
using PdfSharpCore.Drawing.Layout;
using PdfSharpCore.Pdf;

using System.Collections.Generic;
using LormeNix.Reporting.SystemHelper;
using System.Windows.Media;
using System.Drawing;
using System.Windows;
using System.Text;
using System.Globalization;


namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Has no instance state: every member is static, and each call to DrawWPFDrawing builds its
    /// own flattened list and state records, so nothing carries over between calls.
    /// </summary>
    internal class WPFDrawingHelper
    {
        /// <summary>
        /// When fixTextAlignment is true, a glyph run whose reported advance width is larger than
        /// the width PdfSharp measures for its text is drawn justified with an XTextFormatter
        /// instead of with a plain DrawString.
        /// </summary>
        internal static void DrawWPFDrawing(Drawing drawing, XGraphics xGraphics, bool fixTextAlignment)
        {
            // Positions in this collection are the indices that the StartIndex and EndIndex of
            // each DrawingState refer to, so both must be filled together by the same
            // GetSubDrawings walk.
            DrawingCollection drawings = new DrawingCollection();
            List<DrawingState> stateChanges = new List<DrawingState>();
            GetSubDrawings(drawing, ref drawings, ref stateChanges);

            foreach (Drawing subDrawing in drawings)
            {
                // IndexOf returns the first matching position, so if one Drawing instance were
                // added twice, both passes would get the first position's index and its states.
                int index = drawings.IndexOf(subDrawing);
                // Saving before the states are applied lets the Restore at the end of the pass, or
                // the one before continue, undo this leaf's transforms and clip intersections, so
                // they never leak into the next leaf.
                XGraphicsState xs = xGraphics.Save();
                ApplyStateChanges(index, xGraphics, stateChanges);

                GeometryDrawing geoDrawing = subDrawing as GeometryDrawing;
                if (geoDrawing != null)
                {
                    DrawGeometry(geoDrawing.Geometry, geoDrawing.Brush, geoDrawing.Pen, xGraphics);
                }
                else
                {
                    GlyphRunDrawing glyphDrawing = subDrawing as GlyphRunDrawing;
                    // Glyph runs with empty bounds are skipped, which also skips the advance width
                    // indexing below for them.
                    if (glyphDrawing != null && glyphDrawing.Bounds != Rect.Empty)
                    {
                        GlyphRun glyphRun = glyphDrawing.GlyphRun;

                        // Only the characters are kept; glyph indices and per-glyph offsets are
                        // dropped, and PdfSharp lays the string out again with its own font
                        // metrics.
                        StringBuilder stringBuilder = new StringBuilder(glyphRun.Characters.Count);

                        foreach (char c in glyphRun.Characters)
                        {
                            stringBuilder.Append(c);
                        }

                        GlyphTypeface typeFace = glyphRun.GlyphTypeface;

                        // Bit 1 means bold and bit 2 means italic. The simulation flags set the
                        // starting value, then the real style and weight are ORed in. For example,
                        // ItalicSimulation gives 2, and a Bold weight adds 1, giving 3, which maps
                        // to BoldItalic. A SemiBold weight compares below Bold and adds nothing,
                        // while Black compares above it and does.
                        int bitStyle = 0;

                        if (typeFace.StyleSimulations == StyleSimulations.BoldItalicSimulation)
                        {
                            bitStyle = 3;
                        }
                        else if (typeFace.StyleSimulations == StyleSimulations.BoldSimulation)
                        {
                            bitStyle = 1;
                        }
                        else if (typeFace.StyleSimulations == StyleSimulations.ItalicSimulation)
                        {
                            bitStyle = 2;
                        }

                        if (typeFace.Style == FontStyles.Italic)
                        {
                            bitStyle |= 2;
                        }

                        if (FontWeight.Compare(typeFace.Weight, FontWeights.Bold) >= 0)
                        {
                            bitStyle |= 1;
                        }

                        PdfSharpCore.Drawing.XFontStyle style;
                        switch (bitStyle)
                        {
                            case 1:
                                style = PdfSharpCore.Drawing.XFontStyle.Bold;
                                break;
                            case 2:
                                style = PdfSharpCore.Drawing.XFontStyle.Italic;
                                break;
                            case 3:
                                style = PdfSharpCore.Drawing.XFontStyle.BoldItalic;
                                break;
                            default:
                                style = PdfSharpCore.Drawing.XFontStyle.Regular;
                                break;
                        }

                        
                        // This System.Drawing family is only used to check which styles the
                        // installed font offers. The check below casts the XFontStyle value
                        // numerically to System.Drawing.FontStyle.
                        System.Drawing.FontFamily drawingFontFamily = new System.Drawing.FontFamily(GetFontFamillyName(glyphRun.GlyphTypeface));

                        // If the chosen style is missing, the first available style in the order
                        // Regular, Italic, Bold, Underline, Strikeout replaces it. If none of them
                        // is available, the chosen style stays as it is.
                        if (!drawingFontFamily.IsStyleAvailable((System.Drawing.FontStyle)style))
                        {
                            if (drawingFontFamily.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                            {
                                style = PdfSharpCore.Drawing.XFontStyle.Regular;
                            }
                            else if (drawingFontFamily.IsStyleAvailable(System.Drawing.FontStyle.Italic))
                            {
                                style = PdfSharpCore.Drawing.XFontStyle.Italic;
                            }
                            else if (drawingFontFamily.IsStyleAvailable(System.Drawing.FontStyle.Bold))
                            {
                                style = PdfSharpCore.Drawing.XFontStyle.Bold;
                            }
                            else if (drawingFontFamily.IsStyleAvailable(System.Drawing.FontStyle.Underline))
                            {
                                style = PdfSharpCore.Drawing.XFontStyle.Underline;
                            }
                            else if (drawingFontFamily.IsStyleAvailable(System.Drawing.FontStyle.Strikeout))
                            {
                                style = PdfSharpCore.Drawing.XFontStyle.Strikeout;
                            }
                        }

                        string textToDraw = stringBuilder.ToString();

                        // PdfElements.IsUnicodeText decides between the single-byte WinAnsi
                        // encoding and Unicode for this run's font.
                        PdfFontEncoding encoding;
                        if (!PdfElements.IsUnicodeText(textToDraw))
                        {
                            encoding = PdfFontEncoding.WinAnsi;
                        }
                        else
                        {
                            encoding = PdfFontEncoding.Unicode;
                        }

                        XPdfFontOptions options = new XPdfFontOptions(encoding);
                        // The em size of the glyph run is used directly as the XFont size, so the
                        // text is sized in the same units as the drawing's coordinates.
                        XFont font = new XFont(GetFontFamillyName(glyphRun.GlyphTypeface), glyphRun.FontRenderingEmSize, style, options);

                        // GetXBrush can return null here, for a fully transparent, null or
                        // unsupported brush, and that null is passed straight to the text drawing
                        // calls.
                        XBrush foregroundBrush = GetXBrush(glyphDrawing.ForegroundBrush);

                        // Wkhtml is generating a wrong width for the glyphRun, the reported width is included the empty space of the following char.
                        // If the previous calculated (reported) width is longer than calculated (effective) string width PDFSharp canot 
                        // display the text because of a wrong estimated gradient correction.
                        // When this situation occures, we create an additional text formatter.
                        if (fixTextAlignment == true)
                        {
                            // This needs at least one advance width and one character. width sums
                            // every advance except the last, and advanceWidth adds the last one
                            // back. For advances 5, 6 and 7, width is 11 and advanceWidth is 18.
                            // If the last character is not a space, width becomes 18; if it is a
                            // space, the box width stays 11.
                            double width = 0.0;
                            for (int i = 0; i < glyphRun.AdvanceWidths.Count - 1; i++)
                            {
                                width += glyphRun.AdvanceWidths[i];
                            }
                            var advanceWidth = width + glyphRun.AdvanceWidths[glyphRun.AdvanceWidths.Count - 1];

                            // check, if last char is an empty space, this ist not display in the cv.DrawTextBlock(); -> no width correction is needed!
                            if (glyphRun.Characters[glyphRun.Characters.Count - 1] != ' ')
                            {
                                width = advanceWidth;
                            }

                            // The comparison always uses the full advance width, including a
                            // trailing space, even when the box width above excludes it.
                            var cvWidth = advanceWidth;
                            
                            // calculate displayed string size only in cv.DrawTextBlock !
                            XSize size = xGraphics.MeasureString(textToDraw, font);
                            // Only a run that is reported wider than PdfSharp measures goes to the
                            // formatter. An equal or narrower run falls through to the plain
                            // DrawString at the baseline origin.
                            if (cvWidth > size.Width)
                            {
                                XTextFormatter tf = new XTextFormatter(xGraphics);
                                tf.Alignment = PdfSharpCore.Drawing.Layout.XParagraphAlignment.Justify;
                                // The box has zero height. XTextFormatter lays the text out from
                                // the box's top-left corner, so the box is raised by the font's ascent above the glyph run's baseline origin.
                                tf.DrawString(textToDraw, font, foregroundBrush, new XRect(glyphRun.BaselineOrigin.X, glyphRun.BaselineOrigin.Y - font.GetHeight() * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetLineSpacing(font.Style), width, 0.0));
                                // Restore must come before continue here, because continue skips
                                // the Restore at the end of the loop body.
                                xGraphics.Restore(xs);
                                continue; // process next element in drawing collection
                            }
                        }

                        // The text is placed at the glyph run's baseline origin, with any
                        // transform and clip applied above still in effect.
                        xGraphics.DrawString(textToDraw, font, foregroundBrush, glyphRun.BaselineOrigin.X, glyphRun.BaselineOrigin.Y);
                    }
                }
                xGraphics.Restore(xs);
            }
        }

        /// <summary>
        /// Collects every state whose inclusive range contains drawingIndex. GetSubDrawings adds a
        /// nested group's state before its enclosing group's state, so the list runs from inner to
        /// outer, and walking it backwards applies the outer group first. For example, with outer
        /// 0..5 and inner 2..3, index 2 matches [inner, outer], so the outer transform is applied
        /// first, then the inner one.
        /// </summary>
        private static void ApplyStateChanges(int drawingIndex, XGraphics xGraphics, List<DrawingState> stateChanges)
        {
            List<DrawingState> applicableStates = new List<DrawingState>();
            foreach (DrawingState state in stateChanges)
            {
                if (drawingIndex >= state.StartIndex && drawingIndex <= state.EndIndex)
                {
                    applicableStates.Add(state);
                }
            }

            
            // We have to traverse the list from the end, as trasforms are applied in reverse order.
            for (int i = applicableStates.Count - 1; i >= 0; i--)
            {
                DrawingState state = applicableStates[i];
                // Within one state, the transform is applied before the clip, so the clip
                // rectangle is intersected in the coordinate space that transform has just set up.
                if (state.Transform != null)
                {
                    ApplyTransformation(state.Transform, xGraphics);
                }
                if (state.ClipGeometry != null)
                {
                    // Clip geometries other than RectangleGeometry have no effect on the output.
                    RectangleGeometry rect = state.ClipGeometry as RectangleGeometry;
                    if (rect != null)
                    {
                        Rect actualRect = rect.Rect;
                        if (rect.Transform != null)
                        {
                            // Rect.Transform replaces the rectangle with the axis-aligned bounds
                            // of its transformed corners, so a rotated clip rectangle clips to its
                            // bounding box.
                            actualRect.Transform(rect.Transform.Value);
                        }
                        xGraphics.IntersectClip(new XRect(actualRect.X, actualRect.Y, actualRect.Width, actualRect.Height));
                    }
                }
            }
        }

        /// <summary>
        /// Handles the children of a TransformGroup. Each step composes onto the current XGraphics
        /// transform, so the loop direction decides the order in which the children end up
        /// composed.
        /// </summary>
        static void ApplyTransformCollection(XGraphics xGraphics, TransformCollection transformCollection)
        {
            // We have to apply the transforms in the reverse order to the geometry
            for (int i = transformCollection.Count - 1; i >= 0; i--)
            {
                ApplyTransformation(transformCollection[i], xGraphics);
            }
        }

        /// <summary>
        /// Looks up the family name for the current culture first, then the en-US entry. Culture
        /// names match without regard to case, so "EN-US" finds en-US. If neither key is present,
        /// the dictionary indexer throws.
        /// </summary>
        static string GetFontFamillyName(GlyphTypeface glyphTypeFace)
        {
            if (glyphTypeFace.FamilyNames.ContainsKey(CultureInfo.CurrentCulture))
            {
                return glyphTypeFace.FamilyNames[CultureInfo.CurrentCulture];
            }
            return glyphTypeFace.FamilyNames[CultureInfo.GetCultureInfo("EN-US")];
        }

        /// <summary>
        /// Dispatches on the runtime type of the transform; the first match applies and returns. A
        /// Transform of any type not listed here changes nothing.
        /// </summary>
        static void ApplyTransformation(Transform transform, XGraphics xGraphics)
        {
            MatrixTransform matrixTransform = transform as MatrixTransform;
            if (matrixTransform != null)
            {
                // WPF and PdfSharp matrices share the same six-value layout, so M11, M12, M21,
                // M22, OffsetX and OffsetY copy across one to one. Prepend places the new matrix
                // before the current one in the product.
                System.Windows.Media.Matrix matrix = matrixTransform.Matrix;
                xGraphics.MultiplyTransform(new XMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY), XMatrixOrder.Prepend);
                return;
            }

            ScaleTransform scaleTransform = transform as ScaleTransform;
            if (scaleTransform != null)
            {
                // Scaling and rotating are done about the transform's own center point, as WPF
                // defines them.
                xGraphics.ScaleAtTransform(scaleTransform.ScaleX, scaleTransform.ScaleY, new XPoint(scaleTransform.CenterX, scaleTransform.CenterY));
                return;
            }

            TranslateTransform translateTransform = transform as TranslateTransform;
            if (translateTransform != null)
            {
                xGraphics.TranslateTransform(translateTransform.X, translateTransform.Y);
                return;
            }

            RotateTransform rotateTransform = transform as RotateTransform;
            if (rotateTransform != null)
            {
                xGraphics.RotateAtTransform(rotateTransform.Angle, new XPoint(rotateTransform.CenterX, rotateTransform.CenterY));
                return;
            }

            SkewTransform skewTransform = transform as SkewTransform;
            if (skewTransform != null)
            {
                // Skew angles are in degrees, while shear factors are their tangents. For example,
                // AngleX 45 gives a shear of tan(45°) = 1, so x grows by one unit per unit of y.
                xGraphics.ShearTransform(Math.Tan(skewTransform.AngleX * Math.PI / 180.0), Math.Tan(skewTransform.AngleY * Math.PI / 180.0));
                return;
            }

            TransformGroup transformGroup = transform as TransformGroup;
            if (transformGroup != null)
            {
                ApplyTransformCollection(xGraphics, transformGroup.Children);
            }

        }

        /// <summary>
        /// Returns null for a null brush, a fully transparent solid brush, and any brush type other
        /// than solid, linear gradient or radial gradient, such as image or drawing brushes.
        /// Callers treat null as "no fill".
        /// </summary>
        static XBrush GetXBrush(System.Windows.Media.Brush brush)
        {
            XBrush xBrush = null;
            SolidColorBrush solidBrush = brush as SolidColorBrush;
            if (solidBrush != null)
            {
                if (solidBrush.Color.A == 0)
                {
                    // Brushes with transparency colors must not be converted to XBrush, 
                    // as XBrush discards transparency.
                    xBrush = null;
                }
                else
                {
                    xBrush = new XSolidBrush(GetXColor(solidBrush.Color));
                }
            }
            else
            {
                LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
                if (linearGradientBrush != null)
                {
                    // Only the first two gradient stops are used, so a gradient needs at least two
                    // stops. Start and end points are passed through exactly as the brush holds
                    // them.
                    xBrush = new XLinearGradientBrush(new XPoint(linearGradientBrush.StartPoint.X, linearGradientBrush.StartPoint.Y),
                        new XPoint(linearGradientBrush.EndPoint.X, linearGradientBrush.EndPoint.Y),
                        GetXColor(linearGradientBrush.GradientStops[0].Color),
                        GetXColor(linearGradientBrush.GradientStops[1].Color));
                }
                else
                {
                    RadialGradientBrush radialGradientBrush = brush as RadialGradientBrush;
                    if (radialGradientBrush != null)
                    {
                        // The inner radius is 0 and the outer radius is the larger of RadiusX and
                        // RadiusY, so an elliptical gradient becomes circular. For example,
                        // RadiusX 0.3 and RadiusY 0.5 give an outer radius of 0.5.
                        xBrush = new XRadialGradientBrush(new XPoint(radialGradientBrush.GradientOrigin.X, radialGradientBrush.GradientOrigin.Y),
                            new XPoint(radialGradientBrush.Center.X, radialGradientBrush.Center.Y), 0.0, Math.Max(radialGradientBrush.RadiusX, radialGradientBrush.RadiusY),
                            GetXColor(radialGradientBrush.GradientStops[0].Color),
                            GetXColor(radialGradientBrush.GradientStops[1].Color));
                    }
                }
            }

            return xBrush;
        }

        static XColor GetXColor(System.Windows.Media.Color color)
        {
            // Each byte channel, alpha included, copies into the 0–255 integer range that
            // XColor.FromArgb takes, so partial transparency is kept.
            return XColor.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B);
        }

        /// <summary>
        /// Converts the WPF brush and pen, then hands off to the overload below. A pen is only
        /// built when its brush is a SolidColorBrush; any other pen becomes null, so the shape is
        /// filled but not stroked.
        /// </summary>
        static void DrawGeometry(System.Windows.Media.Geometry geometry, System.Windows.Media.Brush brush, System.Windows.Media.Pen pen, XGraphics xGraphics)
        {
            XBrush xBrush = GetXBrush(brush);

            XPen xPen;
            if (pen != null && pen.Brush is SolidColorBrush)
            {
                xPen = new XPen(GetXColor((pen.Brush as SolidColorBrush).Color), pen.Thickness);
                // These checks compare DashStyle instances by reference against the shared
                // DashStyles values. A separately built DashStyle with the same dashes therefore
                // reaches the custom branch below, which copies its array and offset.
                if (pen.DashStyle == DashStyles.Dash)
                {
                    xPen.DashStyle = XDashStyle.Dash;
                }
                else if (pen.DashStyle == DashStyles.DashDot)
                {
                    xPen.DashStyle = XDashStyle.DashDot;
                }
                else if (pen.DashStyle == DashStyles.DashDotDot)
                {
                    xPen.DashStyle = XDashStyle.DashDotDot;
                }
                else if (pen.DashStyle == DashStyles.Dot)
                {
                    xPen.DashStyle = XDashStyle.Dot;
                }
                else if (pen.DashStyle.Dashes != null && pen.DashStyle.Dashes.Count > 0)
                {
                    xPen.DashStyle = XDashStyle.Custom;
                    xPen.DashOffset = pen.DashStyle.Offset;
                    double[] dashes = new double[pen.DashStyle.Dashes.Count];
                    pen.DashStyle.Dashes.CopyTo(dashes, 0);
                    xPen.DashPattern = dashes;
                }
                else
                {
                    // DashStyles.Solid has no dashes, so it ends up here as a solid line.
                    xPen.DashStyle = XDashStyle.Solid;
                }
            }
            else
            {
                xPen = null;
            }

            DrawGeometry(geometry, xBrush, xPen, xGraphics);
        }

        static void DrawGeometry(System.Windows.Media.Geometry geometry, XBrush xBrush, XPen xPen, XGraphics xGraphics)
        {
            // With neither a fill nor a stroke, nothing would show, so no geometry work is done.
            if (xBrush == null && xPen == null)
            {
                return;
            }

            // Dispatches on the runtime geometry type; the first match draws and returns. A
            // geometry of any other type draws nothing.
            LineGeometry lineGeometry = geometry as LineGeometry;
            if (lineGeometry != null)
            {
                xGraphics.DrawLine(xPen, lineGeometry.StartPoint.X, lineGeometry.StartPoint.Y, lineGeometry.EndPoint.X, lineGeometry.EndPoint.Y);
                return;
            }

            EllipseGeometry ellipseGeometry = geometry as EllipseGeometry;
            if (ellipseGeometry != null)
            {
                xGraphics.DrawEllipse(xPen, xBrush, ellipseGeometry.Bounds.X, ellipseGeometry.Bounds.Y, ellipseGeometry.Bounds.Width, ellipseGeometry.Bounds.Height);
                return;
            }

            RectangleGeometry rectGeometry = geometry as RectangleGeometry;
            if (rectGeometry != null)
            {
                if (rectGeometry.RadiusX != 0 || rectGeometry.RadiusY != 0)
                {
                    // PdfSharp sizes rounded corners by the ellipse's width and height rather than
                    // its radius, so each radius is doubled. For example, RadiusX 4 becomes an
                    // ellipse width of 8.
                    xGraphics.DrawRoundedRectangle(xPen, xBrush, rectGeometry.Rect.X, rectGeometry.Rect.Y, rectGeometry.Rect.Width, rectGeometry.Rect.Height, rectGeometry.RadiusX * 2, rectGeometry.RadiusY * 2);
                }
                else
                {
                    xGraphics.DrawRectangle(xPen, xBrush, rectGeometry.Rect.X, rectGeometry.Rect.Y, rectGeometry.Rect.Width, rectGeometry.Rect.Height);
                }
                return;
            }

            PathGeometry pathGeometry = geometry as PathGeometry;
            if (pathGeometry != null)
            {
                DrawPathGeometry(pathGeometry, xBrush, xPen, xGraphics);
                return;
            }
            
            StreamGeometry streamGeometry = geometry as StreamGeometry;
            if (streamGeometry != null)
            {
                // A stream geometry is flattened into line segments with an absolute tolerance of
                // 1 unit. If that yields no figures, the geometry is converted without flattening
                // and drawn through the same path routine.
                PathGeometry pg = streamGeometry.GetFlattenedPathGeometry(1, ToleranceType.Absolute);
                if (pg.Figures.Count > 0)
                {
                    DrawPathGeometry(pg, xBrush, xPen, xGraphics);
                }
                else
                {
                    pg = PathGeometry.CreateFromGeometry(streamGeometry);
                    DrawPathGeometry(pg, xBrush, xPen, xGraphics);
                }
                return;
            }

            GeometryGroup geometryGroup = geometry as GeometryGroup;
            if (geometryGroup != null)
            {
                // Every child geometry is drawn with the same brush and pen, one after another, so
                // children are painted separately rather than filled together as one shape.
                foreach (Geometry subGeometry in geometryGroup.Children)
                {
                    DrawGeometry(subGeometry, xBrush, xPen, xGraphics);
                }
                return;
            }

            CombinedGeometry combinedGeometry = geometry as CombinedGeometry;
            if (combinedGeometry != null)
            {
                // The tolerance here is far finer than for stream geometry, so curved results of
                // boolean combinations keep many small line segments.
                PathGeometry pG = combinedGeometry.GetFlattenedPathGeometry(0.00001, ToleranceType.Absolute);
                if (pG != null)
                {
                    if (pG.Figures.Count > 0)
                    {
                        DrawPathGeometry(pG, xBrush, xPen, xGraphics);
                    }
                    else
                    {
                        pG = PathGeometry.CreateFromGeometry(combinedGeometry);
                        DrawPathGeometry(pG, xBrush, xPen, xGraphics);
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Draws each figure in one of three ways. A filled figure made only of straight segments
        /// becomes a single filled polygon. An open, unfilled figure with one polyline becomes a
        /// connected line. Anything else is drawn segment by segment, tracking the current point in
        /// oldPoint. In that last case, only polyline segments get the brush; the other segments
        /// are stroked only.
        /// </summary>
        static void DrawPathGeometry(PathGeometry pathGeo, XBrush brush, XPen pen, XGraphics xGraphics)
        {
            foreach (PathFigure pathFigure in pathGeo.Figures)
            {
                // Start the path figure
                System.Windows.Point oldPoint = pathFigure.StartPoint;
                // This condition reads Segments[0], so a filled figure must have at least one
                // segment.
                if (pathFigure.IsFilled &&
                    !(pathFigure.Segments[0] is PolyLineSegment))
                {
                    XPoint[] polygonPoints = GetFilledPolygonPoints(pathFigure);
                    // Null means the figure has a curve, and a single point means it has no
                    // straight segments; in either case the figure falls through to
                    // segment-by-segment drawing.
                    if (polygonPoints != null && polygonPoints.Length > 1)
                    {
                        // DrawPolygon closes the outline itself, and continue skips the
                        // closing-line step at the end of the loop.
                        xGraphics.DrawPolygon(pen, brush, polygonPoints, XFillMode.Alternate);
                        oldPoint = new System.Windows.Point(polygonPoints[polygonPoints.Length - 1].X,
                            polygonPoints[polygonPoints.Length - 1].Y);
                        continue;
                    }
                }
                else if (!pathFigure.IsClosed && !pathFigure.IsFilled &&
                    pathFigure.Segments.Count == 1)
                {
                    PolyLineSegment polyLineSegment = pathFigure.Segments[0] as PolyLineSegment;
                    if (polyLineSegment != null)
                    {
                        // The figure's start point is put in front of the polyline's points so
                        // that the first drawn line begins there.
                        XPoint[] xPoints = new XPoint[polyLineSegment.Points.Count + 1];
                        xPoints[0] = new XPoint(oldPoint.X, oldPoint.Y);
                        for (int i = 1; i <= polyLineSegment.Points.Count; ++i)
                        {
                            xPoints[i] = new XPoint(polyLineSegment.Points[i - 1].X, polyLineSegment.Points[i - 1].Y);
                        }
                        xGraphics.DrawLines(pen, xPoints);
                        continue;
                    }
                }

                foreach (PathSegment segment in pathFigure.Segments)
                {
                    LineSegment lineSegment = segment as LineSegment;
                    if (lineSegment != null)
                    {
                        // Only stroked lines are supported in PdfSharp.
                        if (lineSegment.IsStroked)
                        {
                            // A segment that is not stroked draws nothing but still moves the
                            // current point, so the next segment starts from the right place.
                            xGraphics.DrawLine(pen, oldPoint.X, oldPoint.Y, lineSegment.Point.X, lineSegment.Point.Y);
                        }
                        oldPoint = lineSegment.Point;
                        continue;
                    }

                    ArcSegment arcSegment = segment as ArcSegment;
                    if (arcSegment != null)
                    {
                        if (arcSegment.IsStroked)
                        {
                            // WpfHelper.ArcSegmentToArc turns the endpoint-based WPF arc, starting
                            // from the current point, into the ellipse bounds and start and sweep
                            // angles that DrawArc takes.
                            WpfHelper.ArcParameters arcParameters = WpfHelper.ArcSegmentToArc(oldPoint, arcSegment);
                            Rect ellipseBounds = arcParameters.EllipseBounds;
                            xGraphics.DrawArc(pen, ellipseBounds.X, ellipseBounds.Y, ellipseBounds.Width, ellipseBounds.Height, 
                                arcParameters.StartAngleDegrees, arcParameters.SweepAngleDegrees);
                        }
                        oldPoint = arcSegment.Point;
                        continue;
                    }

                    BezierSegment bezierSegment = segment as BezierSegment;
                    if (bezierSegment != null)
                    {
                        // Only stroked lines are supported in PdfSharp.
                        if (bezierSegment.IsStroked)
                        {
                            xGraphics.DrawBezier(pen, oldPoint.X, oldPoint.Y, bezierSegment.Point1.X, bezierSegment.Point1.Y,
                                bezierSegment.Point2.X, bezierSegment.Point2.Y, 
                                bezierSegment.Point3.X, bezierSegment.Point3.Y);
                        }
                        oldPoint = bezierSegment.Point3;
                        continue;
                    }

                    PolyLineSegment polyLineSegment = segment as PolyLineSegment;
                    if (polyLineSegment != null)
                    {
                        XPoint[] xPoints = new XPoint[polyLineSegment.Points.Count + 1];
                        xPoints[0] = new XPoint(oldPoint.X, oldPoint.Y);
                        for (int i = 1; i <= polyLineSegment.Points.Count; ++i)
                        {
                            xPoints[i] = new XPoint(polyLineSegment.Points[i - 1].X, polyLineSegment.Points[i - 1].Y);
                        }
                        // A polyline segment inside a mixed figure is drawn as a closed polygon
                        // from the current point, with both brush and pen. Its last point becomes
                        // the new current point.
                        xGraphics.DrawPolygon(pen, brush, xPoints, XFillMode.Alternate);
                        oldPoint = polyLineSegment.Points[polyLineSegment.Points.Count - 1];
                        continue;
                    }

                    QuadraticBezierSegment quadraticBezierSegment = segment as QuadraticBezierSegment;
                    if (quadraticBezierSegment != null)
                    {
                        // The quadratic segment is converted to the equivalent cubic Bezier and
                        // drawn with DrawBezier.
                        xGraphics.DrawBezier(pen, oldPoint.X, oldPoint.Y,
                            oldPoint.X + 2.0 / 3.0 * (quadraticBezierSegment.Point1.X - oldPoint.X), oldPoint.Y + 2.0 / 3.0 * (quadraticBezierSegment.Point1.Y - oldPoint.Y),
                            quadraticBezierSegment.Point2.X + 2.0 / 3.0 * (quadraticBezierSegment.Point1.X - quadraticBezierSegment.Point2.X), quadraticBezierSegment.Point2.Y + 2.0 / 3.0 * (quadraticBezierSegment.Point1.Y - quadraticBezierSegment.Point2.Y),
                            quadraticBezierSegment.Point2.X, quadraticBezierSegment.Point2.Y);
                        oldPoint = quadraticBezierSegment.Point2;
                        continue;
                    }
                }
                // A closed figure gets an extra line from the last current point back to the
                // figure's start point; without a pen, no line is drawn.
                if (pathFigure.IsClosed && pen != null)
                {
                    xGraphics.DrawLine(pen, oldPoint.X, oldPoint.Y, pathFigure.StartPoint.X, pathFigure.StartPoint.Y);
                }
            }
        }

        /// <summary>
        /// Gathers the start point, each line segment's end point and every polyline point, in
        /// order. Any arc, cubic or quadratic segment makes it return null, so the caller falls
        /// back to per-segment drawing. Other segment types add nothing. For example, start (0,0),
        /// Line (10,0) and PolyLine [(10,10),(0,10)] give four points.
        /// </summary>
        static XPoint[] GetFilledPolygonPoints(PathFigure figure)
        {
            List<XPoint> coordinates = new List<XPoint>();
            coordinates.Add(new XPoint(figure.StartPoint.X, figure.StartPoint.Y));
            foreach (PathSegment pathSegment in figure.Segments)
            {
                LineSegment lineSegment = pathSegment as LineSegment;
                if (lineSegment != null)
                {
                    coordinates.Add(new XPoint(lineSegment.Point.X, lineSegment.Point.Y));
                    continue;
                }

                PolyLineSegment polyLineSegment = pathSegment as PolyLineSegment;
                if (polyLineSegment != null)
                {
                    for (int i = 1; i <= polyLineSegment.Points.Count; ++i)
                    {
                        coordinates.Add(new XPoint(polyLineSegment.Points[i - 1].X, 
                            polyLineSegment.Points[i - 1].Y));
                    }
                    continue;
                }

                if (pathSegment is ArcSegment)
                {
                    return null;
                }

                if (pathSegment is BezierSegment)
                {
                    return null;
                }

                if (pathSegment is QuadraticBezierSegment)
                {
                    return null;
                }
            }
            return coordinates.ToArray();
        }


        /// <summary>
        /// Flattens the tree depth first, appending each non-group drawing to drawings. A group
        /// with a transform or clip records StartIndex as the count before its children and
        /// EndIndex as the count minus one after them. For example, with three drawings already
        /// collected and two children A and B, the range is 3..4. A group that adds no drawings
        /// ends with EndIndex one below StartIndex, which matches no index. Group properties other
        /// than Transform and ClipGeometry are not recorded.
        /// </summary>
        static void GetSubDrawings(Drawing drawing, ref DrawingCollection drawings, ref List<DrawingState> stateChanges)
        {
            DrawingGroup drawingGroup = drawing as DrawingGroup;

            if (drawingGroup != null)
            {
                // Check if this DrawingGroup introduces state change
                DrawingState stateChange = null;
                if (drawingGroup.Transform != null || drawingGroup.ClipGeometry != null)
                {
                    stateChange = new DrawingState(drawings.Count, drawingGroup.Transform, drawingGroup.ClipGeometry);
                }

                foreach (Drawing subDrawing in drawingGroup.Children)
                {
                    if (subDrawing is DrawingGroup)
                    {
                        // Nested groups recurse, so their states go into the list before the
                        // enclosing group's state, the order ApplyStateChanges depends on.
                        GetSubDrawings(subDrawing, ref drawings, ref stateChanges);
                    }
                    else
                    {
                        drawings.Add(subDrawing);
                    }
                }

                if (stateChange != null)
                {
                    // State change consists of GeometryDrawings, and it is inclusive of its StartIndex and EndIndex.
                    stateChange.EndIndex = drawings.Count - 1;
                    stateChanges.Add(stateChange);
                }
            }
            else
            {
                drawings.Add(drawing);
            }
        }

        /// <summary>
        /// Pairs the inclusive range of flattened drawing indices covered by one group with that
        /// group's transform and clip. StartIndex is fixed when the group is reached, and EndIndex
        /// is set once its children have been collected.
        /// </summary>
        class DrawingState
        {
            int _startIndex;
            /// <summary>
            /// Holds 0 until GetSubDrawings sets it after collecting the group's children.
            /// </summary>
            int _endIndex;
            System.Windows.Media.Transform _transform;
            System.Windows.Media.Geometry _clipGeometry;

            public DrawingState(int startIndex, System.Windows.Media.Transform transform, System.Windows.Media.Geometry clipGeometry)
            {
                _startIndex = startIndex;
                _transform = transform;
                _clipGeometry = clipGeometry;
            }

            public int StartIndex
            {
                get
                {
                    return _startIndex;
                }
            }

            public int EndIndex
            {
                get
                {
                    return _endIndex;
                }
                set
                {
                    _endIndex = value;
                }
            }

            public System.Windows.Media.Transform Transform
            {
                get
                {
                    return _transform;
                }
            }

            public System.Windows.Media.Geometry ClipGeometry
            {
                get
                {
                    return _clipGeometry;
                }
            }

        }
    }
}
