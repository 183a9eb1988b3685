using System;

// The commands a program command handler owns, and looking a command up in an array by its id
// or identity (part 020's local command handlers; written from their callers, no part declares
// them).
namespace Daldaren.Shared
{
    public partial class CommandArray
    {
        /// <summary>
        /// The command of the id among the array's commands and their sub-commands, or null.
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
        /// The command of the identity among the array's commands and their sub-commands, or null.
        /// </summary>
        public Command FindID(Guid uniqueID)
        {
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

    public abstract partial class LocalCommandHandlerBase
    {
        /// <summary>
        /// The commands the handler owns (it adds them as it is set up; the program shows them).
        /// </summary>
        public CommandArray AllValidCommands { get; } = new CommandArray();
    }
}
