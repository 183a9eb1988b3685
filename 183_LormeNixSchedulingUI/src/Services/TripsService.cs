namespace LormeNix.Scheduling.UI.Services
{
    /// <summary>
    /// The trips service the scheduling controller offers (ISchedulingController.TripsService). No
    /// file reads a member of it yet: the declaration only, its members to be written with their callers.
    /// </summary>
    public sealed class TripsService
    {
    }
}
