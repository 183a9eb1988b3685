using System;

namespace Daldaren.Shared
{
    public partial class CommandArray
    {
        /// <summary>
        /// The command of the id in the array or, depth first, among its sub-commands; null when
        /// there is none (part 020's handlers look up their own commands).
        /// </summary>
        public Command FindID(int commandID)
        {
            foreach (Command command in List)
            {
                if (command == null)
                    continue;
                if (command.CommandID == commandID)
                    return command;
                Command found = command.SubCommands.FindID(commandID);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The command of the identity (its definition's guid) in the array or among its
        /// sub-commands; null when there is none or the guid is empty.
        /// </summary>
        public Command FindID(Guid uniqueID)
        {
            if (uniqueID == Guid.Empty)
                return null;
            foreach (Command command in List)
            {
                if (command == null)
                    continue;
                if (command.UniqueID == uniqueID)
                    return command;
                Command found = command.SubCommands.FindID(uniqueID);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
