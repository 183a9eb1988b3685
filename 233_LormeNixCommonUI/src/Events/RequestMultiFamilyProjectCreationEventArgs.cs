/*
 * Holds no data; publishing the event is itself the whole request.
 */
namespace LormeNix.Common.UI.Events
{
    public class RequestMultiFamilyProjectCreationEventArgs
    {
        public RequestMultiFamilyProjectCreationEventArgs()
        {
        }
    }
}
