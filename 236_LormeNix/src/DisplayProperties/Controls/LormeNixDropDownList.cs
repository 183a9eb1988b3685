/*
 * Supplies a tool-strip drop-down that hosts an owner-drawn, double-buffered ListView inside a
 * panel and sizes itself from the longest text it must show. UpdateItemBounds measures LargestText
 * zeros in the current font and turns the result into the column width, item size and minimum and
 * maximum sizes. AdjustSize then fits the list to the item count, up to MaxShownItems. Mouse-up
 * and draw events from the list are routed to virtual hooks that subclasses override; by default,
 * a click in the first column raises OnItemSelected and closes the drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.DisplayProperties.Controls {
  public class LormeNixDropDownList : ToolStripDropDown {
    public delegate void ItemSelected(object sender, ListViewItem item);

    /// <summary>
    /// A plain delegate field that SelectItem invokes directly, so it must be assigned before any
    /// item can be selected.
    /// </summary>
    public ItemSelected OnItemSelected;
    private readonly DoubleBufferListView _listView;
    private Panel _content;
    private ToolStripControlHost _host;
    private readonly int _verticalScrollWidth;
    private int _itemHeight;
    private int _itemWidth;
    /// <summary>
    /// Added to the measured text width for both the first column and the item width.
    /// </summary>
    private int _itemWidthPadding = 5;
    private int _maxShownItems;
    protected int _recommendedWidth;
    /// <summary>
    /// A length in characters, not pixels; the width is measured as that many '0' characters.
    /// </summary>
    private int _largestText;
    public LormeNixDropDownList() {
      _recommendedWidth = 0;
      _itemWidthPadding = 1;
      _maxShownItems = 10;
      _largestText = 10;

      // Width of a standard vertical scroll bar, added to the maximum size so a scrolling list has
      // room for its bar.
      _verticalScrollWidth = new VScrollBar().Width;
      _listView = new DoubleBufferListView();

      _listView.MouseUp += ListView_MouseUp;
      _listView.DrawSubItem += ListView_DrawSubItem;
      _listView.Location = Point.Empty;

      _content = new Panel();
      _content.Location = Point.Empty;      
      _content.Controls.Add(_listView);

      _host = new ToolStripControlHost(_content);
      // The panel holding the list is the drop-down's only tool-strip item.
      Items.Add(_host);

      // This must be set to false if any changes has to be made to _host or the layout might get messed up.
      AutoSize = false;
      ResizeRedraw = true;
      DoubleBuffered = true;
      AutoClose = true;
      BackColor = System.Drawing.Color.Gray;
      // This will trigger the font setter to update sizes and position.
      Font = Font;
    }

    private void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
      // Draws the background first and then the content, so subclasses paint over their own fill.
      CustomDrawSubItemBackground(sender, e);
      CustomDrawSubItem(sender, e);
    }

    private void ListView_MouseUp(object sender, MouseEventArgs e) {
      var hitTestInfo = _listView.HitTest(e.X, e.Y);
      if (hitTestInfo.Item != null) {
        // A click that misses every subitem gives -1, which the base hook ignores.
        var columnIndex = hitTestInfo.Item.SubItems.IndexOf(hitTestInfo.SubItem);
        ColumnMouseUp(sender, hitTestInfo, columnIndex);
      }
    }

    protected virtual Color NormalBackColor => Color.White;
    protected virtual Color NormalForeColor => Color.Black;
    protected virtual Color HighlightBackColor => SystemColors.Highlight;
    protected virtual Color HighlightForeColor => SystemColors.HighlightText;

    public int ItemHeight => _itemHeight;

    public int ItemWidth { get => _itemWidth; set => _itemWidth = value; }

    public int MaxShownItems {
      get => _maxShownItems;
      set {
        _maxShownItems = value;
        // Reruns the sizing, because the maximum height is ItemHeight times this count.
        UpdateItemBounds();
      }
    }

    public override Font Font {
      get { return base.Font; }
      set {
        // The list view gets the same font, so measuring and drawing agree, and the bounds are
        // then recomputed.
        _listView.Font = value;
        base.Font = value;
        UpdateItemBounds();
      }
    }

    protected virtual int DrawPadding => 2;
    protected DoubleBufferListView InnerListView => _listView;

    protected int LargestText {
      get { return _largestText; }
      set {
        // Setting this resizes at once; UpdateLargestText writes the field directly and resizes
        // only once at the end.
        _largestText = value;
        UpdateItemBounds();
      }
    }

    public void SetRecommendedWidth(int width) => _recommendedWidth = width;

    protected void UpdateLargestText() {
      foreach (ListViewItem item in InnerListView.Items) {
        // The length only grows here; a list of shorter texts leaves the current value in place.
        if (item.Text.Length > _largestText) _largestText = item.Text.Length;
      }
      UpdateItemBounds();
    }

    /// <summary>
    /// Example: if ten zeros measure 70 by 13 pixels, with two 16-pixel button columns and padding
    /// 1, the first column becomes 71, the item width 103 and the item height 13 + 2 + 2 = 17.
    /// </summary>
    private void UpdateItemBounds() {
      var g = CreateGraphics();
      var textSize = g.MeasureString(new string('0', LargestText), Font);
      g.Dispose();
      int subItemsWidth = 0;
      if (InnerListView.Columns.Count > 1) {
        // All columns after the first are summed at their current widths; only the first column is
        // resized to fit the text.
        for (int i = 1; i < InnerListView.Columns.Count; i++) {
          subItemsWidth += InnerListView.Columns[i].Width;
        }
      }
      if (InnerListView.Columns.Count > 0) {
        InnerListView.Columns[0].Width = (int)textSize.Width + _itemWidthPadding;
      }
      _itemWidth = (int)textSize.Width + subItemsWidth + _itemWidthPadding;
      // The recommended width is a floor: a recommended width of 120 against a computed 103 gives
      // 120.
      _itemWidth = _itemWidth <= _recommendedWidth ? _recommendedWidth : _itemWidth;
      _itemHeight = (int)textSize.Height + DrawPadding + DrawPadding;
      MinimumSize = new Size(ItemWidth, ItemHeight);
      MaximumSize = new Size(ItemWidth, ItemHeight * MaxShownItems);
      AdjustSize();
    }

    public void AdjustSize() {
      int itemsCount = InnerListView.Items.Count;
      // Example: 4 items of height 17 with padding 2 make a list 17 * 4 + 2 = 70 pixels high at
      // the minimum width; past MaxShownItems the height is capped, and the maximum width leaves
      // room for the scroll bar.
      if (itemsCount <= MaxShownItems) { //less list items than MaxShownItems
        InnerListView.Width = MinimumSize.Width;
        InnerListView.Height = (_itemHeight * itemsCount) + DrawPadding;
      }
      if (itemsCount > MaxShownItems) { //more list items than MaxShownItems
        InnerListView.Width = MaximumSize.Width;
        InnerListView.Height = (_itemHeight * MaxShownItems) + DrawPadding;
      }
      this.Size = InnerListView.Size;
    }

    public virtual void SelectItem(object sender, ListViewHitTestInfo hitTestInfo) {
      // Invokes the callback with this drop-down as the sender, then closes as if an item was
      // clicked.
      OnItemSelected(this, hitTestInfo.Item);
      Close(ToolStripDropDownCloseReason.ItemClicked);
    }

    protected override void OnClosed(ToolStripDropDownClosedEventArgs e) {
      //put the scroll bar at the top before save
      //to be in top position when opened
      if (InnerListView.Items.Count > 0) {
        // Runs before the base close handling, so the list reopens scrolled to the top.
        InnerListView.TopItem = InnerListView.Items[0];
      }
      base.OnClosed(e);
    }

    protected virtual void ColumnMouseUp(object sender, ListViewHitTestInfo hitTestInfo, int columnIndex) {
      // Only the first (text) column selects; other columns and a -1 miss do nothing.
      if (columnIndex == 0) SelectItem(sender, hitTestInfo);
    }

    protected virtual void CustomDrawSubItem(object sender, DrawListViewSubItemEventArgs e) {

      if (e.Header.Index == 0) {
        using (Brush textBrush = new SolidBrush(e.Item.Selected ? HighlightForeColor : NormalForeColor)) {
          Rectangle textRect = new Rectangle(e.Bounds.X + DrawPadding, e.Bounds.Y + DrawPadding, e.Bounds.Width, e.Bounds.Height - DrawPadding);
          e.Graphics.DrawString(e.Item.Text, Font, textBrush, textRect);
        }
      }
      // The item height follows the row height actually drawn and overwrites the measured value.
      _itemHeight = e.Bounds.Height;
    }

    protected virtual void CustomDrawSubItemBackground(object sender, DrawListViewSubItemEventArgs e) {
      Color backColor = e.Item.Selected ? HighlightBackColor : NormalBackColor;
      using (var backBrush = new SolidBrush(backColor)) {
        e.Graphics.FillRectangle(backBrush, e.Bounds);
      }
    }

    public virtual void AddRange(System.Collections.Generic.IEnumerable<ListViewItem> items) {
      foreach (var item in items) {
        InnerListView.Items.Add(item);
      }
      AdjustSize();
    }

    public virtual void AddRange(ListView.ListViewItemCollection collection) {
      InnerListView.Items.AddRange(collection);
      AdjustSize();
    }

    /// <summary>
    /// Where the item is added to the list depends on the implementation
    /// of the indiviudal classes that uses it.
    /// </summary>
    public virtual void Add(ListViewItem item) {
      InnerListView.Items.Add(item);
      AdjustSize();
    }

    public virtual void Remove(ListViewItem item) {
      InnerListView.Items.Remove(item);
      AdjustSize();
    }

    public virtual void RemoveAt(int index) {
      InnerListView.Items.RemoveAt(index);
      AdjustSize();
    }

    public override Size MaximumSize {
      get { return base.MaximumSize; }
      set {
        // The stored maximum includes the scroll bar width; a requested width of 103 becomes 103
        // plus the scroll bar width.
        _listView.MaximumSize = new Size(value.Width + _verticalScrollWidth, value.Height);
        base.MaximumSize = _listView.MaximumSize;
      }
    }
    public override Size MinimumSize {
      get { return base.MinimumSize; }
      set {
        _listView.MinimumSize = value;
        base.MinimumSize = _listView.MinimumSize;
      }
    }

    /// <summary>
    /// List view used inside the drop-down: it has no header or border, allows single selection
    /// only, is owner-drawn, and its selection follows the mouse.
    /// </summary>
    protected class DoubleBufferListView : ListView {
      private ListViewItem.ListViewSubItem _selectedSubItem = null;

      public DoubleBufferListView() {
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        View = View.Details;
        HeaderStyle = ColumnHeaderStyle.None;
        BorderStyle = BorderStyle.None;
        MultiSelect = false;
        OwnerDraw = true;
        Scrollable = true;
      }

      public ListViewItem.ListViewSubItem SelectedSubItem { get => _selectedSubItem; }

      protected override void OnMouseMove(MouseEventArgs e) {
        // Probing at x = 0 finds the row under the pointer wherever the pointer is across it; the
        // subitem under the pointer is remembered for button highlighting.
        var item = GetItemAt(0, e.Location.Y);
        if (item != null) {
          item.Selected = false;
          item.Selected = true;
          _selectedSubItem = item.GetSubItemAt(e.Location.X, e.Location.Y);
        }

        base.OnMouseMove(e);
      }

      protected override void OnMouseLeave(EventArgs e) {
        // Leaving the list clears both the hover selection and the remembered subitem.
        SelectedItems.Clear();
        _selectedSubItem = null;

        base.OnMouseLeave(e);
      }
    }
  }
}
