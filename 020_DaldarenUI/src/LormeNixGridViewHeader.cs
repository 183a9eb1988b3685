using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// The caption strip over a bill of materials grid: its title (a LormeNixGridViewHeaderLabel)
    /// and a button (a LormeNixGridViewHeaderButton: the menu, or the arrow that folds the details
    /// grid away). Drawn across the top of the grid, or, while the grid is folded, as a narrow
    /// upright strip with the button on top and the title written downwards.
    /// </summary>
    public class LormeNixGridViewHeader : Panel
    {
        public enum HeaderDrawStyle
        {
            Horizontal,
            Vertical
        }

        private const int HeaderThickness = 24;

        private readonly LormeNixGridViewHeaderButton _button;
        private readonly LormeNixGridViewHeaderLabel _label;
        private HeaderDrawStyle _drawStyle;

        public LormeNixGridViewHeader()
        {
            _label = new LormeNixGridViewHeaderLabel();
            _label.Dock = DockStyle.Fill;
            _label.TextAlign = ContentAlignment.MiddleLeft;

            _button = new LormeNixGridViewHeaderButton();
            _button.FlatStyle = FlatStyle.Flat;
            _button.FlatAppearance.BorderSize = 0;
            _button.Size = new Size(HeaderThickness, HeaderThickness);

            // The label fills what the button leaves.
            Controls.Add(_label);
            Controls.Add(_button);

            Height = HeaderThickness;
            GridHeaderDrawStyle = HeaderDrawStyle.Horizontal;
        }

        public LormeNixGridViewHeaderButton Button
        {
            get { return _button; }
        }

        public LormeNixGridViewHeaderLabel Label
        {
            get { return _label; }
        }

        /// <summary>
        /// Across the top (the button at the right end) or upright (the button at the top and the
        /// title written downwards).
        /// </summary>
        public HeaderDrawStyle GridHeaderDrawStyle
        {
            get { return _drawStyle; }
            set
            {
                _drawStyle = value;
                SuspendLayout();
                if (value == HeaderDrawStyle.Vertical)
                {
                    _button.Dock = DockStyle.Top;
                    _label.DrawVertical = true;
                    _label.TextAlign = ContentAlignment.TopCenter;
                    if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                        Height = HeaderThickness;
                    else
                        Width = HeaderThickness;
                }
                else
                {
                    _button.Dock = DockStyle.Right;
                    _label.DrawVertical = false;
                    _label.TextAlign = ContentAlignment.MiddleLeft;
                    Height = HeaderThickness;
                }
                ResumeLayout(true);
                Invalidate(true);
            }
        }

        /// <summary>The strip, its title and its button take the grid's caption colours.</summary>
        public void SetAppearance(Color foreColor, Color backColor)
        {
            ForeColor = foreColor;
            BackColor = backColor;
            _label.SetAppearance(foreColor, backColor);
            _button.SetAppearance(foreColor, backColor);
        }

        /// <summary>The strip's thickness: what a collapsed panel keeps of the header.</summary>
        public int DefaultThickness => HeaderThickness;
    }
}
