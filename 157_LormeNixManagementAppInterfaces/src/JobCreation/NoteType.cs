namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    /// <summary>
    /// Unknown = 0 is the default value for a note that has no type.
    /// </summary>
    public enum NoteType
    {
        Unknown = 0,
        Summary = 1,
        Delivery = 2
    }
}
