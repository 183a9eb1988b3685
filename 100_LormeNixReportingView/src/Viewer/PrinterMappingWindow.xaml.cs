/*
 * Sets up a window that acts as main window or dialog depending on the constructor flag, hands its
 * DataContext to each printer grid column, and scrolls the grid to a newly selected row.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer;

public partial class PrinterMappingWindow : BaseWindow
{
    public PrinterMappingWindow(bool asMainWindow)
    {
        InitializeComponent();
        if (asMainWindow)
        {
            WindowHelper.MakeMainWindow(this);
        }
        else
        {
            WindowHelper.MakeDialogWindow(this);
        }

        PrinterDataGrid.SelectionChanged += PrinterSelectionChanged;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // Grid columns are not in the visual or logical tree and so do not inherit DataContext;
        // only columns present when DataContext changes receive the new value.
        if (e.Property == DataContextProperty)
        {
            foreach (DataGridColumn dataGridColumn in PrinterDataGrid.Columns)
            {
                dataGridColumn.SetValue(DataContextProperty, e.NewValue);
            }
        }
    }

    /// <summary>
    /// This keeps a selection made in code in view. A null selection is not passed to
    /// ScrollIntoView.
    /// </summary>
    private void PrinterSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (PrinterDataGrid.SelectedItem != null)
        {
            PrinterDataGrid.ScrollIntoView(PrinterDataGrid.SelectedItem);
        }
    }
}
