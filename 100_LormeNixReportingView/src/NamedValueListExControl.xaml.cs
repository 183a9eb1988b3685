#region -= Using Statements =-

using ActiproSoftware.Windows.Media;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.ReportEngine.Core;
using Visibility = System.Windows.Visibility;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace LormeNix.Reporting.View
{
	/// <summary>
	/// Interaction logic for NamedValueListExControl.xaml
	/// </summary>
	public partial class NamedValueListExControl : UserControl, INotifyPropertyChanged
	{
		#region -= Fields =-

		//	Fields
		//	------

		//	Saved TextBox - used when the TextBox that gets the key to create a new line is not in the first column
		//  and is replaced by another TextBox when the list is extended
		private TextBox _savedTextBox;

		//	Parameter value type
		private TypeCode _parameterValueType;

		//	Template value type
		private SettingValueType _settingValueType;
		
		// Data valid
		private bool _isDataValid = true;


		#endregion

		#region -= Dependency Properties =-

		//	Dependency Properties
		//	---------------------

		//	Heading
		public static readonly DependencyProperty HeadingProperty = DependencyProperty.Register(nameof(Heading), typeof(string), typeof(NamedValueListExControl), new PropertyMetadata(OnHeadingChanged));

		//	IsSortable
		public static readonly DependencyProperty IsSortableProperty = DependencyProperty.Register(nameof(IsSortable), typeof(bool), typeof(NamedValueListExControl), new PropertyMetadata(OnIsSortableChanged));

		// IsValueRequired
		public static readonly DependencyProperty IsValueRequiredProperty = DependencyProperty.Register(nameof(IsValueRequired), typeof(bool), typeof(NamedValueListExControl));

		// AllowEmptyValue
		public static readonly DependencyProperty AllowEmptyValueProperty = DependencyProperty.Register(nameof(AllowEmptyValue), typeof(bool), typeof(NamedValueListExControl));

		//	AllowMultiLineValues
		public static readonly DependencyProperty AllowMultiLineValuesProperty = DependencyProperty.Register(nameof(AllowMultiLineValues), typeof(bool), typeof(NamedValueListExControl));

		//	Items
		public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(ObservableCollection<NamedSelectFromValue>), typeof(NamedValueListExControl), new PropertyMetadata(OnItemsChanged));

		//	TemplateValueType
		public static readonly DependencyProperty TemplateValueTypeProperty = DependencyProperty.Register(nameof(TemplateValueType), typeof(SettingValueType), typeof(NamedValueListExControl), new PropertyMetadata(OnTemplateValueTypeChanged));

		//	ConfigurationDataType
		public static readonly DependencyProperty ConfigurationDataTypeProperty = DependencyProperty.Register(nameof(ConfigurationDataType), typeof(ConfigurationDataType), typeof(NamedValueListExControl), new PropertyMetadata(OnConfigurationDataTypeChanged));
		#endregion

		// ============================================================
		// EVENTS
		// ============================================================
		#region Events

		/// <summary>
		/// Occurs when [property changed].
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Events

		#region -= Construction =-

		//	Construction
		//	------------
		public NamedValueListExControl()
		{
			InitializeComponent();

			Loaded += NamedValueListExControl_Loaded;
		}

		//	Heading
		public string Heading
		{
			get { return (string)GetValue(HeadingProperty); }
			set { SetValue(HeadingProperty, value); }
		}

		//	IsSortable
		public bool IsSortable
		{
			get { return (bool)GetValue(IsSortableProperty); }
			set { SetValue(IsSortableProperty, value); }
		}

		//	IsValueRequired
		public bool IsValueRequired
		{
			get { return (bool)GetValue(IsValueRequiredProperty); }
			set { SetValue(IsValueRequiredProperty, value); }
		}

		//	AllowEmptyValue
		public bool AllowEmptyValue
		{
			get { return (bool)GetValue(AllowEmptyValueProperty); }
			set { SetValue(AllowEmptyValueProperty, value); }
		}

		//	AllowMultiLineValues
		[SuppressMessage("Style", "CC1001:DependencyPropertyPropertyNameShouldEqualFieldName", Justification = "Generated Code - cannot fix.")]
		public bool AllowMultiLineValues
		{
			get { return (bool)GetValue(AllowMultiLineValuesProperty); }
			set { SetValue(AllowMultiLineValuesProperty, value); }
		}

		//	Items
		public ObservableCollection<NamedSelectFromValue> Items
		{
			get { return (ObservableCollection<NamedSelectFromValue>)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}

		//	TemplateValueType
		[SuppressMessage("Style", "CC1001:DependencyPropertyPropertyNameShouldEqualFieldName", Justification = "Generated Code - cannot fix.")]
		public SettingValueType TemplateValueType
		{
			get { return (SettingValueType)GetValue(TemplateValueTypeProperty); }
			set { SetValue(TemplateValueTypeProperty, value); }
		}

		//	ConfigurationDataType
		[SuppressMessage("Style", "CC1001:DependencyPropertyPropertyNameShouldEqualFieldName", Justification = "Generated Code - cannot fix.")]
		public ConfigurationDataType ConfigurationDataType
		{
			get { return (ConfigurationDataType)GetValue(ConfigurationDataTypeProperty); }
			set { SetValue(ConfigurationDataTypeProperty, value); }
		}

		//	ParameterValueType
		public TypeCode ParameterValueType
		{
			get { return _parameterValueType; }
			set
			{
				_parameterValueType = value;
				// Setting ParameterValueType also pushes the nearest SettingValueType into
				// TemplateValueType, which triggers the grid refresh.
				TemplateValueType = ValuePersistenceHelper.TypeCodeToNearestValueType(value);
			}
		}

		//	SettingValueType
		public SettingValueType SettingValueType
		{
			get { return _settingValueType; }
			set
			{
				_settingValueType = value;
				// This also sets TemplateValueType, so the grid refreshes just as it does for
				// ParameterValueType.
				TemplateValueType = value;
			}
		}

		//	IsDataValid
		public bool IsDataValid
		{
			get { return _isDataValid; }
			set
			{
				// PropertyChanged is raised only on a real change, because CheckAll sets this on
				// every selection change and focus loss.
				if (value != _isDataValid)
				{
					_isDataValid = value;

					OnNonDependencyPropertyChanged(nameof(IsDataValid));
				}
			}
		}
		#endregion

		#region -= Event Handling =-

		//	Event Handling
		//	--------------

		/// <summary>
		/// Called when the <see cref="E:PreviewKeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			//	If return key was pressed simulate TAB key
			if (e.Key == Key.Return)
			{
				var textBox = e.OriginalSource as TextBox;
				if (textBox != null)
				{
					// In a multi-line value box, Shift+Return is left alone so it inserts a
					// newline. Plain Return, or any Return in a single-line box, acts as Tab.
					if (!textBox.AcceptsReturn || !e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift))
					{
						var cell = ActiproSoftware.Windows.Media.VisualTreeHelperExtended.GetAncestor<DataGridCell>(textBox);
						if (cell != null)
						{
							int columnIndex = _dataGrid.Columns.IndexOf(cell.Column);
							if (columnIndex >= 0 && columnIndex < _dataGrid.Columns.Count)
							{
								// Return in the last column of the last row appends a new blank
								// row instead of moving focus. Everywhere else it moves focus to
								// the next cell.
								if (columnIndex == _dataGrid.Columns.Count -1 && _dataGrid.SelectedIndex == _dataGrid.Items.Count -1)
								{
									Items.Add(new NamedSelectFromValue(string.Empty, null));

									// The new row may be outside the virtualised viewport. Its
									// container only exists after scrolling and generation, so
									// focus cannot be moved yet.
									_dataGrid.ScrollIntoView(Items[Items.Count - 1]);

									// Focus is moved later from this box, once the generator
									// reports ContainersGenerated (see
									// OnItemContainerGeneratorStatusChanged).
									_savedTextBox = textBox;
									_dataGrid.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
								}
								else
								{
									textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
								}

								e.Handled = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the named values.
		/// </summary>
		/// <returns>ICollection&lt;NamedSelectFromValue&gt;.</returns>
		public ICollection<NamedSelectFromValue> GetNamedValues()
		{
			// The list is a copy, so removing the trailing row does not touch Items. The rows are
			// the same objects, though, so the DateTime fill-in below changes the rows shown in
			// the grid.
			var namedValues = new List<NamedSelectFromValue>(Items);

			//	If there are any, remove the last item if the name and value are empty
			if (namedValues.Count > 0)
			{
				int last = namedValues.Count - 1;
				// Only the final row is dropped, and only when its Name is null or empty and its
				// Value is null. A row with an empty-string Value is kept.
				if (string.IsNullOrEmpty(namedValues[last].Name) && namedValues[last].Value == null)
				{
					namedValues.RemoveAt(last);
				}
				//	If the parameter value type is datetime we need to check the variables and replace null and empty 
				// with the default DateTimeMin
				if (ParameterValueType == TypeCode.DateTime || SettingValueType == SettingValueType.DateTime)
				{
					foreach (var _ in namedValues)
					{
						// For DateTime lists, both a null Value and a Value whose text is empty
						// become DateTime.MinValue. This runs after the trailing-row check, so a
						// blank last row is dropped and left as it is in the grid.
						if (_.Value == null || _.Value.ToString() == string.Empty)
						{
							_.Value = DateTime.MinValue;
						}
					}
				}
			}

			return namedValues;
		}


		/// <summary>
		/// Handles the Loaded event of the NamedValueListExControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void NamedValueListExControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The saved Name column width, if one is stored, is restored when the control loads. A
			// result that is not a DataGridLength leaves the XAML width unchanged.
			var result = UISettings.WatchProperty(this, _nameDataGridTemplateColumn, nameof(_nameDataGridTemplateColumn), nameof(DataGridColumn.Width));

			if (result is DataGridLength width)
			{
				_nameDataGridTemplateColumn.Width = width;
			}
		}

		/// <summary>
		/// Called when the heading changes.
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnHeadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != e.NewValue)
			{
				var oldValue = e.OldValue as string;
				var newValue = e.NewValue as string;
				// The heading visibility only changes when the text switches between empty and
				// non-empty.
				if (string.IsNullOrEmpty(oldValue) != string.IsNullOrEmpty(newValue))
				{
					var ucc = d as NamedValueListExControl;
					if (ucc != null)
					{
						ucc._headingText.Visibility = string.IsNullOrEmpty(newValue) ? Visibility.Collapsed : Visibility.Visible;
					}
				}
			}
		}

		/// <summary>
		/// Called when the IsSortable property changes.
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnIsSortableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var oldValue = (bool)e.OldValue;
			var newValue = (bool)e.NewValue;
			if (oldValue != newValue)
			{
				var ucc = d as NamedValueListExControl;
				if (ucc != null)
				{
					// Up and Down are shown only when the list is sortable.
					ucc._rightToolbarStackPanel.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Called when the items property changes.
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != e.NewValue)
			{
				var items = e.NewValue as ObservableCollection<NamedSelectFromValue>;

				//	Force a NamedValue instance if the collection is empty
				if (items != null && items.Count == 0)
				{
					// Any empty collection that is assigned gets one blank row. The grid always
					// keeps a trailing insert row.
					items.Add(new NamedSelectFromValue(string.Empty, null));
				}
			}
		}

		/// <summary>
		/// Called when the template value type had changed.
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnTemplateValueTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != e.NewValue)
			{
				var ucc = d as NamedValueListExControl;
				if (ucc != null)
				{
					//	Force a refresh
					var items = ucc.Items;
					if (items != null)
					{
						var currentSelected = ucc._dataGrid.SelectedItem;
						// Clearing and re-adding the same items makes the grid rebuild its rows
						// under the new value type. Selection is saved first because Clear resets
						// it.
						var temp = new List<NamedSelectFromValue>(items);
						items.Clear();
						foreach (var item in temp)
						{
							items.Add(item);
						}
						ucc._dataGrid.SelectedItem = currentSelected;
					}
				}
			}
		}

		/// <summary>
		/// Called when the ConfigurationDataType changes.
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnConfigurationDataTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != e.NewValue)
			{
				var ucc = d as NamedValueListExControl;
				if (ucc != null)
				{
					var configurationDataType = (ConfigurationDataType)e.NewValue;
					// When the data type maps to a TypeCode, validation uses the parameter path.
					// Otherwise the backing field is set to Empty directly, without touching
					// TemplateValueType, so ValidateValue falls through to the settings path.
					if (ValuePersistenceHelper.TryConvertConfigurationDataTypeToTypeCode(configurationDataType, out var parameterValueType))
					{
						ucc.ParameterValueType = parameterValueType;
					}
					else
					{
						ucc._parameterValueType = TypeCode.Empty;
						// This runs after the field is cleared. The setter updates
						// TemplateValueType to the setting type.
						ucc.SettingValueType = ValuePersistenceHelper.ConfigurationDataTypeToNearestValueType(configurationDataType);
					}
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnUpClick(object sender, RoutedEventArgs e)
		{
			int selectedIndex = _dataGrid.SelectedIndex;
			if (selectedIndex > 0)
			{
				Items.Move(selectedIndex, selectedIndex - 1);
				UpdateSelection();
			}
		}

		/// <summary>
		/// Handles the Click event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnDownClick(object sender, RoutedEventArgs e)
		{
			if (_dataGrid.SelectedIndex >= 0)
			{
				int selectedIndex = _dataGrid.SelectedIndex;
				// The last row cannot move down. The SelectedIndex check above also rules out -1.
				if (selectedIndex >= 0 && selectedIndex < Items.Count - 1)
				{
					Items.Move(selectedIndex, selectedIndex + 1);
					UpdateSelection();
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnAddClick(object sender, RoutedEventArgs e)
		{
			var newItem = new NamedSelectFromValue(string.Empty, null);
			Items.Add(newItem);

			// Selecting the new row before UpdateSelection scrolls it into view and enables the
			// buttons for it.
			_dataGrid.SelectedItem = newItem;

			UpdateSelection();
		}

		/// <summary>
		/// Handles the Click event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnDeleteClick(object sender, RoutedEventArgs e)
		{
			int selectedIndex = _dataGrid.SelectedIndex;

			// At least one row is always kept, so deleting the only row is ignored and the insert
			// row survives.
			if ((Items.Count > 1) && (selectedIndex >= 0) && (selectedIndex < Items.Count))
			{
				Items.RemoveAt(_dataGrid.SelectedIndex);
			}
		}

		/// <summary>
		/// Handles the Click event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnClearAllClick(object sender, RoutedEventArgs e)
		{
			Items.Clear();
			// Clear All leaves one blank row, matching the rule in OnItemsChanged.
			Items.Add(new NamedSelectFromValue(string.Empty, null));
		}

		/// <summary>
		/// Handles the RowEditEnding event of the _dataGrid control.
		/// Add new items as row editing ends at the last insert line.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Controls.DataGridRowEditEndingEventArgs" /> instance containing the event data.</param>
		private void OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			var item = e.Row.DataContext as NamedSelectFromValue;
			if (item != null)
			{
				int index = Items.IndexOf(item);
				int lastIndex = Items.Count - 1;
				// A new insert row is added only when the last row has both a non-empty name and a
				// non-null value.
				if (index == lastIndex && !string.IsNullOrEmpty(item.Name) && item.Value != null)
				{
					Items.Add(new NamedSelectFromValue(string.Empty, null));
				}

				// Only the edited row's name is validated here. Full validation waits for a
				// selection change or for focus leaving the grid.
				ValidateName(item, Items[Items.Count - 1]);
			}
		}

		/// <summary>
		/// Handles the SelectionChanged event of the _dataGrid control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs" /> instance containing the event data.</param>
		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateSelection();

			IsDataValid = CheckAll();
		}

		/// <summary>
		/// Handles the GotKeyboardFocus event of the _dataGrid control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs" /> instance containing the event data.</param>
		private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Keyboard focus can land on a cell whose row is not selected. Syncing here keeps
			// SelectedIndex, which the buttons and Return handling use, pointing at the edited
			// row.
			if (_dataGrid.CurrentItem != _dataGrid.SelectedItem)
			{
				_dataGrid.SelectedItem = _dataGrid.CurrentItem;
			}
		}

		/// <summary>
		/// Handles the LostFocus event of the _dataGrid control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnDataGridLostFocus(object sender, RoutedEventArgs e)
		{
			IsDataValid = CheckAll();
		}

		/// <summary>
		/// Updates the selection.
		/// </summary>
		private void UpdateSelection()
		{
			//	Always leave a space for an insert line, so the collection should have at least 2 items before enabling deletion
			//	and disable up and down buttons
			if (Items == null || Items.Count < 2)
			{
				_upButton.IsEnabled = false;
				_downButton.IsEnabled = false;
				_deleteButton.IsEnabled = false;
			}
			else
			{
				int currentIndex = _dataGrid.SelectedIndex;
				int lastIndex = Items.Count - 1;

				// Up is disabled on the first row and Down on the last. Indexes outside the list,
				// including -1, disable all three.
				_upButton.IsEnabled = currentIndex > 0 && currentIndex <= lastIndex;
				_downButton.IsEnabled = currentIndex >= 0 && currentIndex < lastIndex;
				_deleteButton.IsEnabled = currentIndex >= 0 && currentIndex <= lastIndex;
			}

			if (_dataGrid != null)
			{
				if (_dataGrid.SelectedIndex >= 0)
				{
					_dataGrid.ScrollIntoView(_dataGrid.SelectedItem);
				}
			}
		}

		/// <summary>
		/// Called when the popup opens, to force focus on the first control. Default does not leave treeview focused.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		private void OnColourSettingPopupOpened(object sender, RoutedEventArgs e)
		{
			// Force the underlying focus to remain on the popup
			if (e.Source is PopupEditBox editBox)
			{
				if (editBox.PopupContent is PopupColoursUC control)
				{
					// Focus is deferred to ContextIdle so that it is requested after the popup has
					// finished opening.
					this.Dispatcher.BeginInvoke(new Func<bool>(control.Focus), DispatcherPriority.ContextIdle, null);
				}
			}
		}
		#endregion

		#region -= Methods =-

		//	Methods
		//	-------

		/// <summary>
		/// Checks the data for validity.
		/// </summary>
		/// <returns>Valid data - true, invalid data - false.</returns>
		private bool CheckAll()
		{
			// Single & rather than && so that CheckValues still runs when a name fails, and every
			// row gets its name and value messages refreshed in one pass.
			return CheckNames() & CheckValues();
		}

		/// <summary>
		/// Checks the names for validity.
		/// </summary>
		/// <returns>Valid data - true, invalid data - false.</returns>
		private bool CheckNames()
		{
			if (Items != null && Items.Count > 0)
			{
				bool dataInvalid = false;

				var lastValue = Items[Items.Count - 1];
				foreach (var nsv in Items)
				{
					// Every row is validated even after a failure, so each one gets its own
					// message. The last row is passed so the blank insert row can be exempted.
					dataInvalid |= !ValidateName(nsv, lastValue);
				}

				return !dataInvalid;
			}

			return true;
		}

		/// <summary>
		/// Validates the name.
		/// </summary>
		/// <param name="value">Value to be validated.</param>
		/// <param name="lastValue">The last value.</param>
		/// <returns>Valid data - true, invalid data - false.</returns>
		private bool ValidateName(NamedSelectFromValue value, NamedSelectFromValue lastValue)
		{
			if (string.IsNullOrWhiteSpace(value.Name))
			{
				//	If NameErrorMessage is empty and Name and Value are empty this is the last row and must be ignored and removed
				if ((value != lastValue) || !string.IsNullOrEmpty(value.Value?.ToString()))
				{
					value.IsNameValid = false;
					value.NameErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_BlankNameError");
				}
				else
				{
					value.IsNameValid = true;
					value.NameErrorMessage = string.Empty;
				}
			}
			else
			{
				bool validName = true;

				foreach (var nsv in Items)
				{
					if (nsv != value)
					{
						// The comparison is ordinal and case-sensitive, so "Key" and "key" are
						// both allowed. The loop stops at the first other row with the same name.
						validName = string.Compare(value.Name, nsv.Name) != 0;

						// ReSharper disable once InvertIf
						if (!validName)
						{
							break;
						}
					}
				}

				value.IsNameValid = validName;
				value.NameErrorMessage = validName ? string.Empty : ReportingResourceHelper.GetResourceString("NamedValue_DuplicateNameError");
			}

			return value.IsNameValid;
		}

		/// <summary>
		/// Checks the values for validity.
		/// </summary>
		///<returns>Valid data - true, invalid data - false.</returns>
		private bool CheckValues()
		{
			if (Items != null && Items.Count > 0)
			{
				List<string> valueStrings = new List<string>(Items.Count);
				foreach (var nsv in Items)
				{
					// Values are compared as strings. A null Value becomes "", so a null and an
					// empty-string value count as equal.
					valueStrings.Add((nsv.Value == null) ? string.Empty : nsv.Value.ToString());
				}

				bool dataInvalid = false;
				for (int valueIndex = 0; valueIndex < Items.Count; valueIndex++)
				{
					dataInvalid |= !ValidateValue(Items[valueIndex], valueIndex, valueStrings);
				}

				return !dataInvalid;
			}

			return true;
		}

		/// <summary>
		/// Validates the value.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="valueIndex">Index of the value.</param>
		/// <param name="valueStrings">The value strings.</param>
		/// <returns>Valid data - true, invalid data - false.</returns>
		private bool ValidateValue(NamedSelectFromValue value, int valueIndex, List<string> valueStrings)
		{
			bool result;

			// TypeCode.Empty marks the settings mode, as set by OnConfigurationDataTypeChanged.
			if (ParameterValueType != TypeCode.Empty)
			{
				result = ValidateParameterValue(value, valueIndex, valueStrings);
			}
			else
			{
				result = ValidateSettingsValue(value, valueIndex, valueStrings);
			}

			return result;
		}

		/// <summary>
		/// Validates the parameter value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="valueIndex">Index of the value.</param>
		/// <param name="valueStrings">The value strings.</param>
		/// <returns>Valid data - true, invalid data - false.</returns>
		private bool ValidateParameterValue(NamedSelectFromValue value, int valueIndex, List<string> valueStrings)
		{
			bool valueRequired;

			bool changeFalseOnDeletedLine;
			if (_parameterValueType == TypeCode.Boolean)
			{
				//	The blank line at the bottom does not require a name or value, so if this is the last one and it is blank
				//	it is intentional
				valueRequired = ((valueIndex == valueStrings.Count - 1) && string.IsNullOrWhiteSpace(value.Name));

				changeFalseOnDeletedLine = false;
			}
			else
			{
				//	The blank line at the bottom does not require a name or value, so if this is the last one and it is blank
				//	it is intentional

				valueRequired = !IsValueRequired || (valueIndex == valueStrings.Count - 1) && string.IsNullOrWhiteSpace(value.Name);

				//	We need to allow a true/false -> do not change the false on delete blank item.
				changeFalseOnDeletedLine = this.AllowEmptyValue;
			}

			var valueString = valueStrings[valueIndex];

			value.IsValueValid = ValuePersistenceHelper.IsValidUserDataForType(valueString, ParameterValueType, valueRequired, changeFalseOnDeletedLine);
			if (value.IsValueValid)
			{
				value.ValueErrorMessage = string.Empty;

				// Duplicates are checked on the string form only. "1" and "01" are different, but
				// two rows that both have empty values match each other.
				for (int index = 0; index < valueStrings.Count; index++)
				{
					if (index != valueIndex)
					{
						bool matchesExisting = string.Compare(valueString, valueStrings[index]) == 0;
						if (matchesExisting)
						{
							value.IsValueValid = false;

							value.ValueErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_DuplicateValueError");
							break;
						}
					}
				}
			}
			else
			{
				// When the flag is false and the text is empty, the empty-value message is shown.
				// Any other failure gets the invalid-for-type message.
				if (!valueRequired && string.IsNullOrEmpty(valueString))
				{
					value.ValueErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_EmptyValueForTypeError");
				}
				else
				{
					value.ValueErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_InvalidValueForTypeError");
				}
			}

			return value.IsValueValid;
		}

		/// <summary>
		/// Validates the settings value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="valueIndex">Index of the value.</param>
		/// <param name="valueStrings">The value strings.</param>
		/// <returns>Valid data - true, invalid data - false.</returns>
		private bool ValidateSettingsValue(NamedSelectFromValue value, int valueIndex, List<string> valueStrings)
		{
			// For String settings, the flag is true only for a blank-named last row. For every
			// other setting type it is always true.
			bool valueRequired = SettingValueType == SettingValueType.String ? ((valueIndex == valueStrings.Count - 1) && string.IsNullOrWhiteSpace(value.Name)) : true;

			var valueString = valueStrings[valueIndex];

			value.IsValueValid = ValuePersistenceHelper.IsValidUserDataForType(valueString, SettingValueType, valueRequired);
			if (value.IsValueValid)
			{
				value.ValueErrorMessage = string.Empty;

				for (int index = 0; index < valueStrings.Count; index++)
				{
					if (index != valueIndex)
					{
						bool matchesExisting = string.Compare(valueString, valueStrings[index]) == 0;
						if (matchesExisting)
						{
							value.IsValueValid = false;

							value.ValueErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_DuplicateValueError");
							break;
						}
					}
				}
			}
			else
			{
				value.ValueErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_InvalidValueForTypeError");
			}

			return value.IsValueValid;
		}

		/// <summary>
		/// Called as to notify of a the DatGrid is regenerating its rows. This is necessary because DataGrid is
		/// virtualised and includes the scrollable area.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
		{
			//	Remove the handler when done (this could have been created by a row insert or initialising the grid)
			if (_savedTextBox == null)
			{
				// The handler unsubscribes itself when no box is pending, so a stray status change
				// does nothing.
				_dataGrid.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
				return;
			}

			//	Ensure Generation Complete
			if (_dataGrid.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
			{
				_savedTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

				_dataGrid.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
			}
		}

		/// <summary>
		/// Helper to raise the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnNonDependencyPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
