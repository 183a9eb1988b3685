using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Process-wide static caches, shared by every caller and never cleared. Enum names map to
    /// command GUIDs and GUIDs map to Command objects. The overloads without a view router only
    /// read the caches and fail on anything not yet mapped.
    /// </summary>
    public static class CommandHelper
    {
        private static Dictionary<Enum, Guid> commandNameCache = new Dictionary<Enum, Guid>();
        private static Dictionary<Guid, Command> commandCache = new Dictionary<Guid, Command>();

        /// <summary>
        /// This method takes a command name and if the cache doesn't have it, runs the command to get the command to run
        /// All commands created here run off the null view, Which are basic commands only and not invalid in any view.
        /// </summary>
        /// <param name="commandID">The command Id for the command to run</param>
        /// <param name="errorMessage">The error if we are not able to get a command or it returns before returning a command.</param>
        /// <returns>A command if it can be found</returns>
        public static Command GetCommand(Guid commandID, out string errorMessage)
        {
            errorMessage = string.Empty;
            // This lookup-only overload never queries the application; an unmapped ID returns null
            // with an error.
            if (!commandCache.ContainsKey(commandID))
            {
                errorMessage =
                    $"CommandID {commandID} is not mapped yet. Use GetCommand(Guid, IViewRouter, IAppPortal) if you are not sure a command has been mapped.";
                return null;
            }

            return commandCache[commandID];
        }

        /// <summary>
        /// This method takes a command name and if the cache doesn't have it, runs the command to get the command to run
        /// All commands created here run off the null view, Which are basic commands only and not invalid in any view.
        /// </summary>
        /// <param name="commandID">The command Id for the command to run</param>
        /// <param name="errorMessage">The error if we are not able to get a command or it returns before returning a command.</param>
        /// <param name="viewRouter">The executing view context to run the callers of IAppPortal from.</param>
        /// <param name="appPortal">The appPortal needed to get commands</param>
        /// <returns>A command if it can be found</returns>
        public static Command GetCommand(Guid commandID, out string errorMessage, IViewRouter viewRouter, IAppPortal appPortal)
        {
            // Make sure the view is active so we dont trip the dialog about trying to close views... we could need this in the future.
            viewRouter.Activate();
            errorMessage = string.Empty;
            if (!commandCache.ContainsKey(commandID))
            {
                // A GUID is cached only when the application resolves it. A failed lookup is not
                // cached, so it is tried again next time.
                if(appPortal.TryGetCommandFromGuid(commandID, viewRouter, out var command))
                {
                    commandCache.Add(commandID, command);
                }
                else
                {
                    errorMessage = $"Unable to find the command with {commandID} CommandId";
                    return null;
                }
            }

            return commandCache[commandID];
        }

        /// <summary>
        /// This method takes a command guid and if the cache doesn't have it, runs the command to get the command to run
        /// All commands created here run off the null view, Which are basic commands only and not invalid in any view.
        /// </summary>
        /// <param name="commandName">The command name for the command to run</param>
        /// <param name="errorMessage">The error if we are not able to get a command or it returns before returning a command.</param>
        /// <returns>A command if it can be found</returns>
        public static Command GetCommand(Enum commandName, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Get the guid to search the command system for the command
            if (!commandNameCache.ContainsKey(commandName))
            {
                errorMessage =
                    $"CommandID {commandName} is not mapped yet. Use GetCommand(string, IViewRouter, IAppPortal) if you are not sure a command has been mapped.";
                return null;
            }

            // The cached GUID goes through the lookup-only overload, which also fails when only
            // the name was mapped.
            return GetCommand(commandNameCache[commandName], out errorMessage);
        }

        /// <summary>
        /// This method takes a command guid and if the cache doesn't have it, runs the command to get the command to run
        /// All commands created here run off the null view, Which are basic commands only and not invalid in any view.
        /// </summary>
        /// <param name="commandName">The command name for the command to run</param>
        /// <param name="errorMessage">The error if we are not able to get a command or it returns before returning a command.</param>
        /// <param name="viewRouter">The executing view context to run the callers of IAppPortal from.</param>
        /// <param name="appPortal">The appPortal needed to get commands</param>
        /// <returns>A command if it can be found</returns>
        public static Command GetCommand(Enum commandName, out string errorMessage, IViewRouter viewRouter, IAppPortal appPortal)
        {
            // Make sure the view is active so we dont trip the dialog about trying to close views... we could need this in the future.
            viewRouter.Activate();
            errorMessage = string.Empty;
            // Get the guid to search the command system for the command
            if (!commandNameCache.ContainsKey(commandName))
            {
                // A null view router asks for commands with ViewType.None. The Activate call
                // above, however, already needs a non-null view router.
                UICommandArgs commandArgs = new UICommandArgs(viewRouter?.ViewType ?? ViewType.None, false);
                appPortal.UICommands(commandArgs, viewRouter);

                // Duplicate nodes for one command are collapsed by UniqueID, so the same command
                // reached through several menus counts once.
                var commands = commandArgs.AllCommands.GetValidCommandNodes().Where(c =>
                        Equals(c.DisplayNameID, commandName))
                    // cannot use distinct alone, as it only (i) deals in-memory anyway and (ii) does not de-dupe reference types
                    .GroupBy(c => c.UniqueID).Select(c => @c.First());

                // This is a "require that we have the right number of commands left" if we found NO commands or found too many of the GUIDS we put in we should reject it.
                if (commands.Count() == 1)
                {
                    // The name is mapped only when exactly one distinct command matches; zero
                    // matches or several leave the caches unchanged. The command is stored here as
                    // well, so the GUID lookup below finds it without asking the application
                    // again.
                    commandNameCache.Add(commands.First().DisplayNameID, commands.First().UniqueID);
                    commandCache[commands.First().UniqueID] = commands.First();
                }
                else
                {
                    errorMessage = $"Found {commands.Count()} commands matching the name {commandName}";
                    return null;
                }
            }

            return GetCommand(commandNameCache[commandName], out errorMessage, viewRouter, appPortal);
        }

        /// <summary>
        /// This will evaluate a guid to determine if it is associated with a command that opens a job file.
        /// </summary>
        /// <param name="cmdId">The guid to test if it is an association with one of those commands</param>
        /// <returns>True if the guid is one of those known commands. False otherwise.</returns>
        public static bool IsJobOpenCommand(this Guid cmdId) => cmdId == Constants.OpenFile_ID || cmdId == Constants.OpenTMDLFile_ID;
        
    }
}
