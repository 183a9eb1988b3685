// Stand-in for DevExpress.Utils.AppearanceObject (DevExpress.Utils.v22.1): the colours, font and text options an element is drawn with, and its drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Color _borderColor = Color.Empty;
        private Font _font;

        public Color BackColor
        {
            get => _backColor;
            set { _backColor = value; Options.UseBackColor = true; }
        }

        public Color BackColor2 { get; set; } = Color.Empty;

        public Color ForeColor
        {
            get => _foreColor;
            set { _foreColor = value; Options.UseForeColor = true; }
        }

        public Color BorderColor
        {
            get => _borderColor;
            set { _borderColor = value; Options.UseBorderColor = true; }
        }

        public Font Font
        {
            get => _font ?? Control.DefaultFont;
            set { _font = value; Options.UseFont = true; }
        }

        public int FontHeight => Font.Height;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();

        public HorzAlignment HAlignment
        {
            get => TextOptions.HAlignment;
            set => TextOptions.HAlignment = value;
        }

        public Brush GetBackBrush(DevExpress.Utils.Drawing.GraphicsCache cache) => cache.GetSolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor);

        public Pen GetBackPen(DevExpress.Utils.Drawing.GraphicsCache cache) => cache.GetPen(BackColor.IsEmpty ? SystemColors.Window : BackColor);

        public Pen GetForePen(DevExpress.Utils.Drawing.GraphicsCache cache) => cache.GetPen(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor);

        public Size CalcTextSizeInt(Graphics g, string s, int width) => Size.Ceiling(g.MeasureString(s ?? string.Empty, Font, width, TextOptions.GetStringFormat()));

        public Size CalcTextSizeInt(DevExpress.Utils.Drawing.GraphicsCache cache, string s, int width) => CalcTextSizeInt(cache.Graphics, s, width);

        /// <summary>The size of text drawn in this appearance's font, wrapped at width.</summary>
        public SizeF CalcTextSize(DevExpress.Utils.Drawing.GraphicsCache cache, string s, int width) => cache.Graphics.MeasureString(s ?? string.Empty, Font, width, TextOptions.GetStringFormat());

        public void DrawString(DevExpress.Utils.Drawing.GraphicsCache cache, string text, Rectangle bounds, StringFormat format)
        {
            cache.Graphics.DrawString(text, Font, cache.GetSolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor), bounds, format);
        }

        public void DrawString(DevExpress.Utils.Drawing.GraphicsCache cache, string text, Rectangle bounds, Brush foreBrush)
        {
            cache.Graphics.DrawString(text, Font, foreBrush, bounds, TextOptions.GetStringFormat());
        }

        public void DrawBackground(DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle bounds)
        {
            if (!BackColor2.IsEmpty && bounds.Width > 0 && bounds.Height > 0)
                cache.Graphics.FillRectangle(cache.GetGradientBrush(bounds, BackColor, BackColor2, LinearGradientMode.Vertical), bounds);
            else
                cache.Graphics.FillRectangle(GetBackBrush(cache), bounds);
        }

        /// <summary>Takes the values this appearance does not set itself from another.</summary>
        public void Combine(AppearanceObject appearance)
        {
            if (appearance == null)
                return;
            if (!Options.UseBackColor && appearance.Options.UseBackColor)
                BackColor = appearance.BackColor;
            if (!Options.UseForeColor && appearance.Options.UseForeColor)
                ForeColor = appearance.ForeColor;
            if (!Options.UseFont && appearance.Options.UseFont)
                Font = appearance.Font;
            if (BackColor2.IsEmpty)
                BackColor2 = appearance.BackColor2;
        }
    }
}
