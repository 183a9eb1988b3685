/*
 * Replaces Button's behavior with a two-state toggle that paints itself. A click flips Checked
 * unless unchecking is disallowed; the change raises CheckedChanged and invalidates the control.
 * OnPaint then fills the area with the parent color, draws a shape chosen by DisplayStyle and
 * centers the text. The colors come from hiding ForeColor and BackColor: each picks the checked or
 * unchecked color and blends it with the disabled color when Enabled is false. Changes to Text,
 * Font or padding resize the control to its text while AutoSizeToText is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Daldaren.Shared.Colors;

namespace Shared.UI.PropertyGrid.Controls
{
    /// <summary>
    /// Chooses the outline built by CreateBackgroundPath. The left- and right-edge variants round
    /// only one side, so adjacent buttons can form one joined bar.
    /// </summary>
    public enum ToggleButtonDisplayStyle { Default, RoundedCorners, RoundedLeftEdge, RoundedRightEdge }

    public class ToggleButton : Button
    {
        protected bool _checked = false;
        protected bool _paintBackColorWhenUnchecked = false;
        protected bool _paintBackColorAsBorder = false;

        /// <summary>
        /// The Font setter assigns both fields the same font. The getter returns the unchecked one
        /// only when the button is both disabled and unchecked.
        /// </summary>
        protected Font _uncheckedFont;
        protected Font _checkedFont;

        protected IContainer components = null;
        protected ToggleButtonDisplayStyle _displayStyle = ToggleButtonDisplayStyle.Default;
        protected bool _autoSizeToText = true;
        protected int _autoSizePadding = 8;
        protected bool _canBeUncheckedByClicking = true;

        /// <summary>
        /// Default fill color while checked; UncheckedBackColor and the disabled colors follow.
        /// </summary>
        protected Color _checkedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.DarkBlue);
        protected Color _uncheckedBackColor = Color.LightGray;
        protected Color _disabledBackColor = Color.WhiteSmoke;
        protected Color _disabledForeColor = Color.LightGray;
        protected Color _checkedForeColor = Color.White;
        protected Color _uncheckedForeColor = Color.Black;

        protected ToolTip tip = new ToolTip();

        #region properties

        /// <summary>
        /// CheckedChanged is raised only on a real change, and before the repaint is requested.
        /// </summary>
        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChanged?.Invoke(this, EventArgs.Empty);
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// When false, clicking a checked button leaves it checked, although code can still set
        /// Checked to false.
        /// </summary>
        public bool CanBeUncheckedByClicking
        {
            get => _canBeUncheckedByClicking;
            set => _canBeUncheckedByClicking = value;
        }


        /// <summary>
        /// When true, an enabled unchecked button is filled rather than only outlined.
        /// </summary>
        public bool PaintBackColorWhenUnchecked
        {
            get => _paintBackColorWhenUnchecked;
            set
            {
                _paintBackColorWhenUnchecked = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Takes precedence over every other fill rule in PaintBackground.
        /// </summary>
        public bool PaintBackColorAsBorder
        {
            get => _paintBackColorAsBorder;
            set { _paintBackColorAsBorder = value; this.Invalidate(); }
        }

        /// <summary>
        /// A resize happens only when the value changes and AutoSizeToText is on.
        /// </summary>
        public int AutoSizePadding
        {
            get => _autoSizePadding;
            set
            {
                if (_autoSizePadding != value)
                {
                    _autoSizePadding = value;
                    if (_autoSizeToText) AdjustSizeToText();
                }
            }
        }

        public ToggleButtonDisplayStyle DisplayStyle
        {
            get => _displayStyle; set
            {
                if (_displayStyle != value)
                {
                    _displayStyle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// These color setters repaint only when the changed color is currently on screen. The
        /// checked colors repaint only while checked, and the disabled ones only while disabled.
        /// </summary>
        public Color CheckedBackColor
        {
            get => _checkedBackColor;
            set
            {
                _checkedBackColor = value;
                if (_checked) this.Invalidate();
            }
        }

        public Color UncheckedBackColor
        {
            get => _uncheckedBackColor;
            set
            {
                _uncheckedBackColor = value;
                if (!_checked) this.Invalidate();
            }
        }

        public Color CheckedForeColor
        {
            get => _checkedForeColor;
            set
            {
                _checkedForeColor = value;
                if (_checked) this.Invalidate();
            }
        }

        public Color UncheckedForeColor
        {
            get => _uncheckedForeColor;
            set
            {
                _uncheckedForeColor = value;
                if (!_checked) this.Invalidate();
            }
        }

        public Color DisabledBackColor
        {
            get => _disabledBackColor;
            set
            {
                _disabledBackColor = value;
                if (!this.Enabled) this.Invalidate();
            }
        }

        public Color DisabledForeColor
        {
            get => _disabledForeColor;
            set
            {
                _disabledForeColor = value;
                if (!this.Enabled) this.Invalidate();
            }
        }

        /// <summary>
        /// Because it is declared with new, code using a Control or Button reference still gets the
        /// inherited ForeColor; only calls through ToggleButton see this value.
        /// </summary>
        public new Color ForeColor
        {
            get
            {
                Color color = _checked ? _checkedForeColor : _uncheckedForeColor;
                if (this.Enabled)
                    return color;

                // Averages each channel with the disabled color using integer division. For
                // example, White (255) with LightGray (211) gives 233 on each channel. Alpha is
                // not carried over, because the three-argument FromArgb returns an opaque color.
                int blendedR = (color.R + _disabledForeColor.R) / 2;
                int blendedG = (color.G + _disabledForeColor.G) / 2;
                int blendedB = (color.B + _disabledForeColor.B) / 2;

                return Color.FromArgb(blendedR, blendedG, blendedB);
            }
        }

        public new Color BackColor
        {
            get
            {
                Color color = _checked ? _checkedBackColor : _uncheckedBackColor;
                if (this.Enabled) return color;

                // Same averaging for the fill. For example, LightGray (211) with WhiteSmoke (245)
                // gives 228 on each channel.
                int blendedR = (color.R + _disabledBackColor.R) / 2;
                int blendedG = (color.G + _disabledBackColor.G) / 2;
                int blendedB = (color.B + _disabledBackColor.B) / 2;

                return Color.FromArgb(blendedR, blendedG, blendedB);
            }
        }

        public new Font Font
        {
            get => (!Enabled && !Checked ? _uncheckedFont : _checkedFont);
            set
            {
                // Sets both fonts, so the two states share one font unless a subclass assigns the
                // fields separately.
                _checkedFont = _uncheckedFont = value;

                if (_autoSizeToText)
                    AdjustSizeToText();
            }
        }

        public bool AutoSizeToText
        {
            get => _autoSizeToText;
            set
            {
                _autoSizeToText = value;
                if (value)
                    this.AdjustSizeToText();
            }
        }

        /// <summary>
        /// Overriding rather than hiding means Text set through any reference triggers the resize.
        /// </summary>
        public override string Text
        {
            get => base.Text; set
            {
                base.Text = value;

                if (_autoSizeToText)
                    AdjustSizeToText();
            }
        }


        #endregion properties

        public event EventHandler CheckedChanged;

        public ToggleButton()
        {
            Initialize();
        }

        /// <summary>
        /// Text is set first and triggers the auto-size. The click rule is applied afterwards.
        /// </summary>
        public ToggleButton(string text, bool canBeUncheckedByClicking = true) : this()
        {
            this.Text = text;
            _canBeUncheckedByClicking = canBeUncheckedByClicking;
        }

        #region initialization

        /// <summary>
        /// Runs from the constructor, so overrides execute before a subclass constructor body does.
        /// UserPaint with AllPaintingInWmPaint hands all drawing to OnPaint, and ResizeRedraw
        /// repaints so the shape follows the size.
        /// </summary>
        protected virtual void Initialize()
        {
            this.SuspendLayout();

            #region control initialization

            this.SetStyle(
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint,
                true
            );
            this.FlatStyle = FlatStyle.Flat;
            this.AutoSize = false;
            this.MinimumSize = Size.Empty;
            this.FlatAppearance.BorderSize = 0;
            this.UseVisualStyleBackColor = false;
            // Copies the inherited font into both font fields through the hiding setter. With Text
            // still empty, that resize yields 48x24.
            this.Font = base.Font;

            #endregion control initialization

            // ToggleButton
            this.Name = typeof(ToggleButton).ToString();
            this.TabIndex = 0;

            this.ResumeLayout(false);
        }

        #endregion initialization

        #region draw

        /// <summary>
        /// Empty text gets a fixed 48x24. Otherwise width is the rounded-up text width plus twice
        /// the padding, and height is the rounded-up text height plus the padding once. For
        /// example, a 41.3x15.2 measurement with padding 8 gives 58x24.
        /// </summary>
        protected virtual void AdjustSizeToText()
        {
            if (string.IsNullOrEmpty(Text))
            {
                this.Size = new Size(48, 24);
                return;
            }

            using (Graphics g = this.CreateGraphics())
            {
                SizeF textSize = g.MeasureString(this.Text, this.Font);
                this.Size = new Size((int)Math.Ceiling(textSize.Width) + 2 * _autoSizePadding, (int)Math.Ceiling(textSize.Height) + _autoSizePadding);
            }
        }

        #endregion draw

        /// <summary>
        /// base.OnClick is not called, so the click is reported only through CheckedChanged. An
        /// unchecked button always becomes checked, and a checked one unchecks only when
        /// CanBeUncheckedByClicking is true.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!Enabled) return;

            if (!Checked || _canBeUncheckedByClicking)
                this.Checked = !Checked;
        }

        /// <summary>
        /// Disposes the container and tooltip only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (tip != null)
                {
                    tip.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;

            // Antialiasing keeps the arcs of the rounded styles smooth.
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // Filling with the parent's color first makes the area outside a rounded path match
            // the surroundings. Without a parent, it falls back to the system control color.
            g.Clear(Parent?.BackColor ?? SystemColors.Control);

            PaintBackground(g);
            if (!string.IsNullOrEmpty(this.Text))
            {
                PaintText(g);
            }
        }

        protected virtual void PaintText(Graphics g)
        {
            using (StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
            {
                sf.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;

                g.DrawString(this.Text, this.Font, textBrush, this.ClientRectangle, sf);
            }
        }

        /// <summary>
        /// The checks run in order. Border-only draws an outline in BackColor. Otherwise a checked,
        /// disabled or fill-when-unchecked button is filled. An enabled unchecked button gets only
        /// an outline in the unchecked color.
        /// </summary>
        protected virtual void PaintBackground(Graphics g)
        {
            using (GraphicsPath path = CreateBackgroundPath(this.ClientRectangle))
            using (Pen borderPen = new Pen(this.BackColor))
            using (SolidBrush backgroundBrush = new SolidBrush(this.BackColor))
            {
                if (PaintBackColorAsBorder)
                    g.DrawPath(borderPen, path);
                else if (Checked || !this.Enabled || PaintBackColorWhenUnchecked)
                    g.FillPath(backgroundBrush, path);
                else
                    g.DrawPath(borderPen, path);
            }
        }


        protected virtual GraphicsPath CreateBackgroundPath(Rectangle rect, int radius = 4)
        {
            GraphicsPath path = new GraphicsPath();
            // Shrinking by one pixel keeps the right and bottom outline inside the client area,
            // where a pen on Width or Height would fall outside.
            Rectangle rc = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

            // Caps the radius at half the smaller side. A 58x24 rect gives rc 57x23 and min(4, 11)
            // = 4. A 6x6 rect gives rc 5x5 and radius 2.
            int actualRadius = Math.Min(radius, Math.Min(rc.Width / 2, rc.Height / 2));

            switch (this._displayStyle)
            {
                case ToggleButtonDisplayStyle.Default:
                    path.AddRectangle(rc);
                    break;
                // Left corners are arcs and the right side is square. The lines are joined to the
                // arcs in drawing order, and CloseFigure below draws the final left edge.
                case ToggleButtonDisplayStyle.RoundedLeftEdge:
                    path.AddArc(rc.X, rc.Y, actualRadius * 2, actualRadius * 2, 180f, 90f);
                    path.AddLine(rc.X + actualRadius, rc.Y, rc.Right, rc.Y);
                    path.AddLine(rc.Right, rc.Y, rc.Right, rc.Bottom);
                    path.AddLine(rc.Right, rc.Bottom, rc.X + actualRadius, rc.Bottom);
                    path.AddArc(rc.X, rc.Bottom - actualRadius * 2, actualRadius * 2, actualRadius * 2, 90, 90f);
                    break;
                // Mirror of the left-edge case: square left side, arcs on the two right corners.
                case ToggleButtonDisplayStyle.RoundedRightEdge:
                    path.AddLine(rc.X, rc.Y, rc.Right - actualRadius, rc.Y);
                    path.AddArc(rc.Right - actualRadius * 2, rc.Y, actualRadius * 2, actualRadius * 2, 270f, 90f);
                    path.AddArc(rc.Right - actualRadius * 2, rc.Bottom - actualRadius * 2, actualRadius * 2, actualRadius * 2, 0f, 90f);
                    path.AddLine(rc.Right - actualRadius, rc.Bottom, rc.X, rc.Bottom);
                    path.AddLine(rc.X, rc.Bottom, rc.X, rc.Y);
                    break;
                // Four corner arcs, with straight sides added between them by the path.
                case ToggleButtonDisplayStyle.RoundedCorners:
                    path.AddArc(rc.X, rc.Y, actualRadius * 2, actualRadius * 2, 180f, 90f);
                    path.AddArc(rc.Right - actualRadius * 2, rc.Y, actualRadius * 2, actualRadius * 2, 270f, 90f);
                    path.AddArc(rc.Right - actualRadius * 2, rc.Bottom - actualRadius * 2, actualRadius * 2, actualRadius * 2, 0, 90f);
                    path.AddArc(rc.X, rc.Bottom - actualRadius * 2, actualRadius * 2, actualRadius * 2, 90, 90f);
                    break;
            }

            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself, so the base background
        /// fill is skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) { }
    }
}
