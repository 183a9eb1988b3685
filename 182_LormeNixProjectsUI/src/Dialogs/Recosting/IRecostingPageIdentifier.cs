/*
 * Lets a recosting page report which common page it is.
 */
namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    public interface IRecostingPageIdentifier
    {
        RecostingPageIdentifier PageIdentifier { get; }
    }
}
