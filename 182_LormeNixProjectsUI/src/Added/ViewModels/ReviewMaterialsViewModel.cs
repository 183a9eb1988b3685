using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.ReviewMaterials
{
    /// <summary>
    /// The view model of the review materials dialog.
    /// </summary>
    public class ReviewMaterialsViewModel : EmptyViewModel
    {
    }
}
