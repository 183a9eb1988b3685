/*
 * Dialog code-behind that, once loaded, restores four data grid column widths from values returned
 * by UISettings.WatchProperty, and copies every new DataContext onto each query parameters grid
 * column. WPF columns sit outside the visual tree, so they do not inherit the window's DataContext
 * by themselves.
 */
using LormeNix.Reporting.BusinessManagers.Designer;
using LormeNix.Reporting.Common.Enums;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Compilation;
using LormeNix.Reporting.View.Dialog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for EditDataSetWindow.xaml
    /// </summary>
    public partial class EditDataSetWindow : BaseWindow
    {
        public EditDataSetWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);

            // Set up width watching after window is loaded
            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Runs once, because the handler unsubscribes itself, so a later Loaded event does not
        /// call WatchWidth again.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribe to width property changes for all columns
            WatchWidth(_nameDataGridTemplateColumn, "_nameDataGridTemplateColumn");
            WatchWidth(_fieldDataGridTemplateColumn, "_fieldDataGridTemplateColumn");
            WatchWidth(_typeDataGridTemplateColumn, "_typeDataGridTemplateColumn");
            WatchWidth(_name, "_name");

            this.Loaded -= OnLoaded;
        }

        private void WatchWidth(DataGridColumn column, string columnName)
        {
            // A result that is not a DataGridLength becomes null through the as-cast, and the
            // width set in XAML stays.
            DataGridLength? width = UISettings.WatchProperty(this, column, columnName, "Width") as DataGridLength?;
            if (width.HasValue && width != null)
            {
                column.Width = (DataGridLength)width;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == FrameworkElement.DataContextProperty)
            {
                foreach (DataGridColumn column in _queryParametersDataGrid.Columns)
                {
                    // Every column gets the same new context object, which lets bindings declared
                    // on columns resolve.
                    column.SetValue(FrameworkElement.DataContextProperty, e.NewValue);
                }
            }
        }
    }
}
