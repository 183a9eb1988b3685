/*
 * Settings page with a data grid that never keeps a selection. When the page first loads, each of
 * its three columns is passed to UISettings.WatchProperty, and any DataGridLength it returns is
 * applied as that column's width. Cells in the third display position lose their right border.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class MediaSizeOverrideSettingsPageUC
  {
    public MediaSizeOverrideSettingsPageUC()
    {
      InitializeComponent();

      Loaded += this.OnLoaded;
    }

    /// <summary>
    /// Any selection change clears both row and cell selection, so no row or cell stays selected.
    /// </summary>
    private void ValuesDataGrid_SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
    {
      _valuesDataGrid.UnselectAll();
      _valuesDataGrid.UnselectAllCells();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Each column is registered under a string key together with its Width property. The
      // returned value is applied only when it is a DataGridLength, so any other result, including
      // null, leaves the width from the markup.
      object columnWidth = UISettings.WatchProperty(this, this._nameColumn, "_nameColumn", "Width");
      if (columnWidth is DataGridLength length)
      {
        _nameColumn.Width = length;
      }

      columnWidth = UISettings.WatchProperty(this, this._valueColumn, "_valueColumn", "Width");
      if (columnWidth is DataGridLength length2)
      {
        _valueColumn.Width = length2;
      }

      columnWidth = UISettings.WatchProperty(this, this._ownerColumn, "_ownderColumn", "Width");
      if (columnWidth is DataGridLength length3)
      {
        _ownerColumn.Width = length3;
      }
      // Unsubscribing makes the restore run only on the first Loaded, since Loaded can fire again
      // when the page is re-added to the visual tree.
      Loaded -= this.OnLoaded;
    }

    private void CellLoadedHandler( object sender, RoutedEventArgs e)
    {
      if (sender is DataGridCell cell)
      {
        // DisplayIndex 2 is the third visible position, which follows any column reordering. Only
        // the right border is set to zero; the other sides keep their values.
        if (cell.Column.DisplayIndex == 2)
        {
          cell.BorderThickness = new Thickness(
            cell.BorderThickness.Left,
            cell.BorderThickness.Top,
            0.0,
            cell.BorderThickness.Bottom);
        }
      }
    }
  }
}
