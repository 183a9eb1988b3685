using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Interaction logic for MultiValueSelectionListUC.xaml
    /// </summary>
    public partial class MultiValueSelectionListUC : UserControl
    {
        public class MultiValueSelectItem : BaseObservable
        {
            private string _displayValue;
            private bool _isSelected;

            public MultiValueSelectItem(string displayValue, bool isSelected)
            {
                _displayValue = displayValue;
                _isSelected = isSelected;
            }

            public string DisplayValue
            {
                get { return _displayValue; }
                set
                {
                    if(value != null && value != _displayValue)
                    {
                        _displayValue = value;
                        OnPropertyChanged("DisplayValue");
                    }
                }
            }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        #region Fields

        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(List<MultiValueSelectItem>), typeof(MultiValueSelectionListUC));
        public static readonly DependencyProperty SelectionStateChangedCommandProperty = DependencyProperty.Register("SelectionStateChangedCommand", typeof(ICommand), typeof(MultiValueSelectionListUC));
        public static readonly DependencyProperty SelectionStateChangedCommandParameterProperty = DependencyProperty.Register("SelectionStateChangedCommandParameter", typeof(object), typeof(MultiValueSelectionListUC));

        /// <summary>
		/// The index of the ListBoxItem that we are currently tied to be the selection anchor
        /// when shift is pressed.
		/// </summary>
		private int _selectionAnchorIndex = 0;

		/// <summary>
		/// Holds the index of the listbox item that currently has focus.
		/// </summary>
		private int _keyboardFocusIndex = 0;

		/// <summary>
		/// This stores all the list box items, because we don't wan't to query them
		/// every time, it's too expensive.
		/// </summary>
		private List<ListBoxItem> _listBoxItems;

		/// <summary>
		/// This stores all the checkboxes in the list box.
		/// </summary>
		private List<CheckBox> _allCheckBoxes;

		/// <summary>
		/// Because we have to temporarily deselect all items to put the
		/// the range selection into effect, save the current values here.
        /// </summary>
        private bool[] _savedSelectionState;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiValueSelectionListUC()
        {
            InitializeComponent();
        }

		#region Properties

		public List<MultiValueSelectItem> ListItems
		{
			get { return (List<MultiValueSelectItem>)GetValue(ListItemsProperty); }
			set { SetValue(ListItemsProperty, value); }
		}

		private List<ListBoxItem> ListBoxItems
		{
			get
			{ 
				// The visual tree walk only finds generated containers, so this cache must not be
				// filled before the list has rendered its items.
				if (_listBoxItems == null)
				{
					// Cache all the list box items. VERY IMPORTANT.
					IList<DependencyObject> allListBoxItems = _listBox.GetAllDescendants(typeof(ListBoxItem));
					_listBoxItems = new List<ListBoxItem>();
					foreach(DependencyObject dependecyObject in allListBoxItems)
					{
						ListBoxItem listBoxItem = dependecyObject as ListBoxItem;
						if (listBoxItem != null)
							_listBoxItems.Add(listBoxItem);
					}

					// The saved-state array is sized from the item count at the moment the cache
					// is built; if more items appear without the cache being reset, backup and
					// restore can index past its end.
					_savedSelectionState = new bool[_listBox.Items.Count];
				}
	
				return _listBoxItems; 
			}
		}


		private List<CheckBox> AllCheckBoxes
		{
			get
			{
				if (_allCheckBoxes == null)
				{
					// Cache all the checkboxes. VERY IMPORTANT.
					_allCheckBoxes = new List<CheckBox>();
					foreach(ListBoxItem listBoxItem in ListBoxItems)
					{
						// Takes the first CheckBox under each container, so AllCheckBoxes[i] lines
						// up with ListBoxItems[i] only while every item template holds exactly one
						// checkbox.
						CheckBox checkBox = listBoxItem.GetDescendant(typeof(CheckBox), 0) as CheckBox;
						if (checkBox != null)
							_allCheckBoxes.Add(checkBox);
					}
				}
			
				return _allCheckBoxes; 
			}
		}

		public ICommand SelectionStateChangedCommand
		{
			get { return (ICommand)GetValue(SelectionStateChangedCommandProperty); }
			set { SetValue(SelectionStateChangedCommandProperty, value); }
		}

		public object SelectionStateChangedCommandParameter
		{
			get { return GetValue(SelectionStateChangedCommandParameterProperty); }
			set { SetValue(SelectionStateChangedCommandParameterProperty, value); }
		}

		#endregion Properties

        #region Event Handlers

        /// <summary>
        /// Registered through AddHandler in OnInitialized; marks the event handled up front and
        /// clears that only for keys it leaves to the ListBox.
        /// </summary>
        private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Get rid of the original event. We're going to handle everything here.
            e.Handled = true;

            switch (e.Key)
            {
                // With one selected item Space toggles its checkbox; a null IsChecked counts as
                // unchecked and becomes true.
                case Key.Space:
                {
					// Spacebar. Manipulate the checkboxes.
					if (_listBox.SelectedItems.Count == 1)
						AllCheckBoxes[_listBox.SelectedIndex].IsChecked = AllCheckBoxes[_listBox.SelectedIndex].IsChecked == false;
					else if (_listBox.SelectedItems.Count > 1)
					{
						// We can't just check everything, we have to look to see if the
						// selected items are all checked or not, and deal with it
						// accordingly.
						bool allChecked = true;
						// Stops at the first selected unchecked box; if all selected boxes are
						// checked they are all cleared, otherwise all are checked.
						for (int i = 0; i < ListBoxItems.Count; i++)
						{
							if (ListBoxItems[i].IsSelected)
								allChecked &= (bool)AllCheckBoxes[i].IsChecked;

							if (!allChecked)
								break;
						}

						for (int i = 0; i < ListBoxItems.Count; i++)
						{
							if (ListBoxItems[i].IsSelected)
								AllCheckBoxes[i].IsChecked = !allChecked;
						}
					}

					// Runs after any Space press, even with nothing selected, and passes ListItems
					// together with the command parameter as a Tuple.
					if(SelectionStateChangedCommand != null)
                        SelectionStateChangedCommand.Execute(new Tuple<List<MultiValueSelectItem>, object>(ListItems, SelectionStateChangedCommandParameter));

                    break;
                }
                case Key.Up:
                {
                    // Up pressed.
                    int navigatedToIndex = _keyboardFocusIndex - 1;
                    // Clamped at both ends, so Up on the first row and Down on the last row leave
                    // the position unchanged.
                    if (navigatedToIndex < 0)
                        navigatedToIndex = 0;

                    HandleKeyboardNavigation(navigatedToIndex);

                    break;
                }
                case Key.Down:
                {
                    // Down pressed.
                    int navigatedToIndex = _keyboardFocusIndex + 1;
                    // With an empty list this gives -1, so no navigation takes place.
                    if (navigatedToIndex >= _listBox.Items.Count)
                        navigatedToIndex = _listBox.Items.Count - 1;
                    
                    HandleKeyboardNavigation(navigatedToIndex);

                    break;
                }
                case Key.Home:
                {
                    // Home pressed.
                    HandleKeyboardNavigation(0);

                    break;
                }
                case Key.End:
                {
                    // End key pressed.
                    HandleKeyboardNavigation(_listBox.Items.Count - 1);

                    break;
                }
                // Ctrl+A only selects rows; the checkboxes keep their state.
                case Key.A:
                {
                    // Check for ctrl+A.
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                        SetWholeListSelection(true);
                    else
                        e.Handled = false;

                    break;
                }
                default:
                    e.Handled = false;
                    break;
            }
        }

        private void HandleKeyboardNavigation(int navigatedToIndex)
        {
            // An empty list has no row to move to, whichever key was pressed.
            if (_listBox.Items.Count == 0)
                return;

            // Ctrl+Shift adds the anchor-to-target range to the earlier selection: the state is
            // saved first, the range is applied, then the saved rows are merged back in.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                // Save the selected state of each item.
                BackupCurrentSelection();

                _listBox.SelectedIndex = navigatedToIndex;
                SelectBetween(_selectionAnchorIndex, navigatedToIndex);

                // Return the selected items to what they were.
                RestoreSelection();
            }
            else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                _listBox.SelectedIndex = navigatedToIndex;
                SelectBetween(_selectionAnchorIndex, navigatedToIndex);
            }
            else if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                _listBox.SelectedIndex = _selectionAnchorIndex = navigatedToIndex;
            
            // Set the list box focus to the navigated index.
            _keyboardFocusIndex = navigatedToIndex;
            ListBoxItems[_keyboardFocusIndex].Focus();
        }

        private void ListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
			// Get the clicked ListBoxItem. The OriginalSource will always be
			// a part of the list box item.
            ListBoxItem lbi = ((DependencyObject)e.OriginalSource).GetAncestor(typeof(ListBoxItem)) as ListBoxItem;
            if (lbi != null)
            {
                // It's a list box item so figure out what item it is and get it's index.
                int clickedIndex = ListBoxItems.FindIndex(lbi.Equals);
                // Ctrl+click saves the selection before the clicked row replaces it, and the saved
                // rows are merged back at the end, so the click adds to the selection.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    BackupCurrentSelection();

                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    _listBox.SelectedIndex = clickedIndex;
                    SelectBetween(_selectionAnchorIndex, clickedIndex);
                    _keyboardFocusIndex = clickedIndex;
                }
                else
                {
                    _listBox.SelectedIndex = clickedIndex;
                    _selectionAnchorIndex = clickedIndex;

                    // Change the selection anchor item.
                    if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    {
						// Check the corresponding checkbox.
						AllCheckBoxes[clickedIndex].IsChecked = AllCheckBoxes[clickedIndex].IsChecked == false;

						if(SelectionStateChangedCommand != null)
                            SelectionStateChangedCommand.Execute(new Tuple<List<MultiValueSelectItem>, object>(ListItems, SelectionStateChangedCommandParameter));
                    }

                    _keyboardFocusIndex = clickedIndex;
                }

                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    RestoreSelection();
                ListBoxItems[_keyboardFocusIndex].Focus();

                e.Handled = true;
            }
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Forward the mouse wheel command to the actual list scroll viewer.
            if (e.Delta > 0)
                _scrollViewer.LineUp();
            else
                _scrollViewer.LineDown();

            e.Handled = true;
        }

        /// <summary>
        /// When a multivalue selection is displayed we set the FocusManagers focused element
        /// to the list box so we can process the keyboard input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_listBox.IsVisible)
            {
                // Set the keyboard focus to this user control.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), _listBox);
                Keyboard.Focus(_listBox);

                // Showing the list again resets anchor, focus and scroll to the first row; a
                // first-time show only selects row 0.
                if (_keyboardFocusIndex != 0)
                {
                    _selectionAnchorIndex = 0;
                    _keyboardFocusIndex = 0;
                    _listBox.SelectedIndex = 0;
                    ListBoxItems[_keyboardFocusIndex].Focus();

                    _scrollViewer.ScrollToTop();
                }
                else
                    _listBox.SelectedIndex = 0;
            }
        }

        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            // Checks every checkbox and selects no row, then fires the command once.
            SetWholeListSelection(false, true, true);
        }

        private void ClearAllButton_Click(object sender, RoutedEventArgs e)
        {
            SetWholeListSelection(false, true, false);
        }

        /// <summary>
        /// Hooked to Items.CurrentChanged, so the caches are dropped on currency changes; a
        /// collection change without a currency change leaves them stale.
        /// </summary>
        private void ListBox_ItemsChanged(object sender, EventArgs e)
        {
            // If the items change then invalidate the cached list box items.
            _listBoxItems = null;
            _allCheckBoxes = null;
            _keyboardFocusIndex = 0;
        }

        #endregion

        #region Event Overloads

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            _listBox.AddHandler(PreviewKeyDownEvent, new KeyEventHandler(ListBox_PreviewKeyDown));
            _listBox.AddHandler(PreviewMouseDownEvent, new MouseButtonEventHandler(ListBox_PreviewMouseDown));
            _listBox.AddHandler(PreviewMouseWheelEvent, new MouseWheelEventHandler(ListBox_PreviewMouseWheel));

            _listBox.Items.CurrentChanged += new EventHandler(ListBox_ItemsChanged);
        }

        #endregion Event Overloads

        #region Private Methods

        private void SetWholeListSelection(bool selected)
        {
            SetWholeListSelection(selected, false, false);
        }

        private void SetWholeListSelection(bool selected, bool alterCheckBoxes, bool check)
        {
			foreach(ListBoxItem lbi in ListBoxItems)
				lbi.IsSelected = selected;

			if (alterCheckBoxes)
			{
                foreach (CheckBox checkBox in AllCheckBoxes)
					checkBox.IsChecked = check;

                if (SelectionStateChangedCommand != null)
                    SelectionStateChangedCommand.Execute(new Tuple<List<MultiValueSelectItem>, object>(ListItems, SelectionStateChangedCommandParameter));
            }
        }

		/// <summary>
		/// Save the current values in the _savedSelectionState.
		/// </summary>
        private void BackupCurrentSelection()
        {
			for(int i = 0; i < ListBoxItems.Count; i++)
				_savedSelectionState[i] = ListBoxItems[i].IsSelected;
		}

		/// <summary>
		/// Restore the the values in _savedSelectionState to the saved values.
		/// </summary>
		private void RestoreSelection()
        {
			for (int i = 0; i < ListBoxItems.Count; i++)
				ListBoxItems[i].IsSelected = ListBoxItems[i].IsSelected || _savedSelectionState[i];
		}

		/// <summary>
		/// Selected all the items in between the specified indexes.
		/// </summary>
		/// <param name="selectionAnchor"></param>
		/// <param name="otherItemIndex"></param>
        private void SelectBetween(int selectionAnchor, int otherItemIndex)
        {
            int startItemIndex = selectionAnchor;
            int endItemIndex = otherItemIndex;

            // Orders the bounds so a range running either way from the anchor works; both ends are
            // included, so anchor 5 and target 2 select rows 2 to 5.
            if (endItemIndex < startItemIndex)
            {
                int tempIndex = endItemIndex;
                endItemIndex = startItemIndex;
                startItemIndex = tempIndex;
            }

            for (int i = startItemIndex; i <= endItemIndex; i++)
                ListBoxItems[i].IsSelected = true;
        }
        #endregion
    }
}
