using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.Controls
{
    public class SelectionTextBox : TextBox
    {
        /// <summary>
        /// Two-way by default, so a binding can both read and set the selection without stating a
        /// mode.
        /// </summary>
        private static readonly DependencyProperty ExposedSelectionStartProperty =
            DependencyProperty.Register("ExposedSelectionStart", typeof(int), typeof(SelectionTextBox),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnExposedStartChanged));

        private static readonly DependencyProperty ExposedSelectionLengthProperty =
          DependencyProperty.Register("ExposedSelectionLength", typeof(int), typeof(SelectionTextBox),
          new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnExposedLengthChanged));

        private static readonly DependencyProperty SelectAllAtStartProperty =
            DependencyProperty.Register("SelectAllAtStart", typeof(bool), typeof(SelectionTextBox),
            new FrameworkPropertyMetadata(false));


        /// <summary>
        /// Two re-entrancy flags keep the exposed properties and the base selection from feeding
        /// changes back into each other.
        /// </summary>
        private bool _inExposedSetter;
        private bool _inSelectionChanged;
        private bool _initialSelectionDone;

        public SelectionTextBox()
        {
            Padding = new Thickness(2, 2, 2, 2);

            // this fix the text box having content in middle at runtime instead of top
            VerticalContentAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// Gets or sets the character position of the first selected character in the document.
        /// </summary>
        public int ExposedSelectionStart
        {
            get { return (int)GetValue(ExposedSelectionStartProperty); }
            set { SetValue(ExposedSelectionStartProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of selected characters in the document.
        /// </summary>
        public int ExposedSelectionLength
        {
            get { return (int)GetValue(ExposedSelectionLengthProperty); }
            set { SetValue(ExposedSelectionLengthProperty, value); }
        }

        /// <summary>
        /// Gets or set a value when SelectAll is called
        /// </summary>
        public bool SelectAllAtStart
        {
            get { return (bool)GetValue(SelectAllAtStartProperty); }
            set { SetValue(SelectAllAtStartProperty, value); }
        }

        /// <summary>
        /// Gets or sets a selection changed private member.
        /// </summary>
        internal bool InSelectionChanged
        {
            get { return _inSelectionChanged; }
            set { _inSelectionChanged = value; }
        }

        /// <summary>
        /// Gets or sets a exposed setter private member.
        /// </summary>
        internal bool InExposedSetter
        {
            get { return _inExposedSetter; }
            set { _inExposedSetter = value; }
        }

        /// <summary>
        /// Called when the selected text changes.
        /// </summary>
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            // The flag is raised around the base call and the copy-out, so the exposed-property
            // callbacks fired by the copy do not write the selection back.
            InSelectionChanged = true;
            base.OnSelectionChanged(e);
            if (!InExposedSetter)
            {
                // Start is copied before length; setting the exposed start while inside selection
                // changes does not touch the base selection.
                ExposedSelectionStart = SelectionStart;
                ExposedSelectionLength = SelectionLength;
            }
            InSelectionChanged = false;
        }

        /// <summary>
        /// Called when the text changes.
        /// </summary>
        protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Only the very first text change can select all, because the flag is set even when
            // SelectAllAtStart is false.
            if (SelectAllAtStart && !_initialSelectionDone)
            {
                SelectAll();
            }
            _initialSelectionDone = true;
        }

        /// <summary>
        /// Called when the control lost focus.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // let the base raise the event so lost-focus bindings update their source
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Called when the keyboard lost focus.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // do nothing when lost keyboard focus
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the exposed DependencyProperty and base SelectionStart in sync.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnExposedStartChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SelectionTextBox textBoxWithSelection = sender as SelectionTextBox;
            if (textBoxWithSelection != null && !textBoxWithSelection.InSelectionChanged)
            {
                // The flag stops OnSelectionChanged from copying the base selection back while it
                // is being set from the exposed value.
                textBoxWithSelection.InExposedSetter = true;
                textBoxWithSelection.SelectionStart = textBoxWithSelection.ExposedSelectionStart;
                textBoxWithSelection.InExposedSetter = false;
            }
        }

        /// <summary>
        /// Keeps the exposed DependencyProperty and base SelectionLength in sync.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnExposedLengthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SelectionTextBox textBoxWithSelection = sender as SelectionTextBox;
            if (textBoxWithSelection != null && !textBoxWithSelection.InSelectionChanged)
            {
                textBoxWithSelection.InExposedSetter = true;
                // Setting SelectionLength alone keeps the current start, so the final selection
                // depends on the order in which the exposed start and length arrive.
                textBoxWithSelection.SelectionLength = textBoxWithSelection.ExposedSelectionLength;
                textBoxWithSelection.InExposedSetter = false;
            }
        }
    }
}
