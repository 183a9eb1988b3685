/*
 * Writes laid-out report pages into a drawing model through an IAutodeskRenderingSupport back end.
 * The back end is either one loaded through the connector or the built-in DXF writer; the
 * constructor initialises it and opens the target, and End saves and terminates it. RunPages
 * places each page at a running origin in report points, writes an optional diagonal watermark,
 * then walks the page items and hands each kind of shape to a drawing method; HTML text is built
 * and walked recursively. Item positions go through PointsToPageX and PointsToPageY, which add the
 * origin, flip Y to run upward and multiply by the back end's points-to-file-units factor. Items
 * in a scaling panel are rescaled through a PageItemRescaler that is switched off while text and
 * images are measured and back on for drawing. After each page the origin moves down, across or
 * through a grid according to the configured layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.Utilities.MathHelper;
using MathTolerance = LormeNix.Reporting.Utilities.MathHelper.Tolerance;
using Point = System.Windows.Point;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    ///     Handles creation of AutoCAD DXF files
    /// </summary>
    internal class RenderAutodesk : IPresent
    {
        private readonly LormeNix.Reporting.ReportEngine.Constants.AutodeskFormat _autodeskFormat;
        /// <summary>
        /// Chooses how AdvancePageOrigin places successive pages: down a single column, along a
        /// single row, or in a grid that wraps after a set number of columns.
        /// </summary>
        private readonly LormeNix.Reporting.ReportEngine.Constants.AutodeskLayout _autodeskLayout;
        /// <summary>
        /// Pages per row in the Grid layout. AdvancePageOrigin wraps only when the 1-based column
        /// counter equals this value, so 1 stacks every page as SingleColumn does, while a value
        /// below 1 never matches and keeps every page on one row.
        /// </summary>
        private readonly int _autodeskMaxColumns;
        private readonly Report _report;
        /// <summary>
        /// Receives every entity this class writes. The constructor throws rather than leave it
        /// null, so later members call it without null checks.
        /// </summary>
        private readonly IAutodeskRenderingSupport _renderingSupport;

        private string _watermark;
        /// <summary>
        /// True when the constructor was told to append; the first page then keeps its starting
        /// origin instead of having its top raised by its own height.
        /// </summary>
        private bool _isAppending;
        /// <summary>
        /// Cleared after the first page of the first RunPages call, so later RunPages calls
        /// continue from wherever the previous pages left the origin.
        /// </summary>
        private bool _isFirstPage;
        /// <summary>
        /// Non-null only while the item being drawn sits in a scaling panel and carries a real
        /// scale; null means the item is drawn at its own size.
        /// </summary>
        private PageItemRescaler _currentItemRescaler;

        /// <summary>
        ///     The top of the next page, in points.
        /// </summary>
        private double _pageTopPoints;

        /// <summary>
        ///     The left of the next page, in points.
        /// </summary>
        private double _pageLeftPoints;

        /// <summary>
        ///     The gap between pages, in points.
        /// </summary>
        private double _pageGapPoints;

        /// <summary>
        ///     The current page's column number (1-based). Only used when in-line with multiple columns.
        /// </summary>
        private int _pageColumn;

        /// <summary>
        ///     The top of the first page, in points.
        /// </summary>
        private double _originalPageTopPoints;

        /// <summary>
        ///     The left of the first page, in points.
        /// </summary>
        private double _originalPageLeftPoints;

        /// <summary>
        ///     A scaling factor to convert from report points units (72dpi) to the output units.
        /// </summary>
        private readonly double _pointsToFileUnitsFactor;

        /// <summary>
        ///     Minimum thickness a line must be before we can draw a double.
        /// </summary>
        private double _minimumDoubleLineThickness;

        /// <summary>
        ///     Sets up for writing to an Autodesk Drawing file.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="presentationParameters">The 'device information' settings</param>
        /// <param name="targetFileName">Name of the target file.</param>
        /// <param name="append">
        ///     If set to <c>true</c>, any existing page(s) found in the file will not be overwritten and
        ///     rendering will continue with the next page(s).
        /// </param>
        internal RenderAutodesk(Report report, OutputPresentationParameters presentationParameters, string targetFileName, bool append)
        {
            _report = report;
            _isFirstPage = true;
            _isAppending = append;

            // Layout and column limit are copied here because AdvancePageOrigin reads them after
            // every page.
            _autodeskFormat = presentationParameters.AutodeskFormat;
            _autodeskLayout = presentationParameters.AutodeskLayout;
            _autodeskMaxColumns = presentationParameters.AutodeskMaxColumns;

            // Receives the back end's diagnostic code for the error messages below; the same
            // variable is reused for the model-load call.
            string resultCode = null;
            try
            {
                // A back end supplied through the connector takes precedence; otherwise the
                // built-in DXF writer is created.
                if (Connector.Current.HasAutodeskRenderingSupport())
                {
                    _renderingSupport = Connector.Current.LoadAutodeskRenderingSupport();
                }
                else
                {
                    _renderingSupport = new LormeNix.Reporting.ReportEngine.Core.DxfWriter.BuiltInDxfRenderingSupport();
                }

                // With the null-conditional, a null back end gives null, which does not equal
                // false, so that case skips this branch and is reported by the finally block
                // instead.
                if (_renderingSupport?.InitialiseRealDWG(out resultCode) == false)
                {
                    var message = string.Format(
                     EngineResourceHelper.GetResourceString("AutodeskRendering_SupportFailedToInitializeFormat"),
                     resultCode);
                    this._report?.Log?.LogError(8, message);
                    throw new InvalidOperationException(message);
                }
            }
            finally
            {
                // The finally block also runs when loading or initialising throws; if the back end
                // is still null at that point, this new exception replaces the one already in
                // flight.
                if (_renderingSupport == null)
                {
                    var message = EngineResourceHelper.GetResourceString("AutodeskRendering_SupportNotLoaded");
                    this._report?.Log?.LogError(8, message);
                    throw new InvalidOperationException(message);
                }
            }

            // On failure the back end is terminated before the exception is thrown, because no
            // instance is returned on which End could later do so.
            if (!_renderingSupport.LoadModelDatabase(targetFileName, append, out resultCode))
            {
                var message = string.Format(
                 EngineResourceHelper.GetResourceString("AutodeskRendering_ModelLoadFailedFormat"),
                 resultCode);
                this._report?.Log?.LogError(8, message);
                _renderingSupport.TerminateRealDWG(out _);
                throw new InvalidOperationException(message);
            }

            // A new file starts the origin at zero; SetInitialPagePosition then raises the top by
            // the first page's height so that page spans Y from 0 up to its height.
            if (!append)
            {
                _pageTopPoints = 0;
                _pageLeftPoints = 0;
            }

            // Grid columns count from 1. The 20-point gap on the next line separates neighbouring
            // pages in every layout.
            _pageColumn = 1;
            _pageGapPoints = 20f;
            // Remembered so the Grid layout can return to the first column's left edge when it
            // starts a new row.
            _originalPageLeftPoints = _pageLeftPoints;

            // Taken from the back end, so the unit of the output file is decided there and every
            // points value written here is multiplied by it.
            _pointsToFileUnitsFactor = _renderingSupport.PointsToFileUnitsFactor;
            // Double lines are split into two strokes only above 0.75 points. The limit is held in
            // file units because DrawLine compares it with thicknesses that are already converted.
            _minimumDoubleLineThickness = 0.75d * _pointsToFileUnitsFactor;
        }


        /// <summary>
        /// Text written diagonally across every page by DrawWatermark; null or empty turns the
        /// watermark off. Each page reads it as it is drawn, so it must be set before RunPages.
        /// </summary>
        internal string Watermark { get { return _watermark; } set { _watermark = value; } }

        private IAutodeskRenderingSupport RenderingSupport { get { return _renderingSupport; } }

        private bool CurrentItemNeedsScaling { get { return _currentItemRescaler != null; } }

        /// <summary>
        /// Runs the Pages object sequentially using the IPresent.Start, RunPage, End handlers.
        /// </summary>
        /// <param name="pages">The PageText objects holding the global information about the pages to be run.</param>
        public void RunPages(Pages pages)
        {
            // The timer covers the whole page loop and is disposed when the loop ends or throws.
            using (InstrumentationManager.Instance.CreateTimer(
                InstrumentationManager.Category.Internal, "Writing pages to Autodesk file"))
            {
                foreach (Page page in pages)
                {
                    if (_isFirstPage)
                    {
                        if (!_isAppending)
                        {
                            // First page, not appending, work out starting position for output.

                            SetInitialPagePosition(page);
                        }

                        // Cleared even when appending, so only the very first page this renderer
                        // draws can adjust the origin.
                        _isFirstPage = false;
                    }

                    // The page is opened before anything is written. The watermark is written
                    // before the items, and CompletePage closes the page before moving the origin
                    // for the next one.
                    this.StartPage(page);
                    DrawWatermark(page);
                    ProcessPage(page);
                    CompletePage(page);
                }
            }
        }

        /// <summary>
        /// Work out the starting position of the first page to be output. Only called on the very first page drawn
        /// after opening a new file. i.e. the drawing extents.
        /// </summary>
        /// <param name="currentPage">The current page.</param>
        private void SetInitialPagePosition(Page currentPage)
        {
            // Adds the first page's height to the top. For example, 0 becomes 792 for a 792-point
            // page, so PointsToPageY maps that page's top edge to 792 and its bottom edge to 0.
            _pageTopPoints += currentPage.PageHeight;
            _originalPageTopPoints = _pageTopPoints;
        }

        private void StartPage(Page currentPage)
        {
            // Converts the page origin and size from report points to file units before opening
            // the page in the back end.
            double x = _pageTopPoints * _pointsToFileUnitsFactor;
            double y = _pageLeftPoints * _pointsToFileUnitsFactor;
            double pageWidth = currentPage.PageWidth * _pointsToFileUnitsFactor;
            double pageHeight = currentPage.PageHeight * _pointsToFileUnitsFactor;
            RenderingSupport.StartPage(x, y, pageWidth, pageHeight);
        }

        private void CompletePage(Page currentPage)
        {
            // The back end closes the page first. The origin then advances by the page's size in
            // points, the same units the origin fields use.
            RenderingSupport.CompletePage();
            double pageWidth = currentPage.PageWidth;
            double pageHeight = currentPage.PageHeight;
            AdvancePageOrigin(pageWidth, pageHeight);
        }

        private void AdvancePageOrigin(double pageWidth, double pageHeight)
        {
            // The origin moves by the size of the page just finished, so pages of different sizes
            // still keep a 20-point gap after the preceding page. Any layout value not handled
            // here leaves the origin unchanged.
            switch (_autodeskLayout)
            {
                // Example: with 792-point pages, a top of 792 becomes 792 − (792 + 20) = −20,
                // which puts the next page's top 20 points below the previous page's bottom.
                case LormeNix.Reporting.ReportEngine.Constants.AutodeskLayout.SingleColumn:
                    {
                        // Advance one page down on each page
                        _pageTopPoints = _pageTopPoints - (pageHeight + _pageGapPoints);
                        break;
                    }

                // Example: with 612-point pages starting at left 0, successive pages start at 632,
                // then 1264, and so on.
                case LormeNix.Reporting.ReportEngine.Constants.AutodeskLayout.SingleRow:
                    {
                        // Advance one page across on each page 
                        _pageLeftPoints = _pageLeftPoints + (pageWidth + _pageGapPoints);
                        break;
                    }

                case LormeNix.Reporting.ReportEngine.Constants.AutodeskLayout.Grid:
                    {
                        // Example with three columns and 612-point pages: pages start at left 0,
                        // 632 and 1264. After the third page the counter equals 3, so the next
                        // page returns to the original left and drops by one page height plus the
                        // gap. The drop uses the height of the page that ends the row.
                        if (_pageColumn is int i && i == _autodeskMaxColumns)
                        {
                            // Advance one page down & restart from col.1
                            _pageColumn = 1;
                            _pageTopPoints = _pageTopPoints - (pageHeight + _pageGapPoints);
                            _pageLeftPoints = _originalPageLeftPoints;
                        }
                        else
                        {
                            // Advance one page across
                            _pageColumn = _pageColumn + 1;
                            _pageLeftPoints = _pageLeftPoints + (pageWidth + _pageGapPoints);
                        }

                        break;
                    }
            }
        }

        private void ProcessPage(IEnumerable pageItems)
        {
            // Holds the item handled on the previous pass so HandlePageItemScaling can undo its
            // scaling before the next item. Each call of this method, including the recursive call
            // for HTML, keeps its own copy.
            PageItem currentItemScaled = null;
            foreach (PageItem current in pageItems)
            {
                // Scaling is settled before the type checks, so every branch below draws with the
                // current item's scale already in force.
                this.HandlePageItemScaling(current, ref currentItemScaled);
                var pageTextHtml = current as PageTextHtml;
                if (pageTextHtml != null)
                {
                    // HTML text is expanded and walked recursively as a sequence of items; the
                    // HTML item itself gets no background image, border or text here.
                    ProcessHtml(pageTextHtml, null);
                    continue;
                }

                var pageLine = current as PageLine;
                if (pageLine != null)
                {
                    // Lines take their colour, style and width from the left border settings. Both
                    // mitre flags are false, so neither end is held back.
                    DrawLine(
                        pageLine.SI.BColorLeft,
                        pageLine.SI.BStyleLeft,
                        pageLine.SI.BWidthLeft * _pointsToFileUnitsFactor,
                        PointsToPageX(pageLine.X),
                        PointsToPageY(pageLine.Y),
                        PointsToPageX(pageLine.X2),
                        PointsToPageY(pageLine.Y2),
                        DrawLineHelper.LineIntent.Line,
                        false,
                        false);

                    continue;
                }

                // The content box in file units. X and Y are its top-left corner after conversion,
                // so Y is the top edge in upward-running units and the bottom edge lies Height
                // below it.
                var itemArea = new Rect(
                    PointsToPageX(current.X + current.ContentOrigin.X),
                    PointsToPageY(current.Y + current.ContentOrigin.Y),
                    current.ContentExtent.Width * _pointsToFileUnitsFactor,
                    current.ContentExtent.Height * _pointsToFileUnitsFactor);
                
                // A background image is written before the item's own content for every item type
                // that reaches this point.
                if (current.SI.BackgroundImage != null)
                {
                    DrawBackgroundImage(current, itemArea);
                }

                var pageText = current as PageText;
                if (pageText != null)
                {
                    // Text is written before its border, so the border comes after the text lines
                    // in the output.
                    DrawText(pageText, itemArea);
                    DrawBorder(current, itemArea);
                    continue;
                }

                var pageImage = current as PageImage;
                if (pageImage != null)
                {
                    DrawImage(pageImage, itemArea, true);
                    DrawBorder(current, itemArea);
                    continue;
                }

              

                // Rectangles have no content of their own, only a fill followed by a border.
                if (current is PageRectangle)
                {
                    DrawBackground(current, itemArea);
                    DrawBorder(current, itemArea);
                    continue;
                }

                // Ellipses, pies, polygons and curves take their coordinates from their own fields
                // and do not use itemArea.
                var pageEllipse = current as PageEllipse;
                if (pageEllipse != null)
                {
                    DrawEllipse(pageEllipse);
                    continue;
                }

                var pagePie = current as PagePie;
                if (pagePie != null)
                {
                    DrawPie(pagePie);
                    continue;
                }

                var pagePolygon = current as PagePolygon;
                if (pagePolygon != null)
                {
                    DrawPolygon(pagePolygon);
                    continue;
                }

                // Item types that match none of these checks get nothing beyond a possible
                // background image.
                var pageCurve = current as PageCurve;
                if (pageCurve != null)
                {
                    DrawCurve(pageCurve);
                }
            }

            // A final call with null undoes any scaling left on the last item and resets its scale
            // fields.
            this.HandlePageItemScaling(null, ref currentItemScaled);
        }


        private void ProcessHtml(PageTextHtml pageTextHtml, Graphics graphics)
        {
            // Build runs before the item is enumerated, and the recursive walk then draws each
            // resulting item with the same page origin.
            pageTextHtml.Build();
            ProcessPage(pageTextHtml);
        }

        private void DrawWatermark(Page currentPage)
        {
            if (string.IsNullOrEmpty(_watermark))
            {
                return;
            }
            
            // The watermark is measured at 12-point Arial first; its final size comes from scaling
            // that measurement.
            var styleInfo = new StyleInfo { FontFamily = "Arial", FontSize = 12F };

            var estimatedSize = WpfHelper.MeasureString(styleInfo, _watermark, double.MaxValue, double.MaxValue);
            var stringWidthPt = AutodeskDrawHelper.WpfUnitsToPoints(estimatedSize.Width);
            var stringHeightPt = AutodeskDrawHelper.WpfUnitsToPoints(estimatedSize.Height);
            // The page diagonal and its angle above the horizontal set both the target length and
            // the slope of the watermark.
            var pageDiagLength = Math.Sqrt(Math.Pow(currentPage.PageWidth, 2D) + Math.Pow(currentPage.PageHeight, 2D));
            var pageSurfaceAngle = Math.Atan(currentPage.PageHeight / currentPage.PageWidth);
           
            // The 5/4 divisor makes the text fill about four fifths of the diagonal, capped at 16
            // times 12 points. Example: a 612 by 792 page has a diagonal of about 1000.9; a
            // 100-point string gives min(1000.9 / 125, 16) ≈ 8.0, or about 96-point text, while a
            // 40-point string hits the cap at 192 points.
            var stringScaleFactor = Math.Min(pageDiagLength / (stringWidthPt * 5.0 / 4.0), 16.0);
            styleInfo.FontSize = styleInfo.FontSize * (float)stringScaleFactor;
            var charHeight = AutodeskDrawHelper.CalculateCharacterHeightFromStyle(styleInfo);
            // Converted to degrees for the font; for a 612 by 792 page, atan(792 / 612) is about
            // 52.3 degrees.
            var watermarkAngle = (pageSurfaceAngle * 180 / Math.PI);

            // The rotation is registered with the font, so with Y running upward the text climbs
            // from the bottom-left toward the top-right.
            var fontId = RenderingSupport.AddFont("Arial", charHeight * _pointsToFileUnitsFactor, watermarkAngle, false, false);

            // The page centre in points; centre and middle alignment make the rotated text pivot
            // about it.
            var wmX = currentPage.PageWidth / 2F;
            var wmY = currentPage.PageHeight / 2F;

            RenderingSupport.WriteText(PointsToPageX(wmX), PointsToPageY(wmY), _watermark, TextAlignEnum.Center, VerticalAlignEnum.Middle, Color.LightGray, fontId);
        }

        private void DrawLine(Color colour, BorderStyleEnum borderStyle, double thickness, double startX, double startY, double endX, double endY, DrawLineHelper.LineIntent lineIntent, bool mitreHoldback1, bool mitreHoldback2)
        {
            // Nothing is written for no style, an empty colour or a non-positive thickness, and
            // callers rely on this rather than checking first.
            if (borderStyle == BorderStyleEnum.None || colour.IsEmpty || thickness <= 0)
            {
                return;
            }

            // A double line is written as two strokes only when it is thick enough. Example: a
            // 3-point double converts to 3 factor units, which exceeds 0.75 units, so each stroke
            // is 1 point wide. A 0.5-point double falls through to a single stroke.
            if (borderStyle == BorderStyleEnum.Double && thickness > _minimumDoubleLineThickness)
            {
                thickness = thickness / 3f;

                double outerStartX;
                double outerStartY;
                double outerEndX;
                double outerEndY;
                // The outer and inner strokes are placed from the reduced thickness and the edge
                // the line belongs to; the inner stroke also honours the mitre holdback flags at
                // each end.
                DrawLineHelper.CalculateOuterPointsEtp(startX, startY, endX, endY, thickness, lineIntent, out outerStartX, out outerStartY, out outerEndX, out outerEndY);
                RenderingSupport.WriteLine(outerStartX, outerStartY, outerEndX, outerEndY, colour, thickness, borderStyle);

                double innerStartX;
                double innerStartY;
                double innerEndX;
                double innerEndY;
                DrawLineHelper.CalculateInnerPointsEtp(startX, startY, endX, endY, thickness, lineIntent, mitreHoldback1, mitreHoldback2, out innerStartX, out innerStartY, out innerEndX, out innerEndY);
                RenderingSupport.WriteLine(innerStartX, innerStartY, innerEndX, innerEndY, colour, thickness, borderStyle);
                return;
            }
           
            // Thin doubles and every other style reach the back end as one stroke, with the style
            // passed through unchanged.
            RenderingSupport.WriteLine(startX, startY, endX, endY, colour, thickness, borderStyle);
        }
        
        private void DrawCurve(PageCurve pageCurve)
        {
            // Curves use the left border settings for colour, width and style, and are never
            // filled.
            double thickness = pageCurve.SI.BWidthLeft;
            Color colour = pageCurve.SI.BColorLeft;
            BorderStyleEnum borderStyle = pageCurve.SI.BStyleLeft;
            if (borderStyle == BorderStyleEnum.None || colour.IsEmpty || thickness <= 0)
            {
                return;
            }

            // The spline is built in report points and converted afterwards, so its shape is
            // computed before the Y flip.
            var originalSpline = AutodeskDrawHelper.CreateSpline(pageCurve.Points.Select(p => new Point(p.X, p.Y)).ToArray(), pageCurve.Tension, false, 5);
            // The converted sequence is lazy; each ToArray below enumerates it again and repeats
            // the conversion, giving identical X and Y arrays.
            var transformedSpline = originalSpline.Select(p =>
                                        new Point(PointsToPageX(p.X), PointsToPageY(p.Y)));
            RenderingSupport.WritePolyline(transformedSpline.Select(p => p.X).ToArray(), transformedSpline.Select(p => p.Y).ToArray(), colour, thickness * _pointsToFileUnitsFactor, borderStyle, LormeNix.Reporting.ReportEngine.Core.DxfWriter.DxfPolylineType.Open);
        }

        private void DrawEllipse(PageEllipse pageEllipse)
        {
            var styleInfo = pageEllipse.SI;
            var hasFill = !styleInfo.BackgroundColor.IsEmpty;
            // A fill needs only a background colour. The outline uses the top border settings
            // alone and needs a style, a colour and a positive width.
            var hasOutline = styleInfo.BStyleTop != BorderStyleEnum.None && !styleInfo.BColorTop.IsEmpty && styleInfo.BWidthTop > 0;

            if (!hasOutline && !hasFill)
            {
                return;
            }

            // Radii are half the width and height, and the centre lies one radius in from X and Y.
            // For example, W 100 and H 50 give radii of 50 and 25 with the centre at (X + 50, Y +
            // 25).
            var radiusX = pageEllipse.W / 2F;
            var radiusY = pageEllipse.H / 2F;
            var ellipseCentre = new Point(pageEllipse.X + radiusX, pageEllipse.Y + radiusY);
            var ellipsePoints =
                AutodeskDrawHelper.CalculateEllipsePoints(radiusX, radiusY, ellipseCentre, 1.0)
                .Select(p => new Point(PointsToPageX(p.X), PointsToPageY(p.Y)));
            // The fill is written before the outline, and both use the same point list; the
            // outline is a closed polyline.
            if (hasFill)
            {
                RenderingSupport.FillPolygon(ellipsePoints.Select(p => p.X).ToArray(), ellipsePoints.Select(p => p.Y).ToArray(), styleInfo.BackgroundColor, styleInfo.BackgroundGradientEndColor, styleInfo.BackgroundGradientType);
            }
            if (hasOutline)
            {
                RenderingSupport.WritePolyline(ellipsePoints.Select(p => p.X).ToArray(), ellipsePoints.Select(p => p.Y).ToArray(), styleInfo.BColorTop, styleInfo.BWidthTop * _pointsToFileUnitsFactor, styleInfo.BStyleTop, LormeNix.Reporting.ReportEngine.Core.DxfWriter.DxfPolylineType.Closed);
            }
        }

        private void DrawPolygon(PagePolygon pagePolygon)
        {
            var styleInfo = pagePolygon.SI;
            var hasFill = !styleInfo.BackgroundColor.IsEmpty;
            var hasOutline = styleInfo.BStyleTop != BorderStyleEnum.None && !styleInfo.BColorTop.IsEmpty && styleInfo.BWidthTop > 0;

            if (!hasOutline && !hasFill)
            {
                return;
            }

            // Points are converted through a lazy sequence, once for each array built from it. The
            // outline is closed, so the last point joins back to the first.
            var polygonPoints = pagePolygon.Points.Select(p => new Point(PointsToPageX(p.X), PointsToPageY(p.Y)));
            if (hasFill)
            {
                RenderingSupport.FillPolygon(polygonPoints.Select(p => p.X).ToArray(), polygonPoints.Select(p => p.Y).ToArray(), styleInfo.BackgroundColor, styleInfo.BackgroundGradientEndColor, styleInfo.BackgroundGradientType);
            }
            if (hasOutline)
            {
                RenderingSupport.WritePolyline(polygonPoints.Select(p => p.X).ToArray(), polygonPoints.Select(p => p.Y).ToArray(), styleInfo.BColorTop, styleInfo.BWidthTop * _pointsToFileUnitsFactor, styleInfo.BStyleTop, LormeNix.Reporting.ReportEngine.Core.DxfWriter.DxfPolylineType.Closed);
            }
        }

        private void DrawPie(PagePie pagePie)
        {
            var styleInfo = pagePie.SI;
            var hasFill = !styleInfo.BackgroundColor.IsEmpty;
            var hasOutline = styleInfo.BStyleTop != BorderStyleEnum.None && !styleInfo.BColorTop.IsEmpty && styleInfo.BWidthTop > 0;

            if (!hasOutline && !hasFill)
            {
                return;
            }

            // Only the width sets the radius, and the centre lies half a width to the right of and
            // below the item's X and Y.
            var radius = pagePie.W / 2F;
            var pieCentre = new Point(pagePie.X + radius, pagePie.Y + radius);
            var piePoints = AutodeskDrawHelper.CreateArc(pieCentre, radius, pagePie.StartAngle, pagePie.SweepAngle, 1).ToList();
            // A full circle (sweep within 0.1 of 360) needs no centre point. Any smaller sweep,
            // for example 90 degrees, gets the centre appended, and the closed shape then forms
            // the wedge's two straight sides.
            if (!MathTolerance.IsNearEqual(pagePie.SweepAngle, 360.0, 0.1))
            {
                // Add extra point to close pie wedge
                piePoints.Add(new Point(pieCentre.X, pieCentre.Y));
            }

            var points = piePoints.Select(p => new Point(PointsToPageX(p.X), PointsToPageY(p.Y)));
            // A filled pie gets no outline. The outline branch runs only without a fill, and the
            // early return guarantees that an outline exists in that case.
            if (hasFill)
            {
                RenderingSupport.FillPolygon(points.Select(p => p.X).ToArray(), points.Select(p => p.Y).ToArray(), styleInfo.BackgroundColor, styleInfo.BackgroundGradientEndColor, styleInfo.BackgroundGradientType);
            }
            else
            {
               RenderingSupport.WritePolyline(points.Select(p => p.X).ToArray(), points.Select(p => p.Y).ToArray(), styleInfo.BColorTop, styleInfo.BWidthTop * _pointsToFileUnitsFactor, styleInfo.BStyleTop, LormeNix.Reporting.ReportEngine.Core.DxfWriter.DxfPolylineType.Closed);
            }
        }

        private void DrawText(PageText pageText, Rect area)
        {
            var styleInfo = pageText.SI;
            var isBold = styleInfo.IsFontBold();
            var isObliqueStyle = styleInfo.FontStyle == FontStyleEnum.Italic;
            var cellHeight = AutodeskDrawHelper.CalculateCharacterHeightFromStyle(styleInfo);
            // How far the font size exceeds the character height derived from the style;
            // DrawTextLines passes it on to position each line.
            var cellHeightAdjustment = styleInfo.FontSize - cellHeight;

            WpfHelper.LineSpacingFromStyleInfo(styleInfo, out var textLineSpacing, out _);

            // The content angle is reversed for the font. For example, a content angle of 30 gives
            // a font rotation of 330. Vertical tb_rl writing overrides any angle with −90.
            double rotationAngle = pageText.ContentAngle.HasValue ? 360 - pageText.ContentAngle.Value : 0;
            if (styleInfo.WritingMode == WritingModeEnum.tb_rl)
            {
                rotationAngle = -90;
            }

            if (CurrentItemNeedsScaling)
            {
                // Note that we don't scale our own unit of size measurement (textLineWidth) because that is determined once
                // per run that has the same characteristics (text, size, bold, italic). Once the run is
                // located, charHeight and textLineSpacing are used solely to calculate some positioning
                // properties, so only those need adjustment.
                //
                cellHeight *= pageText.ScaleY;
                cellHeightAdjustment *= pageText.ScaleY;
                textLineSpacing *= pageText.ScaleY;
            }

            float[] textLinesWidth;
            // The font is registered with the character height, scaled if rescaling applies,
            // converted to file units, together with the rotation and the bold and oblique flags.
            var fontId = RenderingSupport.AddFont(styleInfo.GetFontFamily().Name, cellHeight * _pointsToFileUnitsFactor, rotationAngle, isBold, isObliqueStyle);

            // The background is written before any text line.
            DrawBackground(pageText, area);

            // Reality has us return to unscaled for measuring and finding splits in the string. The drawing uses scaled again,
            // just adjust the measurements and splits to match.
            EnsureCurrentItemNotScaled();
            // The result becomes the clipping flag. Lines and widths are measured at the item's
            // unscaled size.
            var needsClipping = WpfHelper.MeasureAndSplitString(pageText, out var textLines, out textLinesWidth);

            // Scaling is switched back on, and the widths are scaled to match. For example, widths
            // of 100 and 80 with ScaleX 0.5 become 50 and 40.
            if (CurrentItemNeedsScaling)
            {
                EnsureCurrentItemScaled();
                // Scale the width measurements to reflect the scaling we will see when we draw the text.
                for (int i = 0; i < textLinesWidth.Length; i++)
                {
                    textLinesWidth[i] = textLinesWidth[i] * pageText.ScaleX;
                }
            }

            // Items that can grow are never clipped, whatever the measurement returned.
            if (pageText.CanGrow)
            {
                needsClipping = false;
            }

            double rightSide;
            double leftSide;
            double topSide;
            double bottomSide;
            double textLineAngle = 0f;
            double originX = 0;
            double originY = 0;
            
            // Rotated text is bounded by the content box and rotated about its top-left corner;
            // unrotated text uses the item's full box. Padding is removed from each side in both
            // cases, so X 10, W 100 and side paddings of 2 give left 12 and right 108.
            if (AutodeskDrawHelper.IsRotated(pageText))
            {
                leftSide = pageText.X + pageText.ContentOrigin.X + styleInfo.PaddingLeft;
                rightSide = pageText.X + pageText.ContentOrigin.X + pageText.ContentExtent.Width - styleInfo.PaddingRight;
                topSide = pageText.Y + pageText.ContentOrigin.Y + styleInfo.PaddingTop;
                bottomSide = pageText.Y + pageText.ContentOrigin.Y + pageText.ContentExtent.Height - styleInfo.PaddingBottom;
                textLineAngle = pageText.ContentAngle.GetValueOrDefault();
                originX = pageText.X + pageText.ContentOrigin.X;
                originY = pageText.Y + pageText.ContentOrigin.Y;
            }
            else
            {
                leftSide = pageText.X + styleInfo.PaddingLeft;
                rightSide = pageText.X + pageText.W - styleInfo.PaddingRight;
                topSide = pageText.Y + styleInfo.PaddingTop;
                bottomSide = pageText.Y + pageText.H - styleInfo.PaddingBottom;
            }

            DrawTextLines(leftSide, rightSide, topSide, bottomSide, textLines, textLinesWidth, cellHeightAdjustment, textLineSpacing, pageText.SI, needsClipping, fontId, textLineAngle, originX, originY);
        }

        private void DrawTextLines(double left, double right, double top, double bottom, string[] textLines, float[] textLineWidths, double cellHeightAdjustment, double lineSpacing, StyleInfo styleInfo, bool needsClipping, Guid fontId, double angle, double originX, double originY)
        {
            // Nothing is written when padding leaves no width or height.
            if (right <= left || bottom <= top)
            {
                return;
            }

            var origin = new Point(originX, originY);
            var cosTheta = 1.0;
            var sinTheta = 0.0;
            // Only positive angles rotate anything. Without rotation the 0,0 origin is never used.
            var hasAngle = angle > 0;
            if (hasAngle)
            {
                // Degrees are converted to radians once for all lines; 90 degrees gives a cosine
                // of 0 and a sine of 1.
                var theta = ((angle / 180) * Math.PI);
                cosTheta = Math.Cos(theta);
                sinTheta = Math.Sin(theta);
            }

            var lineCount = textLines.Length;
            for (var lineNumber = 0; lineNumber < lineCount; lineNumber++)
            {
                // Each line's position is worked out in report points from the box, the style's
                // alignment, the spacing and the line's index within lineCount. A null result
                // means that line is not written.
                var textPositionOptional = AutodeskDrawHelper.CalculateLineTextPosition(left, right, top, bottom, cellHeightAdjustment, lineSpacing, styleInfo, needsClipping, lineCount, lineNumber);
                if (textPositionOptional == null)
                {
                    continue;
                }

                var textPosition = textPositionOptional.Value;
                if (hasAngle)
                {
                    // Rotation is applied in report points about the content's top-left corner,
                    // before conversion flips Y.
                    textPosition = AutodeskDrawHelper.RotatePoint(textPosition, origin, cosTheta, sinTheta);
                }

                RenderingSupport.WriteText(PointsToPageX(textPosition.X), PointsToPageY(textPosition.Y), textLines[lineNumber], styleInfo.TextAlign, styleInfo.VerticalAlign, styleInfo.Color, fontId);
                
                if (styleInfo.TextDecoration != TextDecorationEnum.None)
                {
                    // The decoration line is a tenth of the font size, so 12-point text gets a
                    // 1.2-point line, converted to file units.
                    var decorationLineWidth = styleInfo.FontSize / 10f * _pointsToFileUnitsFactor;
                    // The decoration spans the line's measured width, which was already multiplied
                    // by ScaleX when the item is rescaled.
                    AutodeskDrawHelper.CalculateTextDecorationPoints(textPosition, textLineWidths[lineNumber], styleInfo, out var decorationStart, out var decorationEnd);
                    if (hasAngle)
                    {
                        // Decoration ends are rotated about the already rotated text position, not
                        // about the content origin.
                        decorationStart = AutodeskDrawHelper.RotatePoint(decorationStart, textPosition, cosTheta, sinTheta);
                        decorationEnd = AutodeskDrawHelper.RotatePoint(decorationEnd, textPosition, cosTheta, sinTheta);
                    }

                    RenderingSupport.WriteLine(PointsToPageX(decorationStart.X), PointsToPageY(decorationStart.Y), PointsToPageX(decorationEnd.X), PointsToPageY(decorationEnd.Y), styleInfo.Color, decorationLineWidth, BorderStyleEnum.Solid);
                }
            }
        }

        private void DrawRichText(PageRichText richText, Rect area)
        {
            _report?.Log?.LogError(
                4,
                EngineResourceHelper.GetResourceString("AutodeskRendering_NoRichText"));
        }

        private void DrawImage(PageImage pageImage, Rect rectangle, bool renderAsVector)
        {
            // WPF drawings can be written as vectors. Every other image goes through the raster
            // path with scaling switched off.
            if (pageImage.ImgFormat == LormeNixImageFormats.WpfDrawing)
            {
                if (renderAsVector)
                {
                    var styleInfo = pageImage.SI;
                    Rect boxRect;
                    if (styleInfo == null)
                    {
                        boxRect = rectangle;
                    }
                    else
                    {
                        var paddingLeft = styleInfo.PaddingLeft * _pointsToFileUnitsFactor;
                        var paddingTop = styleInfo.PaddingTop * _pointsToFileUnitsFactor;
                        var paddingRight = styleInfo.PaddingRight * _pointsToFileUnitsFactor;
                        var paddingBottom = styleInfo.PaddingBottom * _pointsToFileUnitsFactor;
                        // Y moves down by the top padding because the rectangle's Y is its top
                        // edge in upward-running units. Width and height each lose both paddings.
                        boxRect = new Rect(rectangle.X + paddingLeft, rectangle.Y - paddingTop, rectangle.Width - (paddingLeft + paddingRight), rectangle.Height - (paddingTop + paddingBottom));
                    }
                    // The image's own scale factors travel with the drawing, and the padded corner
                    // is passed in single precision.
                    RenderingSupport.WriteWpfDrawing(pageImage.ImageObject, pageImage.ScaleX, pageImage.ScaleY, (float)boxRect.X, (float)boxRect.Y);
                }
                else
                {
                    // Raster conversion and sizing work at the item's unscaled size.
                    EnsureCurrentItemNotScaled();
                    using (var image = AutodeskDrawHelper.ConvertImageObjectToImage(pageImage))
                    {
                        DrawSingleImage(pageImage, image, rectangle);
                    }
                }
            }
            else
            {
                EnsureCurrentItemNotScaled();
                using (var image = AutodeskDrawHelper.ConvertImageDataToImage(pageImage))
                {
                    DrawSingleImage(pageImage, image, rectangle);
                }
            }
            // Scaling is switched back on after every branch; this does nothing when no rescaler
            // is active.
            EnsureCurrentItemScaled();
        }

        private void DrawBackgroundImage(PageItem pageItem, Rect rectangle)
        {
            // The background image is sized against the item's unscaled content box.
            EnsureCurrentItemNotScaled();

            var pageImage = pageItem.SI.BackgroundImage;
            // The item's style is attached to the image, so padding and background colour in the
            // sizing code come from the item.
            pageImage.SI = pageItem.SI;

            if (AutodeskDrawHelper.IsRotated(pageItem))
            {
                // When only the content is rotated, the rectangle starts at the item's X and Y
                // with the content width and height swapped; 200 by 50 becomes 50 by 200, and the
                // image box is swapped to match.
                if (pageItem.IsOnlyContentRotated)
                {
                    rectangle = new Rect(PointsToPageX(pageItem.X), PointsToPageY(pageItem.Y), pageItem.ContentExtent.Height * _pointsToFileUnitsFactor, pageItem.ContentExtent.Width * _pointsToFileUnitsFactor);
                    pageImage.H = pageItem.ContentExtent.Width;
                    pageImage.W = pageItem.ContentExtent.Height;
                }
                else
                {
                    // A fully rotated item's background image is logged and skipped.
                    _report?.Log?.LogError(
                        4,
                        EngineResourceHelper.GetResourceString("EtpRendering_NoRotatedBackgroundImages"));
                    return;
                }
            }
            else
            {
                pageImage.H = pageItem.ContentExtent.Height;
                pageImage.W = pageItem.ContentExtent.Width;
            }

            using (var image = AutodeskDrawHelper.ConvertImageDataToImage(pageImage))
            {
                // A non-repeating background is always clipped to the box rather than resized,
                // whatever sizing the image itself carries.
                if (pageImage.Repeat == ImageRepeat.NoRepeat)
                {
                    pageImage.Sizing = ImageSizingEnum.Clip;
                    DrawSingleImage(pageImage, image, rectangle);
                }
                else
                {
                    DrawRepeatingImage(pageImage, image, rectangle);
                }
            }

            EnsureCurrentItemScaled();
        }

        private void DrawSingleImage(PageImage pageImage, System.Drawing.Image image, Rect rectangle)
        {
            Bitmap outputBitmap = null;
            try
            {
                // The image size is converted from WPF units to points so it can be compared with
                // the box, which is in points.
                var imageWidth = AutodeskDrawHelper.WpfUnitsToPoints(image.Width);
                var imageHeight = AutodeskDrawHelper.WpfUnitsToPoints(image.Height);

                // As on-screen, all image types assume you want to sit your image on top of a solid background 
                // colour, using either the colour of the box or, if none set, defaulting to White.
                //
                var styleInfo = pageImage.SI;
                var backColor = AutodeskDrawHelper.GetBackgroundColor(styleInfo);
                var boxWidth = pageImage.W;
                var boxHeight = pageImage.H;

                if (styleInfo != null)
                {
                    // The padding shrinks the box in points. For example, W 100 with paddings of 5
                    // on both sides leaves 90.
                    boxWidth -= (styleInfo.PaddingLeft + styleInfo.PaddingRight);
                    boxHeight -= (styleInfo.PaddingTop + styleInfo.PaddingBottom);
                }

                // An empty box ends the work here; the finally block still runs and has nothing to
                // dispose.
                if (boxWidth <= 0 || boxHeight <= 0)
                {
                    return;
                }

                // Now calculate the rectangle within which the image must be placed
                //
                Rect boxRect;
                if (styleInfo != null)
                {
                    var padLeft = styleInfo.PaddingLeft * _pointsToFileUnitsFactor;
                    var padTop = styleInfo.PaddingTop * _pointsToFileUnitsFactor;
                    var padRight = styleInfo.PaddingRight * _pointsToFileUnitsFactor;
                    var padBottom = styleInfo.PaddingBottom * _pointsToFileUnitsFactor;
                    // The padded rectangle is in file units, and its Y drops by the top padding
                    // because Y is the top edge and runs upward.
                    boxRect = new Rect(rectangle.Left + padLeft, rectangle.Top - padTop, rectangle.Width - (padLeft + padRight), rectangle.Height - (padTop + padBottom));
                }
                else
                {
                    boxRect = new Rect(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
                }

                // What we really want to see, is where each corner of the box will land, so we can build the image so its
                // corners will be landing in the right place too. The most convenient way to get at the box corners, is to
                // to get the size of the space into which the image needs to fit and use that to figure where the corners 
                // of that are going to land. That's all we really want to know, so even if its one, and the space is the 
                // same size as the image, that's still fine. The outcome, is the left, right, top and bottom of a box within
                // which the upper left corner of the image can rest, when if its the same size as that will make the image
                // look identical to how it would appear on-screen, and if its different in size instead it will apply the
                // necessary shrink or expand to the image to show it how it needs to be. We will not stretch an image of 
                // dissimilar proportions here for example, just like on-screen, but we may expand a small image and more 
                // likely shrink a large one. We may even do both depending on that available box width and height.
                var spaceAvailableWidth = (boxWidth - imageWidth) / 2f;
                var spaceAvailableHeight = (boxHeight - imageHeight) / 2f;

                // Shifts are multiplied by the item's scale when a rescaler is active, and by 1
                // otherwise.
                double itemScaleX = CurrentItemNeedsScaling ? _currentItemRescaler.PageItem.ScaleX : 1f;
                double itemScaleY = CurrentItemNeedsScaling ? _currentItemRescaler.PageItem.ScaleY : 1f;
                int imagePixelWidth;
                int imagePixelHeight;
                int clipShiftX;
                int clipShiftY;
                int moveX;
                int moveY;
                var isScalable = false;
                switch (pageImage.Sizing)
                {
                    // AutoSize keeps the image at its natural size and moves it inside the box
                    // according to its alignment.
                    case ImageSizingEnum.AutoSize:
                        imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(imageWidth);
                        imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(imageHeight);
                        AutodeskDrawHelper.CalculateNoClipShifts(pageImage.Alignment, spaceAvailableWidth, spaceAvailableHeight, out moveX, out moveY);
                        outputBitmap = AutodeskDrawHelper.CreateOutputBitmap(image, backColor, imagePixelWidth, imagePixelHeight, null);
                        isScalable = true;
                        boxRect.X += moveX * itemScaleX;
                        boxRect.Y -= moveY * itemScaleY;
                        boxRect.Width = imageWidth * _pointsToFileUnitsFactor;
                        boxRect.Height = imageHeight * _pointsToFileUnitsFactor;
                        break;

                    // Clip keeps the image's scale and crops it to the box. For example, a 100 by
                    // 50 box and a 120 by 40 image crop to 100 by 40, with spare room of −10
                    // across and 5 down.
                    case ImageSizingEnum.Clip:
                        var cropWidth = Math.Min(boxWidth, imageWidth);
                        var cropHeight = Math.Min(boxHeight, imageHeight);
                        imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(cropWidth);
                        imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(cropHeight);
                        var cropWidthWpf = AutodeskDrawHelper.OutputPixelsToWpfUnits(imagePixelWidth);
                        var cropHeightWpf = AutodeskDrawHelper.OutputPixelsToWpfUnits(imagePixelHeight);
                        AutodeskDrawHelper.CalculateClipShifts(image, pageImage.Alignment, cropWidthWpf, cropHeightWpf, spaceAvailableWidth, spaceAvailableHeight, out var clipLeft, out var clipTop, out clipShiftX, out clipShiftY);
                        var clipRect = new Rect(clipLeft, clipTop, cropWidthWpf, cropHeightWpf);
                        outputBitmap = AutodeskDrawHelper.CreateOutputBitmap(image, backColor, imagePixelWidth, imagePixelHeight, clipRect);
                        isScalable = true;
                        boxRect.X += clipShiftX * itemScaleX;
                        boxRect.Y -= clipShiftY * itemScaleY;
                        boxRect.Width = cropWidth * _pointsToFileUnitsFactor;
                        boxRect.Height = cropHeight * _pointsToFileUnitsFactor;
                        break;

                    // FitProportional always scales. ShrinkProportional scales only when the image
                    // reaches or exceeds the box on either axis, within 0.001 points.
                    case ImageSizingEnum.FitProportional:
                    case ImageSizingEnum.ShrinkProportional:
                        if (pageImage.Sizing == ImageSizingEnum.FitProportional
                            || MathTolerance.IsGreaterThanOrNearEqual(imageHeight, boxHeight, 0.001)
                            || MathTolerance.IsGreaterThanOrNearEqual(imageWidth, boxWidth, 0.001))
                        {
                            // Compares height-to-width ratios. A 200 by 100 image (ratio 0.5) in a
                            // 100 by 100 box (ratio 1) is limited by width, giving a height of 50
                            // and 25 points spare above and below. A 100 by 200 image (ratio 2) is
                            // limited by height, giving a width of 50.
                            var imageRatio = ((double)image.Height) / image.Width;
                            var boxRatio = boxHeight / boxWidth;
                            if (imageRatio > boxRatio)
                            {
                                // VERTICAL SCALING CONSTRAINS... 
                                var scaledWidth = boxHeight / imageRatio * pageImage.ScaleX;
                                imageHeight = boxHeight;

                                imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(scaledWidth);
                                imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(imageHeight);
                                spaceAvailableWidth = ((boxWidth * pageImage.ScaleX) - scaledWidth) / 2.0;
                                spaceAvailableHeight = 0;
                                boxRect.Width = scaledWidth * _pointsToFileUnitsFactor;
                            }
                            else if (imageRatio < boxRatio)
                            {
                                // HORIZONTAL SCALING CONSTRAINS...
                                var scaledHeight = boxWidth * imageRatio * pageImage.ScaleY;
                                imageWidth = boxWidth;

                                imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(imageWidth);
                                imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(scaledHeight);
                                spaceAvailableWidth = 0;
                                spaceAvailableHeight = ((boxHeight * pageImage.ScaleY) - scaledHeight) / 2.0;
                                boxRect.Height = scaledHeight * _pointsToFileUnitsFactor;
                            }
                            else
                            {
                                // IMAGE IS SAME SIZE AS THE BOX DOES - NO SCALING REQUIRED
                                imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(boxWidth);
                                imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(boxHeight);
                                spaceAvailableWidth = 0;
                                spaceAvailableHeight = 0;
                            }

                            // No real clipping happening
                            AutodeskDrawHelper.CalculateNoClipShifts(pageImage.Alignment, spaceAvailableWidth, spaceAvailableHeight, out var shiftX, out var shiftY);
                            outputBitmap = AutodeskDrawHelper.CreateOutputBitmap(image, backColor, imagePixelWidth, imagePixelHeight, null);

                            // Place it inside the box leftmost to the right to accommodate the padding..
                            boxRect.X += shiftX;

                            // Place it vertically in it based on its right hand top corner, and move it up to accommodate the padding..
                            boxRect.Y -= shiftY;
                        }
                        else
                        {
                            // If we get here, it means that we requested fitprop but will accept shrink only, and no
                            // part of this image breaks the constraints we have set. It can be scaled at runtime if 
                            // this is part of a report (perhaps a background-image with the sizes forced to the box), 
                            // but since the image is smaller than the box, it will not actually be scaled down. Its 
                            // the same logic as used for "clip", but because we will not show any part of the image 
                            // that will be hidden, we can just place it at the top left to start with, minus any padding
                            // we are using. There's no overall amount to consider for the printable area, because we 
                            // can't move it around on the paper. It will just sit at the top left all the time.

                            imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(imageWidth);
                            imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(imageHeight);
                            spaceAvailableHeight = (boxHeight - imageHeight) / 2.0;
                            spaceAvailableWidth = (boxWidth - imageWidth) / 2.0;
                            AutodeskDrawHelper.CalculateNoClipShifts(pageImage.Alignment, spaceAvailableWidth, spaceAvailableHeight, out moveX, out moveY);
                            outputBitmap = AutodeskDrawHelper.CreateOutputBitmap(image, backColor, imagePixelWidth, imagePixelHeight, null);
                            isScalable = true;
                            boxRect.X += (moveX * itemScaleX);
                            boxRect.Y -= (moveY * itemScaleY);
                            boxRect.Width = imageWidth * _pointsToFileUnitsFactor;
                            boxRect.Height = imageHeight * _pointsToFileUnitsFactor;
                        }
                        break;

                    // ShrinkOnly clamps each axis on its own, so proportions can change. A 90 by
                    // 90 box and a 120 by 60 image give 90 by 60, with 0 spare across and 15 down.
                    case ImageSizingEnum.ShrinkOnly:
                        var newWidth = Math.Min(boxWidth, imageWidth);
                        var newHeight = Math.Min(boxHeight, imageHeight);

                        // No real clipping here either, the image will just be shrunk
                        spaceAvailableWidth = (boxWidth - newWidth) / 2.0;
                        spaceAvailableHeight = (boxHeight - newHeight) / 2.0;
                        AutodeskDrawHelper.CalculateNoClipShifts(pageImage.Alignment, spaceAvailableWidth, spaceAvailableHeight, out moveX, out moveY);
                        imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(newWidth);
                        imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(newHeight);
                        outputBitmap = AutodeskDrawHelper.CreateOutputBitmap(image, backColor, imagePixelWidth, imagePixelHeight, null);
                        isScalable = true;
                        boxRect.X += moveX * itemScaleX;
                        boxRect.Y -= moveY * itemScaleY;
                        boxRect.Width = newWidth * _pointsToFileUnitsFactor;
                        boxRect.Height = newHeight * _pointsToFileUnitsFactor;
                        break;

                    // Any other sizing fills the whole padded box and is not affected by the
                    // item's scale.
                    default:
                        imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(boxWidth);
                        imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(boxHeight);
                        outputBitmap = AutodeskDrawHelper.CreateOutputBitmap(image, backColor, imagePixelWidth, imagePixelHeight, null);
                        break;
                }

                // Only results sized from the image are multiplied by the item's scale; the
                // box-sized default and the proportional-fit results keep their size.
                if (CurrentItemNeedsScaling && isScalable)
                {
                    boxRect.Width = boxRect.Width * _currentItemRescaler.PageItem.ScaleX;
                    boxRect.Height = boxRect.Height * _currentItemRescaler.PageItem.ScaleY;
                }
            }
            finally
            {
                // Disposes the bitmap on every exit path, including the early return, where it is
                // still null.
                outputBitmap?.Dispose();
            }
        }

        private void DrawRepeatingImage(PageImage pageImage, System.Drawing.Image image, Rect rectangle)
        {
            var backColor = AutodeskDrawHelper.GetBackgroundColor(pageImage.SI);
            var boxWidth = pageImage.W;
            var boxHeight = pageImage.H;
            // Nothing is tiled into an empty box.
            if (boxWidth <= 0 || boxHeight <= 0)
            {
                return;
            }

            var imageWidth = AutodeskDrawHelper.WpfUnitsToPoints(image.Width);
            var imageHeight = AutodeskDrawHelper.WpfUnitsToPoints(image.Height);
            int xInterations;
            // Tiles across are the whole images that fit, with a minimum of one. A part tile is
            // added when more than one point is left over and whole tiles are not required. For
            // example, a 100-point box and a 30-point image give 3 tiles with 10 points left, so 4
            // tiles.
            if (pageImage.Repeat == ImageRepeat.Repeat || pageImage.Repeat == ImageRepeat.RepeatX)
            {
                xInterations = (int)Math.Max(1.0, Math.Floor(boxWidth / imageWidth));
                var moduloX = boxWidth - (imageWidth * xInterations);
                if (!pageImage.DisplayWholeTiles && moduloX > 1.0d)
                {
                    xInterations++;
                }
            }
            else
            {
                // Without horizontal repeat a single column of tiles is used.
                xInterations = 1;
            }

            int yInterations;
            if (pageImage.Repeat == ImageRepeat.Repeat || pageImage.Repeat == ImageRepeat.RepeatY)
            {
                yInterations = (int)Math.Max(1.0, Math.Floor(boxHeight / imageHeight));
                var moduloY = boxHeight - (imageHeight * yInterations);
                if (!pageImage.DisplayWholeTiles && moduloY > 1.0d)
                {
                    yInterations++;
                }
            }
            else
            {
                yInterations = 1;
            }

            // Box and tile sizes are converted from points to output pixels, and the bitmap is
            // made the size of the box.
            var pixelWidth = AutodeskDrawHelper.PointsToOutputPixels(boxWidth);
            var pixelHeight = AutodeskDrawHelper.PointsToOutputPixels(boxHeight);
            var imagePixelWidth = AutodeskDrawHelper.PointsToOutputPixels(imageWidth);
            var imagePixelHeight = AutodeskDrawHelper.PointsToOutputPixels(imageHeight);
          
            using (var bitmap = new Bitmap(pixelWidth, pixelHeight))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // The bitmap is filled with the background colour before any tile is drawn.
                    graphics.Clear(backColor);
                    // The starting position of the rectangle is replaced inside the loop, so the
                    // first tile lands at 0,0 and each tile steps by one tile size in pixels.
                    var destination = new System.Drawing.Rectangle(1, 1, imagePixelWidth, imagePixelHeight);
                    for (var ix = 0; ix < xInterations; ix++)
                    {
                        for (var iy = 0; iy < yInterations; iy++)
                        {
                            destination.X = ix * imagePixelWidth;
                            destination.Y = iy * imagePixelHeight;
                            graphics.DrawImage(image, destination);
                        }
                    }
                }
            }
        }

        private void DrawBackground(PageItem pageItem, Rect rectangle)
        {
            // The rectangle argument only decides whether anything is filled; the fill shape
            // itself is rebuilt from the item.
            var styleInfo = pageItem.SI;

            // Never fill areas with 0 width or height
            if (rectangle.Width <= 0 || rectangle.Height <= 0 || styleInfo == null || styleInfo.BackgroundColor == Color.Empty)
            {
                return;
            }

            // Transparent colours are not supported in WPF native format or in DXF/DWG formats
            if (styleInfo.BackgroundColor.A != 255)
            {
                _report?.Log?.LogError(
                    4,
                    EngineResourceHelper.GetResourceString("AutodeskRendering_NoTransparentBackgrounds"));
                return;
            }

            // First draw the filled polygon of the entire area
            var rectPoints = CreateRotatedItemRectangle(pageItem, pageItem.ContentAngle.GetValueOrDefault());
            _renderingSupport.FillPolygon(rectPoints.Select(p => p.X).ToArray(), rectPoints.Select(p => p.Y).ToArray(), styleInfo.BackgroundColor, styleInfo.BackgroundGradientEndColor, styleInfo.BackgroundGradientType);
        }

        private void DrawBorder(PageItem pageItem, Rect rectangle)
        {
            var styleInfo = pageItem.SI;

            // Never draw borders for areas with 0 width or height
            if (rectangle.Height <= 0 || rectangle.Width <= 0)
            {
                return;
            }

            // DXF file format supports drawing a simple polygon, while more sophisticated areas need to be
            // broken up into lines again - so we handle those special cases before going any further.
            if (styleInfo.AreBordersAllTheSame())
            {
                // Matching borders that are not double and have a width are written as one closed
                // polyline. Matching doubles and zero widths fall through to the per-edge code
                // below, whose checks skip zero widths.
                if (styleInfo.BStyleTop == BorderStyleEnum.None)
                {
                    return;
                }

                if (styleInfo.BStyleTop != BorderStyleEnum.Double && styleInfo.BWidthTop > 0)
                {
                    var rectPoints = CreateRotatedItemRectangle(pageItem, pageItem.ContentAngle.GetValueOrDefault());
                    _renderingSupport.WritePolyline(rectPoints.Select(p => p.X).ToArray(), rectPoints.Select(p => p.Y).ToArray(), styleInfo.BColorTop, styleInfo.BWidthTop * _pointsToFileUnitsFactor, styleInfo.BStyleTop, LormeNix.Reporting.ReportEngine.Core.DxfWriter.DxfPolylineType.Closed);
                    return;
                }
            }
         
            Point topLeft;
            Point topRight;
            Point bottomLeft;
            Point bottomRight;
            Point leftTopEdge;
            Point leftBottomEdge;
            Point rightTopEdge;
            Point rightBottomEdge;

            // Corners come from the rotated five-point outline: index 0 is top-left, 1 top-right,
            // 2 bottom-right and 3 bottom-left. The left edge starts at index 4, which repeats
            // index 0.
            if (AutodeskDrawHelper.IsRotated(pageItem))
            {
                var rotatedRect = CreateRotatedItemRectangle(pageItem, pageItem.ContentAngle.GetValueOrDefault());
                topLeft = new Point(rotatedRect[0].X, rotatedRect[0].Y);
                topRight = new Point(rotatedRect[1].X, rotatedRect[1].Y);
                bottomLeft = new Point(rotatedRect[3].X, rotatedRect[3].Y);
                bottomRight = new Point(rotatedRect[2].X, rotatedRect[2].Y);
                leftTopEdge = new Point(rotatedRect[4].X, rotatedRect[4].Y);
                leftBottomEdge = new Point(rotatedRect[3].X, rotatedRect[3].Y);
                rightTopEdge = new Point(rotatedRect[1].X, rotatedRect[1].Y);
                rightBottomEdge = new Point(rotatedRect[2].X, rotatedRect[2].Y);
            }
            else
            {
                // The bottom is Top minus Height because the area's Y is its top edge and file Y
                // runs upward; for example, a top of 500 and a height of 100 give a bottom of 400.
                var rightSide = rectangle.Right;
                var leftSide = rectangle.Left;
                var topSide = rectangle.Top;
                var bottomSide = rectangle.Top - rectangle.Height;
                topLeft = new Point(leftSide, topSide);
                topRight = new Point(rightSide, topSide);
                bottomLeft = new Point(leftSide, bottomSide);
                bottomRight = new Point(rightSide, bottomSide);
                leftTopEdge = new Point(leftSide, topSide);
                leftBottomEdge = new Point(leftSide, bottomSide);
                rightTopEdge = new Point(rightSide, topSide);
                rightBottomEdge = new Point(rightSide, bottomSide);
            }

            // Top
            if (styleInfo.BStyleTop != BorderStyleEnum.None && styleInfo.BWidthTop > 0)
            {
                // Edges are drawn top, right, left, bottom. Horizontal edges pass mitre flags for
                // their left and right ends, and vertical edges pass them for their top and bottom
                // ends.
                DrawLine(styleInfo.BColorTop, styleInfo.BStyleTop, styleInfo.BWidthTop * _pointsToFileUnitsFactor, topLeft.X, topLeft.Y, topRight.X, topRight.Y, DrawLineHelper.LineIntent.TopEdge, DrawLineHelper.MitreOnLeft(styleInfo), DrawLineHelper.MitreOnRight(styleInfo));
            }

            // Right
            if (styleInfo.BStyleRight != BorderStyleEnum.None && styleInfo.BWidthRight > 0)
            {
                DrawLine(styleInfo.BColorRight, styleInfo.BStyleRight, styleInfo.BWidthRight * _pointsToFileUnitsFactor, rightTopEdge.X, rightTopEdge.Y, rightBottomEdge.X, rightBottomEdge.Y, DrawLineHelper.LineIntent.RightEdge, DrawLineHelper.MitreOnTop(styleInfo), DrawLineHelper.MitreOnBottom(styleInfo));
            }

            // Left
            if (styleInfo.BStyleLeft != BorderStyleEnum.None && styleInfo.BWidthLeft > 0)
            {
                DrawLine(styleInfo.BColorLeft, styleInfo.BStyleLeft, styleInfo.BWidthLeft * _pointsToFileUnitsFactor, leftTopEdge.X, leftTopEdge.Y, leftBottomEdge.X, leftBottomEdge.Y, DrawLineHelper.LineIntent.LeftEdge, DrawLineHelper.MitreOnTop(styleInfo), DrawLineHelper.MitreOnBottom(styleInfo));
            }

            // Bottom
            if (styleInfo.BStyleBottom != BorderStyleEnum.None && styleInfo.BWidthBottom > 0)
            {
                DrawLine(styleInfo.BColorBottom, styleInfo.BStyleBottom, styleInfo.BWidthBottom * _pointsToFileUnitsFactor, bottomLeft.X, bottomLeft.Y, bottomRight.X, bottomRight.Y, DrawLineHelper.LineIntent.BottomEdge, DrawLineHelper.MitreOnLeft(styleInfo), DrawLineHelper.MitreOnRight(styleInfo));
            }
        }

        private Point[] CreateRotatedItemRectangle(PageItem pageItem, double angle)
        {
            // Rotation happens in report points about the content's top-left corner, before
            // conversion flips Y.
            var topLeft = new Point(pageItem.X + pageItem.ContentOrigin.X, pageItem.Y + pageItem.ContentOrigin.Y);
            // Five points, the last repeating the first, so the outline closes without depending
            // on the back end's closed flag.
            var rectPoints = new[]
            {
                    new Point(topLeft.X, topLeft.Y),
                    new Point(topLeft.X + pageItem.ContentExtent.Width, topLeft.Y),
                    new Point(topLeft.X + pageItem.ContentExtent.Width, topLeft.Y + pageItem.ContentExtent.Height),
                    new Point(topLeft.X, topLeft.Y + pageItem.ContentExtent.Height),
                    new Point(topLeft.X, topLeft.Y),
                };

            var rectPointsRotated = AutodeskDrawHelper.RotatePoints(rectPoints, topLeft, angle);
            // Each rotated point is converted in place from report points to file units.
            for (var i = 0; i < rectPointsRotated.Length; i++)
            {
                rectPointsRotated[i].X = PointsToPageX(rectPointsRotated[i].X);
                rectPointsRotated[i].Y = PointsToPageY(rectPointsRotated[i].Y);
            }

            return rectPointsRotated;
        }

        private void DrawMarker(double centreX, double centreY, Color markerColour)
        {
         
        }

        private double PointsToPageX(double x)
        {
            // Example: on the second page of a row of 612-point pages, the left is 632, so x = 10
            // becomes 642 times the factor.
            return (_pageLeftPoints + x) * _pointsToFileUnitsFactor;
        }

        /// <summary>
        /// Example: with a page top of 792, y = 100 becomes 692 times the factor, so items further
        /// down the page get smaller Y values.
        /// </summary>
        private double PointsToPageY(double y)
        {
            // Y is always inverted; report points run down from the page top, while drawing
            // units run up from the bottom.
            return (_pageTopPoints - y) * _pointsToFileUnitsFactor;
        }

        private void HandlePageItemScaling(PageItem currentPageItem, ref PageItem previousPageItem)
        {
            // Undoes the previous item's scaling. An active rescaler is switched off and dropped;
            // otherwise a non-chart item has its scale fields reset to 0, the value the next block
            // treats as unscaled.
            if (previousPageItem != null)
            {
                if (CurrentItemNeedsScaling)
                {
                    EnsureCurrentItemNotScaled();
                    _currentItemRescaler = null;
                }
                else if (!(previousPageItem.SourceItem is Chart))
                {
                    previousPageItem.ScaleX = 0;
                    previousPageItem.ScaleY = 0;
                }
            }

            if (currentPageItem != null)
            {
                // Scales of 0 on both axes mean the item was never scaled, so 0 and 0 become 1 and
                // 1 with no rescaler. Scaling on only one axis, such as 0.5 and 0, does not match
                // and goes to the scaling-panel check.
                if ((currentPageItem.ScaleX == 0 && currentPageItem.ScaleY == 0)
                    || (currentPageItem.SourceItem is Chart && currentPageItem.ScaleX == 1f && currentPageItem.ScaleY == 1f))
                {
                    // Charts are correctly calibrated to draw themselves in the right place and size 
                    currentPageItem.ScaleX = 1f;
                    currentPageItem.ScaleY = 1f;
                    _currentItemRescaler = null;
                }
                else
                {
                    // Any other scale gets a rescaler only when the item's container is a scaling
                    // panel. The rescaler is switched on at once, so the item is drawn at the
                    // scaled size.
                    var prevYResizePanel = currentPageItem.Container as PageScalingPanel;
                    if (prevYResizePanel != null)
                    {
                        _currentItemRescaler = new PageItemRescaler(currentPageItem, prevYResizePanel);
                        EnsureCurrentItemScaled();
                    }
                }
            }

            // Handed back through the ref parameter so the next call can undo this item's scaling.
            previousPageItem = currentPageItem;
        }

        /// <summary>
        /// ToggleScale flips the state, so checking IsItemScaled first lets callers ask for a state
        /// without tracking it; this method does nothing without a rescaler.
        /// </summary>
        private void EnsureCurrentItemScaled()
        {
            if (_currentItemRescaler != null && !_currentItemRescaler.IsItemScaled)
            {
                _currentItemRescaler.ToggleScale();
            }
        }

        /// <summary>
        /// The counterpart of EnsureCurrentItemScaled. Measuring and raster conversion call it to
        /// work at the item's natural size.
        /// </summary>
        private void EnsureCurrentItemNotScaled()
        {
            if (_currentItemRescaler != null && _currentItemRescaler.IsItemScaled)
            {
                _currentItemRescaler.ToggleScale();
            }
        }
        
        #region IPresent members

        /// <summary>
        /// Return the report object being rendered.
        /// </summary>
        public Report Report()
        {
            return _report;
        }

        /// <summary>
        /// Return attribute indicating whether RenderReport needs a new page
        /// to be started after we call the IPresent.End function.
        /// </summary>
        public bool IsPagingNeeded()
        {
            return true;
        }

        public void Start()
        {
        }

        public void End()
        {
            // Saving comes first, and termination is attempted even when saving fails. Both
            // failures are only logged, so End does not throw for them.
            string resultCode;
            if (!RenderingSupport.SaveModelDatabase(out resultCode))
            {
                var message = string.Format(
                    EngineResourceHelper.GetResourceString("AutodeskRendering_ModelFailedToSaveFormat"),
                    resultCode);
                this._report?.Log?.LogError(8, message);
            }

            if (!RenderingSupport.TerminateRealDWG(out resultCode))
            {
                var message = string.Format(
                    EngineResourceHelper.GetResourceString("AutodeskRendering_SupportFailedToTerminateFormat"),
                    resultCode);
                this._report?.Log?.LogError(8, message);
            }
        }

        /// <summary>
        /// The layout callbacks from here on write nothing; all drawing is done by RunPages from
        /// finished pages.
        /// </summary>
        public void BodyStart(Body body)
        {
        }

        public void BodyEnd(Body body)
        {
        }

        public void PageHeaderStart(PageHeader pageHeader)
        {
        }

        public void PageHeaderEnd(PageHeader pageHeader)
        {
        }

        public void PageFooterStart(PageFooter pageFooter)
        {
        }

        public void PageFooterEnd(PageFooter pageFooter)
        {
        }

        public void Textbox(Textbox textbox, string text, object rawValue, Row row, bool isHidden, bool isDuplicate)
        {
        }

        public void DataRegionNoRows(DataRegion dataRegion, string noRowsMessage)
        {
        }

        /// <summary>
        /// Every bool-returning callback returns true unconditionally.
        /// </summary>
        public bool ListStart(List list, Row row)
        {
            return true;
        }

        public void ListEnd(List list, Row row)
        {
        }

        public void ListEntryBegin(List list, Row row)
        {
        }

        public void ListEntryEnd(List list, Row row)
        {
        }

        public bool TableStart(Table table, Row row)
        {
            return true;
        }

        public void TableEnd(Table table, Row row)
        {
        }

        public void TableBodyStart(Table table, Row row)
        {
        }

        public void TableBodyEnd(Table table, Row row)
        {
        }

        public void TableFooterStart(Footer footer, Row row)
        {
        }

        public void TableFooterEnd(Footer footer, Row row)
        {
        }

        public void TableHeaderStart(Header header, Row row)
        {
        }

        public void TableHeaderEnd(Header header, Row row)
        {
        }

        public bool TableRowStart(TableRow tableRow, Row row)
        {
            return true;
        }

        public void TableRowEnd(TableRow tableRow, Row row)
        {
        }

        public void TableCellStart(TableCell tableCell, Row row)
        {
        }

        public void TableCellEnd(TableCell tableCell, Row row)
        {
        }

        public bool MatrixStart(Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row, int headerRows, int maxRows, int maxCols)
        {
            return true;
        }

        public void MatrixColumns(Matrix matrix, MatrixColumns matrixColumns)
        {
        }

        public void MatrixCellStart(Matrix matrix, ReportItem ri, int rowIndex, int columnIndex, Row row, float height, float width, int columnSpan, int rowSpan)
        {
        }

        public void MatrixCellEnd(Matrix matrix, ReportItem ri, int rowIndex, int columnIndex, Row row)
        {
        }

        public void MatrixRowStart(Matrix matrix, int rowIndex, Row row)
        {
        }

        public void MatrixRowEnd(Matrix matrix, int rowIndex, Row row)
        {
        }

        public void MatrixEnd(Matrix matrix, Row row)
        {
        }

        public void Chart(Chart chart, Row row, ChartBase chartBase)
        {
        }

        public void Image(Image image, Row row, string mimeType, System.IO.Stream ioStream)
        {
        }

        public void Line(Line line, Row row)
        {
        }

        public bool RectangleStart(Rectangle rectangle, Row row)
        {
            return true;
        }

        public void RectangleEnd(Rectangle rectangle, Row row)
        {
        }

        public void Subreport(Subreport subreport, Row row)
        {
        }

        public bool GroupingStart(Grouping grouping)
        {
            return true;
        }

        public void GroupingInstanceStart(Grouping grouping)
        {
        }

        public void GroupingInstanceEnd(Grouping grouping)
        {
        }

        public void GroupingEnd(Grouping grouping)
        {
        }
        public void CustomReportItem(CustomReportItem cri, Row row, Bitmap bitmap)
        {
        }
        #endregion
    }
}
