/*
 * Defines a pick-list report row in which every public property is a typed front for an entry in
 * the inherited containedFields collection, keyed by the property's own name through nameof. The
 * parameterless constructor runs after the base constructor and registers one field per property,
 * each with two ReportStrings IDs, a declared type and a starting value. Getters and setters only
 * read and write the registered entry's Value, so a field must be registered before its property
 * is touched. The copy constructor relies on that order: it chains to the parameterless
 * constructor and then copies values property by property.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// Keeps no backing fields of its own; each value lives in the containedFields entry registered
	/// for it, so code that reads the collection directly sees the same values the properties
	/// expose. Adding a property takes three matching edits: the accessor pair, a registration in
	/// the parameterless constructor and a line in the copy constructor.
	/// </summary>
	public class PickListRow : BaseReportingRow, IReportOnMaterialInfoRow, IReportOnBoardFootage
	{
		#region Properties

		/// <summary>
		/// Keyed by nameof(MaterialSorting) but registered with the panel-sort reserved-column
		/// string IDs; the key and the string IDs are independent, so renaming the property moves
		/// the key everywhere nameof is used but leaves the registered IDs unchanged.
		/// </summary>
		public string MaterialSorting
		{
			get
			{
				// The lookup uses the same nameof key the constructor registered, and the cast
				// expects the stored value to be a string; a stored null comes back as null, while
				// a value of any other type would make this cast fail.
				return (string)containedFields[nameof(MaterialSorting)].Value;
			}
			set
			{
				// No check or conversion happens in the setter; the value goes straight into the
				// registered entry, so a mismatched value only shows up later when a getter casts
				// it.
				containedFields[nameof(MaterialSorting)].Value = value;
			}
		}

		public string MaterialName
		{
			get
			{
				return (string)containedFields[nameof(MaterialName)].Value;
			}
			set
			{
				containedFields[nameof(MaterialName)].Value = value;
			}
		}

		/// <summary>
		/// Float properties cast the stored value to float, which is why the constructor writes
		/// their starting values as float literals such as 0.0f; this one reads 0 until assigned.
		/// </summary>
		public float MaterialExactLength
		{
			get
			{
				return (float)containedFields[nameof(MaterialExactLength)].Value;
			}
			set
			{
				containedFields[nameof(MaterialExactLength)].Value = value;
			}
		}

		public float MaterialDepth
		{
			get
			{
				return (float)containedFields[nameof(MaterialDepth)].Value;
			}
			set
			{
				containedFields[nameof(MaterialDepth)].Value = value;
			}
		}

		/// <summary>
		/// Every bool field starts false, so reading this before it is set returns false rather
		/// than failing.
		/// </summary>
		public bool IsSheetMaterial
		{
			get
			{
				return (bool)containedFields[nameof(IsSheetMaterial)].Value;
			}
			set
			{
				containedFields[nameof(IsSheetMaterial)].Value = value;
			}
		}

		/// <summary>
		/// Starts as Guid.Empty and nothing in this class generates a new identifier; a row reports
		/// Guid.Empty until a caller assigns one, and the copy constructor carries the source's
		/// RowID over unchanged.
		/// </summary>
		public Guid RowID
		{
			get
			{
				return (Guid)containedFields[nameof(RowID)].Value;
			}
			set
			{
				containedFields[nameof(RowID)].Value = value;
			}
		}

		public string GroupingName
		{
			get
			{
				return (string)containedFields[nameof(GroupingName)].Value;
			}
			set
			{
				containedFields[nameof(GroupingName)].Value = value;
			}
		}

		public string MethodUsedToGroup
		{
			get
			{
				return (string)containedFields[nameof(MethodUsedToGroup)].Value;
			}
			set
			{
				containedFields[nameof(MethodUsedToGroup)].Value = value;
			}
		}

		/// <summary>
		/// Starts at -1 instead of 0; the same holds for MethodUsedToGroupSorting,
		/// RoundedMaterialQuantity and NumberOfFullSheetsNeeded, which together with this one are
		/// the only int fields here.
		/// </summary>
		public int GroupingSorting
		{
			get
			{
				return (int)containedFields[nameof(GroupingSorting)].Value;
			}
			set
			{
				containedFields[nameof(GroupingSorting)].Value = value;
			}
		}

		public int MethodUsedToGroupSorting
		{
			get
			{
				return (int)containedFields[nameof(MethodUsedToGroupSorting)].Value;
			}
			set
			{
				containedFields[nameof(MethodUsedToGroupSorting)].Value = value;
			}
		}

		/// <summary>
		/// Stored as a float, separately from RoundedMaterialQuantity below.
		/// </summary>
		public float MaterialQuantity
		{
			get
			{
				return (float)containedFields[nameof(MaterialQuantity)].Value;
			}
			set
			{
				containedFields[nameof(MaterialQuantity)].Value = value;
			}
		}

		/// <summary>
		/// Nothing in this class derives this from MaterialQuantity, so a caller that changes the
		/// float quantity has to update this rounded value itself; until then it reads -1.
		/// </summary>
		public int RoundedMaterialQuantity
		{
			get
			{
				return (int)containedFields[nameof(RoundedMaterialQuantity)].Value;
			}
			set
			{
				containedFields[nameof(RoundedMaterialQuantity)].Value = value;
			}
		}

		public bool ConfiguredMethodUsed
		{
			get
			{
				return (bool)containedFields[nameof(ConfiguredMethodUsed)].Value;
			}
			set
			{
				containedFields[nameof(ConfiguredMethodUsed)].Value = value;
			}
		}

		public string JobName
		{
			get
			{
				return (string)containedFields[nameof(JobName)].Value;
			}
			set
			{
				containedFields[nameof(JobName)].Value = value;
			}
		}

		public string LevelName
		{
			get
			{
				return (string)containedFields[nameof(LevelName)].Value;
			}
			set
			{
				containedFields[nameof(LevelName)].Value = value;
			}
		}

		public float MaterialPieceLength
		{
			get
			{
				return (float)containedFields[nameof(MaterialPieceLength)].Value;
			}
			set
			{
				containedFields[nameof(MaterialPieceLength)].Value = value;
			}
		}

		/// <summary>
		/// Registered with the generic actual-board-footage string IDs, while ActualBoardFootage
		/// further down uses the data-field ones; they are separate entries that hold separate
		/// values.
		/// </summary>
		public float SheathingBoardFootage
		{
			get
			{
				return (float)containedFields[nameof(SheathingBoardFootage)].Value;
			}
			set
			{
				containedFields[nameof(SheathingBoardFootage)].Value = value;
			}
		}

		/// <summary>
		/// Registered with the generic actual-square-footage string IDs and, like the other float
		/// fields, starts at 0.
		/// </summary>
		public float SheathingSqFootage
		{
			get
			{
				return (float)containedFields[nameof(SheathingSqFootage)].Value;
			}
			set
			{
				containedFields[nameof(SheathingSqFootage)].Value = value;
			}
		}

		/// <summary>
		/// An int, unlike the float footage fields next to it, and starts at -1 like the other int
		/// fields, so an unassigned count reads -1 rather than 0.
		/// </summary>
		public int NumberOfFullSheetsNeeded
		{
			get
			{
				return (int)containedFields[nameof(NumberOfFullSheetsNeeded)].Value;
			}
			set
			{
				containedFields[nameof(NumberOfFullSheetsNeeded)].Value = value;
			}
		}

		public string BundleName
		{
			get
			{
				return (string)containedFields[nameof(BundleName)].Value;
			}
			set
			{
				containedFields[nameof(BundleName)].Value = value;
			}
		}

		public string BundleID
		{
			get
			{
				return (string)containedFields[nameof(BundleID)].Value;
			}
			set
			{
				containedFields[nameof(BundleID)].Value = value;
			}
		}

		/// <summary>
		/// Its string IDs name a price per lineal foot or sheet height, while PriceEach uses the
		/// per-sheet IDs; this class does not choose between them, and PricingMethod only stores a
		/// string beside the two values.
		/// </summary>
		public float PricePerCostMethod
		{
			get
			{
				return (float)containedFields[nameof(PricePerCostMethod)].Value;
			}
			set
			{
				containedFields[nameof(PricePerCostMethod)].Value = value;
			}
		}

		public float PriceEach
		{
			get
			{
				return (float)containedFields[nameof(PriceEach)].Value;
			}
			set
			{
				containedFields[nameof(PriceEach)].Value = value;
			}
		}

		public string PricingMethod
		{
			get
			{
				return (string)containedFields[nameof(PricingMethod)].Value;
			}
			set
			{
				containedFields[nameof(PricingMethod)].Value = value;
			}
		}

		/// <summary>
		/// A plain float with no range enforced here; WasteFactorType next to it is a free string
		/// stored independently.
		/// </summary>
		public float WasteFactor
		{
			get
			{
				return (float)containedFields[nameof(WasteFactor)].Value;
			}
			set
			{
				containedFields[nameof(WasteFactor)].Value = value;
			}
		}

		public string WasteFactorType
		{
			get
			{
				return (string)containedFields[nameof(WasteFactorType)].Value;
			}
			set
			{
				containedFields[nameof(WasteFactorType)].Value = value;
			}
		}

		public float DistributedSheathingCost
		{
			get
			{
				return (float)containedFields[nameof(DistributedSheathingCost)].Value;
			}
			set
			{
				containedFields[nameof(DistributedSheathingCost)].Value = value;
			}
		}

		/// <summary>
		/// IsRoofSheathingRow, IsFloorSheathingRow and IsCustomSectionSheathingRow are separate
		/// flags, each starting false; this class sets none of them from the others.
		/// </summary>
		public bool IsRoofSheathingRow
		{
			get
			{
				return (bool)containedFields[nameof(IsRoofSheathingRow)].Value;
			}
			set
			{
				containedFields[nameof(IsRoofSheathingRow)].Value = value;
			}
		}

		public bool IsFloorSheathingRow
		{
			get
			{
				return (bool)containedFields[nameof(IsFloorSheathingRow)].Value;
			}
			set
			{
				containedFields[nameof(IsFloorSheathingRow)].Value = value;
			}
		}

		public string MaterialType
		{
			get
			{
				return (string)containedFields[nameof(MaterialType)].Value;
			}
			set
			{
				containedFields[nameof(MaterialType)].Value = value;
			}
		}

		/// <summary>
		/// The MaterialInfo_ properties are registered with the material-info-defaults string IDs;
		/// this identifier starts as Guid.Empty, like RowID.
		/// </summary>
		public Guid MaterialInfo_MaterialID
		{
			get
			{
				return (Guid)containedFields[nameof(MaterialInfo_MaterialID)].Value;
			}
			set
			{
				containedFields[nameof(MaterialInfo_MaterialID)].Value = value;
			}
		}

		public float MaterialInfo_StockLength
		{
			get
			{
				return (float)containedFields[nameof(MaterialInfo_StockLength)].Value;
			}
			set
			{
				containedFields[nameof(MaterialInfo_StockLength)].Value = value;
			}
		}

		public string MaterialInfo_PanelType
		{
			get
			{
				return (string)containedFields[nameof(MaterialInfo_PanelType)].Value;
			}
			set
			{
				containedFields[nameof(MaterialInfo_PanelType)].Value = value;
			}
		}

		public float MaterialInfo_ActualBoardLength
		{
			get
			{
				return (float)containedFields[nameof(MaterialInfo_ActualBoardLength)].Value;
			}
			set
			{
				containedFields[nameof(MaterialInfo_ActualBoardLength)].Value = value;
			}
		}

		public bool MaterialInfo_IsPrecut
		{
			get
			{
				return (bool)containedFields[nameof(MaterialInfo_IsPrecut)].Value;
			}
			set
			{
				containedFields[nameof(MaterialInfo_IsPrecut)].Value = value;
			}
		}

		/// <summary>
		/// Keyed as PartCode but registered with the stock-type string IDs, so reports show it
		/// under that label while code reaches it by this name.
		/// </summary>
		public string PartCode
		{
			get
			{
				return (string)containedFields[nameof(PartCode)].Value;
			}
			set
			{
				containedFields[nameof(PartCode)].Value = value;
			}
		}

		public float ActualBoardFootage
		{
			get
			{
				return (float)containedFields[nameof(ActualBoardFootage)].Value;
			}
			set
			{
				containedFields[nameof(ActualBoardFootage)].Value = value;
			}
		}

		public float StockBoardFootage
		{
			get
			{
				return (float)containedFields[nameof(StockBoardFootage)].Value;
			}
			set
			{
				containedFields[nameof(StockBoardFootage)].Value = value;
			}
		}

		public string ManufacturerID
		{
			get
			{
				return (string)containedFields[nameof(ManufacturerID)].Value;
			}
			set
			{
				containedFields[nameof(ManufacturerID)].Value = value;
			}
		}

		public string ApplicationCategory
		{
			get
			{
				return (string)containedFields[nameof(ApplicationCategory)].Value;
			}
			set
			{
				containedFields[nameof(ApplicationCategory)].Value = value;
			}
		}

		public string MaterialCategory
		{
			get
			{
				return (string)containedFields[nameof(MaterialCategory)].Value;
			}
			set
			{
				containedFields[nameof(MaterialCategory)].Value = value;
			}
		}

		public bool IsCustomSectionSheathingRow
		{
			get
			{
				return (bool)containedFields[nameof(IsCustomSectionSheathingRow)].Value;
			}
			set
			{
				containedFields[nameof(IsCustomSectionSheathingRow)].Value = value;
			}
		}

		public string OriginalMaterialName
		{
			get
			{
				return (string)containedFields[nameof(OriginalMaterialName)].Value;
			}
			set
			{
				containedFields[nameof(OriginalMaterialName)].Value = value;
			}
		}

		/// <summary>
		/// Last property and last registration; a new field added after it needs a matching
		/// registration at the end of the parameterless constructor and a matching copy line at the
		/// end of the copy constructor.
		/// </summary>
		public bool LooseMaterial
		{
			get
			{
				return (bool)containedFields[nameof(LooseMaterial)].Value;
			}
			set
			{
				containedFields[nameof(LooseMaterial)].Value = value;
			}
		}

		#endregion Properties

		#region Constructor

		/// <summary>
		/// Runs after the base constructor and then fills containedFields, so the collection has to
		/// be usable by the time this body starts, since every step below calls Add on it.
		/// </summary>
		public PickListRow() : base()
		{
			// One variable is reused for every field; each Add has already stored the field before
			// localField is reassigned, so reassigning it does not disturb entries already added.
			DataSetInternalField localField;

			// The arguments are, in order, the key, two ReportStrings IDs, the declared type and
			// the starting value; the key comes from nameof so it always matches the string the
			// accessors look up.
			localField = new DataSetInternalField(nameof(MaterialSorting), ReportStrings.ID.Reporting_PanelSort_ReservedColumn, ReportStrings.ID.Reporting_PanelSort_ReservedColumn_NoExplanation, typeof(string), string.Empty);
			// Keying by localField.FieldName rather than repeating nameof ties the collection key
			// to the name stored in the field object itself; each name is registered once in this
			// constructor.
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialName), ReportStrings.ID.Reporting_DataFields_MaterialName, ReportStrings.ID.Reporting_DataFields_MaterialName_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			// The starting value is written as a float literal so it matches typeof(float) and the
			// getter's cast to float; a value of another numeric type here could make that cast
			// fail.
			localField = new DataSetInternalField(nameof(MaterialExactLength), ReportStrings.ID.Reporting_DataFields_MaterialLength, ReportStrings.ID.Reporting_DataFields_MaterialLength_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialDepth), ReportStrings.ID.Reporting_DataFields_MaterialDepth, ReportStrings.ID.Reporting_DataFields_MaterialDepth_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(IsSheetMaterial), ReportStrings.ID.Reporting_Generic_IsSheetMaterial, ReportStrings.ID.Reporting_Generic_IsSheetMaterial_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);

			// Guid fields start as Guid.Empty, which matches the Guid cast in their getters.
			localField = new DataSetInternalField(nameof(RowID), ReportStrings.ID.Reporting_DataFields_RowID, ReportStrings.ID.Reporting_DataFields_RowID_NoExplanation, typeof(Guid), Guid.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(GroupingName), ReportStrings.ID.Reporting_PickList_GroupingName, ReportStrings.ID.Reporting_PickList_GroupingName_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MethodUsedToGroup), ReportStrings.ID.Reporting_PickList_MethodUsedToGroup, ReportStrings.ID.Reporting_PickList_MethodUsedToGroup_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			// The -1 start value is what an unassigned sort order reads; in an ascending numeric
			// sort it places such rows before any with order 0 or more.
			localField = new DataSetInternalField(nameof(GroupingSorting), ReportStrings.ID.Reporting_PickList_GroupingName_Sorting, ReportStrings.ID.Reporting_PickList_GroupingName_Sorting_NoExplanation, typeof(int), -1);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MethodUsedToGroupSorting), ReportStrings.ID.Reporting_PickList_MethodUsedToGroup_Sorting, ReportStrings.ID.Reporting_PickList_MethodUsedToGroup_Sorting_NoExplanation, typeof(int), -1);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialQuantity), ReportStrings.ID.Reporting_DataFields_MaterialQuantity, ReportStrings.ID.Reporting_DataFields_MaterialQuantity_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			// Starts at -1, not 0, so an unassigned rounded quantity is not mistaken for a real
			// quantity of zero.
			localField = new DataSetInternalField(nameof(RoundedMaterialQuantity), ReportStrings.ID.Reporting_DataFields_RoundedMaterialQuantity, ReportStrings.ID.Reporting_DataFields_RoundedMaterialQuantity_NoExplanation, typeof(int), -1);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(ConfiguredMethodUsed), ReportStrings.ID.Reporting_PickList_ConfiguredMethodUsed, ReportStrings.ID.Reporting_PickList_ConfiguredMethodUsed_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(JobName), ReportStrings.ID.Reporting_PickList_JobName, ReportStrings.ID.Reporting_PickList_JobName_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(LevelName), ReportStrings.ID.Reporting_PickList_LevelName, ReportStrings.ID.Reporting_PickList_LevelName_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialPieceLength), ReportStrings.ID.Reporting_PickList_MaterialPieceLength, ReportStrings.ID.Reporting_PickList_MaterialPieceLength_NoExplanation, typeof(float), 0.00f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(SheathingBoardFootage), ReportStrings.ID.Reporting_Generic_ActualBoardFootage, ReportStrings.ID.Reporting_Generic_ActualBoardFootage_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(SheathingSqFootage), ReportStrings.ID.Reporting_Generic_ActualSqFootage, ReportStrings.ID.Reporting_Generic_ActualSqFootage_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			// Starts at -1 for the same reason as the other int counts, marking the sheet count as
			// not yet assigned.
			localField = new DataSetInternalField(nameof(NumberOfFullSheetsNeeded), ReportStrings.ID.Reporting_DataFields_NumberOfFullSheetsNeeded, ReportStrings.ID.Reporting_DataFields_NumberOfFullSheetsNeeded_NoExplanation, typeof(int), -1);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(BundleName), ReportStrings.ID.Reporting_DataFields_BundleName, ReportStrings.ID.Reporting_DataFields_BundleName_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(BundleID), ReportStrings.ID.Reporting_DataFields_BundleId, ReportStrings.ID.Reporting_DataFields_BundleId_Noexplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(PricePerCostMethod), ReportStrings.ID.Reporting_DataFields_PricePerLinealFootSheetHeight, ReportStrings.ID.Reporting_DataFields_PricePerLinealFootSheetHeight_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(PriceEach), ReportStrings.ID.Reporting_DataFields_PricePerSheet, ReportStrings.ID.Reporting_DataFields_PricePerSheet_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(PricingMethod), ReportStrings.ID.Reporting_DataFields_CostMethod, ReportStrings.ID.Reporting_DataFields_CostMethod_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(WasteFactor), ReportStrings.ID.Reporting_DataFields_WasteFactor, ReportStrings.ID.Reporting_DataFields_WasteFactor_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			// WasteFactorType is registered with the plain data-field Type string IDs rather than
			// waste-factor ones.
			localField = new DataSetInternalField(nameof(WasteFactorType), ReportStrings.ID.Reporting_DataFields_Type, ReportStrings.ID.Reporting_DataFields_Type_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(DistributedSheathingCost), ReportStrings.ID.Reporting_DataFields_DistributedSheathingCost, ReportStrings.ID.Reporting_DataFields_DistributedSheathingCost_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(IsRoofSheathingRow), ReportStrings.ID.Reporting_PickList_IsRoofSheathingRow, ReportStrings.ID.Reporting_PickList_IsRoofSheathingRow_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(IsFloorSheathingRow), ReportStrings.ID.Reporting_PickList_IsFloorSheathingRow, ReportStrings.ID.Reporting_PickList_IsFloorSheathingRow_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialType), ReportStrings.ID.Reporting_DataFields_MaterialType, ReportStrings.ID.Reporting_DataFields_MaterialType_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			// First of the MaterialInfo_ registrations; they are added in the same order as the
			// properties are declared, and the copy constructor follows that order too.
			localField = new DataSetInternalField(nameof(MaterialInfo_MaterialID), ReportStrings.ID.Reporting_MaterialInfoDefaults_MaterialID, ReportStrings.ID.Reporting_MaterialInfoDefaults_MaterialID_NoExplanation, typeof(Guid), Guid.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialInfo_StockLength), ReportStrings.ID.Reporting_MaterialInfoDefaults_StockLength, ReportStrings.ID.Reporting_MaterialInfoDefaults_StockLength_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialInfo_PanelType), ReportStrings.ID.Reporting_MaterialInfoDefaults_PanelType, ReportStrings.ID.Reporting_MaterialInfoDefaults_PanelType_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialInfo_ActualBoardLength), ReportStrings.ID.Reporting_MaterialInfoDefaults_BoardLength, ReportStrings.ID.Reporting_MaterialInfoDefaults_BoardLength_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialInfo_IsPrecut), ReportStrings.ID.Reporting_MaterialInfoDefaults_IsPreCut, ReportStrings.ID.Reporting_MaterialInfoDefaults_IsPreCut_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(PartCode), ReportStrings.ID.Reporting_DataFields_StockType, ReportStrings.ID.Reporting_DataFields_StockType_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(ActualBoardFootage), ReportStrings.ID.Reporting_DataFields_ActualBoardFootage, ReportStrings.ID.Reporting_DataFields_ActualBoardFootage_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(StockBoardFootage), ReportStrings.ID.Reporting_DataFields_StockBoardFootage, ReportStrings.ID.Reporting_DataFields_StockBoardFootage_NoExplanation, typeof(float), 0.0f);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(ManufacturerID), ReportStrings.ID.Reporting_DataFields_ManufacturerId, ReportStrings.ID.Reporting_DataFields_ManufacturerId_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(ApplicationCategory), ReportStrings.ID.Reporting_DataFields_ApplicationCategory, ReportStrings.ID.Reporting_DataFields_ApplicationCategory_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(MaterialCategory), ReportStrings.ID.Reporting_DataFields_Category, ReportStrings.ID.Reporting_DataFields_Category_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(IsCustomSectionSheathingRow), ReportStrings.ID.Reporting_PickList_IsCustomSectionSheathingRow, ReportStrings.ID.Reporting_PickList_IsCustomSectionSheathingRow_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);

			localField = new DataSetInternalField(nameof(OriginalMaterialName), ReportStrings.ID.Reporting_DataFields_OriginalMaterialName, ReportStrings.ID.Reporting_DataFields_OriginalMaterialName_NoExplanation, typeof(string), string.Empty);
			containedFields.Add(localField.FieldName, localField);

			// Final registration; after this point every property in the class has an entry, so
			// any of them can be read or written.
			localField = new DataSetInternalField(nameof(LooseMaterial), ReportStrings.ID.Reporting_DataFields_LooseMaterial, ReportStrings.ID.Reporting_DataFields_LooseMaterial_NoExplanation, typeof(bool), false);
			containedFields.Add(localField.FieldName, localField);
		}

		/// <summary>
		/// Chains to the parameterless constructor so every entry exists before the setters below
		/// write to it; without this() each setter would look up a key that was never added. A null
		/// rowToCopy throws NullReferenceException at the first read.
		/// </summary>
		public PickListRow(PickListRow rowToCopy) : this()
		{
			// Values pass through the source's getters and this row's setters, so each one goes
			// through the same casts; Guid, float, int and bool values are copied, and strings end
			// up as the same instances, which neither row can change since .NET strings are
			// immutable.
			MaterialSorting = rowToCopy.MaterialSorting;
			MaterialName = rowToCopy.MaterialName;
			MaterialExactLength = rowToCopy.MaterialExactLength;
			MaterialDepth = rowToCopy.MaterialDepth;
			IsSheetMaterial = rowToCopy.IsSheetMaterial;
			// RowID is copied like any other field, so the new row has the same identifier as its
			// source.
			RowID = rowToCopy.RowID;
			GroupingName = rowToCopy.GroupingName;
			MethodUsedToGroup = rowToCopy.MethodUsedToGroup;
			GroupingSorting = rowToCopy.GroupingSorting;
			MethodUsedToGroupSorting = rowToCopy.MethodUsedToGroupSorting;
			// MaterialQuantity and RoundedMaterialQuantity are copied separately, so the copy
			// keeps whatever pairing of the two the source had, consistent or not.
			MaterialQuantity = rowToCopy.MaterialQuantity;
			RoundedMaterialQuantity = rowToCopy.RoundedMaterialQuantity;
			ConfiguredMethodUsed = rowToCopy.ConfiguredMethodUsed;
			JobName = rowToCopy.JobName;
			LevelName = rowToCopy.LevelName;
			MaterialPieceLength = rowToCopy.MaterialPieceLength;
			SheathingBoardFootage = rowToCopy.SheathingBoardFootage;
			SheathingSqFootage = rowToCopy.SheathingSqFootage;
			NumberOfFullSheetsNeeded = rowToCopy.NumberOfFullSheetsNeeded;
			BundleName = rowToCopy.BundleName;
			BundleID = rowToCopy.BundleID;
			PricePerCostMethod = rowToCopy.PricePerCostMethod;
			PriceEach = rowToCopy.PriceEach;
			PricingMethod = rowToCopy.PricingMethod;
			WasteFactor = rowToCopy.WasteFactor;
			WasteFactorType = rowToCopy.WasteFactorType;
			DistributedSheathingCost = rowToCopy.DistributedSheathingCost;
			IsRoofSheathingRow = rowToCopy.IsRoofSheathingRow;
			IsFloorSheathingRow = rowToCopy.IsFloorSheathingRow;
			MaterialType = rowToCopy.MaterialType;
			MaterialInfo_MaterialID = rowToCopy.MaterialInfo_MaterialID;
			MaterialInfo_StockLength = rowToCopy.MaterialInfo_StockLength;
			MaterialInfo_PanelType = rowToCopy.MaterialInfo_PanelType;
			MaterialInfo_ActualBoardLength = rowToCopy.MaterialInfo_ActualBoardLength;
			MaterialInfo_IsPrecut = rowToCopy.MaterialInfo_IsPrecut;
			PartCode = rowToCopy.PartCode;
			ActualBoardFootage = rowToCopy.ActualBoardFootage;
			StockBoardFootage = rowToCopy.StockBoardFootage;
			ManufacturerID = rowToCopy.ManufacturerID;
			ApplicationCategory = rowToCopy.ApplicationCategory;
			MaterialCategory = rowToCopy.MaterialCategory;
			IsCustomSectionSheathingRow = rowToCopy.IsCustomSectionSheathingRow;
			OriginalMaterialName = rowToCopy.OriginalMaterialName;
			// Only properties declared in this class are copied; any other entries in
			// containedFields keep whatever values the constructors gave them.
			LooseMaterial = rowToCopy.LooseMaterial;
		}

		#endregion Constructor
	}
}
