using LormeNix.Reporting.ReportEngine.Schemes;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
  /// <summary>
  /// Scheme-specific datastore that provides the appropriate RDLX template for a given output report id
  /// </summary>
  public interface ISchemeDataConnector<TScheme, TOutputReport, TDeliveryTarget> : IDataConnector
      where TScheme : class, IOutputScheme<TOutputReport, TDeliveryTarget>
      where TOutputReport : class, IOutputReport<TDeliveryTarget>
      where TDeliveryTarget : class, IDeliveryDefinition
  {
    /// <summary>
    /// Scheme is read-only. The output report within it is chosen by setting CurrentOutputReportId.
    /// </summary>
    TScheme Scheme { get; }

    System.Guid CurrentOutputReportId { set; get; }
  }
}
