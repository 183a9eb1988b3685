namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  /// <summary>
  /// The element names of the EHX file (the ShopNet markup) that the part's objects write; each is
  /// the name itself, as PanelObj writes its elements ("JobID", "LevelGuid", "Label", ...).
  /// </summary>
  public static class XmlMD70aDataFormat
  {
    public const string Beam = "Beam";
    public const string Beams = "Beams";
    public const string BoardFeet = "BoardFeet";
    public const string BoardGuid = "BoardGuid";
    public const string BottomView = "BottomView";
    public const string BuildingName = "BuildingName";
    public const string Bundle = "Bundle";
    public const string BundleGuid = "BundleGuid";
    public const string BundleName = "BundleName";
    public const string Customer = "Customer";
    public const string DepthProjection = "DepthProjection";
    public const string Description = "Description";
    public const string DesignSoftware = "DesignSoftware";
    public const string DesignerPerson = "DesignerPerson";
    public const string EdgeSpacing = "EdgeSpacing";
    public const string ElevationView = "ElevationView";
    public const string EndAngle = "EndAngle";
    public const string EndBevel = "EndBevel";
    public const string EndRip = "EndRip";
    public const string FamilyMember = "FamilyMember";
    public const string FamilyMemberName = "FamilyMemberName";
    public const string FastenerEndGap = "FastenerEndGap";
    public const string Features = "Features";
    public const string FieldSpacing = "FieldSpacing";
    public const string FileDate = "FileDate";
    public const string Height = "Height";
    public const string Holes = "Holes";
    public const string IsFullSheet = "IsFullSheet";
    public const string IsLooseMember = "IsLooseMember";
    public const string Job = "Job";
    public const string JobID = "JobID";
    public const string JobPath = "JobPath";
    public const string Label = "Label";
    public const string Length = "Length";
    public const string Level = "Level";
    public const string LevelGuid = "LevelGuid";
    public const string LevelNo = "LevelNo";
    public const string LotName = "LotName";
    public const string Marking = "Marking";
    public const string Model = "Model";
    public const string OtherPanels = "OtherPanels";
    public const string PanelGuid = "PanelGuid";
    public const string PanelID = "PanelID";
    public const string PartIndex = "PartIndex";
    public const string Phase = "Phase";
    public const string Project = "Project";
    public const string RoutOpening = "RoutOpening";
    public const string ScheduleDate = "ScheduleDate";
    public const string Skew = "Skew";
    public const string Slope = "Slope";
    public const string StartAngle = "StartAngle";
    public const string StartBevel = "StartBevel";
    public const string StartRip = "StartRip";
    public const string StructureType = "StructureType";
    public const string SubAssemblyGuid = "SubAssemblyGuid";
    public const string SubAssemblyID = "SubAssemblyID";
    public const string SubAssemblyName = "SubAssemblyName";
    public const string Type = "Type";
    public const string TypeOfFastener = "TypeOfFastener";
    public const string UnitName = "UnitName";
    public const string WallEnd = "WallEnd";
    public const string Weight = "Weight";
    public const string Width = "Width";
    public const string WorkStation = "WorkStation";
    public const string XLocation = "XLocation";
    public const string YLocation = "YLocation";
    public const string ZLocation = "ZLocation";
  }
}
