/*
 * Describes the Material report dataset to whatever consumes IDataSetCreator. It supplies a flat
 * list of typed columns with default values, the table-level and row-level interface types it
 * relies on, and its query parameters. It also gives ID values for the display name, description
 * and category, plus a licence check and a visibility flag. The class has no fields, so every
 * member rebuilds or recomputes its answer on each access, and the members can be read in any
 * order. GetDataSetItems and the list-returning properties each hand back a new list per call, so
 * a caller that edits one result does not change what the next call returns.
 */
#region USING_DIRECTIVES
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;
using static LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
#endregion USING_DIRECTIVES

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
namespace LormeNix.Structure.Reporting.DataSets
{
  /////////////////////////////////////////////////////////////////////////////////////////////////////////////
  /// <summary>
  /// Class to hold the <see cref="DataSetField"/> objects related to the Material dataset.
  /// </summary>
  public class MaterialDataSet : IDataSetCreator
  {
    #region IDataSetCreator Members

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public List<DataSetField> GetDataSetItems()
    {
      // Each entry passes five arguments: a column-name string, an ID for the data label, an ID
      // for the help text, the column's CLR type, and a default value. In every entry the default
      // is a literal of the declared type. Strings default to string.Empty, bools to false, floats
      // to 0.0f and the Guid column to Guid.Empty. Most int columns default to -1, for example
      // BeamPlies, SheathingQuantity, LooseTotalQuantity, FastenerCosting_Quantity and
      // NumberOfSheets. HoldownAdjacentStudPlies, HoldownOppositeStudPlies and StudTieQuantity
      // default to 0 instead, so check neighbouring entries before picking a default for a new int
      // column.
      List<DataSetField> items = new List<DataSetField>()
      {
        //Data
        new DataSetField("JobName", ID.Jobsummary_Data_JobName, ID.Jobsummary_Help_JobName, typeof(string), string.Empty),
        new DataSetField("BundleName", ID.MaterialBreakdown_Data_BundleName, ID.MaterialBreakdown_Help_BundleName, typeof(string), string.Empty),
        new DataSetField("MFBaseUnit", ID.MaterialBreakdown_Data_MFBaseUnit, ID.MaterialBreakdown_Help_MFBaseUnit, typeof(string), string.Empty),
        new DataSetField("MFRefUnit", ID.MaterialBreakdown_Data_MFRefUnit, ID.MaterialBreakdown_Help_MFRefUnit, typeof(string), string.Empty),

        //ID
        new DataSetField("ContainedLevel", ID.Material_Data_ContainingLevel, ID.Material_Help_ContainingLevel, typeof(string), string.Empty),

        //Boolean
        new DataSetField("IsWoodWallMember", ID.Material_Data_IsWoodWallMember, ID.Material_Help_IsWoodWallMember, typeof(bool), false),
        new DataSetField("IsSheathing", ID.Material_Data_IsSheathing, ID.Material_Help_IsSheathing, typeof(bool), false),
        new DataSetField("IsStripBracing", ID.Material_Data_IsStripBracing, ID.Material_Help_IsStripBracing, typeof(bool), false),
        new DataSetField("IsBeam", ID.Material_Data_IsBeam, ID.Material_Help_IsBeam, typeof(bool), false),

        //Measurements
        new DataSetField("Length", ID.Material_Data_Length, ID.Material_Help_Length, typeof(float), 0.0f),
        new DataSetField("BoardFootageActualLength", ID.Material_Data_BoardFootageActualLength, ID.Material_Help_BoardFootageActualLength,typeof(float), 0.0f),
        new DataSetField("BoardFootage", ID.Material_Data_BoardFootage,ID.Material_Help_BoardFootage, typeof(float), 0.0f),

        //Pricing
        new DataSetField("PricingMethod", ID.Material_Data_PricingMethod, ID.Material_Help_PricingMethod, typeof(string), string.Empty), 
        new DataSetField("PricePerCostMethod", ID.MaterialBreakdow_Data_PricePerCostMethod, ID.MaterialBreakdow_Help_PricePerCostMethod, typeof(float), 0.0f),
        new DataSetField("PriceEach", ID.MaterialBreakdow_Data_PriceEach, ID.MaterialBreakdow_Help_PriceEach, typeof(float), 0.0f),

        // Data - Non-Group by Wood Wall
        new DataSetField("MaterialName", ID.Material_Data_MaterialName, ID.Material_Help_MaterialName, typeof(string), string.Empty),
        new DataSetField("BeamLabel", ID.Material_Data_BeamLabel, ID.Material_Help_BeamLabel, typeof(string), string.Empty),
        new DataSetField("BeamPlies", ID.Material_Data_BeamPlies, ID.Material_Help_BeamPlies, typeof(int), -1),
        new DataSetField("SheathingBoardFootage", ID.Material_Data_SheathingBoardFootage, ID.Material_Help_SheathingBoardFootage, typeof(float), 0.0f),
        new DataSetField("SheathingSqFootage", ID.Material_Data_SheathingSqFootage, ID.Material_Help_SheathingSqFootage, typeof(float), 0.0f),
        new DataSetField("SheathingQuantity", ID.Material_Data_SheathingQuantity, ID.Material_Help_SheathingQuantity, typeof(int), -1),
        new DataSetField("SheathingTotalCost", ID.Material_Data_SheathingTotalCost, ID.Material_Help_SheathingTotalCost, typeof(float), 0.0f),
        new DataSetField("LinearFootage", ID.Material_Data_LinearFootage, ID.Material_Help_LinearFootage, typeof(float), 0.0f),


        // Data - Group by Bundle
        new DataSetField("BundleUniqueID", ID.Material_Data_BundleUniqueID,ID.Material_Help_BundleUniqueID, typeof(string), string.Empty),

        // Data - Loose Members
        new DataSetField("LooseMaterialName", ID.Material_Data_LooseMaterialName, ID.Material_Help_LooseMaterialName, typeof(string), string.Empty),
        new DataSetField("LooseEntityName", ID.Material_Data_LooseEntityName, ID.Material_Help_LooseEntityName, typeof(string), string.Empty),
        new DataSetField("LooseTotalQuantity", ID.Material_Data_LooseTotalQuantity, ID.Material_Help_LooseTotalQuantity, typeof(int), -1),
        new DataSetField("LooseStockLength", ID.Material_Data_LooseStockLength, ID.Material_Help_LooseStockLength, typeof(float), 0.0f),
        new DataSetField("LooseLinearFootage", ID.Material_Data_LooseLinearFootage, ID.Material_Help_LooseLinearFootage, typeof(float), 0.0f),
        new DataSetField("LooseBoardFootage",ID.Material_Data_LooseBoardFootage, ID.Material_Help_LooseBoardFootage, typeof(float), 0.0f),
        new DataSetField("LoosePriceEach", ID.Material_Data_LoosePriceEach, ID.Material_Help_LoosePriceEach, typeof(float), 0.0f),
        new DataSetField("LooseUnitPrice", ID.Material_Data_LooseUnitPrice, ID.Material_Help_LooseUnitPrice, typeof(float), 0.0f),
        new DataSetField("LooseCostingMethod", ID.Material_Data_LooseCostingMethod, ID.Material_Help_LooseCostingMethod, typeof(string), string.Empty),
        new DataSetField("LooseTotalCost", ID.Material_Data_LooseTotalCost, ID.Material_Help_LooseTotalCost, typeof(float), 0.0f),
        new DataSetField("RowContainsLooseInfo", ID.Material_Data_RowContainsLooseInfo, ID.Material_Help_RowContainsLooseInfo, typeof(bool), false),

        // Data - Loose Members - Fastener Costing
        new DataSetField("FastenerCosting_Quantity", ID.Material_Data_FastenerQuantity, ID.Material_Help_FastenerQuantity, typeof(int), -1),
        new DataSetField("FastenerCosting_MaterialName", ID.Material_Data_FastenerMaterialName, ID.Material_Help_FastenerMaterialName, typeof(string), string.Empty),
        new DataSetField("FastenerCosting_IsLooseFasteners", ID.Material_Data_FastenerIsLooseFasteners, ID.Material_Help_FastenerIsLooseFasteners, typeof(bool), false),
        new DataSetField("FastenerCosting_PriceEach", ID.Material_Data_FastenerPriceEach, ID.Material_Help_FastenerPriceEach, typeof(float), 0.0f),
        new DataSetField("RowContainsSheathingFastenerCostingInfo", ID.Material_Data_RowContainsSheathingFastenerCostingInfo, ID.Material_Help_RowContainsSheathingFastenerCostingInfo, typeof(bool), false),


        // Data - Loose Members - Quantify By Boards
        new DataSetField("LooseActualLinearFootage",ID.Material_Data_LooseActualLinearFootage, ID.Material_Help_LooseActualLinearFootage, typeof(float), 0.0f),
        new DataSetField("LooseActualBoardFootage", ID.Material_Data_LooseActualBoardFootage, ID.Material_Help_LooseActualBoardFootage, typeof(float), 0.0f),

        // Data - Loose Members - Sheathing
        new DataSetField("LooseSheathingBoardFootage", ID.Material_Data_LooseSheathingBoardFootage, ID.Material_Help_LooseSheathingBoardFootage, typeof(float), 0.0f),
        new DataSetField("LooseSheathingSqFootage", ID.Material_Data_LooseSheathingSqFootage, ID.Material_Help_LooseSheathingSqFootage, typeof(float), 0.0f),
        new DataSetField("LooseIsSheathing", ID.Material_Data_LooseIsSheathing, ID.Material_Help_LooseIsSheathing, typeof(bool), false),
        
        // Data - Material Info
        new DataSetField("MaterialInfo_MaterialID", ID.Material_Data_MaterialInfo_MaterialID, ID.Material_Help_MaterialInfo_MaterialID, typeof(Guid), Guid.Empty), 
        new DataSetField("MaterialInfo_StockLength", ID.Material_Data_MaterialInfo_StockLength, ID.Material_Help_MaterialInfo_StockLength, typeof(float), 0.0f), 
        new DataSetField("MaterialInfo_PanelType", ID.Material_Data_MaterialInfo_PanelType, ID.Material_Help_MaterialInfo_PanelType, typeof(string), string.Empty), 
        new DataSetField("MaterialInfo_ActualBoardLength",ID.Material_Data_MaterialInfo_ActualBoardLength, ID.Material_Help_MaterialInfo_ActualBoardLength, typeof(float), 0.0f), 
        new DataSetField("MaterialInfo_IsPrecut", ID.Material_Data_MaterialInfo_IsPrecut, ID.Material_Help_MaterialInfo_IsPrecut, typeof(bool), false),

        //Unknowns
        new DataSetField("NumberOfSheets", ID.MD_numberOfSheets, ID.MD_numberOfSheets_Help, typeof(int), -1),
        new DataSetField("OriginalMaterialName", ID.Material_Data_OriginalMaterialName, ID.Material_Help_OriginalMaterialName, typeof(string), string.Empty),

        // Data - Holdown
        new DataSetField("IsHoldown", ID.Material_Data_IsHoldown, ID.Material_Help_IsHoldown, typeof(bool), false),
        new DataSetField("HoldownMaterial", ID.Material_Data_HoldownMaterial, ID.Material_Help_HoldownMaterial, typeof(string), string.Empty),
        new DataSetField("HoldownMirrored", ID.Material_Data_HoldownMirrored, ID.Material_Help_HoldownMirrored, typeof(bool), false),
        new DataSetField("HoldownLocation", ID.Material_Data_HoldownLocation, ID.Material_Help_HoldownLocation, typeof(string), string.Empty),
        new DataSetField("HoldownVerticalOffset", ID.Material_Data_HoldownVerticalOffset, ID.Material_Help_HoldownVerticalOffset, typeof(float), 0.0f),
        new DataSetField("HoldownMinimumClearance", ID.Material_Data_HoldownMinimumClearance, ID.Material_Help_HoldownMinimumClearance, typeof(float), 0.0f),
        new DataSetField("HoldownPlaceAdjacentStuds", ID.Material_Data_HoldownPlaceAdjacentStuds, ID.Material_Help_HoldownPlaceAdjacentStuds, typeof(bool), false),
        new DataSetField("HoldownAdjacentStudPlies", ID.Material_Data_HoldownAdjacentStudPlies, ID.Material_Help_HoldownAdjacentStudPlies, typeof(int), 0),
        new DataSetField("HoldownAdjacentStudMaterial", ID.Material_Data_HoldownAdjacentStudMaterial, ID.Material_Help_HoldownAdjacentStudMaterial, typeof(string), string.Empty),
        new DataSetField("HoldownPlaceOppositeStuds", ID.Material_Data_HoldownPlaceOppositeStuds, ID.Material_Help_HoldownPlaceOppositeStuds, typeof(bool), false),
        new DataSetField("HoldownOppositeStudPlies", ID.Material_Data_HoldownOppositeStudPlies, ID.Material_Help_HoldownOppositeStudPlies, typeof(int), 0),

        //Extended Price
        new DataSetField("HoldownPieceCostPrice", ID.Material_Data_HoldownPieceCostPrice, ID.Material_Help_HoldownPieceCostPrice, typeof(float), 0.0f),

        // Shear
        new DataSetField("IsShearPanelMember", ID.Material_Data_IsShearPanel, ID.Material_Help_IsShearPanel, typeof(bool), false),
        new DataSetField("ShearComponentType", ID.Material_Data_ShearComponentType, ID.Material_Help_ShearComponentType, typeof(string), string.Empty),
        new DataSetField("ShearModel", ID.Material_Data_ShearModel, ID.Material_Help_ShearModel, typeof(string), string.Empty),
        new DataSetField("ShearPlacementType", ID.Material_Data_ShearPlacementType, ID.Material_Help_ShearPlacementType, typeof(string), string.Empty),
        new DataSetField("ShearFabricationType", ID.Material_Data_ShearFabricationType, ID.Material_Help_ShearFabricationType, typeof(string), string.Empty),
        new DataSetField("ShearStrappingAttachment", ID.Material_Data_ShearStrappingAttachment, ID.Material_Help_ShearStrappingAttachment, typeof(string), string.Empty),
        new DataSetField("ShearStrappingMaterial", ID.Material_Data_ShearStrappingMaterial, ID.Material_Help_ShearStrappingMaterial, typeof(string), string.Empty),
        new DataSetField("ShearCavityDirection", ID.Material_Data_ShearCavityDirection, ID.Material_Help_ShearCavityDirection, typeof(string), string.Empty),
        // Portal Framing
        new DataSetField("IsPortalMember", ID.Material_Data_IsPortalMember, ID.Material_Help_IsPortalMember, typeof(bool), false),
        new DataSetField("PortalFabricationType", ID.Material_Data_PortalFabricationType, ID.Material_Help_PortalFabricationType, typeof(string), string.Empty),
        new DataSetField("PortalWallSide", ID.Material_Data_PortalWallSide, ID.Material_Help_PortalWallSide, typeof(string), string.Empty),
        new DataSetField("PortalLeftComponent", ID.Material_Data_PortalLeftComponent, ID.Material_Help_PortalLeftComponent, typeof(string), string.Empty),
        new DataSetField("PortalLeftComponentPlacementType", ID.Material_Data_PortalLeftComponentPlacementType, ID.Material_Help_PortalLeftComponentPlacementType, typeof(string), string.Empty),
        new DataSetField("PortalLeftPanelModel", ID.Material_Data_PortalLeftPanelModel, ID.Material_Help_PortalLeftPanelModel, typeof(string), string.Empty),
        new DataSetField("PortalLeftPanelStrappingAttachment", ID.Material_Data_PortalLeftPanelStrappingAttachment, ID.Material_Help_PortalLeftPanelStrappingAttachment, typeof(string), string.Empty),
        new DataSetField("PortalLeftPanelStrappingMaterial", ID.Material_Data_PortalLeftPanelStrappingMaterial, ID.Material_Help_PortalLeftPanelStrappingMaterial, typeof(string), string.Empty),
        new DataSetField("PortalLeftPostModel", ID.Material_Data_PortalLeftPostModel, ID.Material_Help_PortalLeftPostModel, typeof(string), string.Empty),
        new DataSetField("PortalLeftPostPlies", ID.Material_Data_PortalLeftPostPlies, ID.Material_Help_PortalLeftPostPlies, typeof(float), 0.0f),
        new DataSetField("PortalLeftBeamPocketTemplateName", ID.Material_Data_PortalLeftBeamPocketTemplateName, ID.Material_Help_PortalLeftBeamPocketTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalLeftBeamPocketSupportTemplateName", ID.Material_Data_PortalLeftBeamPocketSupportTemplateName, ID.Material_Help_PortalLeftBeamPocketSupportTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalRightComponent", ID.Material_Data_PortalRightComponent, ID.Material_Help_PortalRightComponent, typeof(string), string.Empty),
        new DataSetField("PortalRightComponentPlacementType", ID.Material_Data_PortalRightComponentPlacementType, ID.Material_Help_PortalRightComponentPlacementType, typeof(string), string.Empty),
        new DataSetField("PortalRightPanelModel", ID.Material_Data_PortalRightPanelModel, ID.Material_Help_PortalRightPanelModel, typeof(string), string.Empty),
        new DataSetField("PortalRightPanelStrappingAttachment", ID.Material_Data_PortalRightPanelStrappingAttachment, ID.Material_Help_PortalRightPanelStrappingAttachment, typeof(string), string.Empty),
        new DataSetField("PortalRightPanelStrappingMaterial", ID.Material_Data_PortalRightPanelStrappingMaterial, ID.Material_Help_PortalRightPanelStrappingMaterial, typeof(string), string.Empty),
        new DataSetField("PortalRightPostModel", ID.Material_Data_PortalRightPostModel, ID.Material_Help_PortalRightPostModel, typeof(string), string.Empty),
        new DataSetField("PortalRightPostPlies", ID.Material_Data_PortalRightPostPlies, ID.Material_Help_PortalRightPostPlies, typeof(float), 0.0f),
        new DataSetField("PortalRightBeamPocketTemplateName", ID.Material_Data_PortalRightBeamPocketTemplateName, ID.Material_Help_PortalRightBeamPocketTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalRightBeamPocketSupportTemplateName", ID.Material_Data_PortalRightBeamPocketSupportTemplateName, ID.Material_Help_PortalRightBeamPocketSupportTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalHeaderMaterial", ID.Material_Data_PortalHeaderMaterial, ID.Material_Help_PortalHeaderMaterial, typeof(string), string.Empty),
        new DataSetField("PortalHeaderMaterialPly", ID.Material_Data_PortalHeaderMaterialPly, ID.Material_Help_PortalHeaderMaterialPly, typeof(float), 0.0f),
        new DataSetField("PortalHeaderHeight", ID.Material_Data_PortalHeaderHeight, ID.Material_Help_PortalHeaderHeight, typeof(float), 0.0f),
        new DataSetField("PortalLabel", ID.Material_Data_PortalLabel, ID.Material_Help_PortalLabel, typeof(string), string.Empty),
        // Data - FTAO Strip Bracing for Stud Wall
        new DataSetField("FTAOStripBracingReferenceSide", ID.MaterialWallCuttingSheet_FTAO_StripBracing_ReferenceSide, ID.MaterialWallCuttingSheet_FTAO_StripBracing_ReferenceSide, typeof(string), string.Empty),
        new DataSetField("FTAOStripBracingAttachment", ID.MaterialWallCuttingSheet_FTAO_StripBracing_Attachment, ID.MaterialWallCuttingSheet_FTAO_StripBracing_Attachment_Help, typeof(string), string.Empty),
        new DataSetField("FTAOStripBracingMaterial", ID.MaterialWallCuttingSheet_FTAO_StripBracing_MaterialName, ID.MaterialWallCuttingSheet_FTAO_StripBracing_MaterialName_Help, typeof(string), string.Empty),
        new DataSetField("FTAOStripBracingAppliedAgainst", ID.MaterialWallCuttingSheet_FTAO_StripBracing_AppliedAgainst, ID.MaterialWallCuttingSheet_FTAO_StripBracing_AppliedAgainst_Help, typeof(string), string.Empty),


        // Stud Tie
        new DataSetField("IsStudTie", ID.Material_Data_IsStudTie, ID.Material_Help_IsStudTie, typeof(bool), false),
        new DataSetField("StudTieGenerateAutomatic", ID.Material_Data_StudTieGenerateAutomatic, ID.Material_Help_StudTieGenerateAutomatic, typeof(string), string.Empty),
        new DataSetField("StudTieSpacing", ID.Material_Data_StudTieSpacing, ID.Material_Help_StudTieSpacing, typeof(float), 0.0f),
        new DataSetField("StudTieMaterial", ID.Material_Data_StudTieMaterial, ID.Material_Help_StudTieMaterial, typeof(string), string.Empty),
        new DataSetField("StudTieQuantity", ID.Material_Data_StudTieQuantity, ID.Material_Help_StudTieQuantity, typeof(int), 0),
        new DataSetField("StudTieAttachment", ID.Material_Data_StudTieAttachment, ID.Material_Help_StudTieAttachment, typeof(string), string.Empty),
        new DataSetField("StudTieElevationLocation", ID.Material_Data_StudTieElevationLocation, ID.Material_Help_StudTieElevationLocation, typeof(string), string.Empty),

        //Extended Price
        new DataSetField("StudTiePieceCostPrice", ID.Material_Data_StudTiePieceCostPrice, ID.Material_Help_StudTiePieceCostPrice, typeof(float), 0.0f),

        // Receptacle
        new DataSetField("ReceptacleInfo_PartCode", ID.Material_Data_ReceptacleInfo_PartCode, ID.Material_Help_ReceptacleInfo_PartCode, typeof(string), string.Empty),
        new DataSetField("ReceptacleInfo_Attachment", ID.Material_Data_ReceptacleInfo_Attachment, ID.Material_Help_ReceptacleInfo_Attachment, typeof(string), string.Empty),
        new DataSetField("IsReceptacle", ID.Material_Data_ReceptacleInfo_IsReceptacle, ID.Material_Help_ReceptacleInfo_IsReceptacle, typeof(bool), false),
        new DataSetField("ReceptacleInfo_PartTypeName", ID.Material_Data_ReceptacleInfo_PartTypeName, ID.Material_Help_ReceptacleInfo_PartTypeName, typeof(string), string.Empty),
        new DataSetField("ReceptacleInfo_PartTypeDisplayName", ID.Material_Data_ReceptacleInfo_PartTypeDisplayName, ID.Material_Help_ReceptacleInfo_PartTypeDisplayName, typeof(string), string.Empty),
        new DataSetField("ReceptacleInfo_Material", ID.Material_Data_ReceptacleInfo_Material, ID.Material_Help_ReceptacleInfo_Material, typeof(string), string.Empty),
        new DataSetField("ReceptacleInfo_ShiftToNearestMember", ID.Material_Data_ReceptacleInfo_ShiftToNearestMember, ID.Material_Help_ReceptacleInfo_ShiftToNearestMember, typeof(bool), false),
        new DataSetField("ReceptacleInfo_ShiftTolerance", ID.Material_Data_ReceptacleInfo_ShiftTolerance, ID.Material_Help_ReceptacleInfo_ShiftTolerance, typeof(float), 0.0f),

        // Corner Fillers
        new DataSetField("CornerFillerCurrentScheme", ID.Material_Data_CornerFillerCurrentScheme, ID.Material_Help_CornerFillerCurrentScheme, typeof(string), string.Empty),
        new DataSetField("CornerFillerMaterial", ID.Material_Data_CornerFillerMaterial, ID.Material_Help_CornerFillerMaterial, typeof(string), string.Empty),
        new DataSetField("CornerFillerTopHeight", ID.Material_Data_CornerFillerTopHeight, ID.Material_Help_CornerFillerTopHeight, typeof(float), 0.0f),
        new DataSetField("CornerFillerBottomHeight", ID.Material_Data_CornerFillerBottomHeight, ID.Material_Help_CornerFillerBottomHeight, typeof(float), 0.0f),
        new DataSetField("CornerFillerLabel", ID.Material_Data_CornerFillerLabel, ID.Material_Help_CornerFillerLabel, typeof(string), string.Empty),
      };

      // The list and every DataSetField in it are created fresh on this call. Repeated calls yield
      // equal content but separate objects, so one caller can reorder, filter or add to its copy
      // without affecting other callers or later calls.
      return items;
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public string DataSetName
    {
      // Returns the same literal on every read. It is a plain string, unlike DisplayName,
      // Description and Category, which return ID values.
      get
      {
        // Changing this literal changes the name under which the dataset is known wherever
        // DataSetName is compared, without affecting the ID-based display name.
        return "Material";
      }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public List<Type> TableInterfaces
    {
      // Builds a new two-element list of interface types on every read; nothing is cached.
      get
      {
        // The two table-level types sit beside the bool columns RowContainsLooseInfo and
        // RowContainsSheathingFastenerCostingInfo and the Loose and FastenerCosting_ column groups
        // in GetDataSetItems. When adding or removing one of these interfaces, review those column
        // groups together with it.
        return new List<Type>()
        {
          typeof(ICreateLooseMemberRows),
          typeof(ICreateSheathingFastenerCostingRows)
        };
      }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public List<Type> RowInterfaces
    {
      // Like TableInterfaces, this getter allocates a new list on each access, so callers get an
      // independent copy.
      get
      {
        // Lists ten row-level interface types. Holdown, stud tie and receptacle each appear twice,
        // once as an info interface and once as a pricing interface, while loose members,
        // sheathing fastener costing, material info and FTAO member info appear once each. In
        // GetDataSetItems, the HoldownPieceCostPrice and StudTiePieceCostPrice columns sit under
        // Extended Price comments, next to their Holdown and StudTie groups.
        return new List<Type>()
        {
          typeof(IReportOnLooseMembersRow),
          typeof(IReportOnSheathingFastenerCosting),
          typeof(IReportOnMaterialInfoRow),
          typeof(IReportOnFTAOMemberInfo),
          typeof(IReportOnHoldownInfo),
          typeof(IReportOnHoldownPricingInfo),
          typeof(IReportOnStudTieInfo),
          typeof(IReportOnStudTiePricingInfo),
          typeof(IReportOnReceptacleInfo),
          typeof(IReportOnReceptaclePricingInfo)
        };
      }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public List<QueryParameterField> QueryParameters
    {
      // Returns six query parameters, rebuilt on every read. The shown code declares only each
      // parameter's name and IDs; it holds no values or value types for them.
      get
      {
        // Each QueryParameterField takes a parameter-name string, then an ID for its label and an
        // ID for its help text. Most entries pass a separate _Help ID as the third argument.
        // WallTypes passes Material_QueryParameter_WallTypes in both positions. Entry order here
        // is the order callers receive.
        return new List<QueryParameterField>()
        {
          new QueryParameterField("IncludeWasteFactor", ID.Material_QueryParameter_IncludeWasteFactor, ID.Material_QueryParameter_IncludeWasteFactor_Help),
          new QueryParameterField("WallTypes", ID.Material_QueryParameter_WallTypes, ID.Material_QueryParameter_WallTypes),
          new QueryParameterField("IncludeBeams", ID.Material_QueryParameter_IncludeBeams, ID.Material_QueryParameter_IncludeBeams_Help),
          new QueryParameterField("IncludePosts", ID.Material_QueryParameter_IncludePosts, ID.Material_QueryParameter_IncludePosts_Help),
          new QueryParameterField("GroupByBundle", ID.Material_QueryParameter_GroupByBundle, ID.Material_QueryParameter_GroupByBundle_Help),
          new QueryParameterField("OutputCostingAs", ID.Material_QueryParameter_OutputCostingAs, ID.Material_QueryParameter_OutputCostingAs_Help),
        };
      }
    }
    
    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public ID DisplayName
    {
      // Returns a fixed ID rather than text, so the visible name depends on how callers resolve
      // Material_DataSet_DisplayName.
      get
      {
        // The value is the same on every read and is independent of the DataSetName string.
        return ID.Material_DataSet_DisplayName;
      }
    }
    
    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public ID Description
    {
      // Like DisplayName, this yields a fixed ID value, not resolved text.
      get
      {
        // The same Material_DataSet_Description ID is returned each time; there is no per-instance
        // or per-call variation.
        return ID.Material_DataSet_Description;
      }
    }
    
    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public ID Category
    {
      // Returns a fixed category ID; every instance of this class reports the same category.
      get
      {
        // The value is constant, so all reads of Category agree.
        return ID.Material_DataSet_Category;
      }
    }
    
    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public bool ValidLicensing
    {
      // Evaluated on each read with no caching, so it reflects whatever SecurityChecker reports at
      // that moment.
      get
      {
        // Gates the dataset on the ReportingTool licence option only. No other option is consulted
        // here, and the result does not depend on any column or query parameter.
        return SecurityChecker.IsOptionSelected(LicenseCategory.ReportingTool);
      }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///<inheritdoc/>
    public bool IsVisible
    {
      // IsVisible is independent of ValidLicensing. It returns true even when the licence check
      // fails, so callers that need both conditions must check each property.
      get
      {
        // determine visibility of Dataset
        return true;
      }
    }
    #endregion IDataSetCreator Members
  }
}
