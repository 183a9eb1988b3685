/*
 * Presents reporting items as a category list box beside a DevExpress grid, with two type radio
 * buttons, a show-all check box and a two-part toolbar for each type. On Loaded, the control reads
 * values for its parts through WatchProperty and applies them, and the Loading* properties can
 * override what is read. The category list box and the grid each restore their own selection when
 * they finish loading. UpdateGrid reselects saved items by Id, but only once both of them have
 * loaded. Until that restore succeeds, _isLoadingItemsRequested stays true, and every change to
 * the grid's source collection retries it. Grid width changes decide whether each right-hand
 * toolbar shares the first row or wraps to a second row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls.WindowStates;
using ContextMenu = ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using LormeNix.Reporting.View.Converters;

namespace LormeNix.Reporting.View
{
	/// <summary>
	/// Interaction logic for ReportingItemSelectionUC.xaml
	/// </summary>
	public partial class ReportingItemSelectionUC : UserControl
	{
		public static double ToolbarRowHeight = 17D;
		/// <summary>
		/// Border height used when both toolbar halves fit on one row;
		/// ToolbarBorderPanelDoubleHeight is used when the right half wraps to a second row.
		/// </summary>
		public static double ToolbarBorderPanelSingleHeight = ResourceKeys.ToolbarBorderBoxHeightSingleRow;
		public static double ToolbarBorderPanelDoubleHeight = 35D;

		/// <summary>
		/// Run by OnDataGridMouseDoubleClick only for a left-button double-click that lands inside
		/// a grid row.
		/// </summary>
		public static readonly DependencyProperty MouseDoubleClickCommandProperty = DependencyProperty.Register("MouseDoubleClickCommand", typeof(ICommand), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty MouseDoubleClickCommandParameterProperty = DependencyProperty.Register("MouseDoubleClickCommandParameter", typeof(object), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty FirstTypeTabLeftCommandsProperty = DependencyProperty.Register("FirstTypeTabLeftCommands", typeof(StackPanel), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty FirstTypeTabRightCommandsProperty = DependencyProperty.Register("FirstTypeTabRightCommands", typeof(StackPanel), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty SecondTypeTabLeftCommandsProperty = DependencyProperty.Register("SecondTypeTabLeftCommands", typeof(StackPanel), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty SecondTypeTabRightCommandsProperty = DependencyProperty.Register("SecondTypeTabRightCommands", typeof(StackPanel), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty FirstTypeCategoryTabProperty = DependencyProperty.Register("FirstTypeCategoryTab", typeof(StackPanel), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty SecondTypeCategoryTabProperty = DependencyProperty.Register("SecondTypeCategoryTab", typeof(StackPanel), typeof(ReportingItemSelectionUC));
		/// <summary>
		/// When non-null, overrides the radio button state read in OnLoaded; null means the read
		/// value, or IsFirstTypeDefaultSelection, is used.
		/// </summary>
		public static readonly DependencyProperty LoadingFirstTypeSelectedProperty = DependencyProperty.Register("LoadingFirstTypeSelected", typeof(bool?), typeof(ReportingItemSelectionUC));
		/// <summary>
		/// Honoured only when LoadingItemCategories is non-empty; it then becomes both the single
		/// saved selection and the focused row.
		/// </summary>
		public static readonly DependencyProperty LoadingItemProperty = DependencyProperty.Register("LoadingItem", typeof(ReportingItemDescriptor), typeof(ReportingItemSelectionUC));
		/// <summary>
		/// A non-empty collection replaces the saved category selection and forces show-all off in
		/// OnLoaded; null or empty leaves the read values alone.
		/// </summary>
		public static readonly DependencyProperty LoadingItemCategoriesProperty = DependencyProperty.Register("LoadingItemCategories", typeof(ICollection<ReportingItemCategoryDescriptor>), typeof(ReportingItemSelectionUC));
		/// <summary>
		/// Default handed to ValueToBool in OnLoaded when no value comes back for the first radio
		/// button.
		/// </summary>
		public static readonly DependencyProperty IsFirstTypeDefaultSelectionProperty = DependencyProperty.Register("IsFirstTypeDefaultSelection", typeof(bool), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty FirstTypeContextMenuProperty = DependencyProperty.Register("FirstTypeContextMenu", typeof(ContextMenu), typeof(ReportingItemSelectionUC));
		public static readonly DependencyProperty SecondTypeContextMenuProperty = DependencyProperty.Register("SecondTypeContextMenu", typeof(ContextMenu), typeof(ReportingItemSelectionUC));

		/// <summary>
		/// Items to reselect, matched by Id, when the grid uses MultiSelectMode.Row.
		/// </summary>
		private IList _savedSelectedItems;
		/// <summary>
		/// Row to refocus, matched by Id, when the grid uses MultiSelectMode.None.
		/// </summary>
		private ReportingItemDescriptor _focusedRow;
		/// <summary>
		/// Categories matched against the list box items in OnCategoriesListBoxLoaded.
		/// </summary>
		private IList _savedSelectedCategories;
		private bool _showAll;
		/// <summary>
		/// True from construction until UpdateGrid applies a selection; while true, every source
		/// collection change retries UpdateGrid.
		/// </summary>
		private bool _isLoadingItemsRequested;
		/// <summary>
		/// Set by the category list box Loaded handler; UpdateGrid does nothing until this and
		/// _isGridLoaded are both true.
		/// </summary>
		private bool _isCategoriesLoaded;
		private bool _isGridLoaded;
		/// <summary>
		/// Source collection currently holding the CollectionChanged handler, kept so the handler
		/// can be removed when ItemsSource is replaced.
		/// </summary>
		private INotifyCollectionChanged _observedItemsSource;

		public ICommand MouseDoubleClickCommand
		{
			get
			{
				return (ICommand)GetValue(MouseDoubleClickCommandProperty);
			}

			set
			{
				SetValue(MouseDoubleClickCommandProperty, value);
			}
		}

		public object MouseDoubleClickCommandParameter
		{
			get
			{
				return GetValue(MouseDoubleClickCommandParameterProperty);
			}

			set
			{
				SetValue(MouseDoubleClickCommandParameterProperty, value);
			}
		}

		public StackPanel FirstTypeCategoryTab
		{
			get
			{
				return (StackPanel)GetValue(FirstTypeCategoryTabProperty);
			}

			set
			{
				SetValue(FirstTypeCategoryTabProperty, value);
			}
		}

		public StackPanel SecondTypeCategoryTab
		{
			get
			{
				return (StackPanel)GetValue(SecondTypeCategoryTabProperty);
			}

			set
			{
				SetValue(SecondTypeCategoryTabProperty, value);
			}
		}

		public StackPanel FirstTypeTabLeftCommands
		{
			get
			{
				return (StackPanel)GetValue(FirstTypeTabLeftCommandsProperty);
			}

			set
			{
				SetValue(FirstTypeTabLeftCommandsProperty, value);
			}
		}

		public StackPanel FirstTypeTabRightCommands
		{
			get
			{
				return (StackPanel)GetValue(FirstTypeTabRightCommandsProperty);
			}

			set
			{
				SetValue(FirstTypeTabRightCommandsProperty, value);
			}
		}

		public StackPanel SecondTypeTabLeftCommands
		{
			get
			{
				return (StackPanel)GetValue(SecondTypeTabLeftCommandsProperty);
			}

			set
			{
				SetValue(SecondTypeTabLeftCommandsProperty, value);
			}
		}

		public StackPanel SecondTypeTabRightCommands
		{
			get
			{
				return (StackPanel)GetValue(SecondTypeTabRightCommandsProperty);
			}

			set
			{
				SetValue(SecondTypeTabRightCommandsProperty, value);
			}
		}

		public bool? LoadingFirstTypeSelected
		{
			get
			{
				return (bool?)GetValue(LoadingFirstTypeSelectedProperty);
			}

			set
			{
				SetValue(LoadingFirstTypeSelectedProperty, value);
			}
		}

		public ReportingItemDescriptor LoadingItem
		{
			get
			{
				return (ReportingItemDescriptor)GetValue(LoadingItemProperty);
			}

			set
			{
				SetValue(LoadingItemProperty, value);
			}
		}

		public ICollection<ReportingItemCategoryDescriptor> LoadingItemCategories
		{
			get
			{
				return (ICollection<ReportingItemCategoryDescriptor>)GetValue(LoadingItemCategoriesProperty);
			}

			set
			{
				SetValue(LoadingItemCategoriesProperty, value);
			}
		}

		public bool IsFirstTypeDefaultSelection
		{
			get
			{
				return (bool)GetValue(IsFirstTypeDefaultSelectionProperty);
			}

			set
			{
				SetValue(IsFirstTypeDefaultSelectionProperty, value);
			}
		}

		public ContextMenu FirstTypeContextMenu
		{
			get
			{
				return (ContextMenu)GetValue(FirstTypeContextMenuProperty);
			}

			set
			{
				SetValue(FirstTypeContextMenuProperty, value);
			}
		}

		public ContextMenu SecondTypeContextMenu
		{
			get
			{
				return (ContextMenu)GetValue(SecondTypeContextMenuProperty);
			}

			set
			{
				SetValue(SecondTypeContextMenuProperty, value);
			}
		}

		/// <summary>
		/// Loaded is hooked before InitializeComponent, but the named child elements exist only
		/// after it, so their handlers are wired afterwards. Only Checked is handled on the radio
		/// buttons, so a type change is seen through the button that becomes checked.
		/// </summary>
		public ReportingItemSelectionUC()
		{
			_isLoadingItemsRequested = true;
			_isGridLoaded = false;
			_isCategoriesLoaded = false;

			Loaded += OnLoaded;

			InitializeComponent();

			_firstTypeRadioButton.Checked += OnTypeSelectionChanged;
			_secondTypeRadioButton.Checked += OnTypeSelectionChanged;
			_showAllCheckBox.Checked += OnShowAllChanged;
			_showAllCheckBox.Unchecked += OnShowAllChanged;
			_categoriesListBox.Loaded += OnCategoriesListBoxLoaded;
			_reportingItemsDataGrid.MouseDoubleClick += OnDataGridMouseDoubleClick;
			_reportingItemsDataGrid.Loaded += OnReportingItemsDataGridLoaded;
			_reportingItemsDataGrid.ItemsSourceChanged += OnReportingItemsDataGridItemsSourceChanged;
			_reportingItemsDataGrid.SizeChanged += _reportingItemsDataGrid_SizeChanged;
		}

		public void ShowSearchPanel()
		{
			_reportingItemsDataGrid.View.ShowSearchPanel(true);
		}

		/// <summary>
		/// Grid row handles differ from source list indexes once the grid sorts or groups. So the
		/// first selected item's ItemsSource index is converted with GetRowHandleByListIndex before
		/// it is scrolled into view.
		/// </summary>
		private void OnShowAllChanged(object sender, RoutedEventArgs e)
		{
			AlignCurrentCategorySelection();

			if (_reportingItemsDataGrid.SelectedItems != null && _reportingItemsDataGrid.SelectedItems.Count > 0)
			{
				object firstSelectedObject = _reportingItemsDataGrid.SelectedItems[0];
				int selectedObjectIndex = (_reportingItemsDataGrid.ItemsSource as IList).IndexOf(firstSelectedObject);
				int selectedObjectRowHandle = _reportingItemsDataGrid.GetRowHandleByListIndex(selectedObjectIndex);

				_tableView.ScrollIntoView(selectedObjectRowHandle);
			}
		}

		/// <summary>
		/// A type change drops the current grid selection, then selects and scrolls to row handle
		/// 0.
		/// </summary>
		private void OnTypeSelectionChanged(object sender, RoutedEventArgs e)
		{
			AlignCurrentCategorySelection();

			_reportingItemsDataGrid.UnselectAll();
			_reportingItemsDataGrid.SelectItem(0);
			_tableView.ScrollIntoView(0);
		}

		/// <summary>
		/// Scrolls the category list to its first selected item. It falls back to the first item
		/// flagged IsSelected, because the default category chosen in OnCategoriesListBoxLoaded is
		/// only flagged and never added to SelectedItems.
		/// </summary>
		private void AlignCurrentCategorySelection()
		{
			IList selectedItems = _categoriesListBox.SelectedItems;

			if (selectedItems != null && selectedItems.Count > 0)
			{
				_categoriesListBox.ScrollIntoView(selectedItems[0]);
			}
			else
			{
				foreach (ReportingItemCategoryDescriptor item in _categoriesListBox.Items)
				{
					if (item.IsSelected)
					{
						_categoriesListBox.ScrollIntoView(item);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Hooked only at the end of OnCategoriesListBoxLoaded, so restoring the saved category
		/// selection does not trigger this scrolling.
		/// </summary>
		private void OnCategoriesCollectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems != null && e.AddedItems.Count > 0)
			{
				_categoriesListBox.ScrollIntoView(e.AddedItems[0]);
			}
		}

		/// <summary>
		/// Returns early until both the grid and the category list have loaded and ItemsSource is
		/// an IList. Selection modes other than Row and None are left untouched.
		/// </summary>
		private void UpdateGrid()
		{
			if (!_isGridLoaded || !_isCategoriesLoaded)
			{
				return;
			}

			IList items = _reportingItemsDataGrid.ItemsSource as IList;

			if (items == null)
			{
				return;
			}

			if (_reportingItemsDataGrid.SelectionMode == MultiSelectMode.Row)
			{
				if (_savedSelectedItems != null && _savedSelectedItems.Count > 0)
				{
					if (items.Count > 0)
					{
						// Each saved item is found by a linear Id search, so the cost is saved
						// count times list count. Focus goes to the first saved item that matches;
						// later matches are only added to the selection.
						int focusedRowHandle = -1;
						List<ReportingItemDescriptor> selectedItems = new List<ReportingItemDescriptor>();

						foreach (ReportingItemDescriptor savedSelectedItem in _savedSelectedItems)
						{
							for (int i = 0; i < items.Count; i++)
							{
								ReportingItemDescriptor r = items[i] as ReportingItemDescriptor;
								if (savedSelectedItem.Id == r.Id)
								{
									selectedItems.Add(r);
									if (focusedRowHandle != -1)
									{
										break;
									}
									focusedRowHandle = _reportingItemsDataGrid.GetRowHandleByListIndex(i);
									break;
								}
							}
						}

						// Applied only when every saved item was found. Example: with 2 saved
						// items and only 1 present, 1 != 2, so nothing is selected and
						// _isLoadingItemsRequested stays true for the next collection change.
						if (selectedItems.Count == _savedSelectedItems.Count && selectedItems.Count > 0)
						{
							if (_isLoadingItemsRequested)
							{
								_isLoadingItemsRequested = false;
							}

							_reportingItemsDataGrid.SelectedItems = selectedItems;

							_tableView.FocusedRowHandle = focusedRowHandle;
							_tableView.ScrollIntoView(focusedRowHandle);
							return;
						}
					}
				}
				else
				{
					// With nothing saved, row handle 0 is selected.
					List<ReportingItemDescriptor> selectedItems = new List<ReportingItemDescriptor>();
					ReportingItemDescriptor r = _reportingItemsDataGrid.GetRow(0) as ReportingItemDescriptor;
					selectedItems.Add(r);
					_reportingItemsDataGrid.SelectedItems = selectedItems;
					_tableView.ScrollIntoView(0);

					_isLoadingItemsRequested = false;
				}
			}
			else if (_reportingItemsDataGrid.SelectionMode == MultiSelectMode.None)
			{
				ReportingItemDescriptor savedSelectedItem = _focusedRow;

				if (savedSelectedItem != null)
				{
					for (int i = 0; i < items.Count; i++)
					{
						ReportingItemDescriptor r = items[i] as ReportingItemDescriptor;
						if (savedSelectedItem.Id == r.Id)
						{
							int rowHandle = _reportingItemsDataGrid.GetRowHandleByListIndex(i);
							// If the row is already focused, focus and CurrentItem are cleared
							// first, so the assignments below are a real change of value.
							if (_tableView.FocusedRowHandle == rowHandle)
							{
								_tableView.FocusedRowHandle = -1;
								_reportingItemsDataGrid.CurrentItem = null;
							}
							_tableView.FocusedRowHandle = rowHandle;
							_reportingItemsDataGrid.CurrentItem = r;

							_reportingItemsDataGrid.SelectItem(rowHandle);
							_reportingItemsDataGrid.UpdateLayout();

							//reset scroll position
							_tableView.ScrollIntoView(rowHandle);

							_isLoadingItemsRequested = false;

							break;
						}
					}
				}
				else
				{
					List<ReportingItemDescriptor> selectedItems = new List<ReportingItemDescriptor>();
					ReportingItemDescriptor r = _reportingItemsDataGrid.GetRow(0) as ReportingItemDescriptor;
					selectedItems.Add(r);
					_reportingItemsDataGrid.SelectedItems = selectedItems;
					_tableView.ScrollIntoView(0);

					_isLoadingItemsRequested = false;
				}
			}
		}

		/// <summary>
		/// Column settings are applied before UpdateGrid, so any sort or grouping they set is
		/// already in place when saved rows are mapped to row handles.
		/// </summary>
		private void OnReportingItemsDataGridLoaded(object sender, RoutedEventArgs e)
		{
			_isGridLoaded = true;
			WatchDevExColumnProperties(_nameColumn, "_nameColumn");
			WatchDevExColumnProperties(_descriptionColumn, "_descriptionColumn");
			UpdateGrid();
		}

		/// <summary>
		/// Calls WatchProperty for each of Width, Visible, VisibleIndex, SortOrder and GroupIndex
		/// under the given column key. A returned value is applied only when it has the expected
		/// type; Width arrives as a string and is applied only if the converter parses it.
		/// </summary>
		private void WatchDevExColumnProperties(GridColumn column, string columnName)
		{
			var settingVal = this.WatchProperty(column, columnName, "Width", GridColumnWidthToStringConverter.Instance);
			string widthStr = settingVal as string;
			GridColumnWidth? colWidth;
			if (widthStr != null && GridColumnWidthToStringConverter.TryConvertFromString(widthStr, out colWidth))
			{
				column.Width = colWidth.Value;
			}

			settingVal = this.WatchProperty(column, columnName, "Visible");
			if (settingVal is bool)
			{
				var settingValBool = (bool)settingVal;
				column.Visible = settingValBool;
			}

			settingVal = this.WatchProperty(column, columnName, "VisibleIndex");
			if (settingVal is int)
			{
				var settingValInt = (int)settingVal;
				column.VisibleIndex = settingValInt;
			}

			settingVal = this.WatchProperty(column, columnName, "SortOrder");
			if (settingVal is ColumnSortOrder)
			{
				var setting = (ColumnSortOrder)settingVal;
				column.SortOrder = setting;
			}

			settingVal = this.WatchProperty(column, columnName, "GroupIndex");
			if (settingVal is int)
			{
				var settingValInt = (int)settingVal;
				column.GroupIndex = settingValInt;
			}

		}

		private void OnReportingItemsDataGridItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
		{
			// Every change of ItemsSource moves the handler from the previous source to the new one.
			if (_observedItemsSource != null)
			{
				_observedItemsSource.CollectionChanged -= GridSourceItemsCollectionChanged;
			}
			// A source that does not raise collection notifications leaves _observedItemsSource
			// null, so the next swap has nothing to unhook.
			INotifyCollectionChanged collection = _reportingItemsDataGrid.ItemsSource as INotifyCollectionChanged;
			_observedItemsSource = collection;
			if (collection != null)
			{
				collection.CollectionChanged += GridSourceItemsCollectionChanged;
			}
		}

		/// <summary>
		/// While restore is still pending, every notification retries UpdateGrid. Afterwards it
		/// only reacts in Row mode without grouping, to an Add that makes up the whole collection.
		/// Example: 5 items added to an empty list gives 5 == 5, so row 0 is selected; 1 item added
		/// to a list of 5 gives 6 != 1 and leaves the selection alone.
		/// </summary>
		private void GridSourceItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_isLoadingItemsRequested)
			{
				UpdateGrid();
			}
			else
			{
				//in this case the filter is changed and we need to select the first row
				if (_reportingItemsDataGrid.SelectionMode == MultiSelectMode.Row && !_reportingItemsDataGrid.IsGrouped)
				{
					ICollection item = _reportingItemsDataGrid.ItemsSource as ICollection;
					if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null && e.NewItems.Count > 0 &&
						item.Count == e.NewItems.Count)
					{
						//unselect previous items
						_reportingItemsDataGrid.UnselectAll();

						//select the new item
						_reportingItemsDataGrid.SelectItem(0);
						_tableView.FocusedRowHandle = 0;
					}
				}
			}
		}

		/// <summary>
		/// Reads the values returned by WatchProperty first and lets the Loading* properties
		/// override them after, so an explicit load request always wins over what was read.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			object settingVal = this.WatchProperty(_categoryColumnWidth, "_categoryColumnWidth", "Width");
			// Applied only when the returned value is a GridLength.
			if (settingVal != null && settingVal is GridLength)
			{
				_categoryColumnWidth.Width = (GridLength)settingVal;
			}

			bool firsTypeSelected = this.WatchProperty(_firstTypeRadioButton, "IsChecked").ValueToBool(IsFirstTypeDefaultSelection);
			_showAll = this.WatchProperty(_showAllCheckBox, "IsChecked").ValueToBool(false);
			_savedSelectedCategories = this.WatchProperty(_categoriesListBox, "SelectedItems", new GenericToTypedListConverter()) as IList;
			_savedSelectedItems = this.WatchProperty(_reportingItemsDataGrid, "SelectedItems", new GenericToTypedListConverter()) as IList;
			_focusedRow = this.WatchProperty(_tableView, "FocusedRow") as ReportingItemDescriptor;

			if (LoadingFirstTypeSelected != null)
			{
				firsTypeSelected = LoadingFirstTypeSelected.Value;
			}

			// Loading categories replace the read selection. A LoadingItem replaces the saved grid
			// selection only in this case.
			if (LoadingItemCategories != null && LoadingItemCategories.Count > 0)
			{
				_showAll = false;
				_savedSelectedCategories = new List<ReportingItemCategoryDescriptor>(LoadingItemCategories);
				if (LoadingItem != null)
				{
					// A one-element list makes UpdateGrid in Row mode wait until exactly this
					// item, matched by Id, appears in the source.
					_savedSelectedItems = new ArrayList();
					_savedSelectedItems.Add(LoadingItem);
					_focusedRow = LoadingItem;
				}
			}

			_firstTypeRadioButton.IsChecked = firsTypeSelected;
			_showAllCheckBox.IsChecked = _showAll;

			// Forces the right-hand toolbar panels to right alignment.
			CheckRightToolbarContentAlignment(_firstTypeRightCommands);
			CheckRightToolbarContentAlignment(_secondTypeRightCommands);
			// Queued at Loaded priority so it runs after this handler returns and pending layout
			// has run, when the toolbar ActualWidth values are available.
			Dispatcher.BeginInvoke((Action)AdjustToolbars, System.Windows.Threading.DispatcherPriority.Loaded);
		}

		/// <summary>
		/// Both branches pass MouseDoubleClickCommandParameter as it stands; a null parameter
		/// reaches CanExecute and Execute as null.
		/// </summary>
		private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				GridControl gridControl = sender as GridControl;

				if (gridControl != null)
				{
					DependencyObject source = e.OriginalSource as DependencyObject;
					var stage = ((TableView)gridControl.View).CalcHitInfo(source);
					if (stage.InRow && MouseDoubleClickCommand != null)
					{
						if (MouseDoubleClickCommandParameter != null)
						{
							if (MouseDoubleClickCommand.CanExecute(MouseDoubleClickCommandParameter))
							{
								MouseDoubleClickCommand.Execute(MouseDoubleClickCommandParameter);
							}
						}
						else
						{
							if (MouseDoubleClickCommand.CanExecute(null))
							{
								MouseDoubleClickCommand.Execute(null);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the current category selection, both the IsSelected flags and SelectedItems, then
		/// reselects saved categories that match. Two categories match when both are marked
		/// IsNoCategory, or when both Category entities are non-null with equal Ids.
		/// </summary>
		private void OnCategoriesListBoxLoaded(object sender, RoutedEventArgs e)
		{
			if (_savedSelectedCategories != null && _categoriesListBox.Items != null)
			{
				//reset the previous saved state
				foreach (ReportingItemCategoryDescriptor item in new ArrayList(_categoriesListBox.SelectedItems))
				{
					item.IsSelected = false;
				}

				_categoriesListBox.SelectedItems.Clear();

				// Despite its name, ends up holding the first list item matched, because the
				// assignment happens only while it is still null.
				ReportingItemCategoryDescriptor lastFoundSelectedItem = null;

				foreach (ReportingItemCategoryDescriptor savedSelectedItem in _savedSelectedCategories)
				{
					BaseEntity su = savedSelectedItem.Category;

					foreach (ReportingItemCategoryDescriptor item in _categoriesListBox.Items)
					{
						BaseEntity tu = item.Category;

						if ((savedSelectedItem.IsNoCategory && item.IsNoCategory) || (tu != null && su != null && tu.Id == su.Id))
						{
							item.IsSelected = true;
							if (!_categoriesListBox.SelectedItems.Contains(item))
							{
								_categoriesListBox.SelectedItems.Add(item);
							}

							if (lastFoundSelectedItem != null)
							{
								break;
							}

							lastFoundSelectedItem = item;
							break;
						}
					}
				}

				// When nothing matched and show-all is off, the first category is flagged
				// IsSelected but not added to SelectedItems.
				if (lastFoundSelectedItem == null && !_showAll && _categoriesListBox.Items.Count > 0)
				{
					lastFoundSelectedItem = _categoriesListBox.Items[0] as ReportingItemCategoryDescriptor;
					lastFoundSelectedItem.IsSelected = true;
				}

				_categoriesListBox.ScrollIntoView(lastFoundSelectedItem);
			}

			// Set even when there was nothing saved. UpdateGrid is not called here, so if the grid
			// loaded first, restoring its selection waits for the next source collection change.
			_isCategoriesLoaded = true;
			_categoriesListBox.SelectionChanged += OnCategoriesCollectionChanged;
		}

		/// <summary>
		/// Only width changes can change whether toolbar halves fit on one row.
		/// </summary>
		private void _reportingItemsDataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (e.WidthChanged)
			{
				AdjustToolbars();
			}
		}

		private void CheckRightToolbarContentAlignment(ContentControl rightToolbarContent)
		{
			if (rightToolbarContent != null)
			{
				StackPanel stackPanel = rightToolbarContent.Content as StackPanel;
				if (stackPanel != null)
				{
					if (stackPanel.HorizontalAlignment != System.Windows.HorizontalAlignment.Right)
					{
						stackPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
					}
				}
			}
		}


		/// <summary>
		/// Both toolbars are measured against the grid's current ActualWidth.
		/// </summary>
		private void AdjustToolbars()
		{
			AdjustTwoPartToolbar(_firstTypeToolbarBorder, _firstTypeLeftCommands, _firstTypeRightCommands, _reportingItemsDataGrid.ActualWidth);
			AdjustTwoPartToolbar(_secondTypeToolbarBorder, _secondTypeLeftCommands, _secondTypeRightCommands, _reportingItemsDataGrid.ActualWidth);
		}

		/// <summary>
		/// With neither half present, nothing changes. With one half, the border takes the
		/// single-row height and a right half is moved to row 0. With both halves, the right half
		/// stays on row 0, column 2, when the widths fit; otherwise it moves to row 1, spanning
		/// columns 0 to 2.
		/// </summary>
		private static void AdjustTwoPartToolbar(Border toolbarBorder, ContentControl leftToolbarContent, ContentControl rightToolbarContent, double availableWidth)
		{
			StackPanel leftToolbar = leftToolbarContent == null ? null : leftToolbarContent.Content as StackPanel;
			StackPanel rightToolbar = rightToolbarContent == null ? null : rightToolbarContent.Content as StackPanel;

			if (leftToolbar != null || rightToolbar != null)
			{
				if (leftToolbar == null || rightToolbar == null)
				{
					toolbarBorder.Height = ResourceKeys.ToolbarBorderBoxHeightSingleRow;

					if (rightToolbar != null)
					{
						if ((int)rightToolbarContent.GetValue(Grid.RowProperty) != 0)
						{
							rightToolbarContent.SetValue(Grid.RowProperty, 0);
							return;
						}
					}
				}
				else
				{
					double leftToolbarWidth = leftToolbar.ActualWidth;
					double rightToolbarWidth = rightToolbar.ActualWidth;

					// Strictly less than, so widths that exactly equal the available width wrap.
					// Example: 120 + 150 = 270 < 400 gives one row at single height, while at
					// width 250 the right half moves to row 1 and the border height becomes 35.
					if (leftToolbarWidth + rightToolbarWidth < availableWidth)
					{
						// The border height changes only together with a row switch, so repeated
						// calls in the same state leave the layout alone.
						if ((int)rightToolbarContent.GetValue(Grid.RowProperty) != 0)
						{
							rightToolbarContent.SetValue(Grid.RowProperty, 0);
							rightToolbarContent.SetValue(Grid.ColumnProperty, 2);
							rightToolbarContent.SetValue(Grid.ColumnSpanProperty, 1);
							toolbarBorder.Height = ToolbarBorderPanelSingleHeight;
							return;
						}
					}
					else
					{
						if ((int)rightToolbarContent.GetValue(Grid.RowProperty) != 1)
						{
							rightToolbarContent.SetValue(Grid.RowProperty, 1);
							rightToolbarContent.SetValue(Grid.ColumnProperty, 0);
							rightToolbarContent.SetValue(Grid.ColumnSpanProperty, 3);
							toolbarBorder.Height = ToolbarBorderPanelDoubleHeight;
						}
					}
				}
			}
		}
	}
}
