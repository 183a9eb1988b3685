/*
 * Lets a composite setup control have its view model read or replaced.
 */
namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public interface ICompositeSetupUserControl
    {
        CompositeSetupUserControlViewModel ViewModel { get; set; }
    }
}
