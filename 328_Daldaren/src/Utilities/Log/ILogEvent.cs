/*
 * Base log entry exposing its timestamp and its LogEventType category.
 */
namespace Daldaren.Utilities.Log
{
    public interface ILogEvent
    {
        System.DateTime LogDate { get; }
        LogEventType EventType { get; }
    }
}
