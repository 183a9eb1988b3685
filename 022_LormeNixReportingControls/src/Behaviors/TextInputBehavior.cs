/*
 * Same pattern as KeyUpBehavior for PreviewTextInput: a static facade forwards to one BaseBehavior
 * instance, which registers TextInputCommand and TextInputCommandParameter. A set command hooks
 * the event, and each text input dispatches the command with the set parameter or a
 * TextInputParameter wrapping the args and DataContext. Execute is queued, so the event has
 * already been routed when it runs; only CanExecute can mark it handled in time.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class TextInputBehavior
    {
        #region TextInputCommand property

        /// <summary>
        /// The property names come from typeof(TextInputBehavior) passed to the base, not from this
        /// nested type's own name.
        /// </summary>
        static readonly TextInputBehaviourImplementation _instance = new TextInputBehaviourImplementation();

        public static ICommand GetTextInputCommand( DependencyObject target )
        {
            return _instance.GetCommand( target );
        }

        public static void SetTextInputCommand( DependencyObject target, ICommand value )
        {
            _instance.SetCommand( target, value );
        }

        public static object GetTextInputCommandParameter( DependencyObject target )
        {
            return _instance.GetCommandParameter( target );
        }

        /// <summary>
        /// Despite the name, this sets the text-input command parameter. XAML resolves an attached
        /// property only by its Set/Get name, so XAML uses SetTextInputCommandParameter instead.
        /// </summary>
        public static void SetKeyDownCommandParameter( DependencyObject target, object value )
        {
            _instance.SetCommandParameter( target, value );
        }

        /// <summary>
        /// Writes the same property as SetKeyDownCommandParameter.
        /// </summary>
        public static void SetTextInputCommandParameter( DependencyObject target, object value )
        {
            _instance.SetCommandParameter( target, value );
        }

        #endregion TextInputCommand property

        #region TextInputParameter class

        /// <summary>
        /// Text and IsHandled read the composition args live, and setting IsHandled writes into
        /// them.
        /// </summary>
        class TextInputParameter : ITextInputBehaviourParameter
        {
            private TextCompositionEventArgs _eventArgs;
            private object _tag;

            public TextInputParameter( TextCompositionEventArgs eventArgs, object tag )
            {
                _eventArgs = eventArgs;
                _tag = tag;
            }

            public string Text
            {
                get
                {
                    return _eventArgs.Text;
                }
            }

            public bool IsHandled
            {
                get
                {
                    return _eventArgs.Handled;
                }
                set
                {
                    _eventArgs.Handled = value;
                }
            }

            public TextCompositionEventArgs EventArgs
            {
                get
                {
                    return _eventArgs;
                }
            }

            public object Tag
            {
                get
                {
                    return _tag;
                }
            }
        }

        #endregion TextInputParameter class

        #region TextInputBehaviourImplementation class

        class TextInputBehaviourImplementation : BaseBehavior
        {
            /// <summary>
            /// TextInputBehavior upper-cases to TEXTINPUTBEHAVIOR, so the name is TextInput.
            /// </summary>
            public TextInputBehaviourImplementation()
                : base( typeof( TextInputBehavior ), autoRegisterProperties: true )
            {
            }

            /// <summary>
            /// Called by BaseBehavior only when the element gets its first command; Detach runs
            /// when the last one is cleared.
            /// </summary>
            public override void Attach( DependencyObject target )
            {
                if( target is UIElement uiElement )
                {
                    uiElement.PreviewTextInput += UiElementPreviewTextInput;
                }
            }

            public override void Detach( DependencyObject target )
            {
                if( target is UIElement uiElement )
                {
                    uiElement.PreviewTextInput -= UiElementPreviewTextInput;
                }
            }

            protected override object CreateDefaultCommandParameter( DependencyObject source, EventArgs e )
            {
                if( e is TextCompositionEventArgs textArgs )
                {
                    object dataContext = null;

                    if( source is FrameworkElement feSource )
                    {
                        dataContext = feSource.DataContext;
                    }

                    // Tag is the DataContext, or null when the source is not a FrameworkElement.
                    return new TextInputParameter( textArgs, dataContext );
                }

                return base.CreateDefaultCommandParameter( source, e );
            }

            private void UiElementPreviewTextInput( object sender, TextCompositionEventArgs e )
            {
                if( sender is UIElement source )
                {
                    // Each input event reads the command anew and resolves the parameter before
                    // dispatch; the result of DispatchCommand is not used and the event is not
                    // marked handled here.
                    var command = GetCommand( source );

                    if( command != null )
                    {
                        var parameter = ResolveParameter( source, e );

                        DispatchCommand( source, command, parameter );
                    }
                }
            }
        }

        #endregion TextInputBehaviourImplementation class
    }
}
