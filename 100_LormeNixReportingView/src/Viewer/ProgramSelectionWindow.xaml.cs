/*
 * Dialog window holding a program-mappings DataGrid whose code-behind keeps the grid's columns in
 * step with the window's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ProgramSelectionWindow.xaml
    /// </summary>
    public partial class ProgramSelectionWindow : BaseWindow
    {
        public ProgramSelectionWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
        }

        protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
        {
            base.OnPropertyChanged( e );
            if ( e.Property == DataContextProperty )
            {
                // DataGridColumn objects are not in the visual tree and do not inherit
                // DataContext, so each column receives the new value explicitly.
                foreach ( DataGridColumn column in _programMappingsDataGrid.Columns )
                {
                    column.SetValue( DataContextProperty, e.NewValue );
                }
            }
        }
    }
}
