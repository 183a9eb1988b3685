/*
 * Lists the kinds of action a user-defined command can run.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    public enum UserDefinedAction
    {
        ExecuteDataMover = 0,
    }
}
