/*
 * Hosts a lookup editor whose drop-down grid lists dedicated-search results, and exposes a
 * bindable ViewModel property for it. When the grid generates its columns, each column gets a name
 * without spaces. Guid columns and columns past MaxColumns are hidden. The others get localized
 * headers and custom sorting, and the grid sorts ascending by the editor's display member. Custom
 * sorting sends every comparison to one shared IntelligentStringComparer. Grid customizations are
 * loaded through a lazily fetched CustomizationControlService when the popup opens, and saved when
 * the grid loses focus.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.Comparers;
using System;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Shared.DedicatedSearch
{
    /// <summary>
    /// Interaction logic for DedicatedSearchLookUp.xaml
    /// </summary>
    public partial class DedicatedSearchLookUp : IDockableObject
    {
        #region Fields, Properties & Constructor

        public DedicatedSearchLookUp()
        {
            // Created once per control and reused for every comparison in
            // GridControl_CustomColumnSort.
            _intelligentStringComparer = new IntelligentStringComparer();
            InitializeComponent();
        }

        /// <summary>
        /// Registered as object with no metadata, so any view model instance can be bound and no
        /// change callback runs.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ViewModelProperty =
                System.Windows.DependencyProperty.Register("ViewModel", typeof(object), typeof(DedicatedSearchLookUp));

        public object ViewModel
        {
            get { return (object)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Counts columns by position, hidden ones included. The default of 1 lets at most the
        /// first column show.
        /// </summary>
        private int _maxColumns = 1;
        /// <summary>
        /// A plain CLR property, not a dependency property, so it takes a fixed value and cannot be
        /// the target of a binding.
        /// </summary>
        public int MaxColumns
        {
            get { return _maxColumns; }
            set { _maxColumns = value; }
        }

        private bool _isRequired;
        public bool IsRequired
        {
            get { return _isRequired; }
            set { _isRequired = value; }
        }

        private bool _showPopupButton = true;
        public bool ShowPopupButton
        {
            get { return _showPopupButton; }
            set { _showPopupButton = value; }
        }

        private CustomizationControlService _customizationService;

        /// <summary>
        /// Resolved from the attached CustomizationBehavior on first use and cached. A null result
        /// is looked up again on the next access.
        /// </summary>
        private CustomizationControlService CustomizationService
        {
            get
            {
                if (_customizationService == null)
                {
                    _customizationService = CustomizationBehavior.GetCustomizationControlService(this);
                }

                return _customizationService;
            }
        }

        private readonly IntelligentStringComparer _intelligentStringComparer;

        #endregion

        #region Eventhandles

        //hide all unneeded columns of the grid
        private void GridControl_ColumnsPopulated(object sender, System.Windows.RoutedEventArgs e)
        {
            var gridControl = (GridControl)sender;

            for (int i = 0; i < gridControl.Columns.Count; i++)
            {
                var dataGridColumn = gridControl.Columns[i];
                // Spaces are stripped from the field name, so the field "Company Name" gives the
                // column name "CompanyName".
                dataGridColumn.Name = dataGridColumn.FieldName.Replace(" ", String.Empty);

                // Example with MaxColumns 2 and columns [Id (Guid), Name, City]: Id is hidden by
                // its type, Name shows (i+1 = 2, not above 2), and City is hidden (3 > 2).
                if (dataGridColumn.FieldType == typeof(Guid) || i + 1 > _maxColumns)
                {
                    dataGridColumn.Visible = false;
                }
                else
                {
                    dataGridColumn.Header = DataGridFunctions.GetLocalizedColumnHeader(dataGridColumn.FieldName, dataGridColumn.FieldType);
                    // Custom sort mode makes the grid raise CustomColumnSort, handled below,
                    // instead of comparing values itself.
                    dataGridColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                }
            }

            // Appended to SortInfo on every ColumnsPopulated call, sorting ascending on the
            // lookup's DisplayMember field.
            gridControl.SortInfo.Add(new GridSortInfo(_dedicatedSearchLookUp.DisplayMember, System.ComponentModel.ListSortDirection.Ascending));
        }

        /// <summary>
        /// On opening the popup, load the saved customizations of the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomLookUpEdit_PopupOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            CustomizationService.LoadCustomizations(this);
        }

        /// <summary>
        /// when the control lose focus, save the column width and sort order as customizations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridControl_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            CustomizationService.SaveCustomizations(this);
        }

        private void GridControl_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            e.Result = _intelligentStringComparer.Compare(e.Value1, e.Value2);
            // Marking the event handled makes the grid use e.Result as the comparison outcome.
            e.Handled = true;
        }

        #endregion
    }
}
