/*
 * Turns the items of a laid-out report page into WPF draw commands and paints them into
 * DrawingGroup-backed images. CreateDrawingImage converts every item through GetDrawCommands. For
 * each item, GetDrawCommands picks fill, background-image, content and border commands and orders
 * them so borders land on top. UpdateDrawingImage later appends only items whose
 * IsPreviewRenderingDone flag is still false, and both paths set that flag once an item is
 * converted. Item coordinates are in report units and pass through WPFPixelsX/WPFPixelsY before
 * drawing, with each item's container position, scale and content angle carried into its commands.
 * The public Create...DrawCommand overloads let design-time callers build the same commands with
 * no parent offset, unit scale and no rotation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Linq;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Size = System.Windows.Size;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Every member is static and the only shared data are constants and one read-only point, so
    /// calls need no set-up and can be made in any order.
    /// </summary>
    public static class PageDrawing
    {
        /// <summary>
        /// Both axes use 96 in WPFPixelsX/WPFPixelsY, so one report unit converts to the same pixel
        /// length horizontally and vertically. The watermark angle relies on this when it takes
        /// Atan of the raw height/width ratio.
        /// </summary>
        private const float DpiX = 96f;
        private const float DpiY = 96f;

        /// <summary>
        /// Slot indexes into the eight-entry arrays returned by the border builders below. Each
        /// edge takes an even slot for its primary (outer) stroke and the next odd slot for the
        /// secondary (inner) stroke of a double border, in the order top, right, left, bottom.
        /// </summary>
        public const int OuterTop = 0;
        public const int InnerTop = 1;
        public const int OuterRight = 2;
        public const int InnerRight = 3;
        public const int OuterLeft = 4;
        public const int InnerLeft = 5;
        public const int OuterBottom = 6;
        public const int InnerBottom = 7;

        /// <summary>
        /// Rotation origin passed to the side-edge line commands of the corner-style borders, which
        /// are always built with an angle of 0.
        /// </summary>
        private static readonly Point _zeroPoint = new Point(0.0, 0.0);

        /// <summary>
        /// Builds a fresh image of a whole page inside one DrawingContext, with the steps in a
        /// fixed order: item conversion (which also flags items rendered), the optional white page
        /// sheet, the optional watermark, then all item commands inside one clip. Later layers
        /// paint over earlier ones, so the watermark sits beneath the page content. drawnItems
        /// reports how many items conversion attempted, including ones whose conversion threw.
        /// </summary>
        public static DrawingImage CreateDrawingImage(Page page, string watermark, float width, float height, bool drawBackground, out int drawnItems)
        {
            var drawingGroup = new DrawingGroup();
            // Open on a new DrawingGroup starts an empty drawing. The context must be closed
            // before the DrawingImage is created so that the recorded content is committed to the
            // group.
            var context = drawingGroup.Open();
            // Converting first marks every converted item IsPreviewRenderingDone, so a later
            // UpdateDrawingImage given the same items skips them.
            var drawCommands = ConvertFromPageItemsToDrawCommands(page, out drawnItems);

            double xExtent, yExtent;
            // Extents are the furthest right and bottom edges of top-level items, including border
            // overhang, already converted to pixels.
            GetPageItemExtents(page.ToArray(), out xExtent, out yExtent);

            // With a background, the clip grows to at least the page size, so items are never
            // clipped inside the sheet. Example: a page of 612 x 792 units gives bounds of about
            // 813 x 1052 pixels; if items reach only 700 pixels across, the clip width still
            // becomes 813.
            if (drawBackground)
            {
                double xBounds = WPFPixelsX(width);
                double yBounds = WPFPixelsY(height);
                xExtent = Math.Max(xExtent, xBounds);
                yExtent = Math.Max(yExtent, yBounds);
                // The sheet is drawn before the watermark and the items, so both paint over it.
                // Its outline is a 1-pixel black pen around the page bounds.
                context.DrawRectangle(Brushes.White, new System.Windows.Media.Pen(Brushes.Black, 1.0), new Rect(new Size(xBounds, yBounds)));
            }

            if (!string.IsNullOrEmpty(watermark))
            {
                // The watermark uses a fixed Arial face at size 12 in light grey. The font size is
                // rescaled below from the width measured at this size.
                var typeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
                var formattedText = new FormattedText(watermark, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, 12, Brushes.LightGray, LormeNix.Reporting.SystemHelper.WpfHelper.PagePixelsPerDip);

                //get the page diagonal
                var pageDiagonalLength = Math.Sqrt(Math.Pow(WPFPixelsX(width), 2) + Math.Pow(WPFPixelsY(height), 2));
                // The angle comes from the raw width and height ratio; because both axes use the
                // same factor, it equals the angle of the pixel diagonal. Example: 612 x 792 gives
                // Atan(1.294), about 0.913 rad or 52.3 degrees.
                var pageDiagonalRotation = Math.Atan(height / width);
                // Scales the text so that its width plus a quarter spans the diagonal, capped at
                // 16 times. Example: a diagonal of 1329.6 and a size-12 text width of 100 give
                // 1329.6 / 125 = 10.64, so the font becomes about 127.6.
                var scaleFactor = Math.Min((pageDiagonalLength / (formattedText.WidthIncludingTrailingWhitespace * 5.0 / 4.0)), 16);
                formattedText.SetFontSize(12 * scaleFactor);

                // Half of the diagonal not covered by the text, used to step the start point in
                // from the bottom-left corner along the diagonal. Continuing the example, a
                // rescaled width of about 1064 gives a radius of about 133. The cosine and sine of
                // the angle split this into about 81 and 105, so the text origin lands near (11,
                // 877).
                var radius = (pageDiagonalLength - formattedText.WidthIncludingTrailingWhitespace) / 2;
                var xRadius = radius * Math.Cos(pageDiagonalRotation);
                var yRadius = radius * Math.Sin(pageDiagonalRotation);
                var textOrigin = new Point(xRadius - 70, WPFPixelsY(height) - yRadius - 70);

                // Rotating by the negative angle about the text origin tilts the baseline up
                // toward the top-right corner. The Pop right after DrawText limits the rotation to
                // the watermark alone.
                context.PushTransform(new RotateTransform(-pageDiagonalRotation * 180 / Math.PI, textOrigin.X, textOrigin.Y));
                context.DrawText(formattedText, textOrigin);
                context.Pop();
            }

            // One clip covers the item extents with a one-pixel margin on every side, so content
            // beyond the computed extents is cut off. It is popped before Close so the push and
            // pop stay balanced.
            context.PushClip(new RectangleGeometry(new Rect(-1, -1, xExtent + 2, yExtent + 2)));

            foreach (var drawCommand in drawCommands)
            {
                // Null entries are expected: builders return null for absent borders, text with no
                // room and empty rich text.
                if (drawCommand != null)
                {
                    drawCommand.Draw(context);
                }
            }

            context.Pop();
            context.Close();

            return new DrawingImage(drawingGroup);
        }

        /// <summary>
        /// Draws one item straight into a caller-owned context and reports whether at least one
        /// non-null command was drawn. A null item, or an item whose commands are all null, returns
        /// false. The item's IsPreviewRenderingDone flag is left unchanged.
        /// </summary>
        public static bool RenderPageItem(DrawingContext context, PageItem pageItem)
        {
            var pageItemDrawn = false;
            if (pageItem != null)
            {
                var drawCommands = GetDrawCommands(pageItem);
                foreach (var drawCommand in drawCommands)
                {
                    if (drawCommand != null)
                    {
                        drawCommand.Draw(context);
                        pageItemDrawn = true;
                    }
                }
            }

            return pageItemDrawn;
        }

        /// <summary>
        /// Adds newly laid-out items to an existing page image instead of rebuilding it. Items
        /// already flagged IsPreviewRenderingDone are skipped and each drawn item is flagged
        /// afterwards, so calling again with the same collection draws nothing new. The clip for
        /// the appended content spans only the extents of the items passed in.
        /// </summary>
        public static void UpdateDrawingImage(DrawingImage drawingImage, IEnumerable<PageItem> changedItems)
        {
            if (drawingImage == null || changedItems == null)
            {
                return;
            }

            double xExtent, yExtent;
            GetPageItemExtents(changedItems, out xExtent, out yExtent);

            // The image is expected to wrap a DrawingGroup, as CreateDrawingImage produces. Append
            // keeps the group's existing children and adds the new drawing after them, so new
            // items paint over earlier content.
            var drawingGroup = drawingImage.Drawing as DrawingGroup;
            DrawingContext context = null;

            try
            {
                foreach (var pageItem in changedItems)
                {
                    if (!pageItem.IsPreviewRenderingDone)
                    {
                        var drawCommands = GetDrawCommands(pageItem);
                        // The context is opened lazily on the first item that yields any commands,
                        // so a call where nothing is drawn leaves the drawing group untouched.
                        if (context == null && drawCommands.Count > 0)
                        {
                            context = drawingGroup.Append();
                            // Same margin rule as CreateDrawingImage: the item extents plus one
                            // pixel on each side.
                            context.PushClip(new RectangleGeometry(new Rect(-1, -1, xExtent + 2, yExtent + 2)));
                        }

                        foreach (var drawCommand in drawCommands)
                        {
                            if (drawCommand != null)
                            {
                                drawCommand.Draw(context);
                            }
                        }

                        // The item is flagged even when all of its commands were null, so empty
                        // items are not retried on the next update.
                        pageItem.IsPreviewRenderingDone = true;
                    }
                }
            }
            finally
            {
                // Runs even when a draw command throws, so the clip is popped and the context
                // closed, committing whatever was drawn before the failure.
                if (context != null)
                {
                    context.Pop();
                    context.Close();
                }
            }
        }

        /// <summary>
        /// Returns a transform that moves a drawing inside the imageable area and, if needed,
        /// shrinks it uniformly to fit; returns null when neither step is needed. A drawing that
        /// starts before the area's origin is shifted by the gap. A drawing that starts inside the
        /// area keeps its place, the available size shrinks by how far in it starts, and the scale
        /// pivots at the drawing's own start.
        /// </summary>
        public static Transform CalculateShrinkToFitTransform(CustomPageImageableArea pageImageableArea, double originalDrawingX, double originalDrawingY, double originalDrawingWidth, double originalDrawingHeight)
        {
            Transform shrinkToFitTransform = null;

            double xOffset = 0;
            double xPivot = 0;
            // The area's extent is floored, so a fractional extent never admits a drawing slightly
            // larger than the whole pixels available.
            double drawingWidth = Math.Floor(pageImageableArea.ExtentWidth);
            if (originalDrawingX < pageImageableArea.OriginWidth)
            {
                xOffset = pageImageableArea.OriginWidth - originalDrawingX;
            }
            else
            {
                // Example: an area origin of 20 and a drawing starting at 50 leave 30 fewer units
                // of width. The scale then pivots at 50, so the drawing's left edge stays put
                // while it shrinks.
                drawingWidth -= originalDrawingX - pageImageableArea.OriginWidth;
                xPivot = originalDrawingX;
            }

            double yOffset = 0;
            double yPivot = 0;
            double drawingHeight = Math.Floor(pageImageableArea.ExtentHeight);
            if (originalDrawingY < pageImageableArea.OriginHeight)
            {
                yOffset = pageImageableArea.OriginHeight - originalDrawingY;
            }
            else
            {
                drawingHeight -= originalDrawingY - pageImageableArea.OriginHeight;
                yPivot = originalDrawingY;
            }

            // Taking the larger of the drawing size and the available size keeps each scale at or
            // below 1, so drawings are only shrunk and never enlarged.
            var adjustedDrawingWidth = Math.Max(originalDrawingWidth, drawingWidth);
            var adjustedDrawingHeight = Math.Max(originalDrawingHeight, drawingHeight);

            var scaleX = Math.Min(drawingWidth / adjustedDrawingWidth, 1);
            var scaleY = Math.Min(drawingHeight / adjustedDrawingHeight, 1);

            // Example: area origin (20, 30), extent 500.6 x 700.2, and a drawing at (0, 0) sized
            // 600 x 700. The offsets become 20 and 30 and the available size 500 x 700. That gives
            // scaleX = 500/600 = 0.833 and scaleY = 1, so the uniform scale is 0.833 about (0, 0).
            var scaleXY = Math.Min(scaleX, scaleY);

            TranslateTransform translation;
            if (xOffset != 0 || yOffset != 0)
            {
                translation = new TranslateTransform(xOffset, yOffset);
                // Freezing makes the transform read-only, so it can be shared and used across
                // threads but cannot be changed afterwards.
                translation.Freeze();
            }
            else
            {
                translation = null;
            }

            ScaleTransform zoom;
            if (scaleXY != 1)
            {
                // A uniform scale keeps the drawing's aspect ratio, and the smaller factor wins so
                // both dimensions fit.
                zoom = new ScaleTransform(scaleXY, scaleXY, xPivot, yPivot);
                zoom.Freeze();
            }
            else
            {
                zoom = null;
            }

            if (translation != null && zoom != null)
            {
                // TransformGroup applies its children in order, so the drawing is scaled about its
                // pivot first and then translated. In the example, a point at (600, 700) goes to
                // (500, 583) and then to (520, 613).
                var transformGroup = new TransformGroup { Children = { zoom, translation } };
                transformGroup.Freeze();
                shrinkToFitTransform = transformGroup;
            }
            else if (translation != null)
            {
                shrinkToFitTransform = translation;
            }
            else if (zoom != null)
            {
                shrinkToFitTransform = zoom;
            }

            return shrinkToFitTransform;
        }

        /// <summary>
        /// Returns, in pixels, the largest right and bottom edges among items with no container,
        /// pushed out by border overhang. It takes a non-generic IEnumerable so that both a page
        /// array and a typed collection can be passed; entries that are not PageItem are skipped.
        /// Empty input yields 0 and 0.
        /// </summary>
        private static void GetPageItemExtents(System.Collections.IEnumerable pageItems, out double xExtent, out double yExtent)
        {
            xExtent = 0;
            yExtent = 0;
            foreach (var item in pageItems)
            {
                var pageItem = item as PageItem;
                // Only items without a container count; nested items add nothing to the extents.
                if (pageItem != null && pageItem.Container == null)
                {
                    var x = pageItem.Right;
                    var y = pageItem.Bottom;

                    // A line's stroke is centred on its path, so half the default border width is
                    // added on both axes. Example: a line whose right edge is 200, with width 4,
                    // reaches 202.
                    if (pageItem is PageLine)
                    {
                        x += pageItem.SI.BWidthDefault / 2;
                        y += pageItem.SI.BWidthDefault / 2;
                    }
                    else if (!(pageItem is PagePie || pageItem is PageCurve || pageItem is PageEllipse) && pageItem.SI != null)
                    {
                        // Pies, curves and ellipses add no overhang. Other styled items widen both
                        // extents by the largest of three edge half-widths, each of which is 0
                        // when that border is hidden or fully transparent.
                        var borderXTo = GetBorderExtent(pageItem.SI.BStyleLeft,
                            pageItem.SI.BColorLeft,
                            pageItem.SI.BWidthLeft);

                        var borderXFrom = GetBorderExtent(pageItem.SI.BStyleRight,
                            pageItem.SI.BColorRight,
                            pageItem.SI.BWidthRight);

                        var borderYTo = GetBorderExtent(pageItem.SI.BStyleTop,
                            pageItem.SI.BColorTop,
                            pageItem.SI.BWidthTop);

                        var borderYFrom = GetBorderExtent(pageItem.SI.BStyleBottom,
                            pageItem.SI.BColorBottom,
                            pageItem.SI.BWidthBottom);

                        x += (float)Math.Max(borderYTo, Math.Max(borderXFrom, borderYFrom));
                        y += (float)Math.Max(borderXFrom, Math.Max(borderYFrom, borderXTo));
                    }

                    if (xExtent < x)
                    {
                        xExtent = x;
                    }

                    if (yExtent < y)
                    {
                        yExtent = y;
                    }
                }
            }

            // Conversion happens once, after all comparisons, so every comparison is made in
            // report units.
            xExtent = WPFPixelsX(xExtent);
            yExtent = WPFPixelsY(yExtent);
        }

        /// <summary>
        /// A border overhangs by half its width only when it has a style and is not fully
        /// transparent. Example: a solid 3-unit border with alpha 255 returns 1.5, while alpha 0 or
        /// style None returns 0.
        /// </summary>
        private static double GetBorderExtent(BorderStyleEnum borderStyle, System.Drawing.Color borderColour, double borderWidth)
        {
            if (borderStyle != BorderStyleEnum.None && borderColour.A != 0)
            {
                return borderWidth / 2;
            }

            return 0;
        }

        /// <summary>
        /// Converts every page item into draw commands in page order and flags each converted item
        /// as rendered. HTML text items are built first, and their child items are converted in
        /// place of the container. A failing item is traced and skipped so the rest of the page
        /// still converts; it stays unflagged but still counts in convertedItems.
        /// </summary>
        private static List<DrawCommand> ConvertFromPageItemsToDrawCommands(Page rdlPage, out int convertedItems)
        {
            var retVal = new List<DrawCommand>();

            // Captured before the loop, this is what the caller receives as drawnItems unless the
            // page holds fewer items partway through.
            convertedItems = rdlPage.Count;

            for (var i = 0; i < convertedItems; i++)
            {
                try
                {
                    // The count is checked again on each pass. If the page now holds fewer items
                    // than at the start, convertedItems is lowered from the current index and the
                    // loop stops.
                    if (i < rdlPage.Count)
                    {
                        if (rdlPage[i] is PageTextHtml)
                        {
                            PageTextHtml pHtml = rdlPage[i] as PageTextHtml;
                            // Build must run before enumeration so that the HTML item holds the
                            // child items to convert.
                            pHtml.Build();
                            foreach (PageItem pi in pHtml)
                            {
                                retVal.AddRange(GetDrawCommands(pi));
                            }
                        }
                        else
                        {
                            retVal.AddRange(GetDrawCommands(rdlPage[i]));
                        }

                        // Set only after the commands were produced, so an item whose conversion
                        // threw stays unflagged.
                        rdlPage[i].IsPreviewRenderingDone = true;

                    }
                    else
                    {
                        convertedItems = i - 1;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Only the message and stack trace are written; the exception goes no further.
                    Trace.Write("Exception thrown by drawing command has been ignored, exception: ");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                }
            }

            return retVal;
        }


        /// <summary>
        /// Builds text commands carrying find-result highlights for the text items that have an
        /// entry in textHighlights. Other items yield nothing, and so does rich text, whose command
        /// is not a TextDrawCommand. Container offset and scale are resolved exactly as in
        /// GetDrawCommands, so the overlay lines up with the normally drawn text.
        /// </summary>
        public static List<DrawCommand> GetFindHighlightDrawCommands(List<PageItem> pageItems, Dictionary<PageItem, List<PageTextHighlight>> textHighlights)
        {
            var retVal = new List<DrawCommand>();

            foreach (var pi in pageItems)
            {
                if (pi is PageText pt && textHighlights.ContainsKey(pt))
                {
                    if (pt.H < 0)
                    {
                        Trace.Write("Page item height must not be less than zero; ItemType: ");
                        Trace.WriteLine(pt.GetType().ToString());
                        // The height is corrected on the item itself, so the change persists for
                        // later drawing.
                        pt.H = Math.Abs(pt.H);
                    }
                    var parentX = pt.Container != null ? WPFPixelsX(pt.Container.X) : 0;
                    var parentY = pt.Container != null ? WPFPixelsY(pt.Container.Y) : 0;
                    // A scale of zero or less means unscaled and becomes 1.
                    var scaleX = pt.ScaleX > 0 ? pt.ScaleX : 1;
                    var scaleY = pt.ScaleY > 0 ? pt.ScaleY : 1;
                    // The cast drops rich text, whose builder returns a DrawingDrawCommand or null
                    // instead.
                    var stringDrawCommand = CreateStringDrawCommand(pt, parentX, parentY, scaleX, scaleY) as TextDrawCommand;
                    if (stringDrawCommand != null)
                    {
                        stringDrawCommand.TextHighlights = textHighlights[pt];
                        // The highlight list is stored on the command, and its bounds are computed
                        // up front from the same list.
                        stringDrawCommand.CalculateHighlightBounds(textHighlights[pt]);
                        retVal.Add(stringDrawCommand);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds the ordered command list for one item. Lines return early with a primary stroke
        /// and, for a double style, a second one. Other items get, in drawing order: the background
        /// fill shape, background image tiles, the text or image content, and then the border
        /// strokes. Borders therefore paint over content and content over background. Position,
        /// container offset, scale and content rotation are resolved here once and passed to every
        /// builder.
        /// </summary>
        internal static List<DrawCommand> GetDrawCommands(PageItem pi)
        {
            if (pi.H < 0)
            {
                Trace.Write("Page item height must not be less than zero; ItemType: ");
                Trace.WriteLine(pi.GetType().ToString());
                // A negative height is logged with the item type and flipped to positive on the
                // item itself before any bounds are built.
                pi.H = Math.Abs(pi.H);
            }

            var drawCommands = new List<DrawCommand>();

            // Container positions are in report units and converted to pixels; items without a
            // container get a zero parent offset.
            double parentX = pi.Container != null ? WPFPixelsX(pi.Container.X) : 0;
            double parentY = pi.Container != null ? WPFPixelsY(pi.Container.Y) : 0;
            double scaleX = pi.ScaleX > 0 ? pi.ScaleX : 1;
            double scaleY = pi.ScaleY > 0 ? pi.ScaleY : 1;

            if (pi is PageLine pl)
            {
                // Line colour, style and width come from the default border settings, and each
                // coordinate is converted to pixels before the line builder runs.
                drawCommands.Add(CreateLineDrawCommand(GdiToWpfAlphaColour(pl.SI.BColorDefault), pl.SI.BStyleDefault, WPFPixelsX(pl.SI.BWidthDefault),
                    WPFPixelsX(pl.X), WPFPixelsY(pl.Y), WPFPixelsX(pl.X2), WPFPixelsY(pl.Y2), parentX, parentY, scaleX, scaleY, out LineDrawCommand secondaryLineDrawCommand));
                if (secondaryLineDrawCommand != null)
                {
                    drawCommands.Add(secondaryLineDrawCommand);
                }

                // Lines never get fills, background images or borders.
                return drawCommands;
            }

            Rect rect;
            Rect drawingRect;
            double rotationAngle;

            // With a content angle, rect spans the content box: the item position plus the content
            // origin, sized by the content extent. If only the content rotates, fills and borders
            // use the unrotated item box with angle 0. Otherwise they take the content box and the
            // content angle.
            if (pi.ContentAngle != null)
            {
                rect = new Rect(WPFPixelsX(pi.X + pi.ContentOrigin.X), WPFPixelsY(pi.Y + pi.ContentOrigin.Y),
                    WPFPixelsX(pi.ContentExtent.Width), WPFPixelsY(pi.ContentExtent.Height));

                if (pi.IsOnlyContentRotated)
                {
                    rotationAngle = 0;
                    drawingRect = new Rect(WPFPixelsX(pi.X), WPFPixelsY(pi.Y),
                        WPFPixelsX(pi.W), WPFPixelsY(pi.H));
                }
                else
                {
                    rotationAngle = pi.ContentAngle.Value;
                    drawingRect = rect;
                }
            }
            else
            {
                rotationAngle = 0;
                rect = new Rect(WPFPixelsX(pi.X), WPFPixelsY(pi.Y), WPFPixelsX(pi.W), WPFPixelsY(pi.H));
                drawingRect = rect;
            }

            DrawCommand contentDrawCommand = null;
            if (pi is PageText pageText)
            {
                // Text backgrounds take the rotation angle, while image backgrounds use the
                // overload without an angle.
                drawCommands.Add(CreateRectangleDrawCommand(drawingRect, pi.SI, parentX, parentY, scaleX, scaleY, rotationAngle));
                contentDrawCommand = CreateStringDrawCommand(pageText, parentX, parentY, scaleX, scaleY);
            }
            else if (pi is PageImage pageImage)
            {
                drawCommands.Add(CreateRectangleDrawCommand(drawingRect, pi.SI, parentX, parentY, scaleX, scaleY));
                contentDrawCommand = CreateImageDrawCommand(pageImage, parentX, parentY, scaleX, scaleY);
            }
            else if (pi is PageRectangle rectangle)
            {
                // Only a strict PageRectangle with a non-regular corner style and a non-zero
                // offset gets a shaped fill. A corner style not listed in the switch adds no fill
                // command at all.
                if (PageDrawingHelper.IsStrictlyPageRectangle(pi))
                {
                    if (rectangle.CornerStyle != CornerStyle.Regular && rectangle.CornerOffset != 0.0)
                    {
                        switch (rectangle.CornerStyle)
                        {
                            case CornerStyle.Filleted:
                                drawCommands.Add(CreateFilletedRectangleDrawCommand(rect, rectangle.CornerOffset, pi.SI, parentX, parentY, scaleX, scaleY));
                                break;
                            case CornerStyle.Chamfered:
                                drawCommands.Add(CreateChamferedRectangleDrawCommand(rect, rectangle.CornerOffset, pi.SI, parentX, parentY, scaleX, scaleY));
                                break;
                            case CornerStyle.Scalloped:
                                drawCommands.Add(CreateScallopedRectangleDrawCommand(rect, rectangle.CornerOffset, pi.SI, parentX, parentY, scaleX, scaleY));
                                break;
                        }
                    }
                    else
                    {
                        // Rectangles with regular corners or a zero offset, and rectangle items
                        // that are not strictly PageRectangle, fill a plain rectangle.
                        drawCommands.Add(CreateRectangleDrawCommand(rect, pi.SI, parentX, parentY, scaleX, scaleY));
                    }
                }
                else
                {
                    drawCommands.Add(CreateRectangleDrawCommand(rect, pi.SI, parentX, parentY, scaleX, scaleY));
                }
            }
            else if (pi is PageEllipse ellipse)
            {
                drawCommands.Add(CreateEllipseDrawCommand(rect, ellipse.SI, parentX, parentY, scaleX, scaleY));
            }
            else if (pi is PagePie pagePie)
            {
                // Start and sweep angles are passed on unchanged, and the pie uses rect, which is
                // the content box when the item is rotated.
                drawCommands.Add(CreatePieDrawCommand(rect, pagePie.SI, pagePie.StartAngle, pagePie.SweepAngle, parentX, parentY, scaleX, scaleY));
            }
            else if (pi is PagePolygon pagePolygon)
            {
                // Polygon and curve points stay in report units here and are converted to pixels
                // inside their builders.
                drawCommands.Add(CreatePolygonDrawCommand(pagePolygon.SI, pagePolygon.Points, parentX, parentY, scaleX, scaleY));
            }
            else if (pi is PageCurve pageCurve)
            {
                drawCommands.Add(CreateCurveDrawCommand(pageCurve.SI, pageCurve.Points, pageCurve.Offset, pageCurve.Tension, parentX, parentY, scaleX, scaleY));
            }

            // For a strict PageRectangle, the background image is clipped to the item's corner
            // shape; all other items clip to a plain rectangle.
            if (pi.SI.BackgroundImage != null)
            {
                bool isPageRectangleWithCornerOffset = PageDrawingHelper.IsStrictlyPageRectangle(pi);
                CornerStyle cornerStyle = isPageRectangleWithCornerOffset ? ((PageRectangle)pi).CornerStyle : CornerStyle.Regular;
                double offset = isPageRectangleWithCornerOffset ? ((PageRectangle)pi).CornerOffset : 0.0;
                var image = pi.SI.BackgroundImage;
                // Sizing is set to Tile on the style's image object itself, so the change is
                // visible to anything else that holds that image.
                image.Sizing = ImageSizingEnum.Tile;

                // Repeating images are laid out as a grid of tiles at natural sample size,
                // starting from the top-left of the drawing box. Example: counts of 3 and 2 with
                // samples of 40 x 30 place tiles at x offsets 0, 40, 80 and y offsets 0, 30,
                // giving six commands.
                if (image.Repeat != ImageRepeat.NoRepeat)
                {
                    PageDrawingHelper.GetImageTileRepeatCounts(drawingRect, image, out int widthCount, out int heightCount);

                    double x = drawingRect.X;
                    double y = drawingRect.Y;
                    var rx = drawingRect.X;
                    var ry = drawingRect.Y;

                    for (int i = 0; i < widthCount; i++)
                    {
                        for (int j = 0; j < heightCount; j++)
                        {
                            x = rx + i * image.SamplesW;
                            y = ry + j * image.SamplesH;
                            drawCommands.Add(CreateBackgroundImageDrawCommand(x, y, image, drawingRect, cornerStyle, offset, parentX, parentY, scaleX, scaleY, rotationAngle));
                        }
                    }
                }
                else
                {
                    double imageLeft = drawingRect.Left;
                    double imageTop = drawingRect.Top;

                    // A non-repeating image is positioned once. The helper receives the box size
                    // and its centre and updates imageLeft and imageTop in place.
                    PageDrawingHelper.GetImageLeftAndTop(0.0, 0.0, drawingRect.Width, drawingRect.Height,
                        imageLeft + drawingRect.Width / 2.0,
                        imageTop + drawingRect.Height / 2.0,
                        image, ref imageLeft, ref imageTop);

                    drawCommands.Add(CreateBackgroundImageDrawCommand(imageLeft, imageTop, image, drawingRect, cornerStyle, offset, parentX, parentY, scaleX, scaleY, rotationAngle));
                }
            }

            // Content is added after the background image, so text and pictures draw over it.
            if (contentDrawCommand != null)
            {
                drawCommands.Add(contentDrawCommand);
            }

            // Pies, curves and ellipses draw their outline with their own pen, so they get no
            // rectangular border strokes.
            if (!(pi is PagePie || pi is PageCurve || pi is PageEllipse))
            {
                DrawCommand[] borderCommands;

                // Corner-style borders apply only when the strict PageRectangle has a non-zero
                // offset. A Regular style there falls to the default case and uses the square
                // border.
                if (PageDrawingHelper.IsStrictlyPageRectangle(pi) && ((PageRectangle)pi).CornerOffset != 0.0)
                {
                    var pageRect = pi as PageRectangle;
                    switch (pageRect.CornerStyle)
                    {
                        case CornerStyle.Filleted:
                            borderCommands = CreateFilletedBorderDrawCommands(pi.SI, drawingRect, pageRect.CornerOffset, parentX, parentY, scaleX, scaleY);
                            break;
                        case CornerStyle.Chamfered:
                            borderCommands = CreateChamferedBorderDrawCommands(pi.SI, drawingRect, pageRect.CornerOffset, parentX, parentY, scaleX, scaleY);
                            break;
                        case CornerStyle.Scalloped:
                            borderCommands = CreateScallopedBorderDrawCommands(pi.SI, drawingRect, pageRect.CornerOffset, parentX, parentY, scaleX, scaleY);
                            break;
                        default:
                            borderCommands = CreateBorderDrawCommand(pi.SI, drawingRect, parentX, parentY, scaleX, scaleY, rotationAngle);
                            break;
                    }
                }
                else
                {
                    borderCommands = CreateBorderDrawCommand(pi.SI, drawingRect, parentX, parentY, scaleX, scaleY, rotationAngle);
                }

                // Null comes back when the drawing box has no width or height. Individual slots
                // may also be null; those are skipped at draw time.
                if (borderCommands != null)
                {
                    drawCommands.AddRange(borderCommands);
                }
            }

            return drawCommands;
        }

        /// <summary>
        /// These public overloads draw a background image with no parent offset, unit scale and no
        /// rotation; the shorter one also uses square corners.
        /// </summary>
        public static DrawCommand CreateBackgroundImageDrawCommand(double x, double y, PageImage image, Rect clipBound)
        {
            return CreateBackgroundImageDrawCommand(x, y, image, clipBound, CornerStyle.Regular, 0.0, 0.0, 0.0, 1.0, 1.0, 0.0);
        }

        public static DrawCommand CreateBackgroundImageDrawCommand(double x, double y, PageImage image, Rect clipBound, CornerStyle cornerStyle, double offset)
        {
            return CreateBackgroundImageDrawCommand(x, y, image, clipBound, cornerStyle, offset, 0.0, 0.0, 1.0, 1.0, 0.0);
        }

        private static DrawCommand CreateBackgroundImageDrawCommand(double x, double y, PageImage image, Rect clipBound, CornerStyle cornerStyle, double offset, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            // The origin carries the container offset, and the clip geometry is built from
            // clipBound in the same coordinates as x and y.
            var origin = new Point(parentX, parentY);
            Geometry clipArea;

            // A non-zero corner offset shapes the clip like the item's corners; an unlisted style
            // falls back to a rectangle path.
            if (offset != 0)
            {
                clipArea = cornerStyle switch
                {
                    CornerStyle.Filleted => PageDrawingHelper.GetFilletedRectanglePath(clipBound, offset),
                    CornerStyle.Chamfered => PageDrawingHelper.GetChamferedRectanglePath(clipBound, offset),
                    CornerStyle.Scalloped => PageDrawingHelper.GetScallopedRectanglePath(clipBound, offset),
                    _ => PageDrawingHelper.GetRectanglePath(clipBound)
                };
            }
            else
            {
                // Rect.Empty means no clip geometry at all.
                clipArea = clipBound != Rect.Empty ? PageDrawingHelper.GetRectanglePath(clipBound) : null;
            }

            // Vector images are drawn as a Drawing at the tile position, which doubles as the
            // rotation origin.
            if (image.ImgFormat == LormeNixImageFormats.WpfDrawing)
            {
                var point = new Point(x, y);
                return new DrawingDrawCommand((System.Windows.Media.Drawing)image.ImageObject, point, clipArea, origin, scaleX, scaleY, point, angle);
            }

            // The bitmap is drawn at its natural sample size rather than stretched to clipBound.
            var drawBounds = new Rect(x, y, image.SamplesW, image.SamplesH);
            return new ImageDrawCommand(image.ImageData, drawBounds, clipArea, origin, scaleX, scaleY, angle);
        }

        #region ---------- CreateXXXDrawCommand methods ----------

        /// <summary>
        /// Overloads without an angle draw unrotated, and those without parent arguments use a zero
        /// offset and unit scale. Every fill takes its brush from GetBrush, which is null when the
        /// style has no background colour.
        /// </summary>
        public static RectangleDrawCommand CreateRectangleDrawCommand(Rect rect, StyleInfo si)
        {
            return CreateRectangleDrawCommand(rect, si, 0, 0, 1, 1);
        }

        public static FilletedRectangleDrawCommand CreateFilletedRectangleDrawCommand(Rect rect, double offset, StyleInfo si)
        {
            return CreateFilletedRectangleDrawCommand(rect, offset, si, 0, 0, 1, 1);
        }

        public static ChamferedRectangleDrawCommand CreateChamferedRectangleDrawCommand(Rect rect, double offset, StyleInfo si)
        {
            return CreateChamferedRectangleDrawCommand(rect, offset, si, 0, 0, 1, 1);
        }

        public static ScallopedRectangleDrawCommand CreateScallopedRectangleDrawCommand(Rect rect, double offset, StyleInfo si)
        {
            return CreateScallopedRectangleDrawCommand(rect, offset, si, 0, 0, 1, 1);
        }

        public static RectangleDrawCommand CreateRectangleDrawCommand(Rect rect, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY)
        {
            return new RectangleDrawCommand(GetBrush(si), rect, new Point(parentX, parentY), scaleX, scaleY);
        }

        public static FilletedRectangleDrawCommand CreateFilletedRectangleDrawCommand(Rect rect, double offset, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY)
        {
            return new FilletedRectangleDrawCommand(GetBrush(si), rect, offset, new Point(parentX, parentY), scaleX, scaleY);
        }

        public static ChamferedRectangleDrawCommand CreateChamferedRectangleDrawCommand(Rect rect, double offset, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY)
        {
            return new ChamferedRectangleDrawCommand(GetBrush(si), rect, offset, new Point(parentX, parentY), scaleX, scaleY);
        }

        public static ScallopedRectangleDrawCommand CreateScallopedRectangleDrawCommand(Rect rect, double offset, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY)
        {
            return new ScallopedRectangleDrawCommand(GetBrush(si), rect, offset, new Point(parentX, parentY), scaleX, scaleY);
        }

        public static RectangleDrawCommand CreateRectangleDrawCommand(Rect rect, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            return new RectangleDrawCommand(GetBrush(si), rect, new Point(parentX, parentY), scaleX, scaleY, angle);
        }

        public static FilletedRectangleDrawCommand CreateFilletedRectangleDrawCommand(Rect rect, double offset, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            return new FilletedRectangleDrawCommand(GetBrush(si), rect, offset, new Point(parentX, parentY), scaleX, scaleY, angle);
        }

        public static ChamferedRectangleDrawCommand CreateChamferedRectangleDrawCommand(Rect rect, double offset, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            return new ChamferedRectangleDrawCommand(GetBrush(si), rect, offset, new Point(parentX, parentY), scaleX, scaleY, angle);
        }

        public static ScallopedRectangleDrawCommand CreateScallopedRectangleDrawCommand(Rect rect, double offset, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            return new ScallopedRectangleDrawCommand(GetBrush(si), rect, offset, new Point(parentX, parentY), scaleX, scaleY, angle);
        }

        /// <summary>
        /// Gives public access to the same background brush that the fill commands use; it returns
        /// null when the background colour is empty.
        /// </summary>
        public static Brush MakeBackgroundBrushFromStyle(StyleInfo si)
        {
            return GetBrush(si);
        }

        private static EllipseDrawCommand CreateEllipseDrawCommand(Rect rect, StyleInfo si, double parentX, double parentY, double scaleX, double scaleY)
        {
            // Ellipses and pies carry both a fill and an outline pen from GetStrokePen.
            return new EllipseDrawCommand(GetBrush(si), GetStrokePen(si), rect, new Point(parentX, parentY), scaleX, scaleY);
        }

        private static PieDrawCommand CreatePieDrawCommand(Rect rect, StyleInfo si, double startAngle, double sweepAngle, double parentX, double parentY, double scaleX, double scaleY)
        {
            return new PieDrawCommand(GetBrush(si), GetStrokePen(si), rect, startAngle, sweepAngle, new Point(parentX, parentY), scaleX, scaleY);
        }

        private static PolygonDrawCommand CreatePolygonDrawCommand(StyleInfo si, System.Drawing.PointF[] points, double parentX, double parentY, double scaleX, double scaleY)
        {
            // Points are converted to pixels one by one. The polygon is given a null pen, so this
            // command draws only its fill.
            var pcol = new PointCollection(points.Length);
            for (var i = 0; i < points.Length; i++)
            {
                pcol.Add(new Point(WPFPixelsX(points[i].X), WPFPixelsY(points[i].Y)));
            }
            return new PolygonDrawCommand(GetBrush(si), null, pcol, new Point(parentX, parentY), scaleX, scaleY);
        }

        private static CurveDrawCommand CreateCurveDrawCommand(StyleInfo si, System.Drawing.PointF[] points, int offset, double tension, double parentX, double parentY, double scaleX, double scaleY)
        {
            var pcol = new PointCollection(points.Length);
            for (var i = 0; i < points.Length; i++)
            {
                pcol.Add(new Point(WPFPixelsX(points[i].X), WPFPixelsY(points[i].Y)));
            }
            // Offset and tension are passed to the curve command unchanged.
            return new CurveDrawCommand(GetBrush(si), GetStrokePen(si), pcol, offset, tension, new Point(parentX, parentY), scaleX, scaleY);
        }

        /// <summary>
        /// The outline pen takes its colour, width and style from the top border. Style None on the
        /// top border gives a null pen, so no outline is drawn.
        /// </summary>
        private static System.Windows.Media.Pen GetStrokePen(StyleInfo si)
        {
            System.Windows.Media.Pen pen = null;

            if (si.BStyleTop != BorderStyleEnum.None)
            {
                pen = PageDrawingHelper.FindPen(System.Windows.Media.Color.FromArgb(si.BColorTop.A, si.BColorTop.R, si.BColorTop.G, si.BColorTop.B), WPFPixelsX(si.BWidthTop), si.BStyleTop);
            }

            return pen;
        }

        /// <summary>
        /// Returns null when the background colour is empty, so the shape gets no fill. Gradient
        /// types map to start and end points relative to the shape's bounding box, from 0 to 1 on
        /// each axis. A gradient with an empty end colour, or a type not listed, falls back to a
        /// solid brush of the start colour.
        /// </summary>
        private static Brush GetBrush(StyleInfo si)
        {
            Brush brush = null;
            if (!si.BackgroundColor.IsEmpty)
            {
                var c1 = System.Windows.Media.Color.FromArgb(si.BackgroundColor.A, si.BackgroundColor.R, si.BackgroundColor.G, si.BackgroundColor.B);
                if (si.BackgroundGradientType != BackgroundGradientTypeEnum.None)
                {
                    if (!si.BackgroundGradientEndColor.IsEmpty)
                    {
                        var c2 = System.Windows.Media.Color.FromArgb(si.BackgroundGradientEndColor.A, si.BackgroundGradientEndColor.R, si.BackgroundGradientEndColor.G, si.BackgroundGradientEndColor.B);
                        switch (si.BackgroundGradientType)
                        {
                            case BackgroundGradientTypeEnum.LeftRight:
                                brush = CreateLinearGradientBrush(new Point(0.0, 0.5), new Point(1.0, 0.5), c1, c2);
                                break;
                            case BackgroundGradientTypeEnum.TopBottom:
                                brush = CreateLinearGradientBrush(new Point(0.5, 0.0), new Point(0.5, 1.0), c1, c2);
                                break;
                            case BackgroundGradientTypeEnum.Center:
                                // Radial: the start colour sits at the centre and fades to the end
                                // colour at a radius of half the box.
                                brush = CreateRadialGradientBrush(new Point(0.5, 0.5), new Point(0.5, 0.5), 0.5, 0.5, c1, c2);
                                break;
                            case BackgroundGradientTypeEnum.DiagonalLeft:
                                brush = CreateLinearGradientBrush(new Point(0.0, 0.0), new Point(1.0, 1.0), c1, c2);
                                break;
                            case BackgroundGradientTypeEnum.DiagonalRight:
                                brush = CreateLinearGradientBrush(new Point(1.0, 0.0), new Point(0.0, 1.0), c1, c2);
                                break;
                            case BackgroundGradientTypeEnum.HorizontalCenter:
                                // Centre-banded gradients pass explicit stops: the end colour at
                                // both edges and the start colour in the middle. These stops
                                // replace the two default stops.
                                brush = CreateLinearGradientBrush(new Point(0.0, 0.5), new Point(1.0, 0.5), c1, c2,
                                        new GradientStop(c2, 0.0),
                                        new GradientStop(c1, 0.5),
                                        new GradientStop(c2, 1.0));
                                break;
                            case BackgroundGradientTypeEnum.VerticalCenter:
                                brush = CreateLinearGradientBrush(new Point(0.5, 0.0), new Point(0.5, 1.0), c1, c2,
                                        new GradientStop(c2, 0.0),
                                        new GradientStop(c1, 0.5),
                                        new GradientStop(c2, 1.0));
                                break;
                        }
                    }
                }

                if (brush == null)
                {
                    // Solid brushes come from FindSolidBrush, which takes the channels in R, G, B,
                    // A order.
                    brush = PageDrawingHelper.FindSolidBrush(c1.R, c1.G, c1.B, c1.A);
                }
            }

            return brush;
        }

        /// <summary>
        /// Without extra stops, the gradient runs from startColor at 0 to endColor at 1. When stops
        /// are given, only those stops are used and both colour arguments are ignored.
        /// </summary>
        private static LinearGradientBrush CreateLinearGradientBrush(Point startPoint, Point endPoint,
            System.Windows.Media.Color startColor, System.Windows.Media.Color endColor, params GradientStop[] stops)
        {
            var brush = new LinearGradientBrush();
            brush.StartPoint = startPoint;
            brush.EndPoint = endPoint;
            if (stops.Length == 0)
            {
                brush.GradientStops.Add(new GradientStop(startColor, 0.0));
                brush.GradientStops.Add(new GradientStop(endColor, 1.0));
            }
            else
            {
                foreach (var stop in stops)
                {
                    brush.GradientStops.Add(stop);
                }
            }

            return brush;
        }

        /// <summary>
        /// startColor is placed at origin and endColor at the given radii. With relative
        /// coordinates, a radius of 0.5 reaches the box edges.
        /// </summary>
        private static RadialGradientBrush CreateRadialGradientBrush(Point origin, Point center, double radiusX, double radiusY,
            System.Windows.Media.Color startColor, System.Windows.Media.Color endColor)
        {
            return new RadialGradientBrush
            {
                GradientOrigin = origin,
                Center = origin,
                RadiusX = radiusX,
                RadiusY = radiusY,
                GradientStops = { new GradientStop(startColor, 0.0), new GradientStop(endColor, 1.0) }
            };
        }

        /// <summary>
        /// Public overload for an image with no container offset and unit scale.
        /// </summary>
        public static DrawCommand CreateImageDrawCommand(PageImage image)
        {
            return CreateImageDrawCommand(image, 0, 0, 1, 1);
        }

        /// <summary>
        /// Places an image inside its padded box according to its sizing mode, then aligns it. Only
        /// Tile supplies a clip rectangle; every other mode passes Rect.Empty as the clip. The
        /// clipArea flag only decides whether alignment runs.
        /// </summary>
        private static DrawCommand CreateImageDrawCommand(PageImage image, double parentX, double parentY, double scaleX, double scaleY)
        {
            bool clipArea = true;
            var drawBounds = new Rect(WPFPixelsX(image.X), WPFPixelsY(image.Y), WPFPixelsX(image.W), WPFPixelsY(image.H));
            var si = image.SI;
            // Padding is removed from each side. Example: a 100 x 60 box with padding of 5 on
            // every side leaves an inner box of 90 x 50 units, converted to pixels.
            var paddedDrawBounds = new Rect(drawBounds.Left + WPFPixelsX(si.PaddingLeft), drawBounds.Top + WPFPixelsY(si.PaddingTop),
                drawBounds.Width - WPFPixelsX(si.PaddingLeft + si.PaddingRight), drawBounds.Height - WPFPixelsY(si.PaddingTop + si.PaddingBottom));
            Rect clippedRect = Rect.Empty;

            double x, y;
            Rect imageRect;
            switch (image.Sizing)
            {
                case ImageSizingEnum.Clip:
                    imageRect = new Rect(paddedDrawBounds.Left, paddedDrawBounds.Top, image.SamplesW, image.SamplesH);
                    break;
                case ImageSizingEnum.Tile:
                    imageRect = new Rect(paddedDrawBounds.Left, paddedDrawBounds.Top, image.SamplesW, image.SamplesH);
                    clippedRect = new Rect(paddedDrawBounds.Left, paddedDrawBounds.Top, paddedDrawBounds.Width, paddedDrawBounds.Height);
                    break;
                case ImageSizingEnum.AutoSize:
                case ImageSizingEnum.FitProportional:
                    {
                        // AutoSize always scales to fit. FitProportional scales only when the
                        // image is at least as tall or as wide as the box, within 0.001; otherwise
                        // it keeps its natural size.
                        if ((image.Sizing == ImageSizingEnum.AutoSize) || Tolerance.IsGreaterThanOrNearEqual(image.SamplesH, paddedDrawBounds.Height, 0.001) || Tolerance.IsGreaterThanOrNearEqual(image.SamplesW, paddedDrawBounds.Width, 0.001))
                        {
                            double proportion = (float)image.SamplesH / (float)image.SamplesW;
                            double areaProportion = paddedDrawBounds.Height / paddedDrawBounds.Width;
                            y = paddedDrawBounds.Height;
                            x = paddedDrawBounds.Width;
                            // The image keeps its aspect ratio and fills the box along the
                            // limiting side. Example: a box of 200 x 100 (ratio 0.5) and samples
                            // of 400 x 100 (ratio 0.25). The image is relatively wider, so y
                            // becomes 200 x 0.25 = 50 and the image is 200 x 50.
                            if (proportion > areaProportion)
                            {
                                x = y * (1 / proportion);
                            }
                            else if (proportion < areaProportion)
                            {
                                y = x * proportion;
                            }
                            imageRect = new Rect(paddedDrawBounds.X, paddedDrawBounds.Y, x, y);
                        }
                        else
                        {
                            imageRect = new Rect(paddedDrawBounds.Left, paddedDrawBounds.Top, image.SamplesW, image.SamplesH);
                        }
                        break;
                    }
                case ImageSizingEnum.Fit:
                    // Fit takes each dimension independently as the smaller of the box size and
                    // the sample size, so it can change the aspect ratio.
                    imageRect = new Rect(paddedDrawBounds.Left, paddedDrawBounds.Top, Math.Min(paddedDrawBounds.Width, image.SamplesW), Math.Min(paddedDrawBounds.Height, image.SamplesH));
                    break;
                default:
                    // An unlisted sizing mode stretches the image to the whole padded box and
                    // skips alignment.
                    imageRect = paddedDrawBounds;
                    clipArea = false;
                    break;
            }

            // Starts from the sized rectangle's corner; the alignment below adds offsets to it.
            x = imageRect.Left;
            y = imageRect.Top;

            if (clipArea)
            {
                // Alignment shifts the image within the padded box. Cases not listed, such as
                // top-left, keep the top-left position. Example: Centre with a box width of 200
                // and an image width of 150 adds 25 to x.
                switch (image.Alignment)
                {
                    case ImageAlignment.TopCentre:
                        x = imageRect.Left + (paddedDrawBounds.Width / 2.0 - imageRect.Width / 2.0);
                        break;
                    case ImageAlignment.TopRight:
                        x = imageRect.Left + (paddedDrawBounds.Width - imageRect.Width);
                        break;
                    case ImageAlignment.MiddleLeft:
                        y = imageRect.Top + (paddedDrawBounds.Height / 2.0 - imageRect.Height / 2.0);
                        break;
                    case ImageAlignment.Centre:
                        x = imageRect.Left + (paddedDrawBounds.Width / 2.0 - imageRect.Width / 2.0);
                        y = imageRect.Top + (paddedDrawBounds.Height / 2.0 - imageRect.Height / 2.0);
                        break;
                    case ImageAlignment.MiddleRight:
                        y = imageRect.Top + (paddedDrawBounds.Height / 2.0 - imageRect.Height / 2.0);
                        x = imageRect.Left + (paddedDrawBounds.Width - imageRect.Width);
                        break;
                    case ImageAlignment.BottomLeft:
                        y = imageRect.Top + (paddedDrawBounds.Height - imageRect.Height);
                        break;
                    case ImageAlignment.BottomCentre:
                        y = imageRect.Top + (paddedDrawBounds.Height - imageRect.Height);
                        x = imageRect.Left + (paddedDrawBounds.Width / 2.0 - imageRect.Width / 2.0);
                        break;
                    case ImageAlignment.BottomRight:
                        y = imageRect.Top + (paddedDrawBounds.Height - imageRect.Height);
                        x = imageRect.Left + (paddedDrawBounds.Width - imageRect.Width);
                        break;
                    default:
                        break;
                }
            }

            var origin = new Point(parentX, parentY);
            // Vector images use the aligned point as both position and rotation origin, with angle
            // 0. Bitmaps get a rectangle built from the aligned position and the computed size.
            if (image.ImgFormat == LormeNixImageFormats.WpfDrawing)
            {
                var point = new Point(x, y);
                return new DrawingDrawCommand((System.Windows.Media.Drawing)image.ImageObject, point, clippedRect, origin, scaleX, scaleY, point, 0);
            }
            var drawBounds2 = new Rect(x, y, imageRect.Width, imageRect.Height);
            return new ImageDrawCommand(image.ImageData, drawBounds2, clippedRect, origin, scaleX, scaleY);
        }

        /// <summary>
        /// Shortcut for a plain line: Line intent, no mitres and no rotation.
        /// </summary>
        private static LineDrawCommand CreateLineDrawCommand(System.Windows.Media.Color c, BorderStyleEnum bs, double w, double x, double y, double x2, double y2, double parentX, double parentY, double scaleX, double scaleY, out LineDrawCommand secondaryLineDrawCommand)
        {
            return CreateLineDrawCommand(c, bs, w, x, y, x2, y2, DrawLineHelper.LineIntent.Line, false, false, parentX, parentY, scaleX, scaleY, out secondaryLineDrawCommand);
        }

        public static LineDrawCommand CreateLineDrawCommand(System.Windows.Media.Color c, BorderStyleEnum bs, double w, double x, double y, double x2, double y2, DrawLineHelper.LineIntent intent, bool mitre, bool mitre2, double parentX, double parentY, double scaleX, double scaleY, out LineDrawCommand secondaryLineDrawCommand)
        {
            return CreateLineDrawCommand(c, bs, w, x, y, x2, y2, intent, mitre, mitre2, parentX, parentY, scaleX, scaleY, 0, new Point(0.0, 0.0), out secondaryLineDrawCommand);
        }

        public static FilletedLineDrawCommand CreateFilletedLineDrawCommand(System.Windows.Media.Color c, BorderStyleEnum bs, double w, double x, double y, double x2, double y2, DrawLineHelper.LineIntent intent, double offset, double parentX, double parentY, double scaleX, double scaleY, out DrawCommand secondaryDrawCommand)
        {
            return CreateFilletedLineDrawCommand(c, bs, w, x, y, x2, y2, intent, offset, parentX, parentY, scaleX, scaleY, 0, new Point(0.0, 0.0), out secondaryDrawCommand);
        }

        public static ChamferedLineDrawCommand CreateChamferedLineDrawCommand(System.Windows.Media.Color c, BorderStyleEnum bs, double w, double x, double y, double x2, double y2, DrawLineHelper.LineIntent intent, double offset, double parentX, double parentY, double scaleX, double scaleY, out DrawCommand secondaryDrawCommand)
        {
            return CreateChamferedLineDrawCommand(c, bs, w, x, y, x2, y2, intent, offset, parentX, parentY, scaleX, scaleY, 0, new Point(0.0, 0.0), out secondaryDrawCommand);
        }

        public static ScallopedLineDrawCommand CreateScallopedLineDrawCommand(System.Windows.Media.Color c, BorderStyleEnum bs, double w, double x, double y, double x2, double y2, DrawLineHelper.LineIntent intent, double offset, double parentX, double parentY, double scaleX, double scaleY, out DrawCommand secondaryDrawCommand)
        {
            return CreateScallopedLineDrawCommand(c, bs, w, x, y, x2, y2, intent, offset, parentX, parentY, scaleX, scaleY, 0, new Point(0.0, 0.0), out secondaryDrawCommand);
        }

        public static LineDrawCommand CreateLineDrawCommand(System.Windows.Media.Color c, BorderStyleEnum bs, double w, double x, double y, double x2, double y2, DrawLineHelper.LineIntent intent, bool mitre, bool mitre2, double parentX, double parentY, double scaleX, double scaleY, double angle, Point rotationOrigin, out LineDrawCommand secondaryLineDrawCommand)
        {
            return CreateLineDrawCommand(c, bs, w, x, y, x2, y2, intent, mitre, mitre2, false, parentX, parentY, scaleX, scaleY, angle, rotationOrigin, out secondaryLineDrawCommand);
        }

        /// <summary>
        /// Returns null, with a null secondary, for style None or a non-positive width; this is how
        /// invisible borders become empty slots. A double style wider than 1 becomes two strokes,
        /// each a third of the width, leaving the middle third as the gap. The outer stroke is
        /// returned and the inner one comes back through secondaryLineDrawCommand. Thinner double
        /// lines draw as one stroke.
        /// </summary>
        public static LineDrawCommand CreateLineDrawCommand(
            System.Windows.Media.Color c,
            BorderStyleEnum bs,
            double w,
            double x,
            double y,
            double x2,
            double y2,
            DrawLineHelper.LineIntent intent,
            bool mitre,
            bool mitre2,
            bool flattenCaps,
            double parentX,
            double parentY,
            double scaleX,
            double scaleY,
            double angle,
            Point rotationOrigin,
            out LineDrawCommand secondaryLineDrawCommand)
        {
            if (bs == BorderStyleEnum.None || w <= 0.0)
            {
                secondaryLineDrawCommand = null;
                return null;
            }

            LineDrawCommand drawCommand;

            if (bs == BorderStyleEnum.Double && w > 1)
            {
                var w3 = w / 3;
                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w3, bs);
                // With flattenCaps, a new pen copies the brush, thickness and dash style with flat
                // ends, leaving the pen returned by FindPen unchanged. Otherwise that pen is used
                // as it is.
                System.Windows.Media.Pen pen2 = flattenCaps ? new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle } : pen;

                double x1, y1, x2b, y2b;
                // Example: a width of 6 gives w3 = 2, so both strokes are 2 thick. The helpers
                // compute the outer and inner stroke positions from the original ends, w3, the
                // intent and the mitre flags.
                DrawLineHelper.CalculateOuterPointsWpf(x, y, x2, y2, w3, intent, mitre, mitre2, out x1, out y1, out x2b, out y2b);
                drawCommand = new LineDrawCommand(pen2, new Point(x1, y1), new Point(x2b, y2b), new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);

                DrawLineHelper.CalculateInnerPointsWpf(x, y, x2, y2, w3, intent, mitre, mitre2, out x1, out y1, out x2b, out y2b);
                secondaryLineDrawCommand = new LineDrawCommand(pen2, new Point(x1, y1), new Point(x2b, y2b), new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
            }
            else
            {
                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w, bs);
                System.Windows.Media.Pen pen2 = flattenCaps ? new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle } : pen;
                // For a free-standing line, the helper moves the ends along the line by half the
                // width; edge intents keep their ends.
                if (intent == DrawLineHelper.LineIntent.Line)
                {
                    DrawLineHelper.OffsetPointsAlongLine(w * 0.5, ref x, ref y, ref x2, ref y2);
                }

                drawCommand = new LineDrawCommand(pen2, new Point(x, y), new Point(x2, y2), new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
                secondaryLineDrawCommand = null;
            }

            return drawCommand;
        }

        /// <summary>
        /// Filleted edges always use flat-capped pens. For a double style, the outer stroke's
        /// corner offset grows by a third of the width and the inner one shrinks by the same
        /// amount, floored at 0. Example: an offset of 10 and a width of 6 give w3 = 2, an outer
        /// offset of 12 and an inner offset of 8; an offset of 1 gives an inner offset of 0.
        /// </summary>
        private static FilletedLineDrawCommand CreateFilletedLineDrawCommand(
            System.Windows.Media.Color c,
            BorderStyleEnum bs,
            double w,
            double x,
            double y,
            double x2,
            double y2,
            DrawLineHelper.LineIntent intent,
            double offset,
            double parentX,
            double parentY,
            double scaleX,
            double scaleY,
            double angle,
            Point rotationOrigin,
            out DrawCommand secondaryDrawCommand)
        {

            if (bs == BorderStyleEnum.None || w <= 0.0)
            {
                secondaryDrawCommand = null;
                return null;
            }

            FilletedLineDrawCommand drawCommand;

            if (bs == BorderStyleEnum.Double && w > 1)
            {
                var w3 = w / 3;
                double x1, y1, x2b, y2b;

                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w3, bs);
                System.Windows.Media.Pen pen2 = new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle };

                DrawLineHelper.CalculateOuterPointsWpf(x, y, x2, y2, w3, intent, false, false, out x1, out y1, out x2b, out y2b);

                double outerOffset = offset + w3;
                // The flag after the offset is true only for the top edge, so one command type
                // serves both the top and bottom edges.
                drawCommand = new FilletedLineDrawCommand(pen2, x1, y1, x2b, y2b, outerOffset, intent == DrawLineHelper.LineIntent.TopEdge, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);

                DrawLineHelper.CalculateInnerPointsWpf(x, y, x2, y2, w3, intent, true, true, out x1, out y1, out x2b, out y2b);

                double innerOffset = Math.Max((offset - w3), 0);
                secondaryDrawCommand = new FilletedLineDrawCommand(pen2, x1, y1, x2b, y2b, innerOffset, intent == DrawLineHelper.LineIntent.TopEdge, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
            }
            else
            {
                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w, bs);
                System.Windows.Media.Pen tempPen = new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle };

                drawCommand = new FilletedLineDrawCommand(tempPen, x, y, x2, y2, offset, intent == DrawLineHelper.LineIntent.TopEdge, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
                secondaryDrawCommand = null;
            }

            return drawCommand;
        }

        /// <summary>
        /// Chamfered double edges move each corner offset by half of a third of the width, with no
        /// floor. Example: an offset of 10 and a width of 6 give w3 = 2, an outer offset of 11 and
        /// an inner offset of 9. Single strokes keep the given offset, and all pens are flat-capped
        /// copies.
        /// </summary>
        private static ChamferedLineDrawCommand CreateChamferedLineDrawCommand(
            System.Windows.Media.Color c,
            BorderStyleEnum bs,
            double w,
            double x,
            double y,
            double x2,
            double y2,
            DrawLineHelper.LineIntent intent,
            double offset,
            double parentX,
            double parentY,
            double scaleX,
            double scaleY,
            double angle,
            Point rotationOrigin,
            out DrawCommand secondaryDrawCommand)
        {

            if (bs == BorderStyleEnum.None || w <= 0.0)
            {
                secondaryDrawCommand = null;
                return null;
            }

            ChamferedLineDrawCommand drawCommand;

            if (bs == BorderStyleEnum.Double && w > 1)
            {
                var w3 = w / 3;
                double x1, y1, x2b, y2b;

                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w3, bs);
                System.Windows.Media.Pen tempPen = new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle };

                DrawLineHelper.CalculateOuterPointsWpf(x, y, x2, y2, w3, intent, false, false, out x1, out y1, out x2b, out y2b);

                double outerOffset = offset + w3 / 2.0;
                drawCommand = new ChamferedLineDrawCommand(tempPen, x1, y1, x2b, y2b, outerOffset, intent == DrawLineHelper.LineIntent.TopEdge, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);

                DrawLineHelper.CalculateInnerPointsWpf(x, y, x2, y2, w3, intent, true, true, out x1, out y1, out x2b, out y2b);

                double innerOffset = offset - w3 / 2.0;
                secondaryDrawCommand = new ChamferedLineDrawCommand(tempPen, x1, y1, x2b, y2b, innerOffset, intent == DrawLineHelper.LineIntent.TopEdge, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
            }
            else
            {
                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w, bs);
                System.Windows.Media.Pen tempPen = new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle };

                drawCommand = new ChamferedLineDrawCommand(tempPen, x, y, x2, y2, offset, intent == DrawLineHelper.LineIntent.TopEdge, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
                secondaryDrawCommand = null;
            }

            return drawCommand;
        }

        /// <summary>
        /// Scalloped double edges keep the same offset for both strokes, and only the points
        /// differ. The extra flag is true for the outer stroke and false for the inner and single
        /// ones. All pens are flat-capped copies.
        /// </summary>
        private static ScallopedLineDrawCommand CreateScallopedLineDrawCommand(
            System.Windows.Media.Color c,
            BorderStyleEnum bs,
            double w,
            double x,
            double y,
            double x2,
            double y2,
            DrawLineHelper.LineIntent intent,
            double offset,
            double parentX,
            double parentY,
            double scaleX,
            double scaleY,
            double angle,
            Point rotationOrigin,
            out DrawCommand secondaryDrawCommand)
        {
            if (bs == BorderStyleEnum.None || w <= 0.0)
            {
                secondaryDrawCommand = null;
                return null;
            }

            ScallopedLineDrawCommand drawCommand;

            if (bs == BorderStyleEnum.Double && w > 1)
            {
                var w3 = w / 3;
                double x1, y1, x2b, y2b;

                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w3, bs);
                System.Windows.Media.Pen tempPen = new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle };

                DrawLineHelper.CalculateOuterPointsWpf(x, y, x2, y2, w3, intent, false, false, out x1, out y1, out x2b, out y2b);

                drawCommand = new ScallopedLineDrawCommand(tempPen, x1, y1, x2b, y2b, offset, intent == DrawLineHelper.LineIntent.TopEdge, true, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);

                DrawLineHelper.CalculateInnerPointsWpf(x, y, x2, y2, w3, intent, true, true, out x1, out y1, out x2b, out y2b);

                secondaryDrawCommand = new ScallopedLineDrawCommand(tempPen, x1, y1, x2b, y2b, offset, intent == DrawLineHelper.LineIntent.TopEdge, false, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
            }
            else
            {
                System.Windows.Media.Pen pen = PageDrawingHelper.FindPen(c, w, bs);
                System.Windows.Media.Pen tempPen = new System.Windows.Media.Pen(pen.Brush, pen.Thickness)
                { StartLineCap = System.Windows.Media.PenLineCap.Flat, EndLineCap = System.Windows.Media.PenLineCap.Flat, DashStyle = pen.DashStyle };

                drawCommand = new ScallopedLineDrawCommand(tempPen, x, y, x2, y2, offset, intent == DrawLineHelper.LineIntent.TopEdge, false, new Point(parentX, parentY), scaleX, scaleY, angle, rotationOrigin);
                secondaryDrawCommand = null;
            }

            return drawCommand;
        }

        /// <summary>
        /// Chooses the text angle and clipping for a page text item, then hands off to the
        /// rich-text or plain-text builder. Rotated text is always clipped; unrotated text is
        /// clipped when the item cannot grow or uses tb_rl writing mode.
        /// </summary>
        private static DrawCommand CreateStringDrawCommand(PageText pageText, double parentX, double parentY, double scaleX, double scaleY)
        {
            double textAngle;
            if (pageText.ContentAngle.HasValue)
            {
                textAngle = pageText.ContentAngle.Value;
            }
            else
            {
                textAngle = 0.0;
            }

            bool isClipped;
            if (pageText.ContentAngle.HasValue)
            {
                isClipped = true;
            }
            else
            {
                isClipped = !pageText.CanGrow || pageText.SI.WritingMode == WritingModeEnum.tb_rl;
            }

            if (pageText is PageRichText richText)
            {
                return CreatePageRichTextDrawCommand(pageText, richText, parentX, parentY, scaleX, scaleY, textAngle);
            }
            else
            {
                // Bounds stay in report units here because the plain-text builder converts them to
                // pixels. Rotated text uses the content box and unrotated text the item box.
                Rect bounds;
                if (pageText.ContentAngle.HasValue)
                {
                    bounds = new Rect(pageText.X + pageText.ContentOrigin.X, pageText.Y + pageText.ContentOrigin.Y,
                        pageText.ContentExtent.Width, pageText.ContentExtent.Height);
                }
                else
                {
                    bounds = new Rect(pageText.X, pageText.Y,
                        pageText.W, pageText.H);
                }
                return CreateStringDrawCommand(pageText.SI, bounds, pageText.Text, isClipped, false, parentX, parentY, scaleX, scaleY, textAngle);
            }
        }

        /// <summary>
        /// Wraps the already laid-out rich text drawing, returning null when there is none or its
        /// bounds are empty. The bounds are the padded content box in pixels, which also serves as
        /// the clip, and the item's content origin is the rotation origin.
        /// </summary>
        private static DrawCommand CreatePageRichTextDrawCommand(PageText pageText, PageRichText richText, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            var si = pageText.SI;

            var parentOrigin = new Point(WPFPixelsX(pageText.X + pageText.ContentOrigin.X), WPFPixelsY(pageText.Y + pageText.ContentOrigin.Y));
            Rect drawBounds;
            if (pageText.ContentAngle.HasValue)
            {
                drawBounds = new Rect(WPFPixelsX(pageText.X + pageText.ContentOrigin.X + si.PaddingLeft), WPFPixelsY(pageText.Y + pageText.ContentOrigin.Y + si.PaddingTop),
                    WPFPixelsX(pageText.ContentExtent.Width - si.PaddingLeft - si.PaddingRight), WPFPixelsY(pageText.ContentExtent.Height - si.PaddingTop - si.PaddingBottom));
            }
            else
            {
                drawBounds = new Rect(WPFPixelsX(pageText.X + si.PaddingLeft), WPFPixelsY(pageText.Y + si.PaddingTop),
                    WPFPixelsX(pageText.W - si.PaddingLeft - si.PaddingRight), WPFPixelsY(pageText.H - si.PaddingTop - si.PaddingBottom));
            }

            var drawing = richText.Output;
            if (drawing == null || drawing.Bounds.IsEmpty)
            {
                return null;
            }

            // Vertical alignment uses the drawing's bottom as its height. Example: a box height of
            // 100 and a drawing bottom of 40 give an offset of 30 for Middle and 60 for Bottom. A
            // drawing taller than the box gives a negative offset, which moves it up.
            double drawingHeight = drawing.Bounds.Bottom;
            double drawingVerticalOffset = 0;
            if (si.VerticalAlign == VerticalAlignEnum.Middle)
            {
                drawingVerticalOffset = (drawBounds.Height - drawingHeight) * .5;
            }
            else if (si.VerticalAlign == VerticalAlignEnum.Bottom)
            {
                drawingVerticalOffset = drawBounds.Height - drawingHeight;
            }

            var actualDrawingLocation = new Point(drawBounds.X, drawBounds.Y + drawingVerticalOffset);

            return new DrawingDrawCommand(drawing, actualDrawingLocation, drawBounds,
                new Point(parentX, parentY), scaleX, scaleY, parentOrigin, angle);
        }

        #region CreateDesignTimeStringDrawCommand

        /// <summary>
        /// These design-time overloads fill in no rotation, no parent arrangement and no trimming.
        /// </summary>
        public static DrawCommand CreateDesignTimeStringDrawCommand(StyleInfo styleInfo, Rect bounds, string text)
        {
            return CreateDesignTimeStringDrawCommand(styleInfo, bounds, text, 0.0, false, TextTrimming.None);
        }

        public static DrawCommand CreateDesignTimeStringDrawCommand(StyleInfo styleInfo, Rect bounds, string text, double angle)
        {
            return CreateDesignTimeStringDrawCommand(styleInfo, bounds, text, angle, false, TextTrimming.None);
        }

        public static DrawCommand CreateDesignTimeStringDrawCommand(StyleInfo styleInfo, Rect bounds, string text, double angle, bool isArrangedByParent)
        {
            return CreateDesignTimeStringDrawCommand(styleInfo, bounds, text, angle, isArrangedByParent, TextTrimming.None);
        }

        /// <summary>
        /// Builds designer text from bounds that are already in pixels, after adjusting
        /// parent-arranged bounds for the angle. Text that parses as a flow document is rendered as
        /// a drawing. Otherwise the bounds are converted to points and passed to the plain-text
        /// builder, which turns them back into pixels.
        /// </summary>
        public static DrawCommand CreateDesignTimeStringDrawCommand(StyleInfo styleInfo, Rect bounds, string text, double angle, bool isArrangedByParent, TextTrimming textTrimming)
        {
            if (isArrangedByParent)
            {
                bounds = LormeNix.Reporting.ReportEngine.Core.WpfHelper.AdjustParentArrangedRect(angle, bounds);
            }

            if (FlowDocumentHelper.TryGetFlowDocument(text, out var flowDocument))
            {
                // Padding is converted from report units and removed from the pixel bounds.
                var drawBounds = new Rect(
                    bounds.X + WPFPixelsX(styleInfo.PaddingLeft),
                    bounds.Y + WPFPixelsY(styleInfo.PaddingTop),
                    bounds.Width - WPFPixelsX(styleInfo.PaddingLeft + styleInfo.PaddingRight),
                    bounds.Height - WPFPixelsY(styleInfo.PaddingTop + styleInfo.PaddingBottom));

                // The flow document is laid out at the unpadded bounds, converted to points.
                var result = LormeNix.Reporting.ReportEngine.Core.WpfHelper.RenderFlowDocument(styleInfo, flowDocument,
                    RSize.Convert(bounds.Width, RSizeUnit.Pixels, RSizeUnit.Points),
                    RSize.Convert(bounds.Height, RSizeUnit.Pixels, RSizeUnit.Points));
                var boundsR = result.Bounds;
                var drawingHeight = boundsR.Bottom;
                var drawingVerticalOffset = 0.0;
                // Unlike the page rich-text path, a drawing taller than the box is not moved: the
                // offset stays 0, so the drawing starts at the top.
                if (drawingHeight < drawBounds.Height)
                {
                    if (styleInfo.VerticalAlign == VerticalAlignEnum.Middle)
                    {
                        drawingVerticalOffset = (drawBounds.Height - drawingHeight) * .5;
                    }
                    else if (styleInfo.VerticalAlign == VerticalAlignEnum.Bottom)
                    {
                        drawingVerticalOffset = drawBounds.Height - drawingHeight;
                    }
                }

                var actualDrawingLocation = new Point(drawBounds.X, drawBounds.Y + drawingVerticalOffset);

                // Uses no parent offset and unit scale, with the bounds' top-left as the rotation
                // origin.
                return new DrawingDrawCommand(result, actualDrawingLocation, drawBounds,
                    new Point(0, 0), 1, 1, bounds.TopLeft, angle);
            }

            var pointsRect = new Rect(
                RSize.ConvertDouble(bounds.X, RSizeUnit.Pixels, RSizeUnit.Points),
                RSize.ConvertDouble(bounds.Y, RSizeUnit.Pixels, RSizeUnit.Points),
                RSize.ConvertDouble(bounds.Width, RSizeUnit.Pixels, RSizeUnit.Points),
                RSize.ConvertDouble(bounds.Height, RSizeUnit.Pixels, RSizeUnit.Points));

            // Design-time text is always clipped and follows the design-time vertical rule in the
            // builder.
            return CreateStringDrawCommand(styleInfo, pointsRect, text, true, true, 0, 0, 1, 1, angle, textTrimming);
        }

        /// <summary>
        /// Text drawn at design time where it stands (bounds in report units), unrotated and unscaled.
        /// </summary>
        public static TextDrawCommand CreateStringDrawCommand(StyleInfo styleInfo, Rect bounds, string text, bool isClipped)
        {
            // Uses no container offset, unit scale, no angle and design-time layout.
            return CreateStringDrawCommand(styleInfo, bounds, text, isClipped, true, 0, 0, 1, 1, 0);
        }

        public static TextDrawCommand CreateStringDrawCommand(
            StyleInfo styleInfo,
            Rect bounds,
            string text,
            bool isClipped,
            bool isDesignTime,
            double parentX,
            double parentY,
            double scaleX,
            double scaleY,
            double textAngle)
        {
            return CreateStringDrawCommand(styleInfo, bounds, text, isClipped, isDesignTime, parentX, parentY, scaleX, scaleY, textAngle, TextTrimming.None);
        }

        /// <summary>
        /// The core plain-text builder: bounds are in report units and everything drawn is in
        /// pixels. The FormattedText is created in black, and the real colour travels separately on
        /// the command. Returns null when padding leaves no positive width or height.
        /// </summary>
        public static TextDrawCommand CreateStringDrawCommand(
            StyleInfo styleInfo,
            Rect bounds,
            string text,
            bool isClipped,
            bool isDesignTime,
            double parentX,
            double parentY,
            double scaleX,
            double scaleY,
            double textAngle,
            TextTrimming textTrimming)
        {
            // Only LTR maps to left-to-right; every other direction value lays out right-to-left.
            var flowDirection = styleInfo.Direction == DirectionEnum.LTR ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;

            var color = GdiToWpfAlphaColour(styleInfo.Color);
            // A non-positive size from the style is replaced by 4, so FormattedText always gets a
            // positive em size.
            double emSize = LormeNix.Reporting.ReportEngine.Core.WpfHelper.WpfEmSizeFromStyleInfo(styleInfo);
            if (emSize <= 0)
            {
                emSize = 4.0;
            }
            var typeface = LormeNix.Reporting.ReportEngine.Core.WpfHelper.TypefaceFromStyleInfo(styleInfo);

            // PagePixelsPerDip supplies the DPI scaling used to measure the text.
            var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentUICulture, flowDirection, typeface, emSize,
                Brushes.Black, LormeNix.Reporting.SystemHelper.WpfHelper.PagePixelsPerDip);

            double pixelWidth, pixelHeight;
            switch (styleInfo.WritingMode)
            {
                // Vertical writing swaps the available width and height so the text lays out along
                // the box's height. Example: a 50 x 200 box with no padding gives a layout width
                // of 200 units and a layout height of 50, each converted to pixels.
                case WritingModeEnum.tb_rl:
                    // rotate 90 degrees
                    pixelWidth = WPFPixelsY(bounds.Height - (styleInfo.PaddingTop + styleInfo.PaddingBottom));
                    pixelHeight = WPFPixelsX(bounds.Width - (styleInfo.PaddingLeft + styleInfo.PaddingRight));
                    break;
                default:
                    pixelWidth = WPFPixelsX(bounds.Width - (styleInfo.PaddingLeft + styleInfo.PaddingRight));
                    pixelHeight = WPFPixelsY(bounds.Height - (styleInfo.PaddingTop + styleInfo.PaddingBottom));
                    break;
            }

            if (pixelHeight <= 0 || pixelWidth <= 0)
            {
                // nothing to draw
                return null;
            }

            // Height is capped only when trimming is requested, and never below the converted em
            // size, so at least one line can show. Without trimming, text may run past the box
            // height.
            if (textTrimming != TextTrimming.None)
            {
                formattedText.MaxTextHeight = Math.Max(pixelHeight, WPFPixelsY(emSize));
            }
            // The wrapping width is the padded width, never negative.
            formattedText.MaxTextWidth = Math.Max(pixelWidth, 0);
            formattedText.Trimming = textTrimming;

            double verticalLeadingOffset = 0;
            // Setting a line height moves the first baseline, and the difference is kept to
            // realign the top. Example: a baseline of 12 before and 16 after gives an offset of
            // -4, which Top alignment adds so the first line moves back up.
            if (styleInfo.HasLineHeight)
            {
                double currentFirstBaseline = formattedText.Baseline;
                formattedText.LineHeight = LormeNix.Reporting.ReportEngine.Core.WpfHelper.WpfFromPoints(styleInfo.LineHeight);
                verticalLeadingOffset = (currentFirstBaseline - formattedText.Baseline);
            }

            TextAlignment textAlign;
            switch (styleInfo.TextAlign)
            {
                case TextAlignEnum.Center:
                    textAlign = TextAlignment.Center;
                    break;
                case TextAlignEnum.Right:
                    textAlign = TextAlignment.Right;
                    break;
                // General and any unlisted alignment draw left-aligned.
                case TextAlignEnum.General:
                case TextAlignEnum.Left:
                default:
                    textAlign = TextAlignment.Left;
                    break;
            }

            // The unpadded top-left, in pixels, is the rotation origin.
            Point parentOrigin = new Point(WPFPixelsX(bounds.X), WPFPixelsY(bounds.Y));

            var drawBounds = new Rect(WPFPixelsX(bounds.X + styleInfo.PaddingLeft), WPFPixelsY(bounds.Y + styleInfo.PaddingTop),
                WPFPixelsX(bounds.Width - (styleInfo.PaddingLeft + styleInfo.PaddingRight)), WPFPixelsY(bounds.Height - (styleInfo.PaddingTop + styleInfo.PaddingBottom)));

            // Horizontal alignment is applied through TextAlignment within MaxTextWidth, so the
            // left position is always the padded box's left edge.
            var textLeftPos = drawBounds.X;
            double textTopPos;
            // At design time, text taller than its box is pinned to the top edge regardless of
            // vertical alignment.
            if (isDesignTime && pixelHeight < formattedText.Height)
            {
                textTopPos = drawBounds.Y + verticalLeadingOffset;
            }
            else
            {
                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                        textTopPos = drawBounds.Y + verticalLeadingOffset;
                        break;
                    // Middle centres the text block in the box and applies half of the leading
                    // offset. Example: a box top of 10, a box height of 100, a text height of 40
                    // and no leading give 10 + 50 - 20 = 40.
                    case VerticalAlignEnum.Middle:
                        textTopPos = drawBounds.Y + drawBounds.Height / 2;
                        textTopPos -= (formattedText.Height / 2);
                        textTopPos += (verticalLeadingOffset / 2);
                        break;
                    case VerticalAlignEnum.Bottom:
                        // Bottom aligns the bottom of the text block with the bottom of the box
                        // and ignores the leading offset.
                        textTopPos = drawBounds.Bottom;
                        textTopPos -= formattedText.Height;
                        break;
                    default:
                        textTopPos = drawBounds.Y + verticalLeadingOffset;
                        break;
                }
            }

            // Rect.Empty means no clip.
            Rect clippedBounds = Rect.Empty;
            if (isClipped)
            {
                clippedBounds = drawBounds;
            }

            // The command receives both the padded draw box and the optional clip, plus the
            // container offset, scale and rotation.
            TextDrawCommand textDrawCommand = new TextDrawCommand(formattedText, new Point(textLeftPos, textTopPos), color, styleInfo.TextDecoration, textAlign,
                styleInfo.VerticalAlign, styleInfo.WritingMode, drawBounds, clippedBounds, new Point(parentX, parentY), scaleX, scaleY, textAngle, parentOrigin);
            return textDrawCommand;
        }

        #endregion

        /// <summary>
        /// Builds the four square-edge border strokes in pixels, with no offset, scale or angle.
        /// Slots follow the Outer/Inner constants. A slot is null when its edge has no style or
        /// width, or when the edge is not double.
        /// </summary>
        public static LineDrawCommand[] CreateBorderDrawCommand(StyleInfo styleInfo, Rect bounds)
        {
            var lines = new LineDrawCommand[8];

            // The top edge runs left to right along the top of the box. Whether each end is mitred
            // is decided by the helper from the style.
            lines[0] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorTop), styleInfo.BStyleTop, WPFPixelsX(styleInfo.BWidthTop),
                bounds.X, bounds.Y, bounds.Right, bounds.Y, DrawLineHelper.LineIntent.TopEdge, DrawLineHelper.MitreOnLeft(styleInfo),
                DrawLineHelper.MitreOnRight(styleInfo), 0.0, 0.0, 1.0, 1.0, out lines[1]);

            lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), styleInfo.BStyleRight, WPFPixelsX(styleInfo.BWidthRight),
                bounds.Right, bounds.Y, bounds.Right, bounds.Bottom, DrawLineHelper.LineIntent.RightEdge, DrawLineHelper.MitreOnTop(styleInfo),
                DrawLineHelper.MitreOnBottom(styleInfo), 0.0, 0.0, 1.0, 1.0, out lines[3]);

            lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), styleInfo.BStyleLeft, WPFPixelsX(styleInfo.BWidthLeft),
                bounds.X, bounds.Y, bounds.X, bounds.Bottom, DrawLineHelper.LineIntent.LeftEdge, DrawLineHelper.MitreOnTop(styleInfo),
                DrawLineHelper.MitreOnBottom(styleInfo), 0.0, 0.0, 1.0, 1.0, out lines[5]);

            lines[6] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorBottom), styleInfo.BStyleBottom, WPFPixelsX(styleInfo.BWidthBottom),
                bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom, DrawLineHelper.LineIntent.BottomEdge, DrawLineHelper.MitreOnLeft(styleInfo),
                DrawLineHelper.MitreOnRight(styleInfo), 0.0, 0.0, 1.0, 1.0, out lines[7]);

            return lines;
        }

        public static DrawCommand[] CreateFilletedBorderDrawCommands(StyleInfo styleInfo, Rect bounds, double offset)
        {
            return CreateFilletedBorderDrawCommands(styleInfo, bounds, offset, 0.0, 0.0, 1.0, 1.0);
        }

        /// <summary>
        /// The top and bottom edges are filleted strokes that draw the rounded corners. The left
        /// and right sides are straight strokes shortened by the offset at each end so they meet
        /// those corners. Example: bounds from y 0 to 100 with an offset of 10 draw the sides from
        /// 10 to 90. A double side uses Line intent, and all sides use flat caps.
        /// </summary>
        public static DrawCommand[] CreateFilletedBorderDrawCommands(StyleInfo styleInfo, Rect bounds, double offset, double parentX, double parentY, double scaleX, double scaleY)
        {
            var lines = new DrawCommand[8];

            lines[0] = CreateFilletedLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorTop), styleInfo.BStyleTop, WPFPixelsX(styleInfo.BWidthTop),
                bounds.X, bounds.Y, bounds.Right, bounds.Y, DrawLineHelper.LineIntent.TopEdge, offset, parentX, parentY, scaleX, scaleY, out lines[1]);

            LineDrawCommand secondaryLineDrawCommand;
            lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), styleInfo.BStyleRight, WPFPixelsX(styleInfo.BWidthRight),
                bounds.Right, bounds.Y + offset, bounds.Right, bounds.Bottom - offset,
                styleInfo.BStyleRight == BorderStyleEnum.Double ? DrawLineHelper.LineIntent.Line : DrawLineHelper.LineIntent.RightEdge,
                    false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);
            lines[3] = secondaryLineDrawCommand;

            lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), styleInfo.BStyleLeft, WPFPixelsX(styleInfo.BWidthLeft),
                bounds.X, bounds.Y + offset, bounds.X, bounds.Bottom - offset,
                styleInfo.BStyleLeft == BorderStyleEnum.Double ? DrawLineHelper.LineIntent.Line : DrawLineHelper.LineIntent.LeftEdge,
                false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);
            lines[5] = secondaryLineDrawCommand;

            lines[6] = CreateFilletedLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorBottom), styleInfo.BStyleBottom, WPFPixelsX(styleInfo.BWidthBottom),
                bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom, DrawLineHelper.LineIntent.BottomEdge, offset, parentX, parentY, scaleX, scaleY, out lines[7]);

            return lines;
        }

        public static DrawCommand[] CreateChamferedBorderDrawCommands(StyleInfo styleInfo, Rect bounds, double offset)
        {
            return CreateChamferedBorderDrawCommands(styleInfo, bounds, offset, 0.0, 0.0, 1.0, 1.0);
        }

        /// <summary>
        /// The top and bottom are chamfered strokes, and the sides run between points from the
        /// chamfer helper. When the helper returns true, each side is drawn as two solid strokes a
        /// third of its width each, from p1 to p2 and from p3 to p4. Otherwise a single stroke from
        /// p1 to p2 in the side's own style fills the primary slot and the secondary slot is null.
        /// </summary>
        public static DrawCommand[] CreateChamferedBorderDrawCommands(StyleInfo styleInfo, Rect bounds, double offset, double parentX, double parentY, double scaleX, double scaleY)
        {
            var lines = new DrawCommand[8];
            LineDrawCommand secondaryLineDrawCommand;
            // Half the top or bottom border width times the helper's Sin45, passed to the extents
            // helper for both sides.
            var sinTopLeftMax = WPFPixelsX(styleInfo.BWidthTop) / 2.0 * DrawLineHelper.Sin45;
            var sinBottomLeftMax = WPFPixelsX(styleInfo.BWidthBottom) / 2.0 * DrawLineHelper.Sin45;
            lines[0] = CreateChamferedLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorTop), styleInfo.BStyleTop, WPFPixelsX(styleInfo.BWidthTop),
                bounds.X, bounds.Y, bounds.Right, bounds.Y, DrawLineHelper.LineIntent.TopEdge, offset, parentX, parentY, scaleX, scaleY, out lines[1]);
            Point p1 = default(Point), p2 = default(Point), p3 = default(Point), p4 = default(Point);
            // The final flag is true for the right side and false for the left. The secondary
            // output of each side call is not stored.
            if (DrawLineHelper.GetChamferedLineBorderExtents(styleInfo, bounds.Right, bounds.Top, bounds.Bottom, offset, sinTopLeftMax, sinBottomLeftMax, styleInfo.BStyleRight, WPFPixelsX(styleInfo.BWidthRight), WPFPixelsX(styleInfo.BWidthTop), WPFPixelsX(styleInfo.BWidthBottom), true, out p1, out p2, out p3, out p4))
            {
                var wr3 = WPFPixelsX(styleInfo.BWidthRight) / 3.0;

                lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), BorderStyleEnum.Solid, wr3,
                    p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.RightEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[3] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), BorderStyleEnum.Solid, wr3,
                    p3.X, p3.Y, p4.X, p4.Y, DrawLineHelper.LineIntent.RightEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);
            }
            else
            {
                lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), styleInfo.BStyleRight, WPFPixelsX(styleInfo.BWidthRight),
                    p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.RightEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[3] = null;
            }

            if (DrawLineHelper.GetChamferedLineBorderExtents(styleInfo, bounds.Left, bounds.Top, bounds.Bottom, offset, sinTopLeftMax, sinBottomLeftMax, styleInfo.BStyleLeft, WPFPixelsX(styleInfo.BWidthLeft), WPFPixelsX(styleInfo.BWidthTop), WPFPixelsX(styleInfo.BWidthBottom), false, out p1, out p2, out p3, out p4))
            {
                var wl3 = WPFPixelsX(styleInfo.BWidthLeft) / 3.0;

                lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), BorderStyleEnum.Solid, wl3,
                                                p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.LeftEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[5] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), BorderStyleEnum.Solid, wl3,
                                                p3.X, p3.Y, p4.X, p4.Y, DrawLineHelper.LineIntent.LeftEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);
            }
            else
            {
                lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), styleInfo.BStyleLeft, WPFPixelsX(styleInfo.BWidthLeft),
                                           p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.LeftEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[5] = null;
            }

            // The bottom mirrors the top with BottomEdge intent, so the top-edge flag inside the
            // chamfered builder is false.
            lines[6] = CreateChamferedLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorBottom), styleInfo.BStyleBottom, WPFPixelsX(styleInfo.BWidthBottom),
                bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom, DrawLineHelper.LineIntent.BottomEdge, offset, parentX, parentY, scaleX, scaleY, out lines[7]);

            return lines;
        }

        public static DrawCommand[] CreateScallopedBorderDrawCommands(StyleInfo styleInfo, Rect bounds, double offset)
        {
            return CreateScallopedBorderDrawCommands(styleInfo, bounds, offset, 0.0, 0.0, 1.0, 1.0);
        }

        /// <summary>
        /// Same layout as the chamfered border, except that the scallop helper supplies the side
        /// points and no Sin45 terms are passed.
        /// </summary>
        public static DrawCommand[] CreateScallopedBorderDrawCommands(StyleInfo styleInfo, Rect bounds, double offset, double parentX, double parentY, double scaleX, double scaleY)
        {
            var lines = new DrawCommand[8];

            lines[0] = CreateScallopedLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorTop), styleInfo.BStyleTop, WPFPixelsX(styleInfo.BWidthTop),
                bounds.X, bounds.Y, bounds.Right, bounds.Y, DrawLineHelper.LineIntent.TopEdge, offset, parentX, parentY, scaleX, scaleY, out lines[1]);

            LineDrawCommand secondaryLineDrawCommand;
            Point p1 = default(Point), p2 = default(Point), p3 = default(Point), p4 = default(Point);
            if (DrawLineHelper.GetScallopedLineBorderExtents(styleInfo, bounds.Right, bounds.Top, bounds.Bottom, offset, styleInfo.BStyleRight, WPFPixelsX(styleInfo.BWidthRight), WPFPixelsX(styleInfo.BWidthTop), WPFPixelsX(styleInfo.BWidthBottom), true, out p1, out p2, out p3, out p4))
            {
                var wr3 = WPFPixelsX(styleInfo.BWidthRight) / 3.0;

                lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), BorderStyleEnum.Solid, wr3,
                                                p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.RightEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[3] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), BorderStyleEnum.Solid, wr3,
                                                p3.X, p3.Y, p4.X, p4.Y, DrawLineHelper.LineIntent.RightEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);
            }
            else
            {
                lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorRight), styleInfo.BStyleRight, WPFPixelsX(styleInfo.BWidthRight),
                                           p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.RightEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[3] = null;
            }

            if (DrawLineHelper.GetScallopedLineBorderExtents(styleInfo, bounds.Left, bounds.Top, bounds.Bottom, offset, styleInfo.BStyleLeft, WPFPixelsX(styleInfo.BWidthLeft), WPFPixelsX(styleInfo.BWidthTop), WPFPixelsX(styleInfo.BWidthBottom), false, out p1, out p2, out p3, out p4))
            {
                var wl3 = WPFPixelsX(styleInfo.BWidthLeft) / 3.0;

                lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), BorderStyleEnum.Solid, wl3,
                                                p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.LeftEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[5] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), BorderStyleEnum.Solid, wl3,
                                                p3.X, p3.Y, p4.X, p4.Y, DrawLineHelper.LineIntent.LeftEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);
            }
            else
            {
                lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorLeft), styleInfo.BStyleLeft, WPFPixelsX(styleInfo.BWidthLeft),
                                           p1.X, p1.Y, p2.X, p2.Y, DrawLineHelper.LineIntent.LeftEdge, false, false, true, parentX, parentY, scaleX, scaleY, 0.0, _zeroPoint, out secondaryLineDrawCommand);

                lines[5] = null;
            }

            lines[6] = CreateScallopedLineDrawCommand(GdiToWpfAlphaColour(styleInfo.BColorBottom), styleInfo.BStyleBottom, WPFPixelsX(styleInfo.BWidthBottom),
                bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom, DrawLineHelper.LineIntent.BottomEdge, offset, parentX, parentY, scaleX, scaleY, out lines[7]);

            return lines;
        }

        /// <summary>
        /// Square border for GetDrawCommands; returns null for a box with no width or height. All
        /// four edges share the box's top-left as their rotation origin, so with a content angle
        /// they rotate together as one frame.
        /// </summary>
        private static LineDrawCommand[] CreateBorderDrawCommand(StyleInfo si, Rect r, double parentX, double parentY, double scaleX, double scaleY, double angle)
        {
            if (r.Height <= 0 || r.Width <= 0)
            {
                return null;
            }

            LineDrawCommand[] lines = new LineDrawCommand[8];
            var rotationOrigin = new Point(r.X, r.Y);
            lines[0] = CreateLineDrawCommand(GdiToWpfAlphaColour(si.BColorTop), si.BStyleTop, WPFPixelsX(si.BWidthTop), r.X, r.Y, r.Right, r.Y,
                DrawLineHelper.LineIntent.TopEdge, DrawLineHelper.MitreOnLeft(si), DrawLineHelper.MitreOnRight(si),
                parentX, parentY, scaleX, scaleY, angle, rotationOrigin, out lines[1]);

            lines[2] = CreateLineDrawCommand(GdiToWpfAlphaColour(si.BColorRight), si.BStyleRight, WPFPixelsX(si.BWidthRight), r.Right, r.Y, r.Right, r.Bottom,
                DrawLineHelper.LineIntent.RightEdge, DrawLineHelper.MitreOnTop(si), DrawLineHelper.MitreOnBottom(si),
                parentX, parentY, scaleX, scaleY, angle, rotationOrigin, out lines[3]);

            lines[4] = CreateLineDrawCommand(GdiToWpfAlphaColour(si.BColorLeft), si.BStyleLeft, WPFPixelsX(si.BWidthLeft), r.X, r.Y, r.X, r.Bottom,
                DrawLineHelper.LineIntent.LeftEdge, DrawLineHelper.MitreOnTop(si), DrawLineHelper.MitreOnBottom(si),
                parentX, parentY, scaleX, scaleY, angle, rotationOrigin, out lines[5]);

            lines[6] = CreateLineDrawCommand(GdiToWpfAlphaColour(si.BColorBottom), si.BStyleBottom, WPFPixelsX(si.BWidthBottom), r.X, r.Bottom, r.Right, r.Bottom,
                DrawLineHelper.LineIntent.BottomEdge, DrawLineHelper.MitreOnLeft(si), DrawLineHelper.MitreOnRight(si),
                parentX, parentY, scaleX, scaleY, angle, rotationOrigin, out lines[7]);

            return lines;
        }

        #endregion

        #region Utility

        /// <summary>
        /// Converts report units to pixels by multiplying by 96 and dividing by a fixed constant.
        /// Example: 10 units give 960 / 72.27, about 13.28 pixels.
        /// </summary>
        public static double WPFPixelsX(double x)
        {
            return (x * DpiX) / 72.2699966430664;
        }

        /// <summary>
        /// Same factor as X, so equal lengths convert equally on both axes.
        /// </summary>
        public static double WPFPixelsY(double y)
        {
            return (y * DpiY) / 72.2699966430664;
        }

        /// <summary>
        /// Drops the alpha channel, so the result is always opaque.
        /// </summary>
        public static System.Windows.Media.Color GdiToWpfColour(System.Drawing.Color gdiColour)
        {
            return System.Windows.Media.Color.FromRgb(gdiColour.R, gdiColour.G, gdiColour.B);
        }

        /// <summary>
        /// Keeps the alpha channel, so transparent style colours stay transparent and fully
        /// transparent borders draw nothing visible.
        /// </summary>
        public static System.Windows.Media.Color GdiToWpfAlphaColour(System.Drawing.Color gdiColour)
        {
            return System.Windows.Media.Color.FromArgb(gdiColour.A, gdiColour.R, gdiColour.G, gdiColour.B);
        }

        #endregion
    }
}
