/*
 * Describes a report data set named "BundlePanel" that has one row per wall panel through the
 * IDataSetCreator members. Its columns hold panel measurements, elevation geometry as WPF Point
 * arrays, opening types, plate data and board footage. It shares the BundleName, BundleUniqueID,
 * MFBaseUnit and MFRefUnit column names with the "Bundle" data set. Every list is rebuilt on each
 * call, and one default is read from the program configuration at that moment. The set accepts no
 * query parameters and, like the bundle set, is offered only when the Fabrication license option
 * is selected.
 */
using LormeNix.Settings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using static LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
	/// <summary>
	/// Holds no state, so any number of instances behave the same way.
	/// </summary>
	public class PanelDataSet : IDataSetCreator
	{
		/// <summary>
		/// Geometry columns default to zero-length arrays, such as new Point[0] and new Point[0][],
		/// so a default row has empty geometry and not null. ContainedRow and
		/// PanelConsolidationNumber default to -1. The default for IsBundleElevationLabelCentered
		/// is computed at each call from
		/// ProgramConfiguration.IsCurrentConfiguration(Configuration.QUASAREX). It comes out true
		/// when that configuration is current and false otherwise, so a change of configuration
		/// shows up the next time this method is called.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			return new List<DataSetField>
			{
				new DataSetField("BundleName", ID.rptBundleNameID, ID.rptBundleNameDescriptionID, typeof(string), string.Empty),
				new DataSetField("WallName", ID.rptWallNameID, ID.rptWallNameDescriptionID, typeof(string), string.Empty),
				new DataSetField("WallLength", ID.rptWallLengthID, ID.rptWallLengthDescriptionID, typeof(float), 0f),
				new DataSetField("WallHeight", ID.rptWallBundleHeightID, ID.rptWallHeightDescriptionID, typeof(float), 0f),
				new DataSetField("WallThickness", ID.rptWallThicknessID, ID.rptWallThicknessDescriptionID, typeof(float), 0f),
				new DataSetField("BundleElevLeftLoc", ID.rptBundleElevLeftLocID, ID.rptBundleElevLeftLocDescriptionID, typeof(float), 0f),
				new DataSetField("BundleElevPoints", ID.rptBundleElevPointsID, ID.rptBundleElevPointsDescriptionID, typeof(Point[]), new Point[0]),
				new DataSetField("BundleSheetPolygons", ID.rptBundleSheetPolygonsID, ID.rptBundleSheetPolygonsDescriptionID, typeof(Point[][]), new Point[0][]),
				new DataSetField("BundleWallOpenings", ID.rptBundleWallOpeningsID, ID.rptBundleWallOpeningsDescriptionID, typeof(Point[][]), new Point[0][]),
				new DataSetField("BundleWallOpeningsTypes", ID.rptBundleWallOpeningsTypesID, ID.rptBundleWallOpeningsTypesDescriptionID, typeof(Daldaren.Entity.OpeningType[]), new Daldaren.Entity.OpeningType[0]),
				new DataSetField("WallGapType", ID.rptWallGapTypeID, ID.rptWallGapTypeDescriptionID, typeof(string), string.Empty),
				new DataSetField("WallOffset", ID.rptWallOffsetID, ID.rptWallOffsetDescriptionID, typeof(float), 0f),
				new DataSetField("ContainedRow", ID.rptContainedRowID, ID.rptContainedRowDescriptionID, typeof(int), -1),
				new DataSetField("WallType", ID.rptWallTypeID, ID.rptWallTypeDescriptionID, typeof(string), string.Empty),
				new DataSetField("WallSheathingMaterial", ID.rptWallSheathingMaterialID, ID.rptWallSheathingMaterialDescriptionID, typeof(string), string.Empty),
				new DataSetField("BoardFootage", ID.rptBFGTitleID, ID.rptBFGTitleDescriptionID, typeof(float), 0f),
				new DataSetField("PanelConsolidationNumber", ID.rptPanelConsolidationNumberID, ID.rptPanelConsolidationNumberDescriptionID, typeof(int), -1),
				new DataSetField("IsEmptyRow", ID.rptIsEmptyRowID, ID.rptIsEmptyRowDescriptionID, typeof(bool), false),
				new DataSetField("BundleUniqueID", ID.rptBundleUniqueIDID, ID.rptBundleUniqueIDDescriptionID, typeof(string), string.Empty),
				new DataSetField("BoardFootageActualLength", ID.rptBFGActualLengthID, ID.rptBFGActualLengthDescriptionID, typeof(float), 0f),
				new DataSetField("MFBaseUnit", ID.rptMFBaseUnitID, ID.rptMFBaseUnitDescriptionID, typeof(string), string.Empty),
				new DataSetField("MFRefUnit", ID.rptMFRefUnitID, ID.rptMFRefUnitDescriptionID, typeof(string), string.Empty),
				new DataSetField("BoardFootageSheathing", ID.rptBFGSheathingID, ID.rptBFGSheathingDescriptionID, typeof(float), 0f),
				new DataSetField("TopPlateTrenchDepth", ID.rptTopPlateTrenchDepthID, ID.rptTopPlateTrenchDepthDescriptionID, typeof(float), 0f),
				new DataSetField("BotPlateTrenchDepth", ID.rptBotPlateTrenchDepthID, ID.rptBotPlateTrenchDepthDescriptionID, typeof(float), 0f),
				new DataSetField("Weight", ID.rptWeightID, ID.rptWeightDescriptionID, typeof(float), 0f),
				new DataSetField("TopPlateGrade", ID.rptTopPlateGradeID, ID.rptTopPlateGradeDescriptionID, typeof(string), string.Empty),
				new DataSetField("BotPlateGrade", ID.rptBotPlateGradeID, ID.rptBotPlateGradeDescriptionID, typeof(string), string.Empty),
				new DataSetField("TopPlateSize", ID.rptTopPlateSizeID, ID.rptTopPlateSizeDescriptionID, typeof(string), string.Empty),
				new DataSetField("BotPlateSize", ID.rptBotPlateSizeID, ID.rptBotPlateSizeDescriptionID, typeof(string), string.Empty),
				new DataSetField("IsBundleElevationLabelCentered", ID.rptIsBundleElevationLabelCenteredID, ID.rptIsBundleElevationLabelCenteredDescriptionID, typeof(bool),ProgramConfiguration.IsCurrentConfiguration(Configuration.QUASAREX))
			};
		}

		public string DataSetName
		{
			get
			{
				return "BundlePanel";
			}
		}

		public List<Type> TableInterfaces
		{
			get
			{
				return new List<Type>();
			}
		}

		public List<Type> RowInterfaces
		{
			get
			{
				return new List<Type>();
			}
		}

		/// <summary>
		/// Returns an empty list, so this data set takes no query parameters, unlike the bundle
		/// set's IncludePlacement and IncludeSummary.
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			get
			{
				return new List<QueryParameterField>
				{

				};
			}
		}

		/// <summary>
		/// ReportStrings.ID is the same enum type as ID, which the static using brings into scope.
		/// The three string ID properties below return fixed entries.
		/// </summary>
		public ReportStrings.ID DisplayName
		{
			get
			{
				return ID.rptBundlePanelDataSetID;
			}
		}

		public ReportStrings.ID Description
		{
			get
			{
				return ID.rptBundlePanelDataSetDescriptionID;
			}
		}

		public ReportStrings.ID Category
		{
			get
			{
				return ID.rptBundlePanelDataSetCategoryID;
			}
		}

		/// <summary>
		/// Makes the same Fabrication license check as the bundle data set, so the two data sets
		/// become available or unavailable together.
		/// </summary>
		public bool ValidLicensing
		{
			get
			{
				return SecurityChecker.IsOptionSelected(new LicenseCategory[] { LicenseCategory.Fabrication });
			}
		}

		/// <summary>
		/// Always true, so visibility here depends on nothing but the licensing check above.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return true;
			}
		}
	}
}
