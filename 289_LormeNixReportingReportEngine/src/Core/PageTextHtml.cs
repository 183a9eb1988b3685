using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A text box on a page whose text is HTML. Build lays the text out into the items a
    /// renderer draws: first a rectangle with the box's background and border, then one text item
    /// for each run of words on a line. It knows the tags b, strong, i, em, u, br, p, div, h1 to h3
    /// and font (color, size, face); other tags are passed over.
    /// </summary>
    public class PageTextHtml : PageText, IEnumerable<PageItem>
    {
        private readonly List<PageItem> _items = new List<PageItem>();

        public PageTextHtml(string html, ReportItem sourceItem)
            : base(html, sourceItem)
        {
        }

        public List<PageItem> Items { get { return _items; } }

        /// <summary>
        /// Lays the HTML out afresh inside the box, each time it is called.
        /// </summary>
        public void Build()
        {
            _items.Clear();
            StyleInfo baseStyle = SI == null ? new StyleInfo() : (StyleInfo)SI.Clone();
            baseStyle.InitDefaultValueForInheritedValue(false);

            PageRectangle frame = new PageRectangle(SourceItem);
            frame.SI = baseStyle;
            frame.X = X;
            frame.Y = Y;
            frame.W = W;
            frame.H = H;
            _items.Add(frame);

            StyleInfo textStyle = (StyleInfo)baseStyle.Clone();
            textStyle.BackgroundColor = Color.Empty;
            textStyle.BStyleDefault = textStyle.BStyleLeft = textStyle.BStyleRight = textStyle.BStyleTop = textStyle.BStyleBottom = BorderStyleEnum.None;
            textStyle.PaddingLeft = textStyle.PaddingRight = textStyle.PaddingTop = textStyle.PaddingBottom = 0;

            float left = X + baseStyle.PaddingLeft;
            float right = X + W - baseStyle.PaddingRight;
            float y = Y + baseStyle.PaddingTop;
            float x = left;
            float lineHeight = 0;
            Stack<StyleInfo> styles = new Stack<StyleInfo>();
            StyleInfo current = textStyle;

            foreach (string token in new PageTextHtmlLexer(Text).Lex())
            {
                if (token == PageTextHtmlLexer.EOF)
                    break;
                if (token.Length > 0 && token[0] == PageTextHtmlLexer.HTMLCMD)
                {
                    string tag = token.Substring(1).Trim('<', '>', ' ').Trim();
                    bool closing = tag.StartsWith("/", StringComparison.Ordinal);
                    string name = (closing ? tag.Substring(1) : tag).Split(' ')[0].TrimEnd('/').ToLowerInvariant();
                    if (name == "br" || ((name == "p" || name == "div" || name == "h1" || name == "h2" || name == "h3") && x > left))
                    {
                        y += lineHeight > 0 ? lineHeight : current.FontSize * 1.2f;
                        x = left;
                        lineHeight = 0;
                    }
                    if (closing)
                    {
                        if (styles.Count > 0 && IsStyleTag(name))
                            current = styles.Pop();
                    }
                    else if (IsStyleTag(name) && !tag.EndsWith("/", StringComparison.Ordinal))
                    {
                        styles.Push(current);
                        current = ApplyTag(current, name, tag);
                    }
                    continue;
                }

                string word = token == PageTextHtmlLexer.WHITESPACE ? " " : token;
                if (word == " " && x == left)
                    continue;
                SizeF size = WpfHelper.MeasureStringPoints(current, word, float.MaxValue, float.MaxValue);
                if (x + size.Width > right && x > left && word != " ")
                {
                    y += lineHeight > 0 ? lineHeight : size.Height;
                    x = left;
                    lineHeight = 0;
                }
                if (word == " " && x == left)
                    continue;
                PageText text = new PageText(word, SourceItem);
                text.SI = current;
                text.X = x;
                text.Y = y;
                text.W = size.Width;
                text.H = size.Height;
                text.HtmlParent = this;
                _items.Add(text);
                x += size.Width;
                lineHeight = Math.Max(lineHeight, size.Height);
            }
        }

        private static bool IsStyleTag(string name)
        {
            switch (name)
            {
                case "b":
                case "strong":
                case "i":
                case "em":
                case "u":
                case "font":
                case "h1":
                case "h2":
                case "h3":
                    return true;
                default:
                    return false;
            }
        }

        private static StyleInfo ApplyTag(StyleInfo style, string name, string tag)
        {
            StyleInfo next = (StyleInfo)style.Clone();
            switch (name)
            {
                case "b":
                case "strong":
                    next.FontWeight = FontWeightEnum.Bold;
                    break;
                case "i":
                case "em":
                    next.FontStyle = FontStyleEnum.Italic;
                    break;
                case "u":
                    next.TextDecoration = TextDecorationEnum.Underline;
                    break;
                case "h1":
                case "h2":
                case "h3":
                    next.FontWeight = FontWeightEnum.Bold;
                    next.FontSize = style.FontSize * (name == "h1" ? 2f : name == "h2" ? 1.5f : 1.17f);
                    break;
                case "font":
                    string colour = Attribute(tag, "color");
                    if (colour != null)
                        next.Color = XmlUtil.ColorFromHtml(colour, style.Color, null);
                    string face = Attribute(tag, "face");
                    if (face != null)
                        next.FontFamily = face;
                    string size = Attribute(tag, "size");
                    if (size != null && int.TryParse(size, NumberStyles.Integer, CultureInfo.InvariantCulture, out int htmlSize))
                        next.FontSize = HtmlFontSizeToPoints(htmlSize);
                    break;
            }
            return next;
        }

        private static float HtmlFontSizeToPoints(int size)
        {
            float[] points = { 7.5f, 10f, 12f, 13.5f, 18f, 24f, 36f };
            return points[Math.Max(1, Math.Min(7, size)) - 1];
        }

        private static string Attribute(string tag, string name)
        {
            int index = tag.IndexOf(name + "=", StringComparison.OrdinalIgnoreCase);
            if (index < 0)
                return null;
            string rest = tag.Substring(index + name.Length + 1).Trim();
            if (rest.Length == 0)
                return null;
            char quote = rest[0];
            if (quote == '"' || quote == '\'')
            {
                int end = rest.IndexOf(quote, 1);
                return end < 0 ? rest.Substring(1) : rest.Substring(1, end - 1);
            }
            int space = rest.IndexOf(' ');
            return space < 0 ? rest : rest.Substring(0, space);
        }

        public IEnumerator<PageItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
