/*
 * Code-behind for an inventory grid view that uses a DevExpress grid and Actipro ribbon controls,
 * with its view model injected by Unity and stored as the DataContext. On load it passes itself to
 * the view model, and whenever the grid is hidden it caches and saves the grid layout under the
 * selected material category. Colour popups pair a standard colour gallery with a custom colour
 * box, and both send colour changes to the view model's colour command. While one control updates
 * the other, each handler's event subscriptions are detached, so clearing one control does not
 * re-enter the handlers. The view also lists the data rows that survive filtering, derives a
 * tri-state "all in inventory" value, opens a modal symbol editor, and supplies filter choices for
 * the two symbol columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Editors.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Data;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.Units;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;
using Unity;
using ColorPickerGallery = LormeNix.Foundation.UI.Controls.ColorPickerGallery;


namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for InventoryView.xaml
	/// </summary>
	[FusionInjection("Item Master", 0)]
	public sealed partial class InventoryView
	{		
		/// <summary>
		/// Injected by Unity; the getter casts the DataContext, so a DataContext of another type
		/// throws and a null one returns null.
		/// </summary>
		[Dependency]
		public InventoryViewModel ViewModel
		{
			get => (InventoryViewModel)DataContext;
			set => DataContext = value;
		}

		public IList<GridColumn> GridColumns => _gridControl.Columns;

		CustomizationControlService _customizationService;
		/// <summary>
		/// Created on first access with this view as its argument, then reused for every later save
		/// or load.
		/// </summary>
		private CustomizationControlService CustomizationService
		{
			get
			{
				if (_customizationService is null)
				{
					_customizationService = new CustomizationControlService(this);
				}
				return _customizationService;
			}
		}

		public InventoryView()
		{
			InitializeComponent();
			// OnLoaded calls into ViewModel, so injection must finish before the view loads.
			this.Loaded += this.OnLoaded;
			_gridControl.IsVisibleChanged += OnGridVisibilityChanged;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Throws if no view model was injected; InitModel gets the view itself so the model
			// can call back into its public methods.
			this.ViewModel.InitModel(this);
			this._materialCategoryComboBox.Focus();
		}

		/// <summary>
		/// Caches and then saves the current grid layout, keyed by the category Id; does nothing
		/// when no category is selected.
		/// </summary>
		public void PersistCustomizationControlsByMaterialCategory()
		{
			if (ViewModel.SelectedMaterialCategory != null)
			{
				CustomizationService.CacheCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _gridControl);
				CustomizationService.SaveCustomizations(_gridControl, ViewModel.SelectedMaterialCategory.Id, null, true);
			}
		}

		/// <summary>
		/// Reapplies the cached layout for the selected category's Id; does nothing without a
		/// selection.
		/// </summary>
		public void RestoreCustomizationControlsByMaterialCategory()
		{
			if (ViewModel.SelectedMaterialCategory != null)
			{
				CustomizationService.LoadCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _gridControl);
			}
		}

		private void OnGridVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only the hidden transition saves; becoming visible does not restore here.
			if (!(bool)e.NewValue)
			{
				PersistCustomizationControlsByMaterialCategory();
			}
		}

		private void OnColorPickerGallerySelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
		{
			if (e.NewValue is SolidColorBrush selectedBrush)
			{
				// A null command is skipped, but the reset below still runs.
				ViewModel.ColorChangedCommand?.Execute(selectedBrush);

				// Now make sure other color controls are reset
				ResetColorControls(sender, true, null, false, true);
			}
		}

		private void OnFilterColorPickerGallerySelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
		{
			if (e.NewValue is SolidColorBrush selectedBrush)
			{
				SetCustomColumnFilter(sender, selectedBrush.Color);
			}
		}

		private void NoColorButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
		{
			// Passing null asks the view model to remove the colour; the reset then clears both
			// the gallery selection and the custom box.
			ViewModel.ColorChangedCommand?.Execute(null);

			// Now reset other color controls
			ResetColorControls(sender, true, null, true, true);
		}

		/// <summary>
		/// The handlers are detached before the controls are set and reattached afterwards, so
		/// these programmatic changes never run the command or cause another reset. With setPicker,
		/// a gallery brush whose colour matches exactly is selected and the custom box is then
		/// cleared. For example, red present in the gallery selects it and empties the box, while a
		/// colour absent from the gallery clears the gallery selection and puts the colour in the
		/// box.
		/// </summary>
		private void ResetColorControls(object uiElement, bool findParent, Color? color, bool setPicker, bool setCustom)
		{

			// findParent uses the sender's logical parent, which must be the ribbon Menu holding
			// both named controls; any other element makes this a no-op.
			DependencyObject elementToUse = findParent ? (uiElement as FrameworkElement)?.Parent : (uiElement as DependencyObject);
			// FindName doesn't seem to work on Galaries as tested, had to use the parent
			if (elementToUse is ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu menu)
			{
				if (menu.FindName("_customColorEditBox") is ColorEditBox colorEditBox)
				{
					if (menu.FindName("_colorPickerGallery") is ColorPickerGallery colorPickerGallery)
					{
						colorEditBox.ValueChanged -= ColorEditBox_ValueChanged;
						colorPickerGallery.SelectedItemChanged -= OnColorPickerGallerySelectedItemChanged;

						if (setPicker)
						{
							SolidColorBrush brush = color is null
														? null
														: colorPickerGallery.Items.Cast<SolidColorBrush>().FirstOrDefault(c => c.Color == color);

							colorPickerGallery.SelectedItem = brush;
							if (brush != null)
							{
								color = null;
							}
						}

						if (setCustom)
						{
							colorEditBox.Value = color;
						}

						colorEditBox.ValueChanged += ColorEditBox_ValueChanged;
						colorPickerGallery.SelectedItemChanged += OnColorPickerGallerySelectedItemChanged;
					}
				}
			}

		}

		/// <summary>
		/// Only a non-null typed value clears the gallery, so the box being cleared by
		/// ResetColorControls does not bounce back. The typed colour is sent to the view model
		/// later, in OnPopupButtonPopupClosed.
		/// </summary>
		private void ColorEditBox_ValueChanged(object sender, EventArgs e)
		{
			if (sender is ColorEditBox ceb && ceb.Value != null)
			{
				// User typed a value so make sure the Standard is reset
				ResetColorControls(sender, true, null, true, false);
			}
		}

		private void NoColorFilterButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
		{
			// With a null colour, interpolation inserts nothing between the quotes, so the filter
			// matches rows whose ColorString is empty.
			SetCustomColumnFilter(sender, null);
		}

		private void AllColorFilterButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
		{
			(((sender as FrameworkElement).DataContext) as GridControl).ClearColumnFilter("ColorString");
		}

		private void ColorEditBox_FilterValueChanged(object sender, EventArgs e)
		{
			if (sender is ColorEditBox ceb)
			{
				Color? color = ceb.Value;

				SetCustomColumnFilter(sender, color);
			}
		}
	
		/// <summary>
		/// Color.ToString gives "#AARRGGBB" text, for example #FFFF0000 for red, so ColorString
		/// values must use the same format to match. The filter is applied only when the sender's
		/// DataContext is the column's custom filter presenter.
		/// </summary>
		private void SetCustomColumnFilter(object sender, Color? color)
		{
			if (sender is FrameworkElement fe)
			{
				if (fe.DataContext is CustomColumnFilterContentPresenter ccfp)
				{
					ccfp.CustomColumnFilter = CriteriaOperator.Parse($"[ColorString] = '{color}'");
				}
			}

		}

		public IEnumerable<InventoryHandle> GetVisibleMaterials()
		{
			// Each handle is turned into its row object and cast to InventoryHandle.
			return GetFilteredDataRowHandles().Select(rh => (InventoryHandle)_gridControl.GetRow(rh));
		}

		/// <summary>
		/// Expanded group rows are skipped because their children appear as later visible rows;
		/// collapsed groups are expanded through GetDataRowHandlesInGroup. For example, a collapsed
		/// group of 3 rows, then an expanded group showing 2 rows, gives 5 handles.
		/// </summary>
		private IEnumerable<int> GetFilteredDataRowHandles()
		{
			var rowHandles = new List<int>();
			for (int index = 0; index < _gridControl.VisibleRowCount; index++)
			{
				int rowHandle = _gridControl.GetRowHandleByVisibleIndex(index);
				if (_gridControl.IsGroupRowHandle(rowHandle))
				{
					// add handles of data rows in this collapsed group row
					if (!_gridControl.IsGroupRowExpanded(rowHandle))
					{
						rowHandles.AddRange(GetDataRowHandlesInGroup(rowHandle));
					}
				}
				else
				{
					// add a data row handle
					rowHandles.Add(rowHandle);
				}
			}
			return rowHandles;
		}

		/// <summary>
		/// Nested groups are recursed into whatever their own expanded state is, because the caller
		/// calls this only for collapsed parents.
		/// </summary>
		private IEnumerable<int> GetDataRowHandlesInGroup(int groupRowHandle)
		{
			var rowHandles = new List<int>();
			for (int i = 0; i < _gridControl.GetChildRowCount(groupRowHandle); i++)
			{
				int childRH = _gridControl.GetChildRowHandle(groupRowHandle, i);
				if (_gridControl.IsGroupRowHandle(childRH))
				{
					// recurse into nested groups
					rowHandles.AddRange(GetDataRowHandlesInGroup(childRH));
				}
				else
				{
					// add a data row handle
					rowHandles.Add(childRH);
				}
			}
			return rowHandles;
		}

		private void GridControlMaterial_FilterChanged(object sender, RoutedEventArgs e)
		{
			// Both the view model and the command may be null; either case ignores the filter
			// change.
			ViewModel?.GridFilterChangedCommand?.Execute();
		}
	
		/// <summary>
		/// Returns true when every filtered row is in inventory, false when none are or no rows
		/// exist, and null when the rows are mixed; the loop stops at the first mix.
		/// </summary>
		public bool? GetAllSelectedState()
		{
			bool sawTrue = false, sawFalse = false;
			foreach (int rh in GetFilteredDataRowHandles())
			{
				if (((InventoryHandle)_gridControl.GetRow(rh)).InInventory)
				{
					sawTrue = true;
				}
				else
				{
					sawFalse = true;
				}

				if (sawTrue && sawFalse)
				{
					// we don't need to look any further
					break;
				}
			}

			return sawTrue && sawFalse ? (bool?)null : sawTrue;
		}

		public void ResetGrid()
		{
			_gridControl.ClearSorting();
			_gridControl.ClearGrouping();
			_gridControl.FilterCriteria = null;
			// The default order is rows in inventory first, then by Name ascending.
			_gridControl.SortInfo.Add(new GridSortInfo("InInventory", ListSortDirection.Descending));
			_gridControl.SortInfo.Add(new GridSortInfo("Name"));
			_gridControl.View.MoveFirstRow();
		}
		
		/// <summary>
		/// Opens a modal symbol editor owned by the containing window. A missing symbol or an empty
		/// SymbolId checks the default box and disables the editors; otherwise the editors are
		/// filled from the symbol. After OK the values are read back and sent to the view model,
		/// with defaults used when the empty id is chosen.
		/// </summary>
		private void DisplayMaterialSymbols(MaterialSymbolHandle materialSymbol, bool primary)
		{
			var materialSymbolView = new MaterialSymbolView(ViewModel);
			materialSymbolView.Owner = Window.GetWindow(this);
					
			UnitConverter<AngleMeasurementUnit, double> converter = (UnitConverter<AngleMeasurementUnit, double>)UnitsAPI.Instance.GetConverter(MeasurementType.Angle);

			if (materialSymbol is null || materialSymbol.SymbolId == Guid.Empty)
			{
				materialSymbolView._isDefaultCheckBox.IsChecked = true;
				materialSymbolView._strokeColorComboBox.IsEnabled = false;
				materialSymbolView._fillColorComboBox.IsEnabled = false;
				materialSymbolView._scaleTextBox.IsEnabled = false;
				materialSymbolView._angleTextBox.IsEnabled = false;
				materialSymbolView._lineWeightComboBox.IsEnabled = false;
			}
			else
			{
				// Converts the stored angle into the external unit shown in degrees; the result is
				// rounded to 2 decimals below.
				double angleConvertedToExternalUnit = converter.ConvertToExternal(materialSymbol.Angle, AngleMeasurementUnit.Degree);

				var symbol = ViewModel.Data.SymbolCollection.Find(materialSymbol.SymbolId);
				if (symbol != null)
				{
					materialSymbolView._selectedSymbolIdLabel.Content = symbol.Id;
					materialSymbolView._selectedSymbolIsUserDefinedLabel.Content = symbol.IsUserDefined;
				}
				// This branch runs only for a non-empty SymbolId, so this sets false.
				materialSymbolView._isDefaultCheckBox.IsChecked = materialSymbol.SymbolId == Guid.Empty;
				// Colour strings are parsed and matched to a named Colors property; an unnamed
				// colour leaves the selection null.
				materialSymbolView._strokeColorComboBox.SelectedItem = GetColorInfo((Color)ColorConverter.ConvertFromString(materialSymbol.StrokeColor));
				materialSymbolView._fillColorComboBox.SelectedItem = GetColorInfo((Color)ColorConverter.ConvertFromString(materialSymbol.FillColor));
				// Scale is shown as a percentage, so 0.5 displays as 50 and is divided by 100
				// again on OK.
				materialSymbolView._scaleTextBox.Text = (materialSymbol.Scale * 100).ToString();
				materialSymbolView._angleTextBox.Text = Math.Round(angleConvertedToExternalUnit, 2).ToString();
				materialSymbolView._lineWeightComboBox.SelectedItem = materialSymbol.LineWeight;
				materialSymbolView._lineWeightComboBox.Text = materialSymbol.LineWeight.ToString();

				materialSymbolView.CreateSymbolDisplay();
			}
					
			if (materialSymbolView.ShowDialog() is bool dialogResult && dialogResult)
			{
				Guid selectedItem = (Guid)materialSymbolView._selectedSymbolIdLabel.Content;
				// Falls back to black stroke and transparent fill when the selected property value
				// is not a Color.
				Color strokeColor = ((System.Reflection.PropertyInfo)materialSymbolView._strokeColorComboBox.SelectedItem).GetValue(null, null) is Color sC ? sC : Colors.Black;
				Color fillColor = ((System.Reflection.PropertyInfo)materialSymbolView._fillColorComboBox.SelectedItem).GetValue(null, null) is Color fC ? fC : Colors.Transparent;
				float scale = float.Parse(materialSymbolView._scaleTextBox.Text) / 100;
				converter.ConvertToInternal(materialSymbolView._angleTextBox.Text, AngleMeasurementUnit.Degree, out double angle);
				int weight = int.Parse(materialSymbolView._lineWeightComboBox.Text);

				// Choosing the empty id replaces every edited value with the defaults black,
				// transparent, scale 1, angle 0 and weight 1.
				if (selectedItem == Guid.Empty)
				{
					strokeColor = Colors.Black;
					fillColor = Colors.Transparent;
					scale = 1;
					angle = 0;
					weight = 1;
				}

				ViewModel.UpdateMaterialSymbol(selectedItem, strokeColor, fillColor, scale, Convert.ToSingle(angle), weight, primary);
			}
		}

		private void PrimarySymbol_Click(object sender, RoutedEventArgs e)
		{
			var inventoryHandle = GetInventoryHandleFromSource(e.Source);
			if (inventoryHandle != null)
			{
				DisplayMaterialSymbols(inventoryHandle.PrimarySymbol, true);
			}
		}
	
		private void SecondarySymbol_Click(object sender, RoutedEventArgs e)
		{
			var inventoryHandle = GetInventoryHandleFromSource(e.Source);
			if (inventoryHandle != null)
			{
				DisplayMaterialSymbols(inventoryHandle.SecondarySymbol, false);
			}
		}

		/// <summary>
		/// Returns null unless the source is a MenuItem bound to grid cell data, so clicks
		/// elsewhere are ignored.
		/// </summary>
		private InventoryHandle GetInventoryHandleFromSource(object source)
		{
			if (source is MenuItem menuItem)
			{
				if (menuItem.DataContext is EditGridCellData editGridCellData)
				{
					return editGridCellData.Row as InventoryHandle;
				}
			}
			return null;
		}

		private System.Reflection.PropertyInfo GetColorInfo(Color color)
		{
			// Compares the colour against every static Colors property by exact ARGB value and
			// returns the first match or null.
			return typeof(Colors).GetProperties().FirstOrDefault(ci => color == (Color)ci.GetValue(null, null));
		}

		#region Color Controls

		void OnShowingEditor(object sender, ShowingEditorEventArgs e)
		{
			// Matches by column Name, not FieldName; editing is cancelled when the view model
			// disables symbols for the row.
			if (e.Column.Name == "_matPrimarySymbolColumn" || e.Column.Name == "_matSecondarySymbolColumn")
			{
				if (!ViewModel.IsMaterialSymbolEnabled(e.Row as InventoryHandle))
				{
					e.Cancel = true;
				}
			}
		}

		private void OnPopupButtonPopupOpening(object sender, CancelRoutedEventArgs e)
		{
			if (sender is ActiproSoftware.Windows.Controls.PopupButton pb && pb.PopupMenuDataContext is EditGridCellData celldata && ViewModel != null)
			{
				// The flag makes repeated opening events do nothing until OnPopupButtonPopupClosed
				// clears it.
				if (_isPopupButtonPopupOpened)
				{
					return;
				}

				_isPopupButtonPopupOpened = true;

				if (pb.PopupContent is Border popupBorder)
				{
					// Syncs the popup to the row's colour, either selecting the gallery entry or
					// filling the custom box.
					if (celldata.RowData.Row is ColorInventoryHandle inventory)
					{
						// Get the color for this row and set it on the picker and custom color set
						// to clear the non-matching ones
						//
						ResetColorControls(popupBorder.Child, false, inventory.Color?.Color, true, true);
					}
				}

				// Assign the row to focus
				if (ViewModel.SelectRow(celldata.RowData.Row as InventoryHandle))
				{
					_gridControl.SelectedItems.Clear();
					_gridControl.SelectedItems.Add(celldata.RowData.Row);
					_gridControl.CurrentItem = celldata.RowData.Row;

					_gridControl.SetFocusedRowCellValue(_colorColumn, celldata.Value);
				}
			}
		}

		private void OnPopupButtonPopupClosed(object sender, EventArgs e)
		{
			if (sender is ActiproSoftware.Windows.Controls.PopupButton pb && pb.PopupMenuDataContext is EditGridCellData && ViewModel != null)
			{
				// Save our changes (there's a ValueChanging event for the color but it requires one
				// of the "Ok" buttons to be hit to pass, so check changes here)
				//
				if (pb.PopupContent is Border popupBorder)
				{
					if (popupBorder.Child is ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu menu)
					{
						if (menu.FindName("_customColorEditBox") is ColorEditBox colorEditBox)
						{
							// A typed custom colour is sent to the view model only here, as a new
							// brush; gallery picks were already sent when selected.
							if (colorEditBox.Value is Color color)
							{
								ViewModel.ColorChangedCommand?.Execute(new SolidColorBrush(color));
							}
						}
					}
				}

				// Cleared only when the same type checks as on opening pass, so an opening that
				// set the flag is matched here.
				_isPopupButtonPopupOpened = false;
			}
		}

		private bool _isPopupButtonPopupOpened = false;

		#endregion Color Controls

		void OnTableViewShowFilterPopup(object sender, FilterPopupEventArgs e)
		{
			string fieldName = e.Column.FieldName;

			// Only the two symbol columns get the custom choices; the others keep the grid's
			// default filter popup.
			if (fieldName != "PrimarySymbol" && fieldName != "SecondarySymbol")
			{
				return;
			}

			List<object> list;

			// Three choices: All, which uses an empty item as its value, With symbol and Without
			// symbol. Null and empty-string values both count as having no symbol.
			list = new List<object>
			{
				new CustomComboBoxItem { DisplayValue = Resource.SymbolFilter_All, EditValue = new CustomComboBoxItem() },
				new CustomComboBoxItem { DisplayValue = Resource.SymbolFilter_Symbol, EditValue = CriteriaOperator.Parse("[" + fieldName + "] != null && [" + fieldName + "] != ''") },
				new CustomComboBoxItem { DisplayValue = Resource.SymbolFilter_NoSymbol, EditValue = CriteriaOperator.Parse("[" + fieldName + "] == null || [" + fieldName + "] == ''") }
			};

			e.ComboBoxEdit.ItemsSource = list;
		}

		#region Handling Case and Accent Sensitivity in Quick Search

		private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.ViewModel is InventoryViewModel viewModel)
			{
				// Mouse presses in the quick search are handed to the shared helper together with
				// the view model.
				MaterialManagementUIHelpers.ProcessPreviewMouseLeftButtonDown(e, viewModel);
			}
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (this.ViewModel is InventoryViewModel viewModel)
			{
				// Key presses are handed to the shared helper in the same way, but only while a
				// view model is present.
				MaterialManagementUIHelpers.ProcessPreviewKeyDown(e, viewModel);
			}
		}

		#endregion Handling Case and Accent Sensitivity in Quick Search

	}
}
