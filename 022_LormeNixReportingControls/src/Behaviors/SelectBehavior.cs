namespace LormeNix.Reporting.Controls.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Enables a <see cref="UIElement"/> to behave like a <c>selectable</c> element and interact with a <c>selection model</c>.
    /// </summary>
    public static class SelectBehavior
    {
        /// <summary>
        /// One shared implementation serves every element, so per-element state lives in attached
        /// properties kept by BaseBehavior, not in this instance.
        /// </summary>
        private static readonly SelectImplementation _instance = new SelectImplementation();

        /// <summary>
        /// Gets a suitable <b>ICommand</b> object that should be invoked if the <b>UIElement</b> is selected.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <returns>The <b>ICommand</b> previously set via <b>SetSelectCommand</b>.</returns>
        public static ICommand GetSelectCommand(DependencyObject target)
        {
            return _instance.GetCommand(target);
        }

        /// <summary>
        /// Sets a suitable <b>ICommand</b> object that should be invoked if the <b>UIElement</b> is selected.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <param name="value">The <b>ICommand</b> object to trigger.</param>
        public static void SetSelectCommand(DependencyObject target, ICommand value)
        {
            _instance.SetCommand(target, value);
        }

        /// <summary>
        /// Gets the command parameter that will be passed to the <b>ICommand</b> when it is triggered.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <returns>The <b>object</b> previously set via <b>SetSelectCommandParameter</b>.</returns>
        public static object GetSelectCommandParameter(DependencyObject target)
        {
            return _instance.GetCommandParameter(target);
        }

        /// <summary>
        /// Sets the command parameter that will be passed to the <b>ICommand</b> when it is triggered.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <param name="value">The <b>object</b> parameter to pass.</param>
        public static void SetSelectCommandParameter(DependencyObject target, object value)
        {
            _instance.SetCommandParameter(target, value);
        }

        /// <summary>
        /// Parameter built per click when no explicit parameter is bound; the command reports the
        /// outcome back through SetSelectionState.
        /// </summary>
        private class SelectionParameterInternal : ISelectParameter
        {
            private bool _canSetSelection;
            private bool? _isSelected;
            private bool? _focusOnSelection;
            private bool _isToggleSelection;
            private bool _isRangeSelection;
            private object _tag;

            public SelectionParameterInternal(bool isToggle, bool isRange, object tag)
            {
                _isToggleSelection = isToggle;
                _isRangeSelection = isRange;
                _canSetSelection = true;
                _tag = tag;
            }

            #region ISelectParameter Members

            /// <summary>
            /// A stored state of false reads as a selection and true as a deselection, so the flag
            /// records the state before the click.
            /// </summary>
            public bool IsSelection
            {
                // Both IsSelection and IsDeselection stay false until SetSelectionState has been
                // called.
                get { return _isSelected.HasValue && !_isSelected.Value; }
            }

            public bool IsDeselection
            {
                get { return _isSelected.HasValue && _isSelected.Value; }
            }

            public bool FocusedOnSelection
            {
                get { return _focusOnSelection.GetValueOrDefault(false); }
            }

            public bool IsToggleSelection
            {
                get { return _isToggleSelection; }
            }

            public bool IsRangeSelection
            {
                get { return _isRangeSelection; }
            }

            /// <summary>
            /// Ignored once FixSelectionState has run, so the state is set at most until the
            /// post-execute step locks it.
            /// </summary>
            public void SetSelectionState(bool isSelected, bool focusOnSelection)
            {
                if (_canSetSelection)
                {
                    _isSelected = isSelected;
                    _focusOnSelection = focusOnSelection;
                }
            }

            public void FixSelectionState()
            {
                _canSetSelection = false;
            }

            #endregion

            public object Tag
            {
                get { return _tag; }
            }
        }

        private class SelectImplementation : BaseBehavior
        {
            public SelectImplementation()
                : base(typeof(SelectBehavior), true)
            {
            }

            /// <summary>
            /// Uses the preview (tunnelling) event so the command runs before child controls can
            /// mark the click handled.
            /// </summary>
            private void OnUiElementMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                UIElement element = sender as UIElement;
                if (element != null)
                {
                    DispatchCommand(element, GetCommand(element), ResolveParameter(element, e));
                }
            }

            public override void Attach(DependencyObject target)
            {
                UIElement element = target as UIElement;
                if (element != null)
                {
                    element.PreviewMouseLeftButtonDown += OnUiElementMouseLeftButtonDown;
                }
            }

            public override void Detach(DependencyObject target)
            {
                UIElement element = target as UIElement;
                if (element != null)
                {
                    element.PreviewMouseLeftButtonDown -= OnUiElementMouseLeftButtonDown;
                }
            }

            /// <summary>
            /// Modifiers are read at build time: Ctrl gives a toggle, Shift a range, and both may
            /// be true together.
            /// </summary>
            protected override object CreateDefaultCommandParameter(DependencyObject source, EventArgs e)
            {
                bool isToggleSelection = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                bool isRangeSelection = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
                object tag = null;
                // Elements with a DataContext pass their bound item as the tag; other elements
                // pass themselves.
                FrameworkElement fEl = source as FrameworkElement;
                if (fEl != null)
                {
                    tag = fEl.DataContext;
                }
                else
                {
                    tag = source;
                }

                ISelectParameter result = new SelectionParameterInternal(isToggleSelection, isRangeSelection, tag);
                return result;
            }

            /// <summary>
            /// Focus moves only when the command asked for it, and the state is locked afterwards
            /// so later calls cannot change what was reported.
            /// </summary>
            public override void OnPostCanExecute(DependencyObject target, object parameter)
            {
                base.OnPostCanExecute(target, parameter);

                ISelectParameter selectParameter = parameter as ISelectParameter;
                if (selectParameter != null)
                {
                    if (selectParameter.FocusedOnSelection)
                    {
                        UIElement targetElement = target as UIElement;
                        if (targetElement != null)
                        {
                            targetElement.Focus();
                        }
                    }

                    // Runs even when focus was not requested, so every default parameter ends up
                    // read-only after one dispatch.
                    selectParameter.FixSelectionState();
                }
            }
        }
    }
}
