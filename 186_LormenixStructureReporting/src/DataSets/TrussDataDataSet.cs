/*
 * Describes the TrussData report data set, the widest of these schemas. GetDataSetItems returns
 * per-truss columns for identity and naming, geometry, counts, materials, image data, sort order,
 * hole settings, and ripped tail flags and coordinates. Only the ripped tail columns pass two
 * extra arguments: a literal true, and the result of ProgramConfiguration.IsCurrentConfiguration
 * for ePRINT. That makes part of the list depend on the program configuration at the moment of the
 * call. Besides the usual metadata, it is the one data set here that declares a query parameter,
 * and access is gated by SecurityChecker.IsStructure.
 */
using Daldaren.Security;
using Daldaren.Utilities;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets {
	// Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
	using Configuration = LormeNix.Settings.Configuration;
	/// <summary>
	/// This data set will be used for any truss values.
	/// </summary>
	public class TrussDataDataSet : IDataSetCreator {
		/// <summary>
		/// Builds a new list on every call rather than caching one, so the ePRINT configuration
		/// check in each ripped tail entry is evaluated afresh each time. A configuration change
		/// between two calls can give two lists that differ in that last argument. Quantity and
		/// InContextQuantity take string IDs whose names carry TrussBOM rather than TrussData, so
		/// editing those IDs affects every place that uses them.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Holds forty-nine entries in a fixed order. These are twenty-two general columns from
			// ID to SortOrder, five hole columns, two ripped tail flags, and twenty ripped tail
			// coordinates, listed per side as points 1 to 5 in X and then 1 to 5 in Y. Span
			// through Spacing, HoleSize and every coordinate are floats set to 0. Ply, Quantity,
			// InContextQuantity, SortOrder and NumberOfHoles are ints set to -1. Holes and both
			// ripped tail flags are Booleans set to false, and the remaining columns use
			// string.Empty. The key here is ID, not the TrussID used by the bearing and chord
			// sets.
			return new List<DataSetField> {
				new DataSetField("ID", ReportStrings.ID.str_repDataSetTrussDataIDName, ReportStrings.ID.str_repDataSetTrussDataIDDescription, typeof(Guid), Guid.Empty),
				new DataSetField("JobName", ReportStrings.ID.str_repDataSetTrussDataJobName, ReportStrings.ID.str_repDataSetTrussDataJobNameDesc, typeof(string), string.Empty),
				new DataSetField("LevelName", ReportStrings.ID.str_repDataSetTrussDataLevelName, ReportStrings.ID.str_repDataSetTrussDataLevelNameDesc, typeof(string), string.Empty),
				new DataSetField("GroupID", ReportStrings.ID.str_repDataSetTrussDataGroupIDName, ReportStrings.ID.str_repDataSetTrussDataGroupIDDesc, typeof(string), string.Empty),
				new DataSetField("Label", ReportStrings.ID.str_repDataSetTrussDataLabelName, ReportStrings.ID.str_repDataSetTrussDataLabelDesc, typeof(string), string.Empty),
				new DataSetField("Span", ReportStrings.ID.str_repDataSetTrussDataSpanName, ReportStrings.ID.str_repDataSetTrussDataSpanDesc, typeof(float), (float)0),
				new DataSetField("Height", ReportStrings.ID.str_repDataSetTrussDataHeightName, ReportStrings.ID.str_repDataSetTrussDataHeightDesc, typeof(float), (float)0),
				new DataSetField("OverallHeight", ReportStrings.ID.str_repDataSetTrussDataOverallHeightName, ReportStrings.ID.str_repDataSetTrussDataOverallHeightDesc, typeof(float), (float)0),
				new DataSetField("LeftOverhangLength", ReportStrings.ID.str_repDataSetTrussDataLeftOverhangLength, ReportStrings.ID.str_repDataSetTrussDataLeftOverhangLengthDesc, typeof(float), (float)0),
				new DataSetField("RightOverhangLength", ReportStrings.ID.str_repDataSetTrussDataRightOverhangLength, ReportStrings.ID.str_repDataSetTrussDataRightOverhangLengthDesc, typeof(float), (float)0),
				new DataSetField("LeftHeelHeight", ReportStrings.ID.str_repDataSetTrussDataLeftHeelHeight, ReportStrings.ID.str_repDataSetTrussDataLeftHeelHeightDesc, typeof(float), (float)0),
				new DataSetField("RightHeelHeight", ReportStrings.ID.str_repDataSetTrussDataRightHeelHeight, ReportStrings.ID.str_repDataSetTrussDataRightHeelHeightDesc, typeof(float), (float)0),
				new DataSetField("Spacing", ReportStrings.ID.str_repDataSetTrussDataSpacingName, ReportStrings.ID.str_repDataSetTrussDataSpacingDesc, typeof(float), (float)0),
				new DataSetField("Ply", ReportStrings.ID.str_repDataSetTrussDataPlyName, ReportStrings.ID.str_repDataSetTrussDataPlyDesc, typeof(int), -1),
				new DataSetField("Quantity", ReportStrings.ID.str_repDataSetTrussBOMQuantityName, ReportStrings.ID.str_repDataSetTrussBOMQuantityDesc, typeof(int), -1),
				new DataSetField("InContextQuantity", ReportStrings.ID.str_repDataSetTrussBOMInContextQuantityName, ReportStrings.ID.str_repDataSetTrussBOMInContextQuantityDesc, typeof(int), -1),
				new DataSetField("TrussType", ReportStrings.ID.str_repDataSetTrussDataTrussTypeName, ReportStrings.ID.str_repDataSetTrussDataTrussTypeDesc, typeof(string), string.Empty),
				new DataSetField("MaterialTC", ReportStrings.ID.str_repDataSetTrussDataMaterialTCName, ReportStrings.ID.str_repDataSetTrussDataMaterialTCDesc, typeof(string), string.Empty),
				new DataSetField("MaterialBC", ReportStrings.ID.str_repDataSetTrussDataMaterialBCName, ReportStrings.ID.str_repDataSetTrussDataMaterialBCDesc, typeof(string), string.Empty),
				new DataSetField("MaterialWeb", ReportStrings.ID.str_repDataSetTrussDataMaterialWebName, ReportStrings.ID.str_repDataSetTrussDataMaterialWebDesc, typeof(string), string.Empty),
				new DataSetField("ImageData", ReportStrings.ID.str_repDataSetTrussDataImageDataName, ReportStrings.ID.str_repDataSetTrussDataImageDataDesc, typeof(object), string.Empty),
				new DataSetField("SortOrder", ReportStrings.ID.str_repDataSetTrussDataSortOrderName, ReportStrings.ID.str_repDataSetTrussDataSortOrderDesc, typeof(int), -1),
				//Holes
				new DataSetField("Holes", ReportStrings.ID.str_repDataSetTrussDataHoleNexusHolesName, ReportStrings.ID.str_repDataSetTrussDataHoleNexusHolesDesc, typeof(Boolean), false),
				new DataSetField("HoleSize", ReportStrings.ID.str_repDataSetTrussDataHoleNexusSizeName, ReportStrings.ID.str_repDataSetTrussDataHoleNexusSizeDesc, typeof(float), (float)0),
				new DataSetField("NumberOfHoles", ReportStrings.ID.str_repDataSetTrussDataHoleNexusNumberOfHolesName, ReportStrings.ID.str_repDataSetTrussDataHoleNexusNumberOfHolesDesc, typeof(int), -1),
				new DataSetField("HoleMeshLocation", ReportStrings.ID.str_repDataSetTrussDataHoleNexusMeshLocationName, ReportStrings.ID.str_repDataSetTrussDataHoleNexusMeshLocationDesc, typeof(string), string.Empty),
				new DataSetField("HoleMeshMaterial", ReportStrings.ID.str_repDataSetTrussDataHoleNexusMeshMaterialName, ReportStrings.ID.str_repDataSetTrussDataHoleNexusMeshMaterialDesc, typeof(string), string.Empty),
				new DataSetField("IsLeftRippedTail", ReportStrings.ID.str_repDataSetTrussDataIsLeftRippedTailName, ReportStrings.ID.str_repDataSetTrussDataIsLeftRippedTailDesc, typeof(Boolean), false, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("IsRightRippedTail", ReportStrings.ID.str_repDataSetTrussDataIsRightRippedTailName, ReportStrings.ID.str_repDataSetTrussDataIsRightRippedTailDesc, typeof(Boolean), false, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint1X", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint1XName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint1XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint2X", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint2XName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint2XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint3X", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint3XName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint3XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint4X", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint4XName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint4XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint5X", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint5XName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint5XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint1Y", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint1YName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint1YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint2Y", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint2YName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint2YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint3Y", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint3YName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint3YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint4Y", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint4YName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint4YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("LeftRippedTailPoint5Y", ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint5YName, ReportStrings.ID.str_repDataSetTrussDataLeftRippedTailPoint5YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint1X", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint1XName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint1XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint2X", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint2XName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint2XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint3X", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint3XName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint3XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint4X", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint4XName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint4XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint5X", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint5XName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint5XDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint1Y", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint1YName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint1YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint2Y", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint2YName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint2YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint3Y", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint3YName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint3YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint4Y", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint4YName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint4YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
				new DataSetField("RightRippedTailPoint5Y", ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint5YName, ReportStrings.ID.str_repDataSetTrussDataRightRippedTailPoint5YDesc, typeof(float), (float)0, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.ePRINT)),
			};
		}
		/// <summary>
		/// Fixed key for this set, kept apart from the localized title returned by DisplayName.
		/// Changing it changes the identifier that every reader of IDataSetCreator sees, while the
		/// title stays the same.
		/// </summary>
		public string DataSetName { get { return "TrussData"; } }
		/// <summary>
		/// Empty and newly built on each read, as in the other data sets, so this set declares no
		/// table interfaces. The next property does the same for row interfaces.
		/// </summary>
		public List<Type> TableInterfaces { get { return new List<System.Type>(); } }
		public List<Type> RowInterfaces { get { return new List<System.Type>(); } }
		/// <summary>
		/// Returns a new one-entry list on each read, holding ReportSetting_SortMethod with its
		/// name and description string IDs. Unlike a DataSetField, each QueryParameterField here
		/// gets only a key and two string IDs, with no CLR type or value. Nothing else in the class
		/// builds this list, so another parameter has to be added to this initializer.
		/// </summary>
		public List<QueryParameterField> QueryParameters {get { return new List<QueryParameterField>{new QueryParameterField("ReportSetting_SortMethod", ReportStrings.ID.str_repDataSetTrussDataSortMethodName, ReportStrings.ID.str_repDataSetTrussDataSortMethodDescription)}; }}
		/// <summary>
		/// DisplayName, Description and Category each return one fixed string ID from the TrussData
		/// group. None of them depends on configuration or licensing.
		/// </summary>
		public ReportStrings.ID DisplayName { get { return ReportStrings.ID.str_repDataSetTrussDataTitle; } }
		public ReportStrings.ID Description { get { return ReportStrings.ID.str_repDataSetTrussDataDescription; } }
		public ReportStrings.ID Category { get { return ReportStrings.ID.str_repDataSetTrussDataCategory; } }

		/// <summary>
		/// Read afresh on every access, so the answer follows SecurityChecker.IsStructure at that
		/// moment. All three data sets here share this check, and it is separate from the ePRINT
		/// configuration checks inside GetDataSetItems.
		/// </summary>
		public bool ValidLicensing => SecurityChecker.IsStructure;

		/// <summary>
		/// Always true, so in this class visibility is not tied to licensing or configuration.
		/// </summary>
		public bool IsVisible => true;
	}
}
