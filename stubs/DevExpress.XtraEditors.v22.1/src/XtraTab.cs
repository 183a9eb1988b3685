// Stand-in for DevExpress.XtraTab (DevExpress's tab control), on the Windows Forms tab control:
// its pages, the selected page by index and the event raised when the selection changes.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }

        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _selected;

        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>The image list the pages take their ImageIndex from.</summary>
        public object Images
        {
            get => ImageList;
            set => ImageList = value as ImageList;
        }

        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        private XtraTabPage SelectedTabPage => SelectedTab as XtraTabPage;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var previous = _selected;
            _selected = SelectedTabPage;
            if (previous != _selected)
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, _selected));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
