/*
 * Prism pub-sub event whose payload, RequestMultiFamilyProjectCreationEventArgs, carries no data.
 */
namespace LormeNix.Common.UI.Events
{
    #region Using Directives

    using Prism.Events;

    #endregion

    public class RequestMultiFamilyProjectCreationEvent : PubSubEvent<RequestMultiFamilyProjectCreationEventArgs>
    {
    }
}
