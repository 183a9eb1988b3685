namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    /// <summary>
    /// Members have no explicit values, so their order gives their numbers.
    /// </summary>
    public enum UDFLevel
    {
        OrderTransaction,
        Structure,
        Project
    }
}
