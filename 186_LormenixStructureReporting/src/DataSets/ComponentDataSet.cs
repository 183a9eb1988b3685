/*
 * Describes the "Component" reporting data set through its IDataSetCreator members: the column
 * schema, the interfaces its rows carry, the query parameters it accepts, the string IDs for its
 * name, description and category, and whether it is licensed and shown. The class has no fields,
 * so each member computes its answer when read and no call order is required. The column list and
 * the parameter list are built fresh on each call, so a caller that edits a returned list changes
 * only its own copy. The license check is the only member whose answer depends on anything outside
 * the class.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Daldaren.Security;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using System.Linq;
using LormeNix.Geometry.Objects;
using System.Windows.Media; 

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// Component data
	/// </summary>
	public class ComponentDataSet : IDataSetCreator
	{
		/// <summary>
		/// Gets all data set fields that this dataset contains.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Each entry pairs a column name with two ReportStrings IDs, a declared type and a
			// default of that type. Strings start empty, floats at 0.0f, booleans false, point
			// arrays as empty arrays rather than null, and the material ID as Guid.Empty. Most
			// integer IDs, ply counts and counts start at -1, but MemberBuildOrder starts at 0.
			// Columns typed object (WallObj, PartTypeEnum, Portal, MeasureCrippleFrom) default to
			// String.Empty, so an unset value reads back as a string, not null. Names are string
			// literals, so the compiler does not check a rename against lookups by name.
			return new List<DataSetField>
				{
					new DataSetField("JobName", ReportStrings.ID.Job_Name_0, ReportStrings.ID.Job_Name_1, typeof(String), String.Empty),
 					new DataSetField("LevelName", ReportStrings.ID.LevelName_0, ReportStrings.ID.LevelName_1, typeof(String), String.Empty),
					new DataSetField("WallName", ReportStrings.ID.WallName_0, ReportStrings.ID.WallName_1, typeof(String), String.Empty),

					new DataSetField("MFBaseUnit", ReportStrings.ID.BaseUnit_0, ReportStrings.ID.BaseUnit_1, typeof(String), String.Empty),
					new DataSetField("MFRefUnit", ReportStrings.ID.RefUnit_0, ReportStrings.ID.RefUnit_1, typeof(String), String.Empty),

					//Component/Header Info Columns
					new DataSetField("ComponentName", ReportStrings.ID.ComponentName_0, ReportStrings.ID.ComponentName_1, typeof(String), String.Empty),
					new DataSetField("BundleName", ReportStrings.ID.BundleName_0, ReportStrings.ID.BundleName_1, typeof(String), String.Empty),
					new DataSetField("BundleRow", ReportStrings.ID.BundleRow_0, ReportStrings.ID.BundleRow_1, typeof(int), -1),
					new DataSetField("BundleMemberNumber", ReportStrings.ID.BundleMemberNumber_0, ReportStrings.ID.BundleMemberNumber_1, typeof(string), String.Empty),
                    new DataSetField("RoughWidth", ReportStrings.ID.RoughWidth_0, ReportStrings.ID.RoughWidth_1, typeof(float), 0.0f),
                    new DataSetField("RoughHeight", ReportStrings.ID.RoughHeight_0, ReportStrings.ID.RoughHeight_1, typeof(float), 0.0f),
					new DataSetField("HeaderHeight", ReportStrings.ID.HeaderHeight_0, ReportStrings.ID.HeaderHeight_1, typeof(float), 0.0f),

					new DataSetField("FirstSillCripple", ReportStrings.ID.FirstSillCripple_0, ReportStrings.ID.FirstSillCripple_1, typeof(float), 0.0f),
					new DataSetField("FirstHeaderCripple", ReportStrings.ID.FirstHeaderCripple_0, ReportStrings.ID.FirstHeaderCripple_1, typeof(float), 0.0f),
					
					new DataSetField("LeftMost", ReportStrings.ID.LeftMost_0, ReportStrings.ID.LeftMost_1, typeof(float), 0.0f),
					new DataSetField("RightMost", ReportStrings.ID.RightMost_0, ReportStrings.ID.RightMost_1, typeof(float), 0.0f),

					new DataSetField("MemberTypeName", ReportStrings.ID.MemberTypeName_0, ReportStrings.ID.MemberTypeName_1, typeof(String), String.Empty),
					new DataSetField("MemberTypeID", ReportStrings.ID.MemberTypeID_0, ReportStrings.ID.MemberTypeID_1, typeof(String), String.Empty),
					new DataSetField("MemberLength", ReportStrings.ID.MemberLength_0, ReportStrings.ID.MemberLength_1, typeof(float), 0.0f),
					new DataSetField("MemberMaterial", ReportStrings.ID.MemberMaterial_0, ReportStrings.ID.MemberMaterial_1, typeof(string), String.Empty),

					new DataSetField("LeftFlushHeaderCripplePly", ReportStrings.ID.LeftFlushHeaderCripplePly_0, ReportStrings.ID.LeftFlushHeaderCripplePly_1, typeof(Int32), -1),					
					new DataSetField("RightFlushHeaderCripplePly", ReportStrings.ID.RightFlushHeaderCripplePly_0, ReportStrings.ID.RightFlushHeaderCripplePly_1, typeof(Int32), -1),
					new DataSetField("LeftFlushSillCripplePly", ReportStrings.ID.LeftFlushSillCripplePly_0, ReportStrings.ID.LeftFlushSillCripplePly_1, typeof(Int32), -1),
					new DataSetField("RightFlushSillCripplePly", ReportStrings.ID.RightFlushSillCripplePly_0, ReportStrings.ID.RightFlushSillCripplePly_1, typeof(Int32), -1),
					new DataSetField("SillCrippleSpacing", ReportStrings.ID.SillCrippleSpacing_0, ReportStrings.ID.SillCrippleSpacing_1, typeof(float), 0.0f),
					new DataSetField("HeaderCrippleSpacing", ReportStrings.ID.HeaderCrippleSpacing_0, ReportStrings.ID.HeaderCrippleSpacing_1, typeof(float), 0.0f),

					//Elevation Drawing Columns
					new DataSetField("ComponentTypeID", ReportStrings.ID.ComponentTypeID_0, ReportStrings.ID.ComponentTypeID_1, typeof(string), String.Empty),
					new DataSetField("ComponentConsolidationID", ReportStrings.ID.ComponentConsolidationID_0, ReportStrings.ID.ComponentConsolidationID_1, typeof(Int32), -1),
					new DataSetField("ConsolidatedCount", ReportStrings.ID.ConsolidatedCount_0, ReportStrings.ID.ConsolidatedCount_1, typeof(int), -1),
					new DataSetField("LeftShoulderID", ReportStrings.ID.LeftShoulderID_0, ReportStrings.ID.LeftShoulderID_1, typeof(Int32), -1),
					new DataSetField("RightShoulderID", ReportStrings.ID.RightShoulderID_0, ReportStrings.ID.RightShoulderID_1, typeof(Int32), -1),
					new DataSetField("WallObj", ReportStrings.ID.WallObj_0, ReportStrings.ID.WallObj_1, typeof(object), String.Empty),
					new DataSetField("ThisRow", ReportStrings.ID.ThisRow_0, ReportStrings.ID.ThisRow_1, typeof(IDataRow), this, false),

					new DataSetField("MemberIsVertical", ReportStrings.ID.MemberIsVertical_0, ReportStrings.ID.MemberIsVertical_1, typeof(Boolean), false),
					new DataSetField("BottomPlateWallLabelLocation", ReportStrings.ID.BottomPlateWallLabelLocation_0, ReportStrings.ID.BottomPlateWallLabelLocation_1, typeof(Point), new Point(0,0)),
					new DataSetField("BottomPlateWallLabel", ReportStrings.ID.BottomPlateWallLabel_0, ReportStrings.ID.BottomPlateWallLabel_1, typeof(String), String.Empty),
					new DataSetField("PartTypeEnum", ReportStrings.ID.PartType_0, ReportStrings.ID.PartType_1, typeof(Object), String.Empty),

					new DataSetField("IsBottomPlateConnected", ReportStrings.ID.IsBottomPlateConnected_0, ReportStrings.ID.IsBottomPlateConnected_1, typeof(Boolean), false),
					new DataSetField("IsTopPlateConnected", ReportStrings.ID.IsTopPlateConnected_0, ReportStrings.ID.IsTopPlateConnected_1, typeof(Boolean), false),

					new DataSetField("BottomPoints", ReportStrings.ID.BottomPoints_0, ReportStrings.ID.BottomPoints_1, typeof(Point[]), new Point[0]),

					new DataSetField("Portal", ReportStrings.ID.Portal_0, ReportStrings.ID.Portal_1, typeof(Object), String.Empty),
					new DataSetField("PartLabel", ReportStrings.ID.PartLabel_0, ReportStrings.ID.PartLabel_1, typeof(String), String.Empty),
					new DataSetField("SheathingSheetFull", ReportStrings.ID.SheathingSheetFull_0, ReportStrings.ID.SheathingSheetFull_1, typeof(bool), false),

					new DataSetField("LabelLocation", ReportStrings.ID.LabelLocation_0, ReportStrings.ID.LabelLocation_1, typeof(Point[]), new Point[0]),
					new DataSetField("LabelLineSegment", ReportStrings.ID.LabelLineSegment_0, ReportStrings.ID.LabelLineSegment_1, typeof(Point[]), new Point[0]),
					new DataSetField("ElevationPoints", ReportStrings.ID.ElevationPoints_0, ReportStrings.ID.ElevationPoints_1, typeof(Point[]), new Point[0]),
					new DataSetField("MeasureCrippleFrom", ReportStrings.ID.MeasureCrippleFrom_0, ReportStrings.ID.MeasureCrippleFrom_1, typeof(Object), String.Empty),
					new DataSetField("IsElevationHatched", ReportStrings.ID.IsElevationHatched_0, ReportStrings.ID.IsElevationHatched_1, typeof(Boolean), false),
					new DataSetField("BundleUniqueID", ReportStrings.ID.BundleUniqueID_0, ReportStrings.ID.BundleUniqueID_1, typeof(string), String.Empty),
					new DataSetField("PanelUniqueID", ReportStrings.ID.PanelUniqueID_0, ReportStrings.ID.PanelUniqueID_1, typeof(string), String.Empty),

					new DataSetField("RowContainsSheathingInfo", ReportStrings.ID.RowContainsSheathingInfo_0, ReportStrings.ID.RowContainsSheathingInfo_1, typeof(bool), false),
					new DataSetField("IsCustomComponent", ReportStrings.ID.IsCustomComponent_0, ReportStrings.ID.IsCustomComponent_1, typeof(bool), false),

					new DataSetField("MaterialInfo_MaterialID", ReportStrings.ID.MaterialInfo_MaterialID_0, ReportStrings.ID.MaterialInfo_MaterialID_1, typeof(Guid), Guid.Empty),
					new DataSetField("MaterialInfo_StockLength", ReportStrings.ID.MaterialInfo_StockLength_0, ReportStrings.ID.MaterialInfo_StockLength_1, typeof(float), 0.0f),
					new DataSetField("MaterialInfo_PanelType", ReportStrings.ID.MaterialInfo_PanelType_0, ReportStrings.ID.MaterialInfo_PanelType_1, typeof(string), String.Empty),
					new DataSetField("MaterialInfo_ActualBoardLength", ReportStrings.ID.MaterialInfo_ActualBoardLength_0, ReportStrings.ID.MaterialInfo_ActualBoardLength_1, typeof(float), 0.0f),
					new DataSetField("MaterialInfo_IsPrecut", ReportStrings.ID.MaterialInfo_IsPrecut_0, ReportStrings.ID.MaterialInfo_IsPrecut_1, typeof(bool), false),

					new DataSetField("ParentWallUniqueID", ReportStrings.ID.ParentWallUniqueID_0, ReportStrings.ID.ParentWallUniqueID_1, typeof(string), String.Empty),
					new DataSetField("SillHeight", ReportStrings.ID.SillHeight_0, ReportStrings.ID.SillHeight_1, typeof(float), 0.0f),
					new DataSetField("MemberBuildOrder", ReportStrings.ID.MemberBuildOrder_0, ReportStrings.ID.MemberBuildOrder_1, typeof(Int32), 0),
					new DataSetField("MemberStudLocation", ReportStrings.ID.MemberStudLocation_0, ReportStrings.ID.MemberStudLocation_1, typeof(string), string.Empty),
				};
		}

		/// <summary>
		/// Gets the name of the data set.  This value is used in the dataset XML file
		/// as the Name attribute.  It is case sensitive.
		/// </summary>
		public string DataSetName
		{
			// Read-only property with no setter, so the data set's name cannot be changed at run
			// time.
			get
			{
				// A constant literal; because matching is case sensitive, an XML Name of
				// "component" or "COMPONENT" would not refer to this data set.
				return "Component";
			}
		}

		/// <summary>
		/// Gets a list of the interfaces for the table which includes it.
		/// Valid interfaces must derive from IDataTable
		/// </summary>
		public List<Type> TableInterfaces
		{
			// Read-only and recomputed on each read, like the other list properties in this class.
			get
			{
				// An empty list is returned, so this data set declares no table interfaces of its
				// own; a new list is made each time, so adding to it affects only the caller.
				return new List<Type>();
			}
		}

		/// <summary>
		/// Gets a list of the interfaces for the rows in the table.
		/// Valid interfaces must derive from IDataRow
		/// </summary>
		public List<Type> RowInterfaces
		{
			// Read-only; the set of row interfaces is fixed in code rather than configured.
			get
			{
				// Two row interfaces are listed, in a new list on each read. Adding a type here
				// widens what every row of this data set declares, and each type must meet the
				// IDataRow rule in the summary.
				return new List<Type> { typeof(IElevationViewDataRow), typeof(IReportOnMaterialInfoRow) };
			}
		}



		/// <summary>
		/// Gets the list of query parameters supported by this dataset.  Query parameters
		/// allow arguments to be passed when creating an XPath query using IDataTable.CreateQuery()
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			// Read-only; the parameter list is fixed in code.
			get
			{
				// Four parameters are offered. Each has only a name and two ReportStrings IDs,
				// with no type or default value, unlike the DataSetField columns above. The names
				// are string literals that a query built with IDataTable.CreateQuery() would use,
				// so the compiler does not check a rename against those queries.
				return new List<QueryParameterField>
				{
					new QueryParameterField("ShowComponentCRI", ReportStrings.ID.ShowComponentCRI_0, ReportStrings.ID.ShowComponentCRI_1),
					new QueryParameterField("WallTypes", ReportStrings.ID.WallTypes_0, ReportStrings.ID.WallTypes_1),
					new QueryParameterField("ComponentSort", ReportStrings.ID.ComponentSort_0, ReportStrings.ID.ComponentSort_1),
					new QueryParameterField("MeasureCripplesFrom", ReportStrings.ID.MeasureCripplesFrom_0, ReportStrings.ID.MeasureCripplesFrom_1)
				};
			}
		}

		/// <summary>
		/// Gets the ID for the dataset's display name.
		/// </summary>
		public ReportStrings.ID DisplayName
		{
			// Read-only; the value never changes for this data set.
			get
			{
				// Returns a string ID rather than display text, so the visible name comes from
				// whatever resolves ReportStrings IDs.
				return ReportStrings.ID.ComponentDataSet_DisplayName;
			}
		}

		/// <summary>
		/// Gets the ID for the dataset's description.
		/// </summary>
		public ReportStrings.ID Description
		{
			// Read-only; returns the same ID on every read.
			get
			{
				// Like DisplayName, this is an ID into ReportStrings, not the description text
				// itself.
				return ReportStrings.ID.ComponentDataSet_Description;
			}
		}

		/// <summary>
		/// Gets the ID for the dataset's category.
		/// </summary>
		public ReportStrings.ID Category
		{
			// Read-only; the category is fixed in code.
			get
			{
				// An ID, not text; data sets that return the same category ID share that
				// category's label.
				return ReportStrings.ID.ComponentDataSet_Category;
			}
		}

		/// <summary>
		/// Whether or not the dataset is managed by DaldaRen license
		/// </summary>
		public bool ValidLicensing
		{
			// Evaluated on every read, not cached, so the result follows the current state of
			// SecurityChecker.
			get
			{
				// Licensing rests entirely on whether the wall panelization plugin option is
				// selected; no other option or check is consulted here.
				return SecurityChecker.IsOptionSelected(LicenseCategory.Plugin_ProjectWallPanelization);
			}
		}

		/// <summary>
		/// Gets if this dataset should be displayed in the wizard
		/// </summary>
		public bool IsVisible
		{
			// Read-only; visibility is not configurable from this class.
			get
			{
				// Always true, so visibility is not tied to ValidLicensing in this class; an
				// unlicensed data set still reports itself as visible.
				return true;
			}
		}
	}
}
