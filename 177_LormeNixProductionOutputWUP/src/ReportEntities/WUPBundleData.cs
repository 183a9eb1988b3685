using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.WUP.ReportEntities
{
  /// <summary>
  /// Bundle Data
  /// </summary>
  public class WUPBundleData
  {
    private readonly string _bundleName;
    private readonly int _bundleRow;
    private readonly int _bundlePosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="WUPBundleData"/> class.
    /// </summary>
    /// <param name="panelRecord">The panel record.</param>
    public WUPBundleData(IOutputWallPanelRecord panelRecord)
    {
      // Records without bundle data fall into the "Unbundled" bundle with row and position 0; the
      // reporting code skips bundle info for that name.
      if(panelRecord is IOutputWallPanelBundleDataRecord record)
      {
        _bundleName = record.BundleName;
        _bundleRow = record.BundleRow;
        _bundlePosition = record.BundlePosition;
      }
      else
      {
        // This name must stay in step with the "Unbundled" check used when building bundle
        // reports.
        _bundleName = "Unbundled";
      }
    }

    /// <summary>
    /// Gets the name of the bundle.
    /// </summary>
    /// <value>The name of the Bundle.</value>
    public string BundleName
    {
      get { return _bundleName; }
    }

    /// <summary>
    /// Gets the bundle row.
    /// </summary>
    /// <value>The bundle row.</value>
    public int BundleRow
    {
      get { return _bundleRow; }
    }

    /// <summary>
    /// Gets the bundle position number.
    /// </summary>
    /// <value>The bundle position number.</value>
    public int BundlePosition
    {
      get { return _bundlePosition; }
    }
  }
}
