/*
 * Runs a bound ICommand whenever an attached UIElement receives PreviewKeyDown. The static
 * accessors route the command and parameter through one shared KeyDownImplementation, whose Attach
 * and Detach add or remove the preview handler. On each key press the handler checks the element's
 * HandleRepeatKeys flag, resolves a parameter (by default a KeyBehaviorParameter built from the
 * DataContext, the current modifier keys and the key args) and dispatches the command.
 */
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public static class KeyDownBehavior
    {
        private static readonly KeyDownImplementation _instance = new KeyDownImplementation();
        
        /// <summary>
        /// Defaults to true, so auto-repeated key-down events run the command unless an element
        /// sets this to false.
        /// </summary>
        public static readonly DependencyProperty HandleRepeatKeysProperty = DependencyProperty.RegisterAttached(
            "HandleRepeatKeys", typeof(bool), typeof(KeyDownBehavior), new PropertyMetadata(true));


        public static ICommand GetKeyDownCommand(DependencyObject target)
        {
            return _instance.GetCommand(target);
        }

        public static void SetKeyDownCommand(DependencyObject target, ICommand value)
        {
            _instance.SetCommand(target, value);
        }

        public static object GetKeyDownCommandParameter(DependencyObject target)
        {
            return _instance.GetCommandParameter(target);
        }

        public static void SetKeyDownCommandParameter(DependencyObject target, object value)
        {
            _instance.SetCommandParameter(target, value);
        }

        public static bool GetHandleRepeatKeys(DependencyObject target)
        {
            return (bool)target.GetValue(HandleRepeatKeysProperty);
        }

        public static void SetHandleRepeatKeys(DependencyObject target, bool value)
        {
            target.SetValue(HandleRepeatKeysProperty, value);
        }
        
        private class KeyDownImplementation : BaseBehavior
        {
            public KeyDownImplementation() : base(typeof(KeyDownBehavior), true)
            {
            }
            

            public override void Attach(DependencyObject target)
            {
                if (target is UIElement element)
                {
                    element.PreviewKeyDown += UiElementPreviewKeyDown;
                }
            }

            public override void Detach(DependencyObject target)
            {
                if (target is UIElement element)
                {
                    element.PreviewKeyDown -= UiElementPreviewKeyDown;
                }
            }

            protected override object CreateDefaultCommandParameter(DependencyObject source, System.EventArgs e)
            {
                if (e is KeyEventArgs argsAsKeyDown)
                {
                    object context = null;
                    if (source is FrameworkElement sourceAsFrameworkElement)
                    {
                        context = sourceAsFrameworkElement.DataContext;
                    }
                    
                    // Keyboard.Modifiers is read when the parameter is built, giving the modifiers
                    // held at this key press; context stays null when the source is a UIElement
                    // but not a FrameworkElement.
                    return new KeyBehaviorParameter(context, Keyboard.Modifiers, e as KeyEventArgs);
                }

                // Any event args other than KeyEventArgs fall back to the base default parameter.
                return base.CreateDefaultCommandParameter(source, e);
            }

            private void UiElementPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
            {
                if (sender is UIElement source)
                {
                    // A held key raises further events with IsRepeat true; they are skipped only
                    // when HandleRepeatKeys is false on that element, while the first press always
                    // passes.
                    if (!e.IsRepeat || GetHandleRepeatKeys(source))
                    {
                        ICommand cmd = GetCommand(source);
                        // With no command set, no parameter is resolved and nothing is dispatched.
                        if (cmd != null)
                        {
                            object parameter = ResolveParameter(source, e);
                            DispatchCommand(source, cmd, parameter);
                        }
                    }
                }
            }
        }
    }
}
