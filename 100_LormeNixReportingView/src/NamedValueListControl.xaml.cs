/*
 * A WPF user control for editing an ordered list of name/value pairs in a data grid, with add,
 * delete and optional up/down buttons. Its dependency properties drive the heading and sort-button
 * visibility. An empty Items collection is seeded with one blank row, and finishing the last row
 * appends another, so there is always somewhere to type. Enter moves focus through the cells; on
 * the last cell of the last row it appends a row and moves focus into it once the grid has
 * generated containers for it. Duplicate names are flagged through each item's IsValid and
 * ErrorMessage when a row edit ends, the selection changes or the grid loses focus.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View
{
	/// <summary>
	/// Provides interaction logic for NamedValueListControl.xaml
	/// </summary>
	public partial class NamedValueListControl : UserControl, INotifyPropertyChanged
	{
		#region Properties
        /// <summary>
        /// The change callback only toggles _headingText visibility when the heading switches
        /// between empty and non-empty.
        /// </summary>
        public static readonly DependencyProperty HeadingProperty = 
            DependencyProperty.Register("Heading", typeof(string), typeof(NamedValueListControl),
            new PropertyMetadata(OnHeadingChanged));
		/// <summary>
		/// Heading to display above the grid. An empty string will result in no heading
		/// being displayed.
		/// </summary>
		public string Heading {
			get {
                return (string)GetValue(HeadingProperty);
            }
			set {
                SetValue(HeadingProperty, value);
			}
		}

        /// <summary>
        /// A bool default is false and the callback runs only on a real change, so the up and down
        /// buttons keep their initial visibility until IsSortable is first set to true.
        /// </summary>
        public static readonly DependencyProperty IsSortableProperty =
            DependencyProperty.Register("IsSortable", typeof(bool), typeof(NamedValueListControl),
            new PropertyMetadata(OnIsSortableChanged));
        /// <summary>
        /// Specifies whether the user can sort the named-value associations by 
        /// clicking on the 'up' and 'down' arrow buttons to the right of the grid.
        /// </summary>
        public bool IsSortable {
			get {
                return (bool)GetValue(IsSortableProperty);
            }
			set {
                SetValue(IsSortableProperty, value);
			}
		}

        public static readonly DependencyProperty IsValueRequiredProperty =
            DependencyProperty.Register("IsValueRequired", typeof(bool), typeof(NamedValueListControl));
        /// <summary>
        /// Specifies whether each item must have a non-null value. If this is set to false,
        /// the user can enter a name without and associated value. Defaults to false for compatibility
        /// with some usages.
        /// </summary>
        public bool IsValueRequired {
            get {
                return (bool)GetValue(IsValueRequiredProperty);
            }
            set {
                SetValue(IsValueRequiredProperty, value);
            }
        }

        public static readonly DependencyProperty AllowMultiLineValuesProperty =
            DependencyProperty.Register("AllowMultiLineValues", typeof(bool), typeof(NamedValueListControl));
        /// <summary>
        /// Specifies whether the value portion of each item be (optionally) multi-line.
        /// </summary>
        public bool AllowMultiLineValues {
            get {
                return (bool)GetValue(AllowMultiLineValuesProperty);
            }
            set {
                SetValue(AllowMultiLineValuesProperty, value);
            }
        }

        /// <summary>
        /// Assigning an empty collection makes the change callback add a blank row to that same
        /// collection, so the caller's instance is modified.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(ObservableCollection<NamedSelectFromValue>), typeof(NamedValueListControl),
            new PropertyMetadata(OnItemsChanged));
        /// <summary>
        /// Gets or sets the named value collection displayed in the control.
		/// </summary>
        public ObservableCollection<NamedSelectFromValue> Items
        {
            get
            {
                return (ObservableCollection<NamedSelectFromValue>)GetValue(ItemsProperty);
			}
			set
            {
                SetValue(ItemsProperty, value);
			}
		}
		#endregion Properties

		public NamedValueListControl()
		{
			InitializeComponent();
            // The saved name-column width can only be applied once the control is loaded.
            Loaded += new RoutedEventHandler(NamedValueListControl_Loaded);
		}

		#region Public Methods
        /// <summary>
        /// Enter inside a cell's text box is turned into focus movement instead of the grid's own
        /// Enter handling.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return)
            {
                TextBox textBox = e.OriginalSource as TextBox;
                if (textBox != null)
                {
                    // In a multi-line box (AcceptsReturn), Shift+Enter is left alone so it inserts
                    // a newline. Plain Enter, or any Enter in a single-line box, moves on.
                    if (!textBox.AcceptsReturn || !e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        DataGridCell cell = textBox.GetAncestor<DataGridCell>();
                        if (cell != null)
                        {
                            int index = _dataGrid.Columns.IndexOf(cell.Column);
                            // A cell whose column is not found gives -1, and the key is then not
                            // handled here at all.
                            if (index >= 0 && index < _dataGrid.Columns.Count)
                            {
                                // Example: with 2 columns and 3 items, Enter in column 1 while row
                                // 2 is selected adds a fourth blank item. Focus cannot move into
                                // that row yet because its containers do not exist, so the text
                                // box is saved and the generator's StatusChanged finishes the
                                // move.
                                if (index == _dataGrid.Columns.Count - 1 && _dataGrid.SelectedIndex == _dataGrid.Items.Count - 1)
                                {
                                    Items.Add(new NamedSelectFromValue(string.Empty, null));
                                    _dataGrid.ScrollIntoView(Items[Items.Count - 1]);
                                    _savedTextBox = textBox;
                                    _dataGrid.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
                                }
                                else
                                {
                                    textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                                }
                                // Marking the key handled keeps the DataGrid from also acting on
                                // Enter after focus has been moved here.
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns all named-value associations the user has added. Any association for which the
        /// user didn't specify a value is excluded.
        /// </summary>
        public ICollection<NamedSelectFromValue> GetNamedValues()
        {
            // The result is a copy, so changes to it do not touch Items. Only a trailing item with
            // an empty name and a null value is dropped; blank rows elsewhere, and a last row that
            // has a name but no value, stay. Example: [(a,1),("",null)] returns [(a,1)].
            List<NamedSelectFromValue> results = new List<NamedSelectFromValue>(Items);
            if (results.Count > 0)
            {
                int lastIndex = results.Count - 1;
                if (string.IsNullOrEmpty(results[lastIndex].Name) && results[lastIndex].Value == null)
                {
                    results.RemoveAt(lastIndex);
                }
            }
            return results;
        }
		#endregion Public Methods


		#region Private Event Handlers
        private void NamedValueListControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The returned object is applied only when it is a DataGridLength; null or any other
            // type leaves the column width as it is.
            object width = UISettings.WatchProperty(this, _nameDataGridTemplateColumn, "_nameDataGridTemplateColumn", "Width");
            if (width != null && width is DataGridLength)
            {
                _nameDataGridTemplateColumn.Width = (DataGridLength)width;
            }
        }

        private static void OnHeadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != e.NewValue)
			{
				string oldHeading = e.OldValue as string;
				string newHeading = e.NewValue as string;
				// Example: "" to "Totals" shows the heading, "Totals" to "Sums" changes nothing
				// here, and "Sums" to null collapses it.
				if (string.IsNullOrEmpty(oldHeading) != string.IsNullOrEmpty(newHeading))
				{
					NamedValueListControl c = d as NamedValueListControl;
					c._headingText.Visibility = string.IsNullOrEmpty(newHeading) ? Visibility.Collapsed : Visibility.Visible;
				}
			}
		}
        private static void OnIsSortableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool oldIsSortable = (bool)e.OldValue;
            bool newIsSortable = (bool)e.NewValue;
            if (oldIsSortable != newIsSortable)
            {
                NamedValueListControl c = d as NamedValueListControl;
                Visibility sortableVisibility = (newIsSortable ? Visibility.Visible : Visibility.Collapsed);
                c._upButton.Visibility = sortableVisibility;
                c._downButton.Visibility = sortableVisibility;
            }
        }
        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                ObservableCollection<NamedSelectFromValue> newItems = e.NewValue as ObservableCollection<NamedSelectFromValue>;
                // Only a collection that is empty when assigned gets the seed row; a null
                // assignment or a non-empty list is left unchanged.
                if (newItems != null && newItems.Count == 0)
                {
                    //Force in an empty item, so the grid does something with the user. Otherwise, the collection
                    //control gets itself all kinds of wrapped around the axle and will only display empty values.
                    newItems.Add(new NamedSelectFromValue(string.Empty, null));
                }
            }
        }

        private void OnUpClick(object sender, RoutedEventArgs e)
        {
            if (_dataGrid.SelectedIndex >= 0)
            {
                ObservableCollection<NamedSelectFromValue> items = Items;
                int selectedIndex = _dataGrid.SelectedIndex;
                // The first row cannot move up, so index 0 does nothing.
                if (selectedIndex > 0)
                {
                    items.Move(selectedIndex, selectedIndex - 1);
                    // The selected row's position has changed, so the button states are recomputed
                    // for it.
                    UpdateSelection();
                }
            }
        }

        private void OnDownClick(object sender, RoutedEventArgs e)
        {
            if (_dataGrid.SelectedIndex >= 0)
            {
                ObservableCollection<NamedSelectFromValue> items = Items;
                int selectedIndex = _dataGrid.SelectedIndex;
                int lastIndex = items.Count - 1;
                // The last row, at index Count - 1, cannot move down.
                if (selectedIndex < lastIndex)
                {
                    items.Move(selectedIndex, selectedIndex + 1);
                    UpdateSelection();
                }
            }
        }

        private void OnAddClick(object sender, RoutedEventArgs e)
        {
            // A blank row is appended even when a blank row already exists. It is then selected so
            // the buttons reflect it.
            NamedSelectFromValue newItem = new NamedSelectFromValue(string.Empty, null);
            Items.Add(newItem);
            _dataGrid.SelectedItem = newItem;
            UpdateSelection();
		}

		private void OnDeleteClick(object sender, RoutedEventArgs e)
		{
            int selectedIndex = _dataGrid.SelectedIndex;
            ObservableCollection<NamedSelectFromValue> items = Items;       //Gets the collection
			// Deletion is refused while only one item remains, so the grid never becomes empty.
			if (items.Count > 1 && selectedIndex >= 0 && selectedIndex < items.Count)     //Don't allow the deletion of the last item (empty)
			{
				items.RemoveAt(_dataGrid.SelectedIndex);
			}
		}

		private void OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			NamedSelectFromValue nameValue = e.Row.DataContext as NamedSelectFromValue;
			if (nameValue != null)
			{
                ObservableCollection<NamedSelectFromValue> items = Items;       //Gets the collection
                int index = items.IndexOf(nameValue);
                int lastIndex = items.Count - 1;
                // A blank row is appended only when the last row is finished with both a non-empty
                // name and a non-null value.
                if (index == lastIndex && !string.IsNullOrEmpty(nameValue.Name) && nameValue.Value != null)
				{
                    items.Add(new NamedSelectFromValue(string.Empty, null));
				}
                //Check for duplicate names
                bool isValid = true;
				// Only the edited row is checked here, against every other row, including the
				// blank row just added.
				foreach (NamedSelectFromValue item in Items)
				{
					if (item != nameValue)
					{
						// string.Compare is case-sensitive, so "Region" and "region" are not
						// duplicates. Two rows with empty or null names do count as duplicates.
						isValid = (string.Compare(nameValue.Name, item.Name) != 0);
						if (!isValid)
						{
							break;
						}
					}
				}
                nameValue.IsValid = isValid;
                if (!isValid)
                {
                    // ErrorMessage is only written when the row is invalid. A row that becomes
                    // valid again keeps its old text, and IsValid carries the state.
                    nameValue.ErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_DuplicateNameError");
                }
			}
		}

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelection();
            // Every row is rechecked, because a move, add or delete can create or remove
            // duplicates in rows other than the one being edited.
            CheckNames();
        }

        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selection is synced to the item that has the current cell, so the up, down and
            // delete buttons act on the row being typed in.
            if (_dataGrid.CurrentItem != _dataGrid.SelectedItem)
            {
                _dataGrid.SelectedItem = _dataGrid.CurrentItem;
            }
        }

        private void OnDataGridLostFocus(object sender, RoutedEventArgs e)
        {
            CheckNames();
        }

        private void UpdateSelection()
        {
            // With fewer than two items there is nothing to reorder, and deletion would be
            // refused, so all three buttons are disabled.
            if (Items.Count < 2)
            {
                _upButton.IsEnabled = false;
                _downButton.IsEnabled = false;
                _deleteButton.IsEnabled = false;
            }
            else
            {
                int selectedIndex = _dataGrid.SelectedIndex;
                int lastIndex = Items.Count - 1;
                // Example: with 3 items and row 2 selected, up and delete are enabled and down is
                // disabled. With no selection (index -1), all three are disabled.
                _upButton.IsEnabled = (selectedIndex > 0 && selectedIndex <= lastIndex);
                _downButton.IsEnabled = (selectedIndex >= 0 && selectedIndex < lastIndex);
                _deleteButton.IsEnabled = (selectedIndex >= 0 && selectedIndex <= lastIndex);
            }
            if (_dataGrid != null && _dataGrid.SelectedIndex >= 0)
            {
                _dataGrid.ScrollIntoView(_dataGrid.SelectedItem);
            }
        }

        private void CheckNames()
        {
            // Every pair is compared, so both rows of a duplicate pair are flagged. The cost grows
            // with the square of the item count.
            foreach (NamedSelectFromValue nameValue in Items)
            {
                bool isValid = true;
                foreach (NamedSelectFromValue item in Items)
                {
                    if (item != nameValue)
                    {
                        isValid = (string.Compare(nameValue.Name, item.Name) != 0);
                        if (!isValid)
                        {
                            break;
                        }
                    }
                }
                nameValue.IsValid = isValid;
                if (!isValid)
                {
                    nameValue.ErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_DuplicateNameError");
                }
            }
        }

        /// <summary>
        /// Set by the Enter handler to the text box that focus must leave once the appended row
        /// exists.
        /// </summary>
        private TextBox _savedTextBox;
        private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            if (_savedTextBox == null)
            {
                _dataGrid.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
            }
            else
            {
                // The handler waits for ContainersGenerated because only then do the new row's
                // cells exist for focus to move into. It then unsubscribes, so the move happens
                // once per Enter.
                if (_dataGrid.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    _savedTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    _dataGrid.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
                }
            }
        }
		#endregion Private Event Handlers



        #region INotifyPropertyChanged Members
        //Properties that aren't dependency properties raise this event when they change
        private void OnNonDependancyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
