/*
 * Declares the TakeOff report data set to the reporting framework by implementing IDataSetCreator.
 * It supplies a flat column schema, the table-level and row-level interface types tied to the set,
 * four named query parameters, localized name, description and category string IDs, and a license
 * and visibility gate. The class keeps no fields and no state, so its members can be read in any
 * order and any number of times. Members that return lists build a new list on every read, so a
 * caller may change what it receives without affecting later results. ValidLicensing is the only
 * member that calls code outside this class.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Every member answers from literals, enum values and ReportStrings IDs written here, except
    /// ValidLicensing, which asks the security layer. Two instances therefore give the same schema,
    /// interfaces and parameters, and only the license answer can change between reads. There is no
    /// constructor logic, so creating an instance costs nothing until a member is read.
    /// GetDataSetItems is the costliest member, because it builds every column object anew on each
    /// call.
    /// </summary>
    public class TakeOffDataSet : IDataSetCreator
    {
        /// <summary>
        /// Builds the column schema. Each DataSetField takes five arguments in a fixed order: the
        /// column key string, the ReportStrings ID for the internal name, the ID for the display
        /// name, the CLR type of the column, and a default value. In every entry the default's
        /// runtime type matches the declared type: string columns use string.Empty, float columns
        /// 0f, bool columns false, Guid columns Guid.Empty, and int columns a plain int literal.
        /// For example, writing 0 instead of 0f on PartLength would box an Int32 while the column
        /// declares Single.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // Columns are grouped by prefix: job, level and bundle; Wall; Comp; Part; the
            // IsWallRow, IsComponentRow and IsPartRow flags; unique IDs; Loose; FastenerCosting_;
            // MaterialInfo_; beam; Holdown; Shear; Portal with left, right and header sets;
            // FTAOStripBracing; StudTie; ReceptacleInfo_; CornerFiller. The list keeps the order
            // written. Int defaults differ: CompPartCount, LooseTotalQuantity,
            // FastenerCosting_Quantity and NumberOfSheets default to -1, while
            // HoldownAdjacentStudPlies, HoldownOppositeStudPlies and StudTieQuantity default to 0.
            // PortalLeftPostPlies, PortalRightPostPlies and PortalHeaderMaterialPly are typed
            // float, not int.
            List<DataSetField> ItemsList = new List<DataSetField>()
            {
                new DataSetField("JobName", ReportStrings.ID.RPT_Toff_DataField_JobName_Internal, ReportStrings.ID.RPT_Toff_DataField_JobName_Display, typeof(string), string.Empty),
                new DataSetField("LevelName", ReportStrings.ID.RPT_Toff_DataField_LevelName_Internal, ReportStrings.ID.RPT_Toff_DataField_LevelName_Display, typeof(string), string.Empty),
                new DataSetField("BundleName", ReportStrings.ID.RPT_Toff_DataField_BundleName_Internal, ReportStrings.ID.RPT_Toff_DataField_BundleName_Display, typeof(string), string.Empty),
                new DataSetField("MFBaseUnit", ReportStrings.ID.RPT_Toff_DataField_MFBaseUnit_Internal, ReportStrings.ID.RPT_Toff_DataField_MFBaseUnit_Display, typeof(string), string.Empty),
                new DataSetField("MFRefUnit", ReportStrings.ID.RPT_Toff_DataField_MFRefUnit_Internal, ReportStrings.ID.RPT_Toff_DataField_MFRefUnit_Display, typeof(string), string.Empty),
                new DataSetField("WallName", ReportStrings.ID.RPT_Toff_DataField_WallName_Internal, ReportStrings.ID.RPT_Toff_DataField_WallName_Display, typeof(string), string.Empty),
                new DataSetField("WallTypeName", ReportStrings.ID.RPT_Toff_DataField_WallTypeName_Internal, ReportStrings.ID.RPT_Toff_DataField_WallTypeName_Display, typeof(string), string.Empty),
                new DataSetField("WallLength", ReportStrings.ID.RPT_Toff_DataField_WallLength_Internal, ReportStrings.ID.RPT_Toff_DataField_WallLength_Display, typeof(float), 0f),
                new DataSetField("WallBoardFootageSheathing", ReportStrings.ID.RPT_Toff_DataField_WallBoardFootageSheathing_Internal, ReportStrings.ID.RPT_Toff_DataField_WallBoardFootageSheathing_Display, typeof(float), 0f),
                new DataSetField("WallBoardFootageActualLength", ReportStrings.ID.RPT_Toff_DataField_WallBoardFootageActualLength_Internal, ReportStrings.ID.RPT_Toff_DataField_WallBoardFootageActualLength_Display, typeof(float), 0f),
                new DataSetField("WallBoardFootage", ReportStrings.ID.RPT_Toff_DataField_WallBoardFootage_Internal, ReportStrings.ID.RPT_Toff_DataField_WallBoardFootage_Display, typeof(float), 0f),
                new DataSetField("WallHeight", ReportStrings.ID.RPT_Toff_DataField_WallHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_WallHeight_Display, typeof(float), 0f),
                new DataSetField("WallStudSpacing", ReportStrings.ID.RPT_Toff_DataField_WallStudSpacing_Internal, ReportStrings.ID.RPT_Toff_DataField_WallStudSpacing_Display, typeof(float), 0f),
                new DataSetField("WallSheathingMaterial", ReportStrings.ID.RPT_Toff_DataField_WallSheathingMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_WallSheathingMaterial_Display, typeof(string), string.Empty),
                new DataSetField("WallIsLoadBearing", ReportStrings.ID.RPT_Toff_DataField_WallIsLoadBearing_Internal, ReportStrings.ID.RPT_Toff_DataField_WallIsLoadBearing_Display, typeof(bool), false),
                new DataSetField("WallBottomPlateMaterial", ReportStrings.ID.RPT_Toff_DataField_WallBottomPlateMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_WallBottomPlateMaterial_Display, typeof(string), string.Empty),
                new DataSetField("WallThickness", ReportStrings.ID.RPT_Toff_DataField_WallThickness_Internal, ReportStrings.ID.RPT_Toff_DataField_WallThickness_Display, typeof(float), 0f),
                new DataSetField("WallIsRaked", ReportStrings.ID.RPT_Toff_DataField_WallIsRaked_Internal, ReportStrings.ID.RPT_Toff_DataField_WallIsRaked_Display, typeof(bool), false),
                new DataSetField("WallIsStepped", ReportStrings.ID.RPT_Toff_DataField_WallIsStepped_Internal, ReportStrings.ID.RPT_Toff_DataField_WallIsStepped_Display, typeof(bool), false),
                new DataSetField("CompName", ReportStrings.ID.RPT_Toff_DataField_CompName_Internal, ReportStrings.ID.RPT_Toff_DataField_CompName_Display, typeof(string), string.Empty),
                new DataSetField("CompTypeName", ReportStrings.ID.RPT_Toff_DataField_CompTypeName_Internal, ReportStrings.ID.RPT_Toff_DataField_CompTypeName_Display, typeof(string), string.Empty),
                new DataSetField("CompGuid", ReportStrings.ID.RPT_Toff_DataField_CompGuid_Internal, ReportStrings.ID.RPT_Toff_DataField_CompGuid_Display, typeof(Guid), Guid.Empty),
                new DataSetField("CompWidth", ReportStrings.ID.RPT_Toff_DataField_CompWidth_Internal, ReportStrings.ID.RPT_Toff_DataField_CompWidth_Display, typeof(float), 0f),
                new DataSetField("CompHeight", ReportStrings.ID.RPT_Toff_DataField_CompHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_CompHeight_Display, typeof(float), 0f),
                new DataSetField("CompPartCount", ReportStrings.ID.RPT_Toff_DataField_CompPartListSize_Internal, ReportStrings.ID.RPT_Toff_DataField_CompPartListSize_Display, typeof(int), -1),
                new DataSetField("PartTypeName", ReportStrings.ID.RPT_Toff_DataField_PartTypeName_Internal, ReportStrings.ID.RPT_Toff_DataField_PartTypeName_Display, typeof(string), string.Empty),
                new DataSetField("PartTypeDisplayName", ReportStrings.ID.RPT_Toff_DataField_PartTypeDisplayName_Internal, ReportStrings.ID.RPT_Toff_DataField_PartTypeDisplayName_Display, typeof(string), string.Empty),
                new DataSetField("PartMaterial", ReportStrings.ID.RPT_Toff_DataField_PartMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_PartMaterial_Display, typeof(string), string.Empty),
                new DataSetField("PartLength", ReportStrings.ID.RPT_Toff_DataField_PartLength_Internal, ReportStrings.ID.RPT_Toff_DataField_PartLength_Display, typeof(float), 0f),
                new DataSetField("PartSheetArea", ReportStrings.ID.RPT_Toff_DataField_PartSheetArea_Internal, ReportStrings.ID.RPT_Toff_DataField_PartSheetArea_Display, typeof(float), 0f),
                new DataSetField("PartNomSheetArea", ReportStrings.ID.RPT_Toff_DataField_PartNomSheetArea_Internal, ReportStrings.ID.RPT_Toff_DataField_PartNomSheetArea_Display, typeof(float), 0f),
                new DataSetField("PartNomSheetThick", ReportStrings.ID.RPT_Toff_DataField_PartNomSheetThick_Internal, ReportStrings.ID.RPT_Toff_DataField_PartNomSheetThick_Display, typeof(float), 0f),
                new DataSetField("PartNomSheetWidth", ReportStrings.ID.RPT_Toff_DataField_PartNomSheetWidth_Internal, ReportStrings.ID.RPT_Toff_DataField_PartNomSheetWidth_Display, typeof(float), 0f),
                new DataSetField("PartNomSheetHeight", ReportStrings.ID.RPT_Toff_DataField_PartNomSheetHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_PartNomSheetHeight_Display, typeof(float), 0f),
                new DataSetField("PartIsLoose", ReportStrings.ID.RPT_Toff_DataField_PartIsLoose_Internal, ReportStrings.ID.RPT_Toff_DataField_PartIsLoose_Display, typeof(bool), false),
                new DataSetField("IsWallRow", ReportStrings.ID.RPT_Toff_DataField_IsWallRow_Internal, ReportStrings.ID.RPT_Toff_DataField_IsWallRow_Display, typeof(bool), false),
                new DataSetField("IsComponentRow", ReportStrings.ID.RPT_Toff_DataField_IsComponentRow_Internal, ReportStrings.ID.RPT_Toff_DataField_IsComponentRow_Display, typeof(bool), false),
                new DataSetField("IsPartRow", ReportStrings.ID.RPT_Toff_DataField_IsPartRow_Internal, ReportStrings.ID.RPT_Toff_DataField_IsPartRow_Display, typeof(bool), false),
                new DataSetField("PanelUniqueID", ReportStrings.ID.RPT_Toff_DataField_PanelUniqueID_Internal, ReportStrings.ID.RPT_Toff_DataField_PanelUniqueID_Display, typeof(string), string.Empty),
                new DataSetField("BundleUniqueID", ReportStrings.ID.RPT_Toff_DataField_BundleUniqueID_Internal, ReportStrings.ID.RPT_Toff_DataField_BundleUniqueID_Display, typeof(string), string.Empty),
                new DataSetField("LooseMaterialName", ReportStrings.ID.RPT_Toff_DataField_LooseMaterialName_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseMaterialName_Display, typeof(string), string.Empty),
                new DataSetField("LooseEntityName", ReportStrings.ID.RPT_Toff_DataField_LooseEntityName_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseEntityName_Display, typeof(string), string.Empty),
                new DataSetField("LooseTotalQuantity", ReportStrings.ID.RPT_Toff_DataField_LooseTotalQuantity_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseTotalQuantity_Display, typeof(int), -1),
                new DataSetField("LooseStockLength", ReportStrings.ID.RPT_Toff_DataField_LooseStockLength_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseStockLength_Display, typeof(float), 0f),
                new DataSetField("LooseLinearFootage", ReportStrings.ID.RPT_Toff_DataField_LooseLinearFootage_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseLinearFootage_Display, typeof(float), 0f),
                new DataSetField("LooseBoardFootage", ReportStrings.ID.RPT_Toff_DataField_LooseBoardFootage_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseBoardFootage_Display, typeof(float), 0f),
                new DataSetField("LoosePriceEach", ReportStrings.ID.RPT_Toff_DataField_LoosePriceEach_Internal, ReportStrings.ID.RPT_Toff_DataField_LoosePriceEach_Display, typeof(float), 0f),
                new DataSetField("LooseUnitPrice", ReportStrings.ID.RPT_Toff_DataField_LooseUnitPrice_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseUnitPrice_Display, typeof(float), 0f),
                new DataSetField("LooseCostingMethod", ReportStrings.ID.RPT_Toff_DataField_LooseCostingMethod_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseCostingMethod_Display, typeof(string), string.Empty),
                new DataSetField("LooseTotalCost", ReportStrings.ID.RPT_Toff_DataField_LooseTotalCost_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseTotalCost_Display, typeof(float), 0f),
                new DataSetField("RowContainsLooseInfo", ReportStrings.ID.RPT_Toff_DataField_RowContainsLooseInfo_Internal, ReportStrings.ID.RPT_Toff_DataField_RowContainsLooseInfo_Display, typeof(bool), false),      
                new DataSetField("FastenerCosting_Quantity", ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_Quantity_Internal, ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_Quantity_Display, typeof(int), -1),
                new DataSetField("FastenerCosting_MaterialName", ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_MaterialName_Internal, ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_MaterialName_Display, typeof(string), string.Empty),
                new DataSetField("FastenerCosting_IsLooseFasteners", ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_IsLooseFasteners_Internal, ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_IsLooseFasteners_Display, typeof(bool), false),
                new DataSetField("FastenerCosting_PriceEach", ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_PriceEach_Internal, ReportStrings.ID.RPT_Toff_DataField_FastenerCosting_PriceEach_Display, typeof(float), 0f),
                new DataSetField("RowContainsSheathingFastenerCostingInfo", ReportStrings.ID.RPT_Toff_DataField_RowContainsSheathingFastenerCostingInfo_Internal, ReportStrings.ID.RPT_Toff_DataField_RowContainsSheathingFastenerCostingInfo_Display, typeof(bool), false),
                new DataSetField("LooseActualBoardFootage", ReportStrings.ID.RPT_Toff_DataField_LooseActualBoardField_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseActualBoardField_Display, typeof(float), 0f),
                new DataSetField("LooseActualLinearFootage", ReportStrings.ID.RPT_Toff_DataField_LooseActualLinearField_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseActualLinearField_Display, typeof(float), 0f),
                new DataSetField("LooseSheathingBoardFootage", ReportStrings.ID.RPT_Toff_DataField_LooseSheathingBoardFootage_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseSheathingBoardFootage_Display, typeof(float), 0f),
                new DataSetField("LooseSheathingSqFootage", ReportStrings.ID.RPT_Toff_DataField_LooseSheathingSqFootage_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseSheathingSqFootage_Display, typeof(float), 0f),
                new DataSetField("LooseIsSheathing", ReportStrings.ID.RPT_Toff_DataField_LooseIsSheathing_Internal, ReportStrings.ID.RPT_Toff_DataField_LooseIsSheathing_Display, typeof(bool), false),
                new DataSetField("MaterialInfo_MaterialID", ReportStrings.ID.RPT_Toff_MaterialInfo_MaterialID_Internal, ReportStrings.ID.RPT_Toff_MaterialInfo_MaterialID_Display, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialInfo_StockLength", ReportStrings.ID.RPT_Toff_MaterialInfo_StockLength_Internal, ReportStrings.ID.RPT_Toff_MaterialInfo_StockLength_Display, typeof(float), 0f),
                new DataSetField("MaterialInfo_PanelType", ReportStrings.ID.RPT_Toff_MaterialInfo_PanelType_Internal, ReportStrings.ID.RPT_Toff_MaterialInfo_PanelType_Display, typeof(string), string.Empty),

                new DataSetField("MaterialInfo_ActualBoardLength", ReportStrings.ID.RPT_Toff_MaterialInfo_ActualBoardLength_Internal, ReportStrings.ID.RPT_Toff_MaterialInfo_ActualBoardLength_Display, typeof(float), 0f),
                new DataSetField("MaterialInfo_IsPrecut", ReportStrings.ID.RPT_Toff_MaterialInfo_IsPrecut_Internal, ReportStrings.ID.RPT_Toff_MaterialInfo_IsPrecut_Display, typeof(bool), false),
                new DataSetField("OpeningStud", ReportStrings.ID.RPT_Toff_DataField_OpeningStud_Internal, ReportStrings.ID.RPT_Toff_DataField_OpeningStud_Display, typeof(bool), false),
                new DataSetField("BeamHeight", ReportStrings.ID.RPT_Toff_DataField_BeamHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_BeamHeight_Display, typeof(float), 0f),
                new DataSetField("BeamLabel", ReportStrings.ID.RPT_Toff_DataField_BeamLabel_Internal, ReportStrings.ID.RPT_Toff_DataField_BeamLabel_Display, typeof(string), string.Empty),
                new DataSetField("BeamUniqueID", ReportStrings.ID.RPT_Toff_DataField_BeamUniqueID_Internal, ReportStrings.ID.RPT_Toff_DataField_BeamUniqueID_Display, typeof(string), string.Empty),
                new DataSetField("IsBeam", ReportStrings.ID.RPT_Toff_DataField_IsBeam_Internal, ReportStrings.ID.RPT_Toff_DataField_IsBeam_Display, typeof(bool), false),
                new DataSetField("NumberOfSheets", ReportStrings.ID.RPT_Toff_DataField_NumberOfSheets_Internal, ReportStrings.ID.RPT_Toff_DataField_NumberOfSheets_Display, typeof(int), -1),
                new DataSetField("OriginalMaterialName", ReportStrings.ID.RPT_Toff_DataField_OriginalMaterialName_Internal, ReportStrings.ID.RPT_Toff_DataField_OriginalMaterialName_Display, typeof(string), string.Empty),

                new DataSetField("IsHoldown", ReportStrings.ID.RPT_Toff_DataField_IsHoldown_Internal, ReportStrings.ID.RPT_Toff_DataField_IsHoldown_Display, typeof(bool), false),
                new DataSetField("HoldownMaterial", ReportStrings.ID.RPT_Toff_DataField_HoldownMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownMaterial_Display, typeof(string), string.Empty),
                new DataSetField("HoldownMirrored", ReportStrings.ID.RPT_Toff_DataField_HoldownMirrored_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownMirrored_Display, typeof(bool), false),
                new DataSetField("HoldownLocation", ReportStrings.ID.RPT_Toff_DataField_HoldownLocation_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownLocation_Display, typeof(string), string.Empty),
                new DataSetField("HoldownVerticalOffset", ReportStrings.ID.RPT_Toff_DataField_HoldownVerticalOffset_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownVerticalOffset_Display, typeof(float), 0f),
                new DataSetField("HoldownMinimumClearance", ReportStrings.ID.RPT_Toff_DataField_HoldownMinimumClearance_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownMinimumClearance_Display, typeof(float), 0f),
                new DataSetField("HoldownPlaceAdjacentStuds", ReportStrings.ID.RPT_Toff_DataField_HoldownPlaceAdjacentStuds_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownPlaceAdjacentStuds_Display, typeof(bool), false),
                new DataSetField("HoldownAdjacentStudPlies", ReportStrings.ID.RPT_Toff_DataField_HoldownAdjacentStudPlies_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownAdjacentStudPlies_Display, typeof(int), 0),
                new DataSetField("HoldownAdjacentStudMaterial", ReportStrings.ID.RPT_Toff_DataField_HoldownAdjacentStudMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownAdjacentStudMaterial_Display, typeof(string), string.Empty),
                new DataSetField("HoldownPlaceOppositeStuds", ReportStrings.ID.RPT_Toff_DataField_HoldownPlaceOppositeStuds_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownPlaceOppositeStuds_Display, typeof(bool), false),
                new DataSetField("HoldownOppositeStudPlies", ReportStrings.ID.RPT_Toff_DataField_HoldownOppositeStudPlies_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownOppositeStudPlies_Display, typeof(int), 0),
                new DataSetField("HoldownPieceCostPrice", ReportStrings.ID.RPT_Toff_DataField_HoldownPieceCostPrice_Internal, ReportStrings.ID.RPT_Toff_DataField_HoldownPieceCostPrice_Display, typeof(float), 0f),

                new DataSetField("ShearComponentType", ReportStrings.ID.RPT_Toff_DataField_ShearComponentType_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearComponentType_Display, typeof(string), string.Empty),
                new DataSetField("ShearModel", ReportStrings.ID.RPT_Toff_DataField_ShearModel_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearModel_Display, typeof(string), string.Empty),
                new DataSetField("ShearPlacementType", ReportStrings.ID.RPT_Toff_DataField_ShearPlacementType_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearPlacementType_Display, typeof(string), string.Empty),
                new DataSetField("ShearFabricationType", ReportStrings.ID.RPT_Toff_DataField_ShearFabricationType_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearFabricationType_Display, typeof(string), string.Empty),
                new DataSetField("ShearStrappingAttachment", ReportStrings.ID.RPT_Toff_DataField_ShearStrappingAttachment_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearStrappingAttachment_Display, typeof(string), string.Empty),
                new DataSetField("ShearStrappingMaterial", ReportStrings.ID.RPT_Toff_DataField_ShearStrappingMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearStrappingMaterial_Display, typeof(string), string.Empty),
                new DataSetField("ShearCavityDirection", ReportStrings.ID.RPT_Toff_DataField_ShearCavityDirection_Internal, ReportStrings.ID.RPT_Toff_DataField_ShearCavityDirection_Display, typeof(string), string.Empty),
                new DataSetField("PortalFabricationType", ReportStrings.ID.RPT_Toff_DataField_PortalFabricationType_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalFabricationType_Display, typeof(string), string.Empty),
                new DataSetField("PortalWallSide", ReportStrings.ID.RPT_Toff_DataField_PortalWallSide_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalWallSide_Display, typeof(string), string.Empty),

                new DataSetField("PortalLeftComponent", ReportStrings.ID.RPT_Toff_DataField_PortalLeftComponent_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftComponent_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftComponentPlacementType", ReportStrings.ID.RPT_Toff_DataField_PortalLeftComponentPlacementType_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftComponentPlacementType_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftPanelModel", ReportStrings.ID.RPT_Toff_DataField_PortalLeftPanelModel_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftPanelModel_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.RPT_Toff_DataField_PortalLeftPanelStrappingAttachment_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftPanelStrappingAttachment_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.RPT_Toff_DataField_PortalLeftPanelStrappingMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftPanelStrappingMaterial_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftPostModel", ReportStrings.ID.RPT_Toff_DataField_PortalLeftPostModel_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftPostModel_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftPostPlies", ReportStrings.ID.RPT_Toff_DataField_PortalLeftPostPlies_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftPostPlies_Display, typeof(float), 0f),
                new DataSetField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.RPT_Toff_DataField_PortalLeftBeamPocketTemplateName_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftBeamPocketTemplateName_Display, typeof(string), string.Empty),
                new DataSetField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.RPT_Toff_DataField_PortalLeftBeamPocketSupportTemplateName_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLeftBeamPocketSupportTemplateName_Display, typeof(string), string.Empty),

                new DataSetField("PortalRightComponent", ReportStrings.ID.RPT_Toff_DataField_PortalRightComponent_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightComponent_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightComponentPlacementType", ReportStrings.ID.RPT_Toff_DataField_PortalRightComponentPlacementType_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightComponentPlacementType_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightPanelModel", ReportStrings.ID.RPT_Toff_DataField_PortalRightPanelModel_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightPanelModel_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightPanelStrappingAttachment", ReportStrings.ID.RPT_Toff_DataField_PortalRightPanelStrappingAttachment_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightPanelStrappingAttachment_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightPanelStrappingMaterial", ReportStrings.ID.RPT_Toff_DataField_PortalRightPanelStrappingMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightPanelStrappingMaterial_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightPostModel", ReportStrings.ID.RPT_Toff_DataField_PortalRightPostModel_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightPostModel_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightPostPlies", ReportStrings.ID.RPT_Toff_DataField_PortalRightPostPlies_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightPostPlies_Display, typeof(float), 0f),
                new DataSetField("PortalRightBeamPocketTemplateName", ReportStrings.ID.RPT_Toff_DataField_PortalRightBeamPocketTemplateName_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightBeamPocketTemplateName_Display, typeof(string), string.Empty),
                new DataSetField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.RPT_Toff_DataField_PortalRightBeamPocketSupportTemplateName_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalRightBeamPocketSupportTemplateName_Display, typeof(string), string.Empty),

                new DataSetField("PortalHeaderMaterial", ReportStrings.ID.RPT_Toff_DataField_PortalHeaderMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalHeaderMaterial_Display, typeof(string), string.Empty),
                new DataSetField("PortalHeaderMaterialPly", ReportStrings.ID.RPT_Toff_DataField_PortalHeaderMaterialPly_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalHeaderMaterialPly_Display, typeof(float), 0f),
                new DataSetField("PortalHeaderHeight", ReportStrings.ID.RPT_Toff_DataField_PortalHeaderHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalHeaderHeight_Display, typeof(float), 0f),
                new DataSetField("PortalLabel", ReportStrings.ID.RPT_Toff_DataField_PortalLabel_Internal, ReportStrings.ID.RPT_Toff_DataField_PortalLabel_Display, typeof(string), string.Empty),
                
                new DataSetField("FTAOStripBracingReferenceSide", ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingReferenceSide_Internal, ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingReferenceSide_Display, typeof(string), string.Empty),
                new DataSetField("FTAOStripBracingAttachment", ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingAttachment_Internal, ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingAttachment_Display, typeof(string), string.Empty),
                new DataSetField("FTAOStripBracingMaterial", ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingMaterial_Display, typeof(string), string.Empty),
                new DataSetField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingAppliedAgainst_Internal, ReportStrings.ID.RPT_Toff_DataField_FTAOStripBracingAppliedAgainst_Display, typeof(string), string.Empty),

                new DataSetField("IsStudTie", ReportStrings.ID.RPT_Toff_DataField_IsStudTie_Internal, ReportStrings.ID.RPT_Toff_DataField_IsStudTie_Display, typeof(bool), false),
                new DataSetField("StudTieGenerateAutomatic", ReportStrings.ID.RPT_Toff_DataField_StudTieGenerateAutomatic_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTieGenerateAutomatic_Display, typeof(string), string.Empty),
                new DataSetField("StudTieSpacing", ReportStrings.ID.RPT_Toff_DataField_StudTieSpacing_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTieSpacing_Display, typeof(float), 0f),
                new DataSetField("StudTieMaterial", ReportStrings.ID.RPT_Toff_DataField_StudTieMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTieMaterial_Display, typeof(string), string.Empty),
                new DataSetField("StudTieQuantity", ReportStrings.ID.RPT_Toff_DataField_StudTieQuantity_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTieQuantity_Display, typeof(int), 0),
                new DataSetField("StudTieAttachment", ReportStrings.ID.RPT_Toff_DataField_StudTieAttachment_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTieAttachment_Display, typeof(string), string.Empty),
                new DataSetField("StudTieElevationLocation", ReportStrings.ID.RPT_Toff_DataField_StudTieElevationLocation_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTieElevationLocation_Display, typeof(string), string.Empty),
                new DataSetField("StudTiePieceCostPrice", ReportStrings.ID.RPT_Toff_DataField_StudTiePieceCostPrice_Internal, ReportStrings.ID.RPT_Toff_DataField_StudTiePieceCostPrice_Display, typeof(float), 0f),
                new DataSetField("IsReceptacle", ReportStrings.ID.RPT_Toff_DataField_IsReceptacle_Internal, ReportStrings.ID.RPT_Toff_DataField_IsReceptacle_Display, typeof(bool), false),
                new DataSetField("ReceptacleInfo_PartCode", ReportStrings.ID.RPT_Toff_ReceptacleInfo_PartCode_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_PartCode_Display, typeof(string), string.Empty),
                new DataSetField("ReceptacleInfo_Material", ReportStrings.ID.RPT_Toff_ReceptacleInfo_Material_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_Material_Display, typeof(string), string.Empty),
                new DataSetField("ReceptacleInfo_Attachment", ReportStrings.ID.RPT_Toff_ReceptacleInfo_Attachment_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_Attachment_Display, typeof(string), string.Empty),
                new DataSetField("ReceptacleInfo_PartTypeName", ReportStrings.ID.RPT_Toff_ReceptacleInfo_PartTypeName_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_PartTypeName_Display, typeof(string), string.Empty),
                new DataSetField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.RPT_Toff_ReceptacleInfo_PartTypeDisplayName_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_PartTypeDisplayName_Display, typeof(string), string.Empty),
                new DataSetField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.RPT_Toff_ReceptacleInfo_ShiftToNearestMember_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_ShiftToNearestMember_Display, typeof(bool), false),
                new DataSetField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.RPT_Toff_ReceptacleInfo_ShiftTolerance_Internal, ReportStrings.ID.RPT_Toff_ReceptacleInfo_ShiftTolerance_Display, typeof(float), 0f),

                new DataSetField("CornerFillerCurrentScheme", ReportStrings.ID.RPT_Toff_DataField_CornerFillerCurrentScheme_Internal, ReportStrings.ID.RPT_Toff_DataField_CornerFillerCurrentScheme_Display, typeof(string), string.Empty),
                new DataSetField("CornerFillerMaterial", ReportStrings.ID.RPT_Toff_DataField_CornerFillerMaterial_Internal, ReportStrings.ID.RPT_Toff_DataField_CornerFillerMaterial_Display, typeof(string), string.Empty),
                new DataSetField("CornerFillerTopHeight", ReportStrings.ID.RPT_Toff_DataField_CornerFillerTopHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_CornerFillerTopHeight_Display, typeof(float), 0f),
                new DataSetField("CornerFillerBottomHeight", ReportStrings.ID.RPT_Toff_DataField_CornerFillerBottomHeight_Internal, ReportStrings.ID.RPT_Toff_DataField_CornerFillerBottomHeight_Display, typeof(float), 0f),
                new DataSetField("CornerFillerLabel", ReportStrings.ID.RPT_Toff_DataField_CornerFillerLabel_Internal, ReportStrings.ID.RPT_Toff_DataField_CornerFillerLabel_Display, typeof(string), string.Empty)
            };

            // A column key and its string IDs do not always share a name, so search by both when
            // tracing a column. CompPartCount uses the CompPartListSize IDs.
            // LooseActualBoardFootage and LooseActualLinearFootage use the LooseActualBoardField
            // and LooseActualLinearField IDs. The MaterialInfo_ and ReceptacleInfo_ columns use
            // IDs prefixed RPT_Toff_MaterialInfo_ and RPT_Toff_ReceptacleInfo_ instead of
            // RPT_Toff_DataField_. The list is returned without caching, so each call allocates
            // fresh DataSetField objects, and a caller that edits the list or its entries does not
            // affect the next call.
            return ItemsList;
        }

        /// <summary>
        /// A fixed, non-localized literal, distinct from the DisplayName string ID that carries the
        /// translatable label. It is identical on every read and for every instance. The column
        /// keys and query parameter keys in this class are likewise plain literals rather than
        /// string IDs, so renaming any of them changes the text that callers receive, while
        /// translating the string tables changes none of them.
        /// </summary>
        public string DataSetName { get { return "TakeOff"; } }

        /// <summary>
        /// Two interface types, placed in a new list on every read and kept in the order written.
        /// Each name shares a prefix with a column group in GetDataSetItems. ICreateLooseMemberRows
        /// sits beside the Loose columns and the RowContainsLooseInfo flag.
        /// ICreateSheathingFastenerCostingRows sits beside the FastenerCosting_ columns and the
        /// RowContainsSheathingFastenerCostingInfo flag. Only the Type objects are listed here;
        /// nothing in this class implements or calls these interfaces.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>() { typeof(ICreateLooseMemberRows), typeof(ICreateSheathingFastenerCostingRows) }; } }

        /// <summary>
        /// Row-level interface types for the set, nine in all. Each name shares a prefix with a
        /// column group in GetDataSetItems: loose members, sheathing fastener costing,
        /// MaterialInfo_, FTAOStripBracing, Holdown, StudTie and ReceptacleInfo_. Holdown and stud
        /// tie each have a second, pricing entry, matching the HoldownPieceCostPrice and
        /// StudTiePieceCostPrice columns that sit at the end of those groups. As with
        /// TableInterfaces, this class only names the types and holds no implementation of them.
        /// </summary>
        public List<Type> RowInterfaces
        {
            // No backing field stores the list. The getter runs its body on each access, so
            // reading the property twice yields two distinct lists with equal contents. A caller
            // that adds or removes types changes only its own copy, and the next reader still gets
            // all nine entries.
            get
            {
                // The entries are Type objects for interfaces, not instances, so nothing is
                // constructed here beyond the list itself. The order written is the order a caller
                // sees when it enumerates the result. The loose-member and fastener-costing
                // entries come first, in the same relative order as the two entries in
                // TableInterfaces.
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
                    typeof(IReportOnReceptacleInfo)
                };
            }
        }

        /// <summary>
        /// Declares the four parameters a user can set when querying this set:
        /// MultiPlyStudsAreSubcomponents, OutputCostingAs, IncludeWasteFactor and IncludeWallTypes.
        /// Unlike DataSetField, a QueryParameterField here receives only a key string, a
        /// display-name ID and a description ID, with no type and no default value. Nothing in this
        /// class therefore fixes what values those keys accept or what happens when one is left
        /// unset.
        /// </summary>
        public List<QueryParameterField> QueryParameters
        {
            // Like the other list-returning members, this getter rebuilds its list each time. The
            // four QueryParameterField objects are new on every read and are never shared between
            // callers, so one caller changing an entry cannot affect another.
            get
            {
                // Each constructor call spans two source lines, with the description ID on the
                // second line. The key literal is the first argument and is not a ReportStrings
                // ID, so changing the localized display name or description never alters the key
                // text. Only the key is a raw string, which keeps it identical across languages.
                return new List<QueryParameterField>()
                {
                    new QueryParameterField("MultiPlyStudsAreSubcomponents", ReportStrings.ID.RPT_Toff_QParam_MultiPlyStudsAreSubcomponents_DisplayName, 
                                                                         ReportStrings.ID.RPT_Toff_QParam_MultiPlyStudsAreSubcomponents_Description),
                    new QueryParameterField("OutputCostingAs", ReportStrings.ID.RPT_Toff_QParam_OutputCostingAs_DisplayName, 
                                                       ReportStrings.ID.RPT_Toff_QParam_OutputCostingAs_Description),
                    new QueryParameterField("IncludeWasteFactor", ReportStrings.ID.RPT_Toff_QParam_IncludeWasteFactor_DisplayName,
                                                          ReportStrings.ID.RPT_Toff_QParam_IncludeWasteFactor_Description),
                    new QueryParameterField("IncludeWallTypes", ReportStrings.ID.RPT_Toff_QParam_IncludeWallTypes_DisplayName,
                                                          ReportStrings.ID.RPT_Toff_QParam_IncludeWallTypes_Description)
                };
            }
        }

        /// <summary>
        /// Returns a string ID rather than text; the localized label it stands for is resolved
        /// wherever ReportStrings IDs are turned into strings. This is the translatable name of the
        /// set, while DataSetName stays the fixed literal "TakeOff" in every language.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.RPT_Dataset_TakeOff_DisplayName; } }

        /// <summary>
        /// Like DisplayName, this is a constant string ID for the set's description. It is the same
        /// for every instance and every read, and the text behind it comes from the string tables
        /// rather than from this class.
        /// </summary>
        public ReportStrings.ID Description { get { return ReportStrings.ID.RPT_Dataset_TakeOff_Description; } }

        /// <summary>
        /// Places the set under the Category_Catch_All ID rather than a category of its own. The
        /// value is constant, so every instance and every read report the same category, whatever
        /// the license state.
        /// </summary>
        public ReportStrings.ID Category { get { return ReportStrings.ID.Category_Catch_All; } }

        /// <summary>
        /// Asks SecurityChecker whether the Wood_Level license category is selected and returns
        /// that answer directly. Nothing is cached, so the check runs on every read and the result
        /// follows the license state at that moment; a caller that reads it once and keeps the
        /// value would miss a later change. This is the only member whose answer depends on state
        /// outside this class.
        /// </summary>
        public bool ValidLicensing { get { return SecurityChecker.IsOptionSelected(LicenseCategory.Wood_Level); } }

        /// <summary>
        /// Always true and independent of ValidLicensing: the set reports itself as visible even
        /// when the license check returns false. Any link between visibility and licensing
        /// therefore has to be made outside this class.
        /// </summary>
        public bool IsVisible
        {
            // The getter has no branch and reads no field or outside state, unlike the
            // ValidLicensing getter just above it.
            get
            {
                // Returning a constant means every instance gives the same answer on every read,
                // so callers can read this property at any point without a prior call to any other
                // member.
                return true;
            }
        }
    }
}
