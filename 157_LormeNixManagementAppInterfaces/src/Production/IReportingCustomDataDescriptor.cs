namespace LormeNix.ManagementApp.Interfaces.Production
{
    /// <summary>
    /// One row of a custom reporting data set; its values are read through the public properties
    /// of the set's data type.
    /// </summary>
    public interface IReportingCustomDataDescriptor
    {
    }
}
