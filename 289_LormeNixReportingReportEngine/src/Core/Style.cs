using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Style element: an expression for each style value it sets. Named styles (with Name and
    /// Sequence attributes) live in the style manager; an item's style resolves a value from its
    /// own style, then from its named style and, for the values text inherits, from the styles
    /// of the items around it.
    /// </summary>
    [Serializable]
    public class Style : ReportLink
    {
        /// <summary>
        /// The values a style takes from the items around it when it does not set them.
        /// </summary>
        private static readonly HashSet<string> _inheritedValues = new HashSet<string>
        {
            "FontStyle", "FontFamily", "FontSize", "FontWeight", "TextDecoration", "TextAlign", "VerticalAlign",
            "Color", "Direction", "WritingMode", "Language", "UnicodeBiDi", "Calendar", "NumeralLanguage",
            "NumeralVariant", "LineHeight", "Format"
        };

        private static readonly Dictionary<string, string> _elementAliases = new Dictionary<string, string>
        {
            { "NumericalLanguage", "NumeralLanguage" },
            { "NumericalVariant", "NumeralVariant" }
        };

        private readonly Dictionary<string, Expression> _values = new Dictionary<string, Expression>();
        [NonSerialized]
        private readonly XmlNode _node;
        private string _name;
        private int _orderSequence = -1;
        private StyleBorderColor _borderColor;
        private StyleBorderStyle _borderStyle;
        private StyleBorderWidth _borderWidth;
        private StyleBackgroundImage _backgroundImage;

        public Style(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            _node = node;
            if (node == null)
                return;
            _name = node.Attributes?["Name"]?.Value;
            string sequence = node.Attributes?["Sequence"]?.Value;
            if (sequence != null && int.TryParse(sequence, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                _orderSequence = value;

            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "BorderColor":
                        _borderColor = new StyleBorderColor(reportDefinition, this, xNode);
                        break;
                    case "BorderStyle":
                        _borderStyle = new StyleBorderStyle(reportDefinition, this, xNode);
                        break;
                    case "BorderWidth":
                        _borderWidth = new StyleBorderWidth(reportDefinition, this, xNode);
                        break;
                    case "BackgroundImage":
                        _backgroundImage = new StyleBackgroundImage(reportDefinition, this, xNode);
                        break;
                    case "FontStyle":
                    case "FontFamily":
                    case "FontSize":
                    case "FontWeight":
                    case "Format":
                    case "TextDecoration":
                    case "TextAlign":
                    case "VerticalAlign":
                    case "Color":
                    case "Direction":
                    case "WritingMode":
                    case "BackgroundGradientType":
                    case "BackgroundGradientEndColor":
                    case "BackgroundColor":
                    case "PaddingLeft":
                    case "PaddingTop":
                    case "PaddingRight":
                    case "PaddingBottom":
                    case "LineHeight":
                    case "Language":
                    case "UnicodeBiDi":
                    case "Calendar":
                    case "NumeralLanguage":
                    case "NumeralVariant":
                    case "NumericalLanguage":
                    case "NumericalVariant":
                        string key = _elementAliases.TryGetValue(xNode.Name, out string alias) ? alias : xNode.Name;
                        _values[key] = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    default:
                        OwnerReport?.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Style_UnknownElement"), xNode.Name));
                        break;
                }
            }
        }

        #region Properties
        internal string Name { get { return _name; } set { _name = value; } }

        internal int OrderSequence
        {
            get { return _orderSequence; }
            set { _orderSequence = value; }
        }

        internal Expression BackgroundColor { get { return Value("BackgroundColor"); } set { SetValue("BackgroundColor", value); } }

        internal Expression Format { get { return Value("Format"); } set { SetValue("Format", value); } }

        internal Expression BackgroundGradientEndColor { get { return Value("BackgroundGradientEndColor"); } set { SetValue("BackgroundGradientEndColor", value); } }

        internal Expression BackgroundGradientType { get { return Value("BackgroundGradientType"); } set { SetValue("BackgroundGradientType", value); } }

        internal Expression Calendar { get { return Value("Calendar"); } set { SetValue("Calendar", value); } }

        internal Expression Color { get { return Value("Color"); } set { SetValue("Color", value); } }

        internal Expression Direction { get { return Value("Direction"); } set { SetValue("Direction", value); } }

        internal Expression FontFamily { get { return Value("FontFamily"); } set { SetValue("FontFamily", value); } }

        internal Expression FontSize { get { return Value("FontSize"); } set { SetValue("FontSize", value); } }

        internal Expression FontStyle { get { return Value("FontStyle"); } set { SetValue("FontStyle", value); } }

        internal Expression FontWeight { get { return Value("FontWeight"); } set { SetValue("FontWeight", value); } }

        internal Expression Language { get { return Value("Language"); } set { SetValue("Language", value); } }

        internal Expression LineHeight { get { return Value("LineHeight"); } set { SetValue("LineHeight", value); } }

        internal Expression NumeralLanguage { get { return Value("NumeralLanguage"); } set { SetValue("NumeralLanguage", value); } }

        internal Expression NumeralVariant { get { return Value("NumeralVariant"); } set { SetValue("NumeralVariant", value); } }

        internal Expression PaddingBottom { get { return Value("PaddingBottom"); } set { SetValue("PaddingBottom", value); } }

        internal Expression PaddingLeft { get { return Value("PaddingLeft"); } set { SetValue("PaddingLeft", value); } }

        internal Expression PaddingRight { get { return Value("PaddingRight"); } set { SetValue("PaddingRight", value); } }

        internal Expression PaddingTop { get { return Value("PaddingTop"); } set { SetValue("PaddingTop", value); } }

        internal Expression TextAlign { get { return Value("TextAlign"); } set { SetValue("TextAlign", value); } }

        internal Expression TextDecoration { get { return Value("TextDecoration"); } set { SetValue("TextDecoration", value); } }

        internal Expression VerticalAlign { get { return Value("VerticalAlign"); } set { SetValue("VerticalAlign", value); } }

        internal Expression WritingMode { get { return Value("WritingMode"); } set { SetValue("WritingMode", value); } }

        internal Expression UnicodeBiDirectional { get { return Value("UnicodeBiDi"); } set { SetValue("UnicodeBiDi", value); } }

        /// <summary>
        /// True for a style the user made, rather than one the style sheet gives.
        /// </summary>
        internal bool IsUserDefined { get; set; }

        internal StyleBorderColor BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        internal StyleBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        internal StyleBorderWidth BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        internal StyleBackgroundImage BackgroundImage
        {
            get { return _backgroundImage; }
            set { _backgroundImage = value; }
        }

        /// <summary>
        /// Sets the expression of a style element; null removes the element.
        /// </summary>
        private void SetValue(string name, Expression value)
        {
            if (value == null)
                _values.Remove(name);
            else
                _values[name] = value;
        }

        private Expression Value(string name)
        {
            return _values.TryGetValue(name, out Expression expression) ? expression : null;
        }
        #endregion

        internal override void FinalPass()
        {
            foreach (Expression expression in _values.Values)
                expression.FinalPass();
            _borderColor?.FinalPass();
            _borderStyle?.FinalPass();
            _borderWidth?.FinalPass();
            _backgroundImage?.FinalPass();
        }

        /// <summary>
        /// The style read from a Style element; without one, the named style of the item type
        /// from the style manager, or null.
        /// </summary>
        internal static Style GetOutputStyle(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
        {
            if (node != null)
                return new Style(reportDefinition, parent, node);
            StyleManager manager = reportDefinition == null ? null : reportDefinition.StyleManager;
            return manager == null || parent == null ? null : manager.GetStyleByName(parent.GetType().Name);
        }

        /// <summary>
        /// A copy of this style for another definition.
        /// </summary>
        internal Style CloneForReport(ReportDefn reportDefinition)
        {
            Style style = new Style(reportDefinition, reportDefinition, _node);
            style._orderSequence = _orderSequence;
            style.FinalPass();
            return style;
        }

        /// <summary>
        /// Takes over every value the other style sets; the other style's values win.
        /// </summary>
        internal void CombineOutputStyle(Style other)
        {
            if (other == null)
                return;
            foreach (KeyValuePair<string, Expression> value in other._values)
                _values[value.Key] = value.Value;
            _borderColor = other._borderColor ?? _borderColor;
            _borderStyle = other._borderStyle ?? _borderStyle;
            _borderWidth = other._borderWidth ?? _borderWidth;
            _backgroundImage = other._backgroundImage ?? _backgroundImage;
        }

        /// <summary>
        /// Takes over the values of the other style that this one does not set yet, so that a
        /// style combined earlier wins: the designer combines an item's own style before its named
        /// style and the styles around it. A line takes the same values; its defaults are given
        /// when the style is resolved.
        /// </summary>
        internal void CombineDesignTimeStyle(Style other, bool forLine)
        {
            if (other == null)
                return;
            foreach (KeyValuePair<string, Expression> value in other._values)
            {
                if (!_values.ContainsKey(value.Key))
                    _values[value.Key] = value.Value;
            }
            _borderColor = _borderColor ?? other._borderColor;
            _borderStyle = _borderStyle ?? other._borderStyle;
            _borderWidth = _borderWidth ?? other._borderWidth;
            _backgroundImage = _backgroundImage ?? other._backgroundImage;
        }

        /// <summary>
        /// The values of this style as the designer shows them, with no report running:
        /// expressions that need data are left at their defaults.
        /// </summary>
        internal StyleInfo GetDesignTimeStyleInfo(bool forLine)
        {
            return Resolve(null, null, new List<Style> { this }, forLine);
        }

        /// <summary>
        /// The colour a constant expression names, or the default one for an expression that
        /// needs a running report.
        /// </summary>
        internal static Color GetDesignTimeColourValue(Expression expression, Color defaultColour)
        {
            if (expression == null || !Expression.IsConstantExpression(expression.Source) || string.IsNullOrWhiteSpace(expression.Source))
                return defaultColour;
            return XmlUtil.ColorFromHtml(expression.Source.Trim(), defaultColour, null);
        }

        #region Resolving
        /// <summary>
        /// The values of this style alone; values it does not set stay Inherited.
        /// </summary>
        internal StyleInfo GetStyleInfo()
        {
            return GetStyleInfo(null, null);
        }

        internal StyleInfo GetStyleInfo(Report report, Row row)
        {
            return Resolve(report, row, new List<Style> { this }, false);
        }

        /// <summary>
        /// The values of this style, then of the named style of its item, then, for the values
        /// text inherits, of the styles of the items and sections around it.
        /// </summary>
        internal StyleInfo GetRecursiveStyleInfo(Report report, Row row, bool forLine)
        {
            List<Style> chain = new List<Style> { this };
            ReportItem owner = Parent as ReportItem;
            if (owner != null && OwnerReport != null && OwnerReport.StyleManager != null)
            {
                string named = owner.NamedStyle;
                if (!string.IsNullOrEmpty(named))
                {
                    Style namedStyle = OwnerReport.StyleManager.GetStyleByName(named);
                    if (namedStyle != null)
                        chain.Add(namedStyle);
                }
            }
            for (ReportLink link = Parent == null ? null : Parent.Parent; link != null; link = link.Parent)
            {
                Style style = null;
                switch (link)
                {
                    case ReportItem item: style = item.Style; break;
                    case Body body: style = body.Style; break;
                    case PageHeader header: style = header.Style; break;
                    case PageFooter footer: style = footer.Style; break;
                    case ReportPage page: style = page.Style; break;
                }
                if (style != null && !chain.Contains(style))
                    chain.Add(style);
            }
            return Resolve(report, row, chain, forLine);
        }

        private static Expression Find(List<Style> chain, string name)
        {
            bool inherited = _inheritedValues.Contains(name);
            for (int i = 0; i < chain.Count; i++)
            {
                // Past the item's own style and its named style only the inherited values are
                // taken from the styles around it.
                bool isNamed = chain[i].Parent is ReportDefn || chain[i].Parent is Styles;
                if (i > 0 && !inherited && !isNamed)
                    break;
                Expression expression = chain[i].Value(name);
                if (expression != null)
                    return expression;
            }
            return null;
        }

        private static StyleInfo Resolve(Report report, Row row, List<Style> chain, bool forLine)
        {
            StyleInfo si = new StyleInfo();
            Style own = chain[0];

            string text;
            if ((text = Text(report, row, Find(chain, "FontStyle"))) != null)
                si.FontStyle = ParseEnum(text, FontStyleEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "FontFamily"))) != null && text.Length > 0)
                si.FontFamily = text;
            Expression expression = Find(chain, "FontSize");
            if (expression != null)
                si.FontSize = (float)RSize.Evaluate(report, row, expression, RSizeUnit.Points, "RDLEngine_Style_FontSizeParseErrorFormat", OwnerName(own));
            if ((text = Text(report, row, Find(chain, "FontWeight"))) != null)
                si.FontWeight = ParseFontWeight(text);
            si.Format = Text(report, row, Find(chain, "Format"));
            if ((text = Text(report, row, Find(chain, "TextDecoration"))) != null)
                si.TextDecoration = ParseEnum(text, TextDecorationEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "TextAlign"))) != null)
                si.TextAlign = ParseEnum(text, TextAlignEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "VerticalAlign"))) != null)
                si.VerticalAlign = ParseEnum(text, VerticalAlignEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "Color"))) != null)
                si.Color = XmlUtil.ColorFromHtml(text, System.Drawing.Color.Black, report);
            if ((text = Text(report, row, Find(chain, "Direction"))) != null)
                si.Direction = ParseEnum(text, DirectionEnum.LTR);
            if ((text = Text(report, row, Find(chain, "WritingMode"))) != null)
                si.WritingMode = ParseEnum(text.Replace('-', '_'), WritingModeEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "BackgroundGradientType"))) != null)
                si.BackgroundGradientType = ParseEnum(text, BackgroundGradientTypeEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "BackgroundGradientEndColor"))) != null)
                si.BackgroundGradientEndColor = XmlUtil.ColorFromHtml(text, System.Drawing.Color.Empty, report);
            if ((text = Text(report, row, Find(chain, "BackgroundColor"))) != null)
                si.BackgroundColor = XmlUtil.ColorFromHtml(text, System.Drawing.Color.Empty, report);
            si.PaddingLeft = Size(report, row, Find(chain, "PaddingLeft"), "RDLEngine_Style_LeftPaddingParseErrorFormat", own);
            si.PaddingTop = Size(report, row, Find(chain, "PaddingTop"), "RDLEngine_Style_TopPaddingParseErrorFormat", own);
            si.PaddingRight = Size(report, row, Find(chain, "PaddingRight"), "RDLEngine_Style_RightPaddingParseErrorFormat", own);
            si.PaddingBottom = Size(report, row, Find(chain, "PaddingBottom"), "RDLEngine_Style_BottomPaddingParseErrorFormat", own);
            expression = Find(chain, "LineHeight");
            if (expression != null && !string.IsNullOrWhiteSpace(expression.Source))
            {
                si.LineHeight = Size(report, row, expression, "RDLEngine_Style_LineHeightParseErrorFormat", own);
                si.HasLineHeight = si.LineHeight > 0;
            }
            si.Language = Text(report, row, Find(chain, "Language"));
            if ((text = Text(report, row, Find(chain, "UnicodeBiDi"))) != null)
                si.UnicodeBiDirectional = ParseEnum(text, UnicodeBiDirectionalEnum.Inherited);
            if ((text = Text(report, row, Find(chain, "Calendar"))) != null)
                si.Calendar = ParseEnum(text, CalendarEnum.Gregorian);
            si.NumeralLanguage = Text(report, row, Find(chain, "NumeralLanguage"));
            if ((text = Text(report, row, Find(chain, "NumeralVariant"))) != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int variant))
                si.NumeralVariant = variant;

            StyleBorderStyle borderStyle = own._borderStyle ?? (chain.Count > 1 && (chain[1].Parent is Styles || chain[1].Parent is ReportDefn) ? chain[1]._borderStyle : null);
            StyleBorderColor borderColor = own._borderColor ?? (chain.Count > 1 && (chain[1].Parent is Styles || chain[1].Parent is ReportDefn) ? chain[1]._borderColor : null);
            StyleBorderWidth borderWidth = own._borderWidth ?? (chain.Count > 1 && (chain[1].Parent is Styles || chain[1].Parent is ReportDefn) ? chain[1]._borderWidth : null);
            if (borderStyle != null)
            {
                si.BStyleDefault = borderStyle.EvalDefault(report, row);
                si.BStyleLeft = borderStyle.EvalLeft(report, row);
                si.BStyleRight = borderStyle.EvalRight(report, row);
                si.BStyleTop = borderStyle.EvalTop(report, row);
                si.BStyleBottom = borderStyle.EvalBottom(report, row);
            }
            else if (forLine)
            {
                si.BStyleDefault = si.BStyleLeft = si.BStyleRight = si.BStyleTop = si.BStyleBottom = BorderStyleEnum.Solid;
            }
            if (borderColor != null)
            {
                si.BColorDefault = borderColor.EvalDefault(report, row);
                si.BColorLeft = borderColor.EvalLeft(report, row);
                si.BColorRight = borderColor.EvalRight(report, row);
                si.BColorTop = borderColor.EvalTop(report, row);
                si.BColorBottom = borderColor.EvalBottom(report, row);
            }
            if (borderWidth != null)
            {
                si.BWidthDefault = borderWidth.EvalDefault(report, row);
                si.BWidthLeft = borderWidth.EvalLeft(report, row);
                si.BWidthRight = borderWidth.EvalRight(report, row);
                si.BWidthTop = borderWidth.EvalTop(report, row);
                si.BWidthBottom = borderWidth.EvalBottom(report, row);
            }

            StyleBackgroundImage background = own._backgroundImage;
            if (background != null)
                background.Apply(report, row, si);
            return si;
        }

        private static string OwnerName(Style style)
        {
            ReportItem item = style.Parent as ReportItem;
            return item == null || item.Name == null ? null : item.Name.Nm;
        }

        private static string Text(Report report, Row row, Expression expression)
        {
            if (expression == null)
                return null;
            string source = expression.Source;
            if (!source.StartsWith("=", StringComparison.Ordinal))
                return source.Trim();
            return expression.EvaluateString(report, row)?.Trim();
        }

        private static float Size(Report report, Row row, Expression expression, string errorKey, Style own)
        {
            if (expression == null || string.IsNullOrWhiteSpace(expression.Source))
                return 0;
            return (float)RSize.Evaluate(report, row, expression, RSizeUnit.Points, errorKey, OwnerName(own));
        }

        internal static T ParseEnum<T>(string text, T fallback) where T : struct
        {
            return Enum.TryParse(text, true, out T value) && Enum.IsDefined(typeof(T), value) ? value : fallback;
        }

        private static FontWeightEnum ParseFontWeight(string text)
        {
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int weight))
                return ParseEnum("W" + weight.ToString(CultureInfo.InvariantCulture), FontWeightEnum.Normal);
            switch (text.ToLowerInvariant())
            {
                case "thin": case "extralight": case "light": return FontWeightEnum.Lighter;
                case "medium": case "semibold": return FontWeightEnum.W600;
                case "extrabold": case "heavy": return FontWeightEnum.Bolder;
                default: return ParseEnum(text, FontWeightEnum.Inherited);
            }
        }
        #endregion

        #region Formatting
        /// <summary>
        /// A value as text in the style's Format and culture (its Language, else the report's,
        /// else the current one); a null value gives an empty text.
        /// </summary>
        internal static string GetFormatedString(Report report, Style style, Row row, object value, TypeCode type)
        {
            if (value == null)
                return string.Empty;
            StyleInfo si = style == null ? null : style.GetRecursiveStyleInfo(report, row, false);
            CultureInfo culture = GetCulture(report, si == null ? null : si.Language);
            string format = si == null ? null : si.Format;
            if (!string.IsNullOrEmpty(format) && value is IFormattable formattable)
            {
                try
                {
                    return formattable.ToString(format, culture);
                }
                catch (FormatException)
                {
                    report?.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Report_ConvertingError"), value, format));
                }
            }
            return Convert.ToString(value, culture);
        }

        private static CultureInfo GetCulture(Report report, string language)
        {
            string name = string.IsNullOrWhiteSpace(language) ? report?.ReportDefinition?.Language?.Source : language;
            if (!string.IsNullOrWhiteSpace(name) && !name.StartsWith("=", StringComparison.Ordinal))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(name.Trim());
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// A colour as a test summary writes it: its name when it has one, else #RRGGBB.
        /// </summary>
        internal static string ColorToString(Color colour)
        {
            if (colour.IsEmpty)
                return "Empty";
            if (colour.IsNamedColor)
                return colour.Name;
            return ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(colour.R, colour.G, colour.B));
        }
        #endregion
    }

    /// <summary>
    /// A style value given for each edge of a border (Default, Left, Right, Top, Bottom); an
    /// edge without its own takes the default.
    /// </summary>
    [Serializable]
    public abstract class StyleBorderBase<T> : ReportLink
    {
        private Expression _default;
        private Expression _left;
        private Expression _right;
        private Expression _top;
        private Expression _bottom;

        protected StyleBorderBase(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                Expression expression = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                switch (xNode.Name)
                {
                    case "Default": _default = expression; break;
                    case "Left": _left = expression; break;
                    case "Right": _right = expression; break;
                    case "Top": _top = expression; break;
                    case "Bottom": _bottom = expression; break;
                    default:
                        OwnerReport?.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Style_UnknownElement"), xNode.Name));
                        break;
                }
            }
        }

        internal Expression Default { get { return _default; } set { _default = value; } }
        internal Expression Left { get { return _left; } set { _left = value; } }
        internal Expression Right { get { return _right; } set { _right = value; } }
        internal Expression Top { get { return _top; } set { _top = value; } }
        internal Expression Bottom { get { return _bottom; } set { _bottom = value; } }

        internal override void FinalPass()
        {
            _default?.FinalPass();
            _left?.FinalPass();
            _right?.FinalPass();
            _top?.FinalPass();
            _bottom?.FinalPass();
        }

        protected abstract T Convert(Report report, Row row, Expression expression, string edge);

        protected abstract T DefaultValue { get; }

        internal T EvalDefault(Report report, Row row)
        {
            return _default == null ? DefaultValue : Convert(report, row, _default, "Default");
        }

        internal T EvalLeft(Report report, Row row)
        {
            return _left == null ? EvalDefault(report, row) : Convert(report, row, _left, "Left");
        }

        internal T EvalRight(Report report, Row row)
        {
            return _right == null ? EvalDefault(report, row) : Convert(report, row, _right, "Right");
        }

        internal T EvalTop(Report report, Row row)
        {
            return _top == null ? EvalDefault(report, row) : Convert(report, row, _top, "Top");
        }

        internal T EvalBottom(Report report, Row row)
        {
            return _bottom == null ? EvalDefault(report, row) : Convert(report, row, _bottom, "Bottom");
        }

        protected static string Text(Report report, Row row, Expression expression)
        {
            string source = expression.Source;
            return source.StartsWith("=", StringComparison.Ordinal) ? expression.EvaluateString(report, row) : source;
        }
    }

    [Serializable]
    public class StyleBorderColor : StyleBorderBase<Color>
    {
        internal StyleBorderColor(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
        }

        protected override Color DefaultValue { get { return Color.Black; } }

        protected override Color Convert(Report report, Row row, Expression expression, string edge)
        {
            return XmlUtil.ColorFromHtml(Text(report, row, expression), Color.Black, report);
        }
    }

    [Serializable]
    public class StyleBorderStyle : StyleBorderBase<BorderStyleEnum>
    {
        internal StyleBorderStyle(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
        }

        protected override BorderStyleEnum DefaultValue { get { return BorderStyleEnum.None; } }

        protected override BorderStyleEnum Convert(Report report, Row row, Expression expression, string edge)
        {
            string text = Text(report, row, expression);
            BorderStyleEnum value = Style.ParseEnum(text?.Trim(), BorderStyleEnum.Inherited);
            if (value == BorderStyleEnum.Inherited && report != null)
                report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_BorderStyle_UnknownElement"), text));
            return value == BorderStyleEnum.Inherited ? BorderStyleEnum.None : value;
        }
    }

    [Serializable]
    public class StyleBorderWidth : StyleBorderBase<float>
    {
        internal StyleBorderWidth(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
        }

        protected override float DefaultValue { get { return 1f; } }

        protected override float Convert(Report report, Row row, Expression expression, string edge)
        {
            return (float)RSize.Evaluate(report, row, expression, RSizeUnit.Points, "RDLEngine_StyleBorderWidth_" + edge + "ParseErrorFormat", null);
        }
    }

    /// <summary>
    /// The BackgroundImage of a style: where the image comes from (an embedded image, a file or
    /// a value of the data), how it repeats and where it stands.
    /// </summary>
    [Serializable]
    public class StyleBackgroundImage : ReportLink
    {
        private StyleBackgroundImageSourceEnum _source = StyleBackgroundImageSourceEnum.None;

        internal StyleBackgroundImage(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Source":
                        _source = Style.ParseEnum(xNode.InnerText.Trim(), StyleBackgroundImageSourceEnum.None);
                        break;
                    case "Value":
                        Value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "MIMEType":
                        MIMEType = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "BackgroundRepeat":
                        BackgroundRepeat = new Expression(reportDefinition, this, xNode, ExpressionType.Enum);
                        break;
                    case "DisplayWholeTiles":
                        DisplayWholeTiles = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "ImageAlignment":
                        ImageAlignment = new Expression(reportDefinition, this, xNode, ExpressionType.Enum);
                        break;
                    default:
                        OwnerReport?.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Style_UnknownElement"), xNode.Name));
                        break;
                }
            }
        }

        internal StyleBackgroundImageSourceEnum Source
        {
            get { return _source; }
            set { _source = value; }
        }

        internal Expression Value { get; set; }
        internal Expression MIMEType { get; set; }
        internal Expression BackgroundRepeat { get; set; }
        internal Expression DisplayWholeTiles { get; set; }
        internal Expression ImageAlignment { get; set; }

        internal override void FinalPass()
        {
            Value?.FinalPass();
            MIMEType?.FinalPass();
            BackgroundRepeat?.FinalPass();
            DisplayWholeTiles?.FinalPass();
            ImageAlignment?.FinalPass();
        }

        /// <summary>
        /// Puts the image and its settings into a resolved style; an image that cannot be had is
        /// logged and left out.
        /// </summary>
        internal void Apply(Report report, Row row, StyleInfo si)
        {
            si.BackgroundImageSource = _source;
            if (BackgroundRepeat != null)
                si.BackgroundImageRepeat = Style.ParseEnum(BackgroundRepeat.EvaluateString(report, row), Core.BackgroundRepeat.Inherited);
            if (DisplayWholeTiles != null)
                si.NullableBackgroundImageDisplayWholeTiles = DisplayWholeTiles.EvaluateBoolean(report, row);
            if (ImageAlignment != null)
                si.BackgroundImageAlignment = Style.ParseEnum(ImageAlignment.EvaluateString(report, row), Core.ImageAlignment.Inherited);
            if (_source == StyleBackgroundImageSourceEnum.None || Value == null || report == null)
                return;

            byte[] data = ImageHelper.GetImageData(report, row, OwnerReport, (ImageSourceEnum)Enum.Parse(typeof(ImageSourceEnum), _source == StyleBackgroundImageSourceEnum.Inherited ? "External" : _source.ToString()), Value, MIMEType, out string mimeType);
            if (data == null)
                return;
            si.BackgroundImageData = data;
            si.BackgroundImageFormat = ImageHelper.GetImageFormat(mimeType);
            si.BackgroundImage = new PageImage(si.BackgroundImageFormat, data, 0, 0, null);
        }
    }
}
