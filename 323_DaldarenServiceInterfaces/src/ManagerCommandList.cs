using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The commands a manager runs, found by their command number.
    /// </summary>
    public class ManagerCommandList
    {
        private readonly Dictionary<int, BaseCommand> commands = new Dictionary<int, BaseCommand>();

        /// <summary>
        /// Adds the command; a later command of the same number replaces the earlier.
        /// </summary>
        public void Add(BaseCommand command)
        {
            commands[command.CommandID] = command;
        }

        public bool ContainsCommand(int commandID)
        {
            return commands.ContainsKey(commandID);
        }

        /// <summary>
        /// The command of the number, or null when the list holds none.
        /// </summary>
        public BaseCommand GetCommand(int commandID)
        {
            BaseCommand command;
            return commands.TryGetValue(commandID, out command) ? command : null;
        }
    }
}
