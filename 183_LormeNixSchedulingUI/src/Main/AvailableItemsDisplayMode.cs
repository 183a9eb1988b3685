/*
 * Selects which entries the available-items display lists, unscheduled or scheduled; it types the
 * controller's InitialAvailableItemsDisplayMode.
 */
namespace LormeNix.Scheduling.UI.Main
{
    public enum AvailableItemsDisplayMode
    {
        Unscheduled,
        Scheduled,
    }
}
