using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.Shared.UI
{
    /// <summary>
    /// How an item's sub item is shown: as a column of the list, or as a page beside it.
    /// </summary>
    public enum MultiItemType
    {
        List,
        Page
    }

    /// <summary>
    /// What a page holds: text, an image, or a request to load its content when first shown.
    /// </summary>
    public enum MultiContentType
    {
        Text,
        Image,
        CallbackRequest
    }

    /// <summary>
    /// Loads the content of a requested page of parentItem (sourceItem is the request); true when
    /// content was added.
    /// </summary>
    public delegate bool MultiContentCallbackRequest(IMultiContentItem parentItem, IMultiContentItem sourceItem);

    /// <summary>
    /// An item of a multi-content list: its name and sub items (columns and pages).
    /// </summary>
    public interface IMultiContentItem
    {
        string DisplayName { get; }

        List<IMultiContentItem> SubItems { get; set; }
    }

    public class MultiContentItem : IMultiContentItem
    {
        public MultiContentItem(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }

        public List<IMultiContentItem> SubItems { get; set; }

        public int SortOrder { get; set; }

        public object Tag { get; set; }

        public bool IsSelected { get; set; }

        public bool IsHidden { get; set; }

        public MultiItemType DisplayType { get; set; }

        /// <summary>
        /// The column (list) or tab (page) a sub item is shown under.
        /// </summary>
        public string Category { get; set; }

        public MultiContentType ContentType { get; set; }

        public object Content { get; set; }
    }

    public class MultiContentItemCollection : List<IMultiContentItem>
    {
    }

    /// <summary>
    /// Gives a multi-content list its items.
    /// </summary>
    public abstract class MultiContentDataProvider
    {
        public abstract IEnumerable<IMultiContentItem> GetContentItems();
    }

    public class MultiContentControlResultCompleteArgs : EventArgs
    {
        public MultiContentControlResultCompleteArgs(DialogResult result, IMultiContentItem item)
        {
            Result = result;
            Item = item;
        }

        public DialogResult Result { get; }

        public IMultiContentItem Item { get; }

        /// <summary>
        /// Whether a handler has dealt with the result (closed the form holding the control).
        /// </summary>
        public bool IsHandled { get; set; }
    }

    /// <summary>
    /// Shows the provider's items in a list (one column per list sub item category) beside the
    /// selected item's pages (text or image, loaded on request). Accepting (OK, a double click, or
    /// ResultAccepted set) or declining raises ResultComplete.
    /// </summary>
    public class MultiContentListViewControl : UserControl
    {
        private readonly SplitContainer _split;
        private readonly ListView _list;
        private readonly TabControl _pages;
        private readonly Panel _buttons;
        private MultiContentDataProvider _provider;
        private MultiContentItemCollection _items = new MultiContentItemCollection();
        private bool _resultAccepted;

        public event EventHandler<MultiContentControlResultCompleteArgs> ResultComplete;

        public MultiContentListViewControl()
        {
            _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            _pages = new TabControl { Dock = DockStyle.Fill };
            _split = new SplitContainer { Dock = DockStyle.Fill };
            _split.Panel1.Controls.Add(_list);
            _split.Panel2.Controls.Add(_pages);
            Button ok = new Button { Text = "OK", Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Right };
            ok.Click += (sender, e) => ResultAccepted = true;
            cancel.Click += (sender, e) => ResultAccepted = false;
            _buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            _buttons.Controls.Add(ok);
            _buttons.Controls.Add(cancel);
            Controls.Add(_split);
            Controls.Add(_buttons);
            _list.SelectedIndexChanged += (sender, e) => ShowPages();
            _list.DoubleClick += (sender, e) => ResultAccepted = true;
            _list.ColumnClick += OnListColumnClick;
        }

        public bool ShowOkCancelButtons
        {
            get { return _buttons.Visible; }
            set { _buttons.Visible = value; }
        }

        public bool EnableUserSorting { get; set; }

        public MultiContentDataProvider MultiContentProvider
        {
            get { return _provider; }
            set
            {
                _provider = value;
                _items = new MultiContentItemCollection();
                if (value != null)
                    _items.AddRange(value.GetContentItems());
                RefreshMultiContentDisplay();
            }
        }

        public IEnumerable MultiContentItems
        {
            get { return _items; }
        }

        public IMultiContentItem SelectedItem
        {
            get { return _list.SelectedItems.Count > 0 ? (IMultiContentItem)_list.SelectedItems[0].Tag : null; }
        }

        /// <summary>
        /// Accepts (true) or declines (false) the selection, raising ResultComplete.
        /// </summary>
        public bool ResultAccepted
        {
            get { return _resultAccepted; }
            set
            {
                _resultAccepted = value;
                ResultComplete?.Invoke(this, new MultiContentControlResultCompleteArgs(value ? DialogResult.OK : DialogResult.Cancel, SelectedItem));
            }
        }

        /// <summary>
        /// Sizes the control, giving the list ratio of the width.
        /// </summary>
        public void SetMultiViewSize(Size size, float listRatio)
        {
            Size = size;
            if (size.Width > 0)
                _split.SplitterDistance = Math.Max(_split.Panel1MinSize, (int)(size.Width * listRatio));
        }

        public void SetDefaultSort(SortOrder order, int column)
        {
            _list.ListViewItemSorter = new ColumnComparer(column, order);
            _list.Sort();
        }

        /// <summary>
        /// Rebuilds the list from the items: the visible ones, in their sort order.
        /// </summary>
        public void RefreshMultiContentDisplay()
        {
            _list.BeginUpdate();
            _list.Items.Clear();
            _list.Columns.Clear();
            _list.Columns.Add("Name", 160);
            List<string> categories = _items.OfType<MultiContentItem>()
                .SelectMany(i => (i.SubItems ?? new List<IMultiContentItem>()).OfType<MultiContentItem>())
                .Where(s => s.DisplayType == MultiItemType.List).Select(s => s.Category).Distinct().ToList();
            foreach (string category in categories)
                _list.Columns.Add(category, 100);
            foreach (MultiContentItem item in _items.OfType<MultiContentItem>().Where(i => !i.IsHidden).OrderBy(i => i.SortOrder))
            {
                ListViewItem row = new ListViewItem(item.DisplayName) { Tag = item };
                foreach (string category in categories)
                {
                    MultiContentItem cell = (item.SubItems ?? new List<IMultiContentItem>()).OfType<MultiContentItem>()
                        .FirstOrDefault(s => s.DisplayType == MultiItemType.List && s.Category == category);
                    row.SubItems.Add(cell?.DisplayName ?? string.Empty);
                }
                _list.Items.Add(row);
                row.Selected = item.IsSelected;
            }
            _list.EndUpdate();
            ShowPages();
        }

        private void ShowPages()
        {
            _pages.TabPages.Clear();
            MultiContentItem item = SelectedItem as MultiContentItem;
            if (item?.SubItems == null)
                return;
            foreach (MultiContentItem request in item.SubItems.OfType<MultiContentItem>().Where(s => s.ContentType == MultiContentType.CallbackRequest).ToList())
                (request.Content as MultiContentCallbackRequest)?.Invoke(item, request);
            foreach (MultiContentItem page in item.SubItems.OfType<MultiContentItem>().Where(s => s.DisplayType == MultiItemType.Page))
            {
                TabPage tab = new TabPage(page.Category ?? page.DisplayName);
                if (page.ContentType == MultiContentType.Image && page.Content is Image)
                    tab.Controls.Add(new PictureBox { Dock = DockStyle.Fill, Image = (Image)page.Content, SizeMode = PictureBoxSizeMode.Zoom });
                else
                    tab.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, Text = Convert.ToString(page.Content) });
                _pages.TabPages.Add(tab);
            }
        }

        private void OnListColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (!EnableUserSorting)
                return;
            ColumnComparer current = _list.ListViewItemSorter as ColumnComparer;
            SortOrder order = current != null && current.Column == e.Column && current.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            _list.ListViewItemSorter = new ColumnComparer(e.Column, order);
            _list.Sort();
        }

        private sealed class ColumnComparer : IComparer
        {
            public ColumnComparer(int column, SortOrder order)
            {
                Column = column;
                Order = order;
            }

            public int Column { get; }

            public SortOrder Order { get; }

            public int Compare(object x, object y)
            {
                string a = ((ListViewItem)x).SubItems.Count > Column ? ((ListViewItem)x).SubItems[Column].Text : string.Empty;
                string b = ((ListViewItem)y).SubItems.Count > Column ? ((ListViewItem)y).SubItems[Column].Text : string.Empty;
                int result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
                return Order == SortOrder.Descending ? -result : Order == SortOrder.None ? 0 : result;
            }
        }
    }
}
