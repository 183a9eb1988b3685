using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Panels;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.WUP.ReportEntities
{
  /// <summary>
  /// WUP Reporting Info
  /// </summary>
  public class WUPReportingInfo
  {
    private List<BundleInfo> _bundles; 
    private List<PlateInfo> _plates;
    private List<PlateInfo> _singleWallPlates;
    private string _jobName;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="WUPReportingInfo"/> class.
    /// </summary>
    public WUPReportingInfo()
    {
      _bundles = new List<BundleInfo>();
      _plates = new List<PlateInfo>();
      _singleWallPlates = new List<PlateInfo>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WUPReportingInfo"/> class.
    /// </summary>
    /// <param name="jobName">Name of the job.</param>
    /// <param name="mergedPanels">The merged panels.</param>
    public WUPReportingInfo(string jobName, List<WUPWallPanel> mergedPanels)
    {
      _jobName = jobName;
      _bundles = new List<BundleInfo>();
      _plates = new List<PlateInfo>();
      _singleWallPlates = new List<PlateInfo>();

      // Bundles are ordered by the digits in their name, so "B10" follows "B2"; names with no
      // digits, or null or empty names, sort last.
      foreach (var group in mergedPanels.GroupBy(p => p.Header.BundleName).OrderBy(m => GetBundleNumber(m.Key)).ToList())
      {
        // Unbundled panels get no bundle or grouped plate entries but still add their plates to
        // the single-wall list below.
        if (group.Key != "Unbundled")
        {
          var bi = new BundleInfo(group.Key, group.ToList());
          _bundles.Add(bi);
          // Bottom plates are grouped before top plates, but the final sort by stock length
          // reorders them anyway.
          _plates.AddRange(GeneratePlatesInfo(bi.Layers.Select(l => l.BottomPlateInfo)));
          _plates.AddRange(GeneratePlatesInfo(bi.Layers.Select(l => l.TopPlateInfo)));
        }

        foreach ( WUPWallPanel panel in group )
        {
          if(panel is WUPMultiWallPanel multiWallPanel)
          {
            foreach (WUPWallPanel childPanel in multiWallPanel.Panels)
            {
              // Shim plates are left out; multi-wall panels report each child's plates under the
              // child's external name rather than the merged panel's.
              _singleWallPlates.AddRange(childPanel.BottomPlates.Where(p => p.BaseRecord.MemberType != OutputMemberType.BottomPlateShim).Select(b => new PlateInfo(childPanel.NameExternal, b)));
              _singleWallPlates.AddRange(childPanel.TopPlates.Where(p => p.BaseRecord.MemberType != OutputMemberType.TopPlateShim).Select(b => new PlateInfo(childPanel.NameExternal, b)));
            }
          }
          else
          {
            _singleWallPlates.AddRange(panel.BottomPlates.Where(p => p.BaseRecord.MemberType != OutputMemberType.BottomPlateShim).Select(b => new PlateInfo(panel.NameExternal, b)));
            _singleWallPlates.AddRange(panel.TopPlates.Where(p => p.BaseRecord.MemberType != OutputMemberType.TopPlateShim).Select(b => new PlateInfo(panel.NameExternal, b)));
          }
        }
      }

      // OrderBy is stable, so plates of equal length keep the bundle and layer order in which they
      // were added.
      _plates = _plates.OrderBy(p => p.PlateLength).ToList();
      _singleWallPlates = _singleWallPlates.OrderBy(p => p.PlateActualLength).ToList();
    }

    /// <summary>
    /// Gets or sets the name of the job.
    /// </summary>
    /// <value>The name of the job.</value>
    public string JobName 
    { 
      get { return _jobName; } 
      set { _jobName = value; } 
    }

    /// <summary>
    /// Gets or sets the bundles information.
    /// </summary>
    /// <value>The bundles information.</value>
    public List<BundleInfo> Bundles
    {
      get { return _bundles; }
      set { _bundles = value; }
    }

    /// <summary>
    /// Gets or sets the plates information.
    /// </summary>
    /// <value>The plates information.</value>
    public List<PlateInfo> Plates
    {
      get { return _plates; }
      set { _plates = value; }
    }

    /// <summary>
    /// Gets or sets the single wall plates information.
    /// </summary>
    /// <value>The single wall plates information.</value>
    public List<PlateInfo> SingleWallPlates
    {
      get { return _singleWallPlates; }
      set { _singleWallPlates = value; }
    }

    private static int GetBundleNumber(string bundleName)
    {
      if (string.IsNullOrEmpty(bundleName))
      {
        // int.MaxValue pushes names without a usable number to the end of the bundle order.
        return int.MaxValue;
      }

      int number;
      // All digits are joined, so "B1-2" parses as 12; a digit run too long for an int fails to
      // parse and also sorts last.
      return int.TryParse(new string(bundleName.Where(char.IsDigit).ToArray()), out number) ? number : int.MaxValue;
    }

    private List<PlateInfo> GeneratePlatesInfo(IEnumerable<PlateInfo> plates)
    {
      var generatedPlates = new List<PlateInfo>();
      var groupedPlates = new List<PlateInfo>();
      foreach (var plate in plates)
      {
        if (groupedPlates.Any(g => plate.IsEqual(g)))
        {
          continue;
        }

        groupedPlates.Add(plate);
        // Each set of equal plates gets one entry, made from its first plate, listing every equal
        // plate's panel id. With three equal plates from P1, P2, P3 there is one entry with ids
        // "P1 P2 P3". The search is quadratic in the number of layers.
        var panelIds = plates.Where(p => p.IsEqual(plate)).Select(p => p.PanelId).ToList();

        generatedPlates.Add(new PlateInfo(string.Join(" ", panelIds), plate.PlateType, plate.PlateLength, plate.PlateThickness, plate.PlateWidth));
      }

      return generatedPlates;
    }
  }
}
