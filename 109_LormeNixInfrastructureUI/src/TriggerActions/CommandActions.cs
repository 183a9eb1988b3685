using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace LormeNix.Infrastructure.UI.TriggerActions
{
    /// <summary>
    /// Runs a command with its parameter when the element is double-clicked (the trigger fires on
    /// a mouse event with two clicks, or on MouseDoubleClick).
    /// </summary>
    public class DoubleClickInvokeCommandAction : TriggerAction<UIElement>
    {
        public static readonly DependencyProperty DoubleClickCommandProperty =
            DependencyProperty.Register("DoubleClickCommand", typeof(ICommand), typeof(DoubleClickInvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(DoubleClickInvokeCommandAction));

        public ICommand DoubleClickCommand
        {
            get { return (ICommand)GetValue(DoubleClickCommandProperty); }
            set { SetValue(DoubleClickCommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            if (parameter is MouseButtonEventArgs mouse && mouse.ClickCount < 2 && mouse.RoutedEvent != Control.MouseDoubleClickEvent)
            {
                return;
            }

            if (DoubleClickCommand != null && DoubleClickCommand.CanExecute(CommandParameter))
            {
                DoubleClickCommand.Execute(CommandParameter);
            }
        }
    }

    /// <summary>
    /// Hands a request for the errors of a bound value to the error notification service (a
    /// command) when the trigger fires, as the binding updates its source.
    /// </summary>
    public class ErrorNotificationAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty ErrorNotificationServiceProperty =
            DependencyProperty.Register("ErrorNotificationService", typeof(ICommand), typeof(ErrorNotificationAction));

        public static readonly DependencyProperty RequestBroadcastProperty =
            DependencyProperty.Register("RequestBroadcast", typeof(object), typeof(ErrorNotificationAction));

        public ICommand ErrorNotificationService
        {
            get { return (ICommand)GetValue(ErrorNotificationServiceProperty); }
            set { SetValue(ErrorNotificationServiceProperty, value); }
        }

        public object RequestBroadcast
        {
            get { return GetValue(RequestBroadcastProperty); }
            set { SetValue(RequestBroadcastProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            if (ErrorNotificationService != null && ErrorNotificationService.CanExecute(RequestBroadcast))
            {
                ErrorNotificationService.Execute(RequestBroadcast);
            }
        }
    }
}
