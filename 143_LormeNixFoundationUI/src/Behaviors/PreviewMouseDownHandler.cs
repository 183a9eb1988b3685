using System;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// A mouse button handler that a behavior calls on preview mouse down: it hands the event and
    /// the behavior's parameter on to the method it was made with.
    /// </summary>
    public class PreviewMouseDownHandler : IMouseButtonEventHandler
    {
        private readonly Action<object, MouseButtonEventArgs, object> _handler;

        public PreviewMouseDownHandler(Action<object, MouseButtonEventArgs, object> handler)
        {
            _handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public void Handle(object sender, MouseButtonEventArgs e, object parameter)
        {
            _handler(sender, e, parameter);
        }
    }
}
