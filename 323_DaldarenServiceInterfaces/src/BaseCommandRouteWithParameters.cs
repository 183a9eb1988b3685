using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class BaseCommand
    {
        /// <summary>
        /// Starts the command the manager routes to it, with the command's parameters (parts 210 and
        /// 212 read them); a command that needs none starts as under RouteCommand(viewType).
        /// </summary>
        public virtual bool RouteCommand(Command command, ViewType viewType)
        {
            return RouteCommand(viewType);
        }
    }
}
