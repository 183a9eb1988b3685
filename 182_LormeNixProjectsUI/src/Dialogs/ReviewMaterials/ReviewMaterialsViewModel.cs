using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.ReviewMaterials
{
    /// <summary>
    /// The view model of the review materials dialog.
    /// </summary>
    public class ReviewMaterialsViewModel : EmptyViewModel
    {
        /// <summary>
        /// Whether the dialog may close: it holds no edits of its own (the consolidation is applied
        /// by the service that opened it), so nothing is lost by closing.
        /// </summary>
        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
