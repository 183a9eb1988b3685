/*
 * Shares save and cancel composite commands that HomeTabViewModel exposes to the ribbon, so
 * registered child commands run from one binding.
 */
using LormeNix.Infrastructure.Entity;
using Prism.Commands;

namespace LormeNix.Dashboard.UI.Ribbons
{
    public class UpdateCommands : Notifiable
    {
        #region Fields

        /// <summary>
        /// With true, Prism executes and consults only registered commands that implement
        /// IActiveAware and are currently active.
        /// </summary>
        private readonly CompositeCommand _saveCommand = new CompositeCommand(true);
        private readonly CompositeCommand _cancelCommand = new CompositeCommand(true);

        #endregion Fields

        #region Properties

        public CompositeCommand SaveCommand { get { return _saveCommand; } }

        public CompositeCommand CancelCommand { get { return _cancelCommand; } }

        #endregion Properties
    }
}
