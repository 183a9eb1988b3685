using DevExpress.Xpf.Grid;
using System;
using System.Linq;
using System.Windows;

namespace LormeNix.Admin.UI.Shared.DedicatedSearch
{
  public partial class DedicatedSearchWindow : Window
  {
    public DedicatedSearchWindow()
    {
      this.InitializeComponent();
    }

    private void OnAutoGeneratingColumn(object sender, RoutedEventArgs e)
    {
      GridControl gridControl = sender as GridControl;
      // ToList iterates over a copy, so removing columns inside the loop does not change the
      // collection being enumerated.
      foreach (GridColumn column in gridControl.Columns.ToList())
      {
        if (column.FieldType == typeof(Guid))
        {
          gridControl.Columns.Remove(column);
        }
        else
        {
          // Spaces are stripped to form the column name, e.g. "Order Date" becomes "OrderDate".
          column.Name = column.FieldName.Replace(" ", string.Empty);
          column.Header = DataGridFunctions.GetLocalizedColumnHeader(column.HeaderCaption.ToString(), column.FieldType);
          column.FilterPopupMode = FilterPopupMode.CheckedList;
          column.AutoFilterCondition = AutoFilterCondition.Equals;
        }
      }
    }

    /// <summary>
    /// Reads and writes DataContext directly, so setting this rebinds the window.
    /// </summary>
    public object ViewModel
    {
      get => this.DataContext;
      set => this.DataContext = value;
    }
  }
}
