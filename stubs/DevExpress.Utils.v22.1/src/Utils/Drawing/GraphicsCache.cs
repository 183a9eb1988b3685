// Stand-in for DevExpress.Utils.Drawing.GraphicsCache (DevExpress.Utils.v22.1): a Graphics with the pens, brushes and fonts drawn with it, kept for reuse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();
        private readonly Dictionary<Color, Pen> _pens = new Dictionary<Color, Pen>();
        private readonly Dictionary<Tuple<Font, FontStyle>, Font> _fonts = new Dictionary<Tuple<Font, FontStyle>, Font>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public GraphicsCache(PaintEventArgs e)
            : this(e.Graphics)
        {
        }

        public Graphics Graphics { get; }

        public SolidBrush GetSolidBrush(Color color)
        {
            if (!_brushes.TryGetValue(color, out SolidBrush brush))
                _brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public Pen GetPen(Color color)
        {
            if (!_pens.TryGetValue(color, out Pen pen))
                _pens[color] = pen = new Pen(color);
            return pen;
        }

        public Brush GetGradientBrush(Rectangle rect, Color startColor, Color endColor, LinearGradientMode mode)
        {
            return new LinearGradientBrush(rect, startColor, endColor, mode);
        }

        public Font GetFont(Font font, FontStyle fontStyle)
        {
            if (font.Style == fontStyle)
                return font;
            var key = Tuple.Create(font, fontStyle);
            if (!_fonts.TryGetValue(key, out Font styled))
                _fonts[key] = styled = new Font(font, fontStyle);
            return styled;
        }

        public void DrawRectangle(Pen pen, Rectangle r)
        {
            Graphics.DrawRectangle(pen, r);
        }

        public void FillRectangle(Brush brush, Rectangle r)
        {
            Graphics.FillRectangle(brush, r);
        }

        public void Dispose()
        {
            foreach (var brush in _brushes.Values)
                brush.Dispose();
            foreach (var pen in _pens.Values)
                pen.Dispose();
            foreach (var font in _fonts.Values)
                font.Dispose();
            _brushes.Clear();
            _pens.Clear();
            _fonts.Clear();
        }
    }
}
