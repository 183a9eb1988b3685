/*
 * Prism pub-sub event carrying a RequestProjectCreationEventArgs payload to subscribers.
 */
namespace LormeNix.Common.UI.Events
{
    #region Using Directives

    using Prism.Events;

    #endregion

    public class RequestProjectCreationEvent : PubSubEvent<RequestProjectCreationEventArgs>
    {
    }
}
