/*
 * Builds the calculator's memory drop-down: a "Memory Store" command row, the standard values from
 * the display type, and the user's stored values, with pin and remove buttons on user rows. A
 * comparer sorts command, pinned and standard rows first. _topCount tracks how many such rows
 * there are, so the boundary line is drawn under the last of them and selection lands there after
 * a removal. A mouse-up on a row runs the command, toggles the pin, removes the row or selects the
 * value, and UserDefinedItems gives the user list back for saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using LormeNix.DisplayProperties.CalculatorValues;
using LormeNix.DisplayProperties.Images;

namespace LormeNix.DisplayProperties.Controls {
  internal class CalculatorDropDownList : LormeNixDropDownList {

    /// <summary>
    /// The command order is also the sort key among command rows; Insert is 0, so the store row
    /// counts as a command.
    /// </summary>
    private enum Commands { Insert = 0, }
    /// <summary>
    /// The values match the column indices, so a header or subitem index casts directly to a column
    /// type.
    /// </summary>
    private enum ColumnType { Text = 0, Pin = 1, Remove = 2, }
    private int _topCount = 0;
    private CalculatorDropDownItem _insertCommand;
    /// <summary>
    /// A text-length baseline set after loading or inserting; StoreValue shrinks LargestText back
    /// to it when a shorter text is stored.
    /// </summary>
    private int _previousLargest;

    public CalculatorDropDownList()
      : base() {
      _previousLargest = this.LargestText;
      _topCount = 0;

      // The columns must be added in ColumnType order, because the draw and click code casts
      // column indices to that enum.
      InnerListView.Columns.Add(ColumnType.Text.ToString(), 100);
      InnerListView.Columns.Add(ColumnType.Pin.ToString(), 16);
      InnerListView.Columns.Add(ColumnType.Remove.ToString(), 16);

      // The pin, unpin and remove icons are looked up by these keys when the button cells are
      // drawn.
      ImageList il = new ImageList();
      il.Images.Add("pin", ImageArchive.GetCommonImage("calculator.pinItem.ico"));
      il.Images.Add("unpin",ImageArchive.GetCommonImage("calculator.unpinItem.ico"));
      il.Images.Add("remove", ImageArchive.GetCommonImage("calculator.deleteItem.ico"));
      InnerListView.LargeImageList = il;

      // The comparer orders rows as commands first, then pinned and standard rows, then the
      // remaining rows by value.
      this.InnerListView.ListViewItemSorter = new CalculatorDropDownComparer();
      
      this.ItemWidth = 132;
      this.MinimumSize = new Size(this.ItemWidth, this.ItemHeight);
      this.MaximumSize = new Size(this.ItemWidth, this.ItemHeight * this.MaxShownItems);
      this.InnerListView.Height = this.ItemHeight * this.MaxShownItems;
      this.Size = this.InnerListView.Size;

      // The store row is kept in a field because StoreValue reads and writes its Text and Value.
      _insertCommand = new CalculatorDropDownItem("Memory Store", ImageArchive.GetCommonImage("calculator.addItem.ico"), (int)Commands.Insert);
      this.Add(_insertCommand);
    }

    public CalculatorDropDownList(IEnumerable<CalculatorDataValue> userValues, ICalculatorValue displayType)
      : this() {
      foreach (var item in displayType.StandardValues) {
        if (item is CalculatorDataValue) {
          var value = (CalculatorDataValue)item;
          // Only CalculatorDataValue entries are shown; an entry with empty text falls back to the
          // display type's formatted value.
          string text = (value.Text == String.Empty) ? displayType.ConvertFromInternalToDisplay(value.Value) : value.Text;
          this.InnerListView.Items.Add(new CalculatorDropDownItem(value.Value, text, value.Pinned, true));
        }
      }

      // A snapshot of the standard rows in which each row can be claimed once; for user values [5,
      // 5], the first 5 marks the standard 5 as a user row and the second 5 gets a new row of its
      // own.
      List<CalculatorDropDownItem> standardValues = new List<CalculatorDropDownItem>(this.StandardValues);
      foreach (CalculatorDataValue value in userValues) {
        bool foundItem = false;
        // Walks backwards so that RemoveAt does not shift the next candidate out of reach.
        for (int i = standardValues.Count - 1; i >= 0; i--) {
          if (standardValues[i].Value == value.Value) {
            standardValues[i].IsUserValue = true;
            standardValues[i].Pinned = value.Pinned;
            standardValues.RemoveAt(i);
            foundItem = true;
          }
        }
        if (!foundItem) {
          // These rows go straight into the inner ListView and skip Add's duplicate check and
          // _topCount update.
          this.InnerListView.Items.Add(new CalculatorDropDownItem(value.Value, displayType.ConvertFromInternalToDisplay(value.Value), value.Pinned));
        }
      }
      // The direct adds above bypassed the width bookkeeping, so the largest text is rescanned and
      // the baseline taken from it.
      this.UpdateLargestText();
      _previousLargest = this.LargestText;

      this.AdjustSize();
      // Recounts after every row exists, because the rows added above were not counted by Add.
      this.RecountTopItems();
    }

    private IEnumerable<CalculatorDropDownItem> StandardValues {
      get {
        foreach (CalculatorDropDownItem item in InnerListView.Items) {
          if (item.IsStandardValue) {
            yield return item;
          }
        }
      }
    }

    public CalculatorDataValue StoreValue {
      // Reads the current contents of the store row; the result is never pinned.
      get { return new CalculatorDataValue(_insertCommand.Value, _insertCommand.Text); }
      set {
        _insertCommand.Text = value.Text;
        _insertCommand.Value = value.Value;

        // Widens the list for a long stored text, and shrinks back towards the loaded baseline,
        // never below the stored text, when a shorter text follows.
        if (value.Text.Length > this.LargestText && value.Text.Length > _previousLargest) this.LargestText = value.Text.Length;
        // Example: with a baseline of 10 and LargestText 10, storing a 14-character text raises
        // LargestText to 14, and then storing a 6-character text sets it to max(10, 6) = 10.
        if (value.Text.Length < this.LargestText && _previousLargest != this.LargestText) this.LargestText = Math.Max(_previousLargest, value.Text.Length);
      }
    }

    public List<CalculatorDataValue> UserDefinedItems {
      // Returns only rows flagged as user values, including standard rows the user has claimed;
      // each result keeps only the value and the pinned flag, with empty text.
      get {
        List<CalculatorDataValue> results = new List<CalculatorDataValue>();
        foreach (CalculatorDropDownItem item in InnerListView.Items) {
          if (item.IsUserValue) {
            results.Add(new CalculatorDataValue(item.Value, item.Pinned));
          }
        }
        return results;
      }
    }

    /// <summary>
    /// Counts command, pinned and standard rows; because the comparer puts them first, the count is
    /// also the index just past the top block.
    /// </summary>
    private void RecountTopItems() {
      _topCount = (from i in InnerListView.Items.OfType<CalculatorDropDownItem>()
                   where i.TopPosition
                   select i).Count();
    }

    private void RemoveAction(CalculatorDropDownItem item) {
      // A standard row is never removed: clearing IsUserValue hides its buttons and drops it from
      // UserDefinedItems, and the row stays selected.
      if (item.IsStandardValue) {
        item.IsUserValue = false;
        item.Selected = true;
        return;
      }
      this.RemoveAt(item.Index);
      RecountTopItems();
      // Selects the last top-block row; the store command keeps _topCount at one or more.
      InnerListView.Items[_topCount - 1].Selected = true;
    }

    private void PinAction(CalculatorDropDownItem item) {
      // Toggling the pin changes TopPosition, so the count is refreshed and the list resorted,
      // which moves the row across the boundary.
      item.Pinned = !item.Pinned;
      this.RecountTopItems();
      InnerListView.Sort();
    }

    private void InsertAction(CalculatorDropDownItem item) {
      // Goes through Add, which marks a matching standard row as a user row instead of adding a
      // new one and adds nothing when a user row already has this value.
      this.Add(new CalculatorDropDownItem(item.Value, item.Text));
      // Raises the baseline so that a long stored text, now a list row, is not shrunk away by the
      // next StoreValue.
      if (_previousLargest < LargestText) {
        _previousLargest = LargestText;
      }
    }

    private void DrawBoundaryLine(DrawListViewSubItemEventArgs e, CalculatorDropDownItem item) {
      // Draws the separator under the last top-block row; this depends on the sorted order keeping
      // every top row at an index below _topCount.
      if (e.ItemIndex == _topCount - 1) {
        e.Graphics.DrawLine(Pens.DarkGray, new Point(e.Bounds.X, e.Bounds.Bottom - this.DrawPadding), new Point(e.Bounds.Right, e.Bounds.Bottom - this.DrawPadding));
      }
    }

    private void DrawCalculatorCommands(DrawListViewSubItemEventArgs e, CalculatorDropDownItem item) {
      // Example: ItemHeight 20 gives a 12-pixel icon and padding (20 - 12) / 2 + 1 = 5; ItemHeight
      // 10 with DrawPadding 2 gives an 8-pixel icon and padding 2.
      int iconSize = (this.ItemHeight < 12) ? this.ItemHeight - this.DrawPadding : 12;
      int iconPadding = ((this.ItemHeight - iconSize) / 2) + 1;

      Rectangle iconRect = new Rectangle(e.Bounds.Right - iconSize - iconPadding, e.Bounds.Y + iconPadding, iconSize, iconSize);
      System.Windows.Forms.VisualStyles.PushButtonState buttonState = e.Item.Selected ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed : System.Windows.Forms.VisualStyles.PushButtonState.Normal;

      // The whole command row is drawn as a push button that looks pressed while the row is
      // selected under the mouse.
      ButtonRenderer.DrawButton(e.Graphics, e.Bounds, item.Text, this.Font, TextFormatFlags.Default, item.Image, iconRect, false, buttonState);
    }

    private void DrawSubItemButtons(DrawListViewSubItemEventArgs e, CalculatorDropDownItem item) {
      // Rows that are not user values, such as unclaimed standard values, get no pin or remove
      // buttons.
      if (!item.IsUserValue) { return; }

      ColumnType columnType = (ColumnType)e.Header.Index;
      Rectangle imageRect = new Rectangle(e.Bounds.X + this.DrawPadding, e.Bounds.Y + this.DrawPadding, 12, 12);
      // Highlights only the button cell under the pointer, which DoubleBufferListView records on
      // mouse move.
      if (columnType != ColumnType.Text && e.SubItem == (this.InnerListView as DoubleBufferListView).SelectedSubItem) {
        e.Graphics.FillRectangle(Brushes.Orange, e.Bounds);
      }
      switch (columnType) {
        case ColumnType.Pin:
          if (item.Pinned) {
            e.Graphics.DrawImage(InnerListView.LargeImageList.Images["pin"], imageRect);
          } else {
            e.Graphics.DrawImage(InnerListView.LargeImageList.Images["unpin"], imageRect);
          }
          break;
        case ColumnType.Remove:
          e.Graphics.DrawImage(InnerListView.LargeImageList.Images["remove"], imageRect);
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Returns true when the click hit the pin or remove cell of a user row, so the caller does not
    /// also select the value.
    /// </summary>
    private bool SubItemButtonMouseUp(CalculatorDropDownItem item, ColumnType columnType) {
      if (item.IsUserValue) {
        switch (columnType) {
          case ColumnType.Pin:
            this.PinAction(item);
            return true;
          case ColumnType.Remove:
            this.RemoveAction(item);
            return true;
          default:
            break;
        }
      }
      return false;
    }

    protected override void ColumnMouseUp(object sender, ListViewHitTestInfo hitTestInfo, int columnIndex) {
      CalculatorDropDownItem hitItem = (CalculatorDropDownItem)hitTestInfo.Item;
      // Command rows only run their command and never reach SelectItem.
      if (hitItem.IsCommand) {
        if (hitItem.CommandOrder == (int)Commands.Insert) {
          this.InsertAction(hitItem);
        }
        return;
      }
      if (SubItemButtonMouseUp(hitItem, (ColumnType)columnIndex)) { return; }
      SelectItem(this, hitTestInfo);
    }

    protected override void CustomDrawSubItemBackground(object sender, DrawListViewSubItemEventArgs e) {
      CalculatorDropDownItem item = (CalculatorDropDownItem)e.Item;

      // Unselected standard rows get a light grey fill in place of the base colors.
      if (item.IsStandardValue && !item.Selected) {
        e.Graphics.FillRectangle(Brushes.WhiteSmoke, e.Bounds);
        return;
      }

      base.CustomDrawSubItemBackground(sender, e);
    }

    protected override void CustomDrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
      CalculatorDropDownItem item = (CalculatorDropDownItem)e.Item;
      if (item.IsCommand) {
        this.DrawCalculatorCommands(e, item);
        return;
      }
      // Paints the button cells, then the boundary line, then the text, over the background
      // already filled.
      this.DrawSubItemButtons(e, item);
      this.DrawBoundaryLine(e, item);
      base.CustomDrawSubItem(sender, e);
    }

    public override void Add(ListViewItem item) {
      // Starts after the first row. A row with the same Value either claims a standard row as a
      // user row and selects it, or drops the new item; item must be a CalculatorDropDownItem.
      for (int i = 1; i < InnerListView.Items.Count; i++) {
        CalculatorDropDownItem currentItem = (CalculatorDropDownItem)InnerListView.Items[i];
        if (currentItem.Value == ((CalculatorDropDownItem)item).Value) {
          if (currentItem.IsStandardValue) {
            currentItem.IsUserValue = true;
            currentItem.Selected = true;
          }
          return;
        }
      }
      // Only pinned new rows raise _topCount here; rows added by the constructor or AddRange are
      // counted by RecountTopItems.
      if ((item as CalculatorDropDownItem).Pinned) {
        _topCount++;
      }
      base.Add(item);
    }

    public override void AddRange(IEnumerable<ListViewItem> items) {
      // After a range add, the top block is recounted in full.
      base.AddRange(items);
      RecountTopItems();
    }

    public override void AddRange(ListView.ListViewItemCollection collection) {
      base.AddRange(collection);
      RecountTopItems();
    }

    private class CalculatorDropDownComparer : IComparer {
      private int Compare(CalculatorDropDownItem x, CalculatorDropDownItem y) {
        // Example: a pinned 7 against an unpinned 3 returns -1, so 7 comes first; two unpinned
        // rows 3 and 7 fall through to the value comparison, and 3 comes first.
        if ((x.IsCommand && !y.IsCommand) || (x.TopPosition && !y.TopPosition)) {
          return -1;
        } else if ((!x.IsCommand && y.IsCommand) || (!x.TopPosition && y.TopPosition)) {
          return 1;
        } else if ((x.CommandOrder < 0 && y.CommandOrder < 0)) {
          return x.Value.CompareTo(y.Value);
        }
        // Reached only when both rows are commands, since a command against a value row is settled
        // above.
        return x.CommandOrder.CompareTo(y.CommandOrder);
      }

      public int Compare(object x, object y) {
        return Compare((CalculatorDropDownItem)x, (CalculatorDropDownItem)y);
      }
    }
  }
}
