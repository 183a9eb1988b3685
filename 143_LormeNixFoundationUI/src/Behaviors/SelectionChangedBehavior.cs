using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// Runs a command, with its parameter, when the selection of the list it is attached to
    /// changes (and the command can run).
    /// </summary>
    public static class SelectionChangedBehavior
    {
        public static readonly DependencyProperty SelectionChangedCommandProperty =
            DependencyProperty.RegisterAttached("SelectionChangedCommand", typeof(ICommand), typeof(SelectionChangedBehavior), new PropertyMetadata(null, OnSelectionChangedCommandChanged));

        public static readonly DependencyProperty SelectionChangedCommandParameterProperty =
            DependencyProperty.RegisterAttached("SelectionChangedCommandParameter", typeof(object), typeof(SelectionChangedBehavior), new PropertyMetadata(null));

        public static ICommand GetSelectionChangedCommand(DependencyObject element)
        {
            return (ICommand)element.GetValue(SelectionChangedCommandProperty);
        }

        public static void SetSelectionChangedCommand(DependencyObject element, ICommand value)
        {
            element.SetValue(SelectionChangedCommandProperty, value);
        }

        public static object GetSelectionChangedCommandParameter(DependencyObject element)
        {
            return element.GetValue(SelectionChangedCommandParameterProperty);
        }

        public static void SetSelectionChangedCommandParameter(DependencyObject element, object value)
        {
            element.SetValue(SelectionChangedCommandParameterProperty, value);
        }

        private static void OnSelectionChangedCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Selector selector)
            {
                selector.SelectionChanged -= OnSelectionChanged;
                if (e.NewValue != null)
                {
                    selector.SelectionChanged += OnSelectionChanged;
                }
            }
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var element = (DependencyObject)sender;
            ICommand command = GetSelectionChangedCommand(element);
            object parameter = GetSelectionChangedCommandParameter(element);
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
