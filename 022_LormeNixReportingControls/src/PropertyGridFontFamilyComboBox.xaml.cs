/*
 * Font family picker adapted to sit inside a property grid cell. On construction it sorts an Arial
 * Narrow entry into the list; once loaded it watches the enclosing TreeListViewItemCell and shows
 * the dropdown button's background only while the control is enabled and the cell is hovered or
 * focused. A single click away from the button and popup toggles the dropdown, and a double click
 * steps to the next font; both are marked handled so the cell does not enter edit mode. Alt with
 * the plus key raises a click, and OnClick passes on only clicks whose reason is Execute.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for PropertyGridFontFamilyComboBox.xaml
    /// </summary>
    public partial class PropertyGridFontFamilyComboBox : FontFamilyComboBox
    {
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
        public static readonly DependencyProperty IsMouseOverParentProperty =
            DependencyProperty.Register("IsMouseOverParent", typeof(bool),
            typeof(PropertyGridFontFamilyComboBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IsKeyboardFocusWithinParentProperty =
            DependencyProperty.Register("IsKeyboardFocusWithinParent", typeof(bool),
            typeof(PropertyGridFontFamilyComboBox), new PropertyMetadata(false));

        /// <summary>
        /// Set in OnApplyTemplate; if either is null, UpdateToggleButtonVisual does nothing.
        /// </summary>
        private Border _buttonBackground;
        private System.Windows.Controls.Primitives.ToggleButton _toggleButton;
        /// <summary>
        /// Null while unloaded or when no TreeListViewItemCell is an ancestor.
        /// </summary>
        private TreeListViewItemCell _parentCell;

        public PropertyGridFontFamilyComboBox()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so items declared in markup are present when the
            // insert position is chosen.
            AddArialNarrowToFontList(this);

            Loaded += PropertyGridButtonLoaded;
            Unloaded += PropertyGridButtonUnloaded;
            // Disabling the control hides the button background even while the cell is hovered.
            IsEnabledChanged += PropertyGridComboBoxIsEnabledChanged;
        }

        void PropertyGridButtonLoaded(object sender, RoutedEventArgs e)
        {
            //Need to find our parent cell here bc we can't get to our parents
            //data context yet because we don't know our container for sure.
            DetachParentCell();
            // Detaching first keeps a repeated Loaded from doubling subscriptions; when no cell is
            // found _parentCell stays null and nothing is hooked.
            FindParentCell();

            if (_parentCell != null)
            {
                _parentCell.MouseLeave += ParentCellMouseLeave;
                _parentCell.PreviewMouseMove += ParentCellPreviewMouseMove;
                _parentCell.IsKeyboardFocusWithinChanged += ParentCellIsKeyboardFocusWithinChanged;
            }
        }

        void PropertyGridComboBoxIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateToggleButtonVisual();
        }

        void ParentCellIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsKeyboardFocusWithinParent = _parentCell.IsKeyboardFocusWithin;
            // Each state change refreshes the button visual immediately.
            UpdateToggleButtonVisual();
        }

        void ParentCellPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!IsMouseOverParent)
            {
                IsMouseOverParent = true;
                UpdateToggleButtonVisual();
            }
        }

        void ParentCellMouseLeave(object sender, MouseEventArgs e)
        {
            IsMouseOverParent = false;
            UpdateToggleButtonVisual();
        }

        void PropertyGridButtonUnloaded(object sender, RoutedEventArgs e)
        {
            // Unlike PropertyGridButton, this keeps the control's own Loaded handler, so a reload
            // hooks the new cell again.
            DetachParentCell();
        }

        private void DetachParentCell()
        {
            if (_parentCell != null)
            {
                _parentCell.MouseLeave -= ParentCellMouseLeave;
                _parentCell.PreviewMouseMove -= ParentCellPreviewMouseMove;
                _parentCell.IsKeyboardFocusWithinChanged -= ParentCellIsKeyboardFocusWithinChanged;
                _parentCell = null;
            }
        }


        #region Protected Override Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var border = GetTemplateChild("Border") as Border;
            if (border != null)
            {
                //Simulates the combobox editor being statically drawn into the property grid.
                border.Background = Brushes.Transparent;
            }

            // These parts feed UpdateToggleButtonVisual; the toggle button's template is replaced
            // only when a ToggleButtonTemplateKey resource is found in the element or application
            // resources.
            _toggleButton = GetTemplateChild("ToggleButton") as System.Windows.Controls.Primitives.ToggleButton;
            _buttonBackground = GetTemplateChild("ButtonPartBackground") as Border;

            if (_toggleButton != null)
            {
                var template = TryFindResource("ToggleButtonTemplateKey") as ControlTemplate;
                if (template != null)
                {
                    _toggleButton.Template = template;
                }
            }
        }

        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            //Ignore double clicks on the dropdown button and on the popup
            //associated with combobox.
            if (IsClickOnButton(e) || IsClickOnPopup(e))
            {
                return;
            }

            // With an empty list the event stays unhandled, so the cell still receives the double
            // click.
            if (Items.Count <= 0)
            {
                return;
            }

            // Steps forward and wraps after the last item: with 3 items, index 2 becomes 0, and
            // index -1 (no selection) becomes 0.
            if (SelectedIndex < Items.Count - 1)
            {
                int selectedIndex = SelectedIndex;
                ++SelectedIndex;
            }
            else
            {
                SelectedIndex = 0;
            }

            //Set argument handled flag on event to true so that the
            //double-click will not propagate up to grid cell, which is
            //supposed to put cell into edit mode.
            e.Handled = true;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            //If the user has clicked on the actual dropdown button or on the
            //popup drop down list then open default behavior should be used.
            if (IsClickOnButton(e) || IsClickOnPopup(e) || IsEditable)
            {
                // Clicks on the button, inside the popup, or in an editable box keep standard
                // behaviour and are not marked handled.
                base.OnPreviewMouseLeftButtonDown(e);
                return;
            }

            IsDropDownOpen = !IsDropDownOpen;

            //Set argument handled flag on event to true so that cell is
            //not put into edit mode, since we want the combobox to just
            //open/close by clicking the left mouse button.
            e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey, so Alt+OemPlus
            // is detected here and turned into a click with the Execute reason.
            if (e.Key == Key.System &&
                e.SystemKey == Key.OemPlus &&
                Keyboard.Modifiers == ModifierKeys.Alt)
            {
                e.Handled = true;
                RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Execute));
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }

        }

        protected override void OnClick(ExecuteRoutedEventArgs e)
        {
            // Clicks with any other reason are dropped, so base click logic runs only for Execute.
            if (e.Reason == ExecuteReason.Execute)
            {
                base.OnClick(e);
            }
        }
        #endregion

        [SuppressMessage("Microsoft.Performance", "CA1807:AvoidUnnecessaryStringCreation", MessageId = "fontFamily", Justification = "is that of an existing font family, including punctuation")]
        public static void AddArialNarrowToFontList(FontFamilyComboBox fontFamilyComboBox)
        {
            // Any failure, including an item that is not a ComboBoxItem making the foreach cast
            // throw, ends the method silently with nothing inserted.
            try
            {
                var arial = new FontFamily(ReportingResourceHelper.ArialNarrowFontFamiliyName);
                string fontFamily = arial.ToString();

                // Counts every item, font or not, so the position refers to the whole Items list.
                int index = 0;
                foreach (ComboBoxItem item in fontFamilyComboBox.Items)
                {
                    var font = item.Content as FontFamily;
                    if (font != null)
                    {
                        string currentFontFamily = font.ToString();
                        // Assumes items are sorted by Source in invariant-culture order: equal
                        // means the font is already listed, greater marks the insert point.
                        // Example: with sources B and D and a new source C, B compares less (index
                        // becomes 1) and D compares greater, so the entry goes in at 1; if none is
                        // greater it goes at the end.
                        int compare = string.Compare(font.Source, arial.Source, StringComparison.InvariantCulture);
                        if (compare == 0)
                        {
                            //The list already contains a font with the same source name.
                            return;
                        }
                        if (compare > 0)
                        {
                            break;
                        }
                    }
                    index++;
                }

                var comboBoxItem = new ComboBoxItem
                                       {
                                           Content = arial,
                                           FontFamily = arial,
                                           FontSize =  16,
                                           ToolTip = fontFamily
                                       };
                fontFamilyComboBox.Items.Insert(index, comboBoxItem);
            }
            catch
            {
            }
        }

        private void FindParentCell()
        {
            UIElement element = this;

            while (element != null)
            {
                // Stops at the nearest TreeListViewItemCell; reaching the top of the tree leaves
                // _parentCell null.
                _parentCell = element as TreeListViewItemCell;

                if (_parentCell != null)
                {
                    break;
                }

                element = VisualTreeHelper.GetParent(element) as UIElement;
            }
        }

        private void UpdateToggleButtonVisual()
        {
            if (_toggleButton != null && _buttonBackground != null)
            {
                // Mouse-over takes priority over focus for the Tag value; when disabled or neither
                // holds, the Tag is cleared and the background collapsed.
                if (IsEnabled && (IsKeyboardFocusWithinParent || IsMouseOverParent))
                {
                    if (IsMouseOverParent)
                        _toggleButton.Tag = "IsMouseOver";
                    else
                        _toggleButton.Tag = "IsKeyboardFocusWithin";

                    _buttonBackground.Visibility = Visibility.Visible;
                }
                else
                {
                    _toggleButton.Tag = null;
                    _buttonBackground.Visibility = Visibility.Collapsed;
                }
            }
        }

        private bool IsClickOnButton(MouseButtonEventArgs e)
        {
            // Any hit within the toggle button's visual subtree at the mouse position counts as a
            // button click.
            UIElement hitTest = VisualTreeHelper.HitTest(_toggleButton, e.MouseDevice.GetPosition(_toggleButton))?.VisualHit as UIElement;
            bool isClickOnButton = (hitTest != null);

            return isClickOnButton;
        }

        private bool IsClickOnPopup(MouseButtonEventArgs e)
        {
            // A point that hits nothing in this control's own visual tree is taken as a click in
            // the popup, whose content is rendered in a separate visual tree.
            UIElement hitTest = VisualTreeHelper.HitTest(this, e.MouseDevice.GetPosition(this))?.VisualHit as UIElement;
            bool isClickOnPopup = (hitTest == null);

            return isClickOnPopup;
        }


    }
}
