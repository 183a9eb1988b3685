using System;
using System.Collections.Generic;

namespace Daldaren.Shared
{
    // The program's tree of commands (ribbon layout and quick commands; part 020 builds and shows it),
    // which no part declares: written here from part 088's call, with only that member.
    public partial class CommandTree
    {
        private static readonly List<Guid> quickCommandIDs = new List<Guid>();

        /// <summary>
        /// Registers a command, by its identity, to be listed among the quick commands even when a
        /// manager makes its sub-commands anew (a parent of schemed or favourite commands); a command
        /// registered twice is listed once.
        /// </summary>
        public static void RegisterCommandForQuickCommand(Guid commandID)
        {
            lock (quickCommandIDs)
            {
                if (commandID != Guid.Empty && !quickCommandIDs.Contains(commandID))
                    quickCommandIDs.Add(commandID);
            }
        }
    }
}
