/*
 * Extends the DevExpress radial menu with a hover hint, a drawn close glyph, and control over
 * topmost, visibility and resizing. CreateLayeredWindow swaps in RadialMenuWindowEx. That window's
 * view info reports hover changes back through RaiseHoverLinkItemChanged, which shows the hovered
 * item's hint in one shared ToolTipController. Several members cast Window to RadialMenuWindowEx
 * or DXLayeredWindowEx, so they need the layered window to exist already.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    internal class RadialMenuEx : RadialMenu
    {
        private RadialMenuGlyphType _glyphType;
        private Image _closeGlyph;
        private ToolTipController _toolTip;
        private bool _showHint;

        public RadialMenuEx() { Initialize(); }
        public RadialMenuEx(IContainer container) : base(container) { Initialize(); }
        public RadialMenuEx(BarManager manager) : base(manager) { Initialize(); }

        /// <summary>
        /// Every constructor calls this, so hints start enabled and the tooltip controller exists
        /// before any hover or hide call uses it.
        /// </summary>
        private void Initialize()
        {
            _showHint = true;
            _toolTip = new ToolTipController();
        }

        /// <summary>
        /// Draws two filled parallelograms crossing corner to corner on a 24 by 20 bitmap in
        /// MenuColor, which forms an X. The caller owns the returned image.
        /// </summary>
        private Image CreateCloseGlyph()
        {
            Image AImage = new Bitmap(24, 20);
            using (Graphics gr = Graphics.FromImage(AImage))
            using (SolidBrush brush = new SolidBrush(MenuColor))
            using (GraphicsPath p1 = new GraphicsPath())
            using (GraphicsPath p2 = new GraphicsPath())
            {
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                p1.AddLines(new Point[] { new Point(0, 0), new Point(6, 0), new Point(24, 20), new Point(18, 20) });
                gr.FillPath(brush, p1);
                p2.AddLines(new Point[] { new Point(0, 20), new Point(6, 20), new Point(24, 0), new Point(18, 0) });
                gr.FillPath(brush, p2);
            }
            return AImage;
        }

        protected override RadialMenuWindow CreateLayeredWindow()
        {
            return new RadialMenuWindowEx(this);
        }
        internal void RaiseHoverLinkItemChanged(ChangeHoverLinkItemArgs args)
        {
            // Only the newly hovered link matters here. A null next link ends up hiding the hint.
            DisplayItemHintText(args.NextLink);
        }
        private void DisplayItemHintText(BarItemLink link)
        {
            // Hides the hint instead of showing one when hints are off, nothing is hovered, or the
            // item's hint is blank.
            if (!_showHint || link == null || string.IsNullOrWhiteSpace(link.Item.Hint))
            {
                _toolTip.HideHint();
                return;
            }
            Rectangle menuBounds = ((DevExpress.Utils.Internal.DXLayeredWindowEx)Window).Bounds;                      
            int offsetHigh = _toolTip.Appearance.FontHeight * 3;
            int posx = menuBounds.Left + menuBounds.Width / 2;
            // Places the hint three font heights below the menu when the menu's top is within that
            // distance of the screen top; otherwise it goes at the menu's top. For example, a 13
            // px font gives an offset of 39, so a menu 20 px below the screen top gets the hint at
            // its bottom plus 39.
            int posy = Screen.FromRectangle(menuBounds).Bounds.Top + offsetHigh > menuBounds.Top ? menuBounds.Bottom + offsetHigh : menuBounds.Top;

            // An item with a blank name gets a hint with no title. Otherwise the name becomes the
            // hint's title.
            if (string.IsNullOrWhiteSpace(link.Item.Name))
            {
                _toolTip.ShowHint(link.Item.Hint, ToolTipLocation.TopLeft, new Point(posx, posy));
            }
            else
            {
                _toolTip.ShowHint(link.Item.Hint, link.Item.Name, ToolTipLocation.TopLeft, new Point(posx, posy));
            }
        }
        public void ClearLinks()
        {
            // Hides any visible hint before the links it describes are removed, then resets the
            // active links holder before clearing the base links.
            _toolTip.HideHint();
            ResetActiveLinksHolder();
            base.ClearLinks();
        }

        /// <summary>
        /// Only the Close type is regenerated. The old generated image is disposed after the new
        /// one is assigned, so the menu never holds a disposed glyph.
        /// </summary>
        private void UpdateSpecialGlyph()
        {
            if (_glyphType == RadialMenuGlyphType.Close)
            {
                Image old = _closeGlyph;
                _closeGlyph = CreateCloseGlyph();
                base.Glyph = _closeGlyph;
                if (old != null)
                    old.Dispose();
            }
        }

        public void UpdateSize()
        {
            ((RadialMenuWindowEx)Window).UpdateSizeLocation();
        }
        public new Image Glyph
        {
            get
            {
                return base.Glyph;
            }
            set
            {
                base.Glyph = value;
                // Assigning a glyph switches GlyphType to Default, so later MenuColor changes no
                // longer replace it.
                _glyphType = RadialMenuGlyphType.Default;
            }
        }
        public new Color MenuColor
        {
            get
            {
                return base.MenuColor;
            }
            set
            {
                // The color must be stored first, because CreateCloseGlyph paints with MenuColor.
                base.MenuColor = value;
                UpdateSpecialGlyph();
            }
        }
        public RadialMenuGlyphType GlyphType
        {
            get
            {
                return _glyphType;
            }
            set
            {
                _glyphType = value;
                UpdateSpecialGlyph();
            }
        }
        private ToolTipController ToolTip
        {
            get { return _toolTip; }
        }

        public Control ParentForm
        {
            get
            {
                return ((PopupMenuBase)this).Manager.Form;
            }
        }

        public IWin32Window Win32Window
        {
            get
            {
                return base.Window;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return ((DevExpress.Utils.Internal.DXLayeredWindowEx)base.Window).Bounds;
            }
        }

        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            // Writes go to the window while reads come from the base menu.
            set
            {
                ((RadialMenuWindowEx)base.Window).Visible = value;
            }
        }
        public bool TopMost
        {
            get
            {
                return ((RadialMenuWindowEx)base.Window).TopMost;
            }
            set
            {
                ((RadialMenuWindowEx)base.Window).TopMost = value;
            }
        }

        public override void HidePopup()
        {
            // Hides the hint along with the popup so it does not stay on screen after the menu
            // closes.
            _toolTip.HideHint();
            base.HidePopup();
        }

        public bool ShowHint
        {
            get
            {
                return _showHint;
            }
            set
            {
                _showHint = value;
                // Turning hints off also hides a hint that is already showing.
                if (!_showHint)
                {
                    _toolTip.HideHint();
                }
            }
        }
    }
}
