/*
 * Defines the "Elevation" report data set. GetDataSetItems declares every column a row of this set
 * can carry: its key, its label and help string IDs, its CLR type and its default value. The
 * IDataSetCreator properties supply the data set's fixed name, its localized display strings, the
 * interface types tied to its tables and rows, the query parameters a report can set, and its
 * licensing and visibility flags. The class keeps no fields, and every member builds and returns
 * new lists on each call. Callers can therefore read the members in any order and change what they
 * get back without affecting later calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;

using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets
{
   /// <summary>
   /// Describes the Elevation data set to the reporting layer through the IDataSetCreator members.
   /// It holds no instance state, so one instance can answer any number of calls. The "ThisRow"
   /// column in GetDataSetItems uses the instance itself as its default value.
   /// </summary>
   public class ElevationDataSet : IDataSetCreator
   {
      /// <summary>
      /// Builds the full column list for an elevation row, in a fixed order grouped by topic. The
      /// groups run: job and level, units, bundle, plate and framing flags, wall object and label
      /// geometry, part measurements, portal, sheathing, stud, wall totals and holdbacks, and the
      /// row self-reference. After those come point sets, notch, ripped stud, trench, weight, nog
      /// heights, general fastener, layer, strapping, holdown, shear, portal left and right sides,
      /// strip bracing, stud tie, nailing region and receptacle. Each entry pairs a string key with
      /// ReportStrings IDs named after that key. Count-like values are not typed alike. LayerNumber
      /// and the post and header ply values are float, while HoldownAdjacentStudPlies,
      /// HoldownOppositeStudPlies, StudTieQuantity and NailingRegionFieldRows are int. Code that
      /// converts a value must follow the typeof given for that entry rather than the meaning of
      /// its name. The list and its Point arrays are new on every call, so editing one result
      /// leaves later calls unchanged.
      /// </summary>
      public List<DataSetField> GetDataSetItems()
      {
         // The "ThisRow" entry is the only one whose default is this creator instance and the only
         // one that passes shouldCopy: false. The other defaults are empty strings, zero, false,
         // empty point arrays, Rect.Empty, or -1 for SheathingLayer and UniqueNotchNumber.
         // PartPhantom is typed as string, so its default is the text "false" and not the bool.
         // PartPitchAng's default is 0 formatted with "{0:0.##}", which gives "0". WallObj,
         // PartTypeEnum, Portal and MeasureCrippleFrom are typed object but default to
         // string.Empty, so a report reading them gets a string when no row value is set.
         return new List<DataSetField>
         {
            new DataSetField("JobName", ReportStrings.ID.JobName_label, ReportStrings.ID.JobName_help, typeof(string), string.Empty),
            new DataSetField("LevelName", ReportStrings.ID.LevelName_label, ReportStrings.ID.LevelName_help, typeof(string), string.Empty),

            new DataSetField("MFBaseUnit", ReportStrings.ID.MFBaseUnit_label, ReportStrings.ID.MFBaseUnit_help, typeof(string), string.Empty),
            new DataSetField("MFRefUnit", ReportStrings.ID.MFRefUnit_label, ReportStrings.ID.MFRefUnit_help, typeof(string), string.Empty),

            new DataSetField("BundleName", ReportStrings.ID.BundleName_label, ReportStrings.ID.BundleName_help, typeof(string), string.Empty),
            new DataSetField("BundleMemberNumber", ReportStrings.ID.BundleMemberNumber_label, ReportStrings.ID.BundleMemberNumber_help, typeof(string), string.Empty),

            new DataSetField("BottomPlateWallLabel", ReportStrings.ID.BottomPlateWallLabel_label, ReportStrings.ID.BottomPlateWallLabel_help, typeof(string), string.Empty),
            new DataSetField("BottomPlateWallLabelLocation", ReportStrings.ID.BottomPlateWallLabelLocation_label, ReportStrings.ID.BottomPlateWallLabelLocation_help, typeof(Point), new Point(0, 0)),

            new DataSetField("IsBottomPlateConnected", ReportStrings.ID.IsBottomPlateConnected_label, ReportStrings.ID.IsBottomPlateConnected_help, typeof(bool), false),
            new DataSetField("IsFieldFramed", ReportStrings.ID.IsFieldFramed_label, ReportStrings.ID.IsFieldFramed_help, typeof(bool), false),
            new DataSetField("IsTopPlateConnected", ReportStrings.ID.IsTopPlateConnected_label, ReportStrings.ID.IsTopPlateConnected_help, typeof(bool), false),

            new DataSetField("WallObj", ReportStrings.ID.WallObj_label, ReportStrings.ID.WallObj_help, typeof(object), string.Empty),

            new DataSetField("LabelLineSegment", ReportStrings.ID.LabelLineSegment_label, ReportStrings.ID.LabelLineSegment_help, typeof(Point[]), new Point[] { }),
            new DataSetField("LabelLocation", ReportStrings.ID.LabelLocation_label, ReportStrings.ID.LabelLocation_help, typeof(Point[]), new Point[] { }),

            new DataSetField("PartLength", ReportStrings.ID.PartLength_label, ReportStrings.ID.PartLength_help, typeof(float), 0f),
            new DataSetField("PartBlockCenter", ReportStrings.ID.PartBlockCenter_label, ReportStrings.ID.PartBlockCenter_help, typeof(float), 0f),
            new DataSetField("PartEndBevelAngle", ReportStrings.ID.PartEndBevelAngle_label, ReportStrings.ID.PartEndBevelAngle_help, typeof(string), string.Empty),
            new DataSetField("PartEndMiterAngle", ReportStrings.ID.PartEndMiterAngle_label, ReportStrings.ID.PartEndMiterAngle_help, typeof(string), string.Empty),
            new DataSetField("PartLabel", ReportStrings.ID.PartLabel_label, ReportStrings.ID.PartLabel_help, typeof(string), string.Empty),
            new DataSetField("PartPhantom", ReportStrings.ID.PartPhantom_label, ReportStrings.ID.PartPhantom_help, typeof(string), "false"),
            new DataSetField("PartMaterial", ReportStrings.ID.PartMaterial_label, ReportStrings.ID.PartMaterial_help, typeof(string), string.Empty),
            new DataSetField("PartPitchAng", ReportStrings.ID.PartPitchAng_label, ReportStrings.ID.PartPitchAng_help, typeof(string), string.Format("{0:0.##}", 0)),
            new DataSetField("PartStartBevelAngle", ReportStrings.ID.PartStartBevelAngle_label, ReportStrings.ID.PartStartBevelAngle_help, typeof(string), string.Empty),
            new DataSetField("PartStartMiterAngle", ReportStrings.ID.PartStartMiterAngle_label, ReportStrings.ID.PartStartMiterAngle_help, typeof(string), string.Empty),
            new DataSetField("PartTypeEnum", ReportStrings.ID.PartTypeEnum_label, ReportStrings.ID.PartTypeEnum_help, typeof(object), string.Empty),
            new DataSetField("PartTypeName", ReportStrings.ID.PartTypeName_label, ReportStrings.ID.PartTypeName_help, typeof(string), string.Empty),
            new DataSetField("PartTypeDisplayName", ReportStrings.ID.PartTypeDisplayName_label, ReportStrings.ID.PartTypeDisplayName_help, typeof(string), string.Empty),
            new DataSetField("PartVtpOffset", ReportStrings.ID.PartVtpOffset_label, ReportStrings.ID.PartVtpOffset_help, typeof(float), 0f),
            new DataSetField("PartTopLeftY", ReportStrings.ID.PartTopLeftY_label, ReportStrings.ID.PartTopLeftY_help, typeof(float), 0f),
            new DataSetField("PartTopRightY", ReportStrings.ID.PartTopRightY_label, ReportStrings.ID.PartTopRightY_help, typeof(float), 0f),

            new DataSetField("Portal", ReportStrings.ID.Portal_label, ReportStrings.ID.Portal_help, typeof(object), string.Empty),

            new DataSetField("SheathingRect", ReportStrings.ID.SheathingRect_label, ReportStrings.ID.SheathingRect_help, typeof(Rect), Rect.Empty),
            new DataSetField("SheathingSheetFull", ReportStrings.ID.SheathingSheetFull_label, ReportStrings.ID.SheathingSheetFull_help, typeof(bool), false),
            new DataSetField("SheathingWidth", ReportStrings.ID.SheathingWidth_label, ReportStrings.ID.SheathingWidth_help, typeof(float), 0f),
            new DataSetField("Stud1stStudLoc", ReportStrings.ID.Stud1stStudLoc_label, ReportStrings.ID.Stud1stStudLoc_help, typeof(float), 0f),
            new DataSetField("StudHeight", ReportStrings.ID.StudHeight_label, ReportStrings.ID.StudHeight_help, typeof(float), 0f),
            new DataSetField("StudMaterial", ReportStrings.ID.StudMaterial_label, ReportStrings.ID.StudMaterial_help, typeof(string), string.Empty),
            new DataSetField("StudSpacing", ReportStrings.ID.StudSpacing_label, ReportStrings.ID.StudSpacing_help, typeof(float), 0f),

            new DataSetField("WallBoardFootActualLength", ReportStrings.ID.WallBoardFootActualLength_label, ReportStrings.ID.WallBoardFootActualLength_help, typeof(float), 0f),
            new DataSetField("WallBoardFootSheathing", ReportStrings.ID.WallBoardFootSheathing_label, ReportStrings.ID.WallBoardFootSheathing_help, typeof(float), 0f),
            new DataSetField("WallBoardFoot", ReportStrings.ID.WallBoardFoot_label, ReportStrings.ID.WallBoardFoot_help, typeof(float), 0f),
            new DataSetField("WallHasSheathing", ReportStrings.ID.WallHasSheathing_label, ReportStrings.ID.WallHasSheathing_help, typeof(bool), false),

            new DataSetField("WallBotEdgeHoldback", ReportStrings.ID.WallBotEdgeHoldback_label, ReportStrings.ID.WallBotEdgeHoldback_help, typeof(float), 0f),
            new DataSetField("WallGUID", ReportStrings.ID.WallGUID_label, ReportStrings.ID.WallGUID_help, typeof(string), string.Empty),
            new DataSetField("WallHeight", ReportStrings.ID.WallHeight_label, ReportStrings.ID.WallHeight_help, typeof(float), 0f),
            new DataSetField("WallLeftEdgeHoldback", ReportStrings.ID.WallLeftEdgeHoldback_label, ReportStrings.ID.WallLeftEdgeHoldback_help, typeof(float), 0f),
            new DataSetField("WallLength", ReportStrings.ID.WallLength_label, ReportStrings.ID.WallLength_help, typeof(float), 0f),
            new DataSetField("WallName", ReportStrings.ID.WallName_label, ReportStrings.ID.WallName_help, typeof(string), string.Empty),
            new DataSetField("WallProductionNotes", ReportStrings.ID.WallProductionNotes_label, ReportStrings.ID.WallProductionNotes_help, typeof(string), string.Empty),
            new DataSetField("WallRightEdgeHoldback", ReportStrings.ID.WallRightEdgeHoldback_label, ReportStrings.ID.WallRightEdgeHoldback_help, typeof(float), 0f),
            new DataSetField("WallSqrLength", ReportStrings.ID.WallSqrLength_label, ReportStrings.ID.WallSqrLength_help, typeof(float), 0f),
            new DataSetField("WallThickNess", ReportStrings.ID.WallThickNess_label, ReportStrings.ID.WallThickNess_help, typeof(float), 0f),
            new DataSetField("WallTopEdgeHoldback", ReportStrings.ID.WallTopEdgeHoldback_label, ReportStrings.ID.WallTopEdgeHoldback_help, typeof(float), 0f),

            new DataSetField("ThisRow", ReportStrings.ID.ThisRow_label, ReportStrings.ID.ThisRow_help, typeof(IDataRow), this, shouldCopy: false),

            new DataSetField("ElevationPoints", ReportStrings.ID.ElevationPoints_label, ReportStrings.ID.ElevationPoints_help, typeof(Point[]), new Point[] { }),
            new DataSetField("BottomPoints", ReportStrings.ID.BottomPoints_label, ReportStrings.ID.BottomPoints_help, typeof(Point[]), new Point[] { }),
            new DataSetField("MemberIsVertical", ReportStrings.ID.MemberIsVertical_label, ReportStrings.ID.MemberIsVertical_help, typeof(bool), false),

            new DataSetField("SheathingLayer", ReportStrings.ID.SheathingLayer_label, ReportStrings.ID.SheathingLayer_help, typeof(int), -1),

            new DataSetField("MeasureCrippleFrom", ReportStrings.ID.MeasureCrippleFrom_label, ReportStrings.ID.MeasureCrippleFrom_help, typeof(object), string.Empty),
            new DataSetField("IsElevationHatched", ReportStrings.ID.IsElevationHatched_label, ReportStrings.ID.IsElevationHatched_help, typeof(bool), false),

            new DataSetField("PanelUniqueID", ReportStrings.ID.PanelUniqueID_label, ReportStrings.ID.PanelUniqueID_help, typeof(string), string.Empty),
            new DataSetField("BundleUniqueID", ReportStrings.ID.BundleUniqueID_label, ReportStrings.ID.BundleUniqueID_help, typeof(string), string.Empty),

            new DataSetField("RowContainsSheathingInfo", ReportStrings.ID.RowContainsSheathingInfo_label, ReportStrings.ID.RowContainsSheathingInfo_help, typeof(bool), false),
            new DataSetField("PartDepth", ReportStrings.ID.PartDepth_label, ReportStrings.ID.PartDepth_help, typeof(float), 0f),
            new DataSetField("PartWidth", ReportStrings.ID.PartWidth_label, ReportStrings.ID.PartWidth_help, typeof(float), 0f),

            new DataSetField("IsThinned", ReportStrings.ID.IsThinned_label, ReportStrings.ID.IsThinned_help, typeof(bool), false),

            new DataSetField("ContainsNotchInfo", ReportStrings.ID.ContainsNotchInfo_label, ReportStrings.ID.ContainsNotchInfo_help, typeof(bool), false),
            new DataSetField("MemberContainsNotch", ReportStrings.ID.MemberContainsNotch_label, ReportStrings.ID.MemberContainsNotch_help, typeof(bool), false),

            new DataSetField("BottomOfNotch", ReportStrings.ID.BottomOfNotch_label, ReportStrings.ID.BottomOfNotch_help, typeof(float), 0f),
            new DataSetField("NotchWidth", ReportStrings.ID.NotchWidth_label, ReportStrings.ID.NotchWidth_help, typeof(float), 0f),
            new DataSetField("NotchDepth", ReportStrings.ID.NotchDepth_label, ReportStrings.ID.NotchDepth_help, typeof(float), 0f),
            new DataSetField("NotchAngle", ReportStrings.ID.NotchAngle_label, ReportStrings.ID.NotchAngle_help, typeof(float), 0f),

            new DataSetField("NotchSide", ReportStrings.ID.NotchSide_label, ReportStrings.ID.NotchSide_help, typeof(string), string.Empty),

            new DataSetField("IsRippedStud", ReportStrings.ID.IsRippedStud_label, ReportStrings.ID.IsRippedStud_help, typeof(bool), false),
            new DataSetField("RippedStudShortWidth", ReportStrings.ID.RippedStudShortWidth_label, ReportStrings.ID.RippedStudShortWidth_help, typeof(float), 0f),
            new DataSetField("RippedStudLongWidth", ReportStrings.ID.RippedStudLongWidth_label, ReportStrings.ID.RippedStudLongWidth_help, typeof(float), 0f),
            new DataSetField("RippedStudAngle", ReportStrings.ID.RippedStudAngle_label, ReportStrings.ID.RippedStudAngle_help, typeof(float), 0f),

            new DataSetField("UniqueNotchNumber", ReportStrings.ID.UniqueNotchNumber_label, ReportStrings.ID.UniqueNotchNumber_help, typeof(int), -1),

            new DataSetField("TopPlateTrenchDepth", ReportStrings.ID.TopPlateTrenchDepth_label, ReportStrings.ID.TopPlateTrenchDepth_help, typeof(float), 0f),
            new DataSetField("BotPlateTrenchDepth", ReportStrings.ID.BotPlateTrenchDepth_label, ReportStrings.ID.BotPlateTrenchDepth_help, typeof(float), 0f),
            new DataSetField("Weight", ReportStrings.ID.Weight_label, ReportStrings.ID.Weight_help, typeof(float), 0f),
            new DataSetField("NotchedMemberID", ReportStrings.ID.NotchedMemberID_label, ReportStrings.ID.NotchedMemberID_help, typeof(string), string.Empty),

            new DataSetField("Nog1Height", ReportStrings.ID.Nog1Height_label, ReportStrings.ID.Nog1Height_help, typeof(float), 0f),
            new DataSetField("Nog2Height", ReportStrings.ID.Nog2Height_label, ReportStrings.ID.Nog2Height_help, typeof(float), 0f),
            new DataSetField("Nog3Height", ReportStrings.ID.Nog3Height_label, ReportStrings.ID.Nog3Height_help, typeof(float), 0f),
            new DataSetField("Nog4Height", ReportStrings.ID.Nog4Height_label, ReportStrings.ID.Nog4Height_help, typeof(float), 0f),
            new DataSetField("Nog5Height", ReportStrings.ID.Nog5Height_label, ReportStrings.ID.Nog5Height_help, typeof(float), 0f),
            new DataSetField("Nog6Height", ReportStrings.ID.Nog6Height_label, ReportStrings.ID.Nog6Height_help, typeof(float), 0f),
            new DataSetField("Nog7Height", ReportStrings.ID.Nog7Height_label, ReportStrings.ID.Nog7Height_help, typeof(float), 0f),
            new DataSetField("Nog8Height", ReportStrings.ID.Nog8Height_label, ReportStrings.ID.Nog8Height_help, typeof(float), 0f),
            new DataSetField("RebateDistance", ReportStrings.ID.RebateDistance_label, ReportStrings.ID.RebateDistance_help, typeof(float), 0f),

            new DataSetField("FastenerGeneral_MaterialName", ReportStrings.ID.FastenerGeneral_MaterialName_label, ReportStrings.ID.FastenerGeneral_MaterialName_help, typeof(string), string.Empty),
            new DataSetField("FastenerGeneral_IsLooseFasteners", ReportStrings.ID.FastenerGeneral_IsLooseFasteners_label, ReportStrings.ID.FastenerGeneral_IsLooseFasteners_help, typeof(bool), false),
            new DataSetField("FastenerGeneral_Layer", ReportStrings.ID.FastenerGeneral_Layer_label, ReportStrings.ID.FastenerGeneral_Layer_help, typeof(string), string.Empty),
            new DataSetField("FastenerGeneral_FieldSpacing", ReportStrings.ID.FastenerGeneral_FieldSpacing_label, ReportStrings.ID.FastenerGeneral_FieldSpacing_help, typeof(float), 0f),
            new DataSetField("FastenerGeneral_EdgeSpacing", ReportStrings.ID.FastenerGeneral_EdgeSpacing_label, ReportStrings.ID.FastenerGeneral_EdgeSpacing_help, typeof(float), 0f),
            new DataSetField("FastenerGeneral_PerimeterRows", ReportStrings.ID.FastenerGeneral_PerimeterRows_label, ReportStrings.ID.FastenerGeneral_PerimeterRows_help, typeof(string), string.Empty),
            new DataSetField("FastenerGeneral_EndGap", ReportStrings.ID.FastenerGeneral_EndGap_label, ReportStrings.ID.FastenerGeneral_EndGap_help, typeof(float), 0f),
            new DataSetField("FastenerGeneral_ZoneName", ReportStrings.ID.FastenerGeneral_ZoneName_label, ReportStrings.ID.FastenerGeneral_ZoneName_help, typeof(string), string.Empty),
            new DataSetField("RowContainsSheathingFastenerGeneralInfo", ReportStrings.ID.RowContainsSheathingFastenerGeneralInfo_label, ReportStrings.ID.RowContainsSheathingFastenerGeneralInfo_help, typeof(bool), false),

            new DataSetField("IsTrenched", ReportStrings.ID.IsTrenched_label, ReportStrings.ID.IsTrenched_help, typeof(bool), false),

            new DataSetField("IsPrimaryLayer", ReportStrings.ID.IsPrimaryLayer_label, ReportStrings.ID.IsPrimaryLayer_help, typeof(bool), false),
            new DataSetField("LayerNumber", ReportStrings.ID.LayerNumber_label, ReportStrings.ID.LayerNumber_help, typeof(float), 0f),
            new DataSetField("LayerNote", ReportStrings.ID.LayerNote_label, ReportStrings.ID.LayerNote_help, typeof(string), string.Empty),
            new DataSetField("LayerName", ReportStrings.ID.LayerName_label, ReportStrings.ID.LayerName_help, typeof(string), string.Empty),

            new DataSetField("IsStrapping", ReportStrings.ID.IsStrapping_label, ReportStrings.ID.IsStrapping_help, typeof(bool), false),

            new DataSetField("IsHoldown", ReportStrings.ID.IsHoldown_label, ReportStrings.ID.IsHoldown_help, typeof(bool), false),
            new DataSetField("HoldownMaterial", ReportStrings.ID.HoldownMaterial_label, ReportStrings.ID.HoldownMaterial_help, typeof(string), string.Empty),
            new DataSetField("HoldownMirrored", ReportStrings.ID.HoldownMirrored_label, ReportStrings.ID.HoldownMirrored_help, typeof(bool), false),
            new DataSetField("HoldownLocation", ReportStrings.ID.HoldownLocation_label, ReportStrings.ID.HoldownLocation_help, typeof(string), string.Empty),
            new DataSetField("HoldownVerticalOffset", ReportStrings.ID.HoldownVerticalOffset_label, ReportStrings.ID.HoldownVerticalOffset_help, typeof(float), 0f),
            new DataSetField("HoldownMinimumClearance", ReportStrings.ID.HoldownMinimumClearance_label, ReportStrings.ID.HoldownMinimumClearance_help, typeof(float), 0f),
            new DataSetField("HoldownPlaceAdjacentStuds", ReportStrings.ID.HoldownPlaceAdjacentStuds_label, ReportStrings.ID.HoldownPlaceAdjacentStuds_help, typeof(bool), false),
            new DataSetField("HoldownAdjacentStudPlies", ReportStrings.ID.HoldownAdjacentStudPlies_label, ReportStrings.ID.HoldownAdjacentStudPlies_help, typeof(int), 0),
            new DataSetField("HoldownAdjacentStudMaterial", ReportStrings.ID.HoldownAdjacentStudMaterial_label, ReportStrings.ID.HoldownAdjacentStudMaterial_help, typeof(string), string.Empty),
            new DataSetField("HoldownPlaceOppositeStuds", ReportStrings.ID.HoldownPlaceOppositeStuds_label, ReportStrings.ID.HoldownPlaceOppositeStuds_help, typeof(bool), false),
            new DataSetField("HoldownOppositeStudPlies", ReportStrings.ID.HoldownOppositeStudPlies_label, ReportStrings.ID.HoldownOppositeStudPlies_help, typeof(int), 0),

            new DataSetField("HoldownInstallDimension", ReportStrings.ID.HoldownInstallDimension_label, ReportStrings.ID.HoldownInstallDimension_help, typeof(float), 0f),

            new DataSetField("ShearComponentType", ReportStrings.ID.ShearComponentType_label, ReportStrings.ID.ShearComponentType_help, typeof(string), string.Empty),
            new DataSetField("ShearModel", ReportStrings.ID.ShearModel_label, ReportStrings.ID.ShearModel_help, typeof(string), string.Empty),
            new DataSetField("ShearPlacementType", ReportStrings.ID.ShearPlacementType_label, ReportStrings.ID.ShearPlacementType_help, typeof(string), string.Empty),
            new DataSetField("ShearFabricationType", ReportStrings.ID.ShearFabricationType_label, ReportStrings.ID.ShearFabricationType_help, typeof(string), string.Empty),
            new DataSetField("ShearStrappingAttachment", ReportStrings.ID.ShearStrappingAttachment_label, ReportStrings.ID.ShearStrappingAttachment_help, typeof(string), string.Empty),
            new DataSetField("ShearStrappingMaterial", ReportStrings.ID.ShearStrappingMaterial_label, ReportStrings.ID.ShearStrappingMaterial_help, typeof(string), string.Empty),
            new DataSetField("ShearCavityDirection", ReportStrings.ID.ShearCavityDirection_label, ReportStrings.ID.ShearCavityDirection_help, typeof(string), string.Empty),

            new DataSetField("PortalFabricationType", ReportStrings.ID.PortalFabricationType_label, ReportStrings.ID.PortalFabricationType_help, typeof(string), string.Empty),
            new DataSetField("PortalWallSide", ReportStrings.ID.PortalWallSide_label, ReportStrings.ID.PortalWallSide_help, typeof(string), string.Empty),

            new DataSetField("PortalLeftComponent", ReportStrings.ID.PortalLeftComponent_label, ReportStrings.ID.PortalLeftComponent_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftComponentPlacementType", ReportStrings.ID.PortalLeftComponentPlacementType_label, ReportStrings.ID.PortalLeftComponentPlacementType_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftPanelModel", ReportStrings.ID.PortalLeftPanelModel_label, ReportStrings.ID.PortalLeftPanelModel_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.PortalLeftPanelStrappingAttachment_label, ReportStrings.ID.PortalLeftPanelStrappingAttachment_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.PortalLeftPanelStrappingMaterial_label, ReportStrings.ID.PortalLeftPanelStrappingMaterial_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftPostModel", ReportStrings.ID.PortalLeftPostModel_label, ReportStrings.ID.PortalLeftPostModel_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftPostPlies", ReportStrings.ID.PortalLeftPostPlies_label, ReportStrings.ID.PortalLeftPostPlies_help, typeof(float), 0f),
            new DataSetField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.PortalLeftBeamPocketTemplateName_label, ReportStrings.ID.PortalLeftBeamPocketTemplateName_help, typeof(string), string.Empty),
            new DataSetField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.PortalLeftBeamPocketSupportTemplateName_label, ReportStrings.ID.PortalLeftBeamPocketSupportTemplateName_help, typeof(string), string.Empty),

            new DataSetField("PortalRightComponent", ReportStrings.ID.PortalRightComponent_label, ReportStrings.ID.PortalRightComponent_help, typeof(string), string.Empty),
            new DataSetField("PortalRightComponentPlacementType", ReportStrings.ID.PortalRightComponentPlacementType_label, ReportStrings.ID.PortalRightComponentPlacementType_help, typeof(string), string.Empty),
            new DataSetField("PortalRightPanelModel", ReportStrings.ID.PortalRightPanelModel_label, ReportStrings.ID.PortalRightPanelModel_help, typeof(string), string.Empty),
            new DataSetField("PortalRightPanelStrappingAttachment", ReportStrings.ID.PortalRightPanelStrappingAttachment_label, ReportStrings.ID.PortalRightPanelStrappingAttachment_help, typeof(string), string.Empty),
            new DataSetField("PortalRightPanelStrappingMaterial", ReportStrings.ID.PortalRightPanelStrappingMaterial_label, ReportStrings.ID.PortalRightPanelStrappingMaterial_help, typeof(string), string.Empty),
            new DataSetField("PortalRightPostModel", ReportStrings.ID.PortalRightPostModel_label, ReportStrings.ID.PortalRightPostModel_help, typeof(string), string.Empty),
            new DataSetField("PortalRightPostPlies", ReportStrings.ID.PortalRightPostPlies_label, ReportStrings.ID.PortalRightPostPlies_help, typeof(float), 0f),
            new DataSetField("PortalRightBeamPocketTemplateName", ReportStrings.ID.PortalRightBeamPocketTemplateName_label, ReportStrings.ID.PortalRightBeamPocketTemplateName_help, typeof(string), string.Empty),
            new DataSetField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.PortalRightBeamPocketSupportTemplateName_label, ReportStrings.ID.PortalRightBeamPocketSupportTemplateName_help, typeof(string), string.Empty),

            new DataSetField("PortalHeaderMaterial", ReportStrings.ID.PortalHeaderMaterial_label, ReportStrings.ID.PortalHeaderMaterial_help, typeof(string), string.Empty),
            new DataSetField("PortalHeaderMaterialPly", ReportStrings.ID.PortalHeaderMaterialPly_label, ReportStrings.ID.PortalHeaderMaterialPly_help, typeof(float), 0f),
            new DataSetField("PortalHeaderHeight", ReportStrings.ID.PortalHeaderHeight_label, ReportStrings.ID.PortalHeaderHeight_help, typeof(float), 0f),
            new DataSetField("PortalLabel", ReportStrings.ID.PortalLabel_label, ReportStrings.ID.PortalLabel_help, typeof(string), string.Empty),

            new DataSetField("FTAOStripBracingReferenceSide", ReportStrings.ID.FTAOStripBracingReferenceSide_label, ReportStrings.ID.FTAOStripBracingReferenceSide_label, typeof(string), string.Empty),
            new DataSetField("FTAOStripBracingAttachment", ReportStrings.ID.FTAOStripBracingAttachment_label, ReportStrings.ID.FTAOStripBracingAttachment_help, typeof(string), string.Empty),
            new DataSetField("FTAOStripBracingMaterial", ReportStrings.ID.FTAOStripBracingMaterial_label, ReportStrings.ID.FTAOStripBracingMaterial_help, typeof(string), string.Empty),
            new DataSetField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.FTAOStripBracingAppliedAgainst_label, ReportStrings.ID.FTAOStripBracingAppliedAgainst_help, typeof(string), string.Empty),

            new DataSetField("IsStudTie", ReportStrings.ID.IsStudTie_label, ReportStrings.ID.IsStudTie_help, typeof(bool), false),
            new DataSetField("StudTieGenerateAutomatic", ReportStrings.ID.StudTieGenerateAutomatic_label, ReportStrings.ID.StudTieGenerateAutomatic_help, typeof(string), string.Empty),
            new DataSetField("StudTieSpacing", ReportStrings.ID.StudTieSpacing_label, ReportStrings.ID.StudTieSpacing_help, typeof(float), 0f),
            new DataSetField("StudTieMaterial", ReportStrings.ID.StudTieMaterial_label, ReportStrings.ID.StudTieMaterial_help, typeof(string), string.Empty),
            new DataSetField("StudTieLabel", ReportStrings.ID.StudTieLabel_label, ReportStrings.ID.StudTieLabel_help, typeof(string), string.Empty),
            new DataSetField("StudTieQuantity", ReportStrings.ID.StudTieQuantity_label, ReportStrings.ID.StudTieQuantity_help, typeof(int), 0),
            new DataSetField("StudTieAttachment", ReportStrings.ID.StudTieAttachment_label, ReportStrings.ID.StudTieAttachment_help, typeof(string), string.Empty),

            new DataSetField("StudTieElevationLocation", ReportStrings.ID.StudTieElevationLocation_label, ReportStrings.ID.StudTieElevationLocation_help, typeof(string), string.Empty),
            new DataSetField("StudTieInstallDimension", ReportStrings.ID.StudTieInstallDimension_label, ReportStrings.ID.StudTieInstallDimension_help, typeof(float), 0f),

            new DataSetField("NailingRegionLabel", ReportStrings.ID.NailingRegionLabel_label, ReportStrings.ID.NailingRegionLabel_help, typeof(string), string.Empty),
            new DataSetField("NailingRegionName", ReportStrings.ID.NailingRegionName_label, ReportStrings.ID.NailingRegionName_help, typeof(string), string.Empty),
            new DataSetField("NailingRegionMaxFieldSpacing", ReportStrings.ID.NailingRegionMaxFieldSpacing_label, ReportStrings.ID.NailingRegionMaxFieldSpacing_help, typeof(float), 0f),
            new DataSetField("NailingRegionFieldRows", ReportStrings.ID.NailingRegionFieldRows_label, ReportStrings.ID.NailingRegionFieldRows_help, typeof(int), 0),
            new DataSetField("NailingRegionRowSpacing", ReportStrings.ID.NailingRegionRowSpacing_label, ReportStrings.ID.NailingRegionRowSpacing_help, typeof(float), 0f),
            new DataSetField("NailingRegionFastenerMaterial", ReportStrings.ID.NailingRegionFastenerMaterial_label, ReportStrings.ID.NailingRegionFastenerMaterial_help, typeof(string), string.Empty),

            new DataSetField("ReceptacleInfo_PartCode", ReportStrings.ID.ReceptacleInfo_PartCode_label, ReportStrings.ID.ReceptacleInfo_PartCode_help, typeof(string), string.Empty),
            new DataSetField("ReceptacleInfo_Material", ReportStrings.ID.ReceptacleInfo_Material_label, ReportStrings.ID.ReceptacleInfo_Material_help, typeof(string), string.Empty),
            new DataSetField("ReceptacleInfo_Attachment", ReportStrings.ID.ReceptacleInfo_Attachment_label, ReportStrings.ID.ReceptacleInfo_Attachment_help, typeof(string), string.Empty),
            new DataSetField("ReceptacleInstallLocation", ReportStrings.ID.ReceptacleInstallLocation_label, ReportStrings.ID.ReceptacleInstallLocation_help, typeof(float), 0f),
            new DataSetField("ReceptacleInstallHeight", ReportStrings.ID.ReceptacleInstallHeight_label, ReportStrings.ID.ReceptacleInstallHeight_help, typeof(float), 0f),
            new DataSetField("ReceptacleWallSide", ReportStrings.ID.ReceptacleWallSide_label, ReportStrings.ID.ReceptacleWallSide_help, typeof(string), string.Empty),
            new DataSetField("ReceptacleInfo_PartTypeName", ReportStrings.ID.ReceptacleInfo_PartTypeName_label, ReportStrings.ID.ReceptacleInfo_PartTypeName_help, typeof(string), string.Empty),
            new DataSetField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.ReceptacleInfo_PartTypeDisplayName_label, ReportStrings.ID.ReceptacleInfo_PartTypeDisplayName_help, typeof(string), string.Empty),
            new DataSetField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.ReceptacleInfo_ShiftToNearestMember_label, ReportStrings.ID.ReceptacleInfo_ShiftToNearestMember_help, typeof(bool), false),
            new DataSetField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.ReceptacleInfo_ShiftTolerance_label, ReportStrings.ID.ReceptacleInfo_ShiftTolerance_help, typeof(float), 0f),
         };
      }

      #region IDataSetCreator Members

      /// <summary>
      /// The fixed, non-localized identifier of this data set. It is kept separate from
      /// DisplayName, which returns a string ID for the text shown to users.
      /// </summary>
      public string DataSetName
      {
         // Returns the literal "Elevation" on every read. Any lookup keyed on this text needs the
         // same spelling and case, because the value is a plain string compared as given and not a
         // resource ID.
         get { return "Elevation"; }
      }

      /// <summary>
      /// Lists the interface types associated with this data set's tables. Both names describe
      /// creating rows, one for notching and one for general sheathing fastener data. These match
      /// the ContainsNotchInfo, MemberContainsNotch and RowContainsSheathingFastenerGeneralInfo
      /// flags and the notch and FastenerGeneral_ columns declared in GetDataSetItems.
      /// </summary>
      public List<Type> TableInterfaces
      {
         // A new list is built on each read rather than cached in a field. A caller that adds or
         // removes types changes only its own copy, and the next read again holds exactly the two
         // types below.
         get
         {
            // Holds exactly two entries, in this order: ICreateNotchingRows first and
            // ICreateSheathingFastenerGeneralRows second. Adding a table interface here without
            // adding matching columns in GetDataSetItems leaves that interface with no column
            // named for its data in this set.
            return new List<Type>()
            {
               typeof(ICreateNotchingRows),
               typeof(ICreateSheathingFastenerGeneralRows)
            };
         }
      }

      /// <summary>
      /// Lists the interface types associated with this data set's rows. There are twelve of them:
      /// the general IElevationViewDataRow plus one IReportOn interface for each topic group of
      /// columns. The groups are notching, ripped stud, general sheathing fastener, FTAO member,
      /// holdown, holdown install dimension, stud tie, stud tie install dimension, nailing region,
      /// receptacle, and receptacle install dimension.
      /// </summary>
      public List<Type> RowInterfaces
      {
         // Like TableInterfaces, this getter builds a new list each time. Repeated reads give
         // equal but separate lists, so comparing two results by reference never finds them the
         // same.
         get
         {
            // The topic interfaces line up with column groups in GetDataSetItems.
            // IReportOnRippedStudRow matches IsRippedStud and the RippedStud columns.
            // IReportOnHoldownInfo matches the Holdown columns, and
            // IReportOnHoldownInstallDimensionInfo matches HoldownInstallDimension. The stud tie
            // and receptacle interfaces follow the same split between general columns and
            // install-dimension columns. When a row interface is added here, its columns need to
            // be added to the field list with types and defaults as well.
            return new List<Type>()
            {
               typeof(IElevationViewDataRow),
               typeof(IReportOnNotchingRow),
               typeof(IReportOnRippedStudRow),
               typeof(IReportOnSheathingFastenerGeneral),
               typeof(IReportOnFTAOMemberInfo),
               typeof(IReportOnHoldownInfo),
               typeof(IReportOnHoldownInstallDimensionInfo),
               typeof(IReportOnStudTieInfo),
               typeof(IReportOnStudTieInstallDimensionInfo),
               typeof(IReportOnNailingRegionInfo),
               typeof(IReportOnReceptacleInfo),
               typeof(IReportOnReceptacleInstallDimensionInfo),
            };
         }
      }

      /// <summary>
      /// Declares the query parameters a report built on this data set can take. Each entry pairs a
      /// parameter key with a label ID and a help ID. No default value or type is given here,
      /// unlike the DataSetField entries.
      /// </summary>
      public List<QueryParameterField> QueryParameters
      {
         // Returns a new list on each read, holding exactly three parameters in a fixed order.
         get
         {
            // The parameter keys do not always match the names of their string IDs.
            // "BundleOrderSelected" uses the BundleOrder IDs, and "WallTypeSelected" uses the
            // WallTypeFilter IDs. Only "IncludeLaborWorkTypes" has IDs named after its key. When
            // renaming either side, change the key and the ReportStrings IDs separately, since one
            // is not derived from the other.
            return new List<QueryParameterField>()
            {
               new QueryParameterField("IncludeLaborWorkTypes", ReportStrings.ID.IncludeLaborWorkTypes_label, ReportStrings.ID.IncludeLaborWorkTypes_help),
               new QueryParameterField("BundleOrderSelected", ReportStrings.ID.BundleOrder_label, ReportStrings.ID.BundleOrder_help),
               new QueryParameterField("WallTypeSelected", ReportStrings.ID.WallTypeFilter_label, ReportStrings.ID.WallTypeFilter_help),
            };
         }
      }

      /// <summary>
      /// Returns a ReportStrings ID rather than text. The display name stays localizable, while
      /// DataSetName keeps the fixed key "Elevation".
      /// </summary>
      public ReportStrings.ID DisplayName
      {
         // The ID names ElevationView, matching the IElevationViewDataRow row interface, while
         // DataSetName returns "Elevation". These are two distinct values and neither is built
         // from the other.
         get { return ReportStrings.ID.ElevationViewDataSetName; }
      }

      /// <summary>
      /// Supplies the description as a ReportStrings ID, resolved to text through the same string
      /// table as the column labels and help.
      /// </summary>
      public ReportStrings.ID Description
      {
         // Always the same ID. No value depends on instance state or on the licensing check below.
         get { return ReportStrings.ID.ElevationViewDescription; }
      }

      /// <summary>
      /// Gives the category as a ReportStrings ID, so the grouping label is localized like the
      /// display name and description.
      /// </summary>
      public ReportStrings.ID Category
      {
         // Returns ElevationViewCategory on every read, from the same ElevationView family of IDs
         // as DisplayName and Description.
         get { return ReportStrings.ID.ElevationViewCategory; }
      }

      /// <summary>
      /// Reports whether the current license allows this data set, and reads it fresh on every
      /// access. No result is stored, so a change in the selected license options shows up on the
      /// next read without creating a new instance.
      /// </summary>
      public bool ValidLicensing
      {
         // The result comes straight from SecurityChecker.IsOptionSelected for
         // LicenseCategory.StructureViewDataJsonAPI, with no other condition joined to it. Whether
         // this data set counts as licensed rests on that single option alone.
         get { return SecurityChecker.IsOptionSelected(LicenseCategory.StructureViewDataJsonAPI); }
      }

      /// <summary>
      /// The visibility flag does not depend on licensing. A caller that must hide unlicensed data
      /// sets has to check ValidLicensing as well, because this property alone never turns false.
      /// </summary>
      public bool IsVisible
      {
         // Returns true on every read.
         get { return true; }
      }

      #endregion
   }
}
