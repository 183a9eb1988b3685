using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Daldaren.Controls.UI.DragAndDropListView
{
    /// <summary>
    /// What the list's edit box accepts.
    /// </summary>
    public enum EditMask
    {
        Text
    }

    /// <summary>
    /// The items dragged out of a drag and drop list view, and the list they come from.
    /// </summary>
    public class DragItemData
    {
        public DragItemData(DragAndDropListView listView, IEnumerable<ListViewItem> items)
        {
            ListView = listView;
            DragItems = new ArrayList();
            foreach (ListViewItem item in items)
                DragItems.Add(item);
        }

        public DragAndDropListView ListView { get; }

        public ArrayList DragItems { get; }
    }

    /// <summary>
    /// Orders a list view's items by the text of one column, ascending or descending; the text
    /// comparer can be set (a natural order of numbers in text, for example).
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private IComparer _textComparer = StringComparer.CurrentCultureIgnoreCase;

        public int SortColumn { get; set; }

        public SortOrder Order { get; set; }

        public void SetComparer(IComparer textComparer)
        {
            _textComparer = textComparer ?? StringComparer.CurrentCultureIgnoreCase;
        }

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None)
                return 0;
            int result = _textComparer.Compare(ColumnText(x as ListViewItem), ColumnText(y as ListViewItem));
            return Order == SortOrder.Descending ? -result : result;
        }

        private string ColumnText(ListViewItem item)
        {
            if (item == null)
                return string.Empty;
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : string.Empty;
        }
    }

    /// <summary>
    /// A list view whose items can be dragged out (as DragItemData) and that sorts on a column's
    /// click: the first click sorts it ascending, the next descending.
    /// </summary>
    public class DragAndDropListView : ListView
    {
        public DragAndDropListView()
        {
            ListViewSorter = new ListViewColumnSorter();
            AllowDrop = true;
        }

        public ListViewColumnSorter ListViewSorter { get; }

        public void SetComparer(IComparer textComparer)
        {
            ListViewSorter.SetComparer(textComparer);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            if (ListViewSorter.SortColumn == e.Column && ListViewSorter.Order == SortOrder.Ascending)
            {
                ListViewSorter.Order = SortOrder.Descending;
            }
            else
            {
                ListViewSorter.SortColumn = e.Column;
                ListViewSorter.Order = SortOrder.Ascending;
            }
            ListViewItemSorter = ListViewSorter;
            Sort();
            base.OnColumnClick(e);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            List<ListViewItem> items = new List<ListViewItem>();
            foreach (ListViewItem item in SelectedItems)
                items.Add(item);
            if (items.Count > 0)
                DoDragDrop(new DragItemData(this, items), DragDropEffects.Move);
        }
    }
}
