/*
 * Defines one flat takeoff report row whose values all live in the inherited containedFields
 * collection, keyed by string, with each public property acting as a typed view that casts the
 * stored object on read and replaces it on write. The parameterless constructor registers every
 * key once, each with a CLR type, two ReportStrings IDs and a final argument, and it must run
 * before any property is read or written, because every accessor looks its entry up by key. The
 * copying constructor chains to it and then moves each value across from another row through the
 * same getters and setters. A single row type carries wall, Comp, part, loose material, fastener
 * costing, material info, beam, holdown, shear, portal, FTAO strip bracing, stud tie, receptacle
 * and corner filler values, with independent boolean flags such as IsWallRow, IsPartRow, IsBeam,
 * IsHoldown, IsStudTie and IsReceptacle stored beside them.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using System;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// Satisfies the listed reporting-row interfaces through properties alone; no property has its
	/// own backing field, so the entire state of a row is the set of entries in containedFields and
	/// anything that reads those entries directly sees exactly what the properties see.
	/// </summary>
	public class TakeOffRow : BaseReportingRow, IReportOnLooseMembersRow, IDataRow, IReportOnSheathingFastenerCosting, IReportOnMaterialInfoRow, IReportOnFTAOMemberInfo, IReportOnHoldownInfo, IReportOnHoldownPricingInfo, IReportOnStudTieInfo, IReportOnStudTiePricingInfo, IReportOnReceptacleInfo
	{
		/// <summary>
		/// String view of the "JobName" entry, registered with string.Empty; a string cast on an
		/// object holding null returns null, so a null written here reads back as null instead of
		/// failing.
		/// </summary>
		public string JobName
		{
			get
			{
				// The indexer key has to match, character for character, the literal given to
				// containedFields.Add in the constructor; a mistyped key here would not reach the
				// registered entry.
				return (string)containedFields["JobName"].Value;
			}
			set
			{
				// Writing replaces the object held in the entry's Value; the row keeps no second
				// copy, so this assignment is the only place the job name is stored.
				containedFields["JobName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "LevelName", registered with string.Empty and read back with a plain
		/// string cast, so null round-trips unchanged.
		/// </summary>
		public string LevelName
		{
			get
			{
				return (string)containedFields["LevelName"].Value;
			}
			set
			{
				containedFields["LevelName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "BundleName"; it is independent of BundleUniqueID further down, and
		/// nothing here keeps the two consistent.
		/// </summary>
		public string BundleName
		{
			get
			{
				return (string)containedFields["BundleName"].Value;
			}
			set
			{
				containedFields["BundleName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "MFBaseUnit"; the value is kept as text, so no unit parsing or conversion
		/// happens in this class.
		/// </summary>
		public string MFBaseUnit
		{
			get
			{
				return (string)containedFields["MFBaseUnit"].Value;
			}
			set
			{
				containedFields["MFBaseUnit"].Value = value;
			}
		}

		/// <summary>
		/// String view of "MFRefUnit", stored and returned as text exactly as written, with
		/// string.Empty as its registered argument.
		/// </summary>
		public string MFRefUnit
		{
			get
			{
				return (string)containedFields["MFRefUnit"].Value;
			}
			set
			{
				containedFields["MFRefUnit"].Value = value;
			}
		}

		/// <summary>
		/// String view of "WallName", registered with string.Empty; the row does not tie it to
		/// WallTypeName or to any flag.
		/// </summary>
		public string WallName
		{
			get
			{
				return (string)containedFields["WallName"].Value;
			}
			set
			{
				containedFields["WallName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "WallTypeName", read with a string cast and written straight into the
		/// entry.
		/// </summary>
		public string WallTypeName
		{
			get
			{
				return (string)containedFields["WallTypeName"].Value;
			}
			set
			{
				containedFields["WallTypeName"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallLength". The getter unboxes Value with a float cast, which in C#
		/// succeeds only when the stored object is a boxed float: a boxed double or int put into
		/// the entry by other means throws InvalidCastException here, and a null Value throws
		/// NullReferenceException.
		/// </summary>
		public float WallLength
		{
			get
			{
				return (float)containedFields["WallLength"].Value;
			}
			set
			{
				// Assigning the float argument boxes it as a float, which is exactly the form the
				// getter's unbox expects, so values written through this setter always read back.
				containedFields["WallLength"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallBoardFootageSheathing". Its entry is registered with the
		/// WallBoardFootageCaption string IDs, while the "WallBoardFootage" key below uses separate
		/// TakeOffRow IDs; the keys differ, so the two values never share storage.
		/// </summary>
		public float WallBoardFootageSheathing
		{
			get
			{
				return (float)containedFields["WallBoardFootageSheathing"].Value;
			}
			set
			{
				containedFields["WallBoardFootageSheathing"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallBoardFootageActualLength", one of the few entries registered with
		/// TakeOffRow string IDs instead of the paired FTAOSavedTakeoff and SavedTakeoff IDs.
		/// </summary>
		public float WallBoardFootageActualLength
		{
			get
			{
				return (float)containedFields["WallBoardFootageActualLength"].Value;
			}
			set
			{
				containedFields["WallBoardFootageActualLength"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallBoardFootage", a separate entry from WallBoardFootageSheathing and
		/// WallBoardFootageActualLength; setting one leaves the others at whatever they held.
		/// </summary>
		public float WallBoardFootage
		{
			get
			{
				return (float)containedFields["WallBoardFootage"].Value;
			}
			set
			{
				containedFields["WallBoardFootage"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallHeight"; same unbox rule as WallLength, so only a boxed float may sit
		/// in this entry.
		/// </summary>
		public float WallHeight
		{
			get
			{
				return (float)containedFields["WallHeight"].Value;
			}
			set
			{
				containedFields["WallHeight"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallStudSpacing", registered with 0f and returned exactly as stored, with
		/// no rounding or unit handling.
		/// </summary>
		public float WallStudSpacing
		{
			get
			{
				return (float)containedFields["WallStudSpacing"].Value;
			}
			set
			{
				containedFields["WallStudSpacing"].Value = value;
			}
		}

		/// <summary>
		/// String view of "WallSheathingMaterial"; the material is kept as text, not as the Guid
		/// used by MaterialInfo_MaterialID.
		/// </summary>
		public string WallSheathingMaterial
		{
			get
			{
				return (string)containedFields["WallSheathingMaterial"].Value;
			}
			set
			{
				containedFields["WallSheathingMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "WallIsLoadBearing". The getter unboxes with a bool cast, so the entry must
		/// hold a boxed bool; a null Value throws NullReferenceException rather than reading as
		/// false.
		/// </summary>
		public bool WallIsLoadBearing
		{
			get
			{
				return (bool)containedFields["WallIsLoadBearing"].Value;
			}
			set
			{
				containedFields["WallIsLoadBearing"].Value = value;
			}
		}

		/// <summary>
		/// String view of "WallBottomPlateMaterial", registered with string.Empty.
		/// </summary>
		public string WallBottomPlateMaterial
		{
			get
			{
				return (string)containedFields["WallBottomPlateMaterial"].Value;
			}
			set
			{
				containedFields["WallBottomPlateMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "WallThickness", registered with 0f and unboxed on every read.
		/// </summary>
		public float WallThickness
		{
			get
			{
				return (float)containedFields["WallThickness"].Value;
			}
			set
			{
				containedFields["WallThickness"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "WallIsRaked", registered with false; it is independent of WallIsStepped,
		/// and nothing here prevents both from being true.
		/// </summary>
		public bool WallIsRaked
		{
			get
			{
				return (bool)containedFields["WallIsRaked"].Value;
			}
			set
			{
				containedFields["WallIsRaked"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "WallIsStepped", registered with false and unboxed with a bool cast.
		/// </summary>
		public bool WallIsStepped
		{
			get
			{
				return (bool)containedFields["WallIsStepped"].Value;
			}
			set
			{
				containedFields["WallIsStepped"].Value = value;
			}
		}

		/// <summary>
		/// String view of "CompName", registered with string.Empty.
		/// </summary>
		public string CompName
		{
			get
			{
				return (string)containedFields["CompName"].Value;
			}
			set
			{
				containedFields["CompName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "CompTypeName", stored separately from CompName and returned as written.
		/// </summary>
		public string CompTypeName
		{
			get
			{
				return (string)containedFields["CompTypeName"].Value;
			}
			set
			{
				containedFields["CompTypeName"].Value = value;
			}
		}

		/// <summary>
		/// Guid view of "CompGuid". The getter unboxes with a Guid cast, so only a boxed Guid may
		/// be stored; a string holding the same text would throw InvalidCastException on read.
		/// </summary>
		public Guid CompGuid
		{
			get
			{
				return (Guid)containedFields["CompGuid"].Value;
			}
			set
			{
				containedFields["CompGuid"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "CompWidth", registered with 0f.
		/// </summary>
		public float CompWidth
		{
			get
			{
				return (float)containedFields["CompWidth"].Value;
			}
			set
			{
				containedFields["CompWidth"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "CompHeight", registered with 0f and unboxed on each read.
		/// </summary>
		public float CompHeight
		{
			get
			{
				return (float)containedFields["CompHeight"].Value;
			}
			set
			{
				containedFields["CompHeight"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "CompPartCount". Its entry is registered with -1, not 0, so code that sums
		/// or tests this count has to allow for -1 on rows where nothing else has been written; the
		/// int unbox also rejects a boxed long or float.
		/// </summary>
		public int CompPartCount
		{
			get
			{
				return (int)containedFields["CompPartCount"].Value;
			}
			set
			{
				containedFields["CompPartCount"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PartTypeName"; PartTypeDisplayName is a separate entry, so setting one
		/// does not update the other.
		/// </summary>
		public string PartTypeName
		{
			get
			{
				return (string)containedFields["PartTypeName"].Value;
			}
			set
			{
				containedFields["PartTypeName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PartTypeDisplayName", registered with string.Empty.
		/// </summary>
		public string PartTypeDisplayName
		{
			get
			{
				return (string)containedFields["PartTypeDisplayName"].Value;
			}
			set
			{
				containedFields["PartTypeDisplayName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PartMaterial", kept as text.
		/// </summary>
		public string PartMaterial
		{
			get
			{
				return (string)containedFields["PartMaterial"].Value;
			}
			set
			{
				containedFields["PartMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PartLength", registered with 0f; a boxed double in this entry would make
		/// the getter throw.
		/// </summary>
		public float PartLength
		{
			get
			{
				return (float)containedFields["PartLength"].Value;
			}
			set
			{
				containedFields["PartLength"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PartSheetArea", separate from PartNomSheetArea; nothing here derives one
		/// from the other.
		/// </summary>
		public float PartSheetArea
		{
			get
			{
				return (float)containedFields["PartSheetArea"].Value;
			}
			set
			{
				containedFields["PartSheetArea"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PartNomSheetArea"; it is not computed from PartNomSheetWidth and
		/// PartNomSheetHeight, so all three must be set by whoever fills the row.
		/// </summary>
		public float PartNomSheetArea
		{
			get
			{
				return (float)containedFields["PartNomSheetArea"].Value;
			}
			set
			{
				containedFields["PartNomSheetArea"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PartNomSheetThick", registered with 0f.
		/// </summary>
		public float PartNomSheetThick
		{
			get
			{
				return (float)containedFields["PartNomSheetThick"].Value;
			}
			set
			{
				containedFields["PartNomSheetThick"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PartNomSheetWidth", registered with 0f and unboxed on read.
		/// </summary>
		public float PartNomSheetWidth
		{
			get
			{
				return (float)containedFields["PartNomSheetWidth"].Value;
			}
			set
			{
				containedFields["PartNomSheetWidth"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PartNomSheetHeight", registered with 0f.
		/// </summary>
		public float PartNomSheetHeight
		{
			get
			{
				return (float)containedFields["PartNomSheetHeight"].Value;
			}
			set
			{
				containedFields["PartNomSheetHeight"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "PartIsLoose", registered with false; it is its own entry, distinct from
		/// RowContainsLooseInfo and FastenerCosting_IsLooseFasteners.
		/// </summary>
		public bool PartIsLoose
		{
			get
			{
				return (bool)containedFields["PartIsLoose"].Value;
			}
			set
			{
				containedFields["PartIsLoose"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsWallRow", registered with false. IsWallRow, IsComponentRow and IsPartRow
		/// are three independent entries, and nothing in this class stops more than one of them
		/// being true at once.
		/// </summary>
		public bool IsWallRow
		{
			get
			{
				return (bool)containedFields["IsWallRow"].Value;
			}
			set
			{
				containedFields["IsWallRow"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsComponentRow"; its entry is registered with the IsCompRowCaption string
		/// IDs, although the key itself is spelled out in full.
		/// </summary>
		public bool IsComponentRow
		{
			get
			{
				return (bool)containedFields["IsComponentRow"].Value;
			}
			set
			{
				containedFields["IsComponentRow"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsPartRow", registered with false like the other row-kind flags.
		/// </summary>
		public bool IsPartRow
		{
			get
			{
				return (bool)containedFields["IsPartRow"].Value;
			}
			set
			{
				containedFields["IsPartRow"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PanelUniqueID"; unlike CompGuid this identifier is kept as a string, so
		/// no Guid parsing or format check takes place.
		/// </summary>
		public string PanelUniqueID
		{
			get
			{
				return (string)containedFields["PanelUniqueID"].Value;
			}
			set
			{
				containedFields["PanelUniqueID"].Value = value;
			}
		}

		/// <summary>
		/// String view of "BundleUniqueID", also text rather than a Guid, and separate from
		/// BundleName.
		/// </summary>
		public string BundleUniqueID
		{
			get
			{
				return (string)containedFields["BundleUniqueID"].Value;
			}
			set
			{
				containedFields["BundleUniqueID"].Value = value;
			}
		}

		/// <summary>
		/// String view of "LooseMaterialName", the first entry of the Loose group, registered with
		/// string.Empty.
		/// </summary>
		public string LooseMaterialName
		{
			get
			{
				return (string)containedFields["LooseMaterialName"].Value;
			}
			set
			{
				containedFields["LooseMaterialName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "LooseEntityName", registered with string.Empty.
		/// </summary>
		public string LooseEntityName
		{
			get
			{
				return (string)containedFields["LooseEntityName"].Value;
			}
			set
			{
				containedFields["LooseEntityName"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "LooseTotalQuantity", registered with -1 rather than 0, so totals built from
		/// it must skip or allow for rows still holding -1.
		/// </summary>
		public int LooseTotalQuantity
		{
			get
			{
				return (int)containedFields["LooseTotalQuantity"].Value;
			}
			set
			{
				containedFields["LooseTotalQuantity"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseStockLength"; it is a separate entry from MaterialInfo_StockLength,
		/// and nothing here copies one into the other.
		/// </summary>
		public float LooseStockLength
		{
			get
			{
				return (float)containedFields["LooseStockLength"].Value;
			}
			set
			{
				containedFields["LooseStockLength"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseLinearFootage"; LooseActualLinearFootage is a different entry, so
		/// both have to be filled where both are reported.
		/// </summary>
		public float LooseLinearFootage
		{
			get
			{
				return (float)containedFields["LooseLinearFootage"].Value;
			}
			set
			{
				containedFields["LooseLinearFootage"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseBoardFootage", separate from LooseActualBoardFootage and
		/// LooseSheathingBoardFootage.
		/// </summary>
		public float LooseBoardFootage
		{
			get
			{
				return (float)containedFields["LooseBoardFootage"].Value;
			}
			set
			{
				containedFields["LooseBoardFootage"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LoosePriceEach", registered with 0f.
		/// </summary>
		public float LoosePriceEach
		{
			get
			{
				return (float)containedFields["LoosePriceEach"].Value;
			}
			set
			{
				containedFields["LoosePriceEach"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseUnitPrice", kept apart from LoosePriceEach; the row does no
		/// arithmetic between them.
		/// </summary>
		public float LooseUnitPrice
		{
			get
			{
				return (float)containedFields["LooseUnitPrice"].Value;
			}
			set
			{
				containedFields["LooseUnitPrice"].Value = value;
			}
		}

		/// <summary>
		/// String view of "LooseCostingMethod"; the method is stored as free text, so nothing here
		/// checks its value against a fixed set.
		/// </summary>
		public string LooseCostingMethod
		{
			get
			{
				return (string)containedFields["LooseCostingMethod"].Value;
			}
			set
			{
				containedFields["LooseCostingMethod"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseTotalCost". It is stored, not computed: the row never multiplies a
		/// quantity by a price, so the value is whatever the writer assigned.
		/// </summary>
		public float LooseTotalCost
		{
			get
			{
				return (float)containedFields["LooseTotalCost"].Value;
			}
			set
			{
				containedFields["LooseTotalCost"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "RowContainsLooseInfo", registered with false; setting the Loose values
		/// above does not switch it on.
		/// </summary>
		public bool RowContainsLooseInfo
		{
			get
			{
				return (bool)containedFields["RowContainsLooseInfo"].Value;
			}
			set
			{
				containedFields["RowContainsLooseInfo"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "FastenerCosting_Quantity", registered with -1 like the other count entries
		/// except the ply and stud tie counts.
		/// </summary>
		public int FastenerCosting_Quantity
		{
			get
			{
				return (int)containedFields["FastenerCosting_Quantity"].Value;
			}
			set
			{
				containedFields["FastenerCosting_Quantity"].Value = value;
			}
		}

		/// <summary>
		/// String view of "FastenerCosting_MaterialName", registered with string.Empty.
		/// </summary>
		public string FastenerCosting_MaterialName
		{
			get
			{
				return (string)containedFields["FastenerCosting_MaterialName"].Value;
			}
			set
			{
				containedFields["FastenerCosting_MaterialName"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "FastenerCosting_IsLooseFasteners", registered with false.
		/// </summary>
		public bool FastenerCosting_IsLooseFasteners
		{
			get
			{
				return (bool)containedFields["FastenerCosting_IsLooseFasteners"].Value;
			}
			set
			{
				containedFields["FastenerCosting_IsLooseFasteners"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "FastenerCosting_PriceEach", a different entry from LoosePriceEach.
		/// </summary>
		public float FastenerCosting_PriceEach
		{
			get
			{
				return (float)containedFields["FastenerCosting_PriceEach"].Value;
			}
			set
			{
				containedFields["FastenerCosting_PriceEach"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "RowContainsSheathingFastenerCostingInfo", registered with false; it is not
		/// derived from the FastenerCosting values, so a writer has to set it alongside them.
		/// </summary>
		public bool RowContainsSheathingFastenerCostingInfo
		{
			get
			{
				return (bool)containedFields["RowContainsSheathingFastenerCostingInfo"].Value;
			}
			set
			{
				containedFields["RowContainsSheathingFastenerCostingInfo"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseActualBoardFootage". It carries the Loose prefix in the key, but its
		/// entry is registered with the ActualBoardFootageCaption string IDs, which do not.
		/// </summary>
		public float LooseActualBoardFootage
		{
			get
			{
				return (float)containedFields["LooseActualBoardFootage"].Value;
			}
			set
			{
				containedFields["LooseActualBoardFootage"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseActualLinearFootage", registered with the ActualLinearFootageCaption
		/// IDs.
		/// </summary>
		public float LooseActualLinearFootage
		{
			get
			{
				return (float)containedFields["LooseActualLinearFootage"].Value;
			}
			set
			{
				containedFields["LooseActualLinearFootage"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseSheathingBoardFootage", registered with the
		/// SheathingBoardFootageCaption IDs.
		/// </summary>
		public float LooseSheathingBoardFootage
		{
			get
			{
				return (float)containedFields["LooseSheathingBoardFootage"].Value;
			}
			set
			{
				containedFields["LooseSheathingBoardFootage"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "LooseSheathingSqFootage", kept apart from LooseSheathingBoardFootage;
		/// nothing here converts between them.
		/// </summary>
		public float LooseSheathingSqFootage
		{
			get
			{
				return (float)containedFields["LooseSheathingSqFootage"].Value;
			}
			set
			{
				containedFields["LooseSheathingSqFootage"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "LooseIsSheathing", registered with false and independent of
		/// WallSheathingMaterial.
		/// </summary>
		public bool LooseIsSheathing
		{
			get
			{
				return (bool)containedFields["LooseIsSheathing"].Value;
			}
			set
			{
				containedFields["LooseIsSheathing"].Value = value;
			}
		}

		/// <summary>
		/// Guid view of "MaterialInfo_MaterialID"; like CompGuid it unboxes with a Guid cast, so
		/// only a boxed Guid may be stored in the entry.
		/// </summary>
		public Guid MaterialInfo_MaterialID
		{
			get
			{
				return (Guid)containedFields["MaterialInfo_MaterialID"].Value;
			}
			set
			{
				containedFields["MaterialInfo_MaterialID"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "MaterialInfo_StockLength", registered with 0f.
		/// </summary>
		public float MaterialInfo_StockLength
		{
			get
			{
				return (float)containedFields["MaterialInfo_StockLength"].Value;
			}
			set
			{
				containedFields["MaterialInfo_StockLength"].Value = value;
			}
		}

		/// <summary>
		/// String view of "MaterialInfo_PanelType", stored as text.
		/// </summary>
		public string MaterialInfo_PanelType
		{
			get
			{
				return (string)containedFields["MaterialInfo_PanelType"].Value;
			}
			set
			{
				containedFields["MaterialInfo_PanelType"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "MaterialInfo_ActualBoardLength", registered with 0f.
		/// </summary>
		public float MaterialInfo_ActualBoardLength
		{
			get
			{
				return (float)containedFields["MaterialInfo_ActualBoardLength"].Value;
			}
			set
			{
				containedFields["MaterialInfo_ActualBoardLength"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "MaterialInfo_IsPrecut", registered with false.
		/// </summary>
		public bool MaterialInfo_IsPrecut
		{
			get
			{
				return (bool)containedFields["MaterialInfo_IsPrecut"].Value;
			}
			set
			{
				containedFields["MaterialInfo_IsPrecut"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "OpeningStud", registered with false; it has no prefix grouping it with the
		/// wall or part entries.
		/// </summary>
		public bool OpeningStud
		{
			get
			{
				return (bool)containedFields["OpeningStud"].Value;
			}
			set
			{
				containedFields["OpeningStud"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "BeamHeight", registered with 0f.
		/// </summary>
		public float BeamHeight
		{
			get
			{
				return (float)containedFields["BeamHeight"].Value;
			}
			set
			{
				containedFields["BeamHeight"].Value = value;
			}
		}

		/// <summary>
		/// String view of "BeamLabel", separate from BeamUniqueID.
		/// </summary>
		public string BeamLabel
		{
			get
			{
				return (string)containedFields["BeamLabel"].Value;
			}
			set
			{
				containedFields["BeamLabel"].Value = value;
			}
		}

		/// <summary>
		/// String view of "BeamUniqueID", kept as text like PanelUniqueID.
		/// </summary>
		public string BeamUniqueID
		{
			get
			{
				return (string)containedFields["BeamUniqueID"].Value;
			}
			set
			{
				containedFields["BeamUniqueID"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsBeam", registered with false and independent of the IsWallRow,
		/// IsComponentRow and IsPartRow flags.
		/// </summary>
		public bool IsBeam
		{
			get
			{
				return (bool)containedFields["IsBeam"].Value;
			}
			set
			{
				containedFields["IsBeam"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "NumberOfSheets". It is registered with -1 and with the LS_NumSheets and
		/// LS_NumSheets_ConnectorsUsed IDs instead of the paired caption IDs most entries use.
		/// </summary>
		public int NumberOfSheets
		{
			get
			{
				return (int)containedFields["NumberOfSheets"].Value;
			}
			set
			{
				containedFields["NumberOfSheets"].Value = value;
			}
		}

		/// <summary>
		/// String view of "OriginalMaterialName", registered with the LS_OriginalMaterial_CompName
		/// and LS_OriginalMaterial IDs; it is a separate entry from PartMaterial and the other
		/// material strings.
		/// </summary>
		public string OriginalMaterialName
		{
			get
			{
				return (string)containedFields["OriginalMaterialName"].Value;
			}
			set
			{
				containedFields["OriginalMaterialName"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsHoldown", registered with false; the Holdown values that follow are
		/// plain entries that keep their contents whatever this flag holds.
		/// </summary>
		public bool IsHoldown
		{
			get
			{
				return (bool)containedFields["IsHoldown"].Value;
			}
			set
			{
				containedFields["IsHoldown"].Value = value;
			}
		}

		/// <summary>
		/// String view of "HoldownMaterial", registered with string.Empty.
		/// </summary>
		public string HoldownMaterial
		{
			get
			{
				return (string)containedFields["HoldownMaterial"].Value;
			}
			set
			{
				containedFields["HoldownMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "HoldownMirrored", registered with false.
		/// </summary>
		public bool HoldownMirrored
		{
			get
			{
				return (bool)containedFields["HoldownMirrored"].Value;
			}
			set
			{
				containedFields["HoldownMirrored"].Value = value;
			}
		}

		/// <summary>
		/// String view of "HoldownLocation"; the location is kept as text, not as coordinates.
		/// </summary>
		public string HoldownLocation
		{
			get
			{
				return (string)containedFields["HoldownLocation"].Value;
			}
			set
			{
				containedFields["HoldownLocation"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "HoldownVerticalOffset", registered with 0f.
		/// </summary>
		public float HoldownVerticalOffset
		{
			get
			{
				return (float)containedFields["HoldownVerticalOffset"].Value;
			}
			set
			{
				containedFields["HoldownVerticalOffset"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "HoldownMinimumClearance"; its entry is registered with the
		/// HoldownMinimumWallClearanceCaption IDs, whose name is longer than the key.
		/// </summary>
		public float HoldownMinimumClearance
		{
			get
			{
				return (float)containedFields["HoldownMinimumClearance"].Value;
			}
			set
			{
				containedFields["HoldownMinimumClearance"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "HoldownPlaceAdjacentStuds", registered with false;
		/// HoldownAdjacentStudPlies and HoldownAdjacentStudMaterial are stored whatever this flag
		/// holds.
		/// </summary>
		public bool HoldownPlaceAdjacentStuds
		{
			get
			{
				return (bool)containedFields["HoldownPlaceAdjacentStuds"].Value;
			}
			set
			{
				containedFields["HoldownPlaceAdjacentStuds"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "HoldownAdjacentStudPlies". Unlike most count entries it is registered with
		/// 0, not -1, and it is an int while the portal ply entries are floats, so the unbox casts
		/// differ between them.
		/// </summary>
		public int HoldownAdjacentStudPlies
		{
			get
			{
				return (int)containedFields["HoldownAdjacentStudPlies"].Value;
			}
			set
			{
				containedFields["HoldownAdjacentStudPlies"].Value = value;
			}
		}

		/// <summary>
		/// String view of "HoldownAdjacentStudMaterial", registered with string.Empty.
		/// </summary>
		public string HoldownAdjacentStudMaterial
		{
			get
			{
				return (string)containedFields["HoldownAdjacentStudMaterial"].Value;
			}
			set
			{
				containedFields["HoldownAdjacentStudMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "HoldownPlaceOppositeStuds", registered with false.
		/// </summary>
		public bool HoldownPlaceOppositeStuds
		{
			get
			{
				return (bool)containedFields["HoldownPlaceOppositeStuds"].Value;
			}
			set
			{
				containedFields["HoldownPlaceOppositeStuds"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "HoldownOppositeStudPlies", registered with 0 like the adjacent ply count; a
		/// boxed float here would throw on the int unbox.
		/// </summary>
		public int HoldownOppositeStudPlies
		{
			get
			{
				return (int)containedFields["HoldownOppositeStudPlies"].Value;
			}
			set
			{
				containedFields["HoldownOppositeStudPlies"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "HoldownPieceCostPrice", registered with 0f; no total is derived from it
		/// in this class.
		/// </summary>
		public float HoldownPieceCostPrice
		{
			get
			{
				return (float)containedFields["HoldownPieceCostPrice"].Value;
			}
			set
			{
				containedFields["HoldownPieceCostPrice"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearComponentType", the first of the Shear entries, all of which are
		/// strings registered with string.Empty.
		/// </summary>
		public string ShearComponentType
		{
			get
			{
				return (string)containedFields["ShearComponentType"].Value;
			}
			set
			{
				containedFields["ShearComponentType"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearModel".
		/// </summary>
		public string ShearModel
		{
			get
			{
				return (string)containedFields["ShearModel"].Value;
			}
			set
			{
				containedFields["ShearModel"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearPlacementType"; placement is stored as text.
		/// </summary>
		public string ShearPlacementType
		{
			get
			{
				return (string)containedFields["ShearPlacementType"].Value;
			}
			set
			{
				containedFields["ShearPlacementType"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearFabricationType", separate from PortalFabricationType.
		/// </summary>
		public string ShearFabricationType
		{
			get
			{
				return (string)containedFields["ShearFabricationType"].Value;
			}
			set
			{
				containedFields["ShearFabricationType"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearStrappingAttachment".
		/// </summary>
		public string ShearStrappingAttachment
		{
			get
			{
				return (string)containedFields["ShearStrappingAttachment"].Value;
			}
			set
			{
				containedFields["ShearStrappingAttachment"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearStrappingMaterial", separate from the portal strapping materials.
		/// </summary>
		public string ShearStrappingMaterial
		{
			get
			{
				return (string)containedFields["ShearStrappingMaterial"].Value;
			}
			set
			{
				containedFields["ShearStrappingMaterial"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ShearCavityDirection"; the direction is text, not a numeric or enum
		/// value.
		/// </summary>
		public string ShearCavityDirection
		{
			get
			{
				return (string)containedFields["ShearCavityDirection"].Value;
			}
			set
			{
				containedFields["ShearCavityDirection"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalFabricationType", the first of the Portal entries, which come as
		/// left and right sets followed by header values.
		/// </summary>
		public string PortalFabricationType
		{
			get
			{
				return (string)containedFields["PortalFabricationType"].Value;
			}
			set
			{
				containedFields["PortalFabricationType"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalWallSide", stored as text.
		/// </summary>
		public string PortalWallSide
		{
			get
			{
				return (string)containedFields["PortalWallSide"].Value;
			}
			set
			{
				containedFields["PortalWallSide"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftComponent"; each Left entry has a matching Right entry below,
		/// and the two sides are stored and copied separately.
		/// </summary>
		public string PortalLeftComponent
		{
			get
			{
				return (string)containedFields["PortalLeftComponent"].Value;
			}
			set
			{
				containedFields["PortalLeftComponent"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftComponentPlacementType".
		/// </summary>
		public string PortalLeftComponentPlacementType
		{
			get
			{
				return (string)containedFields["PortalLeftComponentPlacementType"].Value;
			}
			set
			{
				containedFields["PortalLeftComponentPlacementType"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftPanelModel".
		/// </summary>
		public string PortalLeftPanelModel
		{
			get
			{
				return (string)containedFields["PortalLeftPanelModel"].Value;
			}
			set
			{
				containedFields["PortalLeftPanelModel"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftPanelStrappingAttachment".
		/// </summary>
		public string PortalLeftPanelStrappingAttachment
		{
			get
			{
				return (string)containedFields["PortalLeftPanelStrappingAttachment"].Value;
			}
			set
			{
				containedFields["PortalLeftPanelStrappingAttachment"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftPanelStrappingMaterial".
		/// </summary>
		public string PortalLeftPanelStrappingMaterial
		{
			get
			{
				return (string)containedFields["PortalLeftPanelStrappingMaterial"].Value;
			}
			set
			{
				containedFields["PortalLeftPanelStrappingMaterial"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftPostModel".
		/// </summary>
		public string PortalLeftPostModel
		{
			get
			{
				return (string)containedFields["PortalLeftPostModel"].Value;
			}
			set
			{
				containedFields["PortalLeftPostModel"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PortalLeftPostPlies". The ply count is held as a float, so writing an int
		/// straight into the entry's Value, bypassing this setter, would make the float unbox
		/// throw.
		/// </summary>
		public float PortalLeftPostPlies
		{
			get
			{
				return (float)containedFields["PortalLeftPostPlies"].Value;
			}
			set
			{
				containedFields["PortalLeftPostPlies"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftBeamPocketTemplateName".
		/// </summary>
		public string PortalLeftBeamPocketTemplateName
		{
			get
			{
				return (string)containedFields["PortalLeftBeamPocketTemplateName"].Value;
			}
			set
			{
				containedFields["PortalLeftBeamPocketTemplateName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLeftBeamPocketSupportTemplateName", separate from the pocket
		/// template name above.
		/// </summary>
		public string PortalLeftBeamPocketSupportTemplateName
		{
			get
			{
				return (string)containedFields["PortalLeftBeamPocketSupportTemplateName"].Value;
			}
			set
			{
				containedFields["PortalLeftBeamPocketSupportTemplateName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightComponent", the right-side counterpart of
		/// PortalLeftComponent.
		/// </summary>
		public string PortalRightComponent
		{
			get
			{
				return (string)containedFields["PortalRightComponent"].Value;
			}
			set
			{
				containedFields["PortalRightComponent"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightComponentPlacementType".
		/// </summary>
		public string PortalRightComponentPlacementType
		{
			get
			{
				return (string)containedFields["PortalRightComponentPlacementType"].Value;
			}
			set
			{
				containedFields["PortalRightComponentPlacementType"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightPanelModel".
		/// </summary>
		public string PortalRightPanelModel
		{
			get
			{
				return (string)containedFields["PortalRightPanelModel"].Value;
			}
			set
			{
				containedFields["PortalRightPanelModel"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightPanelStrappingAttachment".
		/// </summary>
		public string PortalRightPanelStrappingAttachment
		{
			get
			{
				return (string)containedFields["PortalRightPanelStrappingAttachment"].Value;
			}
			set
			{
				containedFields["PortalRightPanelStrappingAttachment"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightPanelStrappingMaterial".
		/// </summary>
		public string PortalRightPanelStrappingMaterial
		{
			get
			{
				return (string)containedFields["PortalRightPanelStrappingMaterial"].Value;
			}
			set
			{
				containedFields["PortalRightPanelStrappingMaterial"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightPostModel".
		/// </summary>
		public string PortalRightPostModel
		{
			get
			{
				return (string)containedFields["PortalRightPostModel"].Value;
			}
			set
			{
				containedFields["PortalRightPostModel"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PortalRightPostPlies", a float like its left-side counterpart and unboxed
		/// the same way.
		/// </summary>
		public float PortalRightPostPlies
		{
			get
			{
				return (float)containedFields["PortalRightPostPlies"].Value;
			}
			set
			{
				containedFields["PortalRightPostPlies"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightBeamPocketTemplateName".
		/// </summary>
		public string PortalRightBeamPocketTemplateName
		{
			get
			{
				return (string)containedFields["PortalRightBeamPocketTemplateName"].Value;
			}
			set
			{
				containedFields["PortalRightBeamPocketTemplateName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalRightBeamPocketSupportTemplateName".
		/// </summary>
		public string PortalRightBeamPocketSupportTemplateName
		{
			get
			{
				return (string)containedFields["PortalRightBeamPocketSupportTemplateName"].Value;
			}
			set
			{
				containedFields["PortalRightBeamPocketSupportTemplateName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalHeaderMaterial", shared by both portal sides rather than split
		/// into left and right.
		/// </summary>
		public string PortalHeaderMaterial
		{
			get
			{
				return (string)containedFields["PortalHeaderMaterial"].Value;
			}
			set
			{
				containedFields["PortalHeaderMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PortalHeaderMaterialPly", also held as a float ply value.
		/// </summary>
		public float PortalHeaderMaterialPly
		{
			get
			{
				return (float)containedFields["PortalHeaderMaterialPly"].Value;
			}
			set
			{
				containedFields["PortalHeaderMaterialPly"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "PortalHeaderHeight", registered with 0f and separate from BeamHeight.
		/// </summary>
		public float PortalHeaderHeight
		{
			get
			{
				return (float)containedFields["PortalHeaderHeight"].Value;
			}
			set
			{
				containedFields["PortalHeaderHeight"].Value = value;
			}
		}

		/// <summary>
		/// String view of "PortalLabel", separate from BeamLabel and CornerFillerLabel.
		/// </summary>
		public string PortalLabel
		{
			get
			{
				return (string)containedFields["PortalLabel"].Value;
			}
			set
			{
				containedFields["PortalLabel"].Value = value;
			}
		}

		/// <summary>
		/// String view of "FTAOStripBracingReferenceSide"; its entry passes the same ReportStrings
		/// ID in both string positions.
		/// </summary>
		public string FTAOStripBracingReferenceSide
		{
			get
			{
				return (string)containedFields["FTAOStripBracingReferenceSide"].Value;
			}
			set
			{
				containedFields["FTAOStripBracingReferenceSide"].Value = value;
			}
		}

		/// <summary>
		/// String view of "FTAOStripBracingAttachment", registered with an ID and a matching
		/// ToolTip ID from the FTAO family.
		/// </summary>
		public string FTAOStripBracingAttachment
		{
			get
			{
				return (string)containedFields["FTAOStripBracingAttachment"].Value;
			}
			set
			{
				containedFields["FTAOStripBracingAttachment"].Value = value;
			}
		}

		/// <summary>
		/// String view of "FTAOStripBracingMaterial", registered with string.Empty.
		/// </summary>
		public string FTAOStripBracingMaterial
		{
			get
			{
				return (string)containedFields["FTAOStripBracingMaterial"].Value;
			}
			set
			{
				containedFields["FTAOStripBracingMaterial"].Value = value;
			}
		}

		/// <summary>
		/// String view of "FTAOStripBracingAppliedAgainst", registered with string.Empty.
		/// </summary>
		public string FTAOStripBracingAppliedAgainst
		{
			get
			{
				return (string)containedFields["FTAOStripBracingAppliedAgainst"].Value;
			}
			set
			{
				containedFields["FTAOStripBracingAppliedAgainst"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsStudTie", registered with false; like the other kind flags, it does not
		/// clear or guard the StudTie entries.
		/// </summary>
		public bool IsStudTie
		{
			get
			{
				return (bool)containedFields["IsStudTie"].Value;
			}
			set
			{
				containedFields["IsStudTie"].Value = value;
			}
		}

		/// <summary>
		/// String view of "StudTieGenerateAutomatic". Despite the name it is a string entry, not a
		/// bool, so callers read and write text here and a boxed bool would fail the string cast.
		/// </summary>
		public string StudTieGenerateAutomatic
		{
			get
			{
				return (string)containedFields["StudTieGenerateAutomatic"].Value;
			}
			set
			{
				containedFields["StudTieGenerateAutomatic"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "StudTieSpacing", separate from WallStudSpacing.
		/// </summary>
		public float StudTieSpacing
		{
			get
			{
				return (float)containedFields["StudTieSpacing"].Value;
			}
			set
			{
				containedFields["StudTieSpacing"].Value = value;
			}
		}

		/// <summary>
		/// String view of "StudTieMaterial".
		/// </summary>
		public string StudTieMaterial
		{
			get
			{
				return (string)containedFields["StudTieMaterial"].Value;
			}
			set
			{
				containedFields["StudTieMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Int view of "StudTieQuantity", registered with 0 rather than the -1 used by
		/// CompPartCount, LooseTotalQuantity, FastenerCosting_Quantity and NumberOfSheets.
		/// </summary>
		public int StudTieQuantity
		{
			get
			{
				return (int)containedFields["StudTieQuantity"].Value;
			}
			set
			{
				containedFields["StudTieQuantity"].Value = value;
			}
		}

		/// <summary>
		/// String view of "StudTieAttachment".
		/// </summary>
		public string StudTieAttachment
		{
			get
			{
				return (string)containedFields["StudTieAttachment"].Value;
			}
			set
			{
				containedFields["StudTieAttachment"].Value = value;
			}
		}

		/// <summary>
		/// String view of "StudTieElevationLocation"; the location is text, not a height.
		/// </summary>
		public string StudTieElevationLocation
		{
			get
			{
				return (string)containedFields["StudTieElevationLocation"].Value;
			}
			set
			{
				containedFields["StudTieElevationLocation"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "StudTiePieceCostPrice"; no total is derived from it and StudTieQuantity
		/// in this class.
		/// </summary>
		public float StudTiePieceCostPrice
		{
			get
			{
				return (float)containedFields["StudTiePieceCostPrice"].Value;
			}
			set
			{
				containedFields["StudTiePieceCostPrice"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "IsReceptacle", registered with the TakeOffRow IsReceptacle IDs and false.
		/// </summary>
		public bool IsReceptacle
		{
			get
			{
				return (bool)containedFields["IsReceptacle"].Value;
			}
			set
			{
				containedFields["IsReceptacle"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ReceptacleInfo_PartCode", the first of the ReceptacleInfo entries, which
		/// all use TakeOffRow string IDs.
		/// </summary>
		public string ReceptacleInfo_PartCode
		{
			get
			{
				return (string)containedFields["ReceptacleInfo_PartCode"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_PartCode"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ReceptacleInfo_Material".
		/// </summary>
		public string ReceptacleInfo_Material
		{
			get
			{
				return (string)containedFields["ReceptacleInfo_Material"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_Material"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ReceptacleInfo_Attachment".
		/// </summary>
		public string ReceptacleInfo_Attachment
		{
			get
			{
				return (string)containedFields["ReceptacleInfo_Attachment"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_Attachment"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ReceptacleInfo_PartTypeName", separate from the row's own PartTypeName
		/// entry.
		/// </summary>
		public string ReceptacleInfo_PartTypeName
		{
			get
			{
				return (string)containedFields["ReceptacleInfo_PartTypeName"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_PartTypeName"].Value = value;
			}
		}

		/// <summary>
		/// String view of "ReceptacleInfo_PartTypeDisplayName", separate from PartTypeDisplayName.
		/// </summary>
		public string ReceptacleInfo_PartTypeDisplayName
		{
			get
			{
				return (string)containedFields["ReceptacleInfo_PartTypeDisplayName"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_PartTypeDisplayName"].Value = value;
			}
		}

		/// <summary>
		/// Bool view of "ReceptacleInfo_ShiftToNearestMember", registered with false;
		/// ReceptacleInfo_ShiftTolerance is stored whatever this flag holds.
		/// </summary>
		public bool ReceptacleInfo_ShiftToNearestMember
		{
			get
			{
				return (bool)containedFields["ReceptacleInfo_ShiftToNearestMember"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_ShiftToNearestMember"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "ReceptacleInfo_ShiftTolerance", registered with 0f.
		/// </summary>
		public float ReceptacleInfo_ShiftTolerance
		{
			get
			{
				return (float)containedFields["ReceptacleInfo_ShiftTolerance"].Value;
			}
			set
			{
				containedFields["ReceptacleInfo_ShiftTolerance"].Value = value;
			}
		}

		/// <summary>
		/// String view of "CornerFillerCurrentScheme", the first of the CornerFiller entries; the
		/// scheme is text.
		/// </summary>
		public string CornerFillerCurrentScheme
		{
			get
			{
				return (string)containedFields["CornerFillerCurrentScheme"].Value;
			}
			set
			{
				containedFields["CornerFillerCurrentScheme"].Value = value;
			}
		}

		/// <summary>
		/// String view of "CornerFillerMaterial".
		/// </summary>
		public string CornerFillerMaterial
		{
			get
			{
				return (string)containedFields["CornerFillerMaterial"].Value;
			}
			set
			{
				containedFields["CornerFillerMaterial"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "CornerFillerTopHeight"; nothing here compares it with
		/// CornerFillerBottomHeight, so their order is not enforced.
		/// </summary>
		public float CornerFillerTopHeight
		{
			get
			{
				return (float)containedFields["CornerFillerTopHeight"].Value;
			}
			set
			{
				containedFields["CornerFillerTopHeight"].Value = value;
			}
		}

		/// <summary>
		/// Float view of "CornerFillerBottomHeight", registered with 0f.
		/// </summary>
		public float CornerFillerBottomHeight
		{
			get
			{
				return (float)containedFields["CornerFillerBottomHeight"].Value;
			}
			set
			{
				containedFields["CornerFillerBottomHeight"].Value = value;
			}
		}

		/// <summary>
		/// String view of "CornerFillerLabel", the last property and the last key registered and
		/// copied.
		/// </summary>
		public string CornerFillerLabel
		{
			get
			{
				return (string)containedFields["CornerFillerLabel"].Value;
			}
			set
			{
				containedFields["CornerFillerLabel"].Value = value;
			}
		}

		/// <summary>
		/// Builds the row's schema: it adds one DataSetInternalField per property, so every getter
		/// and setter above has an entry to find. Adding a property means adding its Add call here
		/// with the same key, a matching type and an argument that unboxes to that type, and adding
		/// its line to the copying constructor.
		/// </summary>
		public TakeOffRow()
		{
			// Each registration passes the key again as the first argument, then two ReportStrings
			// IDs, then the CLR type and a final argument; for string entries that argument is
			// string.Empty, matching the string cast in the getter.
			containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_JobNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_JobNameCaption, typeof(string), string.Empty));
			containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LevelNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LevelNameCaption, typeof(string), string.Empty));
			containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_BundleNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_BundleNameCaption, typeof(string), string.Empty));
			containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MFBaseUnitCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MFBaseUnitCaption, typeof(string), string.Empty));
			containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MFRefUnitCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MFRefUnitCaption, typeof(string), string.Empty));
			containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallNameCaption, typeof(string), string.Empty));
			containedFields.Add("WallTypeName", new DataSetInternalField("WallTypeName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallTypeNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallTypeNameCaption, typeof(string), string.Empty));
			// Float entries pass 0f, a float literal; passing 0 would box an int, and that is not
			// the type the (float) casts in the getters can unbox.
			containedFields.Add("WallLength", new DataSetInternalField("WallLength", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallLengthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallLengthCaption, typeof(float), 0f));
			// The "WallBoardFootageSheathing" key is paired with the WallBoardFootageCaption IDs;
			// those IDs do not mention sheathing, so a search for the key's name will not find its
			// captions.
			containedFields.Add("WallBoardFootageSheathing", new DataSetInternalField("WallBoardFootageSheathing", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallBoardFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallBoardFootageCaption, typeof(float), 0f));
			// This entry and the next use TakeOffRow string IDs rather than the FTAOSavedTakeoff
			// and SavedTakeoff pair used by most wall entries.
			containedFields.Add("WallBoardFootageActualLength", new DataSetInternalField("WallBoardFootageActualLength", ReportStrings.ID.LS_TakeOffRow_ColumnName_WallBoardFootageActualLengthCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_WallBoardFootageActualLengthToolTip, typeof(float), 0f));
			// "WallBoardFootage" is registered with two Caption IDs, WallBoardFootageCaption and
			// WallBoardFootageCaption2, rather than a Caption and ToolTip pair.
			containedFields.Add("WallBoardFootage", new DataSetInternalField("WallBoardFootage", ReportStrings.ID.LS_TakeOffRow_ColumnName_WallBoardFootageCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_WallBoardFootageCaption2, typeof(float), 0f));
			containedFields.Add("WallHeight", new DataSetInternalField("WallHeight", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallHeightCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallHeightCaption, typeof(float), 0f));
			containedFields.Add("WallStudSpacing", new DataSetInternalField("WallStudSpacing", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallStudSpacingCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallStudSpacingCaption, typeof(float), 0f));
			containedFields.Add("WallSheathingMaterial", new DataSetInternalField("WallSheathingMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallSheathingMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallSheathingMaterialCaption, typeof(string), string.Empty));
			// Bool entries pass false, a bool literal, which the bool casts in the getters unbox
			// without conversion.
			containedFields.Add("WallIsLoadBearing", new DataSetInternalField("WallIsLoadBearing", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallIsLoadBearingCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallIsLoadBearingCaption, typeof(bool), false));
			containedFields.Add("WallBottomPlateMaterial", new DataSetInternalField("WallBottomPlateMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallBottomPlateMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallBottomPlateMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("WallThickness", new DataSetInternalField("WallThickness", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallThicknessCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallThicknessCaption, typeof(float), 0f));
			containedFields.Add("WallIsRaked", new DataSetInternalField("WallIsRaked", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallIsRakedCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallIsRakedCaption, typeof(bool), false));
			containedFields.Add("WallIsStepped", new DataSetInternalField("WallIsStepped", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_WallIsSteppedCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_WallIsSteppedCaption, typeof(bool), false));
			containedFields.Add("CompName", new DataSetInternalField("CompName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_CompNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_CompNameCaption, typeof(string), string.Empty));
			containedFields.Add("CompTypeName", new DataSetInternalField("CompTypeName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_CompTypeNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_CompTypeNameCaption, typeof(string), string.Empty));
			// The Guid entry passes Guid.Empty with typeof(Guid), so the argument already has the
			// type the CompGuid getter unboxes.
			containedFields.Add("CompGuid", new DataSetInternalField("CompGuid", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_CompGuidCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_CompGuidCaption, typeof(Guid), Guid.Empty));
			containedFields.Add("CompWidth", new DataSetInternalField("CompWidth", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_CompWidthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_CompWidthCaption, typeof(float), 0f));
			containedFields.Add("CompHeight", new DataSetInternalField("CompHeight", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_CompHeightCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_CompHeightCaption, typeof(float), 0f));
			// CompPartCount is registered with -1, an int literal; the same -1 is used for
			// LooseTotalQuantity, FastenerCosting_Quantity and NumberOfSheets.
			containedFields.Add("CompPartCount", new DataSetInternalField("CompPartCount", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_CompPartCountCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_CompPartCountCaption, typeof(int), -1));
			containedFields.Add("PartTypeName", new DataSetInternalField("PartTypeName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartTypeNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartTypeNameCaption, typeof(string), string.Empty));
			containedFields.Add("PartTypeDisplayName", new DataSetInternalField("PartTypeDisplayName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartTypeDisplayNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartTypeDisplayNameCaption, typeof(string), string.Empty));
			containedFields.Add("PartMaterial", new DataSetInternalField("PartMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("PartLength", new DataSetInternalField("PartLength", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartLengthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartLengthCaption, typeof(float), 0f));
			containedFields.Add("PartSheetArea", new DataSetInternalField("PartSheetArea", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartSheetAreaCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartSheetAreaCaption, typeof(float), 0f));
			containedFields.Add("PartNomSheetArea", new DataSetInternalField("PartNomSheetArea", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartNomSheetAreaCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartNomSheetAreaCaption, typeof(float), 0f));
			containedFields.Add("PartNomSheetThick", new DataSetInternalField("PartNomSheetThick", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartNomSheetThickCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartNomSheetThickCaption, typeof(float), 0f));
			containedFields.Add("PartNomSheetWidth", new DataSetInternalField("PartNomSheetWidth", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartNomSheetWidthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartNomSheetWidthCaption, typeof(float), 0f));
			containedFields.Add("PartNomSheetHeight", new DataSetInternalField("PartNomSheetHeight", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartNomSheetHeightCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartNomSheetHeightCaption, typeof(float), 0f));
			containedFields.Add("PartIsLoose", new DataSetInternalField("PartIsLoose", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PartIsLooseCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PartIsLooseCaption, typeof(bool), false));
			containedFields.Add("IsWallRow", new DataSetInternalField("IsWallRow", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_IsWallRowCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_IsWallRowCaption, typeof(bool), false));
			// The "IsComponentRow" key is registered with IDs named IsCompRowCaption.
			containedFields.Add("IsComponentRow", new DataSetInternalField("IsComponentRow", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_IsCompRowCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_IsCompRowCaption, typeof(bool), false));
			containedFields.Add("IsPartRow", new DataSetInternalField("IsPartRow", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_IsPartRowCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_IsPartRowCaption, typeof(bool), false));
			containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_PanelUniqueIDCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_PanelUniqueIDCaption, typeof(string), string.Empty));
			containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_BundleUniqueIDCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_BundleUniqueIDCaption, typeof(string), string.Empty));
			containedFields.Add("LooseMaterialName", new DataSetInternalField("LooseMaterialName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseMaterialNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseMaterialNameCaption, typeof(string), string.Empty));
			containedFields.Add("LooseEntityName", new DataSetInternalField("LooseEntityName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseEntityNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseEntityNameCaption, typeof(string), string.Empty));
			// LooseTotalQuantity uses -1 as its final argument, like CompPartCount.
			containedFields.Add("LooseTotalQuantity", new DataSetInternalField("LooseTotalQuantity", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseTotalQuantityCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseTotalQuantityCaption, typeof(int), -1));
			containedFields.Add("LooseStockLength", new DataSetInternalField("LooseStockLength", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseStockLengthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseStockLengthCaption, typeof(float), 0f));
			containedFields.Add("LooseLinearFootage", new DataSetInternalField("LooseLinearFootage", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseLinearFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseLinearFootageCaption, typeof(float), 0f));
			containedFields.Add("LooseBoardFootage", new DataSetInternalField("LooseBoardFootage", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseBoardFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseBoardFootageCaption, typeof(float), 0f));
			containedFields.Add("LoosePriceEach", new DataSetInternalField("LoosePriceEach", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LoosePriceEachCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LoosePriceEachCaption, typeof(float), 0f));
			containedFields.Add("LooseUnitPrice", new DataSetInternalField("LooseUnitPrice", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseUnitPriceCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseUnitPriceCaption, typeof(float), 0f));
			containedFields.Add("LooseCostingMethod", new DataSetInternalField("LooseCostingMethod", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseCostingMethodCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseCostingMethodCaption, typeof(string), string.Empty));
			containedFields.Add("LooseTotalCost", new DataSetInternalField("LooseTotalCost", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_LooseTotalCostCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_LooseTotalCostCaption, typeof(float), 0f));
			containedFields.Add("RowContainsLooseInfo", new DataSetInternalField("RowContainsLooseInfo", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_RowContainsLooseInfoCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_RowContainsLooseInfoCaption, typeof(bool), false));
			// FastenerCosting_Quantity also uses -1, keeping the int count entries other than the
			// ply and stud tie counts consistent.
			containedFields.Add("FastenerCosting_Quantity", new DataSetInternalField("FastenerCosting_Quantity", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_FastenerCosting_QuantityCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_FastenerCosting_QuantityCaption, typeof(int), -1));
			containedFields.Add("FastenerCosting_MaterialName", new DataSetInternalField("FastenerCosting_MaterialName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_FastenerCosting_MaterialNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_FastenerCosting_MaterialNameCaption, typeof(string), string.Empty));
			containedFields.Add("FastenerCosting_IsLooseFasteners", new DataSetInternalField("FastenerCosting_IsLooseFasteners", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_FastenerCosting_IsLooseFastenersCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_FastenerCosting_IsLooseFastenersCaption, typeof(bool), false));
			containedFields.Add("FastenerCosting_PriceEach", new DataSetInternalField("FastenerCosting_PriceEach", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_FastenerCosting_PriceEachCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_FastenerCosting_PriceEachCaption, typeof(float), 0f));
			containedFields.Add("RowContainsSheathingFastenerCostingInfo", new DataSetInternalField("RowContainsSheathingFastenerCostingInfo", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_RowContainsSheathingFastenerCostingCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_RowContainsSheathingFastenerCostingCaption, typeof(bool), false));
			// From here to "LooseIsSheathing", the keys carry a Loose prefix but the IDs do not,
			// so look these entries up by key.
			containedFields.Add("LooseActualBoardFootage", new DataSetInternalField("LooseActualBoardFootage", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ActualBoardFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ActualBoardFootageCaption, typeof(float), 0f));
			containedFields.Add("LooseActualLinearFootage", new DataSetInternalField("LooseActualLinearFootage", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ActualLinearFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ActualLinearFootageCaption, typeof(float), 0f));
			containedFields.Add("LooseSheathingBoardFootage", new DataSetInternalField("LooseSheathingBoardFootage", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_SheathingBoardFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_SheathingBoardFootageCaption, typeof(float), 0f));
			containedFields.Add("LooseSheathingSqFootage", new DataSetInternalField("LooseSheathingSqFootage", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_SheathingSqFootageCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_SheathingSqFootageCaption, typeof(float), 0f));
			containedFields.Add("LooseIsSheathing", new DataSetInternalField("LooseIsSheathing", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_IsSheathingCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_IsSheathingCaption, typeof(bool), false));
			// The second Guid entry, again registered with typeof(Guid) and Guid.Empty.
			containedFields.Add("MaterialInfo_MaterialID", new DataSetInternalField("MaterialInfo_MaterialID", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MaterialInfo_MaterialIDCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MaterialInfo_MaterialIDCaption, typeof(Guid), Guid.Empty));
			containedFields.Add("MaterialInfo_StockLength", new DataSetInternalField("MaterialInfo_StockLength", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MaterialInfo_StockLengthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MaterialInfo_StockLengthCaption, typeof(float), 0f));
			containedFields.Add("MaterialInfo_PanelType", new DataSetInternalField("MaterialInfo_PanelType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MaterialInfo_PanelTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MaterialInfo_PanelTypeCaption, typeof(string), string.Empty));
			containedFields.Add("MaterialInfo_ActualBoardLength", new DataSetInternalField("MaterialInfo_ActualBoardLength", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MaterialInfo_ActualBoardLengthCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MaterialInfo_ActualBoardLengthCaption, typeof(float), 0f));
			containedFields.Add("MaterialInfo_IsPrecut", new DataSetInternalField("MaterialInfo_IsPrecut", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_MaterialInfo_IsPrecutCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_MaterialInfo_IsPrecutCaption, typeof(bool), false));
			containedFields.Add("OpeningStud", new DataSetInternalField("OpeningStud", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_OpeningStudCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_OpeningStudCaption, typeof(bool), false));
			containedFields.Add("BeamHeight", new DataSetInternalField("BeamHeight", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_BeamHeightCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_BeamHeightCaption, typeof(float), 0f));
			containedFields.Add("BeamLabel", new DataSetInternalField("BeamLabel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_BeamLabelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_BeamLabelCaption, typeof(string), string.Empty));
			containedFields.Add("BeamUniqueID", new DataSetInternalField("BeamUniqueID", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_BeamUniqueIDCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_BeamUniqueIDCaption, typeof(string), string.Empty));
			containedFields.Add("IsBeam", new DataSetInternalField("IsBeam", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_IsBeamCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_IsBeamCaption, typeof(bool), false));
			// NumberOfSheets breaks the caption naming pattern, using LS_NumSheets and
			// LS_NumSheets_ConnectorsUsed, and passes -1.
			containedFields.Add("NumberOfSheets", new DataSetInternalField("NumberOfSheets", ReportStrings.ID.LS_NumSheets, ReportStrings.ID.LS_NumSheets_ConnectorsUsed, typeof(int), -1));
			// OriginalMaterialName uses LS_OriginalMaterial_CompName and LS_OriginalMaterial
			// rather than SavedTakeoff IDs.
			containedFields.Add("OriginalMaterialName", new DataSetInternalField("OriginalMaterialName", ReportStrings.ID.LS_OriginalMaterial_CompName, ReportStrings.ID.LS_OriginalMaterial, typeof(string), string.Empty));
			containedFields.Add("IsHoldown", new DataSetInternalField("IsHoldown", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_IsHoldownCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_IsHoldownCaption, typeof(bool), false));
			containedFields.Add("HoldownMaterial", new DataSetInternalField("HoldownMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("HoldownMirrored", new DataSetInternalField("HoldownMirrored", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownMirroredCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownMirroredCaption, typeof(bool), false));
			containedFields.Add("HoldownLocation", new DataSetInternalField("HoldownLocation", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownLocationCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownLocationCaption, typeof(string), string.Empty));
			containedFields.Add("HoldownVerticalOffset", new DataSetInternalField("HoldownVerticalOffset", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownVerticalOffsetCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownVerticalOffsetCaption, typeof(float), 0f));
			// The "HoldownMinimumClearance" key is paired with IDs named
			// HoldownMinimumWallClearanceCaption.
			containedFields.Add("HoldownMinimumClearance", new DataSetInternalField("HoldownMinimumClearance", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownMinimumWallClearanceCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownMinimumWallClearanceCaption, typeof(float), 0f));
			containedFields.Add("HoldownPlaceAdjacentStuds", new DataSetInternalField("HoldownPlaceAdjacentStuds", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownPlaceAdjacentStudsCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownPlaceAdjacentStudsCaption, typeof(bool), false));
			// The holdown ply counts pass 0 as an int literal, not -1, and are typed int, unlike
			// the float portal plies.
			containedFields.Add("HoldownAdjacentStudPlies", new DataSetInternalField("HoldownAdjacentStudPlies", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownAdjacentStudPliesCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownAdjacentStudPliesCaption, typeof(int), 0));
			containedFields.Add("HoldownAdjacentStudMaterial", new DataSetInternalField("HoldownAdjacentStudMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownAdjacentStudMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownAdjacentStudMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("HoldownPlaceOppositeStuds", new DataSetInternalField("HoldownPlaceOppositeStuds", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownPlaceOppositeStudsCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownPlaceOppositeStudsCaption, typeof(bool), false));
			containedFields.Add("HoldownOppositeStudPlies", new DataSetInternalField("HoldownOppositeStudPlies", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownOppositeStudPliesCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownOppositeStudPliesCaption, typeof(int), 0));
			containedFields.Add("HoldownPieceCostPrice", new DataSetInternalField("HoldownPieceCostPrice", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Holdown_HoldownPieceCostPriceCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Holdown_HoldownPieceCostPriceCaption, typeof(float), 0f));
			containedFields.Add("ShearComponentType", new DataSetInternalField("ShearComponentType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearComponentTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearComponentTypeCaption, typeof(string), string.Empty));
			containedFields.Add("ShearModel", new DataSetInternalField("ShearModel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearModelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearModelCaption, typeof(string), string.Empty));
			containedFields.Add("ShearPlacementType", new DataSetInternalField("ShearPlacementType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearPlacementTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearPlacementTypeCaption, typeof(string), string.Empty));
			containedFields.Add("ShearFabricationType", new DataSetInternalField("ShearFabricationType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearFabricationTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearFabricationTypeCaption, typeof(string), string.Empty));
			containedFields.Add("ShearStrappingAttachment", new DataSetInternalField("ShearStrappingAttachment", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearStrappingAttachmentCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearStrappingAttachmentCaption, typeof(string), string.Empty));
			containedFields.Add("ShearStrappingMaterial", new DataSetInternalField("ShearStrappingMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearStrappingMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearStrappingMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("ShearCavityDirection", new DataSetInternalField("ShearCavityDirection", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_ShearCavityDirectionCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_ShearCavityDirectionCaption, typeof(string), string.Empty));
			containedFields.Add("PortalFabricationType", new DataSetInternalField("PortalFabricationType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalFabricationTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalFabricationTypeCaption, typeof(string), string.Empty));
			containedFields.Add("PortalWallSide", new DataSetInternalField("PortalWallSide", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalWallSideCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalWallSideCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftComponent", new DataSetInternalField("PortalLeftComponent", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftComponentCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftComponentCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftComponentPlacementType", new DataSetInternalField("PortalLeftComponentPlacementType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftComponentPlacementTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftComponentPlacementTypeCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPanelModel", new DataSetInternalField("PortalLeftPanelModel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftPanelModelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftPanelModelCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPanelStrappingAttachment", new DataSetInternalField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftPanelStrappingAttachmentCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftPanelStrappingAttachmentCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPanelStrappingMaterial", new DataSetInternalField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftPanelStrappingMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftPanelStrappingMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPostModel", new DataSetInternalField("PortalLeftPostModel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftPostModelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftPostModelCaption, typeof(string), string.Empty));
			// The portal ply entries are typed float with 0f, so their getters unbox floats even
			// though a ply is a whole count.
			containedFields.Add("PortalLeftPostPlies", new DataSetInternalField("PortalLeftPostPlies", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftPostPliesCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftPostPliesCaption, typeof(float), 0f));
			containedFields.Add("PortalLeftBeamPocketTemplateName", new DataSetInternalField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftBeamPocketTemplateNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftBeamPocketTemplateNameCaption, typeof(string), string.Empty));
			containedFields.Add("PortalLeftBeamPocketSupportTemplateName", new DataSetInternalField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLeftBeamPocketSupportTemplateNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLeftBeamPocketSupportTemplateNameCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightComponent", new DataSetInternalField("PortalRightComponent", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightComponentCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightComponentCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightComponentPlacementType", new DataSetInternalField("PortalRightComponentPlacementType", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightComponentPlacementTypeCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightComponentPlacementTypeCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightPanelModel", new DataSetInternalField("PortalRightPanelModel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightPanelModelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightPanelModelCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightPanelStrappingAttachment", new DataSetInternalField("PortalRightPanelStrappingAttachment", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightPanelStrappingAttachmentCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightPanelStrappingAttachmentCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightPanelStrappingMaterial", new DataSetInternalField("PortalRightPanelStrappingMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightPanelStrappingMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightPanelStrappingMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightPostModel", new DataSetInternalField("PortalRightPostModel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightPostModelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightPostModelCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightPostPlies", new DataSetInternalField("PortalRightPostPlies", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightPostPliesCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightPostPliesCaption, typeof(float), 0f));
			containedFields.Add("PortalRightBeamPocketTemplateName", new DataSetInternalField("PortalRightBeamPocketTemplateName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightBeamPocketTemplateNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightBeamPocketTemplateNameCaption, typeof(string), string.Empty));
			containedFields.Add("PortalRightBeamPocketSupportTemplateName", new DataSetInternalField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalRightBeamPocketSupportTemplateNameCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalRightBeamPocketSupportTemplateNameCaption, typeof(string), string.Empty));
			containedFields.Add("PortalHeaderMaterial", new DataSetInternalField("PortalHeaderMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalHeaderMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalHeaderMaterialCaption, typeof(string), string.Empty));
			containedFields.Add("PortalHeaderMaterialPly", new DataSetInternalField("PortalHeaderMaterialPly", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalHeaderMaterialPlyCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalHeaderMaterialPlyCaption, typeof(float), 0f));
			containedFields.Add("PortalHeaderHeight", new DataSetInternalField("PortalHeaderHeight", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalHeaderHeightCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalHeaderHeightCaption, typeof(float), 0f));
			containedFields.Add("PortalLabel", new DataSetInternalField("PortalLabel", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_Portal_PortalLabelCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_Portal_PortalLabelCaption, typeof(string), string.Empty));
			// This entry passes LS_FTAO_ColumnName_FTAOStripBracingInfo_ReferenceSide in both
			// string positions.
			containedFields.Add("FTAOStripBracingReferenceSide", new DataSetInternalField("FTAOStripBracingReferenceSide", ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_ReferenceSide, ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_ReferenceSide, typeof(string), string.Empty));
			// The remaining FTAO entries pair a base ID with a ToolTip ID from the
			// LS_FTAO_ColumnName family.
			containedFields.Add("FTAOStripBracingAttachment", new DataSetInternalField("FTAOStripBracingAttachment", ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_Attachment, ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_AttachmentToolTip, typeof(string), string.Empty));
			containedFields.Add("FTAOStripBracingMaterial", new DataSetInternalField("FTAOStripBracingMaterial", ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_Material, ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_MaterialToolTip, typeof(string), string.Empty));
			containedFields.Add("FTAOStripBracingAppliedAgainst", new DataSetInternalField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_AppliedAgainst, ReportStrings.ID.LS_FTAO_ColumnName_FTAOStripBracingInfo_AppliedAgainstToolTip, typeof(string), string.Empty));
			containedFields.Add("IsStudTie", new DataSetInternalField("IsStudTie", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_IsStudTieCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_IsStudTieCaption, typeof(bool), false));
			// StudTieGenerateAutomatic is registered as typeof(string) with string.Empty, matching
			// its string property.
			containedFields.Add("StudTieGenerateAutomatic", new DataSetInternalField("StudTieGenerateAutomatic", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTieGenerateAutomaticCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTieGenerateAutomaticCaption, typeof(string), string.Empty));
			containedFields.Add("StudTieSpacing", new DataSetInternalField("StudTieSpacing", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTieSpacingCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTieSpacingCaption, typeof(float), 0f));
			containedFields.Add("StudTieMaterial", new DataSetInternalField("StudTieMaterial", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTieMaterialCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTieMaterialCaption, typeof(string), string.Empty));
			// StudTieQuantity passes 0, not the -1 used by the other quantity entries.
			containedFields.Add("StudTieQuantity", new DataSetInternalField("StudTieQuantity", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTieQuantityCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTieQuantityCaption, typeof(int), 0));
			containedFields.Add("StudTieAttachment", new DataSetInternalField("StudTieAttachment", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTieAttachmentCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTieAttachmentCaption, typeof(string), string.Empty));
			containedFields.Add("StudTieElevationLocation", new DataSetInternalField("StudTieElevationLocation", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTieElevationLocationCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTieElevationLocationCaption, typeof(string), string.Empty));
			containedFields.Add("StudTiePieceCostPrice", new DataSetInternalField("StudTiePieceCostPrice", ReportStrings.ID.LS_FTAOSavedTakeoff_ColumnName_StudTie_StudTiePieceCostPriceCaption, ReportStrings.ID.LS_SavedTakeoff_ColumnName_StudTie_StudTiePieceCostPriceCaption, typeof(float), 0f));
			// From here to the end, entries use TakeOffRow IDs in Caption and ToolTip pairs.
			containedFields.Add("IsReceptacle", new DataSetInternalField("IsReceptacle", ReportStrings.ID.LS_TakeOffRow_IsReceptacleCaption, ReportStrings.ID.LS_TakeOffRow_IsReceptacleToolTip, typeof(bool), false));
			containedFields.Add("ReceptacleInfo_PartCode", new DataSetInternalField("ReceptacleInfo_PartCode", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_PartCodeCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_PartCodeToolTip, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_Material", new DataSetInternalField("ReceptacleInfo_Material", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_MaterialCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_MaterialToolTip, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_Attachment", new DataSetInternalField("ReceptacleInfo_Attachment", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_AttachmentCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_AttachmentToolTip, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_PartTypeName", new DataSetInternalField("ReceptacleInfo_PartTypeName", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_PartTypeNameCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_PartTypeNameToolTip, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_PartTypeDisplayName", new DataSetInternalField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_PartTypeDisplayNameCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_PartTypeDisplayNameToolTip, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_ShiftToNearestMember", new DataSetInternalField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_ShiftToNearestMemberCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_ShiftToNearestMemberToolTip, typeof(bool), false));
			containedFields.Add("ReceptacleInfo_ShiftTolerance", new DataSetInternalField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_ShiftToleranceCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_ReceptacleInfo_ShiftToleranceToolTip, typeof(float), 0f));
			containedFields.Add("CornerFillerCurrentScheme", new DataSetInternalField("CornerFillerCurrentScheme", ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_CurrentSchemeCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_CurrentSchemeToolTip, typeof(string), string.Empty));
			containedFields.Add("CornerFillerMaterial", new DataSetInternalField("CornerFillerMaterial", ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_MaterialCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_MaterialToolTip, typeof(string), string.Empty));
			containedFields.Add("CornerFillerTopHeight", new DataSetInternalField("CornerFillerTopHeight", ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_TopSideHeightCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_TopSideHeightToolTip, typeof(float), 0f));
			containedFields.Add("CornerFillerBottomHeight", new DataSetInternalField("CornerFillerBottomHeight", ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_BottomSideHeightCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_BottomSideHeightToolTip, typeof(float), 0f));
			// Last registration; the copying constructor relies on every key added above existing
			// before it runs.
			containedFields.Add("CornerFillerLabel", new DataSetInternalField("CornerFillerLabel", ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_LabelCaption, ReportStrings.ID.LS_TakeOffRow_ColumnName_CornerFillerInfo_LabelToolTip, typeof(string), string.Empty));
		}

		/// <summary>
		/// Copies another row value by value. Chaining to this() first creates a fresh set of field
		/// entries for the new row, so the setters below write into the copy's own entries and
		/// never into rowToCopy's. A null rowToCopy throws NullReferenceException at the first
		/// read.
		/// </summary>
		public TakeOffRow(TakeOffRow rowToCopy)
			: this()
		{
			// Every value moves through the source's getter and the copy's setter, so each passes
			// the same unbox as a normal read; a source entry holding a wrongly typed object
			// throws here.
			JobName = rowToCopy.JobName;
			LevelName = rowToCopy.LevelName;
			BundleName = rowToCopy.BundleName;
			MFBaseUnit = rowToCopy.MFBaseUnit;
			MFRefUnit = rowToCopy.MFRefUnit;
			WallName = rowToCopy.WallName;
			WallTypeName = rowToCopy.WallTypeName;
			// The floats, bools, ints and Guids copied here are value types and strings are
			// immutable, so after copying, later writes to either row never show up in the other.
			WallLength = rowToCopy.WallLength;
			WallBoardFootageSheathing = rowToCopy.WallBoardFootageSheathing;
			WallBoardFootageActualLength = rowToCopy.WallBoardFootageActualLength;
			WallBoardFootage = rowToCopy.WallBoardFootage;
			WallHeight = rowToCopy.WallHeight;
			WallStudSpacing = rowToCopy.WallStudSpacing;
			WallSheathingMaterial = rowToCopy.WallSheathingMaterial;
			WallIsLoadBearing = rowToCopy.WallIsLoadBearing;
			WallBottomPlateMaterial = rowToCopy.WallBottomPlateMaterial;
			WallThickness = rowToCopy.WallThickness;
			WallIsRaked = rowToCopy.WallIsRaked;
			WallIsStepped = rowToCopy.WallIsStepped;
			CompName = rowToCopy.CompName;
			CompTypeName = rowToCopy.CompTypeName;
			// CompGuid is copied as a Guid value; the copy shares no object with the source.
			CompGuid = rowToCopy.CompGuid;
			CompWidth = rowToCopy.CompWidth;
			CompHeight = rowToCopy.CompHeight;
			// Counts registered with -1 are copied as they stand, so a source still holding -1
			// yields a copy holding -1.
			CompPartCount = rowToCopy.CompPartCount;
			PartTypeName = rowToCopy.PartTypeName;
			PartTypeDisplayName = rowToCopy.PartTypeDisplayName;
			PartMaterial = rowToCopy.PartMaterial;
			PartLength = rowToCopy.PartLength;
			PartSheetArea = rowToCopy.PartSheetArea;
			PartNomSheetArea = rowToCopy.PartNomSheetArea;
			PartNomSheetThick = rowToCopy.PartNomSheetThick;
			PartNomSheetWidth = rowToCopy.PartNomSheetWidth;
			PartNomSheetHeight = rowToCopy.PartNomSheetHeight;
			PartIsLoose = rowToCopy.PartIsLoose;
			// The row-kind flags are copied as they are; the copy does not recompute them from the
			// other values.
			IsWallRow = rowToCopy.IsWallRow;
			IsComponentRow = rowToCopy.IsComponentRow;
			IsPartRow = rowToCopy.IsPartRow;
			PanelUniqueID = rowToCopy.PanelUniqueID;
			BundleUniqueID = rowToCopy.BundleUniqueID;
			LooseMaterialName = rowToCopy.LooseMaterialName;
			LooseEntityName = rowToCopy.LooseEntityName;
			LooseTotalQuantity = rowToCopy.LooseTotalQuantity;
			LooseStockLength = rowToCopy.LooseStockLength;
			LooseLinearFootage = rowToCopy.LooseLinearFootage;
			LooseBoardFootage = rowToCopy.LooseBoardFootage;
			LoosePriceEach = rowToCopy.LoosePriceEach;
			LooseUnitPrice = rowToCopy.LooseUnitPrice;
			LooseCostingMethod = rowToCopy.LooseCostingMethod;
			LooseTotalCost = rowToCopy.LooseTotalCost;
			RowContainsLooseInfo = rowToCopy.RowContainsLooseInfo;
			FastenerCosting_Quantity = rowToCopy.FastenerCosting_Quantity;
			FastenerCosting_MaterialName = rowToCopy.FastenerCosting_MaterialName;
			FastenerCosting_IsLooseFasteners = rowToCopy.FastenerCosting_IsLooseFasteners;
			FastenerCosting_PriceEach = rowToCopy.FastenerCosting_PriceEach;
			RowContainsSheathingFastenerCostingInfo = rowToCopy.RowContainsSheathingFastenerCostingInfo;
			LooseActualBoardFootage = rowToCopy.LooseActualBoardFootage;
			LooseActualLinearFootage = rowToCopy.LooseActualLinearFootage;
			LooseSheathingBoardFootage = rowToCopy.LooseSheathingBoardFootage;
			LooseSheathingSqFootage = rowToCopy.LooseSheathingSqFootage;
			LooseIsSheathing = rowToCopy.LooseIsSheathing;
			MaterialInfo_MaterialID = rowToCopy.MaterialInfo_MaterialID;
			MaterialInfo_StockLength = rowToCopy.MaterialInfo_StockLength;
			MaterialInfo_PanelType = rowToCopy.MaterialInfo_PanelType;
			MaterialInfo_ActualBoardLength = rowToCopy.MaterialInfo_ActualBoardLength;
			MaterialInfo_IsPrecut = rowToCopy.MaterialInfo_IsPrecut;
			OpeningStud = rowToCopy.OpeningStud;
			BeamHeight = rowToCopy.BeamHeight;
			BeamLabel = rowToCopy.BeamLabel;
			BeamUniqueID = rowToCopy.BeamUniqueID;
			IsBeam = rowToCopy.IsBeam;
			// NumberOfSheets and OriginalMaterialName sit between the beam and holdown values
			// here, in the same order as in the registration list.
			NumberOfSheets = rowToCopy.NumberOfSheets;
			OriginalMaterialName = rowToCopy.OriginalMaterialName;
			IsHoldown = rowToCopy.IsHoldown;
			HoldownMaterial = rowToCopy.HoldownMaterial;
			HoldownMirrored = rowToCopy.HoldownMirrored;
			HoldownLocation = rowToCopy.HoldownLocation;
			HoldownVerticalOffset = rowToCopy.HoldownVerticalOffset;
			HoldownMinimumClearance = rowToCopy.HoldownMinimumClearance;
			HoldownPlaceAdjacentStuds = rowToCopy.HoldownPlaceAdjacentStuds;
			// Ply counts keep their types through the copy: the holdown plies stay int and the
			// portal plies stay float.
			HoldownAdjacentStudPlies = rowToCopy.HoldownAdjacentStudPlies;
			HoldownAdjacentStudMaterial = rowToCopy.HoldownAdjacentStudMaterial;
			HoldownPlaceOppositeStuds = rowToCopy.HoldownPlaceOppositeStuds;
			HoldownOppositeStudPlies = rowToCopy.HoldownOppositeStudPlies;
			HoldownPieceCostPrice = rowToCopy.HoldownPieceCostPrice;
			ShearComponentType = rowToCopy.ShearComponentType;
			ShearModel = rowToCopy.ShearModel;
			ShearPlacementType = rowToCopy.ShearPlacementType;
			ShearFabricationType = rowToCopy.ShearFabricationType;
			ShearStrappingAttachment = rowToCopy.ShearStrappingAttachment;
			ShearStrappingMaterial = rowToCopy.ShearStrappingMaterial;
			ShearCavityDirection = rowToCopy.ShearCavityDirection;
			PortalFabricationType = rowToCopy.PortalFabricationType;
			PortalWallSide = rowToCopy.PortalWallSide;
			PortalLeftComponent = rowToCopy.PortalLeftComponent;
			PortalLeftComponentPlacementType = rowToCopy.PortalLeftComponentPlacementType;
			PortalLeftPanelModel = rowToCopy.PortalLeftPanelModel;
			PortalLeftPanelStrappingAttachment = rowToCopy.PortalLeftPanelStrappingAttachment;
			PortalLeftPanelStrappingMaterial = rowToCopy.PortalLeftPanelStrappingMaterial;
			PortalLeftPostModel = rowToCopy.PortalLeftPostModel;
			PortalLeftPostPlies = rowToCopy.PortalLeftPostPlies;
			PortalLeftBeamPocketTemplateName = rowToCopy.PortalLeftBeamPocketTemplateName;
			PortalLeftBeamPocketSupportTemplateName = rowToCopy.PortalLeftBeamPocketSupportTemplateName;
			PortalRightComponent = rowToCopy.PortalRightComponent;
			PortalRightComponentPlacementType = rowToCopy.PortalRightComponentPlacementType;
			PortalRightPanelModel = rowToCopy.PortalRightPanelModel;
			PortalRightPanelStrappingAttachment = rowToCopy.PortalRightPanelStrappingAttachment;
			PortalRightPanelStrappingMaterial = rowToCopy.PortalRightPanelStrappingMaterial;
			PortalRightPostModel = rowToCopy.PortalRightPostModel;
			PortalRightPostPlies = rowToCopy.PortalRightPostPlies;
			PortalRightBeamPocketTemplateName = rowToCopy.PortalRightBeamPocketTemplateName;
			PortalRightBeamPocketSupportTemplateName = rowToCopy.PortalRightBeamPocketSupportTemplateName;
			PortalHeaderMaterial = rowToCopy.PortalHeaderMaterial;
			PortalHeaderMaterialPly = rowToCopy.PortalHeaderMaterialPly;
			PortalHeaderHeight = rowToCopy.PortalHeaderHeight;
			PortalLabel = rowToCopy.PortalLabel;
			FTAOStripBracingReferenceSide = rowToCopy.FTAOStripBracingReferenceSide;
			FTAOStripBracingAttachment = rowToCopy.FTAOStripBracingAttachment;
			FTAOStripBracingMaterial = rowToCopy.FTAOStripBracingMaterial;
			FTAOStripBracingAppliedAgainst = rowToCopy.FTAOStripBracingAppliedAgainst;
			IsStudTie = rowToCopy.IsStudTie;
			// StudTieGenerateAutomatic is copied as a string, matching its entry type.
			StudTieGenerateAutomatic = rowToCopy.StudTieGenerateAutomatic;
			StudTieSpacing = rowToCopy.StudTieSpacing;
			StudTieMaterial = rowToCopy.StudTieMaterial;
			StudTieQuantity = rowToCopy.StudTieQuantity;
			StudTieAttachment = rowToCopy.StudTieAttachment;
			StudTieElevationLocation = rowToCopy.StudTieElevationLocation;
			StudTiePieceCostPrice = rowToCopy.StudTiePieceCostPrice;
			IsReceptacle = rowToCopy.IsReceptacle;
			ReceptacleInfo_PartCode = rowToCopy.ReceptacleInfo_PartCode;
			ReceptacleInfo_Material = rowToCopy.ReceptacleInfo_Material;
			ReceptacleInfo_Attachment = rowToCopy.ReceptacleInfo_Attachment;
			ReceptacleInfo_PartTypeName = rowToCopy.ReceptacleInfo_PartTypeName;
			ReceptacleInfo_PartTypeDisplayName = rowToCopy.ReceptacleInfo_PartTypeDisplayName;
			ReceptacleInfo_ShiftToNearestMember = rowToCopy.ReceptacleInfo_ShiftToNearestMember;
			ReceptacleInfo_ShiftTolerance = rowToCopy.ReceptacleInfo_ShiftTolerance;
			CornerFillerCurrentScheme = rowToCopy.CornerFillerCurrentScheme;
			CornerFillerMaterial = rowToCopy.CornerFillerMaterial;
			CornerFillerTopHeight = rowToCopy.CornerFillerTopHeight;
			CornerFillerBottomHeight = rowToCopy.CornerFillerBottomHeight;
			// Last assignment; only the properties listed in this constructor are transferred, so
			// a key added to the registration list but not here keeps its registered argument in
			// the copy.
			CornerFillerLabel = rowToCopy.CornerFillerLabel;
		}
	}
}
