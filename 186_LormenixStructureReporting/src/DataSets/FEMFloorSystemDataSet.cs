/*
 * Declares the "FEMFloorSystem" report data set, which lists fields and metadata but fetches no
 * data of its own. GetDataSetItems builds seventeen text fields: a basic group of floor-system
 * columns, a parallel group whose names end in "Decking", and per-level and total summary columns.
 * The remaining properties return fixed values: the name, the display, description and category
 * string IDs, empty interface and parameter lists, and licensing and visibility flags that are
 * always true. Each field pairs a column name with a display-name ID and a description ID from
 * ReportStrings.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Report.ColorCap;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.DocumentFactory;
using Daldaren.Framework;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// Creator for the floor-system cost comparison data set; it holds no state, so one instance
	/// can serve any number of callers.
	/// </summary>
	public class FEMFloorSystemDataSet : IDataSetCreator
	{
		/// <summary>
		/// Builds a fresh list on every call, so a caller can change the returned list without
		/// affecting later calls.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Every field is typed string, including the cost and percent columns, so numeric
			// values reach the report as text that is already formatted; the fifth argument is
			// string.Empty for every field, and the order here is the order in which callers
			// receive them.
			return new List<DataSetField>() {
							  new DataSetField("FloorSystems"
							  , ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_COSTREPORT_FLOORSYSTEMS
							  , ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_COSTREPORT_FLOORSYSTEMS
							  , typeof(string)
							  , string.Empty),
								new DataSetField("ModeledMaterials"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_MODELED_MATERIALS
							    , ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_MODELED_MATERIALS
								, typeof(string), string.Empty),
								 new DataSetField("Rating"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_RATING
                                , ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_RATING
							    , typeof(string), string.Empty),
								new DataSetField("SelectedMaterials"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_SELECTED_MATERIALS
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_SELECTED_MATERIALS
								, typeof(string)
								, string.Empty),
								new DataSetField("SelectedMaterialRating"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_SELECTED_MATERIAL_RATING
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_SELECTED_MATERIAL_RATING
								, typeof(string), string.Empty),
								new DataSetField("CostChange"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_COST_CHANGE
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_COST_CHANGE
								, typeof(string), string.Empty),
								new DataSetField("PercentChange"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_PERCENT_CHANGE
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_PERCENT_CHANGE
								, typeof(string), string.Empty),
								new DataSetField("Notes"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_NOTES
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_NOTES
								, typeof(string), string.Empty),
								 new DataSetField("ModeledMaterialsDecking"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_MODELED_MATERIALS_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_MODELED_MATERIALS_DECK
								, typeof(string)
								, string.Empty),
								 new DataSetField("RatingDecking"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_RATING_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_RATING_DECK
								, typeof(string), string.Empty),
								new DataSetField("SelectedMaterialsDecking"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_SELECTED_MATERIALS_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_SELECTED_MATERIALS_DECK
								, typeof(string)
								, string.Empty),
								new DataSetField("SelectedMaterialRatingDecking"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_SELECTED_MATERIAL_RATING_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_SELECTED_MATERIAL_RATING_DECK
								, typeof(string), string.Empty),
								new DataSetField("CostChangeDecking"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_COST_CHANGE_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_COST_CHANGE_DECK
								, typeof(string), string.Empty),
								new DataSetField("PercentChangeDecking"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_PERCENT_CHANGE_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_PERCENT_CHANGE_DECK
								, typeof(string), string.Empty),
								new DataSetField("LevelName"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_LEVEL_NAME
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_LEVEL_NAME
								, typeof(string), string.Empty),
								new DataSetField("TotalCostChange"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_TOTAL_COST_CHANGE
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_TOTAL_COST_CHANGE
								, typeof(string), string.Empty),
								new DataSetField("TotalPercentageChange"
								, ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS_PERCENT_TOTAL_CHANGE_DECK
								, ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS_PERCENT_TOTAL_CHANGE_DECK
								, typeof(string), string.Empty),
							};
		}

		/// <summary>
		/// Key that names this data set; it is spelled differently from the class name, so code
		/// that looks the set up by name must use this exact string.
		/// </summary>
		public string DataSetName => "FEMFloorSystem";

		/// <summary>
		/// Returns a new empty list on each access rather than a shared instance, so the table and
		/// row interface lists are empty for this set.
		/// </summary>
		public List<Type> TableInterfaces => new List<Type>();

		public List<Type> RowInterfaces => new List<Type>();

		/// <summary>
		/// No query parameters are declared, so nothing narrows or filters this data set at query
		/// time.
		/// </summary>
		public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

		public ReportStrings.ID DisplayName => ReportStrings.ID.DATASETNAME_FEM_FLOOR_SYSTEMS;

		public ReportStrings.ID Description => ReportStrings.ID.DATASETDESCRIPTION_FEM_FLOOR_SYSTEMS;

		/// <summary>
		/// Groups the set under the FEM category ID rather than a floor-system category of its own.
		/// </summary>
		public ReportStrings.ID Category => ReportStrings.ID.DATASETCATEGORY_UK_FEM;

		/// <summary>
		/// Both flags are hard-coded true, so this set is never hidden and never gated by a license
		/// check, unlike queries that consult SecurityChecker.
		/// </summary>
		public bool ValidLicensing => true;

		public bool IsVisible => true;
	}
}
