/*
 * Prism pub-sub event carrying RequestProjectCreationFromExportFileEventArgs, which holds no data.
 */
namespace LormeNix.Common.UI.Events
{
    #region Using Directives

    using Prism.Events;

    #endregion

    public class RequestProjectCreationFromExportFileEvent : PubSubEvent<RequestProjectCreationFromExportFileEventArgs>
    {
    }
}
