using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// Describes the Bill of Materials report data set: its localized names, its licence gate and
	/// the column layout that report rows are built against.
	/// </summary>
	public class BillOfMaterialsDataSet : IDataSetCreator
	{
		#region IDataSetCreator

		#region Public Properties

		/// <summary>
		/// Indicates the category of the report.
		/// </summary>
		public ReportStrings.ID Category
		{
			get { return ReportStrings.ID.BillOfMaterialsCategory; }
		}
		/// <summary>
		/// Indicates the name of the DataSet that is to be created
		/// </summary>
		public string DataSetName
		{
			// This name is returned as a literal, so renaming it changes the key under which the
			// data set is identified, and any report that refers to the old name would need the
			// same change.
			get { return "BillOfMaterials"; }
		}
		/// <summary>
		/// Used to retrieve a localized description for the DataSet.
		/// </summary>
		public ReportStrings.ID Description
		{
			get { return ReportStrings.ID.BillOfMaterialsDescription; }
		}
		/// <summary>
		/// Used to retrieve a localized display name for the DataSet.
		/// </summary>
		public ReportStrings.ID DisplayName
		{
			get { return ReportStrings.ID.BillOfMaterialsTitle; }
		}
		/// <summary>
		/// Indicates whether or not the dataset is allowed to be shown to the customer.
		/// </summary>
		public bool IsVisible
		{
			get { return true; }
		}
		/// <summary>
		/// The list of parameters that are required to generate this DataSet.
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			// A new empty list is built on each read, so the data set takes no query parameters
			// and a caller that adds to the returned list does not change what later reads return.
			get { return new List<QueryParameterField>(); }
		}
		/// <summary>
		/// List of interface types that will be allowed to call the methods on RowAdapters for this data set.
		/// </summary>
		public List<Type> RowInterfaces
		{
			// Empty on every read, so no row interface type is listed for this data set.
			get { return new List<Type>(); }
		}
		/// <summary>
		/// List of interface types that will be allowed to call the methods on TableAdapters for this data set.
		/// </summary>
		public List<Type> TableInterfaces
		{
			get { return new List<Type>(); }
		}

		/// <summary>
		/// Indicates whether or not the software's DataRestrictions allow this DataSet's information to be 
		/// returned.
		/// </summary>
		public bool ValidLicensing
		{
			get
			{
				// The licence option is checked on every read rather than cached, so a licence
				// change made while running is seen the next time this is asked.
				return SecurityChecker.IsOptionSelected(LicenseCategory.Jigsaw_Bill_of_Materials_Generation);
			}
		}
		#endregion Public Properties

		#region Public Methods and Operators

		/// <summary>
		/// Returns a fresh list on each call, one entry per column, with its name, localized
		/// caption, localized description, type and default value. Name, type and default must
		/// agree, since each default is given with the matching type, for example 0.0f for a float
		/// column and Guid.Empty for a Guid column.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// RoundedLength and ActualLength are the only nullable columns and default to null,
			// unlike MaterialLength, which defaults to 0. InStock is the only column that defaults
			// to true.
			return new List<DataSetField>
				   {
					   new DataSetField("MaterialType", ReportStrings.ID.BomMaterialType, ReportStrings.ID.BomMaterialTypeDescription, typeof(string), string.Empty),
					   new DataSetField("PartCode", ReportStrings.ID.BomMaterialPartCode, ReportStrings.ID.BomMaterialPartCodeDescription, typeof(string), string.Empty),
					   new DataSetField("MaterialLength", ReportStrings.ID.BomMaterialLength, ReportStrings.ID.BomMaterialLengthDescription, typeof(float), 0.0f),
					   new DataSetField("MaterialQuantity", ReportStrings.ID.BomMaterialQuantity, ReportStrings.ID.BomMaterialQuantityDescription, typeof(float), 0.0f),
					   new DataSetField("RoundedMaterialQuantity", ReportStrings.ID.BomRoundedMaterialQuantity, ReportStrings.ID.BomRoundedMaterialQuantityDescription, typeof(int), 0), 
					   new DataSetField("InStock", ReportStrings.ID.BomMaterialInStock, ReportStrings.ID.BomMaterialInStockDescription, typeof(bool), true),
					   new DataSetField("ShoppingCartGroup", ReportStrings.ID.BomMaterialShoppingCartGroup, ReportStrings.ID.BomMaterialShoppingCartGroupDescription, typeof(string), string.Empty),
					   new DataSetField("MaterialGroup", ReportStrings.ID.BomMaterialGroup, ReportStrings.ID.BomMaterialGroupDescription, typeof(string), string.Empty),
					   new DataSetField("Cost", ReportStrings.ID.BomCost, ReportStrings.ID.BomCostDescription, typeof(float), 0.0f),
					   new DataSetField("Price", ReportStrings.ID.BomPrice, ReportStrings.ID.BomPriceDescription, typeof(float), 0.0f),
					   new DataSetField("ShoppingCartGroupID", ReportStrings.ID.BomMaterialShoppingCartGroupID, ReportStrings.ID.BomMaterialShoppingCartGroupIDDescription, typeof(Guid), Guid.Empty),
					   new DataSetField("MaterialGroupID", ReportStrings.ID.BomMaterialGroupID, ReportStrings.ID.BomMaterialGroupIDDescription, typeof(Guid), Guid.Empty),
					   new DataSetField("MaterialTypeID", ReportStrings.ID.BomMaterialTypeID, ReportStrings.ID.BomMaterialTypeIDDescription, typeof(Guid), Guid.Empty),
					   new DataSetField("TotalGeometricQuantity", ReportStrings.ID.BomTotalGeometricQuantity, ReportStrings.ID.BomTotalGeometricQuantityDescription, typeof(float), 0.0f),				   
					   new DataSetField("ShoppingCartGroupSort", ReportStrings.ID.BomMaterialShoppingCartGroupSort, ReportStrings.ID.BomMaterialShoppingCartGroupSortDescription, typeof(UInt16), 0),				   				   				   
					   new DataSetField("MaterialGroupSort", ReportStrings.ID.BomMaterialGroupSort, ReportStrings.ID.BomMaterialGroupSortDescription, typeof(UInt16), 0),
					   new DataSetField("MaterialCategory", ReportStrings.ID.BomMaterialCategory, ReportStrings.ID.BomMaterialCategoryDescription, typeof(string), string.Empty),
					   new DataSetField("Usage", ReportStrings.ID.BomMaterialUsage, ReportStrings.ID.BomMaterialUsageDescription, typeof(string), string.Empty),
					   new DataSetField("Label", ReportStrings.ID.BomMaterialLabel, ReportStrings.ID.BomMaterialLabelDescription, typeof(string), string.Empty),
					   new DataSetField("Layer", ReportStrings.ID.BomMaterialLayer, ReportStrings.ID.BomMaterialLayerDescription, typeof(string), string.Empty),
					   new DataSetField("Level", ReportStrings.ID.BomMaterialLevel, ReportStrings.ID.BomMaterialLevelDescription, typeof(string), string.Empty),
					   new DataSetField("RoundedLength", ReportStrings.ID.BomMaterialRoundedLength, ReportStrings.ID.BomMaterialRoundedLengthDescription, typeof(float?), null), 
					   new DataSetField("ActualLength", ReportStrings.ID.BomMaterialActualLength, ReportStrings.ID.BomMaterialActualLengthDescription, typeof(float?), null), 
					   new DataSetField("ConsolidationGroupRule", ReportStrings.ID.BomConsolidationGroupRule, ReportStrings.ID.BomConsolidationGroupRuleDescription, typeof(string), string.Empty), 
					   new DataSetField("Note", ReportStrings.ID.BomMaterialNote, ReportStrings.ID.BomMaterialNoteDescription, typeof(string), string.Empty), 
					   new DataSetField("InventoryUnit", ReportStrings.ID.BomMaterialInventoryUnit, ReportStrings.ID.BomMaterialInventoryUnitDescription, typeof(string), string.Empty)
				   };
		}

		#endregion

		#endregion IDataSetCreator
	}
}
