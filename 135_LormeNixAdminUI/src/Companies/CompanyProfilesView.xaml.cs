/*
 * Configures the columns a DevExpress grid generates inside a tab, and supplies the grid's
 * sorting. When the grid reports its columns populated, each column is set up in one pass. A Guid
 * column is hidden; any other column gets a localized header. Every column then gets a name,
 * shared styles from resources, a cell template built for its field type, a Contains auto-filter
 * and custom sort mode. Because every column uses custom sorting, sort comparisons reach the
 * CustomColumnSort handler, which uses one comparer created in the constructor. Unity injects the
 * view model as a property, and it is held only as the DataContext.
 */
using LormeNix.Admin.UI.Shared;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Comparers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Unity;
using CustomColumnSortEventArgs = DevExpress.Xpf.Grid.CustomColumnSortEventArgs;

namespace LormeNix.Admin.UI.Companies
{
    [FusionInjection("CompanyList")]
    public partial class CompanyProfilesView : TabItem
    {
        /// <summary>
        /// One instance serves the sort comparisons of every column; it is created before
        /// InitializeComponent, so it already exists when any grid event fires.
        /// </summary>
        private readonly IntelligentStringComparer _intelligentStringComparer;

        /// <summary> Defualt Constructor </summary>
        public CompanyProfilesView()
        {
            _intelligentStringComparer = new IntelligentStringComparer();
            this.InitializeComponent();
        }

        /// <summary>
        /// Column setup waits for this event because the generated columns only exist once the grid
        /// has populated them.
        /// </summary>
        private void CompanyProfilesDxgGrid_ColumnsPopulated(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.Grid.GridControl grid = (DevExpress.Xpf.Grid.GridControl) sender;
            InitializeGridColumns(grid);
        }

        private void CompanyProfilesDxgGrid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Setting Handled makes the grid use this result instead of its own comparison; this
            // applies to every column because InitializeGridColumns puts each one in custom sort
            // mode.
            e.Result = _intelligentStringComparer.Compare(e.Value1, e.Value2);
            e.Handled = true;
        }

        private void InitializeGridColumns(DevExpress.Xpf.Grid.GridControl grid)
        {
            // The resources are looked up once and reused for every column; FindResource throws if
            // a key is missing, and the as-casts yield null if a resource has another type.
            var normalColumnCellStyle = FindResource(DxGridResourceKeys.NormalColumnCellStyle) as Style;
            var normalColumnHeaderTemplate = FindResource(DxGridResourceKeys.NormalColumnHeaderTemplate) as DataTemplate;
            var normalTextBlockCellStyle = FindResource(DxGridResourceKeys.NormalTextBlockCellStyle) as Style;

            for (int i = 0; i < grid.Columns.Count; i++)
            {
                DevExpress.Xpf.Grid.GridColumn column = grid.Columns[i];
                // A Guid column is hidden and keeps its default header, but it still gets the
                // name, styles, template, filter and sort settings below.
                if (column.FieldType == typeof(System.Guid))
                {
                    column.Visible = false;
                }
                else
                {
                    column.Header = DataGridFunctions.GetLocalizedColumnHeader(column.FieldName, column.FieldType);
                }
                // Spaces are stripped so the name is a single token, e.g. the field "Company Name"
                // gives "CompanyNameColumn".
                column.Name = column.FieldName.Replace(" ", string.Empty) + "Column";

                column.CellStyle = normalColumnCellStyle;
                column.HeaderTemplate = normalColumnHeaderTemplate;
                column.CellTemplate = CreateTemplate(column, normalTextBlockCellStyle);
                column.AutoFilterCondition = DevExpress.Xpf.Grid.AutoFilterCondition.Contains;
                column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            }
        }

        /// <summary>
        /// Builds the cell template in code so one method serves every generated column; both
        /// template kinds bind to the column's field under RowData.Row of the cell's data context.
        /// </summary>
        private DataTemplate CreateTemplate(DevExpress.Xpf.Grid.GridColumn column,Style textBlockStyle)
        {
            FrameworkElementFactory template;
            // Comparing the type name means only bool matches; a nullable bool has the name
            // Nullable`1 and gets the text template.
            if (column.FieldType.Name == nameof(Boolean))
            {
                template = new FrameworkElementFactory(typeof(CheckBox));
                template.SetBinding(ToggleButton.IsCheckedProperty, new Binding($"RowData.Row.{column.FieldName}"));
                template.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                template.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
                // Disabled so the check box only shows the value and cannot be toggled in the
                // grid.
                template.SetValue(IsEnabledProperty, false);
            }
            else
            {
                template = new FrameworkElementFactory(typeof(TextBlock));
                template.SetBinding(TextBlock.TextProperty, new Binding($"RowData.Row.{column.FieldName}"));
                template.SetValue(StyleProperty, textBlockStyle);
                template.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                template.SetValue(MarginProperty, new Thickness(5d, 1d, 5d, 1d));
            }

            return new DataTemplate { VisualTree = template };
        }

        /// <summary>
        /// Unity sets this after construction; the getter casts whatever DataContext holds, so it
        /// throws if DataContext holds another type.
        /// </summary>
        [Dependency]
        public CompanyProfilesViewModel ViewModel
        {
            get { return (CompanyProfilesViewModel) DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
