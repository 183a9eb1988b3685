namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    /// <summary>
    /// Unknown = 0 is the default value. The numbers match TrackingPointLevel.
    /// </summary>
    public enum NoteOwnerType
    {
        Unknown = 0,
        OrderTransaction = 1,
        Structure = 2
    }
}
