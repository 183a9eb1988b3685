/*
 * A ListView that shows layout sheets either as thumbnails or as a ten-column detail table, and
 * reports the user's selection to listeners. UpdateViewItems rebuilds the items and thumbnail
 * images from a sheet collection, stores each sheet in its item's Tag, and reselects the sheets
 * held in lastSheetSelection. User selection flows through PageListView_ItemSelectionChanged into
 * lastSheetSelection and the SheetSelectionChanged event. The updatingItems flag suppresses that
 * path while items or selection are changed from code. Header clicks set the column and direction
 * on the nested sorter and re-sort.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;

using Daldaren.Shared.Printing;

namespace Daldaren.UI.Controls
{
  public class SheetListView : ListView
  {
    /// <summary>
    /// One image per sheet, added in the same order as the items, so item i's image index i points
    /// at its own sheet's thumbnail.
    /// </summary>
    private ImageList imageThumbnails;
    private readonly SheetDetailSorter sheetListSorter;
    /// <summary>
    /// True while code changes items or selection, so the selection handler ignores the events
    /// those changes raise.
    /// </summary>
    private bool updatingItems = false;
    /// <summary>
    /// Last non-empty selection, used to reselect matching sheets when the items are rebuilt.
    /// </summary>
    private LayoutSheetPrimitiveCollection lastSheetSelection = new LayoutSheetPrimitiveCollection();
    private MenuItem contextMenuItem_Details;
    private MenuItem contextMenuItem_Thumnails;
    private MenuItem contextMenuItem_SelectAll;
    public event SheetSelectionChangedHandler SheetSelectionChanged;
    public LayoutSheetPrimitiveCollection SelectedSheets
    {
      get 
      {
        // Returns a copy, so callers cannot alter lastSheetSelection through this property.
        LayoutSheetPrimitiveCollection selectedSheets = new LayoutSheetPrimitiveCollection();
        selectedSheets.AddRange(lastSheetSelection);
        return selectedSheets; 
      }
    }
    private void InitializeContextMenu()
    {
      contextMenuItem_Details = new MenuItem(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Details), new EventHandler(ContextMenu_Click));
      contextMenuItem_Thumnails = new MenuItem(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Thumbnails), new EventHandler(ContextMenu_Click));
      contextMenuItem_SelectAll = new MenuItem(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_SelectAll), new EventHandler(ContextMenu_Click));

      ContextMenu cm = new ContextMenu();
      cm.MenuItems.Add(contextMenuItem_Details);
      cm.MenuItems.Add(contextMenuItem_Thumnails);
      cm.MenuItems.Add(@"-");
      cm.MenuItems.Add(contextMenuItem_SelectAll);

      // Thumbnails start checked, matching the constructor, which attaches imageThumbnails as
      // LargeImageList.
      CheckMenuItem(contextMenuItem_Thumnails);

      this.ContextMenu = cm;
    }

    /// <summary>
    /// Radio-style check: every item in the same parent menu is unchecked except checkItem,
    /// including the separator and Select All. Does nothing if the item is null or not yet in a
    /// menu.
    /// </summary>
    private void CheckMenuItem(MenuItem checkItem)
    {
      if (checkItem != null && checkItem.Parent != null)
      {
        Menu.MenuItemCollection menuItems = checkItem.Parent.MenuItems;
        for (int i = 0; i < menuItems.Count; ++i)
        {
          menuItems[i].Checked = (menuItems[i] == checkItem);
        }
      }
    }

    /// <summary>
    /// All three menu items share this handler and are told apart by reference.
    /// </summary>
    private void ContextMenu_Click(object sender, EventArgs e)
    {
      if (sender == contextMenuItem_Details)
      {
        CheckMenuItem(sender as MenuItem);

        if (this.View != View.Details)
        {
          this.View = View.Details;
          // Large images are detached in details view and reattached when switching back to
          // thumbnails.
          LargeImageList = null;
          AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }
      }
      else if (sender == contextMenuItem_Thumnails)
      {
        CheckMenuItem(sender as MenuItem);

        if (this.View != View.LargeIcon)
        {
          this.View = View.LargeIcon;
          LargeImageList = imageThumbnails;
        }
      }
      else if (sender == contextMenuItem_SelectAll)
      {
        // updatingItems is false here, so each newly selected item raises the selection handler,
        // and SheetSelectionChanged can fire once per item with a growing selection.
        for (int si = 0; si < Items.Count; si++)
        {
          Items[si].Selected = true;
        }
      }
    }

    public SheetListView()
    {
      InitializeContextMenu();
      this.DoubleBuffered = true;

      HideSelection = false;
      FullRowSelect = true;
      ShowItemToolTips = true;
      AllowColumnReorder = true;
      Sorting = SortOrder.Ascending;

      // Column order must match the SubItems order in UpdateViewItems, because the sorter compares
      // SubItems by column index.
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Name), 150, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Qty), 70, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_SceenSize), 150, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Height), 90, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Width), 90, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Printer), 200, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Scale), 100, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_Orientation), 100, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_PlotConfiguration), 100, HorizontalAlignment.Left);
      Columns.Add(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STR_SheetListView_LineSet), 100, HorizontalAlignment.Left);

      imageThumbnails = new ImageList();
      this.LargeImageList = imageThumbnails;

      this.sheetListSorter = new SheetDetailSorter();
      // The sorter starts with Order None, so Compare returns 0 until a header is clicked.
      this.ListViewItemSorter = sheetListSorter;

      ColumnClick += new ColumnClickEventHandler(SheetDetailsHeaderClick);
      ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(PageListView_ItemSelectionChanged);
    }

    public void UpdateViewItems(LayoutSheetPrimitiveCollection pagePrimitives)
    {
      // Suppresses selection events while items are cleared and re-added, so rebuilding does not
      // notify listeners or overwrite lastSheetSelection.
      updatingItems = true;

      this.SuspendLayout();
      Items.Clear();

      imageThumbnails.Images.Clear();
      if (pagePrimitives.Count > 0)
      {
        // The first thumbnail's size sets the list's image size. With an empty collection the
        // previous size is kept.
        imageThumbnails.ImageSize = pagePrimitives[0].Thumbnail.Size;
      }
      for (int i = 0; i < pagePrimitives.Count; ++i)
      {
        LayoutSheetPrimitive pagePrimitive = pagePrimitives[i];
        imageThumbnails.Images.Add(pagePrimitive.Thumbnail);
        Daldaren.Shared.DisplayProperties.DisplayPropertiesLayoutSheet displayProperty = pagePrimitive.GetDisplayProperties();

        // The image index i matches the position at which this sheet's thumbnail was just added.
        ListViewItem item = new ListViewItem(displayProperty.SheetName, i);
        item.Tag = pagePrimitive;
        item.ToolTipText = pagePrimitive.Information;
        // Example: if lastSheetSelection holds sheet B and the new collection is [A, B, C], only
        // item 1 starts selected.
        item.Selected = lastSheetSelection.Contains(pagePrimitive);
        item.SubItems.Add(pagePrimitive.Properties.QuantityToPrint.ToString());
        // Picker columns show the standard string at the picker's current index.
        item.SubItems.Add(displayProperty.PaperPicker.StandardStrings[displayProperty.PaperPicker.CurrentIndex]);
        item.SubItems.Add(displayProperty.SheetHeight.ToString());
        item.SubItems.Add(displayProperty.SheetWidth.ToString());
        item.SubItems.Add(displayProperty.PrinterPicker.StandardStrings[displayProperty.PrinterPicker.CurrentIndex]);
        item.SubItems.Add(pagePrimitive.Properties.PlotScale.ToString());
        item.SubItems.Add(displayProperty.Orientation.StandardStrings[displayProperty.Orientation.CurrentIndex]);
        item.SubItems.Add(pagePrimitive.Properties.PlotConfiguration.ToString());
        item.SubItems.Add(pagePrimitive.Properties.ColorLineStyleSetName.ToString());
        Items.Add(item);
      }

      AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

      updatingItems = false;
      this.ResumeLayout();
    }

    /// <summary>
    /// Collects the Tag sheets of the selected items and skips items whose Tag is not a
    /// LayoutSheetPrimitive.
    /// </summary>
    private LayoutSheetPrimitiveCollection GetCurrentSheetSelection()
    {
      LayoutSheetPrimitiveCollection sheets = new LayoutSheetPrimitiveCollection();
      foreach (System.Object selectedSheet in SelectedItems)
      {
        LayoutSheetPrimitive sheet = ((ListViewItem)selectedSheet).Tag as LayoutSheetPrimitive;
        if (sheet != null)
        {
          sheets.Add(sheet);
        }
      }

      return sheets;
    }

    /// <summary>
    /// Ignored while an update is in progress. For an out-of-range index, the visible selection is
    /// cleared but lastSheetSelection is kept. SheetSelectionChanged is not raised.
    /// </summary>
    public void SetSelectedSheetIndex(int selectedIndex)
    {
      if (updatingItems)
      {
        return;
      }

      updatingItems = true;
      SelectedItems.Clear();

      if (selectedIndex >= 0 && selectedIndex < Items.Count)
      {
        SelectedIndices.Add(selectedIndex);
        lastSheetSelection.Clear();
        lastSheetSelection.AddRange(GetCurrentSheetSelection());
      }
      updatingItems = false;
    }

    /// <summary>
    /// When the user clicks another item, a deselect event with an empty selection may arrive
    /// first. Empty selections are ignored, so lastSheetSelection keeps the previous sheets and
    /// listeners are not notified.
    /// </summary>
    void PageListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      if (updatingItems)
      {
        return;
      }

      updatingItems = true;
      {
        LayoutSheetPrimitiveCollection selectedSheets = GetCurrentSheetSelection();

        if (selectedSheets.Count > 0)
        {
          lastSheetSelection.Clear();
          lastSheetSelection.AddRange(selectedSheets);
          if (SheetSelectionChanged != null)
          {
            SheetSelectionChanged(selectedSheets);
          }
        }
      }
      updatingItems = false;
    }

    /// <summary>
    /// Clicking the current sort column toggles the direction, and any other column sorts
    /// ascending. At start, SortColumn is 0 and Order is None, so a first click on Name gives
    /// ascending. Clicking Name again gives descending, and clicking Qty gives Qty ascending.
    /// </summary>
    private void SheetDetailsHeaderClick(object sender, ColumnClickEventArgs e)
    {
      if (e.Column == sheetListSorter.SortColumn)
      {
        if (sheetListSorter.Order == SortOrder.Ascending)
        {
          sheetListSorter.Order = SortOrder.Descending;
        }
        else
        {
          sheetListSorter.Order = SortOrder.Ascending;
        }
      }
      else
      {
        sheetListSorter.SortColumn = e.Column;
        sheetListSorter.Order = SortOrder.Ascending;
      }

      Sort();
      Refresh();
    }

    public delegate void SheetSelectionChangedHandler(LayoutSheetPrimitiveCollection selectedSheets);

    /// <summary>
    /// Compares the items' subitem text case-insensitively, so numeric columns sort as text, for
    /// example "10" before "9".
    /// </summary>
    public class SheetDetailSorter : System.Collections.IComparer
    {
      private int columnToSort;
      private SortOrder orderOfSort;
      private System.Collections.CaseInsensitiveComparer objectCompare;

      public SheetDetailSorter()
      {
        columnToSort = 0;
        orderOfSort = SortOrder.None;
        objectCompare = new System.Collections.CaseInsensitiveComparer();
      }

      #region IComparer Members

      public int Compare(object x, object y)
      {
        int compareResult;
        ListViewItem listviewX, listviewY;

        listviewX = (ListViewItem)x;
        listviewY = (ListViewItem)y;

        compareResult = objectCompare.Compare(listviewX.SubItems[columnToSort].Text,
                                   listviewY.SubItems[columnToSort].Text);
        if (orderOfSort == SortOrder.Ascending)
        {
          return compareResult;
        }
        else if (orderOfSort == SortOrder.Descending)
        {
          return (-compareResult);
        }
        else
        {
          // Order None treats every pair as equal.
          return 0;
        }
      }

      public int SortColumn { get { return columnToSort; } set { columnToSort = value; } }
      public SortOrder Order { get { return orderOfSort; } set { orderOfSort = value; } }
      #endregion
    }
  }
}
