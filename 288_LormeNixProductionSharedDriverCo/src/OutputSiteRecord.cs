namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Holds the list of site names for an assembly.
  /// </summary>
  [Serializable]
  public class OutputSiteRecord : IOutputSiteRecord
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputSiteRecord() 
    {
    }

    /// <summary>
    /// Constructs an OutputSite by copying the parameters of another one.
    /// </summary>
    /// <param name="siteRecord">An <see cref="OutputSiteRecord"/>.</param>
    public OutputSiteRecord(OutputSiteRecord siteRecord)
    {
      SiteList = siteRecord.SiteList;
    }

    #endregion Constructor

    #region Properties

    public IEnumerable<string> SiteList { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="IOutputSiteRecord"/>.</returns>
    public IOutputSiteRecord Clone()
    {
      // Returns IOutputSiteRecord rather than IOutputAssemblyFeature, so this record is not cloned
      // through the assembly feature path.
      return new OutputSiteRecord(this);
    }
  }
}
