/*
 * Describes a report data set named "Bundle" for the reporting layer through the IDataSetCreator
 * members: its column schema, the query parameters it accepts, its display, description and
 * category string IDs, and a licensing gate. Every member is a fixed declaration that keeps no
 * state, and each list-returning member builds a new list on every call, so a caller that edits a
 * returned list changes nothing for other callers. The data set is offered only when the
 * Fabrication license option is selected.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;
using System;
using System.Collections.Generic;
using static LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
	public class BundleDataSet : IDataSetCreator
	{
		/// <summary>
		/// Each entry gives a column name, its display and description string IDs, the column's CLR
		/// type and the default value for that column. Text columns default to string.Empty,
		/// measurements to 0f and flags to false, while PanelCount defaults to -1. The ThisRow
		/// column defaults to this instance and passes an extra false argument.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			return new List<DataSetField>()
			{
				new DataSetField("JobName", ID.rptJobNameID, ID.rptJobNameDescriptionID, typeof(string), string.Empty),
				new DataSetField("BundleLevelName", ID.rptBundleLevelNameID, ID.rptBundleLevelNameDescriptionID, typeof(string), string.Empty),
				new DataSetField("BundleName", ID.rptBundleNameID, ID.rptBundleNameDescriptionID, typeof(string), string.Empty),
				new DataSetField("BundleHeight", ID.rptBundleHeightID, ID.rptBundleHeightDescriptionID, typeof(float), 0f),
				new DataSetField("BundleWidth", ID.rptBundleWidthID, ID.rptBundleWidthDescriptionID, typeof(float), 0f),
				new DataSetField("BundleDepth", ID.rptBundleDepthID, ID.rptBundleDepthDescriptionID, typeof(float), 0f),
				new DataSetField("BundleWeight", ID.rptBundleWeightID, ID.rptBundleWeightDescriptionID, typeof(float), 0f),
				new DataSetField("TotalWallLength", ID.rptTotalWallLengthID, ID.rptTotalWallLengthDescriptionID, typeof(float), 0f),
				new DataSetField("TotalWallBoardFoot", ID.rptTotalWallBoardFootID, ID.rptTotalWallBoardFootDescriptionID, typeof(float), 0f),
				new DataSetField("TotalWallBoardFootageActualLength", ID.rptTotalWallBoardFootageActualLengthID, ID.rptTotalWallBoardFootageActualLengthDescriptionID, typeof(float), 0f),
				new DataSetField("TotalWallBoardFootageSheathing", ID.rptTotalWallBoardFootageSheathingID, ID.rptTotalWallBoardFootageSheathingDescriptionID, typeof(float), 0f),
				new DataSetField("PanelCount", ID.rptPanelCountID, ID.rptPanelCountDescriptionID, typeof(int), -1),
				new DataSetField("ThisRow", ID.rptThisRowID, ID.rptThisRowDescriptionID, typeof(IDataRow), this, false),
				new DataSetField("ShowPlacement", ID.rptShowPlacementID, ID.rptShowPlacementDescriptionID, typeof(bool), false),
				new DataSetField("ShowSummary", ID.rptShowSummaryID, ID.rptShowSummaryDescriptionID, typeof(bool), false),
				new DataSetField("BundleUniqueID", ID.rptBundleUniqueIDID, ID.rptBundleUniqueIDDescriptionID, typeof(string), string.Empty),
				new DataSetField("MFBaseUnit", ID.rptMFBaseUnitID, ID.rptMFBaseUnitDescriptionID, typeof(string), string.Empty),
				new DataSetField("MFRefUnit", ID.rptMFRefUnitID, ID.rptMFRefUnitDescriptionID, typeof(string), string.Empty),
			};
		}

		public string DataSetName
		{
			get
			{
				return "Bundle";
			}
		}

		/// <summary>
		/// Returns an empty list, and RowInterfaces below does the same, so this data set declares
		/// no extra table or row interfaces.
		/// </summary>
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
		/// Declares the two query parameters this data set accepts, each with a name plus display
		/// and description string IDs. The list is rebuilt on each read.
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			get
			{
				return new List<QueryParameterField>()
				{
					new QueryParameterField("IncludePlacement", ID.rptIncludePlacementID, ID.rptIncludePlacementDescriptionID),
					new QueryParameterField("IncludeSummary", ID.rptIncludeSummaryID, ID.rptIncludeSummaryDescriptionID)
				};
			}
		}

		public ID DisplayName
		{
			get
			{
				return ID.rptBundleDataSetID;
			}
		}

		public ID Description
		{
			get
			{
				return ID.rptBundleDataSetDescriptionID;
			}
		}

		public ID Category
		{
			get
			{
				return ID.rptBundleDataSetCategoryID;
			}
		}

		/// <summary>
		/// Reads the license state on every access, so the result follows the current license
		/// selection instead of a value cached when the object was built.
		/// </summary>
		public bool ValidLicensing
		{
			get
			{
				return SecurityChecker.IsOptionSelected(new LicenseCategory[] { LicenseCategory.Fabrication });
			}
		}

		public bool IsVisible
		{
			get
			{
				return true;
			}
		}
	}
}
