/*
 * Scheduling permissions numbered 0 to 2, and their single functional area, Scheduling at 0.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.SecurityLogic
{
    public enum SchedulingPermission
    {
        Scheduling = 0,
        CalendarRefreshRate = 1,
        SchedulingCapacity = 2,
    }

    public enum SchedulingFunctionalArea
    {
        Scheduling = 0,
    }
}
