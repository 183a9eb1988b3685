/*
 * Declares the Production data set to the reporting framework through IDataSetCreator. It supplies
 * a flat catalogue of named, typed report fields, along with a fixed identifier, string IDs for
 * the display name, description and category, a licensing check and a visibility flag.
 * GetDataSetItems builds every field as a DataSetField carrying its name, label ID, help ID, value
 * type and default. TableInterfaces, RowInterfaces and QueryParameters list the table interfaces,
 * row interfaces and query keys tied to this data set. The class keeps no state, so each member
 * computes its answer when read, and the members can be read in any order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Daldaren;
using Daldaren.Member;
using Daldaren.Security;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.DataSets
{
  /// <summary>
  /// Has no fields, so one instance can serve any number of callers; the only value tied to the
  /// instance is the default of the ThisRow entry, which is the instance itself. Field types are
  /// not uniform across similar concepts: PlateSortOrder is a string, StudSortOrder a float and
  /// SheathingSortOrder an int; BlockingPlies is an int while PortalLeftPostPlies,
  /// PortalRightPostPlies and PortalHeaderMaterialPly are floats; CountInBundle is a string. Code
  /// that reads these values must use each declared type as written. String and string in the
  /// receptacle entries name the same type.
  /// </summary>
  public class ProductionDataSet : IDataSetCreator
  {
    #region Methods and Functions to Create a DataSet

    /// <summary>
    /// Builds a new list on every call, so a caller that adds, removes or edits entries never
    /// affects the next call, at the cost of allocating every entry again. Each entry passes a
    /// field name, a ReportStrings label ID, a help ID, the value Type and a default; ThisRow alone
    /// passes a sixth argument, false. The list keeps the order written here, and nothing here
    /// checks that names are unique. The Weight entry uses the MemberWeight string IDs, and the
    /// nailing region entries use help IDs without the underscore, so a search by field name or by
    /// the help_ prefix misses them.
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // Defaults follow the declared type: strings are empty, bools false, floats 0.0f and Point
      // arrays empty. Ints are split: StudCount, ComponentTrimmerLeftID, ComponentTrimmerRightID,
      // BlockingPlies, BlockingRow, SheathingLayer, SheathingSortOrder and CompUniqueNum default
      // to -1, while HoldownAdjacentStudPlies, HoldownOppositeStudPlies, StudTieQuantity and
      // NailingRegionFieldRows default to 0. The remaining defaults are MemberType.TYPE_ALL for
      // PartTypeEnum, FirstCrippleDimensionFrom.PLATE for MeasureCrippleFrom, Point(0,0) for
      // BottomPlateWallLabelLocation, an empty string for the object-typed WallObj and Portal, and
      // the instance for ThisRow.
      return new List<DataSetField>
      {     
        //Bundle level items
        new DataSetField("JobName", ReportStrings.ID.labelJobName, ReportStrings.ID.help_JobName, typeof(string), string.Empty),
        new DataSetField("BundleName", ReportStrings.ID.labelBundleName, ReportStrings.ID.help_BundleName, typeof(string), string.Empty),
        new DataSetField("MFBaseUnit", ReportStrings.ID.labelMFBaseUnit, ReportStrings.ID.help_MFBaseUnit, typeof(string), string.Empty),
        new DataSetField("MFRefUnit", ReportStrings.ID.labelMFRefUnit, ReportStrings.ID.help_MFRefUnit, typeof(string), string.Empty),
        new DataSetField("CountInBundle", ReportStrings.ID.labelCountInBundle, ReportStrings.ID.help_CountInBundle, typeof(string), string.Empty),

        //Level items
        new DataSetField("LevelName", ReportStrings.ID.labelLevelName, ReportStrings.ID.help_LevelName, typeof(string), string.Empty),

        //Wall Items
        new DataSetField("IsWallRaked", ReportStrings.ID.labelIsWallRaked, ReportStrings.ID.help_IsWallRaked, typeof(bool), false),
        new DataSetField("WallName", ReportStrings.ID.labelWallName, ReportStrings.ID.help_WallName, typeof(string), string.Empty),

        //Plate Items
        new DataSetField("PlateSortOrder", ReportStrings.ID.labelPlateSortOrder, ReportStrings.ID.help_PlateSortOrder, typeof(string), string.Empty),
        new DataSetField("IsFirstTopPlate", ReportStrings.ID.labelIsFirstTopPlate, ReportStrings.ID.help_IsFirstTopPlate, typeof(bool), false),
        new DataSetField("IsFirstBottomPlate", ReportStrings.ID.labelIsFirstBottomPlate, ReportStrings.ID.help_IsFirstBottomPlate, typeof(bool), false),
        new DataSetField("PlateLength", ReportStrings.ID.labelPlateLength, ReportStrings.ID.help_PlateLength, typeof(float), 0.0f),
        new DataSetField("PlateMaterialName", ReportStrings.ID.labelPlateMaterialName, ReportStrings.ID.help_PlateMaterialName, typeof(string), string.Empty),
        new DataSetField("PlateRightMiter", ReportStrings.ID.labelPlateRightMiter, ReportStrings.ID.help_PlateRightMiter, typeof(string), string.Empty),
        new DataSetField("PlateLeftMiter", ReportStrings.ID.labelPlateLeftMiter, ReportStrings.ID.help_PlateLeftMiter, typeof(string), string.Empty),
        new DataSetField("PlateRightBevel", ReportStrings.ID.labelPlateRightBevel, ReportStrings.ID.help_PlateRightBevel, typeof(string), string.Empty),
        new DataSetField("PlateLeftBevel", ReportStrings.ID.labelPlateLeftBevel, ReportStrings.ID.help_PlateLeftBevel, typeof(string), string.Empty),
        new DataSetField("IsPlateHeld", ReportStrings.ID.labelIsPlateHeld, ReportStrings.ID.help_IsPlateHeld, typeof(bool), false),
        new DataSetField("PlateHoldExtend", ReportStrings.ID.labelPlateHoldExtend, ReportStrings.ID.help_PlateHoldExtend, typeof(float), 0.0f),

        //Stud Items
        new DataSetField("StudLayoutStart", ReportStrings.ID.labelStudLayoutStart, ReportStrings.ID.help_StudLayoutStart, typeof(float), 0.0f),
        new DataSetField("PanelDiagonal", ReportStrings.ID.labelPanelDiagonal, ReportStrings.ID.help_PanelDiagonal, typeof(float), 0.0f),
        new DataSetField("StudLength", ReportStrings.ID.labelStudLength, ReportStrings.ID.help_StudLength, typeof(float), 0.0f),
        new DataSetField("IsBottomPlate", ReportStrings.ID.labelIsBottomPlate, ReportStrings.ID.help_IsBottomPlate, typeof(bool), false),
        new DataSetField("IsTopPlate", ReportStrings.ID.labelIsTopPlate, ReportStrings.ID.help_IsTopPlate, typeof(bool), false),
        new DataSetField("StudMaterial", ReportStrings.ID.labelStudMaterial, ReportStrings.ID.help_StudMaterial, typeof(string), string.Empty),
        new DataSetField("StudCount", ReportStrings.ID.labelStudCount, ReportStrings.ID.help_StudCount, typeof(int), -1),
        new DataSetField("StudSpacing", ReportStrings.ID.labelStudSpacing, ReportStrings.ID.help_StudSpacing, typeof(float), 0.0f),
        new DataSetField("RowContainsStudInfo", ReportStrings.ID.labelRowContainsStudInfo, ReportStrings.ID.help_RowContainsStudInfo, typeof(bool), false),
        new DataSetField("ProductionInfo", ReportStrings.ID.labelProductionInfo, ReportStrings.ID.help_ProductionInfo, typeof(string), string.Empty),
        new DataSetField("StudTopPlateStart", ReportStrings.ID.labelStudTopPlateStart, ReportStrings.ID.help_StudTopPlateStart, typeof(float), 0.0f),
        new DataSetField("StudBottomPlateStart", ReportStrings.ID.labelStudBottomPlateStart, ReportStrings.ID.help_StudBottomPlateStart, typeof(float), 0.0f),
        new DataSetField("StudLeftBevel", ReportStrings.ID.labelStudLeftBevel, ReportStrings.ID.help_StudLeftBevel, typeof(string), string.Empty),
        new DataSetField("StudRightBevel", ReportStrings.ID.labelStudRightBevel, ReportStrings.ID.help_StudRightBevel, typeof(string), string.Empty),
        new DataSetField("StudLeftMiter", ReportStrings.ID.labelStudLeftMiter, ReportStrings.ID.help_StudLeftMiter, typeof(string), string.Empty),
        new DataSetField("StudRightMiter", ReportStrings.ID.labelStudRightMiter, ReportStrings.ID.help_StudRightMiter, typeof(string), string.Empty),
        new DataSetField("StudSortOrder", ReportStrings.ID.labelStudSortOrder, ReportStrings.ID.help_StudSortOrder, typeof(float), 0.0f),

        //Component Items
        new DataSetField("WallContainsComponents", ReportStrings.ID.labelWallContainsComponents, ReportStrings.ID.help_WallContainsComponents, typeof(bool), false),
        new DataSetField("ComponentName", ReportStrings.ID.labelComponentName, ReportStrings.ID.help_ComponentName, typeof(string), string.Empty),
        new DataSetField("ComponentStart", ReportStrings.ID.labelComponentStart, ReportStrings.ID.help_ComponentStart, typeof(float), 0.0f),
        new DataSetField("ComponentEnd", ReportStrings.ID.labelComponentEnd, ReportStrings.ID.help_ComponentEnd, typeof(float), 0.0f),
        new DataSetField("ComponentUpDown", ReportStrings.ID.labelComponentUpDown, ReportStrings.ID.help_ComponentUpDown, typeof(string), string.Empty),
        new DataSetField("RowContainsComponentInfo", ReportStrings.ID.labelRowContainsComponentInfo, ReportStrings.ID.help_RowContainsComponentInfo, typeof(bool), false),
        new DataSetField("ComponentVerticalOffset", ReportStrings.ID.labelComponentVerticalOffset, ReportStrings.ID.help_ComponentVerticalOffset, typeof(float), 0.0f),
        new DataSetField("ComponentCuttingPieceName", ReportStrings.ID.labelComponentCuttingPieceName, ReportStrings.ID.help_ComponentCuttingPieceName, typeof(string), string.Empty),
        new DataSetField("ComponentCuttingMaterial", ReportStrings.ID.labelComponentCuttingMaterial, ReportStrings.ID.help_ComponentCuttingMaterial, typeof(string), string.Empty),
        new DataSetField("ComponentCuttingFlat", ReportStrings.ID.labelComponentCuttingFlat, ReportStrings.ID.help_ComponentCuttingFlat, typeof(bool), false),
        new DataSetField("ComponentLeftBevel", ReportStrings.ID.labelComponentLeftBevel, ReportStrings.ID.help_ComponentLeftBevel, typeof(string), string.Empty),
        new DataSetField("ComponentRightBevel", ReportStrings.ID.labelComponentRightBevel, ReportStrings.ID.help_ComponentRightBevel, typeof(string), string.Empty),
        new DataSetField("ComponentLeftMiter", ReportStrings.ID.labelComponentLeftMiter, ReportStrings.ID.help_ComponentLeftMiter, typeof(string), string.Empty),
        new DataSetField("ComponentRightMiter", ReportStrings.ID.labelComponentRightMiter, ReportStrings.ID.help_ComponentRightMiter, typeof(string), string.Empty),
        new DataSetField("ComponentNonFlushHeaderCripple", ReportStrings.ID.labelComponentNonFlushHeaderCripple, ReportStrings.ID.help_ComponentNonFlushHeaderCripple, typeof(float), 0.0f),
        new DataSetField("ComponentNonFlushFillerCripple", ReportStrings.ID.labelComponentNonFlushFillerCripple, ReportStrings.ID.help_ComponentNonFlushFillerCripple, typeof(float), 0.0f),
        new DataSetField("ComponentNonFlushSillCripple", ReportStrings.ID.labelComponentNonFlushSillCripple, ReportStrings.ID.help_ComponentNonFlushSillCripple, typeof(float), 0.0f),
        new DataSetField("ComponentCuttingLength", ReportStrings.ID.labelComponentCuttingLength, ReportStrings.ID.help_ComponentCuttingLength, typeof(float), 0.0f),
        new DataSetField("ComponentOpeningWidth", ReportStrings.ID.labelComponentOpeningWidth, ReportStrings.ID.help_ComponentOpeningWidth, typeof(float), 0.0f),
        new DataSetField("ComponentOpeningHeight", ReportStrings.ID.labelComponentOpeningHeight, ReportStrings.ID.help_ComponentOpeningHeight, typeof(float), 0.0f),
        new DataSetField("ComponentOpeningHeaderHeight", ReportStrings.ID.labelComponentOpeningHeaderHeight, ReportStrings.ID.help_ComponentOpeningHeaderHeight, typeof(float), 0.0f),
        new DataSetField("ComponentTrimmerLeftID", ReportStrings.ID.labelComponentTrimmerLeftID, ReportStrings.ID.help_ComponentTrimmerLeftID, typeof(int), -1),
        new DataSetField("ComponentTrimmerRightID", ReportStrings.ID.labelComponentTrimmerRightID, ReportStrings.ID.help_ComponentTrimmerRightID, typeof(int), -1),

        //Blocking Items
        new DataSetField("WallContainsBlocking", ReportStrings.ID.labelWallContainsBlocking, ReportStrings.ID.help_WallContainsBlocking, typeof(bool), false),
        new DataSetField("BlockingStartX", ReportStrings.ID.labelBlockingStartX, ReportStrings.ID.help_BlockingStartX, typeof(float), 0.0f),
        new DataSetField("BlockingStartY", ReportStrings.ID.labelBlockingStartY, ReportStrings.ID.help_BlockingStartY, typeof(float), 0.0f),
        new DataSetField("BlockingIsFirstBay", ReportStrings.ID.labelBlockingIsFirstBay, ReportStrings.ID.help_BlockingIsFirstBay, typeof(bool), false),
        new DataSetField("BlockingEndX", ReportStrings.ID.labelBlockingEndX, ReportStrings.ID.help_BlockingEndX, typeof(float), 0.0f),
        new DataSetField("BlockingEndY", ReportStrings.ID.labelBlockingEndY, ReportStrings.ID.help_BlockingEndY, typeof(float), 0.0f),
        new DataSetField("BlockingIsLastBay", ReportStrings.ID.labelBlockingIsLastBay, ReportStrings.ID.help_BlockingIsLastBay, typeof(bool), false),
        new DataSetField("BlockingStaggerDistance", ReportStrings.ID.labelBlockingStaggerDistance, ReportStrings.ID.help_BlockingStaggerDistance, typeof(float), 0.0f),
        new DataSetField("BlockingPlies", ReportStrings.ID.labelBlockingPlies, ReportStrings.ID.help_BlockingPlies, typeof(int), -1),
        new DataSetField("BlockingLetIn", ReportStrings.ID.labelBlockingLetIn, ReportStrings.ID.help_BlockingLetIn, typeof(bool), false),
        new DataSetField("BlockingNoBlockThroughCripple", ReportStrings.ID.labelBlockingNoBlockThroughCripple, ReportStrings.ID.help_BlockingNoBlockThroughCripple, typeof(bool), false),
        new DataSetField("BlockingCuttingMaterial", ReportStrings.ID.labelBlockingCuttingMaterial, ReportStrings.ID.help_BlockingCuttingMaterial, typeof(string), string.Empty),
        new DataSetField("BlockingCuttingLength", ReportStrings.ID.labelBlockingCuttingLength, ReportStrings.ID.help_BlockingCuttingLength, typeof(float), 0.0f),
        new DataSetField("BlockingCuttingLeftBevel", ReportStrings.ID.labelBlockingCuttingLeftBevel, ReportStrings.ID.help_BlockingCuttingLeftBevel, typeof(string), string.Empty),
        new DataSetField("BlockingCuttingRightBevel", ReportStrings.ID.labelBlockingCuttingRightBevel, ReportStrings.ID.help_BlockingCuttingRightBevel, typeof(string), string.Empty),
        new DataSetField("BlockingCuttingLeftMiter", ReportStrings.ID.labelBlockingCuttingLeftMiter, ReportStrings.ID.help_BlockingCuttingLeftMiter, typeof(string), string.Empty),
        new DataSetField("BlockingCuttingRightMiter", ReportStrings.ID.labelBlockingCuttingRightMiter, ReportStrings.ID.help_BlockingCuttingRightMiter, typeof(string), string.Empty),
        new DataSetField("BlockingRow", ReportStrings.ID.labelBlockingRow, ReportStrings.ID.help_BlockingRow, typeof(int), -1),
        new DataSetField("BlockingJustification", ReportStrings.ID.labelBlockingJustification, ReportStrings.ID.help_BlockingJustification,typeof(string), string.Empty),
        new DataSetField("RowContainsBlockingInfo", ReportStrings.ID.labelRowContainsBlockingInfo, ReportStrings.ID.help_RowContainsBlockingInfo, typeof(bool), false),

        //Strip Bracing Items
        new DataSetField("WallContainsStripBracing", ReportStrings.ID.labelWallContainsStripBracing, ReportStrings.ID.help_WallContainsStripBracing, typeof(bool), false),
        new DataSetField("RowContainsStripBracingInfo", ReportStrings.ID.labelRowContainsStripBracingInfo, ReportStrings.ID.help_RowContainsStripBracingInfo, typeof(bool), false),
        new DataSetField("StripBracingType", ReportStrings.ID.labelStripBracingType, ReportStrings.ID.help_StripBracingType, typeof(string), string.Empty),
        new DataSetField("StripBracingMaterial", ReportStrings.ID.labelStripBracingMaterial, ReportStrings.ID.help_StripBracingMaterial, typeof(string), string.Empty),
        new DataSetField("StripBracingLength", ReportStrings.ID.labelStripBracingLength, ReportStrings.ID.help_StripBracingLength, typeof(float), 0.0f),
        new DataSetField("StripBracingStartX", ReportStrings.ID.labelStripBracingStartX, ReportStrings.ID.help_StripBracingStartX, typeof(float), 0.0f),
        new DataSetField("StripBracingStartY", ReportStrings.ID.labelStripBracingStartY, ReportStrings.ID.help_StripBracingStartY, typeof(float), 0.0f),
        new DataSetField("StripBracingEndX", ReportStrings.ID.labelStripBracingEndX, ReportStrings.ID.help_StripBracingEndX, typeof(float), 0.0f),
        new DataSetField("StripBracingEndY", ReportStrings.ID.labelStripBracingEndY, ReportStrings.ID.help_StripBracingEndY, typeof(float), 0.0f),
        new DataSetField("StripBracingLetIn", ReportStrings.ID.labelStripBracingLetIn, ReportStrings.ID.help_StripBracingLetIn, typeof(bool), false),

        //Sheathing Items
        new DataSetField("WallContainsSheathing", ReportStrings.ID.labelWallContainsSheathing, ReportStrings.ID.help_WallContainsSheathing, typeof(bool), false),
        new DataSetField("RowContainsSheathingInfo", ReportStrings.ID.labelRowContainsSheathingInfo, ReportStrings.ID.help_RowContainsSheathingInfo, typeof(bool), false),
        new DataSetField("SheathingStartModifier", ReportStrings.ID.labelSheathingStartModifier, ReportStrings.ID.help_SheathingStartModifier, typeof(string), string.Empty),
        new DataSetField("SheathingLayer", ReportStrings.ID.labelSheathingLayer, ReportStrings.ID.help_SheathingLayer, typeof(int), -1),
        new DataSetField("SheathingType", ReportStrings.ID.labelSheathingType, ReportStrings.ID.help_SheathingType, typeof(string), string.Empty),
        new DataSetField("SheathingWidth", ReportStrings.ID.labelSheathingWidth, ReportStrings.ID.help_SheathingWidth, typeof(float), 0.0f),
        new DataSetField("SheathingHeight", ReportStrings.ID.labelSheathingHeight, ReportStrings.ID.help_SheathingHeight, typeof(float), 0.0f),
        new DataSetField("SheathingMaterial", ReportStrings.ID.labelSheathingMaterial, ReportStrings.ID.help_SheathingMaterial, typeof(string), string.Empty),
        new DataSetField("SheathingEndModifier", ReportStrings.ID.labelSheathingEndModifier, ReportStrings.ID.help_SheathingEndModifier, typeof(string), string.Empty),
        new DataSetField("SheathingStartDistance", ReportStrings.ID.labelSheathingStartDistance, ReportStrings.ID.help_SheathingStartDistance, typeof(float), 0.0f),
        new DataSetField("SheathingEndDistance", ReportStrings.ID.labelSheathingEndDistance, ReportStrings.ID.help_SheathingEndDistance, typeof(float), 0.0f),
        new DataSetField("SheathingSortOrder", ReportStrings.ID.labelSheathingSortOrder, ReportStrings.ID.help_SheathingSortOrder, typeof(int), -1),
        new DataSetField("SheathingOverlapDistance", ReportStrings.ID.labelSheathingOverlapDistance, ReportStrings.ID.help_SheathingOverlapDistance, typeof(float), 0.0f),
        new DataSetField("SheathingOverlapString", ReportStrings.ID.labelSheathingOverlapString, ReportStrings.ID.help_SheathingOverlapString, typeof(string), string.Empty),

        //Top Plate Items 
        new DataSetField( "BottomPoints", ReportStrings.ID.labelBottomPoints, ReportStrings.ID.help_BottomPoints, typeof(Point[]), new Point[0] ) ,
        new DataSetField( "IsTopPlateConnected", ReportStrings.ID.labelIsTopPlateConnected, ReportStrings.ID.help_IsTopPlateConnected, typeof( bool ), false ),
        new DataSetField( "IsBottomPlateConnected", ReportStrings.ID.labelIsBottomPlateConnected, ReportStrings.ID.help_IsBottomPlateConnected, typeof( bool ), false),
        new DataSetField( "PartTypeEnum" , ReportStrings.ID.labelPartTypeEnum, ReportStrings.ID.help_PartTypeEnum , typeof(object), MemberType.TYPE_ALL),

        new DataSetField("BottomPlateWallLabel", ReportStrings.ID.labelBottomPlateWallLabel, ReportStrings.ID.help_BottomPlateWallLabel, typeof(string), string.Empty),
        new DataSetField("BottomPlateWallLabelLocation", ReportStrings.ID.labelBottomPlateWallLabelLocation, ReportStrings.ID.help_BottomPlateWallLabelLocation, typeof(Point), new Point(0,0)),

        new DataSetField("MemberIsVertical", ReportStrings.ID.labelMemberIsVertical, ReportStrings.ID.help_MemberIsVertical, typeof(bool), false),

        new DataSetField("ThisRow", ReportStrings.ID.labelThisRow, ReportStrings.ID.help_ThisRow, typeof(IDataRow), this, false),
        new DataSetField("WallObj", ReportStrings.ID.labelWallObj, ReportStrings.ID.help_WallObj, typeof(object), string.Empty),

        //Misc others
        new DataSetField("Portal", ReportStrings.ID.labelPortal,ReportStrings.ID.help_Portal, typeof(object),string.Empty),
        new DataSetField("ElevationPoints",ReportStrings.ID.labelElevationPoints, ReportStrings.ID.help_ElevationPoints, typeof(Point[]), new Point[0]),
        new DataSetField("LabelLineSegment", ReportStrings.ID.labelLabelLineSegment, ReportStrings.ID.help_LabelLineSegment, typeof(Point[]), new Point[0]),
        new DataSetField("LabelLocation", ReportStrings.ID.labelLabelLocation, ReportStrings.ID.help_LabelLocation, typeof(Point[]), new Point[0]),
        new DataSetField("SheathingSheetFull", ReportStrings.ID.labelSheathingSheetFull, ReportStrings.ID.help_SheathingSheetFull, typeof(bool), false),
        new DataSetField("PartLabel", ReportStrings.ID.labelPartLabel, ReportStrings.ID.help_PartLabel, typeof(string), string.Empty),
        new DataSetField("WallHeight", ReportStrings.ID.labelWallHeight, ReportStrings.ID.help_WallHeight, typeof(float), 0.0f),
        new DataSetField("WallContainsStackedOpenings", ReportStrings.ID.labelWallContainsStackedOpenings, ReportStrings.ID.help_WallContainsStackedOpenings, typeof(bool), false),
        new DataSetField("MeasureCrippleFrom", ReportStrings.ID.labelMeasureCrippleFrom, ReportStrings.ID.help_MeasureCrippleFrom, typeof(object), Daldaren.Shared.DisplayProperties.FirstCrippleDimensionFrom.PLATE),
        new DataSetField("BoardFootageSheathing", ReportStrings.ID.labelBoardFootageSheathing, ReportStrings.ID.help_BoardFootageSheathing, typeof(float), 0.0f),
        new DataSetField("BoardFootageActualLength", ReportStrings.ID.labelBoardFootageActualLength, ReportStrings.ID.help_BoardFootageActualLength, typeof(float), 0.0f),
        new DataSetField("BoardFootage", ReportStrings.ID.labelBoardFootage, ReportStrings.ID.help_BoardFootage, typeof(float), 0.0f),
        new DataSetField("IsElevationHatched", ReportStrings.ID.labelIsElevationHatched, ReportStrings.ID.help_IsElevationHatched, typeof(bool), false),
        new DataSetField("PanelUniqueID", ReportStrings.ID.labelPanelUniqueID, ReportStrings.ID.help_PanelUniqueID, typeof(string), string.Empty),
        new DataSetField("BundleUniqueID", ReportStrings.ID.labelBundleUniqueID, ReportStrings.ID.help_BundleUniqueID, typeof(string), string.Empty),

        new DataSetField("TopPlateTrenchDepth", ReportStrings.ID.labelTopPlateTrenchDepth, ReportStrings.ID.help_TopPlateTrenchDepth, typeof(float), 0.0f),
        new DataSetField("BotPlateTrenchDepth", ReportStrings.ID.labelBotPlateTrenchDepth, ReportStrings.ID.help_BotPlateTrenchDepth, typeof(float), 0.0f),

        new DataSetField("Weight", ReportStrings.ID.labelMemberWeight, ReportStrings.ID.help_MemberWeight, typeof(float), 0.0f),

        new DataSetField("FastenerGeneral_MaterialName", ReportStrings.ID.labelFastenerGeneral_MaterialName, ReportStrings.ID.help_FastenerGeneral_MaterialName, typeof(string), string.Empty),
        new DataSetField("FastenerGeneral_IsLooseFasteners", ReportStrings.ID.labelFastenerGeneral_IsLooseFasteners, ReportStrings.ID.help_FastenerGeneral_IsLooseFasteners, typeof(bool), false),
        new DataSetField("FastenerGeneral_Layer", ReportStrings.ID.labelFastenerGeneral_Layer, ReportStrings.ID.help_FastenerGeneral_Layer, typeof(string), string.Empty),
        new DataSetField("FastenerGeneral_FieldSpacing", ReportStrings.ID.labelFastenerGeneral_FieldSpacing, ReportStrings.ID.help_FastenerGeneral_FieldSpacing, typeof(float), 0.0f),
        new DataSetField("FastenerGeneral_EdgeSpacing", ReportStrings.ID.labelFastenerGeneral_EdgeSpacing, ReportStrings.ID.help_FastenerGeneral_EdgeSpacing, typeof(float), 0.0f),
        new DataSetField("FastenerGeneral_PerimeterRows", ReportStrings.ID.labelFastenerGeneral_PerimeterRows, ReportStrings.ID.help_FastenerGeneral_PerimeterRows, typeof(string), string.Empty),
        new DataSetField("FastenerGeneral_EndGap", ReportStrings.ID.labelFastenerGeneral_EndGap, ReportStrings.ID.help_FastenerGeneral_EndGap, typeof(float), 0.0f),
        new DataSetField("FastenerGeneral_ZoneName", ReportStrings.ID.labelFastenerGeneral_ZoneName, ReportStrings.ID.help_FastenerGeneral_ZoneName, typeof(string), string.Empty),
        new DataSetField("RowContainsSheathingFastenerGeneralInfo", ReportStrings.ID.labelRowContainsSheathingFastenerGeneralInfo, ReportStrings.ID.help_RowContainsSheathingFastenerGeneralInfo, typeof(bool), false),
        new DataSetField("CompUniqueNum", ReportStrings.ID.labelCompUniqueNum, ReportStrings.ID.help_CompUniqueNum, typeof(int), -1),
        new DataSetField("ComponentTypeID", ReportStrings.ID.labelComponentTypeID, ReportStrings.ID.help_ComponentTypeID, typeof(string), string.Empty),

        //Holdown Items
        new DataSetField("IsHoldown", ReportStrings.ID.labelIsHoldown, ReportStrings.ID.help_IsHoldown, typeof(bool), false),
        new DataSetField("HoldownMaterial", ReportStrings.ID.labelHoldownMaterial, ReportStrings.ID.help_HoldownMaterial, typeof(string), string.Empty),
        new DataSetField("HoldownMirrored", ReportStrings.ID.labelHoldownMirrored, ReportStrings.ID.help_HoldownMirrored, typeof(bool), false),
        new DataSetField("HoldownLocation", ReportStrings.ID.labelHoldownLocation, ReportStrings.ID.help_HoldownLocation, typeof(string), string.Empty),
        new DataSetField("HoldownVerticalOffset", ReportStrings.ID.labelHoldownVerticalOffset, ReportStrings.ID.help_HoldownVerticalOffset, typeof(float), 0.0f),
        new DataSetField("HoldownMinimumClearance", ReportStrings.ID.labelHoldownMinimumClearance, ReportStrings.ID.help_HoldownMinimumClearance, typeof(float), 0.0f),
        new DataSetField("HoldownPlaceAdjacentStuds", ReportStrings.ID.labelHoldownPlaceAdjacentStuds, ReportStrings.ID.help_HoldownPlaceAdjacentStuds, typeof(bool), false),
        new DataSetField("HoldownAdjacentStudPlies", ReportStrings.ID.labelHoldownAdjacentStudPlies, ReportStrings.ID.help_HoldownAdjacentStudPlies, typeof(int), 0),
        new DataSetField("HoldownAdjacentStudMaterial", ReportStrings.ID.labelHoldownAdjacentStudMaterial, ReportStrings.ID.help_HoldownAdjacentStudMaterial, typeof(string), string.Empty),
        new DataSetField("HoldownPlaceOppositeStuds", ReportStrings.ID.labelHoldownPlaceOppositeStuds, ReportStrings.ID.help_HoldownPlaceOppositeStuds, typeof(bool), false),
        new DataSetField("HoldownOppositeStudPlies", ReportStrings.ID.labelHoldownOppositeStudPlies, ReportStrings.ID.help_HoldownOppositeStudPlies, typeof(int), 0),
        new DataSetField("HoldownInstallDimension", ReportStrings.ID.labelHoldownInstallDimension, ReportStrings.ID.help_HoldownInstallDimension, typeof(float), 0.0f),

        //Shear Panel Details
        new DataSetField("ShearComponentType", ReportStrings.ID.labelShearComponentType, ReportStrings.ID.help_ShearComponentType, typeof(string), string.Empty),
        new DataSetField("ShearModel", ReportStrings.ID.labelShearModel, ReportStrings.ID.help_ShearModel, typeof(string), string.Empty),
        new DataSetField("ShearPlacementType", ReportStrings.ID.labelShearPlacementType, ReportStrings.ID.help_ShearPlacmentType, typeof(string), string.Empty),
        new DataSetField("ShearFabricationType", ReportStrings.ID.labelShearFabricationType, ReportStrings.ID.help_ShearFabricationType, typeof(string), string.Empty),
        new DataSetField("ShearStrappingAttachment", ReportStrings.ID.labelShearStrappingAttachment, ReportStrings.ID.help_ShearStrappingAttachment, typeof(string), string.Empty),
        new DataSetField("ShearStrappingMaterial", ReportStrings.ID.labelShearStrappingMaterial, ReportStrings.ID.help_ShearStrappingMaterial, typeof(string), string.Empty),
        new DataSetField("ShearCavityDirection", ReportStrings.ID.labelShearCavityDirection, ReportStrings.ID.help_ShearCavityDirection, typeof(string), string.Empty),

        //Portal Model
        new DataSetField("PortalFabricationType", ReportStrings.ID.labelPortalFabricationType, ReportStrings.ID.help_PortalFabricationType, typeof(string), string.Empty),
        new DataSetField("PortalWallSide", ReportStrings.ID.labelPortalWallSide, ReportStrings.ID.help_PortalWallSide, typeof(string), string.Empty),
        new DataSetField("PortalLeftComponent", ReportStrings.ID.labelPortalLeftComponent, ReportStrings.ID.help_PortalLeftComponent, typeof(string), string.Empty),
        new DataSetField("PortalLeftComponentPlacementType", ReportStrings.ID.labelPortalLeftComponentPlacementType, ReportStrings.ID.help_PortalLeftComponentPlacementType, typeof(string), string.Empty),
        new DataSetField("PortalLeftPanelModel", ReportStrings.ID.labelPortalLeftPanelModel, ReportStrings.ID.help_PortalLeftPanelModel, typeof(string), string.Empty),
        new DataSetField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.labelPortalLeftPanelStrappingAttachment, ReportStrings.ID.help_PortalLeftPanelStrappingAttachment, typeof(string), string.Empty),
        new DataSetField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.labelPortalLeftPanelStrappingMaterial, ReportStrings.ID.help_PortalLeftPanelStrappingMaterial, typeof(string), string.Empty),
        new DataSetField("PortalLeftPostModel", ReportStrings.ID.labelPortalLeftPostModel, ReportStrings.ID.help_PortalLeftPostModel, typeof(string), string.Empty),
        new DataSetField("PortalLeftPostPlies", ReportStrings.ID.labelPortalLeftPostPlies, ReportStrings.ID.help_PortalLeftPostPlies, typeof(float), 0.0f),
        new DataSetField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.labelPortalLeftBeamPocketTemplateName, ReportStrings.ID.help_PortalLeftBeamPocketTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.labelPortalLeftBeamPocketSupportTemplateName, ReportStrings.ID.help_PortalLeftBeamPocketSupportTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalRightComponent", ReportStrings.ID.labelPortalRightComponent, ReportStrings.ID.help_PortalRightComponent, typeof(string), string.Empty),
        new DataSetField("PortalRightComponentPlacementType", ReportStrings.ID.labelPortalRightComponentPlacementType, ReportStrings.ID.help_PortalRightComponentPlacementType, typeof(string), string.Empty),
        new DataSetField("PortalRightPanelModel", ReportStrings.ID.labelPortalRightPanelModel, ReportStrings.ID.help_PortalRightPanelModel, typeof(string), string.Empty),
        new DataSetField("PortalRightPanelStrappingAttachment", ReportStrings.ID.labelPortalRightPanelStrappingAttachment, ReportStrings.ID.help_PortalRightPanelStrappingAttachment, typeof(string), string.Empty),
        new DataSetField("PortalRightPanelStrappingMaterial", ReportStrings.ID.labelPortalRightPanelStrappingMaterial, ReportStrings.ID.help_PortalRightPanelStrappingMaterial, typeof(string), string.Empty),
        new DataSetField("PortalRightPostModel", ReportStrings.ID.labelPortalRightPostModel, ReportStrings.ID.help_PortalRightPostModel, typeof(string), string.Empty),
        new DataSetField("PortalRightPostPlies", ReportStrings.ID.labelPortalRightPostPlies, ReportStrings.ID.help_PortalRightPostPlies, typeof(float), 0.0f),
        new DataSetField("PortalRightBeamPocketTemplateName", ReportStrings.ID.labelPortalRightBeamPocketTemplateName, ReportStrings.ID.help_PortalRightBeamPocketTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.labelPortalRightBeamPocketSupportTemplateName, ReportStrings.ID.help_PortalRightBeamPocketSupportTemplateName, typeof(string), string.Empty),
        new DataSetField("PortalHeaderMaterial", ReportStrings.ID.labelPortalHeaderMaterial, ReportStrings.ID.help_PortalHeaderMaterial, typeof(string), string.Empty),
        new DataSetField("PortalHeaderMaterialPly", ReportStrings.ID.labelPortalHeaderMaterialPly, ReportStrings.ID.help_PortalHeaderMaterialPly, typeof(float), 0.0f),
        new DataSetField("PortalHeaderHeight", ReportStrings.ID.labelPortalHeaderHeight, ReportStrings.ID.help_PortalHeaderHeight, typeof(float), 0.0f),
        new DataSetField("PortalLabel", ReportStrings.ID.labelPortalLabel, ReportStrings.ID.help_PortalLabel, typeof(string), string.Empty),

        //Strip Bracing Details (FTAO)
        new DataSetField("FTAOStripBracingReferenceSide", ReportStrings.ID.labelFTAOStripBracingReferenceSide, ReportStrings.ID.help_FTAOStripBracingReferenceSide, typeof(string), string.Empty),
        new DataSetField("FTAOStripBracingAttachment", ReportStrings.ID.labelFTAOStripBracingAttachment, ReportStrings.ID.help_FTAOStripBracingAttachment, typeof(string), string.Empty),
        new DataSetField("FTAOStripBracingMaterial", ReportStrings.ID.labelFTAOStripBracingMaterial, ReportStrings.ID.help_FTAOStripBracingMaterial, typeof(string), string.Empty),
        new DataSetField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.labelFTAOStripBracingAppliedAgainst, ReportStrings.ID.help_FTAOStripBracingAppliedAgainst, typeof(string), string.Empty),

        //stud tie panel details
        new DataSetField("IsStudTie", ReportStrings.ID.labelIsStudTie, ReportStrings.ID.help_IsStudTie, typeof(bool), false),
        new DataSetField("StudTieGenerateAutomatic", ReportStrings.ID.labelStudTieGenerateAutomatic, ReportStrings.ID.help_StudTieGenerateAutomatic, typeof(string), string.Empty),
        new DataSetField("StudTieSpacing", ReportStrings.ID.labelStudTieSpacing, ReportStrings.ID.help_StudTieSpacing, typeof(float), 0.0f),
        new DataSetField("StudTieMaterial", ReportStrings.ID.labelStudTieMaterial, ReportStrings.ID.help_StudTieMaterial, typeof(string), string.Empty),
        new DataSetField("StudTieQuantity", ReportStrings.ID.labelStudTieQuantity, ReportStrings.ID.help_StudTieQuantity, typeof(int), 0),
        new DataSetField("StudTieAttachment", ReportStrings.ID.labelStudTieAttachment, ReportStrings.ID.help_StudTieAttachment, typeof(string), string.Empty),
        new DataSetField("StudTieElevationLocation", ReportStrings.ID.labelStudTieElevationLocation, ReportStrings.ID.help_StudTieElevationLocation, typeof(string), string.Empty),
        new DataSetField("StudTieInstallDimension", ReportStrings.ID.labelStudTieInstallDimension, ReportStrings.ID.help_StudTieInstallDimension, typeof(float), 0.0f),

        //Nailing region info
        new DataSetField("NailingRegionLabel", ReportStrings.ID.labelNailingRegionLabel, ReportStrings.ID.helpNailingRegionLabel, typeof(string), string.Empty),
        new DataSetField("NailingRegionName", ReportStrings.ID.labelNailingRegionName, ReportStrings.ID.helpNailingRegionName, typeof(string), string.Empty),
        new DataSetField("NailingRegionMaxFieldSpacing", ReportStrings.ID.labelNailingRegionMaxFieldSpacing, ReportStrings.ID.helpNailingRegionMaxFieldSpacing, typeof(float), 0.0f),
        new DataSetField("NailingRegionFieldRows", ReportStrings.ID.labelNailingRegionFieldRows, ReportStrings.ID.helpNailingRegionFieldRows, typeof(int), 0),
        new DataSetField("NailingRegionRowSpacing", ReportStrings.ID.labelNailingRegionRowSpacing, ReportStrings.ID.helpNailingRegionRowSpacing, typeof(float), 0.0f),
        new DataSetField("NailingRegionFastenerMaterial", ReportStrings.ID.labelNailingRegionFastenerMaterial, ReportStrings.ID.helpNailingRegionFastenerMaterial, typeof(string), string.Empty),

        //Receptacle info          
        new DataSetField("ReceptacleInfo_PartCode", ReportStrings.ID.labelReceptacleInfo_PartCode, ReportStrings.ID.help_ReceptacleInfo_PartCode, typeof(String), string.Empty),
        new DataSetField("ReceptacleInfo_Attachment", ReportStrings.ID.labelReceptacleInfo_Attachment, ReportStrings.ID.help_ReceptacleInfo_Attachment, typeof(String), string.Empty),
        new DataSetField("ReceptacleInstallLocation", ReportStrings.ID.labelReceptacleInstallLocation, ReportStrings.ID.help_ReceptacleInstallLocation, typeof(float), 0.0f),
        new DataSetField("ReceptacleInstallHeight", ReportStrings.ID.labelReceptacleInstallHeight, ReportStrings.ID.help_ReceptacleInstallHeight, typeof(float), 0.0f),
        new DataSetField("ReceptacleInfo_Material", ReportStrings.ID.labelReceptacleInfo_Material, ReportStrings.ID.help_ReceptacleInfo_Material, typeof(string), String.Empty),
        new DataSetField("ReceptacleInfo_PartTypeName", ReportStrings.ID.labelReceptacleInfo_PartTypeName, ReportStrings.ID.help_ReceptacleInfo_PartTypeName, typeof(String), string.Empty),
        new DataSetField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.labelReceptacleInfo_PartTypeDisplayName, ReportStrings.ID.help_ReceptacleInfo_PartTypeDisplayName, typeof(String), string.Empty),
        new DataSetField("ReceptacleWallSide", ReportStrings.ID.labelReceptacleWallSide, ReportStrings.ID.help_ReceptacleWallSide, typeof(String), string.Empty),
        new DataSetField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.labelReceptacleInfo_ShiftToNearestMember, ReportStrings.ID.help_ReceptacleInfo_ShiftToNearestMember, typeof(bool), false),
        new DataSetField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.labelReceptacleInfo_ShiftTolerance, ReportStrings.ID.help_ReceptacleInfo_ShiftTolerance, typeof(float), 0.0f),
      };
    }//end GetDataSetItems
    #endregion //Methods and Funcions to create a Dataset

    #region Method implemented in order to implement the interface IDataSetCreator
    /* Manages the string that identifies the DataSet in the DataWindow.*/
    public string DataSetName
    {
      // Returns a literal rather than a ReportStrings ID, unlike DisplayName, Description and
      // Category, so this identifier is the same text in every language and never changes with the
      // string tables. Any code that matches a data set by the text "Production" has to change
      // together with this literal.
      get
      {
        return "Production";
      }
    }

    /// <summary>
    /// Lists a single table interface, ICreateSheathingFastenerGeneralRows. Sheathing fastener data
    /// is the only area with both a table interface here and a row interface in RowInterfaces
    /// (IReportOnSheathingFastenerGeneral), next to the FastenerGeneral_ and
    /// RowContainsSheathingFastenerGeneralInfo fields declared above.
    /// </summary>
    public List<Type> TableInterfaces
    {
      get
      {
        // A new list is returned on each read, so a caller may add to or remove from it without
        // changing what the next read returns.
        return new List<Type>
        {
          typeof (ICreateSheathingFastenerGeneralRows)
        };
      }
    }

    /// <summary>
    /// Lists ten row interface types, starting with IElevationViewDataRow. Holdown, stud tie and
    /// receptacle each appear twice, once as an Info interface and once as an InstallDimensionInfo
    /// interface, just as their fields include separate install entries (HoldownInstallDimension,
    /// StudTieInstallDimension, ReceptacleInstallLocation and ReceptacleInstallHeight).
    /// </summary>
    public List<Type> RowInterfaces
    {
      get
      {
        // Built fresh on every read, like the other list properties, so the order written here is
        // the order callers receive, and edits made to a returned list are not kept.
        return new List<Type>
        {
          typeof (IElevationViewDataRow),
          typeof (IReportOnSheathingFastenerGeneral),
          typeof (IReportOnFTAOMemberInfo),
          typeof (IReportOnHoldownInfo),
          typeof (IReportOnHoldownInstallDimensionInfo),
          typeof (IReportOnStudTieInfo),
          typeof (IReportOnStudTieInstallDimensionInfo),
          typeof(IReportOnNailingRegionInfo),
          typeof(IReportOnReceptacleInfo),
          typeof(IReportOnReceptacleInstallDimensionInfo)
        };
      }
    }

    /// <summary>
    /// Declares two query parameters, WallTypes and SortOrder, each with a label ID and a help ID.
    /// The keys are plain strings with no compile-time link to any reader, so code that looks up a
    /// parameter value by name must use these exact spellings.
    /// </summary>
    public List<QueryParameterField> QueryParameters
    {
      get
      {
        // Unlike DataSetField, each QueryParameterField here gets no Type and no default value,
        // only the key and its two string IDs.
        return new List<QueryParameterField>
        {
          new QueryParameterField("WallTypes", ReportStrings.ID.labelQueryParameter_ProductionWallTypes, ReportStrings.ID.help_QueryParameter_ProductionWallTypes),
          new QueryParameterField("SortOrder", ReportStrings.ID.labelQueryParameter_ProductionSortOrder, ReportStrings.ID.help_QueryParameter_ProductionSortOrder)

        };

      }
    }

    /* Manages the string that is created in the tree of DataSets.*/
    public ReportStrings.ID DisplayName
    {
      // Returns an ID rather than text, so the name shown in the tree is looked up elsewhere from
      // this ID and can differ from the fixed DataSetName "Production".
      get
      {
        /*************************************************
       * Define here the name of the DataSet that appears in the DataSets' tree.
       * ***********************************************/
        return ReportStrings.ID.labelProductionDataSetDisplayName;
      }
    }

    /* Manages the Description of the DataSet.*/
    public ReportStrings.ID Description
    {
      get
      {
        // A fixed ID, independent of licensing and of any state, so every read returns the same
        // value.
        return ReportStrings.ID.labelProductionDataSetDesc;
      }
    }

    /* Manages the Category of the DataSet.*/
    public ReportStrings.ID Category
    {
      get
      {
        // Fixed like Description, and separate from both DataSetName and DisplayName, so changing
        // one of them leaves the category unchanged.
        return ReportStrings.ID.labelProductionDataSetCategory;
      }
    }

    /* Manages the acceptance of the license for the DataSet.*/
    public bool ValidLicensing
    {
      // Calls SecurityChecker on every read instead of caching the result, so the answer follows
      // the current state of the PRODUCTION option: true while that option is selected, false
      // otherwise.
      get
      {
        // No exception handling surrounds this call, so anything SecurityChecker throws reaches
        // whoever reads this property.
        return SecurityChecker.IsOptionSelected(LicenseCategory.PRODUCTION);
      }
    }

    /* Manages the availablity of the DataSet in the tree*/
    public bool IsVisible
    {
      // Always true and independent of ValidLicensing, so this getter never hides the data set
      // from the tree, whatever the licensing check returns.
      get
      {
        return true;
      }
    }
    #endregion
  }
}
