/*
 * Describes the "Plate" report dataset to the reporting layer as a fixed schema of named, typed
 * fields plus dataset-level metadata. Each field carries localized display-name and description
 * IDs and a default value. Every getter returns a constant or builds a new list, so nothing is
 * shared between calls and a caller may change what it gets. Rows are declared to implement
 * IBottomPlateViewDataRow, and two query parameters, IncludeWalls and SortOrder, are advertised.
 * Whether the dataset is licensed is decided at read time by the ProdManager option check, while
 * visibility is fixed.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.Panel.Elevation;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// Implements IDataSetCreator purely by declaration and holds no fields, so any two instances
	/// describe the same dataset.
	/// </summary>
	public class PlateDataSet : IDataSetCreator
	{
		#region IDataSetCreator Members

		/// <summary>
		/// Creates a list of Dataset Fields
		/// </summary>
		/// <returns>A list of dataset fields</returns>
		public List<DataSetField> GetDataSetItems()
		{
			// Builds a new list on each call, so callers never share DataSetField instances.
			// Defaults follow the declared type: String.Empty for text, 0f for lengths and
			// spacings, false for flags, an empty Point array for BottomPoints and the origin for
			// BottomPlateWallLabelLocation. Three entries differ. PartTypeEnum and WallObj are
			// typed object, with defaults MemberType.UNRECOGNIZED and String.Empty. ThisRow passes
			// this creator as its default and adds a trailing false argument that no other field
			// uses.
			return new List<DataSetField>
			{
				new DataSetField("JobName", ReportStrings.ID.dtJobNameDisplayName, ReportStrings.ID.dstJobNameDescription, typeof(string), String.Empty),
				new DataSetField("WallName", ReportStrings.ID.dtWallNameDisplayName, ReportStrings.ID.dstWallNameDescription, typeof(string), String.Empty),
				new DataSetField("MFBaseUnit", ReportStrings.ID.dtMFBaseUnitDisplayName, ReportStrings.ID.dstMFBaseUnitDescription, typeof(string), String.Empty),
				new DataSetField("MFRefUnit", ReportStrings.ID.dtMFRefUnitDisplayName, ReportStrings.ID.dstMFRefUnitDescription, typeof(string), String.Empty),
				new DataSetField("BottomPoints", ReportStrings.ID.dtBottomPointsDisplayName, ReportStrings.ID.dstBottomPointsDescription, typeof(System.Windows.Point[]), new System.Windows.Point[0]),
				new DataSetField("IsTopPlateConnected", ReportStrings.ID.dtIsTopPlateConnectedDisplayName, ReportStrings.ID.dstIsTopPlateConnectedDescription, typeof(bool), false),
				new DataSetField("IsBottomPlateConnected", ReportStrings.ID.dtIsBottomPlateConnectedDisplayName, ReportStrings.ID.dstIsBottomPlateConnectedDescription, typeof(bool), false),
				new DataSetField("PartTypeEnum", ReportStrings.ID.dtPartTypeEnumDisplayName, ReportStrings.ID.dstPartTypeEnumDescription, typeof(object), Daldaren.Member.MemberType.UNRECOGNIZED),
				new DataSetField("BottomPlateWallLabel", ReportStrings.ID.dtBottomPlateWallLabelDisplayName, ReportStrings.ID.dstBottomPlateWallLabelDescription, typeof(string), String.Empty),
				new DataSetField("BottomPlateWallLabelLocation", ReportStrings.ID.dtBottomPlateWallLabelLocationDisplayName, ReportStrings.ID.dstBottomPlateWallLabelLocationDescription, typeof(System.Windows.Point), new System.Windows.Point(0,0)),
				new DataSetField("LevelName", ReportStrings.ID.dtLevelNameDisplayName, ReportStrings.ID.dstLevelNameDescription, typeof(string), String.Empty),
				new DataSetField("BundleName", ReportStrings.ID.dtBundleNameDisplayName, ReportStrings.ID.dstBundleNameDescription, typeof(string), String.Empty),
				new DataSetField("BundleMemberNumber", ReportStrings.ID.dtBundleMemberNumberDisplayName, ReportStrings.ID.dstBundleMemberNumberDescription, typeof(string), String.Empty),
				new DataSetField("ThisRow", ReportStrings.ID.dtThisRowDisplayName, ReportStrings.ID.dstThisRowDescription, typeof(IDataRow), this, false),
				new DataSetField("WallTypeName", ReportStrings.ID.dtWallTypeNameDisplayName, ReportStrings.ID.dstWallTypeNameDescription, typeof(string), String.Empty),
				new DataSetField("WallIslRaked", ReportStrings.ID.dtWallIslRakedDisplayName, ReportStrings.ID.dstWallIslRakedDescription, typeof(bool), false),
				new DataSetField("WallFirstStudLoc", ReportStrings.ID.dtWallFirstStudLocDisplayName, ReportStrings.ID.dstWallFirstStudLocDescription, typeof(float), 0f),
				new DataSetField("WallStudSpacing", ReportStrings.ID.dtWallStudSpacingDisplayName, ReportStrings.ID.dstWallStudSpacingDescription, typeof(float), 0f),
				new DataSetField("WallStudHeight", ReportStrings.ID.dtWallStudHeightDisplayName, ReportStrings.ID.dstWallStudHeightDescription, typeof(float), 0f),
				new DataSetField("WallPrimarySheathingMaterial", ReportStrings.ID.dtWallPrimarySheathingMaterialDisplayName, ReportStrings.ID.dstWallPrimarySheathingMaterialDescription, typeof(string), String.Empty),
				new DataSetField("WallSheathingTopHoldback", ReportStrings.ID.dtWallSheathingTopHoldbackDisplayName, ReportStrings.ID.dstWallSheathingTopHoldbackDescription, typeof(float), 0f),
				new DataSetField("WallSheathingBottomHoldback", ReportStrings.ID.dtWallSheathingBottomHoldbackDisplayName, ReportStrings.ID.dstWallSheathingBottomHoldbackDescription, typeof(float), 0f),
				new DataSetField("WallSheathingLeftHoldback", ReportStrings.ID.dtWallSheathingLeftHoldbackDisplayName, ReportStrings.ID.dstWallSheathingLeftHoldbackDescription, typeof(float), 0f),
				new DataSetField("WallSheathingRightHoldback", ReportStrings.ID.dtWallSheathingRightHoldbackDisplayName, ReportStrings.ID.dstWallSheathingRightHoldbackDescription, typeof(float), 0f),
				new DataSetField("MemberMaterial", ReportStrings.ID.dtMemberMaterialDisplayName, ReportStrings.ID.dstMemberMaterialDescription, typeof(string), String.Empty),
				new DataSetField("MemberLength", ReportStrings.ID.dtMemberLengthDisplayName, ReportStrings.ID.dstMemberLengthDescription, typeof(float), 0f),
				new DataSetField("MemberLeftBevel", ReportStrings.ID.dtMemberLeftBevelDisplayName, ReportStrings.ID.dstMemberLeftBevelDescription, typeof(string), String.Empty),
				new DataSetField("MemberRightBevel", ReportStrings.ID.dtMemberRightBevelDisplayName, ReportStrings.ID.dstMemberRightBevelDescription, typeof(string), String.Empty),
				new DataSetField("MemberLeftMiter", ReportStrings.ID.dtMemberLeftMiterDisplayName, ReportStrings.ID.dstMemberLeftMiterDescription, typeof(string), String.Empty),
				new DataSetField("MemberRightMiter", ReportStrings.ID.dtMemberRightMiterDisplayName, ReportStrings.ID.dstMemberRightMiterDescription, typeof(string), String.Empty),
				new DataSetField("MemberHoldback", ReportStrings.ID.dtMemberHoldbackDisplayName, ReportStrings.ID.dtMemberHoldbackDescription, typeof(float), 0f),
				new DataSetField("MemberIsPlate", ReportStrings.ID.dtMemberIsPlateDisplayName, ReportStrings.ID.dtMemberIsPlateDescription, typeof(bool), false),
				new DataSetField("MemberTypeName", ReportStrings.ID.dtMemberTypeNameDisplayName, ReportStrings.ID.dtMemberTypeNameDescription, typeof(string), String.Empty),
				new DataSetField("WallSecondarySheathingMaterial", ReportStrings.ID.dtWallSecondarySheathingMaterialDisplayName, ReportStrings.ID.dstWallSecondarySheathingMaterialDescription, typeof(string), String.Empty),
				new DataSetField("WallObj", ReportStrings.ID.dtWallObjDisplayName, ReportStrings.ID.dtWallObjDescription, typeof(object), String.Empty),
				new DataSetField("MemberIsVertical", ReportStrings.ID.dtMemberIsVerticalDisplayName, ReportStrings.ID.dtMemberIsVerticalDescription, typeof(bool), false),
				new DataSetField("PanelUniqueID", ReportStrings.ID.dtPanelUniqueIDDisplayName, ReportStrings.ID.dtPanelUniqueIDDescription, typeof(string), String.Empty),
				new DataSetField("BundleUniqueID", ReportStrings.ID.dtBundleUniqueIDDisplayName, ReportStrings.ID.dtBundleUniqueIDDescription, typeof(string), String.Empty)
			};
		}

		/// <summary>
		/// The name of the dataset
		/// </summary>
		public String DataSetName
		{
			// Returns a literal rather than a string ID, so the value stays the same in every
			// language.
			get
			{
				// "Plate" is the dataset's key, separate from the localized text that DisplayName
				// supplies.
				return "Plate";
			}
		}

		/// <summary>
		/// An array of interface types that a table can implement
		/// </summary>
		public List<Type> TableInterfaces
		{
			// No table interfaces are declared for this dataset.
			get
			{
				// A new empty list is returned on each read, so adding to it has no effect on
				// later reads.
				return new List<Type>();
			}
		}

		/// <summary>
		/// An array of interface types that a row can implement
		/// </summary>
		public List<Type> RowInterfaces
		{
			// Lists the interfaces that this dataset's rows are expected to implement.
			get
			{
				// IBottomPlateViewDataRow is the only row interface declared, and it is built into
				// a new list on each read.
				return new List<Type>
				{
					typeof(IBottomPlateViewDataRow)
				};
			}
		}

		/// <summary>
		/// Gets the QueryParameters for the dataset
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			// Builds the parameters a report can supply when it queries this dataset.
			get
			{
				// Each parameter carries only a name and two string IDs, with no type or default,
				// unlike the dataset fields above. A new list is returned on every read.
				return new List<QueryParameterField>
				{
					new QueryParameterField("IncludeWalls", ReportStrings.ID.qpIncludeWallsDisplayName, ReportStrings.ID.qpIncludeWallsDescription),
					new QueryParameterField("SortOrder", ReportStrings.ID.qpSortOrderDisplayName, ReportStrings.ID.qpSortOrderDescription)
				};
			}
		}

		/// <summary>
		/// The display name of the dataset
		/// </summary>
		public ReportStrings.ID DisplayName
		{
			// Resolves to a string ID, not text, so the caller does the localization.
			get
			{
				// Pairs with the Description ID below, and both use the dsPlate prefix.
				return ReportStrings.ID.dsPlateDisplayName;
			}
		}

		/// <summary>
		/// The description of the dataset
		/// </summary>
		public ReportStrings.ID Description
		{
			// Like DisplayName, returns an ID for localized text rather than the text itself.
			get
			{
				// Localized description text shown for the Plate dataset.
				return ReportStrings.ID.dsPlateDescription;
			}
		}

	    /// <summary>
	    /// The Category the data set fits in
	    /// </summary>
	    public ReportStrings.ID Category
	    {
	        // Places the dataset in a group for selection.
	        get
	        {
	            // Groups this dataset under the Plates category ID.
	            return ReportStrings.ID.Plates;
	        }
	    }

		/// <summary>
		/// Indicates whether the dataset has valid licensing
		/// </summary>
		public bool ValidLicensing
		{
			// Asks the security checker each time rather than storing a result here.
			get
			{
				// True only when the ProdManager license option is selected, evaluated on every
				// read.
				return SecurityChecker.IsOptionSelected(LicenseCategory.ProdManager);
			}
		}

		/// <summary>
		/// Indicates whether the dataset is visible to a user as an option
		/// </summary>
		public bool IsVisible
		{
			// Visibility does not depend on ValidLicensing here, so an unlicensed Plate dataset is
			// still offered.
			get
			{
				// Constant true, so no condition hides this dataset.
				return true;
			}
		}
		#endregion
	}
}
