using LormeNix.Common.UI.Services;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Dependencies a savable view model needs, so it can prompt the user during a save and act on
    /// the answer.
    /// </summary>
    public interface ISavableViewModelDependencies
    {
        IMessageBoxService MessageBoxService { get; }
    }
}
