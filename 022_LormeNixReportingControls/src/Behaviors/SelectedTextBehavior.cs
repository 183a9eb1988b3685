namespace LormeNix.Reporting.Controls.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Provides a <b>DependencyProperty</b> that allows to execute an <b>ICommand</b> when the <b>Text</b> or
    /// <b>SelectionLength</b> properties of a <see cref="TextBox"/> instance changes.
    /// </summary>
    /// <remarks>
    /// Although the <see cref="TextBox"/> allows for <b>TextChanged</b> and <b>SelectionChanged</b> events, these
    /// are single type and you must implement a command-like interface to allow for the multiple commands you may
    /// with to trigger. Therefore, we go a bit futher and let you get all the 2 previously outlined events in
    /// through 1 command.
    /// </remarks>
    public static class SelectedTextBehavior
    {
        /// <summary>
        /// Shared across all text boxes; the command and parameter are stored per box in attached
        /// properties.
        /// </summary>
        private static readonly SelectedTextImplementation _instance = new SelectedTextImplementation();

        /// <summary>
        /// Gets a suitable <b>ICommand</b> object that should be invoked if the <b>Text</b> or <b>Selection</b>
        /// properties of the <b>TextBox</b> change.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <returns>The <b>ICommand</b> previously set via <b>SetSelectedTextCommand</b>.</returns>
        public static ICommand GetSelectedTextCommand(DependencyObject target)
        {
            return _instance.GetCommand(target);
        }

        /// <summary>
        /// Sets a suitable <b>ICommand</b> object that should be invoked if the <b>Text</b> or <b>Selection</b>
        /// properties of the <b>TextBox</b> change.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <param name="value">The <b>ICommand</b> object to trigger.</param>
        public static void SetSelectedTextCommand(DependencyObject target, ICommand value)
        {
            _instance.SetCommand(target, value);
        }

        /// <summary>
        /// Gets the command parameter that will be passed to the <b>ICommand</b> when it is triggered.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <returns>The <b>object</b> previously set via <b>SetSelectedTextCommandParameter</b>.</returns>
        public static object GetSelectedTextCommandParameter(DependencyObject target)
        {
            return _instance.GetCommandParameter(target);
        }

        /// <summary>
        /// Sets the command parameter that will be passed to the <b>ICommand</b> when it is triggered.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <param name="value">The <b>object</b> parameter to pass.</param>
        public static void SetSelectedTextCommandParameter(DependencyObject target, object value)
        {
            _instance.SetCommandParameter(target, value);
        }

        /// <summary>
        /// Holds a snapshot of the text and selection; the command may edit SelectionStart and
        /// SelectionLength to move the box's selection.
        /// </summary>
        private class SelectedTextBehaviorParameter : ISelectedTextBehaviorParameter
        {
            private object _tag;
            private string _text;
            private int _selectionStart;
            private int _selectionLength;

            /// <summary>
            /// Kept apart from the editable values so the post-execute step can tell which ones the
            /// command changed.
            /// </summary>
            private int _originalSelectionStart;
            private int _originalSelectionLength;

            public SelectedTextBehaviorParameter(object tag, string text, int selectionStart, int selectionLength)
            {
                _tag = tag;
                _text = text;
                _selectionStart = selectionStart;
                _selectionLength = selectionLength;
                _originalSelectionStart = selectionStart;
                _originalSelectionLength = selectionLength;
            }

            #region ISelectedTextBehaviorParameter Members

            public string Text
            {
                get { return _text; }
            }

            public int SelectionStart
            {
                get { return _selectionStart; }
                set { _selectionStart = value; }
            }

            public int SelectionLength
            {
                get { return _selectionLength; }
                set { _selectionLength = value; }
            }

            public int OriginalSelectionStart
            {
                get { return _originalSelectionStart; }
            }

            public int OriginalSelectionLength
            {
                get { return _originalSelectionLength; }
            }

            #endregion

            public object Tag
            {
                get { return _tag; }
            }
        }

        private class SelectedTextImplementation : BaseBehavior
        {
            public SelectedTextImplementation()
                : base(typeof(SelectedTextBehavior), true)
            {
            }

            /// <summary>
            /// Both events feed the same command, so a handler should not assume which one fired;
            /// it can compare Text to tell.
            /// </summary>
            public override void Attach(DependencyObject target)
            {
                TextBox textBox = target as TextBox;
                if (textBox != null)
                {
                    textBox.TextChanged += OnTextBoxTextChanged;
                    textBox.SelectionChanged += OnTextBoxSelectionChanged;
                }
            }

            public override void Detach(DependencyObject target)
            {
                TextBox textBox = target as TextBox;
                if (textBox != null)
                {
                    textBox.TextChanged -= OnTextBoxTextChanged;
                    textBox.SelectionChanged -= OnTextBoxSelectionChanged;
                }
            }

            /// <summary>
            /// Targets other than a TextBox fall back to the base parameter, which does not carry
            /// the selection fields.
            /// </summary>
            protected override object CreateDefaultCommandParameter(DependencyObject source, EventArgs e)
            {
                TextBox tb = source as TextBox;
                if (tb == null)
                {
                    return base.CreateDefaultCommandParameter(source, e);
                }
                ISelectedTextBehaviorParameter parameter =
                    new SelectedTextBehaviorParameter(tb, tb.Text, tb.SelectionStart, tb.SelectionLength);

                return parameter;
            }

            /// <summary>
            /// Called after <c>CanExecute</c> was specified for the invoked <c>ICommand</c> object and the result was
            /// positive.
            /// </summary>
            /// <param name="target">The source of the triggered event which results in command execution request.</param>
            /// <param name="parameter">The after-action parameter.</param>
            public override void OnPostCanExecute(DependencyObject target, object parameter)
            {
                base.OnPostCanExecute(target, parameter);

                TextBox textBox = target as TextBox;
                ISelectedTextBehaviorParameter selectionParameter = parameter as ISelectedTextBehaviorParameter;

                if (textBox != null &&
                    selectionParameter != null)
                {
                    // Only changed values are written back, so an untouched parameter does not
                    // raise SelectionChanged again. Writing either one does raise it, and that
                    // calls the command once more.
                    if (selectionParameter.OriginalSelectionStart != selectionParameter.SelectionStart)
                    {
                        // Start is applied before length, so a new length is measured from the new
                        // start. For example, start 2 and length 3 select characters 2 to 4.
                        textBox.SelectionStart = selectionParameter.SelectionStart;
                    }

                    if (selectionParameter.OriginalSelectionLength != selectionParameter.SelectionLength)
                    {
                        textBox.SelectionLength = selectionParameter.SelectionLength;
                    }
                }
            }

            private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
            {
                ProcessTextBoxChange(sender, e);
            }

            private void OnTextBoxSelectionChanged(object sender, RoutedEventArgs e)
            {
                ProcessTextBoxChange(sender, e);
            }

            /// <summary>
            /// Unlike a click, CanExecute is checked here first and dispatch is skipped when it
            /// fails.
            /// </summary>
            private void ProcessTextBoxChange(object sender, RoutedEventArgs e)
            {
                TextBox textBox = sender as TextBox;
                if (textBox != null)
                {
                    ICommand cmd = GetCommand(textBox);
                    if (cmd != null)
                    {
                        object param = ResolveParameter(textBox, e);
                        if (TestCanExecute(textBox, cmd, param, true))
                        {
                            DispatchCommand(textBox, cmd, param);
                        }
                    }
                }
            }
        }
    }
}
