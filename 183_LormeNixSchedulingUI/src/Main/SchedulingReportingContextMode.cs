/*
 * Types the controller's ReportingContextMode; None comes first, so it is the default value of
 * this enum.
 */
namespace LormeNix.Scheduling.UI.Main
{
    public enum SchedulingReportingContextMode
    {
        None,
        Scheduled,
        Unscheduled,
    }
}
