/*
 * Sets up a window that acts as main window or dialog depending on the constructor flag, hands its
 * DataContext to each program grid column, and scrolls the grid to a newly selected row.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer;

public partial class ProgramMappingWindow : BaseWindow
{
    public ProgramMappingWindow(bool asMainWindow)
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

        ProgramsDataGrid.SelectionChanged += ProgramsSelectionChanged;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // Grid columns are not in the visual or logical tree and so do not inherit DataContext;
        // only columns present when DataContext changes receive the new value.
        if (e.Property == DataContextProperty)
        {
            foreach (DataGridColumn dataGridColumn in ProgramsDataGrid.Columns)
            {
                dataGridColumn.SetValue(DataContextProperty, e.NewValue);
            }
        }
    }

    /// <summary>
    /// This keeps a selection made in code in view. A null selection is not scrolled to.
    /// </summary>
    private void ProgramsSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ProgramsDataGrid.SelectedItem != null)
        {
            ProgramsDataGrid.ScrollIntoView(ProgramsDataGrid.SelectedItem);
        }
    }
}
