namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
  /// <summary>
  /// The field keys of the plan-view material list row: each key is the name of the row property
  /// that reads and writes it, and the name the report definitions bind to.
  /// </summary>
  public static class PlanViewMaterialListPropertyNames
  {
    public const string PlotID = "PlotID";
    public const string Length = "Length";
    public const string Product = "Product";
    public const string Plies = "Plies";
    public const string ListPrice = "ListPrice";
    public const string TotalPrice = "TotalPrice";
    public const string Bundle = "Bundle";
    public const string OpeningLabel = "OpeningLabel";
    public const string Height = "Height";
    public const string PanelThickness = "PanelThickness";
    public const string StudSize = "StudSize";
    public const string LoadBearing = "LoadBearing";
    public const string Sheathing = "Sheathing";
    public const string Header = "Header";
    public const string Quantity = "Quantity";
    public const string Width = "Width";
    public const string DoorSwing = "DoorSwing";
    public const string HeaderHeight = "HeaderHeight";
    public const string HeaderMaterial = "HeaderMaterial";
    public const string KingStud = "KingStud";
    public const string Trimmers = "Trimmers";
    public const string Manufacturer = "Manufacturer";
    public const string LormenixEquivalent = "LormenixEquivalent";
    public const string FaceNails = "FaceNails";
    public const string TopNails = "TopNails";
    public const string MemberNails = "MemberNails";
    public const string Skew = "Skew";
    public const string Slope = "Slope";
    public const string SupportingMaterial = "SupportingMaterial";
    public const string BackerBlocks = "BackerBlocks";
    public const string SupportedMaterial = "SupportedMaterial";
    public const string WebStiffeners = "WebStiffeners";
    public const string Location = "Location";
    public const string Face = "Face";
    public const string ChordType = "ChordType";
    public const string HideTotalPrice = "HideTotalPrice";
    public const string HideListPrice = "HideListPrice";
    public const string Level = "Level";
    public const string ListName = "ListName";
    public const string PanelLength = "PanelLength";
    public const string PanelHeight = "PanelHeight";
    public const string PanelLabel = "PanelLabel";
    public const string LevelSortNumber = "LevelSortNumber";
    public const string MaterialListSortNumber = "MaterialListSortNumber";
    public const string MaterialUserDefined = "MaterialUserDefined";
    public const string ConnectorUserDefined = "ConnectorUserDefined";
    public const string EstimateName = "EstimateName";
    public const string EstimateSelection = "EstimateSelection";
    public const string EstimateFormula = "EstimateFormula";
    public const string EstimateCalculation = "EstimateCalculation";
    public const string EstimateMbaItem = "EstimateMbaItem";
    public const string Attachment = "Attachment";
    public const string ShowEstimateMbaItem = "ShowEstimateMbaItem";
    public const string Flange = "Flange";
    public const string MaterialCosting_UnitByPrice = "MaterialCosting_UnitByPrice";
    public const string MaterialCosting_UnitByCost = "MaterialCosting_UnitByCost";
    public const string MaterialCosting_TotalByCost = "MaterialCosting_TotalByCost";
    public const string MaterialCosting_TotalByPrice = "MaterialCosting_TotalByPrice";
    public const string PartCode = "PartCode";
    public const string HoleScheduleMemberLabel = "HoleScheduleMemberLabel";
    public const string HoleScheduleDisplayQuantity = "HoleScheduleDisplayQuantity";
    public const string HoleScheduleObstruction = "HoleScheduleObstruction";
    public const string HoleScheduleShape = "HoleScheduleShape";
    public const string HoleScheduleWidth = "HoleScheduleWidth";
    public const string HoleScheduleHeight = "HoleScheduleHeight";
    public const string HoleScheduleStartDistance = "HoleScheduleStartDistance";
    public const string HoleScheduleTopDistance = "HoleScheduleTopDistance";
    public const string FabricationType = "FabricationType";
  }
}
