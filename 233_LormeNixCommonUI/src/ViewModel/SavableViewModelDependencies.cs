using System;
using LormeNix.Common.UI.Services;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Defines the common dependencies for any ICommandSave implementation.
    /// </summary>
    public class SavableViewModelDependencies : ISavableViewModelDependencies
    {
        /// <summary>
        /// block instance variables
        /// </summary>
        private readonly IMessageBoxService _messageBoxService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SavableViewModelDependencies"/> class.
        /// </summary>
        /// <param name="messageBoxService">The message box service.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public SavableViewModelDependencies(IMessageBoxService messageBoxService)
        {
            // A null service is rejected here, so MessageBoxService never returns null to the view
            // models that depend on it.
            if (messageBoxService == null)
                throw new ArgumentNullException("messageBoxService");

            _messageBoxService = messageBoxService;
        }

        #region ICommandSaveSaveDependencies Members

        /// <summary>
        /// Gets the <see cref="IMessageBoxService"/> to be used when interacting
        /// with the user through a modal dialog.
        /// </summary>
        /// <value>The <see cref="IMessageBoxService"/> to be used when interacting
        /// with the user through a modal dialog.</value>
        public IMessageBoxService MessageBoxService
        {
            // The same instance is returned for the life of this object, since it cannot be
            // replaced after construction.
            get { return _messageBoxService; }
        }

        #endregion
    }
}
