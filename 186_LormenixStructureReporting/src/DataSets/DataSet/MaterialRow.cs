/*
 * Holds one report row for a material entry, with every value stored in the base class's
 * containedFields collection under a string key rather than in fields of its own. The
 * parameterless constructor registers each key once, giving it two ReportStrings IDs, a CLR type
 * and a starting value. Each typed property then reads or writes that entry's Value through the
 * same key, casting back to the registered type. The copy constructor runs the parameterless one
 * first so every key exists, then moves each value across through the getters and setters. A field
 * only works when its key text, its property's cast and its registered type all agree.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// The row is exposed through IDataRow and the Panel.Utils report interfaces listed here, and
	/// all of its state lives in containedFields. Adding a field takes three edits that use the
	/// same key string: a property, a registration in the parameterless constructor and a line in
	/// the copy constructor. Renaming or retyping a public property can stop it from satisfying a
	/// member of an implemented interface.
	/// </summary>
	public class MaterialRow : BaseReportingRow, Panel.Utils.IReportOnLooseMembersRow, OfsDataProvider.IDataRow,
		Panel.Utils.IReportOnSheathingFastenerCosting, Panel.Utils.IReportOnMaterialInfoRow, Panel.Utils.IReportOnFTAOMemberInfo,
		Panel.Utils.IReportOnHoldownInfo, Panel.Utils.IReportOnHoldownPricingInfo, Panel.Utils.IReportOnStudTieInfo, Panel.Utils.IReportOnStudTiePricingInfo,
		Panel.Utils.IReportOnReceptacleInfo, Panel.Utils.IReportOnReceptaclePricingInfo
	{
		#region Properties

		#region BaseReportingRow

		/// <summary>
		/// Job name text. Like every string field here it starts as string.Empty rather than null,
		/// because that is the default the constructor registers for it.
		/// </summary>
		public string JobName
		{
			// The getter looks up the entry by the literal key and casts its Value to string, so
			// it depends on the constructor having added "JobName" before any read.
			get { return (string)containedFields["JobName"].Value; }
			// The setter writes into the entry that already exists instead of adding one, so the
			// key must be registered first. Every property below follows this same get and set
			// pattern.
			set { containedFields["JobName"].Value = value; }
		}

		/// <summary>
		/// Bundle name text under the "BundleName" key. It is separate from BundleUniqueID, so
		/// setting one leaves the other unchanged.
		/// </summary>
		public string BundleName
		{
			get { return (string)containedFields["BundleName"].Value; }
			set { containedFields["BundleName"].Value = value; }
		}

		/// <summary>
		/// Unit text under "MFBaseUnit", registered with the BASEUNITS column header ID. Nothing in
		/// this class converts between it and MFRefUnit; both are stored exactly as set.
		/// </summary>
		public string MFBaseUnit
		{
			get { return (string)containedFields["MFBaseUnit"].Value; }
			set { containedFields["MFBaseUnit"].Value = value; }
		}

		/// <summary>
		/// Reference unit text under "MFRefUnit", registered with the REFUNITS column header ID and
		/// with the same empty-string start as the other text fields.
		/// </summary>
		public string MFRefUnit
		{
			get { return (string)containedFields["MFRefUnit"].Value; }
			set { containedFields["MFRefUnit"].Value = value; }
		}

		#endregion

		/// <summary>
		/// Level text under "ContainedLevel". The constructor labels it with the BUILDINGLEVEL
		/// string ID rather than an ID named after the property, so searches by property name will
		/// not find that label.
		/// </summary>
		public string ContainedLevel
		{
			get { return (string)containedFields["ContainedLevel"].Value; }
			set { containedFields["ContainedLevel"].Value = value; }
		}

		/// <summary>
		/// Flag under "IsWoodWallMember", registered with the WOODWALLSECTION ID. It reads false
		/// until a caller sets it, since false is its registered default.
		/// </summary>
		public bool IsWoodWallMember
		{
			get { return (bool)containedFields["IsWoodWallMember"].Value; }
			set { containedFields["IsWoodWallMember"].Value = value; }
		}

		/// <summary>
		/// Sheathing flag for the main entry. LooseIsSheathing has its own key, so setting either
		/// flag leaves the other unchanged.
		/// </summary>
		public bool IsSheathing
		{
			get { return (bool)containedFields["IsSheathing"].Value; }
			set { containedFields["IsSheathing"].Value = value; }
		}

		/// <summary>
		/// Strip bracing flag, default false. The FTAOStripBracing text fields further down are
		/// separate entries, and this class does not clear or check them when the flag changes.
		/// </summary>
		public bool IsStripBracing
		{
			get { return (bool)containedFields["IsStripBracing"].Value; }
			set { containedFields["IsStripBracing"].Value = value; }
		}

		/// <summary>
		/// Beam flag, default false. BeamLabel and BeamPlies hold beam details, but nothing here
		/// ties them to this flag, so they keep their values whatever it says.
		/// </summary>
		public bool IsBeam
		{
			get { return (bool)containedFields["IsBeam"].Value; }
			set { containedFields["IsBeam"].Value = value; }
		}

		/// <summary>
		/// Length as a float with a registered start of 0.0f. The getter's cast expects a float in
		/// the entry, and the typed setter keeps that true.
		/// </summary>
		public float Length
		{
			get { return (float)containedFields["Length"].Value; }
			set { containedFields["Length"].Value = value; }
		}

		/// <summary>
		/// Board footage figure registered with the BF_ACTUAL_LENGTH ID. It sits beside
		/// BoardFootage, which uses BF_ROUNDED_LENGTH, and both are stored exactly as given, with
		/// no rounding done in this class.
		/// </summary>
		public float BoardFootageActualLength
		{
			get { return (float)containedFields["BoardFootageActualLength"].Value; }
			set { containedFields["BoardFootageActualLength"].Value = value; }
		}

		/// <summary>
		/// Second board footage figure, registered with BF_ROUNDED_LENGTH. The setter stores the
		/// float unchanged, so any rounding has to happen before the value reaches this row.
		/// </summary>
		public float BoardFootage
		{
			get { return (float)containedFields["BoardFootage"].Value; }
			set { containedFields["BoardFootage"].Value = value; }
		}

		/// <summary>
		/// Pricing method as free text, default empty. The class neither interprets it nor uses it
		/// to compute PricePerCostMethod or PriceEach.
		/// </summary>
		public string PricingMethod
		{
			get { return (string)containedFields["PricingMethod"].Value; }
			set { containedFields["PricingMethod"].Value = value; }
		}

		/// <summary>
		/// Price figure kept beside PricingMethod. It is a float with a registered start of 0.0f,
		/// and none of the other price fields is derived from it here.
		/// </summary>
		public float PricePerCostMethod
		{
			get { return (float)containedFields["PricePerCostMethod"].Value; }
			set { containedFields["PricePerCostMethod"].Value = value; }
		}

		/// <summary>
		/// Per-piece price, float, default 0.0f. LoosePriceEach and FastenerCosting_PriceEach have
		/// their own keys, so the three prices never overwrite one another.
		/// </summary>
		public float PriceEach
		{
			get { return (float)containedFields["PriceEach"].Value; }
			set { containedFields["PriceEach"].Value = value; }
		}

		/// <summary>
		/// Material name under "MaterialName", registered with MF_BASE_MATERIAL.
		/// OriginalMaterialName is a distinct key, so changing this value leaves that one as it
		/// was.
		/// </summary>
		public string MaterialName
		{
			get { return (string)containedFields["MaterialName"].Value; }
			set { containedFields["MaterialName"].Value = value; }
		}

		/// <summary>
		/// Beam label text. The constructor gives it the generic NAME column header ID rather than
		/// a beam-specific header ID.
		/// </summary>
		public string BeamLabel
		{
			get { return (string)containedFields["BeamLabel"].Value; }
			set { containedFields["BeamLabel"].Value = value; }
		}

		/// <summary>
		/// Beam ply count as an int. The constructor registers -1, so a row whose plies were never
		/// set reads -1, not 0.
		/// </summary>
		public int BeamPlies
		{
			// The int cast here matches the typeof(int) and the -1 registered in the constructor.
			// Changing the property type without changing that registration breaks the cast on the
			// first read.
			get { return (int)containedFields["BeamPlies"].Value; }
			set { containedFields["BeamPlies"].Value = value; }
		}

		/// <summary>
		/// Sheathing board footage as a float, default 0.0f, registered with MATERIAL_SHEATHING_BF.
		/// It is kept apart from LooseSheathingBoardFootage.
		/// </summary>
		public float SheathingBoardFootage
		{
			get { return (float)containedFields["SheathingBoardFootage"].Value; }
			set { containedFields["SheathingBoardFootage"].Value = value; }
		}

		/// <summary>
		/// Sheathing area as a float, default 0.0f. Nothing here derives it from SheathingQuantity
		/// or NumberOfSheets; callers set each one separately.
		/// </summary>
		public float SheathingSqFootage
		{
			get { return (float)containedFields["SheathingSqFootage"].Value; }
			set { containedFields["SheathingSqFootage"].Value = value; }
		}

		/// <summary>
		/// Sheathing count as an int with a registered default of -1. A fresh row therefore reads
		/// -1, and code that adds counts across rows gets that -1 from any row where the count was
		/// never set.
		/// </summary>
		public int SheathingQuantity
		{
			get { return (int)containedFields["SheathingQuantity"].Value; }
			set { containedFields["SheathingQuantity"].Value = value; }
		}

		/// <summary>
		/// Total sheathing cost as a float, default 0.0f. It is stored as given, not computed from
		/// a quantity and a price in this class.
		/// </summary>
		public float SheathingTotalCost
		{
			get { return (float)containedFields["SheathingTotalCost"].Value; }
			set { containedFields["SheathingTotalCost"].Value = value; }
		}

		/// <summary>
		/// Linear footage as a float, default 0.0f. LooseLinearFootage and LooseActualLinearFootage
		/// are separate keys holding the loose-entry figures.
		/// </summary>
		public float LinearFootage
		{
			get { return (float)containedFields["LinearFootage"].Value; }
			set { containedFields["LinearFootage"].Value = value; }
		}

		/// <summary>
		/// Bundle identifier held as a string, unlike MaterialInfo_MaterialID, which is a Guid.
		/// Both are stored as given, and no conversion is made between the two forms.
		/// </summary>
		public string BundleUniqueID
		{
			get { return (string)containedFields["BundleUniqueID"].Value; }
			set { containedFields["BundleUniqueID"].Value = value; }
		}

		/// <summary>
		/// Loose material name, registered with the MF_ENTITY_REFERENCE ID. LooseEntityName next to
		/// it uses MF_ENTITY_NAME, so the two text values carry different report labels.
		/// </summary>
		public string LooseMaterialName
		{
			get { return (string)containedFields["LooseMaterialName"].Value; }
			set { containedFields["LooseMaterialName"].Value = value; }
		}

		/// <summary>
		/// Loose entity name text. It has its own key, so it can be set without touching
		/// LooseMaterialName.
		/// </summary>
		public string LooseEntityName
		{
			get { return (string)containedFields["LooseEntityName"].Value; }
			set { containedFields["LooseEntityName"].Value = value; }
		}

		/// <summary>
		/// Loose quantity as an int. Like BeamPlies and SheathingQuantity, its registered default
		/// is -1.
		/// </summary>
		public int LooseTotalQuantity
		{
			get { return (int)containedFields["LooseTotalQuantity"].Value; }
			set { containedFields["LooseTotalQuantity"].Value = value; }
		}

		/// <summary>
		/// Stock length for the loose entry, a float with default 0.0f. MaterialInfo_StockLength is
		/// a different key, and the class does not keep the two in step.
		/// </summary>
		public float LooseStockLength
		{
			get { return (float)containedFields["LooseStockLength"].Value; }
			set { containedFields["LooseStockLength"].Value = value; }
		}

		/// <summary>
		/// Registered with MF_LINEAR_FEET_OR_SQ_FEET, so this one float can hold either figure,
		/// whichever the caller sets. The row itself does not record which measure it holds.
		/// </summary>
		public float LooseLinearFootage
		{
			get { return (float)containedFields["LooseLinearFootage"].Value; }
			set { containedFields["LooseLinearFootage"].Value = value; }
		}

		/// <summary>
		/// Registered with MF_BOARD_FEET_LINEAR_FEET. It is a float with default 0.0f and is stored
		/// unchanged.
		/// </summary>
		public float LooseBoardFootage
		{
			get { return (float)containedFields["LooseBoardFootage"].Value; }
			set { containedFields["LooseBoardFootage"].Value = value; }
		}

		/// <summary>
		/// Per-piece loose price, registered with the piece pricing method ID; float, default 0.0f.
		/// </summary>
		public float LoosePriceEach
		{
			get { return (float)containedFields["LoosePriceEach"].Value; }
			set { containedFields["LoosePriceEach"].Value = value; }
		}

		/// <summary>
		/// Loose unit price, float, default 0.0f. LooseTotalCost is not computed from it here, so
		/// the two can disagree if a caller sets only one.
		/// </summary>
		public float LooseUnitPrice
		{
			get { return (float)containedFields["LooseUnitPrice"].Value; }
			set { containedFields["LooseUnitPrice"].Value = value; }
		}

		/// <summary>
		/// Costing method text for the loose entry. It is stored as given and never checked against
		/// the loose price fields.
		/// </summary>
		public string LooseCostingMethod
		{
			get { return (string)containedFields["LooseCostingMethod"].Value; }
			set { containedFields["LooseCostingMethod"].Value = value; }
		}

		/// <summary>
		/// Total loose cost, float, default 0.0f, held exactly as set.
		/// </summary>
		public float LooseTotalCost
		{
			get { return (float)containedFields["LooseTotalCost"].Value; }
			set { containedFields["LooseTotalCost"].Value = value; }
		}

		/// <summary>
		/// Flag registered with the filter-all-loose-material ID, default false. No setter in this
		/// class turns it on when the Loose fields are filled, so callers have to set it
		/// themselves.
		/// </summary>
		public bool RowContainsLooseInfo
		{
			get { return (bool)containedFields["RowContainsLooseInfo"].Value; }
			set { containedFields["RowContainsLooseInfo"].Value = value; }
		}

		/// <summary>
		/// Fastener count as an int with a default of -1, registered with the generic QUANTITY
		/// column header ID rather than a fastener-specific header.
		/// </summary>
		public int FastenerCosting_Quantity
		{
			get { return (int)containedFields["FastenerCosting_Quantity"].Value; }
			set { containedFields["FastenerCosting_Quantity"].Value = value; }
		}

		/// <summary>
		/// Fastener material name, default empty. It is a separate key from MaterialName and
		/// LooseMaterialName.
		/// </summary>
		public string FastenerCosting_MaterialName
		{
			get { return (string)containedFields["FastenerCosting_MaterialName"].Value; }
			set { containedFields["FastenerCosting_MaterialName"].Value = value; }
		}

		/// <summary>
		/// Marks whether the fasteners are loose, default false. It is stored apart from
		/// RowContainsLooseInfo, and neither flag sets the other.
		/// </summary>
		public bool FastenerCosting_IsLooseFasteners
		{
			get { return (bool)containedFields["FastenerCosting_IsLooseFasteners"].Value; }
			set { containedFields["FastenerCosting_IsLooseFasteners"].Value = value; }
		}

		/// <summary>
		/// Per-piece fastener price, float, default 0.0f, registered with the MF_PRICE_EACH ID.
		/// </summary>
		public float FastenerCosting_PriceEach
		{
			get { return (float)containedFields["FastenerCosting_PriceEach"].Value; }
			set { containedFields["FastenerCosting_PriceEach"].Value = value; }
		}

		/// <summary>
		/// Flag stored under a long key that the constructor spells identically, registered with
		/// the ROWISFASTENERCOSTING header ID. It defaults to false, and only callers set it; the
		/// FastenerCosting setters never do.
		/// </summary>
		public bool RowContainsSheathingFastenerCostingInfo
		{
			get { return (bool)containedFields["RowContainsSheathingFastenerCostingInfo"].Value; }
			set { containedFields["RowContainsSheathingFastenerCostingInfo"].Value = value; }
		}

		/// <summary>
		/// Registered with MF_LINFT_OR_SQ_FT_TOTAL. It is a total kept beside LooseLinearFootage,
		/// and the class holds no link between the two.
		/// </summary>
		public float LooseActualLinearFootage
		{
			get { return (float)containedFields["LooseActualLinearFootage"].Value; }
			set { containedFields["LooseActualLinearFootage"].Value = value; }
		}

		/// <summary>
		/// Registered with MF_BRDFT_OR_LINFT_TOTAL. It is a float total with default 0.0f, stored
		/// separately from LooseBoardFootage.
		/// </summary>
		public float LooseActualBoardFootage
		{
			get { return (float)containedFields["LooseActualBoardFootage"].Value; }
			set { containedFields["LooseActualBoardFootage"].Value = value; }
		}

		/// <summary>
		/// Loose sheathing board footage, float, default 0.0f. It is kept apart from
		/// SheathingBoardFootage.
		/// </summary>
		public float LooseSheathingBoardFootage
		{
			get { return (float)containedFields["LooseSheathingBoardFootage"].Value; }
			set { containedFields["LooseSheathingBoardFootage"].Value = value; }
		}

		/// <summary>
		/// Loose sheathing area, registered with MF_SQUARE_FEET; float, default 0.0f.
		/// </summary>
		public float LooseSheathingSqFootage
		{
			get { return (float)containedFields["LooseSheathingSqFootage"].Value; }
			set { containedFields["LooseSheathingSqFootage"].Value = value; }
		}

		/// <summary>
		/// Sheathing flag for the loose entry, default false. It is independent of IsSheathing.
		/// </summary>
		public bool LooseIsSheathing
		{
			get { return (bool)containedFields["LooseIsSheathing"].Value; }
			set { containedFields["LooseIsSheathing"].Value = value; }
		}

		/// <summary>
		/// Material identifier typed as Guid. The getter's cast needs a Guid in the entry, and both
		/// the Guid default registered in the constructor and the typed setter supply one.
		/// </summary>
		public Guid MaterialInfo_MaterialID
		{
			get { return (Guid)containedFields["MaterialInfo_MaterialID"].Value; }
			set { containedFields["MaterialInfo_MaterialID"].Value = value; }
		}

		/// <summary>
		/// Stock length for the MaterialInfo group, float, default 0.0f. It is not synchronized
		/// with LooseStockLength.
		/// </summary>
		public float MaterialInfo_StockLength
		{
			get { return (float)containedFields["MaterialInfo_StockLength"].Value; }
			set { containedFields["MaterialInfo_StockLength"].Value = value; }
		}

		/// <summary>
		/// Panel type as free text, default empty. It is neither parsed nor validated here.
		/// </summary>
		public string MaterialInfo_PanelType
		{
			get { return (string)containedFields["MaterialInfo_PanelType"].Value; }
			set { containedFields["MaterialInfo_PanelType"].Value = value; }
		}

		/// <summary>
		/// Actual board length, float, default 0.0f. It is a separate key from
		/// BoardFootageActualLength, even though both hold actual-length figures.
		/// </summary>
		public float MaterialInfo_ActualBoardLength 
		{
			get { return (float)containedFields["MaterialInfo_ActualBoardLength"].Value; }
			set { containedFields["MaterialInfo_ActualBoardLength"].Value = value; }
		}

		/// <summary>
		/// Precut flag, default false, stored under "MaterialInfo_IsPrecut" like the other
		/// MaterialInfo_ fields.
		/// </summary>
		public bool MaterialInfo_IsPrecut
		{
			get { return (bool)containedFields["MaterialInfo_IsPrecut"].Value; }
			set { containedFields["MaterialInfo_IsPrecut"].Value = value; }
		}

		/// <summary>
		/// Sheet count as an int that starts at -1, like the other count fields. The exceptions are
		/// HoldownAdjacentStudPlies, HoldownOppositeStudPlies and StudTieQuantity, which start at
		/// 0.
		/// </summary>
		public int NumberOfSheets
		{
			get { return (int)containedFields["NumberOfSheets"].Value; }
			set { containedFields["NumberOfSheets"].Value = value; }
		}

		/// <summary>
		/// Second material name kept apart from MaterialName, so both values can sit on one row. It
		/// defaults to an empty string.
		/// </summary>
		public string OriginalMaterialName
		{
			get { return (string)containedFields["OriginalMaterialName"].Value; }
			set { containedFields["OriginalMaterialName"].Value = value; }
		}

		/// <summary>
		/// Holdown flag, default false. The Holdown fields that follow are stored whatever this
		/// flag says.
		/// </summary>
		public bool IsHoldown
		{
			get { return (bool)containedFields["IsHoldown"].Value; }
			set { containedFields["IsHoldown"].Value = value; }
		}

		/// <summary>
		/// Holdown material text, registered with MATERIAL_HOLDOWN_BASE_MATERIAL.
		/// </summary>
		public string HoldownMaterial
		{
			get { return (string)containedFields["HoldownMaterial"].Value; }
			set { containedFields["HoldownMaterial"].Value = value; }
		}

		/// <summary>
		/// Mirrored flag for the holdown, default false.
		/// </summary>
		public bool HoldownMirrored
		{
			get { return (bool)containedFields["HoldownMirrored"].Value; }
			set { containedFields["HoldownMirrored"].Value = value; }
		}

		/// <summary>
		/// Holdown location as free text, default empty, stored without validation.
		/// </summary>
		public string HoldownLocation
		{
			get { return (string)containedFields["HoldownLocation"].Value; }
			set { containedFields["HoldownLocation"].Value = value; }
		}

		/// <summary>
		/// Vertical offset as a float, default 0.0f.
		/// </summary>
		public float HoldownVerticalOffset
		{
			get { return (float)containedFields["HoldownVerticalOffset"].Value; }
			set { containedFields["HoldownVerticalOffset"].Value = value; }
		}

		/// <summary>
		/// Minimum clearance as a float, default 0.0f.
		/// </summary>
		public float HoldownMinimumClearance
		{
			get { return (float)containedFields["HoldownMinimumClearance"].Value; }
			set { containedFields["HoldownMinimumClearance"].Value = value; }
		}

		/// <summary>
		/// Marks whether adjacent studs are placed, default false. HoldownAdjacentStudPlies and
		/// HoldownAdjacentStudMaterial are stored independently of it.
		/// </summary>
		public bool HoldownPlaceAdjacentStuds
		{
			get { return (bool)containedFields["HoldownPlaceAdjacentStuds"].Value; }
			set { containedFields["HoldownPlaceAdjacentStuds"].Value = value; }
		}

		/// <summary>
		/// Adjacent stud plies as an int with a registered default of 0, unlike BeamPlies, which
		/// starts at -1.
		/// </summary>
		public int HoldownAdjacentStudPlies
		{
			get { return (int)containedFields["HoldownAdjacentStudPlies"].Value; }
			set { containedFields["HoldownAdjacentStudPlies"].Value = value; }
		}

		/// <summary>
		/// Adjacent stud material text, default empty.
		/// </summary>
		public string HoldownAdjacentStudMaterial
		{
			get { return (string)containedFields["HoldownAdjacentStudMaterial"].Value; }
			set { containedFields["HoldownAdjacentStudMaterial"].Value = value; }
		}

		/// <summary>
		/// Marks whether opposite studs are placed, default false. HoldownOppositeStudPlies is
		/// stored whatever this flag says.
		/// </summary>
		public bool HoldownPlaceOppositeStuds
		{
			get { return (bool)containedFields["HoldownPlaceOppositeStuds"].Value; }
			set { containedFields["HoldownPlaceOppositeStuds"].Value = value; }
		}

		/// <summary>
		/// Opposite stud plies as an int, default 0.
		/// </summary>
		public int HoldownOppositeStudPlies
		{
			get { return (int)containedFields["HoldownOppositeStudPlies"].Value; }
			set { containedFields["HoldownOppositeStudPlies"].Value = value; }
		}

		/// <summary>
		/// Per-piece holdown price, float, default 0.0f, registered with the HOLDOWN_PIECECOSTPRICE
		/// column header ID.
		/// </summary>
		public float HoldownPieceCostPrice
		{
			get { return (float)containedFields["HoldownPieceCostPrice"].Value; }
			set { containedFields["HoldownPieceCostPrice"].Value = value; }
		}

		/// <summary>
		/// Shear panel flag, default false. The Shear text fields below are separate entries that
		/// keep their values whatever it says.
		/// </summary>
		public bool IsShearPanelMember
		{
			get { return (bool)containedFields["IsShearPanelMember"].Value; }
			set { containedFields["IsShearPanelMember"].Value = value; }
		}

		/// <summary>
		/// Shear component type as text, default empty.
		/// </summary>
		public string ShearComponentType
		{
			get { return (string)containedFields["ShearComponentType"].Value; }
			set { containedFields["ShearComponentType"].Value = value; }
		}

		/// <summary>
		/// Shear model text, default empty.
		/// </summary>
		public string ShearModel
		{
			get { return (string)containedFields["ShearModel"].Value; }
			set { containedFields["ShearModel"].Value = value; }
		}

		/// <summary>
		/// Shear placement type text, default empty.
		/// </summary>
		public string ShearPlacementType
		{
			get { return (string)containedFields["ShearPlacementType"].Value; }
			set { containedFields["ShearPlacementType"].Value = value; }
		}
			
		/// <summary>
		/// Shear fabrication type text, default empty. It is separate from PortalFabricationType.
		/// </summary>
		public string ShearFabricationType
		{
			get { return (string)containedFields["ShearFabricationType"].Value;	}
			set { containedFields["ShearFabricationType"].Value = value; }
		}

		/// <summary>
		/// Shear strapping attachment text, default empty.
		/// </summary>
		public string ShearStrappingAttachment
		{
			get { return (string)containedFields["ShearStrappingAttachment"].Value; }
			set { containedFields["ShearStrappingAttachment"].Value = value; }
		}

		/// <summary>
		/// Shear strapping material text, default empty.
		/// </summary>
		public string ShearStrappingMaterial
		{
			get { return (string)containedFields["ShearStrappingMaterial"].Value; }
			set { containedFields["ShearStrappingMaterial"].Value = value; }
		}

		/// <summary>
		/// Shear cavity direction stored as text rather than an enum, so any string a caller
		/// supplies is reported as is.
		/// </summary>
		public string ShearCavityDirection
		{
			get { return (string)containedFields["ShearCavityDirection"].Value; }
			set { containedFields["ShearCavityDirection"].Value = value; }
		}

		/// <summary>
		/// Portal flag, default false. The Portal fields that follow come in Left and Right sets of
		/// matching shape, plus header fields and a label.
		/// </summary>
		public bool IsPortalMember
		{
			get { return (bool)containedFields["IsPortalMember"].Value; }
			set { containedFields["IsPortalMember"].Value = value; }
		}

		/// <summary>
		/// Portal fabrication type text, default empty.
		/// </summary>
		public string PortalFabricationType
		{
			get { return (string)containedFields["PortalFabricationType"].Value; }
			set { containedFields["PortalFabricationType"].Value = value; }
		}

		/// <summary>
		/// Portal wall side as free text, default empty.
		/// </summary>
		public string PortalWallSide
		{
			get { return (string)containedFields["PortalWallSide"].Value; }
			set { containedFields["PortalWallSide"].Value = value; }
		}

		/// <summary>
		/// Left component text. It begins the Left set, whose eight fields mirror the eight Right
		/// fields below.
		/// </summary>
		public string PortalLeftComponent
		{
			get { return (string)containedFields["PortalLeftComponent"].Value; }
			set { containedFields["PortalLeftComponent"].Value = value; }
		}

		/// <summary>
		/// Left component placement type text, default empty.
		/// </summary>
		public string PortalLeftComponentPlacementType
		{
			get { return (string)containedFields["PortalLeftComponentPlacementType"].Value; }
			set { containedFields["PortalLeftComponentPlacementType"].Value = value; }
		}

		/// <summary>
		/// Left panel model text, default empty.
		/// </summary>
		public string PortalLeftPanelModel
		{
			get { return (string)containedFields["PortalLeftPanelModel"].Value; }
			set { containedFields["PortalLeftPanelModel"].Value = value; }
		}

		/// <summary>
		/// Left panel strapping attachment text, default empty.
		/// </summary>
		public string PortalLeftPanelStrappingAttachment
		{
			get { return (string)containedFields["PortalLeftPanelStrappingAttachment"].Value; }
			set { containedFields["PortalLeftPanelStrappingAttachment"].Value = value; }
		}

		/// <summary>
		/// Left panel strapping material text, default empty.
		/// </summary>
		public string PortalLeftPanelStrappingMaterial
		{
			get { return (string)containedFields["PortalLeftPanelStrappingMaterial"].Value; }
			set { containedFields["PortalLeftPanelStrappingMaterial"].Value = value; }
		}

		/// <summary>
		/// Left post model text, default empty.
		/// </summary>
		public string PortalLeftPostModel
		{
			get { return (string)containedFields["PortalLeftPostModel"].Value; }
			set { containedFields["PortalLeftPostModel"].Value = value; }
		}

		/// <summary>
		/// Post plies stored as a float, not an int like BeamPlies. The getter's cast, the setter's
		/// type and the constructor's typeof(float) with 0.0f must change together, or the cast no
		/// longer matches the stored value.
		/// </summary>
		public float PortalLeftPostPlies
		{
			get { return (float)containedFields["PortalLeftPostPlies"].Value; }
			set { containedFields["PortalLeftPostPlies"].Value = value; }
		}

		/// <summary>
		/// Left beam pocket template name, default empty.
		/// </summary>
		public string PortalLeftBeamPocketTemplateName
		{
			get { return (string)containedFields["PortalLeftBeamPocketTemplateName"].Value; }
			set { containedFields["PortalLeftBeamPocketTemplateName"].Value = value; }
		}

		/// <summary>
		/// Left beam pocket support template name, default empty.
		/// </summary>
		public string PortalLeftBeamPocketSupportTemplateName
		{
			get { return (string)containedFields["PortalLeftBeamPocketSupportTemplateName"].Value; }
			set { containedFields["PortalLeftBeamPocketSupportTemplateName"].Value = value; }
		}

		/// <summary>
		/// Right component text, the first of the Right set.
		/// </summary>
		public string PortalRightComponent
		{
			get { return (string)containedFields["PortalRightComponent"].Value; }
			set { containedFields["PortalRightComponent"].Value = value; }
		}

		/// <summary>
		/// Right component placement type text, default empty.
		/// </summary>
		public string PortalRightComponentPlacementType
		{
			get { return (string)containedFields["PortalRightComponentPlacementType"].Value; }
			set { containedFields["PortalRightComponentPlacementType"].Value = value; }
		}

		/// <summary>
		/// Right panel model text, default empty.
		/// </summary>
		public string PortalRightPanelModel
		{
			get { return (string)containedFields["PortalRightPanelModel"].Value; }
			set { containedFields["PortalRightPanelModel"].Value = value; }
		}

		/// <summary>
		/// Right panel strapping attachment text, default empty.
		/// </summary>
		public string PortalRightPanelStrappingAttachment
		{
			get { return (string)containedFields["PortalRightPanelStrappingAttachment"].Value; }
			set { containedFields["PortalRightPanelStrappingAttachment"].Value = value; }
		}

		/// <summary>
		/// Right panel strapping material text, default empty.
		/// </summary>
		public string PortalRightPanelStrappingMaterial
		{
			get { return (string)containedFields["PortalRightPanelStrappingMaterial"].Value; }
			set { containedFields["PortalRightPanelStrappingMaterial"].Value = value; }
		}

		/// <summary>
		/// Right post model text, default empty.
		/// </summary>
		public string PortalRightPostModel
		{
			get { return (string)containedFields["PortalRightPostModel"].Value; }
			set { containedFields["PortalRightPostModel"].Value = value; }
		}

		/// <summary>
		/// Right post plies, also a float with default 0.0f, matching PortalLeftPostPlies.
		/// </summary>
		public float PortalRightPostPlies
		{
			get { return (float)containedFields["PortalRightPostPlies"].Value; }
			set { containedFields["PortalRightPostPlies"].Value = value; }
		}

		/// <summary>
		/// Right beam pocket template name, default empty.
		/// </summary>
		public string PortalRightBeamPocketTemplateName
		{
			get { return (string)containedFields["PortalRightBeamPocketTemplateName"].Value; }
			set { containedFields["PortalRightBeamPocketTemplateName"].Value = value; }
		}

		/// <summary>
		/// Right beam pocket support template name, default empty.
		/// </summary>
		public string PortalRightBeamPocketSupportTemplateName
		{
			get { return (string)containedFields["PortalRightBeamPocketSupportTemplateName"].Value; }
			set { containedFields["PortalRightBeamPocketSupportTemplateName"].Value = value; }
		}

		/// <summary>
		/// Portal header material text, default empty.
		/// </summary>
		public string PortalHeaderMaterial
		{
			get { return (string)containedFields["PortalHeaderMaterial"].Value; }
			set { containedFields["PortalHeaderMaterial"].Value = value; }
		}

		/// <summary>
		/// Header ply count stored as a float with default 0.0f, like the portal post plies.
		/// </summary>
		public float PortalHeaderMaterialPly
		{
			get { return (float)containedFields["PortalHeaderMaterialPly"].Value; }
			set { containedFields["PortalHeaderMaterialPly"].Value = value; }
		}

		/// <summary>
		/// Portal header height as a float, default 0.0f.
		/// </summary>
		public float PortalHeaderHeight
		{
			get { return (float)containedFields["PortalHeaderHeight"].Value; }
			set { containedFields["PortalHeaderHeight"].Value = value; }
		}

		/// <summary>
		/// Portal label text, default empty.
		/// </summary>
		public string PortalLabel
		{
			get { return (string)containedFields["PortalLabel"].Value; }
			set { containedFields["PortalLabel"].Value = value; }
		}

		/// <summary>
		/// Reference side text for the FTAO strip bracing group. The constructor passes
		/// REFERENCE_SIDE for both of this field's string IDs.
		/// </summary>
		public string FTAOStripBracingReferenceSide
		{
			get { return (string)containedFields["FTAOStripBracingReferenceSide"].Value; }
			set { containedFields["FTAOStripBracingReferenceSide"].Value = value; }
		}

		/// <summary>
		/// FTAO strip bracing attachment text, registered with the plain ATTACHMENT ID and
		/// FTAO_ATTACHMENT_COLUMN_HEADER.
		/// </summary>
		public string FTAOStripBracingAttachment
		{
			get { return (string)containedFields["FTAOStripBracingAttachment"].Value; }
			set { containedFields["FTAOStripBracingAttachment"].Value = value; }
		}

		/// <summary>
		/// FTAO strip bracing material text, default empty.
		/// </summary>
		public string FTAOStripBracingMaterial
		{
			get { return (string)containedFields["FTAOStripBracingMaterial"].Value; }
			set { containedFields["FTAOStripBracingMaterial"].Value = value; }
		}

		/// <summary>
		/// Applied-against text for the FTAO strip bracing group, default empty.
		/// </summary>
		public string FTAOStripBracingAppliedAgainst
		{
			get { return (string)containedFields["FTAOStripBracingAppliedAgainst"].Value; }
			set { containedFields["FTAOStripBracingAppliedAgainst"].Value = value; }
		}

		/// <summary>
		/// Stud tie flag, default false. The StudTie fields below are stored whatever it says.
		/// </summary>
		public bool IsStudTie
		{
			get { return (bool)containedFields["IsStudTie"].Value; }
			set { containedFields["IsStudTie"].Value = value; }
		}

		/// <summary>
		/// Held as a string, not a bool, so whatever text a caller supplies is reported as is; it
		/// defaults to empty.
		/// </summary>
		public string StudTieGenerateAutomatic
		{
			get { return (string)containedFields["StudTieGenerateAutomatic"].Value; }
			set { containedFields["StudTieGenerateAutomatic"].Value = value; }
		}

		/// <summary>
		/// Stud tie spacing as a float, default 0.0f. StudTieQuantity is not computed from it here.
		/// </summary>
		public float StudTieSpacing
		{
			get { return (float)containedFields["StudTieSpacing"].Value; }
			set { containedFields["StudTieSpacing"].Value = value; }
		}

		/// <summary>
		/// Stud tie material text, default empty.
		/// </summary>
		public string StudTieMaterial
		{
			get { return (string)containedFields["StudTieMaterial"].Value; }
			set { containedFields["StudTieMaterial"].Value = value; }
		}

		/// <summary>
		/// Stud tie count as an int that starts at 0, unlike the -1 start of SheathingQuantity and
		/// the other count fields.
		/// </summary>
		public int StudTieQuantity
		{
			get { return (int)containedFields["StudTieQuantity"].Value; }
			set { containedFields["StudTieQuantity"].Value = value; }
		}

		/// <summary>
		/// Stud tie attachment text, default empty.
		/// </summary>
		public string StudTieAttachment
		{
			get { return (string)containedFields["StudTieAttachment"].Value; }
			set { containedFields["StudTieAttachment"].Value = value; }
		}

		/// <summary>
		/// Stud tie elevation location text, default empty.
		/// </summary>
		public string StudTieElevationLocation
		{
			get { return (string)containedFields["StudTieElevationLocation"].Value; }
			set { containedFields["StudTieElevationLocation"].Value = value; }
		}

		/// <summary>
		/// Per-piece stud tie price, float, default 0.0f.
		/// </summary>
		public float StudTiePieceCostPrice
		{
			get { return (float)containedFields["StudTiePieceCostPrice"].Value; }
			set { containedFields["StudTiePieceCostPrice"].Value = value; }
		}
		
		/// <summary>
		/// Receptacle part code text, registered with MF_PART_CODE.
		/// </summary>
		public string ReceptacleInfo_PartCode
		{
			get { return (string)containedFields["ReceptacleInfo_PartCode"].Value; }
			set { containedFields["ReceptacleInfo_PartCode"].Value = value; }
		}

		/// <summary>
		/// Receptacle attachment text, default empty.
		/// </summary>
		public string ReceptacleInfo_Attachment
		{
			get { return (string)containedFields["ReceptacleInfo_Attachment"].Value; }
			set { containedFields["ReceptacleInfo_Attachment"].Value = value; }
		}

		/// <summary>
		/// Receptacle flag, default false. It is declared among the ReceptacleInfo_ fields and
		/// registered and copied at the same position.
		/// </summary>
		public bool IsReceptacle
		{
			get { return (bool)containedFields["IsReceptacle"].Value; }
			set { containedFields["IsReceptacle"].Value = value; }
		}

		/// <summary>
		/// Receptacle part type name, registered with MF_PART_TYPE.
		/// ReceptacleInfo_PartTypeDisplayName is kept as a separate key.
		/// </summary>
		public string ReceptacleInfo_PartTypeName
		{
			get { return (string)containedFields["ReceptacleInfo_PartTypeName"].Value; }
			set { containedFields["ReceptacleInfo_PartTypeName"].Value = value; }
		}

		/// <summary>
		/// Display form of the part type, default empty. It is not derived from
		/// ReceptacleInfo_PartTypeName here.
		/// </summary>
		public string ReceptacleInfo_PartTypeDisplayName
		{
			get { return (string)containedFields["ReceptacleInfo_PartTypeDisplayName"].Value; }
			set { containedFields["ReceptacleInfo_PartTypeDisplayName"].Value = value; }
		}

		/// <summary>
		/// Receptacle material text, registered with the plain MATERIAL ID.
		/// </summary>
		public string ReceptacleInfo_Material
		{
			get { return (string)containedFields["ReceptacleInfo_Material"].Value; }
			set { containedFields["ReceptacleInfo_Material"].Value = value; }
		}

		/// <summary>
		/// Flag to shift the receptacle to the nearest member, default false.
		/// ReceptacleInfo_ShiftTolerance is stored whether or not this flag is set.
		/// </summary>
		public bool ReceptacleInfo_ShiftToNearestMember
		{
			get { return (bool)containedFields["ReceptacleInfo_ShiftToNearestMember"].Value; }
			set { containedFields["ReceptacleInfo_ShiftToNearestMember"].Value = value; }
		}

		/// <summary>
		/// Shift tolerance as a float, default 0.0f.
		/// </summary>
		public float ReceptacleInfo_ShiftTolerance
		{
			get { return (float)containedFields["ReceptacleInfo_ShiftTolerance"].Value; }
			set { containedFields["ReceptacleInfo_ShiftTolerance"].Value = value; }
		}

		/// <summary>
		/// Corner filler scheme text, default empty.
		/// </summary>
		public string CornerFillerCurrentScheme
		{
			get { return (string)containedFields["CornerFillerCurrentScheme"].Value; }
			set { containedFields["CornerFillerCurrentScheme"].Value = value; }
		}

		/// <summary>
		/// Corner filler material text, default empty.
		/// </summary>
		public string CornerFillerMaterial
		{
			get { return (string)containedFields["CornerFillerMaterial"].Value; }
			set { containedFields["CornerFillerMaterial"].Value = value; }
		}

		/// <summary>
		/// Corner filler top height as a float, default 0.0f. Its string ID is referenced exactly
		/// as the constructor spells it.
		/// </summary>
		public float CornerFillerTopHeight
		{
			get { return (float)containedFields["CornerFillerTopHeight"].Value; }
			set { containedFields["CornerFillerTopHeight"].Value = value; }
		}

		/// <summary>
		/// Corner filler bottom height as a float, default 0.0f, stored independently of the top
		/// height.
		/// </summary>
		public float CornerFillerBottomHeight
		{
			get { return (float)containedFields["CornerFillerBottomHeight"].Value; }
			set { containedFields["CornerFillerBottomHeight"].Value = value; }
		}

		/// <summary>
		/// Corner filler label text and the last field in the class, default empty.
		/// </summary>
		public string CornerFillerLabel
		{
			get { return (string)containedFields["CornerFillerLabel"].Value; }
			set { containedFields["CornerFillerLabel"].Value = value; }
		}

		#endregion

		/// <summary>
		/// Registers every field the properties use before any of them can be read. Each call
		/// passes the key, a ReportStrings ID, a column header ID, the CLR type and the starting
		/// value, and the keys are added once each, in the order the properties are declared.
		/// </summary>
		public MaterialRow()
		{
			// In every registration here the first argument repeats the collection key. Keeping
			// the two strings equal keeps the lookup key and the field's own name in step.
			containedFields.Add("JobName", new DataSetInternalField("JobName", ReportingStrings.ReportStrings.ID.JOBNAME, ReportingStrings.ReportStrings.ID.JOB_NAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportingStrings.ReportStrings.ID.BUNDLENAME, ReportingStrings.ReportStrings.ID.BUNDLE_NAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportingStrings.ReportStrings.ID.MFBASEUNIT, ReportingStrings.ReportStrings.ID.BASEUNITS_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportingStrings.ReportStrings.ID.MFREFUNIT, ReportingStrings.ReportStrings.ID.REFUNITS_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ContainedLevel", new DataSetInternalField("ContainedLevel", ReportingStrings.ReportStrings.ID.BUILDINGLEVEL, ReportingStrings.ReportStrings.ID.CONTAINEDLEVEL_COLUMN_HEADER, typeof(string), string.Empty));
			// Boolean fields register false as their starting value, so every flag on a fresh row
			// reads false.
			containedFields.Add("IsWoodWallMember", new DataSetInternalField("IsWoodWallMember", ReportingStrings.ReportStrings.ID.WOODWALLSECTION, ReportingStrings.ReportStrings.ID.ISWOODWALLMEMBER_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("IsSheathing", new DataSetInternalField("IsSheathing", ReportingStrings.ReportStrings.ID.ISSHEATHING, ReportingStrings.ReportStrings.ID.ISSHEATHING_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("IsStripBracing", new DataSetInternalField("IsStripBracing", ReportingStrings.ReportStrings.ID.ISSTRIPBRACING, ReportingStrings.ReportStrings.ID.ISSTRIPBRACING_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("IsBeam", new DataSetInternalField("IsBeam", ReportingStrings.ReportStrings.ID.ISBEAM, ReportingStrings.ReportStrings.ID.ISBEAM_COLUMN_HEADER, typeof(bool), false));
			// Float fields register the literal 0.0f, which matches the float cast in their
			// getters from the first read.
			containedFields.Add("Length", new DataSetInternalField("Length", ReportingStrings.ReportStrings.ID.LENGTH, ReportingStrings.ReportStrings.ID.LENGTH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("BoardFootageActualLength", new DataSetInternalField("BoardFootageActualLength", ReportingStrings.ReportStrings.ID.BF_ACTUAL_LENGTH, ReportingStrings.ReportStrings.ID.BOARDFOOTAGEACTUALLENGTH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("BoardFootage", new DataSetInternalField("BoardFootage", ReportingStrings.ReportStrings.ID.BF_ROUNDED_LENGTH, ReportingStrings.ReportStrings.ID.BOARDFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			// String fields register string.Empty, so their getters return a non-null string even
			// before a setter runs.
			containedFields.Add("PricingMethod", new DataSetInternalField("PricingMethod", ReportingStrings.ReportStrings.ID.MATERIAL_PRICING_METHOD, ReportingStrings.ReportStrings.ID.PRICINGMETHOD_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PricePerCostMethod", new DataSetInternalField("PricePerCostMethod", ReportingStrings.ReportStrings.ID.PRICEPERCOSTMETHOD, ReportingStrings.ReportStrings.ID.PRICEPERCOSTMETHOD_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("PriceEach", new DataSetInternalField("PriceEach", ReportingStrings.ReportStrings.ID.PRICEEACH, ReportingStrings.ReportStrings.ID.PRICEEACH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("MaterialName", new DataSetInternalField("MaterialName", ReportingStrings.ReportStrings.ID.MF_BASE_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("BeamLabel", new DataSetInternalField("BeamLabel", ReportingStrings.ReportStrings.ID.MF_BEAM, ReportingStrings.ReportStrings.ID.NAME_COLUMN_HEADER, typeof(string), string.Empty));
			// BeamPlies starts at -1. The other int fields registered with -1 are
			// SheathingQuantity, LooseTotalQuantity, FastenerCosting_Quantity and NumberOfSheets.
			containedFields.Add("BeamPlies", new DataSetInternalField("BeamPlies", ReportingStrings.ReportStrings.ID.MF_BEAM_PLIES, ReportingStrings.ReportStrings.ID.BEAMPLIES_COLUMN_HEADER, typeof(int), -1));
			containedFields.Add("SheathingBoardFootage", new DataSetInternalField("SheathingBoardFootage", ReportingStrings.ReportStrings.ID.MATERIAL_SHEATHING_BF, ReportingStrings.ReportStrings.ID.SHEATHINGBOARDFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("SheathingSqFootage", new DataSetInternalField("SheathingSqFootage", ReportingStrings.ReportStrings.ID.SHEATHINGSQFOOTAGE, ReportingStrings.ReportStrings.ID.SHEATHINGSQFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("SheathingQuantity", new DataSetInternalField("SheathingQuantity", ReportingStrings.ReportStrings.ID.MATERIAL_SHEATHING_QUANTITY, ReportingStrings.ReportStrings.ID.SHEATHINGQUANTITY_COLUMN_HEADER, typeof(int), -1));
			containedFields.Add("SheathingTotalCost", new DataSetInternalField("SheathingTotalCost", ReportingStrings.ReportStrings.ID.MATERIAL_SHEATHING_TOTAL_COST, ReportingStrings.ReportStrings.ID.SHEATHINGTOTALCOST_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LinearFootage", new DataSetInternalField("LinearFootage", ReportingStrings.ReportStrings.ID.MF_LINEAR_FEET, ReportingStrings.ReportStrings.ID.LINEARFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportingStrings.ReportStrings.ID.BUNDLEUNIQUEID, ReportingStrings.ReportStrings.ID.BUNDLEUNIQUEID_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("LooseMaterialName", new DataSetInternalField("LooseMaterialName", ReportingStrings.ReportStrings.ID.MF_ENTITY_REFERENCE, ReportingStrings.ReportStrings.ID.LOOSEMATERIALNAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("LooseEntityName", new DataSetInternalField("LooseEntityName", ReportingStrings.ReportStrings.ID.MF_ENTITY_NAME, ReportingStrings.ReportStrings.ID.LOOSEENTITYNAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("LooseTotalQuantity", new DataSetInternalField("LooseTotalQuantity", ReportingStrings.ReportStrings.ID.MF_LOOSEMATERIAL_TOTAL_QUANTITY, ReportingStrings.ReportStrings.ID.LOOSETOTALQUANTITY_COLUMN_HEADER, typeof(int), -1));
			containedFields.Add("LooseStockLength", new DataSetInternalField("LooseStockLength", ReportingStrings.ReportStrings.ID.MF_STOCK_LENGTH, ReportingStrings.ReportStrings.ID.LOOSESTOCKLENGTH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseLinearFootage", new DataSetInternalField("LooseLinearFootage", ReportingStrings.ReportStrings.ID.MF_LINEAR_FEET_OR_SQ_FEET, ReportingStrings.ReportStrings.ID.LOOSELINEARFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseBoardFootage", new DataSetInternalField("LooseBoardFootage", ReportingStrings.ReportStrings.ID.MF_BOARD_FEET_LINEAR_FEET, ReportingStrings.ReportStrings.ID.LOOSEBOARDFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LoosePriceEach", new DataSetInternalField("LoosePriceEach", ReportingStrings.ReportStrings.ID.MF_LOOSEMATERIAL_PRICING_METHOD_PIECE, ReportingStrings.ReportStrings.ID.LOOSEPRICEEACH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseUnitPrice", new DataSetInternalField("LooseUnitPrice", ReportingStrings.ReportStrings.ID.MF_LOOSEMATERIAL_TOTAL_UNIT_PRICE, ReportingStrings.ReportStrings.ID.LOOSEUNITPRICE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseCostingMethod", new DataSetInternalField("LooseCostingMethod", ReportingStrings.ReportStrings.ID.MF_COSTING_METHOD, ReportingStrings.ReportStrings.ID.LOOSECOSTINGMETHOD_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("LooseTotalCost", new DataSetInternalField("LooseTotalCost", ReportingStrings.ReportStrings.ID.MF_LOOSEMATERIAL_TOTAL_COST, ReportingStrings.ReportStrings.ID.LOOSETOTALCOST_COLUMN_HEADER, typeof(float), 0.0f));
			// The loose-info flag is registered after the loose cost fields and before the
			// fastener costing group, the same position it holds among the properties.
			containedFields.Add("RowContainsLooseInfo", new DataSetInternalField("RowContainsLooseInfo", ReportingStrings.ReportStrings.ID.MF_LOOSEMATERIAL_FILTER_ALL_LOOSE_MATERIAL, ReportingStrings.ReportStrings.ID.ROWCONTAINSLOOSEINFO_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("FastenerCosting_Quantity", new DataSetInternalField("FastenerCosting_Quantity", ReportingStrings.ReportStrings.ID.MF_FASTENER_QUANTITY, ReportingStrings.ReportStrings.ID.QUANTITY_COLUMN_HEADER, typeof(int), -1));
			containedFields.Add("FastenerCosting_MaterialName", new DataSetInternalField("FastenerCosting_MaterialName", ReportingStrings.ReportStrings.ID.MF_FASTENER, ReportingStrings.ReportStrings.ID.FASTENERCOSTING_MATERIALNAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("FastenerCosting_IsLooseFasteners", new DataSetInternalField("FastenerCosting_IsLooseFasteners", ReportingStrings.ReportStrings.ID.LOOSE_FASTENER, ReportingStrings.ReportStrings.ID.FASTENERCOSTING_ISLOOSEFASTENERS_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("FastenerCosting_PriceEach", new DataSetInternalField("FastenerCosting_PriceEach", ReportingStrings.ReportStrings.ID.MF_PRICE_EACH, ReportingStrings.ReportStrings.ID.FASTENERCOSTING_IPRICEEACH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("RowContainsSheathingFastenerCostingInfo", new DataSetInternalField("RowContainsSheathingFastenerCostingInfo", ReportingStrings.ReportStrings.ID.MATERIAL_SHEATHING_FASTENERS, ReportingStrings.ReportStrings.ID.ROWISFASTENERCOSTING_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("LooseActualLinearFootage", new DataSetInternalField("LooseActualLinearFootage", ReportingStrings.ReportStrings.ID.MF_LINFT_OR_SQ_FT_TOTAL, ReportingStrings.ReportStrings.ID.LOOSEACTUALLINEARFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseActualBoardFootage", new DataSetInternalField("LooseActualBoardFootage", ReportingStrings.ReportStrings.ID.MF_BRDFT_OR_LINFT_TOTAL, ReportingStrings.ReportStrings.ID.LOOSEACTUALBOARDFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseSheathingBoardFootage", new DataSetInternalField("LooseSheathingBoardFootage", ReportingStrings.ReportStrings.ID.LOOSESHEATHINGBOARDFOOTAGE, ReportingStrings.ReportStrings.ID.LOOSESHEATHINGBOARDFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseSheathingSqFootage", new DataSetInternalField("LooseSheathingSqFootage", ReportingStrings.ReportStrings.ID.MF_SQUARE_FEET, ReportingStrings.ReportStrings.ID.LOOSESHEATHINGSQFOOTAGE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("LooseIsSheathing", new DataSetInternalField("LooseIsSheathing", ReportingStrings.ReportStrings.ID.MF_SHEATHING, ReportingStrings.ReportStrings.ID.LOOSEISSHEATHING_COLUMN_HEADER, typeof(bool), false));
			// The material ID is registered as typeof(Guid) with a Guid value, so the getter's
			// Guid cast matches from the start.
			containedFields.Add("MaterialInfo_MaterialID", new DataSetInternalField("MaterialInfo_MaterialID", ReportingStrings.ReportStrings.ID.MATERIAL_ID, ReportingStrings.ReportStrings.ID.MATERIAL_ID_COLUMN_HEADER, typeof(Guid), Guid.Empty));
			containedFields.Add("MaterialInfo_StockLength", new DataSetInternalField("MaterialInfo_StockLength", ReportingStrings.ReportStrings.ID.MATERIAL_STOCK_LENGTH, ReportingStrings.ReportStrings.ID.MATERIALINFO_STOCKLENGTH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("MaterialInfo_PanelType", new DataSetInternalField("MaterialInfo_PanelType", ReportingStrings.ReportStrings.ID.MATERIAL_PANEL_TYPE, ReportingStrings.ReportStrings.ID.MATERIALINFO_PANELTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("MaterialInfo_ActualBoardLength", new DataSetInternalField("MaterialInfo_ActualBoardLength", ReportingStrings.ReportStrings.ID.MATERIAL_ACTUAL_BOARD_LENGTH, ReportingStrings.ReportStrings.ID.MATERIALINFO_ACTUALBOARDLENGTH_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("MaterialInfo_IsPrecut", new DataSetInternalField("MaterialInfo_IsPrecut", ReportingStrings.ReportStrings.ID.MATERIALINFO_ISPRECUT, ReportingStrings.ReportStrings.ID.MATERIALINFO_ISPRECUT_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("NumberOfSheets", new DataSetInternalField("NumberOfSheets", ReportingStrings.ReportStrings.ID.NUMBER_OF_SHEETS, ReportingStrings.ReportStrings.ID.NUMBER_OF_SHEETS_COLUMN_HEADER, typeof(int), -1));
			containedFields.Add("OriginalMaterialName", new DataSetInternalField("OriginalMaterialName", ReportingStrings.ReportStrings.ID.MATERIAL_ORIGINAL_MATERIAL_NAME, ReportingStrings.ReportStrings.ID.ORIGINALMATERIALNAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("IsHoldown", new DataSetInternalField("IsHoldown", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_IS_HOLDOWN, ReportingStrings.ReportStrings.ID.MATERIAL_ISHOLDOWN_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("HoldownMaterial", new DataSetInternalField("HoldownMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_BASE_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("HoldownMirrored", new DataSetInternalField("HoldownMirrored", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_MIRRORED, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNMIRRORED_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("HoldownLocation", new DataSetInternalField("HoldownLocation", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_LOCATION, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNLOCATION_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("HoldownVerticalOffset", new DataSetInternalField("HoldownVerticalOffset", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_VERTICAL_OFFSET, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNVERTICALOFFSET_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("HoldownMinimumClearance", new DataSetInternalField("HoldownMinimumClearance", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_MINIMUM_CLEARANCE, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNMINIMUMCLEARANCE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("HoldownPlaceAdjacentStuds", new DataSetInternalField("HoldownPlaceAdjacentStuds", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_PLACE_ADJ_STUDS, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNPLACEADJACENTSTUDS_COLUMN_HEADER, typeof(bool), false));
			// The holdown stud ply counts start at 0, not -1 as BeamPlies does; StudTieQuantity
			// also starts at 0.
			containedFields.Add("HoldownAdjacentStudPlies", new DataSetInternalField("HoldownAdjacentStudPlies", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_ADJ_STUDS_PLIES, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNADJACENTSTUDPLIES_COLUMN_HEADER, typeof(int), 0));
			containedFields.Add("HoldownAdjacentStudMaterial", new DataSetInternalField("HoldownAdjacentStudMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_ADJ_STUDS_BASE_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNADJACENTSTUDMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("HoldownPlaceOppositeStuds", new DataSetInternalField("HoldownPlaceOppositeStuds", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_PLACE_OPP_STUDS, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNPLACEOPPOSITESTUDS_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("HoldownOppositeStudPlies", new DataSetInternalField("HoldownOppositeStudPlies", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_OPP_STUDS_PLIES, ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWNOPPOSITESTUDPLIES_COLUMN_HEADER, typeof(int), 0));
			containedFields.Add("HoldownPieceCostPrice", new DataSetInternalField("HoldownPieceCostPrice", ReportingStrings.ReportStrings.ID.MATERIAL_HOLDOWN_PIECE_COST_PRICE, ReportingStrings.ReportStrings.ID.HOLDOWN_PIECECOSTPRICE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("IsShearPanelMember", new DataSetInternalField("IsShearPanelMember", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_IS_SHEAR_PANEL_MEMBER, ReportingStrings.ReportStrings.ID.MATERIAL_ISSHEARPANELMEMBER_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("ShearComponentType", new DataSetInternalField("ShearComponentType", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_COMPONENT_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARCOMPONENTTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ShearModel", new DataSetInternalField("ShearModel", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_MODEL, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARMODEL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ShearPlacementType", new DataSetInternalField("ShearPlacementType", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_PLACEMENT_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARPLACEMENTTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ShearFabricationType", new DataSetInternalField("ShearFabricationType", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_FABRICATION_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARFABRICATIONTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ShearStrappingAttachment", new DataSetInternalField("ShearStrappingAttachment", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_STRAPPING_ATTACHMENT, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARSTRAPPINGATTACHMENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ShearStrappingMaterial", new DataSetInternalField("ShearStrappingMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_STRAPPING_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARSTRAPPINGMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ShearCavityDirection", new DataSetInternalField("ShearCavityDirection", ReportingStrings.ReportStrings.ID.MATERIAL_SHEAR_CAVITY_DIRECTION, ReportingStrings.ReportStrings.ID.MATERIAL_SHEARCAVITYDIRECTION_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("IsPortalMember", new DataSetInternalField("IsPortalMember", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_IS_PORTAL_MEMBER, ReportingStrings.ReportStrings.ID.MATERIAL_ISPORTALMEMBER_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("PortalFabricationType", new DataSetInternalField("PortalFabricationType", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_FABRICATION_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALFABRICATIONTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalWallSide", new DataSetInternalField("PortalWallSide", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_WALL_SIDE, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALWALLSIDE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftComponent", new DataSetInternalField("PortalLeftComponent", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_COMPONENT, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTCOMPONENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftComponentPlacementType", new DataSetInternalField("PortalLeftComponentPlacementType", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_COMPONENT_PLACEMENT_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTCOMPONENTPLACEMENTTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPanelModel", new DataSetInternalField("PortalLeftPanelModel", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_PANEL_MODEL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTPANELMODEL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPanelStrappingAttachment", new DataSetInternalField("PortalLeftPanelStrappingAttachment", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_PANEL_STRAPPING_ATTACHMENT, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTPANELSTRAPPINGATTACHMENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPanelStrappingMaterial", new DataSetInternalField("PortalLeftPanelStrappingMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_PANEL_STRAPPING_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTPANELSTRAPPINGMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftPostModel", new DataSetInternalField("PortalLeftPostModel", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_POST_MODEL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTPOSTMODEL_COLUMN_HEADER, typeof(string), string.Empty));
			// Post plies are registered as a float with 0.0f, matching their float properties,
			// even though BeamPlies is registered as an int.
			containedFields.Add("PortalLeftPostPlies", new DataSetInternalField("PortalLeftPostPlies", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_POST_PLIES, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTPOSTPLIES_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("PortalLeftBeamPocketTemplateName", new DataSetInternalField("PortalLeftBeamPocketTemplateName", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_BEAM_POCKET_TEMPLATE_NAME, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTBEAMPOCKETTEMPLATENAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalLeftBeamPocketSupportTemplateName", new DataSetInternalField("PortalLeftBeamPocketSupportTemplateName", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LEFT_POCKET_SUPPORT_TEMPLATE_NAME, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLEFTPOCKETSUPPORTTEMPLATENAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightComponent", new DataSetInternalField("PortalRightComponent", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_COMPONENT, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTCOMPONENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightComponentPlacementType", new DataSetInternalField("PortalRightComponentPlacementType", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_COMPONENT_PLACEMENT_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTCOMPONENTPLACEMENTTYPE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightPanelModel", new DataSetInternalField("PortalRightPanelModel", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_PANEL_MODEL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTPANELMODEL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightPanelStrappingAttachment", new DataSetInternalField("PortalRightPanelStrappingAttachment", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_PANEL_STRAPPING_ATTACHMENT, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTPANELSTRAPPINGATTACHMENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightPanelStrappingMaterial", new DataSetInternalField("PortalRightPanelStrappingMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_PANEL_STRAPPING_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTPANELSTRAPPINGMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightPostModel", new DataSetInternalField("PortalRightPostModel", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_POST_MODEL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTPOSTMODEL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightPostPlies", new DataSetInternalField("PortalRightPostPlies", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_POST_PLIES, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTPOSTPLIES_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("PortalRightBeamPocketTemplateName", new DataSetInternalField("PortalRightBeamPocketTemplateName", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_BEAM_POCKET_TEMPLATE_NAME, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTBEAMPOCKETTEMPLATENAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalRightBeamPocketSupportTemplateName", new DataSetInternalField("PortalRightBeamPocketSupportTemplateName", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_RIGHT_POCKET_SUPPORT_TEMPLATE_NAME, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALRIGHTBEAMPOCKETSUPPORTTEMPLATENAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalHeaderMaterial", new DataSetInternalField("PortalHeaderMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_HEADER_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALHEADERMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("PortalHeaderMaterialPly", new DataSetInternalField("PortalHeaderMaterialPly", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_HEADER_MATERIAL_PLY, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALHEADERMATERIALPLY_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("PortalHeaderHeight", new DataSetInternalField("PortalHeaderHeight", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_HEADER_HEIGHT, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALHEADERHEIGHT_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("PortalLabel", new DataSetInternalField("PortalLabel", ReportingStrings.ReportStrings.ID.MATERIAL_PORTAL_LABEL, ReportingStrings.ReportStrings.ID.MATERIAL_PORTALLABEL_COLUMN_HEADER, typeof(string), string.Empty));
			// This registration reuses REFERENCE_SIDE in both string ID positions, whereas most
			// fields pass a separate _COLUMN_HEADER ID in the second.
			containedFields.Add("FTAOStripBracingReferenceSide", new DataSetInternalField("FTAOStripBracingReferenceSide", ReportingStrings.ReportStrings.ID.REFERENCE_SIDE, ReportingStrings.ReportStrings.ID.REFERENCE_SIDE, typeof(string), string.Empty));
			containedFields.Add("FTAOStripBracingAttachment", new DataSetInternalField("FTAOStripBracingAttachment", ReportingStrings.ReportStrings.ID.ATTACHMENT, ReportingStrings.ReportStrings.ID.FTAO_ATTACHMENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("FTAOStripBracingMaterial", new DataSetInternalField("FTAOStripBracingMaterial", ReportingStrings.ReportStrings.ID.MF_FTAO_MATERIAL, ReportingStrings.ReportStrings.ID.FTAO_MATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("FTAOStripBracingAppliedAgainst", new DataSetInternalField("FTAOStripBracingAppliedAgainst", ReportingStrings.ReportStrings.ID.APPLIED_AGAINST, ReportingStrings.ReportStrings.ID.APPLIED_AGAINST_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("IsStudTie", new DataSetInternalField("IsStudTie", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_IS_STUD_TIE, ReportingStrings.ReportStrings.ID.MATERIAL_ISSTUDTIE_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("StudTieGenerateAutomatic", new DataSetInternalField("StudTieGenerateAutomatic", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_GENERATE_AUTOMATIC, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIEGENERATEAUTOMATIC_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("StudTieSpacing", new DataSetInternalField("StudTieSpacing", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_SPACING, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIESPACING_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("StudTieMaterial", new DataSetInternalField("StudTieMaterial", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_BASE_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIEMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("StudTieQuantity", new DataSetInternalField("StudTieQuantity", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_QUANTITY, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIEQUANTITY_COLUMN_HEADER, typeof(int), 0));
			containedFields.Add("StudTieAttachment", new DataSetInternalField("StudTieAttachment", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_ATTACHMENT, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIEATTACHMENT_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("StudTieElevationLocation", new DataSetInternalField("StudTieElevationLocation", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_ELEVATION_LOCATION, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIEELEVATIONLOCATION_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("StudTiePieceCostPrice", new DataSetInternalField("StudTiePieceCostPrice", ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIE_PIECE_COST_PRICE, ReportingStrings.ReportStrings.ID.MATERIAL_STUDTIEPIECECOSTPRICE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("ReceptacleInfo_PartCode", new DataSetInternalField("ReceptacleInfo_PartCode", ReportingStrings.ReportStrings.ID.MF_PART_CODE, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLEPARTCODE_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_Attachment", new DataSetInternalField("ReceptacleInfo_Attachment", ReportingStrings.ReportStrings.ID.MF_RECEPTACLE_ATTACHMENT, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLEATTACHMENT_COLUMN_HEADER, typeof(string), string.Empty));
			// IsReceptacle is registered between the ReceptacleInfo_ entries, in the same position
			// it holds among the properties and in the copy constructor.
			containedFields.Add("IsReceptacle", new DataSetInternalField("IsReceptacle", ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLE_IS_RECEPTACLE, ReportingStrings.ReportStrings.ID.MATERIAL_ISRECEPTACLE_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("ReceptacleInfo_PartTypeName", new DataSetInternalField("ReceptacleInfo_PartTypeName", ReportingStrings.ReportStrings.ID.MF_PART_TYPE, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLEPARTTYPENAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_PartTypeDisplayName", new DataSetInternalField("ReceptacleInfo_PartTypeDisplayName", ReportingStrings.ReportStrings.ID.MF_PART_TYPE_DISPLAY_NAME, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLEPARTTYPEDISPLAYNAME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_Material", new DataSetInternalField("ReceptacleInfo_Material", ReportingStrings.ReportStrings.ID.MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLEMATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("ReceptacleInfo_ShiftToNearestMember", new DataSetInternalField("ReceptacleInfo_ShiftToNearestMember", ReportingStrings.ReportStrings.ID.MF_SHIFT_TO_NEAREST_MEMBER, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLESHIFTTONEARESTMEMBER_COLUMN_HEADER, typeof(bool), false));
			containedFields.Add("ReceptacleInfo_ShiftTolerance", new DataSetInternalField("ReceptacleInfo_ShiftTolerance", ReportingStrings.ReportStrings.ID.MF_SHIFT_TOLERANCE, ReportingStrings.ReportStrings.ID.MATERIAL_RECEPTACLESHIFTTOLERANCE_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("CornerFillerCurrentScheme", new DataSetInternalField("CornerFillerCurrentScheme", ReportingStrings.ReportStrings.ID.MF_CORNER_FILLER_CURRENT_SCHEME, ReportingStrings.ReportStrings.ID.MATERIAL_CORNER_FILLER_CURRENT_SCHEME_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("CornerFillerMaterial", new DataSetInternalField("CornerFillerMaterial", ReportingStrings.ReportStrings.ID.MF_CORNER_FILLER_MATERIAL, ReportingStrings.ReportStrings.ID.MATERIAL_CORNER_FILLER_MATERIAL_COLUMN_HEADER, typeof(string), string.Empty));
			containedFields.Add("CornerFillerTopHeight", new DataSetInternalField("CornerFillerTopHeight", ReportingStrings.ReportStrings.ID.MF_CORNER_FILLER_TOP_HIEGHT, ReportingStrings.ReportStrings.ID.MATERIAL_CORNER_FILLER_TOP_HEIGHT_COLUMN_HEADER, typeof(float), 0.0f));
			containedFields.Add("CornerFillerBottomHeight", new DataSetInternalField("CornerFillerBottomHeight", ReportingStrings.ReportStrings.ID.MF_CORNER_FILLER_BOTTOM_HIEGHT, ReportingStrings.ReportStrings.ID.MATERIAL_CORNER_FILLER_BOTTOM_HEIGHT_COLUMN_HEADER, typeof(float), 0.0f));
			// The final registration; once it runs, every property declared above has an entry to
			// read and write.
			containedFields.Add("CornerFillerLabel", new DataSetInternalField("CornerFillerLabel", ReportingStrings.ReportStrings.ID.MF_CORNER_FILLER_LABEL, ReportingStrings.ReportStrings.ID.MATERIAL_CORNER_FILLER_LABEL_COLUMN_HEADER, typeof(string), string.Empty));
		}

		/// <summary>
		/// Builds a row holding the same values as rowToCopy. The : this() call runs first so every
		/// key exists before the setters write to it. Each value passes from the source getter to
		/// the target setter, so strings end up shared (they are immutable) while numbers, flags
		/// and the Guid are copied as values. rowToCopy is dereferenced without a null check.
		/// </summary>
		public MaterialRow(MaterialRow rowToCopy) : this()
		{
			// The copies follow the constructor's registration order. A field added to the class
			// but missing from this list keeps its registered default in the copy; for example, a
			// new int field registered with -1 reads -1 on the copy even when the source holds 5.
			this.JobName = rowToCopy.JobName;
			this.BundleName = rowToCopy.BundleName;
			this.MFBaseUnit = rowToCopy.MFBaseUnit;
			this.MFRefUnit = rowToCopy.MFRefUnit;
			this.ContainedLevel = rowToCopy.ContainedLevel;
			this.IsWoodWallMember = rowToCopy.IsWoodWallMember;
			this.IsSheathing = rowToCopy.IsSheathing;
			this.IsStripBracing = rowToCopy.IsStripBracing;
			this.IsBeam = rowToCopy.IsBeam;
			this.Length = rowToCopy.Length;
			this.BoardFootageActualLength = rowToCopy.BoardFootageActualLength;
			this.BoardFootage = rowToCopy.BoardFootage;
			this.PricingMethod = rowToCopy.PricingMethod;
			this.PricePerCostMethod = rowToCopy.PricePerCostMethod;
			this.PriceEach = rowToCopy.PriceEach;
			this.MaterialName = rowToCopy.MaterialName;
			this.BeamLabel = rowToCopy.BeamLabel;
			// Worked case: if the source's BeamPlies is 3, the copy reads 3; if the source never
			// set it, the copy reads the same -1 default.
			this.BeamPlies = rowToCopy.BeamPlies;
			this.SheathingBoardFootage = rowToCopy.SheathingBoardFootage;
			this.SheathingSqFootage = rowToCopy.SheathingSqFootage;
			this.SheathingQuantity = rowToCopy.SheathingQuantity;
			this.SheathingTotalCost = rowToCopy.SheathingTotalCost;
			this.LinearFootage = rowToCopy.LinearFootage;
			this.BundleUniqueID = rowToCopy.BundleUniqueID;
			this.LooseMaterialName = rowToCopy.LooseMaterialName;
			this.LooseEntityName = rowToCopy.LooseEntityName;
			this.LooseTotalQuantity = rowToCopy.LooseTotalQuantity;
			this.LooseStockLength = rowToCopy.LooseStockLength;
			this.LooseLinearFootage = rowToCopy.LooseLinearFootage;
			this.LooseBoardFootage = rowToCopy.LooseBoardFootage;
			this.LoosePriceEach = rowToCopy.LoosePriceEach;
			this.LooseUnitPrice = rowToCopy.LooseUnitPrice;
			this.LooseCostingMethod = rowToCopy.LooseCostingMethod;
			this.LooseTotalCost = rowToCopy.LooseTotalCost;
			// The loose-info flag is copied explicitly; the copy does not work it out from whether
			// the Loose fields hold values.
			this.RowContainsLooseInfo = rowToCopy.RowContainsLooseInfo;
			this.FastenerCosting_Quantity = rowToCopy.FastenerCosting_Quantity;
			this.FastenerCosting_MaterialName = rowToCopy.FastenerCosting_MaterialName;
			this.FastenerCosting_IsLooseFasteners = rowToCopy.FastenerCosting_IsLooseFasteners;
			this.FastenerCosting_PriceEach = rowToCopy.FastenerCosting_PriceEach;
			this.RowContainsSheathingFastenerCostingInfo = rowToCopy.RowContainsSheathingFastenerCostingInfo;
			this.LooseActualLinearFootage = rowToCopy.LooseActualLinearFootage;
			this.LooseActualBoardFootage = rowToCopy.LooseActualBoardFootage;
			this.LooseSheathingBoardFootage = rowToCopy.LooseSheathingBoardFootage;
			this.LooseSheathingSqFootage = rowToCopy.LooseSheathingSqFootage;
			this.LooseIsSheathing = rowToCopy.LooseIsSheathing;
			// Guid is a value type, so the copy holds an equal identifier that is not affected by
			// later changes to the source.
			this.MaterialInfo_MaterialID = rowToCopy.MaterialInfo_MaterialID;
			this.MaterialInfo_StockLength = rowToCopy.MaterialInfo_StockLength;
			this.MaterialInfo_PanelType = rowToCopy.MaterialInfo_PanelType;
			this.MaterialInfo_ActualBoardLength = rowToCopy.MaterialInfo_ActualBoardLength;
			this.MaterialInfo_IsPrecut = rowToCopy.MaterialInfo_IsPrecut;
			this.NumberOfSheets = rowToCopy.NumberOfSheets;
			this.OriginalMaterialName = rowToCopy.OriginalMaterialName;
			this.IsHoldown = rowToCopy.IsHoldown;
			this.HoldownMaterial = rowToCopy.HoldownMaterial;
			this.HoldownMirrored = rowToCopy.HoldownMirrored;
			this.HoldownLocation = rowToCopy.HoldownLocation;
			this.HoldownVerticalOffset = rowToCopy.HoldownVerticalOffset;
			this.HoldownMinimumClearance = rowToCopy.HoldownMinimumClearance;
			this.HoldownPlaceAdjacentStuds = rowToCopy.HoldownPlaceAdjacentStuds;
			this.HoldownAdjacentStudPlies = rowToCopy.HoldownAdjacentStudPlies;
			this.HoldownAdjacentStudMaterial = rowToCopy.HoldownAdjacentStudMaterial;
			this.HoldownPlaceOppositeStuds = rowToCopy.HoldownPlaceOppositeStuds;
			this.HoldownOppositeStudPlies = rowToCopy.HoldownOppositeStudPlies;
			this.HoldownPieceCostPrice = rowToCopy.HoldownPieceCostPrice;
			this.IsShearPanelMember = rowToCopy.IsShearPanelMember;
			this.ShearComponentType = rowToCopy.ShearComponentType;
			this.ShearModel = rowToCopy.ShearModel;
			this.ShearPlacementType = rowToCopy.ShearPlacementType;
			this.ShearFabricationType = rowToCopy.ShearFabricationType;
			this.ShearStrappingAttachment = rowToCopy.ShearStrappingAttachment;
			this.ShearStrappingMaterial = rowToCopy.ShearStrappingMaterial;
			this.ShearCavityDirection = rowToCopy.ShearCavityDirection;
			this.IsPortalMember = rowToCopy.IsPortalMember;
			this.PortalFabricationType = rowToCopy.PortalFabricationType;
			this.PortalWallSide = rowToCopy.PortalWallSide;
			this.PortalLeftComponent = rowToCopy.PortalLeftComponent;
			this.PortalLeftComponentPlacementType = rowToCopy.PortalLeftComponentPlacementType;
			this.PortalLeftPanelModel = rowToCopy.PortalLeftPanelModel;
			this.PortalLeftPanelStrappingAttachment = rowToCopy.PortalLeftPanelStrappingAttachment;
			this.PortalLeftPanelStrappingMaterial = rowToCopy.PortalLeftPanelStrappingMaterial;
			this.PortalLeftPostModel = rowToCopy.PortalLeftPostModel;
			// Float plies copy as floats, so a fractional value such as 1.5 on the source stays
			// 1.5 on the copy.
			this.PortalLeftPostPlies = rowToCopy.PortalLeftPostPlies;
			this.PortalLeftBeamPocketTemplateName = rowToCopy.PortalLeftBeamPocketTemplateName;
			this.PortalLeftBeamPocketSupportTemplateName = rowToCopy.PortalLeftBeamPocketSupportTemplateName;
			this.PortalRightComponent = rowToCopy.PortalRightComponent;
			this.PortalRightComponentPlacementType = rowToCopy.PortalRightComponentPlacementType;
			this.PortalRightPanelModel = rowToCopy.PortalRightPanelModel;
			this.PortalRightPanelStrappingAttachment = rowToCopy.PortalRightPanelStrappingAttachment;
			this.PortalRightPanelStrappingMaterial = rowToCopy.PortalRightPanelStrappingMaterial;
			this.PortalRightPostModel = rowToCopy.PortalRightPostModel;
			this.PortalRightPostPlies = rowToCopy.PortalRightPostPlies;
			this.PortalRightBeamPocketTemplateName = rowToCopy.PortalRightBeamPocketTemplateName;
			this.PortalRightBeamPocketSupportTemplateName = rowToCopy.PortalRightBeamPocketSupportTemplateName;
			this.PortalHeaderMaterial = rowToCopy.PortalHeaderMaterial;
			this.PortalHeaderMaterialPly = rowToCopy.PortalHeaderMaterialPly;
			this.PortalHeaderHeight = rowToCopy.PortalHeaderHeight;
			this.PortalLabel = rowToCopy.PortalLabel;
			this.FTAOStripBracingReferenceSide = rowToCopy.FTAOStripBracingReferenceSide;
			this.FTAOStripBracingAttachment = rowToCopy.FTAOStripBracingAttachment;
			this.FTAOStripBracingMaterial = rowToCopy.FTAOStripBracingMaterial;
			this.FTAOStripBracingAppliedAgainst = rowToCopy.FTAOStripBracingAppliedAgainst;
			this.IsStudTie = rowToCopy.IsStudTie;
			this.StudTieGenerateAutomatic = rowToCopy.StudTieGenerateAutomatic;
			this.StudTieSpacing = rowToCopy.StudTieSpacing;
			this.StudTieMaterial = rowToCopy.StudTieMaterial;
			this.StudTieQuantity = rowToCopy.StudTieQuantity;
			this.StudTieAttachment = rowToCopy.StudTieAttachment;
			this.StudTieElevationLocation = rowToCopy.StudTieElevationLocation;
			this.StudTiePieceCostPrice = rowToCopy.StudTiePieceCostPrice;
			this.ReceptacleInfo_PartCode = rowToCopy.ReceptacleInfo_PartCode;
			this.ReceptacleInfo_Attachment = rowToCopy.ReceptacleInfo_Attachment;
			this.IsReceptacle = rowToCopy.IsReceptacle;
			this.ReceptacleInfo_PartTypeName = rowToCopy.ReceptacleInfo_PartTypeName;
			this.ReceptacleInfo_PartTypeDisplayName = rowToCopy.ReceptacleInfo_PartTypeDisplayName;
			this.ReceptacleInfo_Material = rowToCopy.ReceptacleInfo_Material;
			this.ReceptacleInfo_ShiftToNearestMember = rowToCopy.ReceptacleInfo_ShiftToNearestMember;
			this.ReceptacleInfo_ShiftTolerance = rowToCopy.ReceptacleInfo_ShiftTolerance;
			this.CornerFillerCurrentScheme = rowToCopy.CornerFillerCurrentScheme;
			this.CornerFillerMaterial = rowToCopy.CornerFillerMaterial;
			this.CornerFillerTopHeight = rowToCopy.CornerFillerTopHeight;
			this.CornerFillerBottomHeight = rowToCopy.CornerFillerBottomHeight;
			// Last assignment; each property declared above has a matching line in this list.
			this.CornerFillerLabel = rowToCopy.CornerFillerLabel;
		}
	}
}
