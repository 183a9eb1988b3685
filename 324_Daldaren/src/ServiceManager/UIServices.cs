using Daldaren.Interfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The services of the program's windows: its portal (AppPortal), which routes the commands of
    /// the program's own command handlers and of the jobs' entity managers between the windows and
    /// the handlers.
    /// </summary>
    public class UIServices : IUIServices
    {
        private readonly AppPortal appPortal = new AppPortal();

        /// <summary>
        /// The program's portal: it finds, runs and steps the commands of a view.
        /// </summary>
        public IAppPortal AppPortal
        {
            get { return appPortal; }
        }

        /// <summary>
        /// Takes the program's own command handlers (routed before the entity managers, in the order
        /// given) and what runs their long steps.
        /// </summary>
        public void AddLocalCommandHandlers(ICommandHandler[] handlers, IAsyncStepExecutor asyncStepExecutor)
        {
            appPortal.AddLocalCommandHandlers(handlers, asyncStepExecutor);
        }

        /// <summary>
        /// The program's windows are made and its handlers given. Nothing waits for it here: the
        /// portal routes to the handlers from the moment they are given.
        /// </summary>
        public void UIClientInitializationIsComplete()
        {
        }

        /// <summary>
        /// Every command of the program: the local handlers' and the managers' of the active view's
        /// job (with no job open, those of the managers the suite installs).
        /// </summary>
        public CommandArray GetAllCommands()
        {
            return appPortal.GetAllCommands();
        }
    }
}
