namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Interface for the Configure Report Group UC
    /// </summary>
    public interface IReportGroupConfigurationUC
    {
        /// <summary>
        /// View Model for the Configure Report Group Tab
        /// </summary>
        ReportGroupConfigurationUCViewModel ViewModel { get; set; }

    }
}
