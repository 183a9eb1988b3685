/*
 * Tracks keyboard focus inside a container and sets HasChanges on the current IChangeable data
 * context when a focused control's value is edited. Initialize hooks the container's
 * LostKeyboardFocus. On each focus move, OnContainerLostKeyboardFocus resolves the IChangeable,
 * unhooks the value-change handlers from the control that lost focus and hooks matching handlers
 * on the control that gained it. When such a handler fires while HasChanges is still false, it
 * usually unhooks itself and queues SetHasChanges on the control's dispatcher. Disable detaches
 * only the container handler and leaves any per-control handlers attached.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Interfaces;
using Prism.Regions;
using ScrollViewerItemsPresenter = ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ScrollViewerItemsPresenter;

namespace LormeNix.Common.UI.Utility
{
    public sealed class ChangeDetector
    {
        #region MemberVariables

        /// <summary>
        /// Set once by Initialize and never cleared, so it also serves as the initialized flag.
        /// </summary>
        private UIElement _container;
        /// <summary>
        /// When true, a focus move into another focus scope also hooks that new element's own
        /// LostKeyboardFocus.
        /// </summary>
        private bool _manuallyDetectFocusScopeChange;
        /// <summary>
        /// Refreshed by SetChangeableObject on each handled focus move and shared by every handler.
        /// SetHasChanges runs later on the dispatcher, so it marks whichever object is held at that
        /// moment.
        /// </summary>
        private IChangeable _changeable;

        #endregion

        /// <summary>
        /// Initialize the ChangeDetector.
        /// </summary>
        /// <param name="container">UIElement(UserControl) which contains all controls for which you want to detect for changed value.</param>
        /// <param name="manuallyDetectFocusScopeChange">User can manually detect if focus move out from FocusScope.
        /// Useful for some controls such as button.If not true, normal focus move from one control to other control will be detection. 
        /// One FocusScope means without any changes. For instance, button which is not in textbox's FocusScope can only detect the change of button if not true.</param> 
        public void Initialize(UIElement container, bool manuallyDetectFocusScopeChange = false)
        {
            // A second call throws, even after Disable, because Disable leaves _container set.
            if (_container != null)
            {
                throw new InvalidOperationException("ChangeDetector has already been initialized.");
            }

            _container = container ?? throw new ArgumentNullException("container");
            _container.LostKeyboardFocus += OnContainerLostKeyboardFocus;
            _manuallyDetectFocusScopeChange = manuallyDetectFocusScopeChange;
        }

        /// <summary>
        /// Disable the ChangeDetector.
        /// </summary>
        public void Disable()
        {
            if (_container == null)
            {
                throw new InvalidOperationException("ChangeDetector hasn't attached to any container.");
            }

            // Handlers already attached to individual controls are not removed here.
            _container.LostKeyboardFocus -= OnContainerLostKeyboardFocus;
        }

        /// <summary>
        /// Determines if the changeable object has changes
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool HasChanges(bool value)
        {
            // Handlers call HasChanges(false) so they act only while nothing is marked yet, and
            // the focus logic calls HasChanges(true) to stop once something is marked. With no
            // changeable object, it returns false for either argument.
            IChangeable changeable = _changeable;
            if (changeable == null)
            {
                return false;
            }
            return changeable.HasChanges == value;
        }

        /// <summary>
        /// Runs for every focus loss routed through the container. It also runs through
        /// OnControlLostKeyboardFocus for elements outside the container's focus scope.
        /// </summary>
        private void OnContainerLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            FrameworkElement oldFocus = e.OldFocus as FrameworkElement;
            if (oldFocus != null)
            {
                FrameworkElement newFocusFE = e.NewFocus as FrameworkElement;
                // SetChangeableObject runs before every other check and updates _changeable even
                // when a later check returns early. Nothing else happens if no IChangeable is
                // found.
                if (newFocusFE != null && SetChangeableObject(sender))
                {
                    IShellView currenFocusShellView = Window.GetWindow(newFocusFE) as IShellView;
                    IShellView senderShellView = Window.GetWindow((DependencyObject)sender) as IShellView;

                    // Focus moving into a window of a different shell is ignored, so the old
                    // control keeps its handlers.
                    if (currenFocusShellView != null && senderShellView != null && currenFocusShellView.ShellId != senderShellView.ShellId)
                    {
                        return;
                    }

                    // Moving between a selector and one of its own items is skipped, so handlers
                    // stay as they are.
                    if (ContentBelongsToSelector(GetSelector(oldFocus), newFocusFE as ContentControl) ||
                        ContentBelongsToSelector(GetSelector(newFocusFE), oldFocus as ContentControl))
                    {
                        return;
                    }

                    //When you close a popupmenu, the focus is given to the button that is outside the ribbon.
                    //WORKAROUND: give focus back to the previously focused element.
                    if (oldFocus is RichTextBox || newFocusFE is ScrollViewerItemsPresenter)
                    {
                        // Both conditions must hold: a rich text box or ribbon items presenter on
                        // one side, and a ribbon button as the new target. The move is then undone
                        // and nothing is re-hooked.
                        if (newFocusFE is ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase)
                        {
                            oldFocus.Focus();
                            return;
                        }
                    }

                    // Focus entering a DataViewBase that has a templated parent leaves the current
                    // handlers untouched; a null or non-view target continues.
                    if (ContentBelongsToPopup(newFocusFE as DataViewBase))
                        return;

                    // Elements flagged by ChangeDetectionBehavior's exclusion property are never
                    // hooked or unhooked here.
                    if (!ExcludeFromChangeDetection(oldFocus))
                    {
                        RemoveEventHandler(oldFocus);
                    }
                    DependencyObject newFocussedObject = FocusManager.GetFocusScope(newFocusFE);
                    // Within one focus scope, an object that is already marked needs no further
                    // watching, so the new control is not hooked.
                    if (FocusManager.GetFocusScope(oldFocus).Equals(newFocussedObject))
                    {
                        if (HasChanges(true))
                        {
                            return;
                        }
                    }
                    else if (_manuallyDetectFocusScopeChange)
                    {
                        // For a scope other than the container's own, the new element's next focus
                        // loss is routed back through this method by OnControlLostKeyboardFocus.
                        if (!FocusManager.GetFocusScope((DependencyObject)_container).Equals(newFocussedObject))
                        {
                            newFocusFE.LostKeyboardFocus += OnControlLostKeyboardFocus;
                        }
                    }

                    // Reached after a scope change, or when nothing is marked yet, so the first
                    // edit in the new control can mark the object.
                    if (!ExcludeFromChangeDetection(newFocusFE))
                    {
                        AddEventHandler(newFocusFE);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes first so each registration fires only once. It then replays the event with
        /// the container as sender, so SetChangeableObject resolves from the container.
        /// </summary>
        private void OnControlLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((UIElement)sender).LostKeyboardFocus -= OnControlLostKeyboardFocus;
            OnContainerLostKeyboardFocus(_container, e);
        }

        /// <summary>
        /// Returns the date picker only when the element is a Calendar whose parent is templated by
        /// a LormeNixDatePicker. Otherwise it returns null.
        /// </summary>
        private LormeNixDatePicker GetAssociatedLormeNixDatePicker(FrameworkElement element)
        {
            LormeNixDatePicker associatedLormeNixDatePicker = null;
            Calendar calendar = element as Calendar;
            if (calendar != null)
            {
                FrameworkElement parent = calendar.Parent as FrameworkElement;
                if (parent != null)
                {
                    associatedLormeNixDatePicker = parent.TemplatedParent as LormeNixDatePicker;
                }
            }
            return associatedLormeNixDatePicker;
        }

        /// <summary>
        /// There are two ways to match. When the control has content, its ToString is compared with
        /// each item's ToString, so items with equal text match even if they are different objects.
        /// With no content, the control must be among the selector's descendants of the same type.
        /// A null argument on either side gives false.
        /// </summary>
        private bool ContentBelongsToSelector(Selector selector, ContentControl contentControl)
        {
            if (selector != null && contentControl != null)
            {
                object content = contentControl.Content;
                if (content != null)
                {
                    foreach (object item in selector.Items)
                    {
                        if (item.ToString() == content.ToString())
                        {
                            return true;
                        }
                    }
                }
                else if (UIHelpers.FindElementsOfType(selector, contentControl.GetType()).Contains(contentControl))
                {
                    return true;
                }
            }
            return false;
        }

        private Selector GetSelector(FrameworkElement control)
        {
            // Returns the control itself if it is a Selector, otherwise the Selector that
            // generated it as an item container, or null.
            return control  as Selector ?? ItemsControl.ItemsControlFromItemContainer(control) as Selector;
        }

        private bool ContentBelongsToCustomSpinner(RepeatButton repeatButton)
        {
            // A null button gives false.
            return repeatButton?.TemplatedParent is CustomSpinner;
        }

        private bool ContentBelongsToPopup(DataViewBase view)
        {
            // True for a view with a templated parent; null input gives false.
            return ((FrameworkElement)view)?.TemplatedParent != null;
        }

        private bool ExcludeFromChangeDetection(FrameworkElement control)
        {
            return ChangeDetectionBehavior.GetExcludeFromChangeDetection(control);
        }

        /// <summary>
        /// Determines the changeable object 
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private bool SetChangeableObject(object sender)
        {
            // A shell view that is not an associated shell view takes the IChangeable from the
            // first active view in MainWorkingRegion. If that region or view is missing,
            // _changeable keeps its previous value. Any other FrameworkElement sender uses its own
            // DataContext, which may set _changeable to null.
            IShellView shellView = sender as IShellView;
            if (shellView != null && !(sender is IAssociatedShellView))
            {
                if (RegionManager.GetRegionManager(shellView as DependencyObject).Regions.ContainsRegionWithName("MainWorkingRegion"))
                {
                    IViewsCollection activeviews = RegionManager.GetRegionManager(shellView as DependencyObject).Regions["MainWorkingRegion"].ActiveViews;
                    if (activeviews != null)
                    {
                        ContentControl activeView = activeviews.FirstOrDefault() as ContentControl;
                        if (activeView != null)
                        {
                            _changeable = activeView.DataContext as IChangeable;
                        }
                    }
                }
            }
            else
            {
                FrameworkElement sourceFE = sender as FrameworkElement;
                if (sourceFE != null)
                {
                    _changeable = sourceFE.DataContext as IChangeable;
                }
            }

            return _changeable != null;
        }

        /// <summary>
        /// Adds an event handler to the FrameworkElement passed in
        /// </summary>
        /// <param name="control"></param>
        private void AddEventHandler(FrameworkElement control)
        {
            // Checks run in a fixed order and the first match wins, so a CheckBox or RadioButton
            // never reaches the later ToggleButton branch.
            TextBoxBase textBox = control as TextBoxBase;
            if (textBox != null)
            {
                textBox.TextChanged += OnTextBoxTextChanged;

                //subscribe on combobox dataContext's SelectedIndexChanged
                ComboBoxEdit comboBoxEdit = textBox.DataContext as ComboBoxEdit;
                // A text box whose DataContext is a ComboBoxEdit or LookUpEdit also watches that
                // editor's selected index, so picking an item counts as an edit.
                if (comboBoxEdit != null)
                {
                    comboBoxEdit.SelectedIndexChanged += OnComboBoxEditSelectedIndexChanged;
                }
                else
                {
                    LookUpEdit lookUpEdit = textBox.DataContext as LookUpEdit;
                    if (lookUpEdit != null)
                    {
                        lookUpEdit.SelectedIndexChanged += OnLookUpEditSelectedIndexChanged;
                    }
                }
                return;
            }

            CheckBox checkBox = control as CheckBox;
            if (checkBox != null)
            {
                checkBox.Checked += OnCheckBoxCheckChanged;
                checkBox.Unchecked += OnCheckBoxCheckChanged;
                return;
            }

            RadioButton radioButton = control as RadioButton;
            if (radioButton != null)
            {
                radioButton.Checked += OnRadioButtonStateChanged;
                return;
            }

            LormeNixDatePicker lormeNixDatePicker = GetAssociatedLormeNixDatePicker(control);
            if (lormeNixDatePicker != null)
            {
                // Removing before adding keeps a single subscription, since this handler does not
                // unsubscribe itself and RemoveEventHandler leaves it attached.
                lormeNixDatePicker.SelectedDateChanged -= OnDatePickerSelectedDateChanged;
                lormeNixDatePicker.SelectedDateChanged += OnDatePickerSelectedDateChanged;
                return;
            }

            Selector selector = control as Selector;
            // TabControl is excluded, so switching tabs does not mark changes.
            if (selector != null && !(selector is TabControl))
            {
                selector.SelectionChanged += OnSelectorSelectionChanged;
                return;
            }

            MultiSelector multiSelector = control as MultiSelector;
            if (multiSelector != null)
            {
                multiSelector.SelectionChanged += OnMultiSelectorSelectionChanged;
                return;
            }

            RepeatButton repeatButton = control as RepeatButton;
            // Only repeat buttons templated by a CustomSpinner are watched; the null check happens
            // inside ContentBelongsToCustomSpinner.
            if (ContentBelongsToCustomSpinner(repeatButton))
            {
                repeatButton.Click += OnRepeatButtonClicked;
                return;
            }

            ContextMenu contextMenu = control as ContextMenu;
            if (contextMenu != null)
            {
                // The menu's target text box and its DelegateCommand items are hooked as well.
                // OnContextMenuClosed unhooks them when the menu closes.
                contextMenu.Closed += OnContextMenuClosed;

                TextBoxBase textBoxBase = contextMenu.PlacementTarget as TextBoxBase;
                if (textBoxBase != null)
                {
                    textBoxBase.TextChanged += OnTextBoxTextChanged;
                }

                foreach (object item in contextMenu.Items)
                {
                    MenuItem menuItem = item as MenuItem;
                    if (menuItem != null && menuItem.Command is Prism.Commands.DelegateCommand<object>)
                    {
                        menuItem.Click += OnContextMenuClicked;
                    }
                }
                return;
            }

            DateNavigator dateNavigator = control as DateNavigator;
            if (dateNavigator != null)
            {
                dateNavigator.SelectedDatesChanged += OnDateNavigatorSelectedDatesChanged;
                return;
            }

            // These editors get no handler of their own; their selection is watched through a text
            // box whose DataContext is the editor.
            if (control is ComboBoxEdit || control is LookUpEdit)
            {
                return;
            }

            ToggleButton toggleBtn = control as ToggleButton;
            if (toggleBtn != null)
            {
                // A toggle button inside a ComboBox template stands for that combo box, whose
                // selection is watched instead.
                Selector comboBox = toggleBtn.TemplatedParent as ComboBox;
                if (comboBox != null)
                {
                    comboBox.SelectionChanged += OnSelectorSelectionChanged;
                    return;
                }
            }

            PasswordBox passwordBox = control as PasswordBox;
            if (passwordBox != null)
            {
                passwordBox.PasswordChanged += OnPasswordBoxPasswordChanged;
                return;
            }
        }

        /// <summary>
        /// Removes the event handler from the FrameworkElement passed in
        /// </summary>
        /// <param name="control"></param>
        private void RemoveEventHandler(FrameworkElement control)
        {
            // Unhooks the control that lost focus, checking types in the same order as
            // AddEventHandler.
            TextBoxBase textBox = control as TextBoxBase;
            if (textBox != null)
            {
                textBox.TextChanged -= OnTextBoxTextChanged;
                if (textBox.DataContext is ComboBoxEdit)
                {
                    ((ComboBoxEdit)textBox.DataContext).SelectedIndexChanged -= OnComboBoxEditSelectedIndexChanged;
                }
                else if (textBox.DataContext is LookUpEdit)
                {
                    ((LookUpEdit)textBox.DataContext).SelectedIndexChanged -= OnLookUpEditSelectedIndexChanged;
                }
                return;
            }

            CheckBox checkBox = control as CheckBox;
            if (checkBox != null)
            {
                checkBox.Checked -= OnCheckBoxCheckChanged;
                checkBox.Unchecked -= OnCheckBoxCheckChanged;
                return;
            }

            RadioButton radioButton = control as RadioButton;
            if (radioButton != null)
            {
                radioButton.Checked -= OnRadioButtonStateChanged;
                return;
            }

            // Date picker subscriptions stay attached; AddEventHandler's remove-then-add keeps
            // them from stacking.
            if (GetAssociatedLormeNixDatePicker(control) != null)
            {
                return;
            }

            Selector selector = control as Selector;
            if (selector != null)
            {
                selector.SelectionChanged -= OnSelectorSelectionChanged;
                return;
            }

            MultiSelector multiSelector = control as MultiSelector;
            if (multiSelector != null)
            {
                multiSelector.SelectionChanged -= OnMultiSelectorSelectionChanged;
                return;
            }

            RepeatButton repeatButton = control as RepeatButton;
            if (ContentBelongsToCustomSpinner(repeatButton))
            {
                repeatButton.Click -= OnRepeatButtonClicked;
                return;
            }


            DateNavigator dateNavigator = control as DateNavigator;
            if (dateNavigator != null)
            {
                dateNavigator.SelectedDatesChanged -= OnDateNavigatorSelectedDatesChanged;
                return;
            }

            ToggleButton toggleBtn = control as ToggleButton;
            if (toggleBtn != null)
            {
                Selector comboBox = toggleBtn.TemplatedParent as ComboBox;
                if (comboBox != null)
                {
                    comboBox.SelectionChanged -= OnSelectorSelectionChanged;
                    return;
                }
            }

            PasswordBox passwordBox = control as PasswordBox;
            if (passwordBox != null)
            {
                passwordBox.PasswordChanged -= OnPasswordBoxPasswordChanged;
                return;
            }
        }

        /// <summary>
        /// Calls the set has changes to share the changeable object instance across treads
        /// </summary>
        /// <param name="dispObject"></param>
        private void SetHasChangesUsingDispatcher(DispatcherObject dispObject)
        {
            // BeginInvoke queues the update instead of running it inside the change event, so
            // HasChanges becomes true after the current event completes. _changeable is read only
            // when the queued call runs.
            dispObject.Dispatcher.BeginInvoke((Action)(() =>
            {
                SetHasChanges();
            }));
        }

        /// <summary>
        /// The handlers below share one pattern: act only while HasChanges is false, unhook so
        /// later edits do no work, then queue SetHasChanges. RadioButton is watched only for
        /// Checked.
        /// </summary>
        private void OnRadioButtonStateChanged(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false))
            {
                RadioButton radioButton = sender as RadioButton;
                radioButton.Checked -= OnRadioButtonStateChanged;
                SetHasChangesUsingDispatcher(radioButton);
            }
        }

        /// <summary>
        /// Checked and Unchecked both count, and both are removed together.
        /// </summary>
        private void OnCheckBoxCheckChanged(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false))
            {
                CheckBox checkBox = sender as CheckBox;
                checkBox.Checked -= OnCheckBoxCheckChanged;
                checkBox.Unchecked -= OnCheckBoxCheckChanged;
                SetHasChangesUsingDispatcher(checkBox);
            }
        }

        private void OnRepeatButtonClicked(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false))
            {
                RepeatButton rbtn = sender as RepeatButton;
                rbtn.Click -= OnRepeatButtonClicked;
                SetHasChangesUsingDispatcher(rbtn);
            }
        }

        private void OnMultiSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (HasChanges(false))
            {
                MultiSelector multiSelector = sender as MultiSelector;
                multiSelector.SelectionChanged -= OnMultiSelectorSelectionChanged;
                SetHasChangesUsingDispatcher(multiSelector);
            }
        }

        /// <summary>
        /// Unlike the others, this handler stays attached after firing.
        /// </summary>
        private void OnDatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (HasChanges(false))
            {
                LormeNixDatePicker dp = sender as LormeNixDatePicker;
                SetHasChangesUsingDispatcher(dp);
            }
        }

        private void OnSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (HasChanges(false))
            {
                Selector selector = sender as Selector;
                selector.SelectionChanged -= OnSelectorSelectionChanged;
                SetHasChangesUsingDispatcher(selector);
            }
        }

        /// <summary>
        /// Text changes from the grid row or ribbon search context rejected by IsInvalidSaveElement
        /// are ignored.
        /// </summary>
        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsInvalidSaveElement(e) && HasChanges(false))
            {
                TextBoxBase textbox = sender as TextBoxBase;
                textbox.TextChanged -= OnTextBoxTextChanged;
                SetHasChangesUsingDispatcher(textbox);
            }
        }

        private void OnPasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false))
            {
                PasswordBox passwordBox = sender as PasswordBox;
                passwordBox.PasswordChanged -= OnPasswordBoxPasswordChanged;
                SetHasChangesUsingDispatcher(passwordBox);
            }
        }

        /// <summary>
        /// Does nothing if no changeable object is held when the queued call runs.
        /// </summary>
        private void SetHasChanges()
        {
            if (_changeable != null)
            {
                _changeable.HasChanges = true;
            }
        }

        /// <summary>
        /// Unhooks the click of every MenuItem, not only the DelegateCommand ones; removing a
        /// handler that was never added has no effect.
        /// </summary>
        private void OnContextMenuClosed(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                contextMenu.Closed -= OnContextMenuClosed;
                foreach (object item in contextMenu.Items)
                {
                    MenuItem menuItem = item as MenuItem;
                    if (menuItem != null)
                    {
                        menuItem.Click -= OnContextMenuClicked;
                    }
                }

                Control placementTarget = contextMenu.PlacementTarget as Control;
                if (placementTarget is TextBoxBase)
                {
                    ((TextBoxBase)placementTarget).TextChanged -= OnTextBoxTextChanged;
                }
            }
        }

        /// <summary>
        /// Acts only while nothing is marked and when the item's parent is a ContextMenu. It
        /// unhooks every item and the target text box, then queues the change on the placement
        /// target's dispatcher.
        /// </summary>
        private void OnContextMenuClicked(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false) && sender is MenuItem)
            {
                var menuItem = (MenuItem)sender;
                if (menuItem != null)
                {
                    if (menuItem.Parent is ContextMenu)
                    {
                        var contextMenu = (ContextMenu)menuItem.Parent;
                        foreach (object item in contextMenu.Items)
                        {
                            MenuItem mItem = item as MenuItem;
                            if (mItem != null)
                            {
                                mItem.Click -= OnContextMenuClicked;
                            }
                        }

                        Control placementTarget = contextMenu.PlacementTarget as Control;

                        if (placementTarget is TextBoxBase)
                        {
                            ((TextBoxBase)placementTarget).TextChanged -= OnTextBoxTextChanged;
                        }

                        // Without a Control as placement target nothing is marked, although the
                        // items are already unhooked.
                        if (placementTarget != null)
                        {
                            SetHasChangesUsingDispatcher(placementTarget);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised by a ComboBoxEdit that AddEventHandler found as a text box's DataContext.
        /// </summary>
        private void OnComboBoxEditSelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false))
            {
                ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;
                comboBoxEdit.SelectedIndexChanged -= OnComboBoxEditSelectedIndexChanged;
                SetHasChangesUsingDispatcher(comboBoxEdit);
            }
        }

        /// <summary>
        /// Raised by a LookUpEdit that AddEventHandler found as a text box's DataContext.
        /// </summary>
        private void OnLookUpEditSelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (HasChanges(false))
            {
                LookUpEdit lookUpEdit = sender as LookUpEdit;
                lookUpEdit.SelectedIndexChanged -= OnLookUpEditSelectedIndexChanged;
                SetHasChangesUsingDispatcher(lookUpEdit);
            }
        }

        /// <summary>
        /// Fires for any change to the navigator's selected dates and unhooks itself like the
        /// others.
        /// </summary>
        private void OnDateNavigatorSelectedDatesChanged(object sender, EventArgs e)
        {
            if (HasChanges(false))
            {
                DateNavigator dateNavigator = sender as DateNavigator;
                dateNavigator.SelectedDatesChanged -= OnDateNavigatorSelectedDatesChanged;
                SetHasChangesUsingDispatcher(dateNavigator);
            }
        }

        /// <summary>
        /// Checks if the sender of the event is invalid for setting the has changes flag
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool IsInvalidSaveElement(RoutedEventArgs e)
        {
            bool invalidElement = false;
            // Source is the element that raised the text change; a non-FrameworkElement source is
            // never rejected.
            FrameworkElement feSource = e.Source as FrameworkElement;
            if (feSource != null)
            {
                EditGridCellData currentContext = feSource.DataContext as EditGridCellData;
                // Text changes in a grid cell whose row handle equals int.MinValue + 3 do not mark
                // changes.
                if (currentContext != null && currentContext.RowData.RowHandle.Value == int.MinValue + 3)
                {
                    invalidElement = true;
                }

                // Neither do text changes from an element whose DataContext is the ribbon's
                // SearchGroupViewModel.
                if (feSource.DataContext is Ribbons.Search.SearchGroupViewModel)
                {
                    invalidElement = true;
                }
            }
            return invalidElement;
        }
    }
}
