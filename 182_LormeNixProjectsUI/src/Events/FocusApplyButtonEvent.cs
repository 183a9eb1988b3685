/*
 * Prism event asking listeners to focus the Apply button; its payload holds no data.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class FocusApplyButtonEvent : PubSubEvent<FocusApplyButtonEventArgs>
    {
    }
}
