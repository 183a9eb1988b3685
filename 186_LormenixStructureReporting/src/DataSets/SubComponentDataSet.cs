/*
 * Describes the "SubComponent" report dataset: the columns it offers, the row interfaces its rows
 * carry, the query parameters it accepts, its display strings and whether it is available. It
 * holds no state; every list-returning member builds a new list on each call, so a caller that
 * changes a returned list does not affect later calls. Visibility is fixed at true, while
 * availability depends on the wall license option being selected. Each column pairs a name string
 * with a localized display name and description from ReportStrings, a CLR type and a value of that
 * type.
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
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// Implements IDataSetCreator entirely through stateless members, so instances are
	/// interchangeable and the members can be read in any order.
	/// </summary>
	public class SubComponentDataSet : IDataSetCreator
	{
		/// <summary>
		/// Builds the full column list afresh on every call. Each DataSetField takes, in order, the
		/// column name string, a display-name string ID, a description string ID, the column's type
		/// and a value matching that type. Changing a name string changes the identifier this
		/// dataset publishes for that column, so it must be edited together with anything that
		/// reads the column by name.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Most text columns use String.Empty, integer identifiers and orders use -1,
			// measurements use 0f, flags use false and geometry uses an empty or origin point.
			// PartTypeEnum, MeasureCrippleFrom, WallObj and Portal are declared as object, so
			// their values are an enum member or an empty string rather than a narrower type. The
			// point columns use System.Windows.Point from WPF. Blank lines split the list into
			// groups: general member data, elevation geometry, sheathing and part labels, bundle
			// and panel identity, ripped-stud dimensions, MaterialInfo_ material fields, and
			// corner-filler and loose-member data. ThisRow passes the creator itself plus an extra
			// false argument, which the other entries do not have.
			return new List<DataSetField>()
			{
				new DataSetField("JobName", ReportStrings.ID.DATASET_SUBCOMPONENT_JOB_NAME_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_JOB_NAME_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("LevelName", ReportStrings.ID.DATASET_SUBCOMPONENT_LEVEL_NAME_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_LEVEL_NAME_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("CompName", ReportStrings.ID.DATASET_SUBCOMPONENT_COMPONENT_ID_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_COMPONENT_ID_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("BundleName", ReportStrings.ID.DATASET_SUBCOMPONENT_BUNDLE_ID_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_BUNDLE_ID_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("MFBaseUnit", ReportStrings.ID.DATASET_SUBCOMPONENT_MF_BASE_UNIT_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MF_BASE_UNIT_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("MFRefUnit", ReportStrings.ID.DATASET_SUBCOMPONENT_MF_REFERENCE_UNIT_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MF_REFERENCE_UNIT_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("CompUniqueNum", ReportStrings.ID.DATASET_SUBCOMPONENT_COMPONENT_UNIQUE_NUM_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_COMPONENT_UNIQUE_NUM_DESCRIPTION, typeof(int), -1),
				new DataSetField("CompGroupNum", ReportStrings.ID.DATASET_SUBCOMPONENT_GROUP_NUM_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_GROUP_NUM_DESCRIPTION, typeof(int), -1),
				new DataSetField("MemberMaterial", ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_MATERIAL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_MATERIAL_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("MemberLength", ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_LENGTH_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_LENGTH_DESCRIPTION, typeof(float), 0f),
				new DataSetField("MemberType", ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_TYPE_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_TYPE_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("MemberOrientation", ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_ORIENTATION_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_ORIENTATION_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("BottomPoints", ReportStrings.ID.DATASET_SUBCOMPONENT_BOTTOM_PLATE_POINTS_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_BOTTOM_PLATE_POINTS_DESCRIPTION, typeof(Point[]), new Point[] { }),
				new DataSetField("IsTopPlateConnected", ReportStrings.ID.DATASET_SUBCOMPONENT_IS_TOP_PLATE_CONNECTED_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_IS_TOP_PLATE_CONNECTED_DESCRIPTION, typeof(bool), false),
				new DataSetField("IsBottomPlateConnected", ReportStrings.ID.DATASET_SUBCOMPONENT_IS_BOTTOM_PLATE_CONNECTED_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_IS_BOTTOM_PLATE_CONNECTED_DESCRIPTION, typeof(bool), false),
				new DataSetField("PartTypeEnum", ReportStrings.ID.DATASET_SUBCOMPONENT_PART_TYPE_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_PART_TYPE_DESCRIPTION, typeof(object), Daldaren.Member.MemberType.NA),
				new DataSetField("BottomPlateWallLabel", ReportStrings.ID.DATASET_SUBCOMPONENT_BOTTOM_PLATE_WALL_LABEL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_BOTTOM_PLATE_WALL_LABEL_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("BottomPlateWallLabelLocation", ReportStrings.ID.DATASET_SUBCOMPONENT_BOTTOM_PLATE_WALL_LABEL_LOCATION_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_BOTTOM_PLATE_WALL_LABEL_LOCATION_DESCRIPTION, typeof(Point), new Point(0, 0)),
				new DataSetField("MemberIsVertical", ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_IS_VERTICAL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_MEMBER_IS_VERTICAL_DESCRIPTION, typeof(bool), false),
				new DataSetField("WallName", ReportStrings.ID.DATASET_SUBCOMPONENT_WALL_NAME_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_WALL_NAME_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("ThisRow", ReportStrings.ID.DATASET_SUBCOMPONENT_THIS_ROW_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_THIS_ROW_DESCRIPTION, typeof(IDataRow), this, false), 
				new DataSetField("WallObj", ReportStrings.ID.DATASET_SUBCOMPONENT_WALL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_WALL_DESCRIPTION, typeof(object), string.Empty),

				new DataSetField("ElevationPoints", ReportStrings.ID.DATASET_SUBCOMPONENT_ELEVATION_POINTS_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_ELEVATION_POINTS_DESCRIPTION, typeof(System.Windows.Point[]), new Point[] { }),
				new DataSetField("LabelLineSegment", ReportStrings.ID.DATASET_SUBCOMPONENT_LABEL_LINE_SEGMENT_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_LABEL_LINE_SEGMENT_DESCRIPTION, typeof(System.Windows.Point[]), new Point[] { }),
				new DataSetField("LabelLocation", ReportStrings.ID.DATASET_SUBCOMPONENT_LABEL_LOCATION_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_LABEL_LOCATION_DESCRIPTION, typeof(System.Windows.Point[]), new Point[] { }),

				new DataSetField("SheathingSheetFull", ReportStrings.ID.DATASET_SUBCOMPONENT_SHEATHING_SHEET_FULL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_SHEATHING_SHEET_FULL_DESCRIPTION, typeof(bool), false),
				new DataSetField("PartLabel", ReportStrings.ID.DATASET_SUBCOMPONENT_PART_LABEL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_PART_LABEL_DESCRIPTION, typeof(string), String.Empty),
				new DataSetField("Portal", ReportStrings.ID.DATASET_SUBCOMPONENT_PORTAL_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_PORTAL_DESCRIPTION, typeof(object), String.Empty),
				new DataSetField("MeasureCrippleFrom", ReportStrings.ID.DATASET_SUBCOMPONENT_MEASURE_CRIPPLE_FROM_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_MEASURE_CRIPPLE_FROM_DESCRIPTION, typeof(object), Daldaren.Shared.DisplayProperties.FirstCrippleDimensionFrom.Stud),
				new DataSetField("IsStudComponent", ReportStrings.ID.DATASET_SUBCOMPONENT_IS_STUD_COMPONENT_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_IS_STUD_COMPONENT_DESCRIPTION, typeof(bool), false),

				new DataSetField("IsElevationHatched", ReportStrings.ID.DATASET_SUBCOMPONENT_IS_ELEVATION_HATCHED_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_IS_ELEVATION_HATCHED_DESCRIPTION, typeof(bool), false),
				new DataSetField("BundleUniqueID", ReportStrings.ID.DATASET_SUBCOMPONENT_BUNDLE_UNIQUE_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_BUNDLE_UNIQUE_ID_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("PanelUniqueID", ReportStrings.ID.DATASET_SUBCOMPONENT_PANEL_UNIQUE_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_PANEL_UNIQUE_ID_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("RowContainsSheathingInfo", ReportStrings.ID.DATASET_SUBCOMPONENT_ROW_CONTAINS_SHEATHING_INFO_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_ROW_CONTAINS_SHEATHING_INFO_ID_DESCRIPTION, typeof(Boolean), false),

				new DataSetField("CountInBundle", ReportStrings.ID.DATASET_SUBCOMPONENT_COUNT_IN_BUNDLE_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_COUNT_IN_BUNDLE_ID_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("WallUniqueOrder", ReportStrings.ID.DATASET_SUBCOMPONENT_WALL_UNIQUE_INDEX_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_WALL_UNIQUE_INDEX_ID_DESCRIPTION, typeof(Int32), -1),
				new DataSetField("IsRippedStud", ReportStrings.ID.DATASET_SUBCOMPONENT_IS_RIPPED_STUD_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_IS_RIPPED_STUD_ID_DESCRIPTION, typeof(Boolean), false),
				new DataSetField("RippedStudShortWidth", ReportStrings.ID.DATASET_SUBCOMPONENT_RIPPED_STUD_SHORT_WIDTH_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_RIPPED_STUD_SHORT_WIDTH_DESCRIPTION, typeof(float), 0f),
				new DataSetField("RippedStudLongWidth", ReportStrings.ID.DATASET_SUBCOMPONENT_RIPPED_STUD_LONG_WIDTH_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_RIPPED_STUD_LONG_WIDTH_DESCRIPTION, typeof(float), 0f),
				new DataSetField("RippedStudAngle", ReportStrings.ID.DATASET_SUBCOMPONENT_RIPPED_STUD_ANGLE_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_RIPPED_STUD_ANGLE_DESCRIPTION, typeof(float), 0f),

				new DataSetField("MaterialInfo_MaterialID", ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_MATERIAL_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_MATERIAL_ID_DESCRIPTION, typeof(Guid), Guid.Empty),
				new DataSetField("MaterialInfo_StockLength", ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_STOCK_LENGTH_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_STOCK_LENGTH_DESCRIPTION, typeof(float), 0f),
				new DataSetField("MaterialInfo_PanelType", ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_PANEL_TYPE_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_PANEL_TYPE_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("MaterialInfo_ActualBoardLength", ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_ACTUAL_BOARD_LENGTH_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_ACTUAL_BOARD_LENGTH_DESCRIPTION, typeof(float), 0f),
				new DataSetField("MaterialInfo_IsPrecut", ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_IS_PRECUT_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_MATERIAL_INFO_IS_PRECUT_DESCRIPTION, typeof(bool), false),

				new DataSetField("ComponentTypeID", ReportStrings.ID.DATASET_SUBCOMPONENT_COMPONENT_TYPE_ID_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_COMPONENT_TYPE_ID_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("ParentWallUniqueID", ReportStrings.ID.DATASET_SUBCOMPONENT_PARENT_WALL_UNIQUE_ID_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_PARENT_WALL_UNIQUE_ID_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("CornerFillerCurrentScheme", ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_CURRENT_SCHEME_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_CURRENT_SCHEME_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("CornerFillerMaterial", ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_MATERIAL_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_MATERIAL_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("CornerFillerTopHeight", ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_TOP_HEIGHT_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_TOP_HEIGHT_DESCRIPTION, typeof(float), 0f),
				new DataSetField("CornerFillerBottomHeight", ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_BOTTOM_HEIGHT_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_BOTTOM_HEIGHT_DESCRIPTION, typeof(float), 0f),
				new DataSetField("CornerFillerLabel", ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_LABEL_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_CORNER_FILLER_LABEL_DESCRIPTION, typeof(String), String.Empty),
				new DataSetField("IsLooseMember", ReportStrings.ID.DATASET_SUBCOMPONENT_IS_LOOSE_MEMBER_DISPLAY, ReportStrings.ID.DATASET_SUBCOMPONENT_IS_LOOSE_MEMBER_DESCRIPTION, typeof(Boolean), false),
			};
		}

		/// <summary>
		/// The internal name of the dataset, separate from the localized DisplayName below. It is a
		/// literal, so renaming it changes how the dataset is identified.
		/// </summary>
		public string DataSetName
		{
			get { return "SubComponent"; }
		}

		/// <summary>
		/// No table-level interfaces are declared. A new empty list is returned on each read.
		/// </summary>
		public List<Type> TableInterfaces
		{
			get { return new List<Type>(); }
		}

		/// <summary>
		/// Lists the three interfaces that rows of this dataset carry: elevation-view data,
		/// ripped-stud reporting and material-info reporting. They line up with the
		/// ElevationPoints/LabelLineSegment/LabelLocation, RippedStud* and MaterialInfo_* column
		/// groups. If one of those column groups is removed, the matching interface here should be
		/// reviewed together with it.
		/// </summary>
		public List<Type> RowInterfaces
		{
			get { return new List<Type>() { typeof(IElevationViewDataRow), typeof(IReportOnRippedStudRow), typeof(IReportOnMaterialInfoRow) }; }
		}

		/// <summary>
		/// Declares three query parameters by name, with display and description string IDs only.
		/// No type or value is attached here, so how IncludeWallTypes, IncludeMultiPlyStuds and
		/// BundleSorting are interpreted is decided outside this class.
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			get {
				// A new list is built on each access, matching the other list-returning members.
				return new List<QueryParameterField>()
				{
					new QueryParameterField("IncludeWallTypes", ReportStrings.ID.DATASET_SUBCOMPONENT_INCLUDE_WALL_TYPES_PARAMETER_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_INCLUDE_WALL_TYPES_PARAMETER_DESCRIPTION),
					new QueryParameterField("IncludeMultiPlyStuds", ReportStrings.ID.DATASET_SUBCOMPONENT_INCLUDE_MULTI_PLY_STUDS_PARAMETER_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_INCLUDE_MULTI_PLY_STUDS_PARAMETER_DESCRIPTION),
					new QueryParameterField("BundleSorting", ReportStrings.ID.DATASET_SUBCOMPONENT_BUNDLE_SORTING_PARAMETER_DISPLAY_NAME, ReportStrings.ID.DATASET_SUBCOMPONENT_BUNDLE_SORTING_PARAMETER_DESCRIPTION)
				};
			}
		}

		/// <summary>
		/// The localized name and, below, the description and category all use the
		/// INTERIOR_EXTERIOR_WALLS string IDs, while the dataset's internal name is "SubComponent".
		/// </summary>
		public ReportStrings.ID DisplayName
		{
			get { return ReportStrings.ID.DATASET_SUBCOMPONENT_INTERIOR_EXTERIOR_WALLS_DISPLAY_NAME; }
		}

		public ReportStrings.ID Description
		{
			get { return ReportStrings.ID.DATASET_SUBCOMPONENT_INTERIOR_EXTERIOR_WALLS_DESCRIPTION; }
		}

		public ReportStrings.ID Category
		{
			get { return ReportStrings.ID.DATASET_SUBCOMPONENT_INTERIOR_EXTERIOR_WALLS_CATEGORY; }
		}

		/// <summary>
		/// Evaluated on every read by calling SecurityChecker.IsOptionSelected with the WALL
		/// license category. The result is not cached, so a change in the selected license options
		/// shows up the next time this property is read.
		/// </summary>
		public bool ValidLicensing
		{
			get { return SecurityChecker.IsOptionSelected(LicenseCategory.WALL); }
		}

		/// <summary>
		/// Hard-coded to true, so visibility never depends on licensing or data. Availability is
		/// governed only by ValidLicensing.
		/// </summary>
		public bool IsVisible
		{
			get { return true; }
		}
	}
}
