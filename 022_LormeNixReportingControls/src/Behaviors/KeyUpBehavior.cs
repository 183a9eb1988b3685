/*
 * Static facade exposing KeyUpCommand and KeyUpCommandParameter attached properties; all four
 * accessors forward to one private BaseBehavior instance that registered them. Setting a command
 * hooks PreviewKeyUp on a UIElement, and every key release then dispatches that command with
 * either the set parameter or a KeyBehaviorParameter.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class KeyUpBehavior
    {
        #region KeyUpCommand property

        /// <summary>
        /// Created when the class is first used, which is also when the attached properties get
        /// registered.
        /// </summary>
        static readonly KeyUpImplementation _instance = new KeyUpImplementation();

        public static ICommand GetKeyUpCommand( DependencyObject target )
        {
            return _instance.GetCommand( target );
        }

        public static void SetKeyUpCommand( DependencyObject target, ICommand value )
        {
            _instance.SetCommand( target, value );
        }

        public static object GetKeyUpCommandParameter( DependencyObject target )
        {
            return _instance.GetCommandParameter( target );
        }

        public static void SetKeyUpCommandParameter( DependencyObject target, object value )
        {
            _instance.SetCommandParameter( target, value );
        }

        #endregion KeyUpCommand property

        #region KeyUpImplementation class

        class KeyUpImplementation : BaseBehavior
        {
            public KeyUpImplementation()
                : base( typeof( KeyUpBehavior ), autoRegisterProperties: true )
            {
            }

            public override void Attach( DependencyObject target )
            {
                if( target is UIElement uiElement )
                {
                    uiElement.PreviewKeyUp += UiElementPreviewKeyUp;
                }
            }

            public override void Detach( DependencyObject target )
            {
                if( target is UIElement uiElement )
                {
                    uiElement.PreviewKeyUp -= UiElementPreviewKeyUp;
                }
            }

            /// <summary>
            /// Example: releasing S with Ctrl held and no parameter set gives a
            /// KeyBehaviorParameter with Key S, Modifiers including Control, and the element's
            /// DataContext as Tag.
            /// </summary>
            protected override object CreateDefaultCommandParameter( DependencyObject source, EventArgs e )
            {
                if( e is KeyEventArgs keyArgs )
                {
                    object dataContext = null;

                    if( source is FrameworkElement feSource )
                    {
                        dataContext = feSource.DataContext;
                    }

                    return new KeyBehaviorParameter( dataContext, Keyboard.Modifiers, keyArgs );
                }

                // Args of another kind fall back to the DataContext or the source itself.
                return base.CreateDefaultCommandParameter( source, e );
            }

            private void UiElementPreviewKeyUp( object sender, KeyEventArgs e )
            {
                if( sender is UIElement source )
                {
                    // The command is read on each event, so replacing it while hooked needs no
                    // re-attach; every key release dispatches, and choosing keys is left to the
                    // command.
                    var command = GetCommand( source );

                    if( command != null )
                    {
                        var parameter = ResolveParameter( source, e );

                        DispatchCommand( source, command, parameter );
                    }
                }
            }
        }

        #endregion KeyUpImplementation class
    }
}
