namespace LormeNix.Reporting.Controls.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Provides behavior to add selection-specific parameters to commands attached to <see cref="TextBox"/> objects.
    /// </summary>
    public static class TextSelectBehavior
    {
        private static readonly TextSelectImplementation _instance = new TextSelectImplementation();

        /// <summary>
        /// Gets a suitable <b>ICommand</b> object that should be invoked if text in the <b>TextBox</b> is double-clicked.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <returns>The <b>ICommand</b> previously set via <b>SetTextSelectCommand</b>.</returns>
        public static ICommand GetTextSelectCommand(DependencyObject target)
        {
            return _instance.GetCommand(target);
        }

        /// <summary>
        /// Sets a suitable <b>ICommand</b> object that should be invoked if text in the <b>TextBox</b> is double-clicked.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <param name="value">The <b>ICommand</b> object to trigger.</param>
        public static void SetTextSelectCommand(DependencyObject target, ICommand value)
        {
            _instance.SetCommand(target, value);
        }

        /// <summary>
        /// Gets the command parameter that will be passed to the <b>ICommand</b> when it is triggered.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <returns>The <b>object</b> previously set via <b>SetTextSelectCommandParameter</b>.</returns>
        public static object GetTextSelectCommandParameter(DependencyObject target)
        {
            return _instance.GetCommandParameter(target);
        }

        /// <summary>
        /// Sets the command parameter that will be passed to the <b>ICommand</b> when it is triggered.
        /// </summary>
        /// <param name="target">The object to extend with the behavior.</param>
        /// <param name="value">The <b>object</b> parameter to pass.</param>
        public static void SetTextSelectCommandParameter(DependencyObject target, object value)
        {
            _instance.SetCommandParameter(target, value);
        }

        #region Parameter Internal

        /// <summary>
        /// Both indexes are zero-based values from the TextBox and point at the character under the
        /// double-click.
        /// </summary>
        private class TextSelectParameter : ITextSelectParameter
        {
            private object _tag;
            private int _characterIndex;
            private int _lineIndex;

            #region ITextSelectParameter Members

            public int SelectedCharacterOffset
            {
                get { return _characterIndex; }
            }

            public int SelectedCharacterLine
            {
                get { return _lineIndex; }
            }

            #endregion

            #region IBehaviorParameter Members

            public object Tag
            {
                get { return _tag; }
            }

            #endregion

            public TextSelectParameter(object tag, int characterIndex, int lineIndex)
            {
                _tag = tag;
                _characterIndex = characterIndex;
                _lineIndex = lineIndex;
            }
        }

        #endregion

        #region Implementation

        private class TextSelectImplementation : BaseBehavior
        {
            public TextSelectImplementation()
                : base(typeof(TextSelectBehavior), true)
            {
            }

            /// <summary>
            /// Only a TextBox is wired up; other targets are ignored without an error.
            /// </summary>
            public override void Attach(DependencyObject target)
            {
                TextBox textBox = target as TextBox;
                if (textBox != null)
                {
                    textBox.MouseDoubleClick += OnTextBoxMouseDoubleClick;
                }
            }

            public override void Detach(DependencyObject target)
            {
                TextBox textBox = target as TextBox;
                if (textBox != null)
                {
                    textBox.MouseDoubleClick -= OnTextBoxMouseDoubleClick;
                }
            }

            protected override object CreateDefaultCommandParameter(DependencyObject source, EventArgs e)
            {
                TextBox tb = source as TextBox;
                MouseEventArgs me = e as MouseEventArgs;
                if (tb != null &&
                    me != null)
                {
                    // Passing false gives -1 when the point is not over a character instead of
                    // snapping to the nearest one.
                    int characterIndex = tb.GetCharacterIndexFromPoint(me.GetPosition(tb), false);
                    // A miss falls back to the base parameter, so a bound command may get a
                    // parameter other than ITextSelectParameter.
                    if (characterIndex >= 0)
                    {
                        int lineIndex = tb.GetLineIndexFromCharacterIndex(characterIndex);
                        // The tag is the DataContext, not the TextBox itself as in the
                        // selected-text parameter.
                        return new TextSelectParameter(tb.DataContext, characterIndex, lineIndex);
                    }
                    else
                    {
                        return base.CreateDefaultCommandParameter(source, e);
                    }
                }
                else
                {
                    return base.CreateDefaultCommandParameter(source, e);
                }
            }


            private void OnTextBoxMouseDoubleClick(object sender, MouseButtonEventArgs e)
            {
                TextBox textBox = sender as TextBox;
                if (textBox != null)
                {
                    // The hit test runs again here so that double-clicks on empty space never
                    // reach the command.
                    int charIndex = textBox.GetCharacterIndexFromPoint(e.GetPosition(textBox), false);
                    if (charIndex >= 0)
                    {
                        ICommand cmd = GetCommand(textBox);
                        if (cmd != null)
                        {
                            // CanExecute is not checked in this handler, unlike the text-change
                            // path.
                            object param = ResolveParameter(textBox, e);
                            DispatchCommand(textBox, cmd, param);
                        }
                    }
                }
            }
        } 

        #endregion
    }
}
