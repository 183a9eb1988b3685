// Stand-in for DevExpress.Utils.Paint.XPaint (DevExpress.Utils.v22.1): the painting helpers of the controls: filled rectangles and highlighted text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Paint
{
    public class XPaint
    {
        /// <summary>The painter that controls draw with.</summary>
        public static XPaint Graphics { get; } = new XPaint();

        public virtual void FillRectangle(System.Drawing.Graphics g, Brush brush, Rectangle r)
        {
            g.FillRectangle(brush, r);
        }

        /// <summary>Draws text with the matched part on a highlight colour.</summary>
        public void DrawMultiColorString(DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle bounds, string text, string matchedText, AppearanceObject appearance, Color highlightText, Color highlight, bool invert, int containsStartIndex)
        {
            text = text ?? string.Empty;
            StringFormat format = appearance.TextOptions.GetStringFormat();
            Brush fore = cache.GetSolidBrush(appearance.ForeColor.IsEmpty ? SystemColors.ControlText : appearance.ForeColor);
            int start = string.IsNullOrEmpty(matchedText) ? -1 : Math.Max(0, containsStartIndex);
            if (start < 0 || start + matchedText.Length > text.Length)
            {
                cache.Graphics.DrawString(text, appearance.Font, fore, bounds, format);
                return;
            }
            string before = text.Substring(0, start);
            string match = text.Substring(start, matchedText.Length);
            float x = bounds.X + cache.Graphics.MeasureString(before, appearance.Font).Width;
            float width = cache.Graphics.MeasureString(match, appearance.Font).Width;
            cache.Graphics.FillRectangle(cache.GetSolidBrush(invert ? highlightText : highlight), x, bounds.Y, width, bounds.Height);
            cache.Graphics.DrawString(text, appearance.Font, fore, bounds, format);
        }
    }
}
