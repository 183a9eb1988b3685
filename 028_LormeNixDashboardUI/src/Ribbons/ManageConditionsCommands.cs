/*
 * Shares three Prism composite commands, apply, cancel and reset, so child commands registered
 * from elsewhere run together through one ribbon binding. HomeTabViewModel exposes an instance as
 * InteractiveConditionsCommands.
 */
using LormeNix.Infrastructure.Entity;
using Prism.Commands;

namespace LormeNix.Dashboard.UI.Ribbons
{
    public class ManageConditionsCommands : Notifiable
    {
        /// <summary>
        /// Created without activity monitoring, so every registered child command is executed and
        /// consulted.
        /// </summary>
        private readonly CompositeCommand _applyCommand = new CompositeCommand();
        private readonly CompositeCommand _cancelCommand = new CompositeCommand();
        private readonly CompositeCommand _resetCommand = new CompositeCommand();

        public CompositeCommand ApplyCommand { get { return _applyCommand; } }

        public CompositeCommand CancelCommand { get { return _cancelCommand; } }
        public CompositeCommand ResetCommand { get { return _resetCommand; } }
    }
}
