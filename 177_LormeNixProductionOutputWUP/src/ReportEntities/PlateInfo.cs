using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.ReportEntities
{
  /// <summary>
  /// Plate Info
  /// </summary>
  public class PlateInfo
  {
    /// <summary>
    /// Lengths below are in external inch units when built from a component; the five-value
    /// constructor takes them as given.
    /// </summary>
    private string _plateType;
    private double _plateThickness;
	  private double _plateWidth;
	  private double _plateLength;
    /// <summary>
    /// Actual length is the cut length and is set only by the component constructor; the five-value
    /// constructor leaves it at 0.
    /// </summary>
    private double _plateActualLength;
    private string _panelId;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlateInfo"/> class.
    /// </summary>
    public PlateInfo()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PlateInfo"/> class.
    /// </summary>
    /// <param name="panelId">The panel name.</param>
    /// <param name="plateType">Type of the plate.</param>
    /// <param name="plateLength">Length of the plate.</param>
    /// <param name="plateThickness">The plate thickness.</param>
    /// <param name="plateWidth">Width of the plate.</param>
    public PlateInfo(string panelId, string plateType, double plateLength, double plateThickness, double plateWidth)
    {
      // This constructor does no unit conversion, so callers must pass values already in the
      // report units.
      _panelId = panelId;
      _plateType = plateType;
      _plateLength = plateLength;
      _plateThickness = plateThickness;
      _plateWidth = plateWidth;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PlateInfo"/> class.
    /// </summary>
    /// <param name="panelId">The panel name.</param>
    /// <param name="plate">The plate.</param>
    public PlateInfo(string panelId, WUPComponent plate)
	  {
      _plateType = plate.MaterialName;
      // Nominal sizes, not measured ones, are reported, so two plates of one lumber size compare
      // equal even if their actual sections differ.
      _plateThickness = OutputUnits.GetExternalValue(plate.NominalThickness, Foundation.Units.LengthMeasurementUnit.Inch);
      _plateWidth = OutputUnits.GetExternalValue(plate.NominalWidth, Foundation.Units.LengthMeasurementUnit.Inch);
      // PlateLength is the stock length the plate is cut from, while PlateActualLength below is
      // the cut length.
      _plateLength = OutputUnits.GetExternalValue(plate.StockLength, Foundation.Units.LengthMeasurementUnit.Inch);
      _plateActualLength = OutputUnits.GetExternalValue(plate.Length, Foundation.Units.LengthMeasurementUnit.Inch);
      _panelId = panelId;
    }

    /// <summary>
    /// Gets or sets the type of the plate.
    /// </summary>
    /// <value>The type of the plate.</value>
    public string PlateType
    {
      get { return _plateType; }
      set { _plateType = value; }
    }

    /// <summary>
    /// Gets or sets the plate thickness.
    /// </summary>
    /// <value>The plate thickness.</value>
    public double PlateThickness
    {
      get { return _plateThickness; }
      set { _plateThickness = value; }
    }

    /// <summary>
    /// Gets or sets the width of the plate.
    /// </summary>
    /// <value>The width of the plate.</value>
    public double PlateWidth
    {
      get { return _plateWidth; }
      set { _plateWidth = value; }
    }

    /// <summary>
    /// Gets or sets the length of the plate.
    /// </summary>
    /// <value>The length of the plate.</value>
    public double PlateLength
    {
      get { return _plateLength; }
      set { _plateLength = value; }
    }

    /// <summary>
    /// Gets or sets the actual length of the plate.
    /// </summary>
    /// <value>The actual length of the plate.</value>
    public double PlateActualLength
    {
      get { return _plateActualLength; }
      set { _plateActualLength = value; }
    }

    /// <summary>
    /// Gets or sets the panel id.
    /// </summary>
    /// <value>The panel id.</value>
    public string PanelId
    {
      get { return _panelId; }
      set { _panelId = value; }
    }
    
    /// <summary>
    /// Determines whether the specified plate information is the same.
    /// </summary>
    /// <param name="plateInfo">The plate information.</param>
    /// <returns><c>true</c> if the specified plate information is the same; otherwise, <c>false</c>.</returns>
    public bool IsEqual(PlateInfo plateInfo)
    {
      // Plates match on type, stock length, thickness and width within the distance tolerance;
      // panel id and actual length are ignored, so plates cut to different lengths from the same
      // stock are equal. The argument must not be null.
      return PlateType == plateInfo.PlateType
               && NumericComparisonHelper.IsEqual(PlateLength, plateInfo.PlateLength, (double)Tolerance.Distance)
               &&
               NumericComparisonHelper.IsEqual(PlateThickness, plateInfo.PlateThickness, (double)Tolerance.Distance)
               &&
               NumericComparisonHelper.IsEqual(PlateWidth, plateInfo.PlateWidth, (double)Tolerance.Distance);
    }
  }
}
