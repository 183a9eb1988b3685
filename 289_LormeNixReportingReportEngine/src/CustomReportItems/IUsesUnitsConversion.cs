using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Describes the external API of a CRI that wishes to consume
  /// the units conversion logic encapsulated by ICriUnitsService
  /// </summary>
  public interface IUsesUnitsConversion
  {
    /// <summary>
    /// Receives the units service the item uses for conversions.
    /// </summary>
    void AcquireCriUnitsService(ICriUnitsService criUnitsService);
  }
}
