using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The resolved style of one item on a page: every style value with its expressions
    /// evaluated. A new StyleInfo holds "Inherited" in each enumerated value until it is resolved
    /// against its container or InitDefaultValueForInheritedValue gives the defaults.
    /// </summary>
    [Serializable]
    public class StyleInfo : ICloneable
    {
        internal const float DefaultFontSize = 10f;
        internal const string DefaultFontFamily = "Arial";

        public StyleInfo()
        {
            BColorLeft = BColorRight = BColorTop = BColorBottom = BColorDefault = Color.Black;
            BStyleLeft = BStyleRight = BStyleTop = BStyleBottom = BStyleDefault = BorderStyleEnum.Inherited;
            BWidthLeft = BWidthRight = BWidthTop = BWidthBottom = BWidthDefault = 1f;
            BackgroundColor = Color.Empty;
            BackgroundGradientType = BackgroundGradientTypeEnum.Inherited;
            BackgroundGradientEndColor = Color.Empty;
            BackgroundImageRepeat = BackgroundRepeat.Inherited;
            BackgroundImageAlignment = ImageAlignment.Inherited;
            BackgroundImageSource = StyleBackgroundImageSourceEnum.None;
            FontStyle = FontStyleEnum.Inherited;
            FontFamily = DefaultFontFamily;
            FontSize = DefaultFontSize;
            FontWeight = FontWeightEnum.Inherited;
            TextDecoration = TextDecorationEnum.Inherited;
            TextAlign = TextAlignEnum.Inherited;
            VerticalAlign = VerticalAlignEnum.Inherited;
            Color = Color.Black;
            WritingMode = WritingModeEnum.Inherited;
            Direction = DirectionEnum.LTR;
            UnicodeBiDirectional = UnicodeBiDirectionalEnum.Inherited;
            Calendar = CalendarEnum.Gregorian;
            PatternType = PatternTypeEnum.None;
        }

        /// <summary>
        /// A style with the default of each inherited value, as a page text outside any report
        /// item takes it.
        /// </summary>
        public static StyleInfo CreateDefault(bool resetWritingMode)
        {
            StyleInfo styleInfo = new StyleInfo();
            styleInfo.InitDefaultValueForInheritedValue(resetWritingMode);
            return styleInfo;
        }

        #region Borders
        public Color BColorLeft { get; set; }
        public Color BColorRight { get; set; }
        public Color BColorTop { get; set; }
        public Color BColorBottom { get; set; }
        public Color BColorDefault { get; set; }
        public BorderStyleEnum BStyleLeft { get; set; }
        public BorderStyleEnum BStyleRight { get; set; }
        public BorderStyleEnum BStyleTop { get; set; }
        public BorderStyleEnum BStyleBottom { get; set; }
        public BorderStyleEnum BStyleDefault { get; set; }
        public float BWidthLeft { get; set; }
        public float BWidthRight { get; set; }
        public float BWidthTop { get; set; }
        public float BWidthBottom { get; set; }
        public float BWidthDefault { get; set; }
        #endregion

        #region Background
        public Color BackgroundColor { get; set; }
        public BackgroundGradientTypeEnum BackgroundGradientType { get; set; }
        public Color BackgroundGradientEndColor { get; set; }

        /// <summary>
        /// The background image placed on the page with the item, or null.
        /// </summary>
        public PageImage BackgroundImage { get; set; }

        public StyleBackgroundImageSourceEnum BackgroundImageSource { get; set; }
        public byte[] BackgroundImageData { get; set; }
        public ImageFormat BackgroundImageFormat { get; set; }
        public BackgroundRepeat BackgroundImageRepeat { get; set; }
        public ImageAlignment BackgroundImageAlignment { get; set; }

        /// <summary>
        /// Null while the value is to come from the container.
        /// </summary>
        public bool? NullableBackgroundImageDisplayWholeTiles { get; set; }

        public bool BackgroundImageDisplayWholeTiles
        {
            get { return NullableBackgroundImageDisplayWholeTiles.GetValueOrDefault(); }
            set { NullableBackgroundImageDisplayWholeTiles = value; }
        }

        public PatternTypeEnum PatternType { get; set; }
        #endregion

        #region Text
        public FontStyleEnum FontStyle { get; set; }
        public string FontFamily { get; set; }

        /// <summary>
        /// The size of the font, in points.
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// The font size, in points, that replaces the style's own for one item (its text drawn
        /// smaller or larger than the style says); null where there is none.
        /// </summary>
        public float? FontSizeOverride { get; private set; }

        public bool HasFontSizeOverride => FontSizeOverride.HasValue;

        /// <summary>Draws the item's text at this size from now on, whatever the style says.</summary>
        public void SetFontSizeOverride(float fontSize)
        {
            FontSizeOverride = fontSize;
            FontSize = fontSize;
        }

        public FontWeightEnum FontWeight { get; set; }
        public string Format { get; set; }
        public TextDecorationEnum TextDecoration { get; set; }
        public TextAlignEnum TextAlign { get; set; }
        public VerticalAlignEnum VerticalAlign { get; set; }
        public Color Color { get; set; }
        public float PaddingLeft { get; set; }
        public float PaddingRight { get; set; }
        public float PaddingTop { get; set; }
        public float PaddingBottom { get; set; }

        /// <summary>
        /// The height of a line, in points; meaningful only when HasLineHeight.
        /// </summary>
        public float LineHeight { get; set; }

        public bool HasLineHeight { get; set; }
        public DirectionEnum Direction { get; set; }
        public WritingModeEnum WritingMode { get; set; }
        public string Language { get; set; }
        public UnicodeBiDirectionalEnum UnicodeBiDirectional { get; set; }
        public CalendarEnum Calendar { get; set; }
        public string NumeralLanguage { get; set; }
        public int NumeralVariant { get; set; }
        #endregion

        /// <summary>
        /// The image format a MIME type names, or the default one for a type not known.
        /// </summary>
        public static ImageFormat GetImageFormat(string mimeType, ImageFormat defaultFormat)
        {
            return string.IsNullOrWhiteSpace(mimeType) ? defaultFormat : ImageHelper.GetImageFormat(mimeType.Trim()) ?? defaultFormat;
        }

        /// <summary>
        /// The repeat a BackgroundRepeat value names (case ignored), or the default one.
        /// </summary>
        public static BackgroundRepeat GetBackgroundRepeat(string value, BackgroundRepeat defaultRepeat)
        {
            return Enum.TryParse(value?.Trim(), true, out BackgroundRepeat repeat) ? repeat : defaultRepeat;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Gives every value still marked Inherited its default. With resetWritingMode the
        /// writing mode is set to left-to-right whatever it held.
        /// </summary>
        public void InitDefaultValueForInheritedValue(bool resetWritingMode)
        {
            if (BStyleDefault == BorderStyleEnum.Inherited) BStyleDefault = BorderStyleEnum.None;
            if (BStyleLeft == BorderStyleEnum.Inherited) BStyleLeft = BStyleDefault;
            if (BStyleRight == BorderStyleEnum.Inherited) BStyleRight = BStyleDefault;
            if (BStyleTop == BorderStyleEnum.Inherited) BStyleTop = BStyleDefault;
            if (BStyleBottom == BorderStyleEnum.Inherited) BStyleBottom = BStyleDefault;
            if (BackgroundGradientType == BackgroundGradientTypeEnum.Inherited) BackgroundGradientType = BackgroundGradientTypeEnum.None;
            if (BackgroundImageRepeat == BackgroundRepeat.Inherited) BackgroundImageRepeat = BackgroundRepeat.Repeat;
            if (BackgroundImageAlignment == ImageAlignment.Inherited) BackgroundImageAlignment = ImageAlignment.TopLeft;
            if (FontStyle == FontStyleEnum.Inherited) FontStyle = FontStyleEnum.Normal;
            if (FontWeight == FontWeightEnum.Inherited) FontWeight = FontWeightEnum.Normal;
            if (TextDecoration == TextDecorationEnum.Inherited) TextDecoration = TextDecorationEnum.None;
            if (TextAlign == TextAlignEnum.Inherited) TextAlign = TextAlignEnum.General;
            if (VerticalAlign == VerticalAlignEnum.Inherited) VerticalAlign = VerticalAlignEnum.Top;
            if (UnicodeBiDirectional == UnicodeBiDirectionalEnum.Inherited) UnicodeBiDirectional = UnicodeBiDirectionalEnum.Normal;
            if (resetWritingMode || WritingMode == WritingModeEnum.Inherited) WritingMode = WritingModeEnum.lr_tb;
            if (string.IsNullOrEmpty(FontFamily)) FontFamily = DefaultFontFamily;
            if (FontSize <= 0) FontSize = DefaultFontSize;
        }

        public bool AreBordersAllTheSame()
        {
            return BStyleLeft == BStyleRight && BStyleLeft == BStyleTop && BStyleLeft == BStyleBottom
                && BColorLeft == BColorRight && BColorLeft == BColorTop && BColorLeft == BColorBottom
                && BWidthLeft == BWidthRight && BWidthLeft == BWidthTop && BWidthLeft == BWidthBottom;
        }

        public bool IsFontBold()
        {
            switch (FontWeight)
            {
                case FontWeightEnum.Bold:
                case FontWeightEnum.Bolder:
                case FontWeightEnum.W500:
                case FontWeightEnum.W600:
                case FontWeightEnum.W700:
                case FontWeightEnum.W800:
                case FontWeightEnum.W900:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The GDI font family of the style; a family the system lacks gives Arial, then the
        /// generic sans serif family.
        /// </summary>
        public System.Drawing.FontFamily GetFontFamily()
        {
            foreach (string name in (FontFamily ?? DefaultFontFamily).Split(','))
            {
                try
                {
                    return new System.Drawing.FontFamily(name.Trim().Trim('\''));
                }
                catch (ArgumentException)
                {
                }
            }
            try
            {
                return new System.Drawing.FontFamily(DefaultFontFamily);
            }
            catch (ArgumentException)
            {
                return System.Drawing.FontFamily.GenericSansSerif;
            }
        }

        public System.Windows.Media.FontFamily GetWPFFontFamily()
        {
            return new System.Windows.Media.FontFamily(string.IsNullOrEmpty(FontFamily) ? DefaultFontFamily : FontFamily);
        }

        #region CSS
        /// <summary>
        /// The style as CSS declarations: font, colours, alignment, padding and borders.
        /// </summary>
        public string GetCSS()
        {
            StringBuilder css = new StringBuilder();
            css.AppendFormat(CultureInfo.InvariantCulture, "font-family:{0};font-size:{1}pt;", FontFamily, GetFloatCSS(FontSize));
            if (FontStyle == FontStyleEnum.Italic)
                css.Append("font-style:italic;");
            if (IsFontBold())
                css.Append("font-weight:bold;");
            switch (TextDecoration)
            {
                case TextDecorationEnum.Underline: css.Append("text-decoration:underline;"); break;
                case TextDecorationEnum.Overline: css.Append("text-decoration:overline;"); break;
                case TextDecorationEnum.LineThrough: css.Append("text-decoration:line-through;"); break;
            }
            switch (TextAlign)
            {
                case TextAlignEnum.Center: css.Append("text-align:center;"); break;
                case TextAlignEnum.Right: css.Append("text-align:right;"); break;
                case TextAlignEnum.Left: css.Append("text-align:left;"); break;
            }
            switch (VerticalAlign)
            {
                case VerticalAlignEnum.Middle: css.Append("vertical-align:middle;"); break;
                case VerticalAlignEnum.Bottom: css.Append("vertical-align:bottom;"); break;
                default: css.Append("vertical-align:top;"); break;
            }
            if (!Color.IsEmpty)
                css.AppendFormat("color:{0};", GetColourCSS(Color)[0]);
            if (!BackgroundColor.IsEmpty && BackgroundColor.A != 0)
                css.AppendFormat("background-color:{0};", GetColourCSS(BackgroundColor)[0]);
            if (HasLineHeight)
                css.AppendFormat("line-height:{0}pt;", GetFloatCSS(LineHeight));
            css.AppendFormat("padding:{0}pt {1}pt {2}pt {3}pt;", GetFloatCSS(PaddingTop), GetFloatCSS(PaddingRight), GetFloatCSS(PaddingBottom), GetFloatCSS(PaddingLeft));
            AppendBorderCSS(css, "border-left", BStyleLeft, BWidthLeft, BColorLeft);
            AppendBorderCSS(css, "border-right", BStyleRight, BWidthRight, BColorRight);
            AppendBorderCSS(css, "border-top", BStyleTop, BWidthTop, BColorTop);
            AppendBorderCSS(css, "border-bottom", BStyleBottom, BWidthBottom, BColorBottom);
            if (WritingMode == WritingModeEnum.tb_rl)
                css.Append("writing-mode:tb-rl;");
            if (Direction == DirectionEnum.RTL)
                css.Append("direction:rtl;");
            return css.ToString();
        }

        private static void AppendBorderCSS(StringBuilder css, string edge, BorderStyleEnum style, float width, Color colour)
        {
            if (!IsBorderEdgeVisible(style, width, colour))
                return;
            css.AppendFormat("{0}:{1}pt {2} {3};", edge, GetFloatCSS(width), BorderStyleCSS(style), GetColourCSS(colour)[0]);
        }

        private static string BorderStyleCSS(BorderStyleEnum style)
        {
            switch (style)
            {
                case BorderStyleEnum.WindowInset: return "inset";
                default: return style.ToString().ToLowerInvariant();
            }
        }

        /// <summary>
        /// A length in points as CSS writes it: invariant digits, at most three decimals.
        /// </summary>
        public static string GetFloatCSS(float value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A colour as CSS writes it. A transparent colour gives its opaque form and then the
        /// rgba form, so that readers lacking rgba still draw it.
        /// </summary>
        public static string[] GetColourCSS(Color colour)
        {
            string hex = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", colour.R, colour.G, colour.B);
            if (colour.A == 255 || colour.IsEmpty)
                return new[] { hex };
            return new[] { hex, string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", colour.R, colour.G, colour.B, (colour.A / 255.0).ToString("0.###", CultureInfo.InvariantCulture)) };
        }

        public static bool IsBorderEdgeVisible(BorderStyleEnum style, float width, Color colour)
        {
            return style != BorderStyleEnum.None && style != BorderStyleEnum.Inherited && width > 0 && !colour.IsEmpty && colour.A != 0;
        }

        public bool IsCSSBorderVisible()
        {
            return IsBorderEdgeVisible(BStyleLeft, BWidthLeft, BColorLeft)
                || IsBorderEdgeVisible(BStyleRight, BWidthRight, BColorRight)
                || IsBorderEdgeVisible(BStyleTop, BWidthTop, BColorTop)
                || IsBorderEdgeVisible(BStyleBottom, BWidthBottom, BColorBottom);
        }

        public bool IsCSSBackgroundVisible()
        {
            return (!BackgroundColor.IsEmpty && BackgroundColor.A != 0) || BackgroundImage != null;
        }
        #endregion

        /// <summary>
        /// Writes the style values that a test summary compares: font, colour and alignment for
        /// text, and the background for every item.
        /// </summary>
        public void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem, bool isText)
        {
            using (resultWriter.CreateContainerElement("Style"))
            {
                if (isText)
                {
                    resultWriter.WriteAttributeOrElement("FontFamily", FontFamily);
                    resultWriter.WriteAttributeOrElement("FontSize", resultWriter.PointsToString(FontSize));
                    resultWriter.WriteAttributeOrElement("FontStyle", FontStyle.ToString());
                    resultWriter.WriteAttributeOrElement("FontWeight", FontWeight.ToString());
                    resultWriter.WriteAttributeOrElement("TextAlign", TextAlign.ToString());
                    resultWriter.WriteAttributeOrElement("VerticalAlign", VerticalAlign.ToString());
                    resultWriter.WriteAttributeOrElement("TextDecoration", TextDecoration.ToString());
                    resultWriter.WriteAttributeOrElement("Colour", Style.ColorToString(Color));
                }
                resultWriter.WriteAttributeOrElement("Background", Style.ColorToString(BackgroundColor));
                if (BackgroundImage != null)
                    resultWriter.WriteAttributeOrElement("BackgroundImage", true);
            }
        }
    }
}
