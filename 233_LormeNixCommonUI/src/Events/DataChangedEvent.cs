using Prism.Events;

namespace LormeNix.Common.UI.Events
{
    /// <summary>
    /// This Event is raised when business entities has been added, updated or removed.
    /// </summary>
    /// <remarks>
    /// The following parameters are passed along with the event:
    /// 1.) The Business Entity being added, updated, or removed.
    /// </remarks>
    public sealed class DataChangedEvent : PubSubEvent<DataChangedEventArgs>
    {
    }
}
