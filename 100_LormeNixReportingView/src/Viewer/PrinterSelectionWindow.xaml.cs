using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for PrinterSelectionWindow.xaml
    /// </summary>
    public partial class PrinterSelectionWindow : BaseWindow
    {
        public PrinterSelectionWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
            _printerMappingsDataGrid.SelectionChanged += OnDataGridSelectionChanged;
        }

        /// <summary>
        /// Grid columns are not in the visual tree and do not inherit DataContext, so each one gets
        /// the window's DataContext.
        /// </summary>
        protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
        {
            base.OnPropertyChanged( e );
            if ( e.Property == DataContextProperty )
            {
                foreach ( DataGridColumn column in _printerMappingsDataGrid.Columns )
                {
                    // Only columns present at the moment DataContext changes receive it; columns
                    // added later keep none.
                    column.SetValue( DataContextProperty, e.NewValue );
                }
            }
        }

        /// <summary>
        /// Keeps the selected row visible when selection changes in code and the row is outside the
        /// viewport.
        /// </summary>
        private void OnDataGridSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // The grid may be virtualized.  Unselected item may be viewport.   For some reason the scroll isn't happening automatically, so initiate it here.
            DataGrid grid = sender as DataGrid;
            // With no selection SelectedItem is null and there is nothing to scroll to; the check
            // also covers a sender that is not a DataGrid.
            if ( grid?.SelectedItem != null )
            {
                grid.ScrollIntoView( grid.SelectedItem );
            }
        }

    }
}
