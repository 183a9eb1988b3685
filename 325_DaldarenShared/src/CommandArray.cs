using System.Collections.Generic;

namespace Daldaren.Shared
{
    // The command array as part 020's window list and menus use it: a list of commands they sort,
    // return and take commands out of (written from their callers; no part declares them).
    public partial class CommandArray : IEnumerable<Command>
    {
        /// <summary>
        /// Takes the command out of the array (its sub-commands go with it); nothing happens when it
        /// is not in the array.
        /// </summary>
        public void Remove(Command command)
        {
            if (List.Contains(command))
                List.Remove(command);
        }

        IEnumerator<Command> IEnumerable<Command>.GetEnumerator()
        {
            foreach (Command command in List)
                yield return command;
        }
    }
}
