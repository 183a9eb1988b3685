namespace LormeNix.DisplayProperties.Services
{
    /// <summary>
    /// The object that the display properties report for (DisplayPropertiesBase.ReportingObject).
    /// </summary>
    public interface IReportablePropertiesObject
    {
    }
}
