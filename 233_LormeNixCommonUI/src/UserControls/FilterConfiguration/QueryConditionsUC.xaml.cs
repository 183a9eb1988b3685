/*
 * Edits the list of condition filters held by the bound IConditionsPacket in a grid with a
 * toolbar. The add, remove, move and clear handlers change the packet's Filters collection
 * directly. Each change they make marks the DataContext as changed through SetHasChanges.
 * Afterwards they call UpdateToolbarButtons, which re-derives the buttons' enabled state from the
 * grid's focused row and visible row count. Filters are chained by an Operand, and the last filter
 * is kept at None until another filter is appended after it. Field choice goes through
 * CommonDialogService, and the filters' parse errors are reported once, after the grid view first
 * loads.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Services;
using DevExpress.Xpf.Editors.DateNavigator.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.DateNavigator;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for QueryConditionsUC.xaml
    /// </summary>
    public partial class QueryConditionsUC
    {
        /// <summary>
        /// Creates a new QueryConditionsUC instance.
        /// </summary>
        public QueryConditionsUC()
        {
            // The grid, view and button fields used below are created by InitializeComponent, so
            // hooking events must come after it.
            this.InitializeComponent();
            // The handler unsubscribes itself on its first run, so later Loaded events do not
            // repeat the error report.
            _tableView.Loaded += TableViewLoaded;
            // Moving the selection changes which rows can move up or down, so the buttons are
            // re-evaluated.
            this._queryConditionsDxGrid.SelectedItemChanged += delegate(object s, SelectedItemChangedEventArgs e) { this.UpdateToolbarButtons(); };
        }

        #region Properties


        #region ConditionsPacket

        /// <summary>
        /// DependencyProperty for BusinessObjectMetadata
        /// </summary>
        public static readonly DependencyProperty BusinessObjectMetadataProperty = DependencyProperty.Register(
            "BusinessObjectMetadata",				// name of the property
            typeof(BusinessObjectMetadata),			// type of the property
            typeof(QueryConditionsUC),				// owner of the property
            new PropertyMetadata(null));			// default value and callbacks

        /// <summary>
        /// DependencyProperty for BusinessProperties
        /// </summary>
        public static readonly DependencyProperty BusinessPropertiesProperty = DependencyProperty.Register(
            "BusinessProperties",						// name of the property
            typeof(List<BusinessPropertyMetadata>),		// type of the property
            typeof(QueryConditionsUC),					// owner of the property
            new PropertyMetadata(null));				// default value and callbacks

        /// <summary>
        /// DependencyProperty for ConditionsPacket
        /// </summary>
        public static readonly DependencyProperty ConditionsPacketProperty = DependencyProperty.Register(
            "ConditionsPacket",					// name of the property
            typeof(IConditionsPacket),			// type of the property
            typeof(QueryConditionsUC),			// owner of the property
            new PropertyMetadata(null, ConditionsPacketChanged));

        /// <summary>
        /// DependencyProperty for CommonDialogService
        /// </summary>
        public static readonly DependencyProperty CommonDialogServiceProperty = DependencyProperty.Register(
            "CommonDialogService",				// name of the property
            typeof(ICommonDialogService),		// type of the property
            typeof(QueryConditionsUC),			// owner of the property
            new PropertyMetadata(null));		// default value and callbacks

        /// <summary>
        /// DependencyProperty for AllowVariableValues
        /// </summary>
        public static readonly DependencyProperty AllowVariableValuesProperty = DependencyProperty.Register(
            "AllowVariableValues",				// name of the property
            typeof(bool),						// type of the property
            typeof(QueryConditionsUC),			// owner of the property
            new PropertyMetadata(false));		// default value and callbacks

        /// <summary>
        /// DependencyProperty for AllowQuickFilter
        /// </summary>
        public static readonly DependencyProperty AllowQuickFilterProperty = DependencyProperty.Register(
            "AllowQuickFilter",					// name of the property
            typeof(bool),						// type of the property
            typeof(QueryConditionsUC),			// owner of the property
            new PropertyMetadata(false));		// default value and callbacks

        /// <summary>
        /// DependencyProperty for FilterType
        /// </summary>
        public static readonly DependencyProperty FilterTypeProperty = DependencyProperty.Register(
            "FilterType",						// name of the property
            typeof(FilterType),					// type of the property
            typeof(QueryConditionsUC),			// owner of the property
            new PropertyMetadata(default(FilterType)));		// default value and callbacks

        /// <summary>
        /// DependencyProperty for ShowHomeFacility
        /// </summary>
        public static readonly DependencyProperty ShowHomeFacilityProperty = DependencyProperty.Register(
            "ShowHomeFacility",					// name of the property
            typeof(bool),						// type of the property
            typeof(QueryConditionsUC),			// owner of the property
            new PropertyMetadata(true));		// default value and callbacks

        /// <summary>
        /// The getter reads through GetConditionsPacket rather than GetValue, while the setter
        /// writes the dependency property so that ConditionsPacketChanged runs.
        /// </summary>
        public IConditionsPacket ConditionsPacket
        {
            get { return GetConditionsPacket(); }
            set { SetValue(ConditionsPacketProperty, value); }
        }

        public bool AllowVariableValues
        {
            get { return (bool)GetValue(AllowVariableValuesProperty); }
            set { SetValue(AllowVariableValuesProperty, value); }
        }

        public bool AllowQuickFilter
        {
            get { return (bool)GetValue(AllowQuickFilterProperty); }
            set { SetValue(AllowQuickFilterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the business object metadata.
        /// </summary>
        public BusinessObjectMetadata BusinessObjectMetadata
        {
            get { return (BusinessObjectMetadata)GetValue(BusinessObjectMetadataProperty); }
            set { SetValue(BusinessObjectMetadataProperty, value); }
        }

        /// <summary>
        /// Gets or sets the business properties.
        /// </summary>
        public List<BusinessPropertyMetadata> BusinessProperties
        {
            get { return (List<BusinessPropertyMetadata>)GetValue(BusinessPropertiesProperty); }
            set { SetValue(BusinessPropertiesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dialog service used to pick a field.
        /// </summary>
        public ICommonDialogService CommonDialogService
        {
            get { return (ICommonDialogService)GetValue(CommonDialogServiceProperty); }
            set { SetValue(CommonDialogServiceProperty, value); }
        }

        /// <summary>
        /// GetNewFilter reads this flags value to decide which filter class a new row gets.
        /// </summary>
        public FilterType FilterType
        {
            get { return (FilterType)GetValue(FilterTypeProperty); }
            set { SetValue(FilterTypeProperty, value); }
        }

        public bool ShowHomeFacility
        {
            get { return (bool)GetValue(ShowHomeFacilityProperty); }
            set { SetValue(ShowHomeFacilityProperty, value); }
        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Resets the columns and toolbar buttons when the ConditionsPacket is replaced.
        /// </summary>
        /// <param name="d">the sender</param>
        /// <param name="e">the event</param>
        private static void ConditionsPacketChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the owning control is recovered from d; a new packet
            // means new rows, so columns and buttons are refreshed.
            if (d is QueryConditionsUC userControl)
            {
                userControl.ResetColumnsAndToolBars();
            }
        }

        /// <summary>
        /// Checks the filters when loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void TableViewLoaded(object sender, RoutedEventArgs e)
        {
            // This is queued at ApplicationIdle, so the error box opens after the grid has been
            // laid out and after ResetColumnsAndToolBars below has run.
            Dispatcher.BeginInvoke(new Action(() => { ShowParseErrors(); }), DispatcherPriority.ApplicationIdle, new object[0]);
            ResetColumnsAndToolBars();
            _tableView.Loaded -= TableViewLoaded;
        }

        private void ResetColumnsAndToolBars()
        {
            // Columns are re-fitted to their content for the current rows, then the buttons follow
            // the new row count.
            _tableView.BestFitColumns();
            UpdateToolbarButtons();
        }

        private void DateNavigator_MouseClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The element under the mouse is walked up to its calendar cell button to find which
            // day cell was clicked.
            var calendar = sender as DateNavigator;
            var DateNavigatorCalendarCellButton = UIHelper.FindVisualParent(calendar.InputHitTest(e.GetPosition(calendar)) as DependencyObject, typeof (DateNavigatorCalendarCellButton)) as DateNavigatorCalendarCellButton;

            // Only a click on the already focused date closes the popup and marks a change, so it
            // is handled here.
            if (DateNavigatorCalendarCellButton != null && calendar.FocusedDate == DateNavigatorCalendar.GetDateTime(DateNavigatorCalendarCellButton))
            {
                var edit = BaseEdit.GetOwnerEdit(calendar) as PopupBaseEdit;
                if (edit != null)
                {
                    edit.ClosePopup();
                    this.SetHasChanges();
                }
            }
        }

        private void DateTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // When the text equals one of the map's token keys, such as one placed by
            // MenuItemClick, the caret is moved past the end of it.
            if (textBox != null && MetadataParser.QueryResourceToTokenMap.ContainsKey(textBox.Text))
            {
                textBox.CaretIndex = textBox.Text.Length;
            }
        }

        private void DayOfWeekComboBoxEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.SetHasChanges();
        }

        private void RemoveFilter(object sender, RoutedEventArgs e)
        {
            // The current row must be a filter; any other current item leaves the packet
            // unchanged.
            if (ConditionsPacket != null && _queryConditionsDxGrid.CurrentItem is IConditionFilter)
            {
                // BeginDataUpdate and EndDataUpdate bracket the removal and operand change so the
                // grid refreshes once.
                this._queryConditionsDxGrid.BeginDataUpdate();

                // The index is taken before Remove, so the code can tell afterwards whether the
                // removed filter was the last one.
                int index = ConditionsPacket.Filters.IndexOf(_queryConditionsDxGrid.CurrentItem as IConditionFilter);
                ConditionsPacket.Filters.Remove(_queryConditionsDxGrid.CurrentItem as IConditionFilter);
                SetHasChanges();
                int count = ConditionsPacket.Filters.Count;

                // Example: with 3 filters, removing index 2 leaves count 2, and 2 >= 2, so the new
                // last filter at index 1 loses its operand. Removing index 0 of 3 leaves index 0 <
                // 2, so nothing changes.
                if (index >= count && count > 0)
                {
                    ConditionsPacket.Filters[count - 1].Operand = QueryFilterOperand.None;
                }

                this._queryConditionsDxGrid.EndDataUpdate();
            }
            UpdateToolbarButtons();
        }

        private void AddField(object sender, RoutedEventArgs e)
        {
            // A dialog service and at least one selected row are needed; only the first selected
            // row gets the field.
            if (CommonDialogService != null &&  _queryConditionsDxGrid.SelectedItems != null && _queryConditionsDxGrid.SelectedItems.Count > 0)
            {
                var filter = _queryConditionsDxGrid.SelectedItems[0] as IConditionFilter;
                if (filter != null)
                {
                    BusinessPropertyMetadata property;

                    // The dialog returns a nullable result, and only true with a non-null property
                    // is applied.
                    bool? result = CommonDialogService.ShowAddFieldDialog(BusinessObjectMetadata, out property);

                    if (result.HasValue && result.Value && property != null)
                    {
                        filter.BusinessProperty = property;
                        // The old value may not suit the new field's type, so it is cleared before
                        // a type-specific default is set.
                        filter.Value = string.Empty;
                        if (property.DataType.IsEnum || property.DataType == typeof(Enum))
                        {
                            // The enum type is loaded by assembly name and full type name from the
                            // property metadata.
                            Type type = Assembly.Load(property.AssemblyDll).GetType(property.TypeFullName);
                            if (type != null && type.IsEnum && !Enum.IsDefined(type, filter.Value))
                            {
                                // The default is the numeric value of the first entry of
                                // Enum.GetValues, stored as a string; for example, an enum whose
                                // first value is 0 gives "0".
                                filter.Value = Convert.ToInt32(Enum.GetValues(type).GetValue(0)).ToString();
                            }
                        }
                        else if (property.DataType == typeof(bool))
                        {
                            // Boolean fields start as the string "Undefined" rather than true or
                            // false.
                            filter.Value = "Undefined";
                        }
                        SetHasChanges();
                    }
                }
            }
            UpdateToolbarButtons();
        }

        private void ShowParseErrors()
        {
            if (ConditionsPacket != null)
            {
                // Only filters with a non-null Error contribute, and ToList keeps the sequence
                // from being evaluated again by Any and the message box.
                IEnumerable<string> errors = ConditionsPacket.Filters.Select(f => f.Error).Where(e => e != null).ToList();
                if (errors.Any())
                {
                    // All errors go into one message under a single invalid-syntax heading.
                    MessageBoxEx.ShowErrorMessages(string.Format(Resource.Metatdata_Parser_InvalidSyntax, Resource.InvalidSyntax_CannotResolveWherePhrase), errors);
                }
            }
        }

        private void MoveQueryFilterDown(object sender, RoutedEventArgs e)
        {
            // The first selected row handle is used as an index into Filters, so grid rows and
            // packet order are taken to match.
            int index = _queryConditionsDxGrid.GetSelectedRowHandles().FirstOrDefault();
            // The index must have a row below it; for example, with 4 filters index 3 is the last
            // and is not moved.
            if (ConditionsPacket != null && index >= 0 && index < ConditionsPacket.Filters.Count - 1)
            {
                ConditionsPacket.Filters.Move(index, index + 1);
                SetHasChanges();
            }
            UpdateToolbarButtons();
        }

        private void MoveQueryFilterUp(object sender, RoutedEventArgs e)
        {
            int index = _queryConditionsDxGrid.GetSelectedRowHandles().FirstOrDefault();
            // Index 0 is the top row and cannot move up.
            if (ConditionsPacket != null && index > 0)
            {
                ConditionsPacket.Filters.Move(index, index - 1);
                SetHasChanges();
            }
            UpdateToolbarButtons();
        }

        private void AddQueryFilter(object sender, RoutedEventArgs e)
        {
            if (ConditionsPacket != null)
            {
                this._queryConditionsDxGrid.BeginDataUpdate();

                //  Set the last filters "and/or" to and.
                IConditionFilter lastFilter = ConditionsPacket.Filters.LastOrDefault();
                // Example: with filters A(None), appending B sets A to And, and B is created with
                // whatever operand the new filter starts with.
                if (lastFilter != null && lastFilter.Operand == QueryFilterOperand.None)
                {
                    lastFilter.Operand = QueryFilterOperand.And;
                }

                var newFilter = GetNewFilter();

                ConditionsPacket.Filters.Add(newFilter);

                // The new filter becomes the current row before EndDataUpdate, so focus lands on
                // it.
                this._queryConditionsDxGrid.CurrentItem = newFilter;
                this._queryConditionsDxGrid.EndDataUpdate();
                SetHasChanges();
            }
            UpdateToolbarButtons();
        }

        private IConditionFilter GetNewFilter()
        {
            // FilterType is tested as flags, so any value that includes ConditionalFormatting gets
            // a ConditionFilter, and everything else gets a QueryFilter.
            if (FilterType.HasFlag(FilterType.ConditionalFormatting))
            {
                return new ConditionFilter();
            }
            return new QueryFilter();
        }

        private void ClearQueryFilters(object sender, RoutedEventArgs e)
        {
            if (ConditionsPacket != null)
            {
                // Clearing the packet leaves no rows, which disables the clear, remove, up and
                // down buttons on the update below.
                ConditionsPacket.Filters.Clear();
                SetHasChanges();
            }
            UpdateToolbarButtons();
        }

        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            // The menu item's CommandParameter carries a QueryFilterToken, and the map is searched
            // in reverse for the key mapped to it.
            if (menuItem != null && menuItem.CommandParameter is QueryFilterToken && _queryConditionsDxGrid.CurrentItem != null)
            {
                (_queryConditionsDxGrid.CurrentItem as IConditionFilter).Value = MetadataParser.QueryResourceToTokenMap.SingleOrDefault(v => v.Value == (QueryFilterToken)menuItem.CommandParameter).Key;
                SetHasChanges();
            }
        }

        private void UpdateToolbarButtons()
        {
            // Example: with 3 rows and focus on row 2, down is off (2 is not < 2), while up, clear
            // and remove are on. With no focused row (a negative handle), only clear can be on.
            int currentFocusedRowHandle = _tableView.FocusedRowHandle;
            _downButton.IsEnabled = currentFocusedRowHandle >= 0 && currentFocusedRowHandle < _queryConditionsDxGrid.VisibleRowCount - 1;
            _upButton.IsEnabled = currentFocusedRowHandle > 0;
            _clearButton.IsEnabled = _queryConditionsDxGrid.VisibleRowCount > 0;
            _removeButton.IsEnabled = currentFocusedRowHandle >= 0 && _clearButton.IsEnabled;
        }

        private void SetHasChanges()
        {
            // If the DataContext does not implement IChangeable, nothing is recorded.
            var c = DataContext as IChangeable;
            if (c != null)
            {
                c.HasChanges = true;
            }
        }

        #endregion

    }
}
