/*
 * Base for commands built from a user-defined command record, keeping its own info object and a
 * file command handler for subclasses to use. StartCommand only reports the subclass's
 * ReadyToExecute flag. GetNextCommandStep calls ExecuteCommand only when that flag and
 * ShowWarningMessageBeforeRun are both true.
 */
using Daldaren.EntityManager;
using Daldaren.Shared;
using Daldaren.Shared.Properties.UserDefinedCommand;
using Daldaren.ServiceInterfaces.ApplicationUI;

namespace Daldaren.ServiceInterfaces.UserDefinedCommand
{
    public abstract class UserDefinedCommandBase : BaseCommand
    {
        private readonly UserDefinedCommandInfo _commandInfo;
        private readonly IFileCommandHandler _commandHandler;

        protected UserDefinedCommandInfo CommandInfo
        {
            get
            {
                return this._commandInfo;
            }
        }

        protected IFileCommandHandler CommandHandler
        {
            get
            {
                return this._commandHandler;
            }
        }

        /// <summary>
        /// A subclass that returns false here makes GetNextCommandStep skip ExecuteCommand even
        /// when ready.
        /// </summary>
        protected virtual bool ShowWarningMessageBeforeRun
        {
            get
            {
                return true;
            }
        }

        public UserDefinedCommandBase(UserDefinedCommandInfo commandInfo, IFileCommandHandler handler)
            : base()
        {
            // Builds a new info object from the argument rather than holding on to the caller's
            // reference.
            this._commandInfo = new UserDefinedCommandInfo(commandInfo);
            this._commandHandler = handler;
        }

        public override bool StartCommand(ViewType viewType)
        {
            if (this.ReadyToExecute)
                return true;
            return false;
        }

        public override CommandStep GetNextCommandStep()
        {
            if (this.ReadyToExecute && this.ShowWarningMessageBeforeRun)
                return this.ExecuteCommand();
            // Not ready, or the warning flag is off: an empty default step is returned instead of
            // running anything.
            return new CommandStep();
        }

        protected abstract bool ReadyToExecute { get; }
        protected abstract CommandStep ExecuteCommand();
    }
}
