using LormeNix.Common.UI.Services;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Defines the public interface common to all <see cref="SavableBaseViewModel"/>
    /// dependencies.
    /// </summary>
    public interface ISavableViewModelDependencies
    {
        /// <summary>
        /// Gets the <see cref="IMessageBoxService"/> to be used when interacting
        /// with the user through a modal dialog.
        /// </summary>
        /// <value>The <see cref="IMessageBoxService"/> to be used when interacting
        /// with the user through a modal dialog.</value>
        IMessageBoxService MessageBoxService { get; }
    }
}
