using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class BaseCommand
    {
        /// <summary>
        /// Starts the command in the given view, for commands that start under this name (StartCommand
        /// runs it); false when it can't run.
        /// </summary>
        public virtual bool RouteCommand(ViewType viewType)
        {
            return false;
        }

        /// <summary>
        /// Whether the command records an undo state.
        /// </summary>
        public virtual bool IsUndoable
        {
            get { return true; }
        }
    }
}
