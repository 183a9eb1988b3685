using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Items.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using LormeNix.Common.UI.UserControls.StandardNotes;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{


    /// <summary>
    /// Interaction logic for AddMaterialWindow.xaml
    /// </summary>
    public partial class AddMaterialWindow : Window, IAddMaterialWindow
    {

        /// <summary>
        /// Inherits makes every descendant of a control marked True also read True, so
        /// OnQuickEntryStarted leaves the whole subtree enabled, not just the marked control.
        /// </summary>
        public static readonly DependencyProperty IsQuickEntryControlProperty =
            DependencyProperty.RegisterAttached("IsQuickEntryControl", typeof(bool), typeof(AddMaterialWindow), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Occurs when [quick entry cycle complete].
        /// </summary>
        public event EventHandler QuickEntryCycleComplete = (a, b) => { };

        Action _doQuickEntryEnded;

        public static void SetIsQuickEntryControl(UIElement element, bool value)
        {
            element.SetValue(IsQuickEntryControlProperty, value);
        }


        public static bool GetIsQuickEntryControl(UIElement element)
        {
            return (bool)element.GetValue(IsQuickEntryControlProperty);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddMaterialWindow"/> class.
        /// </summary>
        public AddMaterialWindow()
        {
            InitializeComponent();

            Loaded += (a, b) =>
                        {
                            // The part code lookup gets first focus when shown; otherwise the
                            // category lookup does.
                            if (_partCodesLookUpEdit.IsVisible)
                            {
                                _partCodesLookUpEdit.Focus();
                            }
                            else _materialCategory.Focus();
                        };
            this.KeyDown += AddMaterialWindow_KeyDown;
            this.PreviewKeyDown += AddMaterialWindow_PreviewKeyDown;
        }

        #region IAddMaterialWindow Members

        /// <summary>
        /// Forwards to the window's own Closing event.
        /// </summary>
        event CancelEventHandler IAddMaterialWindow.Closing
        {
            add { Closing += value; }
            remove { Closing -= value; }
        }

        #endregion

        #region IDialog Members

        bool? IDialog.ShowDialog()
        {
            return ShowDialog();
        }

        bool? IDialog.DialogResult
        {
            get
            {
                return DialogResult;
            }
            set
            {
                DialogResult = value;
            }
        }

        Window IDialog.Owner
        {
            get
            {
                return Owner;
            }
            set
            {
                Owner = value;
            }
        }

        #endregion

        #region IClosableWindow Members

        void IClosableWindow.Close()
        {
            Close();
        }

        #endregion

        #region Data Bound Properties

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Unity.DependencyAttribute]
        public AddMaterialViewModel ViewModel
        {
            get
            {
                return (AddMaterialViewModel)DataContext;
            }
            set
            {
                // Skips reassigning the same view model so bindings are not re-evaluated.
                if (value != DataContext)
                {
                    DataContext = value;
                }

            }
        }
        #endregion

        #region IAddMaterialWindow

        /// <summary>
        /// Toggles the quick entry mode.
        /// </summary>
        /// <param name="isInQuickEntryMode">if set to <c>true</c> [is in quick entry mode].</param>
        public void ToggleQuickEntryMode(bool isInQuickEntryMode)
        {
            if (isInQuickEntryMode)
            {
                OnQuickEntryStarted();

                _quickEntryGrid.PreviewKeyDown += QuickEntryGrid_KeyDown;
                // The first quick entry control is always _totalQuantity. Focus is deferred to
                // Loaded priority so it is set after the enable changes above are processed.
                Dispatcher.BeginInvoke(new System.Action(() => QuickEntryControls.First().Focus()), System.Windows.Threading.DispatcherPriority.Loaded);
            }
            else
            {
                _quickEntryGrid.PreviewKeyDown -= QuickEntryGrid_KeyDown;
                OnQuickEntryEnded();
            }
        }

        /// <summary>
        /// Focus changes to the category
        /// </summary>
        public void FocusOnCategory()
        {
            _materialCategory.Focus();
        }

        /// <summary>
        /// Focus changes to the Material.
        /// </summary>
        public void FocusOnMaterial()
        {
            _material.Focus();
        }

        /// <summary>
        /// Focus changes to the actual measurement in material dialog.
        /// </summary>
        public void FocusOnActualMeasurement()
        {
            _actualLength.Focus();
        }

        /// <summary>
        /// Focus changes to the stock length in material dialog.
        /// </summary>
        public void FocusOnStockLength()
        {
            _stockLength.Focus();
        }

        /// <summary>
        /// Focus changes to the standard item list.
        /// </summary>
        public void FocusOnStandardItemList(bool moveFocusToNextItem = false)
        {
            _standardItemListControl.FocusStdListItemsUC(moveFocusToNextItem);
        }

        /// <summary>
        /// Focus changes to the Apply Button in Material dialog. We are setting Focusable true because while user clicking on Formula using mouse from
        /// previous control the focus should move to Apply button only not on formula of same control.
        /// </summary>
        public void FocusOnApplyButton(FocusApplyButtonEventArgs args)
        {
            Focusable = true;
            _applyButton.Focus();
        }

        /// <summary>
        /// Focus changes to the quantity in material dialog.
        /// </summary>
        public void FocusOnTotalQuantity()
        {
            _totalQuantity.Focus();
        }

        /// <summary>
        /// Focus changes to the label in material dialog.
        /// </summary>
        public void FocusOnLabel()
        {
            _label.Focus();
        }

        /// <summary>
        /// Raises the lost focus event.
        /// </summary>
        public void RaiseLostFocusEvent()
        {
            // Simulates leaving the focused AlmedexTextBox without moving focus, then runs its
            // LostFocusCommand, so a pending edit is committed. Any other focused element is
            // ignored.
            AlmedexTextBox almedexTextBox = Keyboard.FocusedElement as AlmedexTextBox;
            if (almedexTextBox != null)
            {
                almedexTextBox.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
                var command = almedexTextBox.GetValue(AlmedexTextBox.LostFocusCommandProperty) as ICommand;
                var commandParameter = almedexTextBox.GetValue(AlmedexTextBox.LostFocusCommandParameterProperty);
                if (command != null)
                    command.Execute(commandParameter);
            }
        }

        /// <summary>
        /// Function to set the Ui control sizes when opened in Add or edit mode.
        /// </summary>
        public void SetWindowControlSizesForMode(bool inAddMode, bool isEditingIndividualItem)
        {
            // Add mode only sets a minimum width and keeps the materials-to-be-added area. Edit
            // mode collapses that row and removes the splitter from customization. Width 450
            // applies only when editing a single item.
            if (inAddMode)
            {
                MinWidth = 1024;
                return;
            }
            else
            {
                if (isEditingIndividualItem)
                    Width = 450;
            }
            _materialsToBeAddedRow.MinHeight = 0;
            _materialsToBeAddedRow.Height = new GridLength(0);
            CustomizationBehavior.SetIsTargetedControl(_horizontalGridSplitter, false);
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Gets the quick entry controls.
        /// </summary>
        /// <value>
        /// The quick entry controls.
        /// </value>
        IEnumerable<Control> QuickEntryControls
        {
            get
            {
                yield return _totalQuantity;
                yield return _quickEntryActualLength;
                yield return _stockLength;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in quick entry mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in quick entry mode; otherwise, <c>false</c>.
        /// </value>
        bool IsInQuickEntryMode
        {
            get
            {
                // Requires the view model to be set before any key handling reads this.
                return ViewModel.IsInQuickEntryMode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is shift pressed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is shift pressed; otherwise, <c>false</c>.
        /// </value>
        bool IsShiftPressed
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            }
        }
        #endregion

        #region Control events

        /// <summary>
        /// Handles the PreviewKeyDown event for the window - Used to move focus to OK button when enter is pressed in the Notes Control
        /// </summary>
        private void AddMaterialWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Acts on Return, or on Tab only when no Shift, Ctrl or Alt key is held.
            if (e.Key == Key.Return || (e.Key == Key.Tab && Keyboard.IsKeyDown(Key.LeftShift) == false
                && Keyboard.IsKeyDown(Key.RightShift) == false && Keyboard.IsKeyDown(Key.LeftCtrl) == false
                && Keyboard.IsKeyDown(Key.RightCtrl) == false && Keyboard.IsKeyDown(Key.LeftAlt) == false
                && Keyboard.IsKeyDown(Key.RightAlt) == false))
            {
                UIElement originalSource = (UIElement)e.OriginalSource;
                Control control = originalSource as Control;

                if (control != null)
                {
                    if (control is RichTextBox)
                    {
                        if (IsRichTextBoxEmpty(control as RichTextBox))
                        {
                            //Move focus to apply button if the richtextbox/notes editor is empty
                            FocusOnApplyButton(null);
                            e.Handled = true;
                            return;
                        }
                    }
                    // Focus was being passed back to the Part Code lookup (that also contains a List Box)
                    if (control.DataContext is CustomLookUpEdit customLookUpEdit)
                    {
                        // The match is on names as strings, so renaming these lookups in XAML
                        // disables this step. Inner parts of the lookup carry the lookup itself as
                        // DataContext.
                        if (customLookUpEdit.Name == "_material" || customLookUpEdit.Name == "_materialCategory")
                        {
                            //Move focus to the next control if focus is internal to the lookup
                            originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Handles the KeyDown event for the window.
        /// </summary>
        private void AddMaterialWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // While any quick input mode is active, or focus is inside the active user control,
            // Return keeps its default behaviour here.
            if (IsInQuickEntryMode || ViewModel.IsInLinearAreaInputMode || ViewModel.IsInVolumeInputMode
                || _activeUserControl.IsKeyboardFocusWithin)
                return;

            if (e.Key == Key.Return)
            {
                var originalSource = (UIElement)e.OriginalSource;

                //If last control ie space holder is focused then move focus to the apply button which is the default focus control.
                var focusControl = originalSource.PredictFocus(FocusNavigationDirection.Down);
                if (focusControl != null)
                {
                    Control control = focusControl as Control;
                    if (control != null)
                    {
                        // The name is matched as a string, so renaming that control stops Return
                        // from jumping to the apply button.
                        if (control is ContentControl && control.Name == "_gripperCanvas")
                        {
                            FocusOnApplyButton(null);
                            e.Handled = true;
                            return;
                        }
                    }
                }
                //Else move to the next available control.
                originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the KeyDown event for the quick entry grid.
        /// </summary>
        private void QuickEntryGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || (e.Key == Key.Tab && IsShiftPressed == false))
            {
                Control control = (Control)e.Source;
                Control nextControl = null;

                // Keys from other controls in the grid pass through untouched.
                if (QuickEntryControls.Contains(control) == false)
                    return;

                // The literal text "0" ends quick entry; "00" or "0.0" do not. Focus goes to the
                // category unless standard item list mode still has items after the selected one.
                if (control == _totalQuantity && _totalQuantity.Text == "0" && IsInQuickEntryMode)
                {
                    ViewModel.IsInQuickEntryMode = false;
                    e.Handled = true;
                    if (!ViewModel.IsInStandardItemListMode || (ViewModel.IsInStandardItemListMode && ViewModel.IsLastItemSelected))
                    {
                        //Focusing on Category Combobox when app opens in normal mode.
                        Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(FocusOnCategory), DispatcherPriority.Loaded);
                    }
                    else
                    {
                        //Focusing on StandardItemList Grid when app opens in Standard Item Mode mode.
                        Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() =>
                        {
                            FocusOnStandardItemList(true);
                        }), DispatcherPriority.Loaded);
                    }
                    return;
                }

                var comboBox = control as DevExpress.Xpf.Editors.ComboBoxEdit;
                if (comboBox != null)
                {
                    if (comboBox.IsPopupOpen)
                    {
                        comboBox.ClosePopup();
                    }
                    // Commits typed text that no item matches yet, so the value read on LostFocus
                    // is what the user sees.
                    comboBox.SetCurrentValue(DevExpress.Xpf.Editors.ComboBoxEdit.TextProperty, comboBox.DisplayText);
                }
                // LostFocus is raised by hand because the real focus change is deferred. Its
                // handlers must run before the cycle or move continues.
                control.RaiseEvent(new RoutedEventArgs(LostFocusEvent));

                // SkipWhile leaves the current control at index 0, so index 1 is the next visible
                // one. With _quickEntryActualLength collapsed, _totalQuantity goes to
                // _stockLength. From _stockLength the result is null, which completes the cycle.
                nextControl = QuickEntryControls.SkipWhile(current => current != control).Where(current => current.Visibility == Visibility.Visible).ElementAtOrDefault(1);

                if (nextControl == null)
                {
                    // The completion event runs at SystemIdle, after pending work from the manual
                    // LostFocus. The refocus on the first control is queued after that, at
                    // ApplicationIdle.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.QuickEntryCycleComplete(this, EventArgs.Empty);

                        nextControl = QuickEntryControls.First();

                        this.Dispatcher.BeginInvoke(new System.Action(() => nextControl.Focus()), DispatcherPriority.ApplicationIdle);
                    }), DispatcherPriority.SystemIdle);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new System.Action(() => nextControl.Focus()), DispatcherPriority.ApplicationIdle);
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                ViewModel.IsInQuickEntryMode = false;
            }
        }


        private void OnQuickEntryStarted()
        {
            // Only controls that are enabled and unmarked now are disabled and recorded. Controls
            // already disabled stay disabled when quick entry ends.
            var elements = _quickEntryGrid
                .FindElementsOfType(typeof(Control))
                .Where(element => element.IsEnabled)
                .Where(element => GetIsQuickEntryControl(element) == false)
                .ToArray();

            foreach (FrameworkElement element in elements)
            {
                element.IsEnabled = false;
            }

            _doQuickEntryEnded = new Action(() =>
            {
                foreach (FrameworkElement element in elements)
                {
                    element.IsEnabled = true;
                }
            });
        }

        private void OnQuickEntryEnded()
        {
            // Ending before any start does nothing. The stored action is kept, so a second end
            // re-enables the same recorded controls again.
            if (_doQuickEntryEnded != null) _doQuickEntryEnded();
        }

        private void _totalQuantity_LostFocus(object sender, RoutedEventArgs e)
        {
            var sourceTextBox = ((TextBox)sender);
            // Covers leaving quantity by mouse. When the key handler ends quick entry on "0",
            // IsInQuickEntryMode is already false by the time focus actually leaves, so this does
            // not run twice.
            if (sourceTextBox.Text == "0" && IsInQuickEntryMode)
            {
                ViewModel.IsInQuickEntryMode = false;
                //Inside quick entry we are not focusing quantity.
                //Focus should go on Category so focusing on Category.
                Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(FocusOnCategory), DispatcherPriority.Loaded);
            }
        }

        private bool IsRichTextBoxEmpty(RichTextBox richTextBox)
        {
            // An empty single paragraph has its first forward insertion position equal to its last
            // backward one. No blocks at all also counts as empty.
            if (richTextBox.Document.Blocks.Count == 0)
            {
                return true;
            }

            TextPointer start = richTextBox.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
            TextPointer end = richTextBox.Document.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);
            return start.CompareTo(end) == 0;
        }
        #endregion
    }
}
