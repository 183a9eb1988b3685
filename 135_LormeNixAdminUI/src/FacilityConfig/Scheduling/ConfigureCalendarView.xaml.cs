using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using System.Windows.Input;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using Unity;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Interaction logic for ConfigureCalendarView.xaml
    /// </summary>
    [FusionInjection("FacilityResourceManagement", 0)]
    public partial class ConfigureCalendarView
    {
        public ConfigureCalendarView()
        {
            this.InitializeComponent();
            // A filter left over from the previous items source could hide every new row, so it is
            // cleared whenever the source changes.
            this._availableAttributesDataGrid.ItemsSourceChanged += (obj, e) => this._availableAttributesDataGrid.FilterString = null;
        }

        [Dependency]
        public ConfigureCalendarViewModel ViewModel
        {
            get { return (ConfigureCalendarViewModel)this.DataContext; }
            set
            {
                // Assigning the same view model again would rebuild both delegates for nothing, so
                // they are wired only when the context actually changes.
                if (value != this.DataContext)
                {
                    this.DataContext = value;

                    // The delegate returns rows in on-screen order, after the grid's filtering and
                    // sorting, not in source order.
                    value.GetVisiblePropertiesDelegate = () =>
                    {
                        var visibleProperties = new List<object>();
                        for (int index = 0; index < _availableAttributesDataGrid.VisibleRowCount; index++)
                        {
                            visibleProperties.Add(_availableAttributesDataGrid.GetRow(_availableAttributesDataGrid.GetRowHandleByVisibleIndex(index)));
                        }
                        return visibleProperties;
                    };

                    value.AvailablePropertiesCollectionChangedDelegate = () =>
                        {
                            // The handles are captured before the selection is cleared, because
                            // the clear would lose them.
                            int[] selectedRows = _availableAttributesDataGrid.GetSelectedRowHandles();

                            // Begin/EndSelection batch the clear and reselect so the grid reports
                            // a single selection change.
                            _availableAttributesDataGrid.BeginSelection();
                            _availableAttributesDataGrid.SelectedItems.Clear();
                            if (_availableAttributesDataGrid.VisibleRowCount > 0)
                            {
                                // This keeps the cursor near where it was after the collection
                                // changes, clamped to the last row. For example, with 5 visible
                                // rows, a previous first selection of 2 stays at 2, and a previous
                                // 7 becomes 4.
                                int rowToSelect = _availableAttributesDataGrid.VisibleRowCount - 1;
                                if (selectedRows.Length > 0 && selectedRows[0] < rowToSelect)
                                {
                                    rowToSelect = selectedRows[0];
                                }
                                _availableAttributesDataGrid.SelectItem(rowToSelect);
                            }
                            _availableAttributesDataGrid.EndSelection();
                        };
                }
            }
        }

        /// <summary>
        /// The event handler for setting of the background color for conditional formatting.
        /// </summary>
        /// <param name="sender">The object that called the handler.</param>
        /// <param name="e">Event args.</param>
        private void ColorPicker_OnSelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            var selectedColor = e.NewValue as SolidColorBrush;

            // Any colour pick marks the view model dirty, even when the same colour is chosen
            // again.
            this.ViewModel.HasChanges = true;

            SimpleColorPickerGallery gallery = (SimpleColorPickerGallery)sender;
            ((Border)gallery.ParentPopupButton.FindName("_chosenColorBorder")).Background = selectedColor;
            // The popup is closed after the pick so one click both chooses a colour and dismisses
            // the gallery.
            gallery.ParentPopupButton.IsPopupOpen = false;
        }

        /// <summary>
        /// The selection changed event is used to handle defaulting the value text based upon the selected item.
        /// </summary>
        /// <param name="sender">The control the was selected.</param>
        /// <param name="e">The event args.</param>
        private void _conditionalFormattingTypeComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The guard skips the first selection a template row raises when it is created or
            // rebound, because RemovedItems is empty then. Defaults are applied only when the user
            // moves from one formatting type to another.
            if (ViewModel.SelectedFormattingPacket == null ||
                e.AddedItems == null ||
                e.AddedItems.Count == 0 ||
                e.RemovedItems == null ||
                e.RemovedItems.Count == 0)
            {
                return;
            }

            var newItem = (ConditionalFormattingType)e.AddedItems[0];
            var oldItem = (ConditionalFormattingType)e.RemovedItems[0];
            var formattingValue = ViewModel.SelectedFormattingPacket.FormattingValue;

            // Each block resets the value only when the packet already holds the new type and its
            // current value is not valid for that type. A value that still fits, such as a colour
            // kept when switching between BackgroundColor and TextColor, is preserved.
            if(newItem == ConditionalFormattingType.BackgroundColor && 
                oldItem != ConditionalFormattingType.BackgroundColor && 
                ViewModel.SelectedFormattingPacket.FormattingType == ConditionalFormattingType.BackgroundColor &&
                !IsValidTextColorFormattingValue(formattingValue))
            {
                // Background colour uses the same check as text colour, so a value like
                // "#FF00FF00" is kept, while "Bold" is replaced with opaque white.
                ViewModel.SelectedFormattingPacket.FormattingValue = "#FFFFFFFF";
            }

            if (newItem == ConditionalFormattingType.TextColor &&
                oldItem != ConditionalFormattingType.TextColor &&
                ViewModel.SelectedFormattingPacket.FormattingType == ConditionalFormattingType.TextColor &&
                !IsValidTextColorFormattingValue(formattingValue))
            {
                ViewModel.SelectedFormattingPacket.FormattingValue = "#FFFFFFFF";
            }

            if (newItem == ConditionalFormattingType.FontStyle &&
                oldItem != ConditionalFormattingType.FontStyle &&
                ViewModel.SelectedFormattingPacket.FormattingType == ConditionalFormattingType.FontStyle &&
                !IsValidFontStyleFormattingValue(formattingValue))
            {
                ViewModel.SelectedFormattingPacket.FormattingValue = "Normal";
            }

            if (newItem == ConditionalFormattingType.FontWeight &&
                oldItem != ConditionalFormattingType.FontWeight &&
                ViewModel.SelectedFormattingPacket.FormattingType == ConditionalFormattingType.FontWeight &&
                !IsValidFontWeightFormattingValue(formattingValue))
            {
                ViewModel.SelectedFormattingPacket.FormattingValue = "Normal";
            }

            if (newItem == ConditionalFormattingType.TextDecoration &&
                oldItem != ConditionalFormattingType.TextDecoration &&
                ViewModel.SelectedFormattingPacket.FormattingType == ConditionalFormattingType.TextDecoration &&
                !IsValidTextDecorationFormattingValue(formattingValue))
            {
                ViewModel.SelectedFormattingPacket.FormattingValue = "None";
            }
        }

        /// <summary>
        /// Function to determine whether the given value is a valid HEX value for a color.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Whether the value is a valid HEX value for a color.</returns>
        private bool IsValidTextColorFormattingValue(string value)
        {
            // Nine characters means '#' plus eight ARGB digits. "#FFFFFF" (six digits) fails and
            // gets reset. The digits themselves are not checked, so "#ZZZZZZZZ" passes.
            return value != null && value.Length == 9 && value.StartsWith("#");
        }

        /// <summary>
        /// Function to determine whether the given value is a valid font style.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Whether the value is a valid font style.</returns>
        private bool IsValidFontStyleFormattingValue(string value)
        {
            // TryFindResource returns null when the key is absent, and then no value counts as
            // valid, so every switch to this type resets the value. The accepted names must match
            // the _fontStyleCollection list in the XAML exactly, including case.
            var fontStyles = TryFindResource("_fontStyleCollection") as ArrayList;

            return fontStyles != null && fontStyles.Contains(value);
        }

        /// <summary>
        /// Function to determine whether the given value is a valid font weight.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Whether the value is a valid font weight.</returns>
        private bool IsValidFontWeightFormattingValue(string value)
        {
            var fontWeights = TryFindResource("_fontWeightCollection") as ArrayList;

            return fontWeights != null && fontWeights.Contains(value);
        }

        /// <summary>
        /// Function to determine whether the given value is a valid text decoration.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Whether the value is a valid text decoration.</returns>
        private bool IsValidTextDecorationFormattingValue(string value)
        {
            var textDecorations = TryFindResource("_textDecorationCollection") as ArrayList;

            return textDecorations != null && textDecorations.Contains(value);
        }

        /// <summary>
        /// Handler for the calendars mouse down event.
        /// </summary>
        /// <param name="sender">The object that called the method.</param>
        /// <param name="e">The event args.</param>
        private void _listOfCalendarsDataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Find the checkbox under where the mouse is (hit test).
            CheckBox checkBox = FindVisualParent<CheckBox>(Mouse.DirectlyOver as UIElement);
            // Clicks that do not land on a checkbox fall through to the grid's normal row
            // handling.
            if (checkBox == null)
            {
                return;
            }

            // Find the parent row to get its DataContext
            DataGridRow dataGridRow = FindVisualParent<DataGridRow>(Mouse.DirectlyOver as UIElement);
            if (dataGridRow != null)
            {
                // The checkbox is toggled here and the event is marked handled, so the grid's own
                // mouse-down processing does not also act on this press. The command receives the
                // row's calendar, or null if the row is not a Calendar, along with the new checked
                // state.
                checkBox.IsChecked = !checkBox.IsChecked;
                ViewModel.SyncWithActiveCheckboxCommand.Execute(new object[] { dataGridRow.DataContext as Administration.BusinessEntities.Scheduling.Calendar, checkBox.IsChecked });
                e.Handled = true;
            }
        }
        /// <summary>
        ///   Finds the nearest element of the given type in the visual tree, starting with the element itself and walking up its parents.
        /// </summary>
        /// <typeparam name="T">SHould be UIElement</typeparam>
        /// <param name="element">SHould be UIElement</param>
        /// <returns>The nearest element of the given type, or null if there is none.</returns>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            // The search starts with the element itself, so a hit directly on a T returns that
            // element. It stops with null at the root or at a non-UIElement parent.
            while (parent != null)
            {
                if (parent is T)
                {
                    return (T)parent;
                }
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }
    }
}
