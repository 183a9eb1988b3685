/*
 * Turns each row of a workbook's properties tab into an engineering-properties record for wood
 * sheet material. The spreadsheet base class reads the workbook and calls CreateItem once per row
 * of the tab named by EngPropsTabName, which is "Properties" because this class does not override
 * it. CreateItem reads the row's columns with invariant culture into a SheetModelingProperties
 * object. It then serializes that object to XML and wraps it together with the row's design code
 * and material id.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using System;
  using System.Data;
  using System.Globalization;

  using LormeNix.EngineeringInterfaces;
  using LormeNix.MaterialManagement.BusinessInterfaces;

  [SupportsMaterialClassTypes(MaterialClassType.WoodSheetMaterial)]
  public sealed class SheetModelingPropertiesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet
  {
    #region Overrides
    public override MaterialClassType? PropertyType => MaterialClassType.WoodSheetMaterial;

    /// <summary>
    /// Names the workbook this builder reads; the spreadsheet base class declares this member
    /// abstract, so each builder must name its own source.
    /// </summary>
    public override string SourceString => "SheetModelingNA.xlsx";

    public override string Description => $"North America Sheet Modeling properties";

    /// <summary>
    /// Each column named below must exist in the table, or the indexer throws. An empty cell in a
    /// numeric column makes Convert throw, which fails the whole import, while an empty string
    /// column yields an empty string. Invariant culture means a text cell "1.5" parses as 1.5
    /// whatever the machine's regional settings.
    /// </summary>
    protected override IEngineeringPropertiesData CreateItem(DataSet dataset, DataRow dr)
    {
      var roofSpanRating = Convert.ToSingle(dr["RoofSpanRating"], CultureInfo.InvariantCulture);
      var floorSpanRating = Convert.ToSingle(dr["FloorSpanRating"], CultureInfo.InvariantCulture);
      var gradeDesignation = Convert.ToString(dr["GradeDesignation"], CultureInfo.InvariantCulture);
      var groupNumber = Convert.ToInt32(dr["GroupNumber"], CultureInfo.InvariantCulture);
      var panelGrade = Convert.ToString(dr["PanelGrade"], CultureInfo.InvariantCulture);
      var bondClassification = Convert.ToInt32(dr["BondClassification"], CultureInfo.InvariantCulture);
      var gradeStressLevel = Convert.ToInt32(dr["GradeStressLevel"], CultureInfo.InvariantCulture);
      var sandingStatus = Convert.ToInt32(dr["SandingStatus"], CultureInfo.InvariantCulture);
      var edgeType = Convert.ToInt32(dr["EdgeType"], CultureInfo.InvariantCulture);
      var waterResistantFlag = Convert.ToInt32(dr["WaterResistantFlag"], CultureInfo.InvariantCulture);
      var typeXFlag = Convert.ToInt32(dr["TypeXFlag"], CultureInfo.InvariantCulture);
      var foilBackFlag = Convert.ToInt32(dr["FoilBackFlag"], CultureInfo.InvariantCulture);
      var sagResistantFlag = Convert.ToInt32(dr["SagResistantFlag"], CultureInfo.InvariantCulture);
      var exteriorFlag = Convert.ToInt32(dr["ExteriorFlag"], CultureInfo.InvariantCulture);
      var stretchWallBoardFlag = Convert.ToInt32(dr["StretchWallBoardFlag"], CultureInfo.InvariantCulture);
      var abuseResistantFlag = Convert.ToInt32(dr["AbuseResistantFlag"], CultureInfo.InvariantCulture);
      var modeledThickness = Convert.ToSingle(dr["ModeledThickness"], CultureInfo.InvariantCulture);
      var partiallySupportedPostLoadLimit = Convert.ToInt32(dr["PartiallySupportedPostLoadLimit"], CultureInfo.InvariantCulture);

      // The flags and codes are kept as the plain integers read from the sheet; no mapping to
      // enums happens here.
      var shp = new SheetModelingProperties
      {
        RoofSpanRating = roofSpanRating,
        FloorSpanRating = floorSpanRating,
        GradeDesignation = gradeDesignation,
        GroupNumber = groupNumber,
        PanelGrade = panelGrade,
        BondClassification = bondClassification,
        GradeStressLevel = gradeStressLevel,
        SandingStatus = sandingStatus,
        EdgeType = edgeType,
        WaterResistantFlag = waterResistantFlag,
        TypeXFlag = typeXFlag,
        FoilBackFlag = foilBackFlag,
        SagResistantFlag = sagResistantFlag,
        ExteriorFlag = exteriorFlag,
        StretchWallBoardFlag = stretchWallBoardFlag,
        AbuseResistantFlag = abuseResistantFlag,
        ModeledThickness = modeledThickness,
        PartiallySupportedPostLoadLimit = partiallySupportedPostLoadLimit
      };

      // The integer is cast straight to DesignStandard, so a number with no named member passes
      // through unchanged.
      var designCode = Convert.ToInt32(dr["DesignCode"], CultureInfo.InvariantCulture);
      // The column is named MaterialsId and must hold GUID text; new Guid throws a FormatException
      // on anything else, including the empty string that an empty cell converts to.
      var materialId = Convert.ToString(dr["MaterialsId"], CultureInfo.InvariantCulture);

      // ToXml returns the XML and hands back the serialized type name through its out parameter,
      // so both fields describe the same object.
      var epd = new EngineeringPropertiesData
      {
        DesignCode = (DesignStandard)designCode,
        MaterialId = new Guid(materialId),
        DesignValuesXml = shp.ToXml(out var designValuesTypeName),
        DesignValuesTypeName = designValuesTypeName,
        DesignableTypes = shp.DesignableTypes
      };

      return epd;
    }
    #endregion Overrides

  }
}
