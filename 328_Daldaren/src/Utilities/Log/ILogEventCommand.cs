/*
 * Log event that adds a CommandTimeType and the command's name.
 */
namespace Daldaren.Utilities.Log
{
    public interface ILogEventCommand : ILogEvent
    {
        CommandTimeType CommandType { get; }
        string CommandName { get; }
    }
}
