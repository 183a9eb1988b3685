using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Shared.Attachments
{
    /// <summary>
    /// The view model of the attachments of a transaction or structure (the tract quotes screen
    /// shows it; files dropped on it are checked by the drag and drop validation).
    /// </summary>
    public class AttachmentsViewModel : EmptyViewModel
    {
    }
}
