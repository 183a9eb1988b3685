/*
 * Runs a scheduled event given by name.
 */
namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IScheduleEventAppAPI
    {
        void RunScheduledEvent(string scheduledEventName);

    }
}
