/*
 * Describes the fields of the Bracing Check report data set so the reporting layer can discover it
 * through IDataSetCreator. Its identity is a fixed data set name plus ReportStrings.ID keys for
 * category, title and description. Visibility is constant, while availability depends on a license
 * option queried through SecurityChecker. The data set takes no query parameters and names no row
 * or table interfaces. GetDataSetItems builds the field schema: per-line bracing results,
 * end-distance and panel-spacing check details, panel and wall data, and plate connection text,
 * each field with its own type and default value.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// This class will define the dataset information for the Bracing Check report.
	/// </summary>
	public class BracingCheckDataSet : IDataSetCreator
	{
		#region IDataSetCreator

		#region Public Properties

		/// <summary>
		/// Indicates the category of the report.
		/// </summary>
		public ReportStrings.ID Category
		{
            // Returns a key rather than text, so the category name shown to users comes from
            // ReportStrings.
            get { return ReportStrings.ID.BracingCheckCategory; }
		}
		/// <summary>
		/// Indicates the name of the DataSet that is to be created
		/// </summary>
		public string DataSetName
		{
			// This is the only identifying property that is a plain literal instead of a
			// ReportStrings key, so it is not localized and stays the same in every language.
			get { return "BracingCheck"; }
		}
		/// <summary>
		/// This dataset should be visible to all users.
		/// </summary>
		public bool IsVisible
		{
			// A constant, so visibility does not depend on licensing; whether the license allows
			// the data is reported separately by ValidLicensing.
			get { return true; }
		}
		/// <summary>
		/// Used to retrieve a localized description for the DataSet.
		/// </summary>
		public ReportStrings.ID Description
		{
            // Key for the localized description; the text itself lives in ReportStrings, not in
            // this class.
            get { return ReportStrings.ID.BracingCheckDescription; }
		}
		/// <summary>
		/// Used to retrieve a localized display name for the DataSet.
		/// </summary>
		public ReportStrings.ID DisplayName
		{
            // Uses the bare ReportStrings.ID.BracingCheck key as the localized display name.
            get { return ReportStrings.ID.BracingCheck; }
		}
		/// <summary>
		/// Indicates whether or not the software's DataRestrictions allow this DataSet's information to be 
		/// returned.
		/// </summary>
		public bool ValidLicensing
		{
			// Nothing is cached: every read calls SecurityChecker again, so the result follows the
			// license state at the moment the property is read.
			get
			{
				// Tied to the Bracing_Check_Report option; when that option is not selected this
				// returns false, meaning the licensing rules do not allow this data set's
				// information to be returned.
				return SecurityChecker.IsOptionSelected(LicenseCategory.Bracing_Check_Report);
			}
		}
		/// <summary>
		/// The list of parameters that are required to generate this DataSet.
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			// A new empty list is built on every read, so the report needs no parameters, and a
			// caller that adds to the returned list does not change what later reads return.
			get { return new List<QueryParameterField>(); }
		}

		/// <summary>
		/// List of interface types that will be allowed to call the methods on RowAdapters for this data set.
		/// </summary>
		public List<Type> RowInterfaces
		{
			// Empty, so no interface types are listed for calls on row adapters; as with
			// QueryParameters, a fresh list is returned each time.
			get { return new List<Type>(); }
		}
		/// <summary>
		/// List of interface types that will be allowed to call the methods on TableAdapters for this data set.
		/// </summary>
		public List<Type> TableInterfaces
		{
			// Also empty and freshly allocated on each read, so no table adapter interfaces are
			// named either.
			get { return new List<Type>(); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Builds the schema anew on each call and returns a new list, so callers may keep or
		/// change it without affecting later calls. Each DataSetField takes, in order, the field
		/// name, a ReportStrings key for its label, a key for its description, the type of its
		/// values and a default value matching that type.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Every default here is non-null: empty string for text, 0.0f for lengths, loads,
			// distances and capacities, false for flags and Guid.Empty for WallID. This differs
			// from the bill of materials set, where RoundedLength and ActualLength are float? with
			// null defaults. The Contains... flags all default to false and share a name part with
			// the fields they go with, such as ContainsEndDistanceCheckInfo with
			// ActualEndDistanceLeft and ActualEndDistanceRight. JobName, LevelName, WallID and
			// WallName reuse PlanCheck string keys rather than bracing ones.
			return new List< DataSetField >
				   {
							new DataSetField("JobName", ReportStrings.ID.PlanCheckJobName, ReportStrings.ID.PlanCheckJobNameDescription, typeof(string), string.Empty), 
							new DataSetField("LevelName", ReportStrings.ID.PlanCheckLevelName, ReportStrings.ID.PlanCheckLevelNameDescription, typeof(string), string.Empty),
							new DataSetField("LineName", ReportStrings.ID.BracingCheckLineName, ReportStrings.ID.BracingCheckLineNameDescription, typeof(string), string.Empty), 
							new DataSetField("LineLength", ReportStrings.ID.BracingCheckLineLength, ReportStrings.ID.BracingCheckLineLengthDescription, typeof(float), 0.0f), 
							new DataSetField("SupportCondition", ReportStrings.ID.SupportCondition, ReportStrings.ID.SupportConditionDescription, typeof(string), string.Empty),
							new DataSetField("RoofEaveToRidge", ReportStrings.ID.RoofEaveToRidge, ReportStrings.ID.RoofEaveToRidgeDescription, typeof(float), 0.0f),
							new DataSetField("WallDeadLoad", ReportStrings.ID.WallDeadLoad, ReportStrings.ID.WallDeadLoadDescription, typeof(float), 0.0f),
							new DataSetField("RoofCeilingDeadLoad", ReportStrings.ID.RoofCeilingDeadLoad, ReportStrings.ID.RoofCeilingDeadLoadDescription, typeof(float), 0.0f),
							new DataSetField("CrippleWalls", ReportStrings.ID.CrippleWalls, ReportStrings.ID.CrippleWallsDescription, typeof(bool), false),
							new DataSetField("StoneOrMasonry", ReportStrings.ID.StoneOrMasonry, ReportStrings.ID.StoneOrMasonryDescription, typeof(bool), false),
							new DataSetField("ActualLength", ReportStrings.ID.ActualLength, ReportStrings.ID.ActualLengthDescription, typeof(float), 0.0f),
							new DataSetField("RequiredLength", ReportStrings.ID.RequiredLength, ReportStrings.ID.RequiredLengthDescription, typeof(float), 0.0f), 
							new DataSetField("PassedCheck", ReportStrings.ID.PassedCheck, ReportStrings.ID.PassedCheckDescription, typeof(bool), false),
							new DataSetField("CheckWasRun", ReportStrings.ID.BracingCheckWasRun, ReportStrings.ID.BracingCheckWasRunDescription, typeof(bool), false), 
							new DataSetField("LineSpacingWorstCaseLine", ReportStrings.ID.BracingCheckLineSpacingWorstCaseLine, ReportStrings.ID.BracingCheckLineSpacingWorstCaseLineDescription, typeof(string), string.Empty),
							new DataSetField("ContainsSpacingCheckInfo", ReportStrings.ID.BracingContainsSpacingCheckInfo, ReportStrings.ID.BracingContainsSpacingCheckInfoDescription, typeof(bool), false), 
							new DataSetField("ActualEndDistanceLeft", ReportStrings.ID.BracingActualEndDistanceLeft, ReportStrings.ID.BracingActualEndDistanceLeftDescription, typeof(float), 0.0f),
							new DataSetField("ActualEndDistanceRight", ReportStrings.ID.BracingActualEndDistanceRight, ReportStrings.ID.BracingActualEndDistanceRightDescription, typeof(float), 0.0f),
							new DataSetField("ShouldEndDistanceRightLeftCombine", ReportStrings.ID.BracingShouldEndDistanceRightLeftCombine, ReportStrings.ID.BracingShouldEndDistanceRightLeftCombineDescription, typeof(bool), false), 
							new DataSetField("ContainsEndDistanceCheckInfo", ReportStrings.ID.BracingContainsEndDistanceCheckInfo, ReportStrings.ID.BracingContainsEndDistanceCheckInfoDescription, typeof(bool), false),
							new DataSetField("PanelInfoPanelLabel", ReportStrings.ID.BracingPanelInfoPanelLabel, ReportStrings.ID.BracingPanelInfoPanelLabelDescription, typeof(string), string.Empty),
							new DataSetField("PanelInfoBracingType", ReportStrings.ID.BracingPanelInfoBracingType, ReportStrings.ID.BracingPanelInfoBracingTypeDescription, typeof(string), string.Empty),
							new DataSetField("PanelInfoPanelLength", ReportStrings.ID.BracingPanelInfoPanelLength, ReportStrings.ID.BracingPanelInfoPanelLengthDescription, typeof(float), 0.0f),
							new DataSetField("PanelInfoPanelHeight", ReportStrings.ID.BracingPanelInfoPanelHeight, ReportStrings.ID.BracingPanelInfoPanelHeightDescription, typeof(float), 0.0f),
							new DataSetField("IsWorstCasePanelSpacing", ReportStrings.ID.IsWorstCasePanelSpacing, ReportStrings.ID.IsWorstCasePanelSpacingDescription, typeof(bool), false), 
							new DataSetField("ContainsPanelSpacingCheckInfo", ReportStrings.ID.BracingContainsPanelSpacingCheckInfo, ReportStrings.ID.BracingContainsPanelSpacingCheckInfoDescription, typeof(bool), false),
							new DataSetField("PanelSpacingDistanceBetweenPanels", ReportStrings.ID.BracingPanelSpacingDistanceBetweenPanels, ReportStrings.ID.BracingPanelSpacingDistanceBetweenPanelsDescription, typeof(float), 0.0f),
							new DataSetField("PanelSpacingPassedSpacingCheck", ReportStrings.ID.BracingPanelSpacingPassedSpacingCheck, ReportStrings.ID.BracingPanelSpacingPassedSpacingCheckDescription, typeof(bool), false),
							new DataSetField("PanelSpacingMaxDistanceBetweenPanels", ReportStrings.ID.BracingPanelSpacingMaxDistanceBetweenPanels, ReportStrings.ID.BracingPanelSpacingMaxDistanceBetweenPanelsDescription, typeof(float), 0.0f),
							new DataSetField("PanelSpacingOtherPanelLabel", ReportStrings.ID.BracingPanelSpacingOtherPanelLabel, ReportStrings.ID.BracingPanelSpacingOtherPanelLabelDescription, typeof(string), string.Empty), 
							new DataSetField("PanelSpacingOtherPanelBracingType", ReportStrings.ID.BracingPanelSpacingOtherPanelBracingType, ReportStrings.ID.BracingPanelSpacingOtherPanelBracingTypeDescription, typeof(string), string.Empty),
							new DataSetField("PanelSpacingOtherPanelPanelLength", ReportStrings.ID.BracingPanelSpacingOtherPanelPanelLength, ReportStrings.ID.BracingPanelSpacingOtherPanelPanelLengthDescription, typeof(float), 0.0f),
							new DataSetField("PanelSpacingOtherPanelPanelHeight", ReportStrings.ID.BracingPanelSpacingOtherPanelPanelHeight, ReportStrings.ID.BracingPanelSpacingOtherPanelPanelHeightDescription, typeof(float), 0.0f),
							new DataSetField("ContainsBracingLengthCheckInfo", ReportStrings.ID.ContainsBracingLengthCheckInfo, ReportStrings.ID.ContainsBracingLengthCheckInfoDescription, typeof(bool), false),
							new DataSetField("BracingLengthFailedWindCheck", ReportStrings.ID.BracingLengthFailedWindCheck, ReportStrings.ID.BracingLengthFailedWindCheckDescription, typeof(bool), false),
							new DataSetField("BracingLengthFailedSeismicChecks", ReportStrings.ID.BracingLengthFailedSeismicChecks, ReportStrings.ID.BracingLengthFailedSeismicChecksDescription, typeof(bool), false),
							new DataSetField("ContainsBracingMethodVariationCheckInfo", ReportStrings.ID.BracingMethodVariationCheckInfo, ReportStrings.ID.BracingMethodVariationCheckInfoDescription, typeof(bool), false),
							new DataSetField("BracingMethodVariations", ReportStrings.ID.BracingMethodVariations, ReportStrings.ID.BracingMethodVariationsDescription, typeof(string), string.Empty),
							new DataSetField("ErrorMessage", ReportStrings.ID.ErrorMessage, ReportStrings.ID.ErrorMessageDescription, typeof(string), string.Empty),
							new DataSetField("ContainsPanelInfo", ReportStrings.ID.ContainsPanelInfo, ReportStrings.ID.ContainsPanelInfoDescription, typeof(bool), false), 
							new DataSetField("BracingCapacityXAxis",  ReportStrings.ID.BracingCapacityXAxis, ReportStrings.ID.BracingCapacityXAxisDescription, typeof(float), 0.0f),
							new DataSetField("BracingCapacityYAxis",  ReportStrings.ID.BracingCapacityYAxis, ReportStrings.ID.BracingCapacityYAxisDescription, typeof(float), 0.0f),
							new DataSetField("WallID", ReportStrings.ID.PlanCheckWallID, ReportStrings.ID.PlanCheckWallIDDescription, typeof(Guid), Guid.Empty),
							new DataSetField("WallName", ReportStrings.ID.PlanCheckWallName, ReportStrings.ID.PlanCheckWallNameDescription, typeof(string), string.Empty),
							new DataSetField("IsBracing", ReportStrings.ID.IsBracing, ReportStrings.ID.IsBracingDescription, typeof(bool), false),
							new DataSetField("BracingLabel",  ReportStrings.ID.BracingLabel, ReportStrings.ID.BracingLabelDescription, typeof(string), string.Empty),
							new DataSetField("BracingAssemblyName", ReportStrings.ID.BracingAssemblyName, ReportStrings.ID.BracingAssemblyNameDescription, typeof(string), string.Empty),
							new DataSetField("BracingResistanceX", ReportStrings.ID.BracingResistanceX, ReportStrings.ID.BracingResistanceXDescription, typeof(float), 0.0f), 
							new DataSetField("BracingResistanceY", ReportStrings.ID.BracingResistanceY, ReportStrings.ID.BracingResistanceYDescription, typeof(float), 0.0f),
							new DataSetField("BtmPlateFoundationWall", ReportStrings.ID.BtmPlateFoundationWall, ReportStrings.ID.BtmPlateFoundationWallDescription, typeof(string), string.Empty),
							new DataSetField("BtmPlateConnectionToNonParallelMembers", ReportStrings.ID.BtmPlateConnectionToNonParallelMembers, ReportStrings.ID.BtmPlateConnectionToNonParallelMembersDescription, typeof(string), string.Empty), 
							new DataSetField("BtmPlateConnectionToParallelMembers", ReportStrings.ID.BtmPlateConnectionToParallelMembers, ReportStrings.ID.BtmPlateConnectionToParallelMembersDescription, typeof(string), string.Empty), 
							new DataSetField("TopPlateConnectionToNonParallelMembers", ReportStrings.ID.TopPlateConnectionToNonParallelMembers, ReportStrings.ID.TopPlateConnectionToNonParallelMembersDescription, typeof(string), string.Empty), 
							new DataSetField("TopPlateConnectionToParallelMembers", ReportStrings.ID.TopPlateConnectionToParallelMembers, ReportStrings.ID.TopPlateConnectionToParallelMembersDescription, typeof(string), string.Empty)
				   };
		}

		#endregion Public Methods

		#endregion IDataSetCreator
	}
}
