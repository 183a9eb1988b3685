// Stand-in for DevExpress.XtraBars.Ribbon.RadialMenu (DevExpress.XtraBars.v22.1): a round popup menu of links around a centre button.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public class RadialMenu : PopupMenuBase
    {
        private RadialMenuWindow _window;

        public RadialMenu()
        {
        }

        public RadialMenu(IContainer container)
            : base(container)
        {
        }

        public RadialMenu(BarManager manager)
            : base(manager)
        {
        }

        public Color BackColor { get; set; } = SystemColors.Window;

        public Color BorderColor { get; set; } = SystemColors.ControlDark;

        public Color MenuColor { get; set; } = SystemColors.Highlight;

        public Color SubMenuHoverColor { get; set; } = SystemColors.HotTrack;

        public Image Glyph { get; set; }

        public int InnerRadius { get; set; } = 20;

        public int MenuRadius { get; set; } = 100;

        public bool CloseOnOuterMouseClick { get; set; } = true;

        public bool CollapseOnOuterMouseClick { get; set; } = true;

        public bool Expanded { get; private set; }

        /// <summary>The window the menu shows in, created on first use.</summary>
        public RadialMenuWindow Window => _window ?? (_window = CreateLayeredWindow());

        protected virtual RadialMenuWindow CreateLayeredWindow() => new RadialMenuWindow(this);

        public bool Visible => _window != null && _window.IsVisible;

        public bool CanShowPopup => ItemLinks.Count > 0 || Glyph != null;

        public void ShowPopup(Point point) => ShowPopup(point, false);

        public void ShowPopup(Point point, bool expanded)
        {
            Expanded = expanded;
            Window.ShowAt(point);
        }

        public virtual void HidePopup()
        {
            if (_window != null && _window.IsVisible)
            {
                _window.Hide();
                OnCloseUp();
            }
        }

        public void Expand()
        {
            Expanded = true;
            _window?.Invalidate();
        }

        public void Collapse(bool animated) => Collapse(animated, false);

        public void Collapse(bool animated, bool forceClosing)
        {
            Expanded = false;
            if (forceClosing)
                HidePopup();
            else
                _window?.Invalidate();
        }

        /// <summary>Goes back from a sub menu to the menu's own links.</summary>
        protected void ResetActiveLinksHolder()
        {
            Expanded = false;
        }
    }
}
