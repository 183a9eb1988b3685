using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Themes;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for PropertyGridComboBox.xaml
    /// </summary>
    public partial class PropertyGridComboBox : ActiproSoftware.Windows.Controls.Ribbon.Controls.ComboBox
    {
        #region Fields
        /// <summary>
        /// Stays null when the template has no "ButtonPartBackground" part, and then
        /// UpdateToggleButtonVisual does nothing at all.
        /// </summary>
        private Border _buttonBackground = null;
        private System.Windows.Controls.Primitives.ToggleButton _toggleButton = null;
        /// <summary>
        /// Found by walking up the visual tree, so it stays null when the combo box is not hosted
        /// inside a TreeListViewItemCell.
        /// </summary>
        private ActiproSoftware.Windows.Controls.Grids.TreeListViewItemCell _parentCell = null;
        /// <summary>
        /// Set by OnPropertyChanged whenever Text changes, and cleared again the first time
        /// OnItemsChanged skips the base call before the control has loaded.
        /// </summary>
        private bool _textPropertySet = false;

        /// <summary>
        /// Looked up once in the constructor, so a later theme change does not refresh it; it is
        /// null when the resource key cannot be found.
        /// </summary>
        private readonly Brush _disabledCellBackgroundBrush;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="IsMouseOverParent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsMouseOverParentProperty =
            DependencyProperty.Register("IsMouseOverParent", typeof(bool), typeof(PropertyGridComboBox), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsKeyboardFocusWithinParent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsKeyboardFocusWithinParentProperty =
            DependencyProperty.Register("IsKeyboardFocusWithinParent", typeof(bool), typeof(PropertyGridComboBox), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="SelectionChangedCommand"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandProperty =
            DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand), typeof(PropertyGridComboBox));

        /// <summary>
        /// Identifies the <see cref="SelectionChangedCommandParameter"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandParameterProperty =
            DependencyProperty.Register("SelectionChangedCommandParameter", typeof(object), typeof(PropertyGridComboBox));


        /// <summary>
        /// Gets or sets a value indicating whether the mouse cursor is placed within the bounds
        /// of the parent tree cell.
        /// </summary>
        public bool IsMouseOverParent
        {
            get
            {
                return (bool)GetValue(IsMouseOverParentProperty);
            }
            set
            {
                SetValue(IsMouseOverParentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether keyboard focus is located within the parent tree cell.
        /// </summary>
        public bool IsKeyboardFocusWithinParent
        {
            get
            {
                return (bool)GetValue(IsKeyboardFocusWithinParentProperty);
            }
            set
            {
                SetValue(IsKeyboardFocusWithinParentProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the command to call when the selection changes.
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                return GetValue(SelectionChangedCommandProperty) as ICommand;
            }
            set
            {
                SetValue(SelectionChangedCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the parameter to call the <see cref="SelectionChangedCommand"/> with
        /// when the selection changes.
        /// </summary>
        public object SelectionChangedCommandParameter
        {
            get
            {
                return GetValue(SelectionChangedCommandParameterProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandParameterProperty, value);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyGridComboBox"/> class.
        /// </summary>
        public PropertyGridComboBox()
        {
            this.InitializeComponent();

            // Can be null, and UpdateTreeCellBackground would then set a null background on a
            // disabled cell.
            _disabledCellBackgroundBrush = TryFindResource(AssetResourceKeys.EditBackgroundDisabledBrushKey) as Brush;

            this.Loaded += new RoutedEventHandler(PropertyGridComboBoxLoaded);
            this.Unloaded += new RoutedEventHandler(PropertyGridComboBoxUnloaded);
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(PropertyGridComboBoxIsEnabledChanged);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called when the control is loaded.
        /// </summary>
        private void PropertyGridComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            // The cell can only be found once the control is in the visual tree, which is why this
            // lookup waits for Loaded instead of running in the constructor.
            this.FindParentCell();

            if (_parentCell != null)
            {
                // The handlers are added on every Loaded event and removed again on Unloaded.
                _parentCell.MouseLeave += new MouseEventHandler(ParentCellMouseLeave);
                _parentCell.PreviewMouseMove += new MouseEventHandler(ParentCellPreviewMouseMove);
                _parentCell.IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler(ParentCellIsKeyboardFocusWithinChanged);
            }
        }

        /// <summary>
        /// Called when the control is unloaded.
        /// </summary>
        private void PropertyGridComboBoxUnloaded(object sender, RoutedEventArgs e)
        {
            if (_parentCell != null)
            {
                _parentCell.MouseLeave -= new MouseEventHandler(ParentCellMouseLeave);
                _parentCell.PreviewMouseMove -= new MouseEventHandler(ParentCellPreviewMouseMove);
                _parentCell.IsKeyboardFocusWithinChanged -= new DependencyPropertyChangedEventHandler(ParentCellIsKeyboardFocusWithinChanged);
            }
        }

        /// <summary>
        /// Called when the IsEnabled property changes on the control.
        /// </summary>
        private void PropertyGridComboBoxIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateToggleButtonVisual();
            UpdateTreeCellBackground();
        }

        /// <summary>
        /// Called when the IsKeyboardFocusWithin property changes on the parent cell.
        /// </summary>
        private void ParentCellIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Mirrors the cell's focus state instead of the combo box's own, so the button stays
            // visible while any editor in the cell holds focus.
            this.IsKeyboardFocusWithinParent = _parentCell.IsKeyboardFocusWithin;
            UpdateToggleButtonVisual();
        }

        /// <summary>
        /// Called when mouse movement is detected within the parent cell.
        /// </summary>
        private void ParentCellPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // PreviewMouseMove fires very often; the guard keeps the visual update to the first
            // move after entering the cell.
            if (this.IsMouseOverParent == false)
            {
                this.IsMouseOverParent = true;
                UpdateToggleButtonVisual();
            }
        }

        /// <summary>
        /// Called when the mouse pointer leaves the parent cell.
        /// </summary>
        private void ParentCellMouseLeave(object sender, MouseEventArgs e)
        {
            this.IsMouseOverParent = false;
            UpdateToggleButtonVisual();
        }

        /// <summary>
        /// Overrides framework method which is called when the control template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Without a background the transparent areas of the border would not take hits, and
            // clicks in the gaps would pass through to the cell.
            var border = this.GetTemplateChild("Border") as Border;
            if (border != null)
            {
                // Enables hit testing throughout entire border region
                border.Background = Brushes.Transparent;
            }

            _toggleButton = this.GetTemplateChild("ToggleButton") as System.Windows.Controls.Primitives.ToggleButton;
            _buttonBackground = this.GetTemplateChild("ButtonPartBackground") as Border;

            if (_toggleButton != null)
            {
                var template = TryFindResource("ToggleButtonTemplateKey") as ControlTemplate;
                if (template != null)
                {
                    // Sets a special template on the toggle button
                    _toggleButton.Template = template;
                }
            }
        }

        /// <summary>
        /// Overrides framework method that occurs before the double click event.
        /// </summary>
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            // A double click outside the drop-down button cycles to the next item and wraps back
            // to the first; with 3 items, index 2 goes to 0.
            if (IsClickOnButton(e) == false &&
                Items.Count > 0)
            {
                // Select the next item
                if (this.SelectedIndex < this.Items.Count - 1)
                {
                    this.SelectedIndex += 1;
                }
                else
                {
                    this.SelectedIndex = 0;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Overrides framework method that occurs before the left mouse button is pressed.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Only clicks on the button, on the popup, or in an editable box get the default
            // handling that opens the drop-down; a click on the text of a read-only box just takes
            // focus.
            if (IsClickOnButton(e) ||
                IsClickOnPopup(e) ||
                this.IsEditable)
            {
                base.OnPreviewMouseLeftButtonDown(e);
            }
            else
            {
                if (this.IsDropDownOpen == true)
                {
                    // Close any drop down that is open
                    this.IsDropDownOpen = false;
                }

                // Set focus to the combo box
                this.Focus();

                e.Handled = true;
            }
        }

        /// <summary>
        /// Overrides framework method that indicates the selected index, item, or value selection has changed.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Changes that only remove items (AddedItems empty) are swallowed completely, so
            // neither the base class nor the command sees a deselection.
            if (e.AddedItems.Count > 0)
            {
                base.OnSelectionChanged(e);

                var command = this.SelectionChangedCommand;
                if (command != null)
                {
                    var parameter = this.SelectionChangedCommandParameter;
                    // With no explicit parameter bound, the command receives the newly selected
                    // item.
                    if (parameter == null)
                    {
                        parameter = this.SelectedItem;
                    }
                    command.Execute(parameter);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Overrides framework method that occurs when the items collection has changed.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // Don't call the default if the Text property was just set, since it
            // will clear it and not allow setting it again while items are empty.
            if (_textPropertySet == false || this.IsLoaded == true)
            {
                // Before load, the first items change after Text was set is skipped so the base
                // class does not clear the text; later changes go through as normal.
                base.OnItemsChanged(e);
            }
            else
            {
                // The Text property was changed before the control was initialized.
                if (_textPropertySet == true)
                {
                    _textPropertySet = false;
                }
            }
        }

        /// <summary>
        /// Overrides framework method that occurs when a dependency property has changed.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Name == "Text")
            {
                // Text property can be set even while control display text is different from the Text property
                // because it is initialized after the structure of the control has been set up.
                _textPropertySet = true;
            }
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Overrides framework method that occurs when a key is pressed before a key down event occurs.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt+OemPlus arrives as Key.System with the real key in SystemKey, so both have to be
            // checked.
            if (e.Key == Key.System && e.SystemKey == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                e.Handled = true;

                RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Accelerator));
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Overrides framework method that occurs when the click event occurs.
        /// </summary>
        protected override void OnClick(ExecuteRoutedEventArgs e)
        {
            // Clicks for any other reason are ignored, so only the Alt+OemPlus accelerator raises
            // the click.
            if (e.Reason == ExecuteReason.Accelerator)
            {
                base.OnClick(e);
            }
        }

        /// <summary>
        /// Attempts to locate the tree view cell parent of this control.
        /// </summary>
        private void FindParentCell()
        {
            // Stops at the closest TreeListViewItemCell ancestor; if none is found _parentCell
            // ends up null.
            for (UIElement parent = this; parent != null; parent = VisualTreeHelper.GetParent(parent) as UIElement)
            {
                _parentCell = parent as TreeListViewItemCell;
                if (_parentCell != null)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Changes the visibility of the toggle button.
        /// </summary>
        private void UpdateToggleButtonVisual()
        {
            if (_toggleButton != null && _buttonBackground != null)
            {
                // The button shows only while enabled and the cell either has the mouse over it or
                // holds focus; mouse-over takes priority for the Tag that the toggle button
                // template reads.
                if (this.IsEnabled && (this.IsKeyboardFocusWithinParent || this.IsMouseOverParent))
                {
                    if (this.IsMouseOverParent == true)
                    {
                        // If the mouse is over the parent cell, show the mouse over state.
                        _toggleButton.Tag = "IsMouseOver";
                    }
                    else
                    {
                        _toggleButton.Tag = "IsKeyboardFocusWithin";
                    }
                    _buttonBackground.Visibility = Visibility.Visible;
                }
                else
                {
                    _toggleButton.Tag = null;
                    _buttonBackground.Visibility = Visibility.Collapsed;
                }
            }
        }
        
        /// <summary>
        /// Changes the background of the tree cell.
        /// </summary>
        private void UpdateTreeCellBackground()
        {
            // IsEnabledChanged can fire before Loaded, so the cell lookup may not have run yet.
            if (_parentCell == null)
            {
                FindParentCell();
            }

            if (_parentCell != null)
            {
                _parentCell.Background = this.IsEnabled ? Brushes.Transparent : _disabledCellBackgroundBrush;
            }
        }
        /// <summary>
        /// Determines if the mouse pointer is over the drop down button.
        /// </summary>
        private bool IsClickOnButton(MouseButtonEventArgs e)
        {
            // _toggleButton must already be set by OnApplyTemplate before any mouse handling calls
            // this method.
            HitTestResult result = VisualTreeHelper.HitTest(_toggleButton, e.MouseDevice.GetPosition(_toggleButton));
            return result != null;
        }

        /// <summary>
        /// Determines if the mouse pointer is outside the control itself, such as over the drop down popup.
        /// </summary>
        private bool IsClickOnPopup(MouseButtonEventArgs e)
        {
            // A null hit inside the control's own coordinates means the point lies outside it,
            // which is treated as a click on the popup.
            HitTestResult result = VisualTreeHelper.HitTest(this, e.MouseDevice.GetPosition(this));
            return result == null;
        }

        #endregion
    }
}
