/*
 * Maps a user-defined command record's Action to a concrete command, passing the record and
 * handler unchanged to the command's constructor.
 */
using System;
using Daldaren.EntityManager;
using Daldaren.Shared.Properties.UserDefinedCommand;
using Daldaren.ServiceInterfaces.ApplicationUI;

namespace Daldaren.ServiceInterfaces.UserDefinedCommand
{
    public static class UserDefinedCommandFactory
    {
        public static BaseCommand GetUserDefinedComamnd(UserDefinedCommandInfo info, IFileCommandHandler handler)
        {
            switch(info.Action)
            {
                case UserDefinedAction.ExecuteDataMover:
                    return new DataMoverUserDefinedCommand(info, handler);
                // Any action other than ExecuteDataMover yields null, so callers can receive no
                // command.
                default:
                    return null;
            }
        }
    }
}
