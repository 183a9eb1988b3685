using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.ReportEngine.Resources;
using WpfHelperBase = LormeNix.Reporting.SystemHelper.WpfHelper;
using FlowDocumentHelper = LormeNix.Reporting.SystemHelper.FlowDocumentHelper;
using SizeF = System.Drawing.SizeF;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// WPF Specific helper methods for report items
    /// </summary>
    public static class WpfHelper
    {
        /// <summary>
        /// Every width and height limit passed to WPF text measuring is clamped to this value, so a
        /// huge requested size is never handed to FormattedText or the flow document layout as is.
        /// </summary>
        const double MaxTextSizeValue = 3579139;

        #region Public API

        /// <summary>
        /// Create a WPF Typeface from a style info
        /// </summary>
        /// <param name="styleInfo">Style info</param>
        /// <returns>WPF Typeface</returns>
        public static Typeface TypefaceFromStyleInfo(StyleInfo styleInfo)
        {
            FontFamily fontFamily;
            if (styleInfo.FontFamily == "Inherited")
            {
                // We don't support inherited when running from the report engine, so just use a default
                fontFamily = new FontFamily("Arial");
            }
            else
            {
                fontFamily = styleInfo.GetWPFFontFamily();
            }

            FontStyle fontStyle;
            if (styleInfo.FontStyle == FontStyleEnum.Italic)
                fontStyle = FontStyles.Italic;
            else
                fontStyle = FontStyles.Normal;

            FontWeight fontWeight = FontWeights.Normal;
            FontStretch fontStretch = FontStretches.Normal;
            // Only weights of 500 and above, plus Bold and Bolder, map to bold. Lighter weights
            // and anything unlisted fall back to normal, because WPF gets just two weights here.
            switch (styleInfo.FontWeight)
            {
                case FontWeightEnum.Bolder:
                case FontWeightEnum.Bold:
                case FontWeightEnum.W500:
                case FontWeightEnum.W600:
                case FontWeightEnum.W700:
                case FontWeightEnum.W800:
                case FontWeightEnum.W900:
                    fontWeight = FontWeights.Bold;
                    break;
                default:
                    fontWeight = FontWeights.Normal;
                    break;
            }

            fontStretch = FontStretches.Normal;
            // Arial Narrow with italic or bold is swapped for Arial with a condensed stretch.
            // Regular Arial Narrow keeps its own family.
            if (fontFamily.Source == "Arial Narrow")
            {
                if (fontStyle != FontStyles.Normal || fontWeight != FontWeights.Normal)
                {
                    fontStretch = FontStretches.Condensed;
                    fontFamily = new FontFamily("Arial");
                }
            }

            return new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
        }

        /// <summary>
        /// Style string property to WPF points
        /// </summary>
        /// <param name="styleInfo">Style info</param>
        /// <returns>WPF points</returns>
        public static double WpfEmSizeFromStyleInfo(StyleInfo styleInfo)
        {
            return WpfFromPoints(styleInfo.FontSize);
        }

        /// <summary>
        /// Get WPF text alignment
        /// </summary>
        /// <param name="styleInfo">Style info</param>
        /// <returns>WPF text alignment</returns>
        public static TextAlignment WpfTextAlignmentFromStyleInfo(StyleInfo styleInfo)
        {
            switch (styleInfo.TextAlign)
            {
                case TextAlignEnum.Left:

                case TextAlignEnum.General:
                    return TextAlignment.Left;

                case TextAlignEnum.Center:
                    return TextAlignment.Center;

                case TextAlignEnum.Right:
                    return TextAlignment.Right;

                default:
                    return TextAlignment.Left;
            }
        }

        /// <summary>
        /// Get WPF text decoration from style info
        /// </summary>
        /// <param name="styleInfo">Style info</param>
        /// <returns>WPF text decoration</returns>
        public static TextDecorationCollection WpfTextDecorationFromStyleInfo(StyleInfo styleInfo)
        {
            TextDecorationCollection textDecorations = null;

            switch (styleInfo.TextDecoration)
            {
                case TextDecorationEnum.Underline:
                    textDecorations = TextDecorations.Underline;
                    break;

                case TextDecorationEnum.Overline:
                    textDecorations = TextDecorations.OverLine;
                    break;

                case TextDecorationEnum.LineThrough:
                    textDecorations = TextDecorations.Strikethrough;
                    break;
            }

            return textDecorations;
        }

        /// <summary>
        /// Style string property to WPF line height.
        /// Style property was in points.
        /// </summary>
        /// <param name="styleInfo">Style info</param>
        /// <returns>WPF line height</returns>
        public static double WpfLineHeightFromStyleInfo(StyleInfo styleInfo)
        {
            if (styleInfo.HasLineHeight)
            {
                return WpfFromPoints(styleInfo.LineHeight);
            }
            else
            {
                // NaN is the WPF value for automatic line height, so callers can pass it straight
                // to a LineHeight property.
                return double.NaN;
            }
        }

        /// <summary>
        /// Returns the line spacing: the distance between consecutive lines (in points)
        /// </summary>
        /// <param name="styleInfo">Style info</param>
        /// <param name="lineSpacing">Output linespacing</param>
        /// <param name="baselineAdjustment">Output baseline adjustment (in points)</param>
        public static void LineSpacingFromStyleInfo(StyleInfo styleInfo, out float lineSpacing, out float baselineAdjustment)
        {
            double pixelFontSize = WpfEmSizeFromStyleInfo(styleInfo);
            Typeface typeface = TypefaceFromStyleInfo(styleInfo);
            if (styleInfo.HasLineHeight)
            {
                lineSpacing = styleInfo.LineHeight;
                // The sample text only gives a baseline at the chosen font. The baseline is read
                // before and after forcing the line height, and the shift becomes the baseline
                // adjustment in points.
                FormattedText ft = new FormattedText("{m}",    // Create a formattedtext we can use to measure
                    CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    pixelFontSize,
                    Brushes.Black,
                    WpfHelperBase.PagePixelsPerDip);
                double baseline0 = ft.Baseline;
                ft.LineHeight = WpfFromPoints(styleInfo.LineHeight);    // Make sure its at least the requested LineSpacing
                double baseline1 = ft.Baseline;
                baselineAdjustment = RSize.Convert(baseline1 - baseline0, RSizeUnit.WpfUnits, RSizeUnit.Points);
            }
            else
            {
                // With no explicit line height, spacing and baseline come from the font family
                // metrics, which are multiples of the em size. Size 10 with LineSpacing 1.15 and
                // Baseline 0.9 gives a spacing of 11.5 and an adjustment of 9 - 11.5 = -2.5.
                lineSpacing = (float)(styleInfo.FontSize * typeface.FontFamily.LineSpacing);
                float baseline = (float)(styleInfo.FontSize * typeface.FontFamily.Baseline);
                baselineAdjustment = baseline - lineSpacing;
            }
        }

        internal static SizeF MeasureStringWpf(Style style, Report report, object item, TypeCode typeCode, Row row, float maxWidth, float maxHeight)
        {
            return MeasureStringWpf(style, report, item, typeCode, row, maxWidth, maxHeight, null);
        }

        internal static SizeF MeasureStringWpf(Style style, Report report, object item, TypeCode typeCode, Row row, float maxWidth, float maxHeight, float? overriddenFontSize)
        {
            string text = Style.GetFormatedString(report, style, row, item, typeCode);
            StyleInfo styleInfo = style.GetRecursiveStyleInfo(report, row, false);
            if (overriddenFontSize.HasValue)
            {
                // The override changes the StyleInfo from GetRecursiveStyleInfo before measuring;
                // the Style itself is never touched.
                styleInfo.FontSize = overriddenFontSize.Value;
            }

            return MeasureStringWpf(styleInfo, text, maxWidth, maxHeight);
        }

        /// <summary>
        /// Measure PageText text size in points
        /// </summary>
        /// <param name="style">Style</param>
        /// <param name="report">Report</param>
        /// <param name="item">Object item</param>
        /// <param name="typeCode">Type code</param>
        /// <param name="row">Row</param>
        /// <param name="maxWidth">Max width in points.  Float.MaxValue is all text measured on one line.</param>
        /// <returns>Returns the required area with a size in points</returns>
        internal static SizeF MeasureStringPoints(Style style, Report report, object item, TypeCode typeCode, Row row, float maxWidth)
        {
            string text = Style.GetFormatedString(report, style, row, item, typeCode);
            return MeasureStringPoints(style.GetRecursiveStyleInfo(report, row, false), text, maxWidth, float.MaxValue);
        }

        internal static SizeF MeasureStringPoints(StyleInfo styleInfo, string text, float maxWidth, float maxHeight)
        {
            Size size = MeasureString(styleInfo, text, maxWidth, maxHeight);    // Measure in WPF points

            // Convert to actual points
            double width = RSize.ConvertDouble((double)size.Width, RSizeUnit.WpfUnits, RSizeUnit.Points);
            double height = RSize.ConvertDouble((double)size.Height, RSizeUnit.WpfUnits, RSizeUnit.Points);
            // In tb_rl text runs down the page, so the measured text height becomes the box width
            // and the text width becomes the box height, before padding is added.
            if (styleInfo.WritingMode == WritingModeEnum.tb_rl)
            {
                // Each side is rounded up to a whole point, so the area is never smaller than the
                // measured text plus padding.
                return new SizeF(
                    (float)Math.Ceiling(height + styleInfo.PaddingLeft + styleInfo.PaddingRight),
                    (float)Math.Ceiling(width + styleInfo.PaddingTop + styleInfo.PaddingBottom));
            }
            else
            {
                return new SizeF(
                    (float)Math.Ceiling(width + styleInfo.PaddingLeft + styleInfo.PaddingRight),
                    (float)Math.Ceiling(height + styleInfo.PaddingTop + styleInfo.PaddingBottom));
            }
        }

        /// <summary>
        /// Measure text size using report defaults in points
        /// </summary>
        /// <param name="report">Report</param>
        /// <param name="obj">Object item</param>
        /// <param name="type">Type code</param>
        /// <param name="row">Row</param>
        /// <param name="maxWidth">Max width in points.  Float.MaxValue is all text measured on one line.</param>
        /// <returns>Returns the required area with a size in points</returns>
        internal static SizeF MeasureStringDefaultsPoints(Report report, object obj, TypeCode type, Row row, float maxWidth)
        {
            string text = Style.GetFormatedString(report, null, row, obj, type);
            StyleInfo styleInfo = new StyleInfo();
            // Get default style from element properties
            styleInfo.InitDefaultValueForInheritedValue(false);
            return MeasureStringPoints(styleInfo, text, maxWidth, float.MaxValue);
        }

        internal static SizeF MeasureStringWpf(StyleInfo styleInfo, string text, float maxWidth, float maxHeight)
        {
            double maxTextWidth = 0.0;
            double maxTextHeight = 0.0;
            Size size;
            if (FlowDocumentHelper.TryGetFlowDocument(text, out FlowDocument flowDoc))
            {
                ApplyStyleToFlowDocument(styleInfo, flowDoc);
                // Flow documents take NaN as unbounded, so float.MaxValue turns into NaN on this
                // path. The plain text path below leaves 0 instead, and MeasureString treats 0 as
                // no limit.
                maxTextWidth = (maxWidth == float.MaxValue) ? double.NaN : Math.Min(MaxTextSizeValue, (double)maxWidth);
                maxTextHeight = (maxHeight == float.MaxValue) ? double.NaN : Math.Min(MaxTextSizeValue, (double)maxHeight);
                size = FlowDocumentHelper.CalculateExtents(flowDoc, maxTextWidth, maxTextHeight);
            }
            else
            {
                if (maxWidth != float.MaxValue)
                {
                    maxTextWidth = (double)Math.Min(maxWidth, MaxTextSizeValue);
                }
                if (maxHeight != float.MaxValue)
                {
                    maxTextHeight = (double)Math.Min(maxHeight, MaxTextSizeValue);
                }

                size = MeasureString(styleInfo, text, maxTextWidth, maxTextHeight);
            }

            return new SizeF((float)size.Width, (float)size.Height);
        }

        /// <summary>
        /// Render a flow document into a frozen drawing, taking padding and writing mode into account
        /// </summary>
        /// <param name="style">Style info</param>
        /// <param name="flowDoc">Flow document to render</param>
        /// <param name="widthPts">Width in points, NaN for unbounded</param>
        /// <param name="heightPts">Height in points, NaN for unbounded</param>
        /// <returns>Frozen drawing</returns>
        public static Drawing RenderFlowDocument(StyleInfo style, FlowDocument flowDoc, float widthPts, float heightPts)
        {
            double width;
            // NaN stays unbounded. A finite size loses its padding before it is turned into WPF
            // units, so the document lays out in the content area only.
            if (float.IsNaN(widthPts))
                width = double.NaN;
            else
                width = RSize.ConvertDouble(widthPts - style.PaddingLeft - style.PaddingRight, RSizeUnit.Points, RSizeUnit.WpfUnits);

            double height;
            if (float.IsNaN(heightPts))
                height = double.NaN;
            else
                height = RSize.ConvertDouble(heightPts - style.PaddingTop - style.PaddingBottom, RSizeUnit.Points, RSizeUnit.WpfUnits);

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                bool rotated;
                double textWidth;
                double textHeight;
                if (style.WritingMode == WritingModeEnum.tb_rl)
                {
                    // Vertical text: the text runs along the height
                    textWidth = height;
                    textHeight = width;
                    rotated = true;
                    // The translate is pushed first and the rotation second, so the content is
                    // rotated 90 degrees clockwise about the origin and then moved right by the
                    // box width. The rotated text then fills the box from its top-right corner.
                    dc.PushTransform(new TranslateTransform(width, 0.0));
                    dc.PushTransform(new RotateTransform(90.0));
                }
                else
                {
                    textWidth = width;
                    textHeight = height;
                    rotated = false;
                }

                ApplyStyleToFlowDocument(style, flowDoc);
                FlowDocumentHelper.RenderFlowDocument(dc, flowDoc, textWidth, textHeight);

                // The two transforms pushed above must be popped here; an unbalanced stack would
                // affect anything drawn later on the same context.
                if (rotated)
                {
                    dc.Pop();
                    dc.Pop();
                }
            }

            Drawing drawing = visual.Drawing;
            // An empty document can leave the visual with no drawing. An empty geometry drawing is
            // put in its place, so callers always get a non-null frozen Drawing.
            if (drawing == null)
            {
                drawing = new GeometryDrawing() { Geometry = new RectangleGeometry() };
            }
            drawing.Freeze();
            return drawing;
        }

        /// <summary>
        /// Apply the style info to the flow document, only where the document has not set the property itself
        /// </summary>
        /// <param name="style">Style info</param>
        /// <param name="flowDoc">Flow document</param>
        public static void ApplyStyleToFlowDocument(StyleInfo style, FlowDocument flowDoc)
        {
            // Reading and writing dependency properties needs the thread that owns the document;
            // this throws early if it is called from another thread.
            flowDoc.VerifyAccess();
            Typeface typeface = TypefaceFromStyleInfo(style);
            double pixelFontSize = WpfEmSizeFromStyleInfo(style);
            SetEmptyDependencyProperty(flowDoc, FlowDocument.FontFamilyProperty, typeface.FontFamily);
            SetEmptyDependencyProperty(flowDoc, FlowDocument.FontStyleProperty, typeface.Style);
            SetEmptyDependencyProperty(flowDoc, FlowDocument.FontWeightProperty, typeface.Weight);
            SetEmptyDependencyProperty(flowDoc, FlowDocument.FontStretchProperty, typeface.Stretch);
            SetEmptyDependencyProperty(flowDoc, FlowDocument.FontSizeProperty, pixelFontSize);

            if (IsDependencyPropertyEmpty(flowDoc, FlowDocument.FlowDirectionProperty))
            {
                // Only LTR and RTL set a direction; any other value leaves the document's
                // inherited direction unchanged.
                switch (style.Direction)
                {
                    case DirectionEnum.LTR:
                        flowDoc.FlowDirection = FlowDirection.LeftToRight;
                        break;

                    case DirectionEnum.RTL:
                        flowDoc.FlowDirection = FlowDirection.RightToLeft;
                        break;
                }
            }

            TextDecorationCollection textDecorations = WpfTextDecorationFromStyleInfo(style);
            if (textDecorations != null)
            {
                // Decorations are not a FlowDocument property, so they go onto each top-level
                // Paragraph that has no decoration of its own. Other block types, and paragraphs
                // nested inside them, are left alone.
                foreach (Block block in flowDoc.Blocks)
                {
                    Paragraph paragraph = block as Paragraph;
                    if (paragraph != null && IsDependencyPropertyEmpty(paragraph, Paragraph.TextDecorationsProperty))
                    {
                        paragraph.TextDecorations = textDecorations;
                    }
                }
            }

            if (IsDependencyPropertyEmpty(flowDoc, FlowDocument.TextAlignmentProperty))
            {
                switch (style.TextAlign)
                {
                    case TextAlignEnum.Left:

                    case TextAlignEnum.General:
                        flowDoc.TextAlignment = TextAlignment.Left;
                        break;

                    case TextAlignEnum.Center:
                        flowDoc.TextAlignment = TextAlignment.Center;
                        break;

                    case TextAlignEnum.Right:
                        flowDoc.TextAlignment = TextAlignment.Right;
                        break;
                }
            }

            if (IsDependencyPropertyEmpty(flowDoc, FlowDocument.ForegroundProperty))
            {
                flowDoc.Foreground = (Brush)WpfHelperBase.GetCachedBrush(style.Color.R, style.Color.G, style.Color.B, style.Color.A);
            }
        }

        internal static Size MeasureString(StyleInfo styleInfo, string text, double maxWidth, double maxHeight)
        {
            Typeface typeface = TypefaceFromStyleInfo(styleInfo);
            double pixelFontSize = WpfEmSizeFromStyleInfo(styleInfo);
            // A width of 0 or less means no wrapping; the text is measured on one line.
            bool tryMeasure = maxWidth > 0;

            double lineHeightDelta = 0.0;
            // Shrink-to-fit search runs only when no width limit is given but a height limit is;
            // with a positive width the text is wrapped at that width instead.
            bool tryShrink = !(maxWidth > 0) && maxHeight > 0;
            FormattedText ft = new FormattedText(    // Create a formattedtext we can use to measure
                text,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                typeface,
                pixelFontSize,
                Brushes.Black,
                WpfHelperBase.PagePixelsPerDip);
            // With trimming off, an over-long string is measured in full instead of being cut
            // short with an ellipsis.
            ft.Trimming = TextTrimming.None;    // Don't show "...  If we get a big string, we really want to see it

            if (tryMeasure)
            {
                ft.MaxTextWidth = Math.Min(maxWidth, MaxTextSizeValue);

                if (styleInfo.HasLineHeight)
                {
                    double b0 = ft.Baseline;
                    ft.LineHeight = WpfFromPoints(styleInfo.LineHeight);    // Make sure its at least the requested LineSpacing
                    double b1 = ft.Baseline;
                    // The delta is the old baseline minus the new one, so a taller line height
                    // gives a negative value and the returned height shrinks by that shift.
                    lineHeightDelta = b0 - b1;  
                }
            }

            // For shrink to fit we do a search to make the text fit
            // ASSUMES that Width is proportional to font height; good enough approximation
            if (tryShrink)
            {
                double targetHeight = maxHeight;
                // The search starts only if the unwrapped text is already shorter than the target
                // height; otherwise the single-line size is returned unchanged.
                if (ft.Height < targetHeight)
                {
                    // bury height down to the maxHeight
                    double w, h;
                    // Binary-style search on the wrap width: start at half the single-line width
                    // and step by a quarter, halving the step each pass. With a width of 400 the
                    // probes start at 200, then move by 100, 50, 25 and so on until the step drops
                    // to 1 or less.
                    double fraction = 0.25;
                    double mtw = w = ft.Width;
                    double mth = h = ft.Height;
                    double w0 = w * fraction;
                    double w1 = w * 0.5;
                    while (w0 > 1)
                    {
                        ft.MaxTextWidth = w1;
                        // A probe that still fits under the target height is recorded as the best
                        // result so far, and the next probe is narrower; a probe that is too tall
                        // makes the next probe wider.
                        if (ft.Height < targetHeight)
                        {
                            mtw = w = ft.Width;
                            mth = h = ft.Height;
                            w1 -= w0;
                        }
                        else
                        {
                            w1 += w0;
                        }

                        // cut the fractional width in half
                        w0 *= 0.5;
                    }
                    // whats left is an approx height
                    return new Size(mtw, mth);
                }
            }

            return new Size(ft.Width, ft.Height + lineHeightDelta);
        }

        /// <summary>
        /// Measures the text on one line, with no limit to its size.
        /// </summary>
        internal static Size MeasureTextBox(StyleInfo styleInfo, string text)
        {
            return MeasureTextBox(styleInfo, text, 0, 0);
        }

        /// <summary>
        /// Measure a html-free string within a text box.
        /// Same as MeasureString excepts deals with writing mode
        /// </summary>
        internal static Size MeasureTextBox(StyleInfo styleInfo, string text, double maxWidth, double maxHeight)
        {
            // Every mode other than lr_tb is handled as vertical, so the width limit and the
            // height limit swap roles.
            var horizontal = styleInfo.WritingMode == WritingModeEnum.lr_tb;

            double maxTextSize = horizontal ? maxWidth : maxHeight;
            double maxPerpendicularSize = horizontal ? maxHeight : maxWidth;

            var size = MeasureString(styleInfo, text, maxTextSize, maxPerpendicularSize);

            if (horizontal)
            {
                return new Size(
                    size.Width + WpfFromPoints(styleInfo.PaddingLeft) + WpfFromPoints(styleInfo.PaddingRight),
                    size.Height + WpfFromPoints(styleInfo.PaddingTop) + WpfFromPoints(styleInfo.PaddingBottom));
            }

            // For vertical, notice width is the text height
            // and height (i.e. total textbox height) is the text width
            return new Size(
                size.Height + WpfFromPoints(styleInfo.PaddingLeft) + WpfFromPoints(styleInfo.PaddingRight),
                size.Width + WpfFromPoints(styleInfo.PaddingTop) + WpfFromPoints(styleInfo.PaddingBottom));
        }

        /// <summary>
        /// Convert Points to WPF (1/96 vs 1/72 units)
        /// </summary>
        /// <param name="points">Points</param>
        /// <returns>WPF Units</returns>
        public static double WpfFromPoints(float points)
        {
            // Example: 12 points is 12 * 96 / 72 = 16 WPF units.
            return (double)points * 96.0 / 72.0;
        }
        #endregion

        #region Internal

        /// <summary>
        /// Re-render the pageItems to a single .png image;
        /// </summary>
        /// <param name="pageItems">Contains all the pageItems to render</param>
        /// <param name="pngStream">The stream which will contain the .png image file (after all the pageItems have been rendered to it).</param>
        internal static void PageItemsToPng(IPageItemRasterizer pageRenderer, IEnumerable<PageItem> pageItems, System.IO.Stream pngStream)
        {
            if (pageRenderer == null)
                throw new ArgumentNullException(EngineResourceHelper.GetResourceString("RDLEngine_WpfHelper_PageRenderer"));

            // The scale is 1.0, so one WPF unit maps to one pixel. A null bitmap writes nothing to
            // the stream, and the stream is left open for the caller.
            BitmapSource bitmapSource = pageRenderer.RasterizePageItems(pageItems, 1.0);
            if (bitmapSource != null)
            {
                PngBitmapEncoder bitMapEncoder = new PngBitmapEncoder();
                bitMapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                bitMapEncoder.Save(pngStream);
            }
        }

        public static string ParseHtml(string htmlText)
        {
            PageTextHtmlLexer lexer = new PageTextHtmlLexer(htmlText);
            List<string> tokens = lexer.Lex();
            bool firstTime = true;
            bool whiteIn = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string tk in tokens)
            {
                // Tag tokens start with the lexer's HTMLCMD marker. Only the first ten characters
                // after that marker are upper-cased and checked.
                if (tk[0] == PageTextHtmlLexer.HTMLCMD)
                {
                    string stag = tk.Substring(1,Math.Min((tk.Length - 1),10)).ToUpper(CultureInfo.InvariantCulture);
                    // Opening and closing paragraph tags both start a new line before the next
                    // text and drop any pending whitespace.
                    if (stag.StartsWith("<P", StringComparison.Ordinal))
                    {
                        firstTime = true;
                        whiteIn = false;
                    }
                    else if (stag.StartsWith("</P",StringComparison.Ordinal))
                    {
                        firstTime = true;
                        whiteIn = false;
                    }
                }
                else if (tk == PageTextHtmlLexer.WHITESPACE)
                {    //White space (output a space or maybe two)
                    // Whitespace at the start of a paragraph is dropped. Later whitespace
                    // collapses into one pending space that is put before the next text token.
                    if (!firstTime)
                        whiteIn = true;
                    continue;
                }
                else if (tk == PageTextHtmlLexer.EOF) // End of file token
                    continue;
                else
                {
                    if (firstTime && sb.Length > 0)
                        sb.AppendLine();

                    string t;
                    // After whitespace, a lone non-breaking space becomes two spaces; without
                    // whitespace it becomes one.
                    if (tk == PageTextHtmlLexer.NBSP.ToString())
                        t = whiteIn ? "  " : " "; // its converted to a space below
                    else
                        t = whiteIn ? " " + tk : tk;

                    t = t.Replace(PageTextHtmlLexer.NBSP, ' ');  // convert all nbsp's to space
                    t = t.Replace("\r\n", " ");                  // when concaternating don't want CRLF
                    whiteIn = false;
                    firstTime = false;
                    sb.Append(t);
                    continue;
                }
            }
            return sb.ToString();
        }

        public static void ParseHtmlForOperatorData(string htmlText, List<string> firstOperators, List<string> secondOperators, List<string> descriptions)
        {
            PageTextHtmlLexer lexer = new PageTextHtmlLexer(htmlText);
            List<string> tokens = lexer.Lex();
            bool anyText = false;
            bool whiteIn = false;
            bool b = false;
            int listType = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string tk in tokens)
            {
                if (tk[0] == PageTextHtmlLexer.HTMLCMD)
                {
                    string stag = tk.Substring(1, Math.Min((tk.Length - 1), 10)).ToUpper(CultureInfo.InvariantCulture);
                    // The trailing space in "<LI " means only list items with attributes start a
                    // new entry; a bare "<LI>" tag does not match.
                    if (stag.StartsWith("<LI ", StringComparison.Ordinal))
                    {
                        anyText = true;
                        whiteIn = false;
                        b = false;
                        listType = 0;
                    }
                    else if (stag.StartsWith("</LI>", StringComparison.Ordinal))
                    {
                        // secondOperators is padded so that each list item adds one entry, keeping
                        // it index-aligned with firstOperators when the item had no second bold
                        // run.
                        if (secondOperators.Count < firstOperators.Count)
                            secondOperators.Add(string.Empty);

                        string ds = sb.ToString();
                        // The description is the text after the last hyphen, skipping the hyphen
                        // and one following character. A start past the end of the text is held at
                        // the end, which gives an empty description.
                        int indx = ds.LastIndexOf("-");
                        ds = ds.Substring(Math.Min(indx + 2, ds.Length));
                        descriptions.Add(ds);

                        sb = new System.Text.StringBuilder();
                        anyText = false;
                        whiteIn = false;
                        b = false;
                        listType = 0;
                    }
                    else if (stag.StartsWith("<B>", StringComparison.Ordinal))
                    {
                        // Bold runs are counted per list item: text in the first bold run goes to
                        // firstOperators and text in the second goes to secondOperators. Later
                        // bold runs are only added to the description.
                        if (anyText)
                        {
                            listType++;
                            b = true;
                        }
                    }
                    else if (stag.StartsWith("</B>", StringComparison.Ordinal))
                    {
                        if (anyText)
                            b = false;
                    }
                }
                else if (tk == PageTextHtmlLexer.WHITESPACE)
                {    //White space 
                    if (anyText)
                        whiteIn = true;
                    continue;
                }
                else if (tk == PageTextHtmlLexer.EOF) // End of file token
                    continue;
                else
                {
                    if (anyText)
                    {
                        string t;
                        if (tk == PageTextHtmlLexer.NBSP.ToString())
                            t = whiteIn ? "  " : " "; // its converted to a space below
                        else
                            t = whiteIn ? " " + tk : tk;

                        t = t.Replace(PageTextHtmlLexer.NBSP, ' ');  // convert all nbsp's to space

                        if (b)
                        {
                            if (listType == 1)
                                firstOperators.Add(t);
                            else if (listType == 2)
                                secondOperators.Add(t);
                        }

                        whiteIn = false;
                        sb.Append(t);
                    }
                    continue;
                }
            }
            return;
        }

        /// <summary>
        /// If current value is not set, set to value.
        /// Only use this for DependencyProperties that use remote inheritance
        /// </summary>
        private static void SetEmptyDependencyProperty(DependencyObject obj, DependencyProperty prop, object value)
        {
            // ReadLocalValue ignores inherited and styled values, so a value the document set for
            // itself is kept. A value that is only inherited is still overwritten.
            if (obj.ReadLocalValue(prop) == DependencyProperty.UnsetValue)
            {
                obj.SetValue(prop, value);
            }
        }

        /// <summary>
        /// Returns true if the object's dependency property has not been set.
        /// </summary>
        private static bool IsDependencyPropertyEmpty(DependencyObject obj, DependencyProperty prop)
        {
            return obj.ReadLocalValue(prop) == DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Adjust a rectangular region to take rotation into account. Used during
        /// custom layout for fixed-size rotated items. The initial position 'boundsPoints' is
        /// the position in parent's coordinate for the item based on its unrotated size. After
        /// rotation operator, we find arbitrarily oriented rectangle. To encompass this rectangle
        /// we'll involve more parent space, and thus the return value liekly shrinks the x,y,w,h.
        /// </summary>
        public static Rect AdjustParentArrangedRect(double angle, Rect boundsPoints)
        {
            double x = boundsPoints.X;
            double y = boundsPoints.Y;
            double w = boundsPoints.Width;
            double h = boundsPoints.Height;

            if (AdjustParentArrangedRectInternal(angle, ref x, ref y, ref w, ref h))
            {
                return new Rect(x, y, w, h);
            }
            else
            {
                return boundsPoints;
            }
        }

        /// <summary>
        /// Adjust a rectangular region to take rotation into account. Used during
        /// custom layout for fixed-size rotated items. The initial position 'boundsPoints' is
        /// the position in parent's coordinate for the item based on its unrotated size. After
        /// rotation operator, we find arbitrarily oriented rectangle. To encompass this rectangle
        /// we'll involve more parent space, and thus the return value liekly shrinks the x,y,w,h.
        /// </summary>
        private static bool AdjustParentArrangedRectInternal(double angle, ref double x, ref double y, ref double width, ref double height)
        {
            // The angle is snapped down to a multiple of 90 degrees. Example: 100 gives (460 / 90)
            // = 5, and 5 % 4 = 1, which is 90 degrees. Angles below -360 give a negative index,
            // which matches no case and still reports that an adjustment is needed.
            int anglei = (int)((angle + 360) / 90) % 4;
            bool needadjustment = true;
            switch (anglei)
            {
                case (0): // 0 degrees of rotation
                    needadjustment = false;
                    break;
                case (1): // 90 degrees of clockwise rotation
                    // For a 90 degree turn the origin moves to the right edge and width and height
                    // swap, so the rotated shape keeps the same parent area.
                    x += width;
                    (width, height) = (height, width);
                    break;
                case (2): // 180 degrees of clockwise rotation
                    x += width;
                    y += height;
                    break;
                case (3): // 270 degrees of clockwise rotation
                    y += height;
                    (width, height) = (height, width);
                    break;
            }
            return needadjustment;
        }
        #endregion


        /// <summary>
        /// Measure and split PageText.Text (even if its html) into lines, not to exceed the width and height.
        /// NOTE: Height is calculated by multiplying the LineHeight by the number of lines and 
        /// this product is what should be compared with the PageText.H to determine if the text will fit within the PageText frame.
        /// </summary>
        /// <param name="pageText">PageText</param>
        /// <param name="lines">Line output</param>
        /// <param name="lineWidths">Line width output</param>
        /// <returns>True if the total number of lines will exceed PageText.H (in points)</returns>
        internal static bool MeasureAndSplitString(PageText pageText, out string[] lines, out float[] lineWidths)
        {
            if (pageText.HtmlParent != null)
            {   // if HTML is involved then its a definite no need to split lines
                return UnprocessedSplitText(pageText, out lines, out lineWidths);
            }

            // Calculate Width of frame we should use for wrapping
            float width = 0;    // Width of frame in points
            float height = 0;   // Height of frame in points
            StyleInfo si = pageText.SI;
            // A content angle takes the content extent in place of the item size. Writing modes
            // other than lr_tb and tb_rl leave width and height at 0.
            if (pageText.ContentAngle.HasValue)
            {
                width = pageText.ContentExtent.Width - (si.PaddingLeft + si.PaddingRight);
                height = pageText.ContentExtent.Height - (si.PaddingTop + si.PaddingBottom);
            }
            else
            {
                if (pageText.SI.WritingMode == WritingModeEnum.lr_tb)
                {
                    width = pageText.W - (si.PaddingLeft + si.PaddingRight);
                    height = pageText.H - (si.PaddingTop + si.PaddingBottom);
                }
                else if (pageText.SI.WritingMode == WritingModeEnum.tb_rl)
                {
                    width = pageText.H - (si.PaddingTop + si.PaddingBottom);
                    height = pageText.W - (si.PaddingLeft + si.PaddingRight);
                }
            }

            // Fix up width
            if (width <= 0)
                width = 1;  // set width to 1 
            double width_WpfUnits = RSize.ConvertDouble(width, RSizeUnit.Points, RSizeUnit.WpfUnits);

            List<string> results = null;
            List<double> resultWidths = null;
            if (WpfTextFormatter.TrySplitMultiLineText(pageText, width_WpfUnits, out results, out resultWidths))
            {
                // convert results back to points
                List<float> lineWidthsList = new List<float>(resultWidths.Count);

                foreach (double resultWidth in resultWidths)
                {
                    // A hundredth of a point is added to each line width, so a line drawn at
                    // exactly its measured width does not wrap again because of rounding.
                    lineWidthsList.Add(RSize.Convert(resultWidth, RSizeUnit.WpfUnits, RSizeUnit.Points) + 0.01f);
                }
                lines = results.ToArray();
                lineWidths = lineWidthsList.ToArray();
                
                // Determine if it'll fit (using line spacing)
                LineSpacingFromStyleInfo(si, out float lineSpacing, out float baselineAdjustment);
                // The text overflows when the line count times the line spacing, less the baseline
                // adjustment, is taller than the frame. Example: 3 lines at 11.5 with an
                // adjustment of -2.5 need 37 points.
                return ((float)results.Count *lineSpacing) - baselineAdjustment > height;
            }
            else
            {   // failed, so just jam back in
                return UnprocessedSplitText(pageText, out lines, out lineWidths);
            }
        }

        private static bool UnprocessedSplitText(PageText pageText, out string[] lines, out float[] widths)
        {
            // The whole text becomes a single line as wide as the item. It is reported as
            // overflowing unless the item is marked NoClip.
            lines = new string[] { pageText.Text };
            widths = new float[] { pageText.W };
            return !pageText.NoClip;
        }

        /// <summary>
        /// The shared frozen brush of the colour.
        /// </summary>
        public static SolidColorBrush GetCachedBrush(byte r, byte g, byte b, byte a)
        {
            return WpfHelperBase.GetCachedBrush(r, g, b, a);
        }

        /// <summary>The drawing as PNG data (see the system helpers' WpfHelper).</summary>
        public static byte[] DrawingToBitmapData(Drawing drawing, int width, int height)
        {
            return SystemHelper.WpfHelper.DrawingToBitmapData(drawing, width, height);
        }

        /// <summary>
        /// An arc segment as the ellipse it lies on: centre, radii, rotation, and the start and
        /// sweep angles, measured clockwise from the x axis as y grows downwards.
        /// </summary>
        public sealed class ArcParameters
        {
            public Point Center { get; internal set; }
            public Size Radii { get; internal set; }
            public double RotationDegrees { get; internal set; }
            public double StartAngleDegrees { get; internal set; }
            public double SweepAngleDegrees { get; internal set; }

            /// <summary>The bounds of the unrotated ellipse.</summary>
            public Rect EllipseBounds
            {
                get { return new Rect(Center.X - Radii.Width, Center.Y - Radii.Height, 2 * Radii.Width, 2 * Radii.Height); }
            }

            /// <summary>
            /// Points along the arc from its start to its end, at most the step (radians) apart.
            /// </summary>
            public Point[] Approximate(double radianStep)
            {
                double start = StartAngleDegrees * Math.PI / 180.0;
                double sweep = SweepAngleDegrees * Math.PI / 180.0;
                int steps = radianStep > 0 ? Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / radianStep)) : 1;
                double phi = RotationDegrees * Math.PI / 180.0;
                double cosPhi = Math.Cos(phi);
                double sinPhi = Math.Sin(phi);
                Point[] points = new Point[steps + 1];
                for (int i = 0; i <= steps; i++)
                {
                    double angle = start + sweep * i / steps;
                    double x = Radii.Width * Math.Cos(angle);
                    double y = Radii.Height * Math.Sin(angle);
                    points[i] = new Point(Center.X + cosPhi * x - sinPhi * y, Center.Y + sinPhi * x + cosPhi * y);
                }
                return points;
            }
        }

        /// <summary>
        /// Turns an arc segment, drawn from the start point, into its ellipse and angles (the
        /// end-point to centre conversion of SVG arcs); radii too small to reach the end point are
        /// scaled up, and a zero radius gives a straight line as a zero-sized arc.
        /// </summary>
        public static ArcParameters ArcSegmentToArc(Point start, ArcSegment arc)
        {
            Point end = arc.Point;
            double rx = Math.Abs(arc.Size.Width);
            double ry = Math.Abs(arc.Size.Height);
            double phi = arc.RotationAngle * Math.PI / 180.0;
            double cosPhi = Math.Cos(phi);
            double sinPhi = Math.Sin(phi);
            if (rx == 0 || ry == 0 || start == end)
            {
                double lineAngle = Math.Atan2(end.Y - start.Y, end.X - start.X) * 180.0 / Math.PI;
                return new ArcParameters
                {
                    Center = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2),
                    Radii = new Size((start - end).Length / 2, 0),
                    RotationDegrees = lineAngle,
                    StartAngleDegrees = 180,
                    SweepAngleDegrees = -180
                };
            }

            double dx = (start.X - end.X) / 2;
            double dy = (start.Y - end.Y) / 2;
            double x1 = cosPhi * dx + sinPhi * dy;
            double y1 = -sinPhi * dx + cosPhi * dy;
            double lambda = (x1 * x1) / (rx * rx) + (y1 * y1) / (ry * ry);
            if (lambda > 1)
            {
                double scale = Math.Sqrt(lambda);
                rx *= scale;
                ry *= scale;
            }
            double numerator = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
            double denominator = rx * rx * y1 * y1 + ry * ry * x1 * x1;
            double factor = Math.Sqrt(Math.Max(0, numerator / denominator));
            bool clockwise = arc.SweepDirection == SweepDirection.Clockwise;
            if (arc.IsLargeArc == clockwise)
                factor = -factor;
            double cx1 = factor * rx * y1 / ry;
            double cy1 = -factor * ry * x1 / rx;
            Point center = new Point(cosPhi * cx1 - sinPhi * cy1 + (start.X + end.X) / 2, sinPhi * cx1 + cosPhi * cy1 + (start.Y + end.Y) / 2);

            double startAngle = Math.Atan2((y1 - cy1) / ry, (x1 - cx1) / rx);
            double endAngle = Math.Atan2((-y1 - cy1) / ry, (-x1 - cx1) / rx);
            double sweep = endAngle - startAngle;
            if (clockwise && sweep < 0)
                sweep += 2 * Math.PI;
            else if (!clockwise && sweep > 0)
                sweep -= 2 * Math.PI;

            return new ArcParameters
            {
                Center = center,
                Radii = new Size(rx, ry),
                RotationDegrees = arc.RotationAngle,
                StartAngleDegrees = startAngle * 180.0 / Math.PI,
                SweepAngleDegrees = sweep * 180.0 / Math.PI
            };
        }
    }
}
