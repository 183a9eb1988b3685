using System;

namespace LormeNix.Foundation.UI
{
    // Public Delegates

    /// <summary>
    /// Represents a method that handles an event that has custom event data and not specifically typed sender
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="EventArgs"/> that contains custom event data.</param>
    /// <param name="parameter">The parameter</param>
    public delegate void EventHandlerWithParameter(Object sender, EventArgs e, object parameter);
}
