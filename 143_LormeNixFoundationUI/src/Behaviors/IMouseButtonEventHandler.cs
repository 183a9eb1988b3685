using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// A utility interface used by behaviors to execute methods in place of event handling.
    /// </summary>
    public interface IMouseButtonEventHandler
    {
        /// <summary>
        /// Takes the place of a mouse button event handler, with an extra parameter supplied by the
        /// behavior.
        /// </summary>
        void Handle(object sender, MouseButtonEventArgs e, object parameter);
    }
}
