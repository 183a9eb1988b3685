using Prism.Events;

namespace LormeNix.Common.UI.Events
{
    /// <summary>
    /// This event is raised when the status bar message is displayed.
    /// </summary>
    public class DisplayStatusBarMessageEvent : PubSubEvent<DisplayStatusBarMessageEventArgs>
    {
    }
}
