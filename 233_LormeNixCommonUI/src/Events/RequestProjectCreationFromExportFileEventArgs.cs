/*
 * Empty payload; publishing its event is the entire request.
 */
namespace LormeNix.Common.UI.Events
{
    public class RequestProjectCreationFromExportFileEventArgs
    {
    }
}
