using System.Linq;
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.Panels;
using LormeNix.ProductionShared.Geometry;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.WUP.ReportEntities
{
  /// <summary>
  /// Class Layer Information
  /// </summary>
  public class LayerInfo
  {
    private int _layerNumber; 
    private PlateInfo _bottomPlateInfo = new PlateInfo(); 
    private PlateInfo _topPlateInfo = new PlateInfo();
    private string _singlePanels;
    private string _layerMultiWall;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="LayerInfo"/> class.
    /// </summary>
    public LayerInfo()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerInfo"/> class.
    /// </summary>
    /// <param name="panel">The panel.</param>
    public LayerInfo(WUPWallPanel panel)
    {
      // The layer number is the panel's bundle row, so panels from an unbundled record land on
      // layer 0.
      _layerNumber = panel.BundleData.BundleRow;

      // A multi-wall lists every child panel's external name, comma separated; a single panel
      // lists only its own name.
      if (panel is WUPMultiWallPanel multiWallPanel)
      {
        _singlePanels = string.Join(", ", multiWallPanel.Panels.Select(p => p.NameExternal));
      }
      else
      {
        _singlePanels = panel.NameExternal;
      }

      _layerMultiWall = panel.FileName;

      // Only the first plate flagged as touching studs is reported; if none is flagged the empty
      // default PlateInfo from the field initialiser is kept, so the property is never null.
      WUPPlateComponent bottomPlate = panel.BottomPlates.FirstOrDefault(p => p.IsTouchStud);
      if (bottomPlate != null)
      {
        // The panel id comes from the header element name, not the external name used for
        // SinglePanels.
        _bottomPlateInfo = new PlateInfo(panel.Header.ElementName, bottomPlate);
      }

      // Same rule as the bottom plate: first stud-touching top plate, or the empty default.
      WUPPlateComponent topPlate = panel.TopPlates.FirstOrDefault(p => p.IsTouchStud);
      if (topPlate != null)
      {
        _topPlateInfo = new PlateInfo(panel.Header.ElementName, topPlate);
      }
    }

    /// <summary>
    /// Gets or sets the layer number.
    /// </summary>
    /// <value>The layer number.</value>
    public int LayerNumber
    {
      get { return _layerNumber; }
      set { _layerNumber = value; }
    }

    /// <summary>
    /// Gets or sets the single panels.
    /// </summary>
    /// <value>The single panels.</value>
    public string SinglePanels
    {
      get { return _singlePanels; }
      set { _singlePanels = value; }
    }

    /// <summary>
    /// Gets or sets the layer multi wall name.
    /// </summary>
    /// <value>The layer multi wall name.</value>
    public string LayerMultiWall
    { 
      get { return _layerMultiWall; } 
      set { _layerMultiWall = value; }
    }

    /// <summary>
    /// Gets or sets the bottom plate information.
    /// </summary>
    /// <value>The bottom plate information.</value>
    [XmlElement(ElementName = "BottomPlateInfo")]
    public PlateInfo BottomPlateInfo
    {
      get { return _bottomPlateInfo; }
      set { _bottomPlateInfo = value; }
    }

    /// <summary>
    /// Gets or sets the top plate information.
    /// </summary>
    /// <value>The top plate information.</value>
    [XmlElement(ElementName = "TopPlateInfo")]
    public PlateInfo TopPlateInfo
    {
      get { return _topPlateInfo; }
      set { _topPlateInfo = value; }
    }
  }
}
