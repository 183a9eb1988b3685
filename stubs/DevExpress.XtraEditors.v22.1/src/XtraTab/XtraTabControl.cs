// Stand-in for DevExpress.XtraTab.XtraTabControl (DevExpress.XtraEditors.v22.1): a Windows Forms tab control whose pages can be hidden, with header buttons and page events of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, IXtraTab, ISupportInitialize
    {
        private XtraTabPage _previous;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            ViewInfo = new BaseTabControlViewInfo(this);
            base.Selecting += (s, e) =>
            {
                var args = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, e.TabPageIndex);
                Selecting?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
        }

        /// <summary>The Windows Forms pages shown, which are the visible pages.</summary>
        internal TabPageCollection ShownPages => base.TabPages;

        public new XtraTabPageCollection TabPages { get; }

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        /// <summary>The image list the pages take their ImageIndex from.</summary>
        public object Images
        {
            get => ImageList;
            set => ImageList = value as ImageList;
        }

        public new event TabPageCancelEventHandler Selecting;

        public event TabPageChangedEventHandler SelectedPageChanged;

        public event CustomHeaderButtonEventHandler CustomHeaderButtonClick;

        public PageAppearance AppearancePage { get; } = new PageAppearance();

        public DefaultBoolean ShowTabHeader { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean ShowHeaderFocus { get; set; } = DefaultBoolean.Default;

        public TabHeaderLocation HeaderLocation
        {
            get => Alignment == TabAlignment.Bottom ? TabHeaderLocation.Bottom : Alignment == TabAlignment.Left ? TabHeaderLocation.Left : Alignment == TabAlignment.Right ? TabHeaderLocation.Right : TabHeaderLocation.Top;
            set => Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top;
        }

        public string PaintStyleName { get; set; } = "Default";

        public UserLookAndFeel LookAndFeel => _lookAndFeel ?? (_lookAndFeel = new UserLookAndFeel(this));

        private UserLookAndFeel _lookAndFeel;

        public CustomHeaderButtonCollection CustomHeaderButtons { get; } = new CustomHeaderButtonCollection();

        public BaseTabControlViewInfo ViewInfo { get; }

        public void BeginUpdate() => SuspendLayout();

        public void EndUpdate() => ResumeLayout();

        public void BeginInit() => SuspendLayout();

        public void EndInit() => ResumeLayout();

        /// <summary>What is at a point: a page's header, its client area, or the header buttons.</summary>
        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            var info = new XtraTabHitInfo();
            if (ViewInfo.HeaderInfo.ButtonsBounds.Contains(point))
            {
                info.HitTest = XtraTabHitTest.PageHeaderButtons;
                return info;
            }
            for (int i = 0; i < ShownPages.Count; i++)
            {
                if (GetTabRect(i).Contains(point))
                {
                    info.Page = ShownPages[i] as XtraTabPage;
                    info.HitTest = XtraTabHitTest.PageHeader;
                    return info;
                }
            }
            if (DisplayRectangle.Contains(point))
            {
                info.Page = SelectedTabPage;
                info.HitTest = XtraTabHitTest.PageClient;
            }
            return info;
        }

        /// <summary>Presses a header button, as a click on it does.</summary>
        public void PerformHeaderButtonClick(CustomHeaderButton button) => CustomHeaderButtonClick?.Invoke(this, new CustomHeaderButtonEventArgs(button, SelectedTabPage));

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(_previous, page));
            _previous = page;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                CustomHeaderButton button = ViewInfo.HeaderInfo.Buttons.GetButtonAt(e.Location);
                if (button != null)
                    PerformHeaderButtonClick(button);
            }
        }
    }
}
