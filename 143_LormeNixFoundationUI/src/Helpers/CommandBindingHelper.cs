using System.Windows;
using System.Windows.Input;
using System.Reflection;

namespace LormeNix.Foundation.UI.Helpers
{
    public static class CommandBindingHelper
    {
        /// <summary>
        /// A special parameter which causes the command source itself to be passed as the command parameter.
        /// Declared using the Self keyword in XAML.
        /// </summary>
        public static DependencyProperty SelfParameterProperty = DependencyProperty.RegisterAttached("SelfParameter", typeof(object), typeof(CommandBindingHelper));

        #region attached property CommandBindings

        /// <summary>
        /// The metadata has no default collection; each element gets its own instance on first read.
        /// </summary>
        private static DependencyProperty CommandBindingsProperty = DependencyProperty.RegisterAttached(
            "CommandBindings",
            typeof(StaticCommandBindingsCollection),
            typeof(CommandBindingHelper),
            new PropertyMetadata(null));


        /// <summary>
        /// Returns the CommandBindings collection from the specified element.
        /// </summary>
        /// <param name="dependencyObject">The element from which to the read the property value.</param>
        /// <remarks>This is an attached property. It uses then GetCommandBindings and SetCommandBindings naming
        /// conventions so the XamlWriter can serialize this property using attached syntax.</remarks>
        public static StaticCommandBindingsCollection GetCommandBindings(DependencyObject dependencyObject)
        {
            // Falls back to a fresh empty collection, so callers never get null; that collection
            // is stored on the element so items added to it are kept.
            StaticCommandBindingsCollection value = dependencyObject.GetValue(CommandBindingsProperty) as StaticCommandBindingsCollection;
            if (value == null)
            {
                value = new StaticCommandBindingsCollection();
                dependencyObject.SetValue(CommandBindingsProperty, value);
            }
            return value;
        }

        /// <summary>
        /// Sets the CommandBindings collection on the specified element.
        /// </summary>
        /// <param name="dependencyObject">The element on which to set the collection.</param>
        /// <remarks>This is an attached property. It uses then GetCommandBindings and SetCommandBindings naming
        /// conventions so the XamlWriter can serialize this property using attached syntax.</remarks>
        public static void SetCommandBindings(DependencyObject dependencyObject, StaticCommandBindingsCollection value)
        {
            dependencyObject.SetValue(CommandBindingsProperty, value);
        }

        #endregion

        #region attached property CommandHandler

        /// <summary>
        /// Setting this is what hooks the element into routed CanExecute/Executed handling; without
        /// it, the element's StaticCommandBindings are never consulted.
        /// </summary>
        private static DependencyProperty CommandHandlerProperty = DependencyProperty.RegisterAttached(
            "CommandHandler",
            typeof(object),
            typeof(CommandBindingHelper),
            new PropertyMetadata(null, OnCommandHandlerChanged));

        /// <summary>
        /// Returns the command handler for the specified element.
        /// </summary>
        /// <param name="dependencyObject">The element from which to the read the property value.</param>
        /// <remarks>This is an attached property. It uses then GetCommandHandler and SetCommandHandler naming
        /// conventions so the XamlWriter can serialize this property using attached syntax.</remarks>
        public static object GetCommandHandler(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(CommandHandlerProperty);
        }

        /// <summary>
        /// Sets the command handler for the specified element.
        /// </summary>
        /// <param name="dependencyObject">The element on which to set the command handler.</param>
        /// <remarks>This is an attached property. It uses then GetCommandHandler and SetCommandHandler naming
        /// conventions so the XamlWriter can serialize this property using attached syntax.</remarks>
        public static void SetCommandHandler(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(CommandHandlerProperty, value);
        }

        //Executed when the value of the CommandHandlerProperty changes.
        // Attach/Remove command handlers on the element
        private static void OnCommandHandlerChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Non-UIElements cannot receive routed command events, so setting a handler on them
            // has no effect.
            UIElement element = dependencyObject as UIElement;
            if (element == null)
            {
                return;
            }
            // Establish command handler for Controller being set/reset. Detach old and attach new command handlers
            // This permits using command in XAML ({Command SomeCommand.SomeProperty=value}) before controller is known
            // and then adding controller at run time.
            if (e.NewValue != null && e.OldValue == null)
            {
                CommandManager.AddCanExecuteHandler(element, OnCanExecute);
                CommandManager.AddExecutedHandler(element, OnExecute);
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                CommandManager.RemoveCanExecuteHandler(element, OnCanExecute);
                CommandManager.RemoveExecutedHandler(element, OnExecute);
            }
        }

        #endregion

        #region Command Event Handlers

        /// <summary>
        /// Returns the routed event's own parameter when no property is given or the sender is not
        /// a DependencyObject.
        /// </summary>
        internal static object GetParameter(object sender, DependencyProperty parameterFromSenderProperty, object defaultParameter)
        {
            DependencyObject dependencyObject = sender as DependencyObject;
            if (dependencyObject != null && parameterFromSenderProperty != null)
            {
                // If SelfProperty, then parameter is the receiver, otherwise read the desired parameter from the receiver
                return parameterFromSenderProperty == SelfParameterProperty ? sender : dependencyObject.GetValue(parameterFromSenderProperty);
            }
            return defaultParameter;
        }

        /// <summary>
        /// Looks up a public instance property by name with reflection; a missing property, a null
        /// value, or a value that is not an ICommand all yield null.
        /// </summary>
        internal static ICommand GetExecutedCommand(object hander, string commandName)
        {
            if (hander == null)
            {
                return null;
            }
            // GetProperty throws if commandName is null or if more than one property matches the
            // name.
            PropertyInfo prop = hander.GetType().GetProperty(commandName);
            if (prop == null)
            {
                return null;
            }
            object cmd = prop.GetValue(hander, null);
            if (cmd == null)
            {
                return null;
            }
            return cmd as ICommand;
        }

        /// <summary>
        /// Same lookup as GetExecutedCommand, but the value must implement ISourceTargetCommand.
        /// </summary>
        internal static ISourceTargetCommand GetSourceTargetExecutedCommand(object hander, string commandName)
        {
            if (hander == null)
            {
                return null;
            }
            PropertyInfo prop = hander.GetType().GetProperty(commandName);
            if (prop == null)
            {
                return null;
            }
            object cmd = prop.GetValue(hander, null);
            if (cmd == null)
            {
                return null;
            }
            return cmd as ISourceTargetCommand;
        }

        //  Does the command exist?
        private static void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                // Loop through bindings and find a match with this command
                foreach (StaticCommandBinding commandBinding in GetCommandBindings(element))
                {
                    // Is this our command -- check by command instance
                    if (commandBinding.SourceCommand == e.Command)
                    {
                        e.CanExecute = commandBinding.HandleCanExecute(sender, e);
                        // Marking the event handled even when CanExecute is false stops the query
                        // from bubbling to ancestors' bindings for this command.
                        e.Handled = true;
                        break;
                    }
                }

            }
        }

        //  Do the work
        private static void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                // Loop through bindings and find a match with this command
                foreach (StaticCommandBinding commandBinding in GetCommandBindings(element))
                {
                    // Is this our command -- check by command instance
                    if (commandBinding.SourceCommand == e.Command)
                    {
                        commandBinding.HandleExecute(sender, e);
                        e.Handled = true;
                        break;
                    }
                }

            }
        }

        #endregion
    }
}
