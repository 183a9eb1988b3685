namespace LormeNix.Reporting.UI.Interfaces
{
    /// <summary>
    /// Defines an interface for a (client) mechanism to support dual mode operation using the secondary viewer host.
    /// </summary>
    public interface ISetReportingDualMode
    {
        /// <summary>
        /// This property indicates whether the current data provider supports operation in the secondary data
        /// viewer. If true, then the AlternateProgramsPath property will be populated with the reference path.
        /// </summary>
        bool UseSecondaryViewerApplication { get; }

        /// <summary>
        /// This property is populated when the secondary viewer application should be utilised. 
        /// </summary>
        string AlternateProgramsPath { get; }

        /// <summary>
        /// This property is populated when the secondary viewer application should be utilised, to specify the
        /// configuration type to the secondary viewer.
        /// </summary>
        string AlternateConfigCode { get; }

        /// <summary>
        /// The selection manager calls this to obtain data context information and rules specific to this
        /// secondary data viewer.
        /// </summary>
        /// <param name="primaryDataProviderName">The primary data provider, to identify our context</param>
        /// <param name="contextString">The context string which is check prior to passing to the secondary viewer</param>
        /// <returns></returns>
        bool SupplyContextString(string primaryDataProviderName, out string contextString);
    }
}
