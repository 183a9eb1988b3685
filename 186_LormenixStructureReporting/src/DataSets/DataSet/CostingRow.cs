/*
 * Defines a report row that keeps each of its values in the base class's containedFields
 * collection under a string key, with one typed property per key. The parameterless constructor
 * registers each key once, with a new DataSetInternalField that carries the key, two ReportStrings
 * IDs, the value's Type and a default. After that, every getter reads that field's Value by the
 * same key and casts it, and every setter writes the field's Value. The copy constructor runs the
 * parameterless constructor first, so every key exists, and then assigns each property from the
 * source row. The copy therefore gets its own field objects holding the source's values.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;

#nullable enable
namespace LormeNix.Structure.Reporting.DataSets.DataSet;

/// <summary>
/// The row has no backing fields of its own; each property is a typed view over one entry in
/// containedFields. No explicit interface implementations appear, so any members the listed
/// interfaces require must be met by these public properties or by the base class. Adding a value
/// takes four edits kept in step: a property, an Add call under the same key, a default whose type
/// matches the getter's cast, and an assignment in the copy constructor.
/// </summary>
public class CostingRow : Structure.Reporting.OfsDataProvider.BaseReportingRow, Panel.Utils.IReportOnLooseMembersRow,
    Structure.Reporting.OfsDataProvider.IDataRow, Panel.Utils.IReportOnSheathingFastenerCosting,
    Panel.Utils.IReportOnMaterialInfoRow, Panel.Utils.IReportOnFTAOMemberInfo, Panel.Utils.IReportOnHoldownInfo,
    Panel.Utils.IReportOnHoldownPricingInfo, Panel.Utils.IReportOnStudTieInfo,
    Panel.Utils.IReportOnStudTiePricingInfo, Panel.Utils.IReportOnReceptacleInfo
{
    #region getter/setter
    /// <summary>
    /// Every property below follows this pattern. The getter looks its key up in containedFields
    /// and casts Value, and the setter stores into the entry under the same key. Both work only
    /// after the constructor has added that key. The literal has to match the Add key character for
    /// character, because a misspelt key still compiles and fails only when the lookup runs.
    /// </summary>
    public float WallLength
    {
        // The explicit cast expects a float under this key, which is why the registered default is
        // the float literal 0.0f rather than 0. A freshly built row reads 0 here.
        get { return (float)containedFields["WallLength"].Value; }
        // The setter changes Value on the field object the constructor registered and never
        // replaces that object. The key, string IDs and Type given at registration stay as they
        // were after any number of sets.
        set { containedFields["WallLength"].Value = value; }
    }
    /// <summary>
    /// Its two string IDs are Sft_UnitCost and Sft_PriceOrCostPerWall. The row never computes this
    /// value from WallLength or WallTotalCost, so the code filling the row sets all three
    /// separately. For example, a WallLength of 20 and a WallUnitCost of 15 still leave
    /// WallTotalCost at 0 until it is assigned.
    /// </summary>
    public float WallUnitCost
    {
        get { return (float)containedFields["WallUnitCost"].Value; }
        set { containedFields["WallUnitCost"].Value = value; }
    }
    /// <summary>
    /// Labelled from the SCEN_ string IDs rather than the Sft_ ones used by most keys. It defaults
    /// to string.Empty, so a fresh row reads an empty string, not null.
    /// </summary>
    public string BundleName
    {
        // A string cast lets a stored null through without an exception, so if a caller assigns
        // null despite the non-nullable type under #nullable enable, readers get null back rather
        // than an error.
        get { return (string)containedFields["BundleName"].Value; }
        set { containedFields["BundleName"].Value = value; }
    }
    /// <summary>
    /// Stored separately from OriginalMaterialName, LooseMaterialName, FastenerCosting_MaterialName
    /// and the holdown, stud tie and receptacle material strings. Setting one of these leaves all
    /// the others unchanged.
    /// </summary>
    public string MaterialName
    {
        get { return (string)containedFields["MaterialName"].Value; }
        set { containedFields["MaterialName"].Value = value; }
    }
    /// <summary>
    /// The five Material…Footage values are independent float entries. Nothing here derives board
    /// footage from linear footage or a nominal figure from an actual one, so each value reads 0
    /// until the caller assigns it.
    /// </summary>
    public float MaterialActLinearFootage
    {
        get { return (float)containedFields["MaterialActLinearFootage"].Value; }
        set { containedFields["MaterialActLinearFootage"].Value = value; }
    }
    public float MaterialActBoardFootage
    {
        get { return (float)containedFields["MaterialActBoardFootage"].Value; }
        set { containedFields["MaterialActBoardFootage"].Value = value; }
    }
    public float MaterialNomLinearFootage
    {
        get { return (float)containedFields["MaterialNomLinearFootage"].Value; }
        set { containedFields["MaterialNomLinearFootage"].Value = value; }
    }
    /// <summary>
    /// This key is registered with the Sft_MaterialNomBoardFeet2 IDs, while MaterialNomBoardFootage
    /// just below uses the Sft_MaterialNomBoardFeet1 IDs. The numbered labels therefore run in the
    /// opposite order to the properties.
    /// </summary>
    public float MaterialNomBoardFootageActualLength
    {
        get { return (float)containedFields["MaterialNomBoardFootageActualLength"].Value; }
        set { containedFields["MaterialNomBoardFootageActualLength"].Value = value; }
    }
    public float MaterialNomBoardFootage
    {
        get { return (float)containedFields["MaterialNomBoardFootage"].Value; }
        set { containedFields["MaterialNomBoardFootage"].Value = value; }
    }
    /// <summary>
    /// Registered with the general Sft_Cost and Sft_CostDescription IDs rather than IDs named after
    /// this property. It is one of several separate cost entries that the row does not combine.
    /// </summary>
    public float WoodWallMemMaterialCost
    {
        get { return (float)containedFields["WoodWallMemMaterialCost"].Value; }
        set { containedFields["WoodWallMemMaterialCost"].Value = value; }
    }
    /// <summary>
    /// WallTypeName, JobName and WallLevelName are plain strings that start as string.Empty. The
    /// row compares or validates none of them, so rows for the same wall agree only if the filling
    /// code writes the same text into each one.
    /// </summary>
    public string WallTypeName
    {
        get { return (string)containedFields["WallTypeName"].Value; }
        set { containedFields["WallTypeName"].Value = value; }
    }
    public string JobName
    {
        get { return (string)containedFields["JobName"].Value; }
        set { containedFields["JobName"].Value = value; }
    }
    public string WallLevelName
    {
        get { return (string)containedFields["WallLevelName"].Value; }
        set { containedFields["WallLevelName"].Value = value; }
    }
    /// <summary>
    /// Kept apart from the category costs WoodWallMemMaterialCost, SheathingCost, StripCost and
    /// LooseTotalCost. The row never sums them, so any total must be computed by whoever fills the
    /// row before assigning it here.
    /// </summary>
    public float WallTotalCost
    {
        get { return (float)containedFields["WallTotalCost"].Value; }
        set { containedFields["WallTotalCost"].Value = value; }
    }
    /// <summary>
    /// MFBaseUnit and MFRefUnit hold unit text only. No value in this row is converted between
    /// them, and both start as string.Empty.
    /// </summary>
    public string MFBaseUnit
    {
        get { return (string)containedFields["MFBaseUnit"].Value; }
        set { containedFields["MFBaseUnit"].Value = value; }
    }
    public string MFRefUnit
    {
        get { return (string)containedFields["MFRefUnit"].Value; }
        set { containedFields["MFRefUnit"].Value = value; }
    }
    /// <summary>
    /// This flag and the three Sheathing values below are independent entries. Setting the flag to
    /// false does not clear SheathingBoardFootage, SheathingArea or SheathingCost, and assigning
    /// those values does not raise the flag.
    /// </summary>
    public bool IsMaterialSheathing
    {
        get { return (bool)containedFields["IsMaterialSheathing"].Value; }
        set { containedFields["IsMaterialSheathing"].Value = value; }
    }
    public float SheathingBoardFootage
    {
        get { return (float)containedFields["SheathingBoardFootage"].Value; }
        set { containedFields["SheathingBoardFootage"].Value = value; }
    }
    public float SheathingArea
    {
        get { return (float)containedFields["SheathingArea"].Value; }
        set { containedFields["SheathingArea"].Value = value; }
    }
    public float SheathingCost
    {
        get { return (float)containedFields["SheathingCost"].Value; }
        set { containedFields["SheathingCost"].Value = value; }
    }
    /// <summary>
    /// IsMaterialWoodWallMem, IsMaterialSheathing and IsMaterialStripBracing are three separate
    /// bools that all start false. Nothing in the row keeps them mutually exclusive, so any
    /// combination of them can be true at once.
    /// </summary>
    public bool IsMaterialWoodWallMem
    {
        get { return (bool)containedFields["IsMaterialWoodWallMem"].Value; }
        set { containedFields["IsMaterialWoodWallMem"].Value = value; }
    }
    public bool IsMaterialStripBracing
    {
        get { return (bool)containedFields["IsMaterialStripBracing"].Value; }
        set { containedFields["IsMaterialStripBracing"].Value = value; }
    }
    /// <summary>
    /// StripCost and StripLength are not tied to IsMaterialStripBracing by anything in this row.
    /// Both start at 0.0f, and neither is derived from the other.
    /// </summary>
    public float StripCost
    {
        get { return (float)containedFields["StripCost"].Value; }
        set { containedFields["StripCost"].Value = value; }
    }
    public float StripLength
    {
        get { return (float)containedFields["StripLength"].Value; }
        set { containedFields["StripLength"].Value = value; }
    }
    /// <summary>
    /// Held as free text rather than as an enum, so no value is rejected on set. A fresh row reads
    /// string.Empty here.
    /// </summary>
    public string WallPricingMethod
    {
        get { return (string)containedFields["WallPricingMethod"].Value; }
        set { containedFields["WallPricingMethod"].Value = value; }
    }
    /// <summary>
    /// Typed as string, unlike MaterialInfo_MaterialID, which is a Guid. No format is checked when
    /// it is set. Its two string IDs come from the Daltato_ group.
    /// </summary>
    public string BundleUniqueID
    {
        get { return (string)containedFields["BundleUniqueID"].Value; }
        set { containedFields["BundleUniqueID"].Value = value; }
    }
    /// <summary>
    /// Registered with a default of -1, not 0, so new CostingRow().NumberOfSheets reads -1, and
    /// after NumberOfSheets = 4 it reads 4. The getter's int cast means the default has to stay an
    /// int literal.
    /// </summary>
    public int NumberOfSheets
    {
        get { return (int)containedFields["NumberOfSheets"].Value; }
        set { containedFields["NumberOfSheets"].Value = value; }
    }
    /// <summary>
    /// The Loose… entries form a block separate from the Material… entries above. Because every one
    /// has its own key, filling one block leaves the other at its defaults.
    /// </summary>
    public string LooseMaterialName
    {
        get { return (string)containedFields["LooseMaterialName"].Value; }
        set { containedFields["LooseMaterialName"].Value = value; }
    }
    public string LooseEntityName
    {
        get { return (string)containedFields["LooseEntityName"].Value; }
        set { containedFields["LooseEntityName"].Value = value; }
    }
    /// <summary>
    /// Defaults to -1, like NumberOfSheets and FastenerCosting_Quantity, whereas the holdown ply
    /// counts and StudTieQuantity default to 0. Code that treats only 0 as an empty quantity will
    /// see -1 on a row where this value was never set.
    /// </summary>
    public int LooseTotalQuantity
    {
        get { return (int)containedFields["LooseTotalQuantity"].Value; }
        set { containedFields["LooseTotalQuantity"].Value = value; }
    }
    public float LooseStockLength
    {
        get { return (float)containedFields["LooseStockLength"].Value; }
        set { containedFields["LooseStockLength"].Value = value; }
    }
    /// <summary>
    /// LooseLinearFootage is labelled with the Sft_NominalLinearFt IDs and LooseBoardFootage with
    /// the Sft_BoardFt IDs. The actual-footage pair further down uses the Sft_ActualLinearFt and
    /// Sft_ActualBoardFt IDs instead.
    /// </summary>
    public float LooseLinearFootage
    {
        get { return (float)containedFields["LooseLinearFootage"].Value; }
        set { containedFields["LooseLinearFootage"].Value = value; }
    }
    public float LooseBoardFootage
    {
        get { return (float)containedFields["LooseBoardFootage"].Value; }
        set { containedFields["LooseBoardFootage"].Value = value; }
    }
    /// <summary>
    /// LoosePriceEach and LooseUnitPrice are two distinct entries. The row does not derive
    /// LooseTotalCost from either of them together with LooseTotalQuantity. For example, a quantity
    /// of 10 at 2.5 each still leaves LooseTotalCost at 0 until that value is set.
    /// </summary>
    public float LoosePriceEach
    {
        get { return (float)containedFields["LoosePriceEach"].Value; }
        set { containedFields["LoosePriceEach"].Value = value; }
    }
    public float LooseUnitPrice
    {
        get { return (float)containedFields["LooseUnitPrice"].Value; }
        set { containedFields["LooseUnitPrice"].Value = value; }
    }
    /// <summary>
    /// Free text, like WallPricingMethod. Nothing in the row reads it to decide how LooseTotalCost
    /// is formed.
    /// </summary>
    public string LooseCostingMethod
    {
        get { return (string)containedFields["LooseCostingMethod"].Value; }
        set { containedFields["LooseCostingMethod"].Value = value; }
    }
    public float LooseTotalCost
    {
        get { return (float)containedFields["LooseTotalCost"].Value; }
        set { containedFields["LooseTotalCost"].Value = value; }
    }
    /// <summary>
    /// Starts false, and no Loose… setter changes it. A row whose Loose… values are filled still
    /// reads false here unless this flag is assigned as well.
    /// </summary>
    public bool RowContainsLooseInfo
    {
        get { return (bool)containedFields["RowContainsLooseInfo"].Value; }
        set { containedFields["RowContainsLooseInfo"].Value = value; }
    }
    /// <summary>
    /// The FastenerCosting_ entries start with a quantity of -1, an empty name, false and a price
    /// of 0.0f. None of their setters touches RowContainsSheathingFastenerCostingInfo.
    /// </summary>
    public int FastenerCosting_Quantity
    {
        get { return (int)containedFields["FastenerCosting_Quantity"].Value; }
        set { containedFields["FastenerCosting_Quantity"].Value = value; }
    }
    public string FastenerCosting_MaterialName
    {
        get { return (string)containedFields["FastenerCosting_MaterialName"].Value; }
        set { containedFields["FastenerCosting_MaterialName"].Value = value; }
    }
    /// <summary>
    /// Independent of RowContainsLooseInfo and LooseIsSheathing. Each of these bools is read and
    /// written only under its own key.
    /// </summary>
    public bool FastenerCosting_IsLooseFasteners
    {
        get { return (bool)containedFields["FastenerCosting_IsLooseFasteners"].Value; }
        set { containedFields["FastenerCosting_IsLooseFasteners"].Value = value; }
    }
    public float FastenerCosting_PriceEach
    {
        get { return (float)containedFields["FastenerCosting_PriceEach"].Value; }
        set { containedFields["FastenerCosting_PriceEach"].Value = value; }
    }
    /// <summary>
    /// Like RowContainsLooseInfo, this flag is set only when it is assigned directly. Copying or
    /// filling the FastenerCosting_ values leaves it as it was.
    /// </summary>
    public bool RowContainsSheathingFastenerCostingInfo
    {
        get { return (bool)containedFields["RowContainsSheathingFastenerCostingInfo"].Value; }
        set { containedFields["RowContainsSheathingFastenerCostingInfo"].Value = value; }
    }
    /// <summary>
    /// These two actual-footage values sit beside LooseLinearFootage and LooseBoardFootage. Nothing
    /// keeps the two pairs equal to each other or in any order.
    /// </summary>
    public float LooseActualLinearFootage
    {
        get { return (float)containedFields["LooseActualLinearFootage"].Value; }
        set { containedFields["LooseActualLinearFootage"].Value = value; }
    }
    public float LooseActualBoardFootage
    {
        get { return (float)containedFields["LooseActualBoardFootage"].Value; }
        set { containedFields["LooseActualBoardFootage"].Value = value; }
    }
    /// <summary>
    /// LooseSheathingBoardFootage and LooseSheathingSqFootage are separate from the non-loose
    /// SheathingBoardFootage and SheathingArea. Each is registered under its own key and starts at
    /// 0.0f.
    /// </summary>
    public float LooseSheathingBoardFootage
    {
        get { return (float)containedFields["LooseSheathingBoardFootage"].Value; }
        set { containedFields["LooseSheathingBoardFootage"].Value = value; }
    }
    public float LooseSheathingSqFootage
    {
        get { return (float)containedFields["LooseSheathingSqFootage"].Value; }
        set { containedFields["LooseSheathingSqFootage"].Value = value; }
    }
    /// <summary>
    /// The loose counterpart of IsMaterialSheathing, stored under its own key. Setting either of
    /// the two flags has no effect on the other.
    /// </summary>
    public bool LooseIsSheathing
    {
        get { return (bool)containedFields["LooseIsSheathing"].Value; }
        set { containedFields["LooseIsSheathing"].Value = value; }
    }
    /// <summary>
    /// The only Guid property, and it defaults to Guid.Empty. WallGUID and BundleUniqueID are
    /// strings, so comparing this value with either of them takes a conversion done outside this
    /// row.
    /// </summary>
    public Guid MaterialInfo_MaterialID
    {
        get { return (Guid)containedFields["MaterialInfo_MaterialID"].Value; }
        set { containedFields["MaterialInfo_MaterialID"].Value = value; }
    }
    /// <summary>
    /// A separate value from LooseStockLength. Both start at 0.0f, and neither is copied into the
    /// other.
    /// </summary>
    public float MaterialInfo_StockLength
    {
        get { return (float)containedFields["MaterialInfo_StockLength"].Value; }
        set { containedFields["MaterialInfo_StockLength"].Value = value; }
    }
    /// <summary>
    /// MaterialInfo_PanelType is free text that starts as string.Empty.
    /// MaterialInfo_ActualBoardLength and MaterialInfo_IsPrecut below are equally independent of
    /// it.
    /// </summary>
    public string MaterialInfo_PanelType
    {
        get { return (string)containedFields["MaterialInfo_PanelType"].Value; }
        set { containedFields["MaterialInfo_PanelType"].Value = value; }
    }
    public float MaterialInfo_ActualBoardLength
    {
        get { return (float)containedFields["MaterialInfo_ActualBoardLength"].Value; }
        set { containedFields["MaterialInfo_ActualBoardLength"].Value = value; }
    }
    public bool MaterialInfo_IsPrecut
    {
        get { return (bool)containedFields["MaterialInfo_IsPrecut"].Value; }
        set { containedFields["MaterialInfo_IsPrecut"].Value = value; }
    }
    /// <summary>
    /// Separate from LoosePriceEach, FastenerCosting_PriceEach and the two piece cost prices. Each
    /// price is stored and read only under its own key.
    /// </summary>
    public float PriceEach
    {
        get { return (float)containedFields["PriceEach"].Value; }
        set { containedFields["PriceEach"].Value = value; }
    }
    public string WallName
    {
        get { return (string)containedFields["WallName"].Value; }
        set { containedFields["WallName"].Value = value; }
    }
    /// <summary>
    /// Held as a string with no format check, and it starts as string.Empty. Assigning any text,
    /// including text that is not a GUID, is accepted.
    /// </summary>
    public string WallGUID
    {
        get { return (string)containedFields["WallGUID"].Value; }
        set { containedFields["WallGUID"].Value = value; }
    }
    /// <summary>
    /// Never filled from MaterialName or any other value in the row. A fresh row reads string.Empty
    /// here.
    /// </summary>
    public string OriginalMaterialName
    {
        get { return (string)containedFields["OriginalMaterialName"].Value; }
        set { containedFields["OriginalMaterialName"].Value = value; }
    }
    /// <summary>
    /// IsHoldown and the Holdown… values below are independent entries. Clearing the flag leaves
    /// every holdown value in place, and a fresh row has the flag false with all holdown values at
    /// their defaults.
    /// </summary>
    public bool IsHoldown
    {
        get { return (bool)containedFields["IsHoldown"].Value; }
        set { containedFields["IsHoldown"].Value = value; }
    }
    public string HoldownMaterial
    {
        get { return (string)containedFields["HoldownMaterial"].Value; }
        set { containedFields["HoldownMaterial"].Value = value; }
    }
    public bool HoldownMirrored
    {
        get { return (bool)containedFields["HoldownMirrored"].Value; }
        set { containedFields["HoldownMirrored"].Value = value; }
    }
    public string HoldownLocation
    {
        get { return (string)containedFields["HoldownLocation"].Value; }
        set { containedFields["HoldownLocation"].Value = value; }
    }
    /// <summary>
    /// HoldownVerticalOffset and HoldownMinimumClearance are floats defaulting to 0f. The setters
    /// check no range, so negative values are stored as given.
    /// </summary>
    public float HoldownVerticalOffset
    {
        get { return (float)containedFields["HoldownVerticalOffset"].Value; }
        set { containedFields["HoldownVerticalOffset"].Value = value; }
    }
    public float HoldownMinimumClearance
    {
        get { return (float)containedFields["HoldownMinimumClearance"].Value; }
        set { containedFields["HoldownMinimumClearance"].Value = value; }
    }
    /// <summary>
    /// HoldownPlaceAdjacentStuds and HoldownAdjacentStudPlies are separate entries. The ply count
    /// defaults to 0, not -1 like the quantity fields, and keeps whatever is assigned even while
    /// the flag is false.
    /// </summary>
    public bool HoldownPlaceAdjacentStuds
    {
        get { return (bool)containedFields["HoldownPlaceAdjacentStuds"].Value; }
        set { containedFields["HoldownPlaceAdjacentStuds"].Value = value; }
    }
    public int HoldownAdjacentStudPlies
    {
        get { return (int)containedFields["HoldownAdjacentStudPlies"].Value; }
        set { containedFields["HoldownAdjacentStudPlies"].Value = value; }
    }
    public string HoldownAdjacentStudMaterial
    {
        get { return (string)containedFields["HoldownAdjacentStudMaterial"].Value; }
        set { containedFields["HoldownAdjacentStudMaterial"].Value = value; }
    }
    /// <summary>
    /// Mirrors the adjacent-stud flag, with its own int ply count that also starts at 0. Setting
    /// either side leaves the other side's values untouched.
    /// </summary>
    public bool HoldownPlaceOppositeStuds
    {
        get { return (bool)containedFields["HoldownPlaceOppositeStuds"].Value; }
        set { containedFields["HoldownPlaceOppositeStuds"].Value = value; }
    }
    public int HoldownOppositeStudPlies
    {
        get { return (int)containedFields["HoldownOppositeStudPlies"].Value; }
        set { containedFields["HoldownOppositeStudPlies"].Value = value; }
    }
    /// <summary>
    /// Labelled with the Sft_PriceOrCostPerPiece IDs, from the same family as the per-wall ID used
    /// by WallUnitCost. It defaults to 0f.
    /// </summary>
    public float HoldownPieceCostPrice
    {
        get { return (float)containedFields["HoldownPieceCostPrice"].Value; }
        set { containedFields["HoldownPieceCostPrice"].Value = value; }
    }
    /// <summary>
    /// IsShearPanelMember and the seven Shear… strings are independent entries, all starting false
    /// or string.Empty. The flag neither clears nor fills the strings.
    /// </summary>
    public bool IsShearPanelMember
    {
        get { return (bool)containedFields["IsShearPanelMember"].Value; }
        set { containedFields["IsShearPanelMember"].Value = value; }
    }
    public string ShearComponentType
    {
        get { return (string)containedFields["ShearComponentType"].Value; }
        set { containedFields["ShearComponentType"].Value = value; }
    }
    public string ShearModel
    {
        get { return (string)containedFields["ShearModel"].Value; }
        set { containedFields["ShearModel"].Value = value; }
    }
    public string ShearPlacementType
    {
        get { return (string)containedFields["ShearPlacementType"].Value; }
        set { containedFields["ShearPlacementType"].Value = value; }
    }
    public string ShearFabricationType
    {
        get { return (string)containedFields["ShearFabricationType"].Value; }
        set { containedFields["ShearFabricationType"].Value = value; }
    }
    public string ShearStrappingAttachment
    {
        get { return (string)containedFields["ShearStrappingAttachment"].Value; }
        set { containedFields["ShearStrappingAttachment"].Value = value; }
    }
    public string ShearStrappingMaterial
    {
        get { return (string)containedFields["ShearStrappingMaterial"].Value; }
        set { containedFields["ShearStrappingMaterial"].Value = value; }
    }
    public string ShearCavityDirection
    {
        get { return (string)containedFields["ShearCavityDirection"].Value; }
        set { containedFields["ShearCavityDirection"].Value = value; }
    }
    /// <summary>
    /// IsPortalMember and the Portal… entries below follow the same rule. The flag has no effect on
    /// any portal value, and a fresh row has it false.
    /// </summary>
    public bool IsPortalMember
    {
        get { return (bool)containedFields["IsPortalMember"].Value; }
        set { containedFields["IsPortalMember"].Value = value; }
    }
    public string PortalFabricationType
    {
        get { return (string)containedFields["PortalFabricationType"].Value; }
        set { containedFields["PortalFabricationType"].Value = value; }
    }
    public string PortalWallSide
    {
        get { return (string)containedFields["PortalWallSide"].Value; }
        set { containedFields["PortalWallSide"].Value = value; }
    }
    /// <summary>
    /// The PortalLeft… and PortalRight… entries mirror each other key for key, in the same order.
    /// Changing one side's set needs the same change on the other side in the properties, the
    /// constructor and the copy constructor.
    /// </summary>
    public string PortalLeftComponent
    {
        get { return (string)containedFields["PortalLeftComponent"].Value; }
        set { containedFields["PortalLeftComponent"].Value = value; }
    }
    public string PortalLeftComponentPlacementType
    {
        get { return (string)containedFields["PortalLeftComponentPlacementType"].Value; }
        set { containedFields["PortalLeftComponentPlacementType"].Value = value; }
    }
    public string PortalLeftPanelModel
    {
        get { return (string)containedFields["PortalLeftPanelModel"].Value; }
        set { containedFields["PortalLeftPanelModel"].Value = value; }
    }
    public string PortalLeftPanelStrappingAttachment
    {
        get { return (string)containedFields["PortalLeftPanelStrappingAttachment"].Value; }
        set { containedFields["PortalLeftPanelStrappingAttachment"].Value = value; }
    }
    public string PortalLeftPanelStrappingMaterial
    {
        get { return (string)containedFields["PortalLeftPanelStrappingMaterial"].Value; }
        set { containedFields["PortalLeftPanelStrappingMaterial"].Value = value; }
    }
    public string PortalLeftPostModel
    {
        get { return (string)containedFields["PortalLeftPostModel"].Value; }
        set { containedFields["PortalLeftPostModel"].Value = value; }
    }
    /// <summary>
    /// A float, unlike the int holdown ply counts. Assigning an int such as 2 compiles through the
    /// implicit int-to-float conversion and is stored as 2.0f, so the getter's float cast still
    /// succeeds.
    /// </summary>
    public float PortalLeftPostPlies
    {
        get { return (float)containedFields["PortalLeftPostPlies"].Value; }
        set { containedFields["PortalLeftPostPlies"].Value = value; }
    }
    public string PortalLeftBeamPocketTemplateName
    {
        get { return (string)containedFields["PortalLeftBeamPocketTemplateName"].Value; }
        set { containedFields["PortalLeftBeamPocketTemplateName"].Value = value; }
    }
    public string PortalLeftBeamPocketSupportTemplateName
    {
        get { return (string)containedFields["PortalLeftBeamPocketSupportTemplateName"].Value; }
        set { containedFields["PortalLeftBeamPocketSupportTemplateName"].Value = value; }
    }
    public string PortalRightComponent
    {
        get { return (string)containedFields["PortalRightComponent"].Value; }
        set { containedFields["PortalRightComponent"].Value = value; }
    }
    public string PortalRightComponentPlacementType
    {
        get { return (string)containedFields["PortalRightComponentPlacementType"].Value; }
        set { containedFields["PortalRightComponentPlacementType"].Value = value; }
    }
    public string PortalRightPanelModel
    {
        get { return (string)containedFields["PortalRightPanelModel"].Value; }
        set { containedFields["PortalRightPanelModel"].Value = value; }
    }
    public string PortalRightPanelStrappingAttachment
    {
        get { return (string)containedFields["PortalRightPanelStrappingAttachment"].Value; }
        set { containedFields["PortalRightPanelStrappingAttachment"].Value = value; }
    }
    public string PortalRightPanelStrappingMaterial
    {
        get { return (string)containedFields["PortalRightPanelStrappingMaterial"].Value; }
        set { containedFields["PortalRightPanelStrappingMaterial"].Value = value; }
    }
    public string PortalRightPostModel
    {
        get { return (string)containedFields["PortalRightPostModel"].Value; }
        set { containedFields["PortalRightPostModel"].Value = value; }
    }
    /// <summary>
    /// The right-side counterpart of PortalLeftPostPlies, also a float that starts at 0.0f.
    /// </summary>
    public float PortalRightPostPlies
    {
        get { return (float)containedFields["PortalRightPostPlies"].Value; }
        set { containedFields["PortalRightPostPlies"].Value = value; }
    }
    public string PortalRightBeamPocketTemplateName
    {
        get { return (string)containedFields["PortalRightBeamPocketTemplateName"].Value; }
        set { containedFields["PortalRightBeamPocketTemplateName"].Value = value; }
    }
    public string PortalRightBeamPocketSupportTemplateName
    {
        get { return (string)containedFields["PortalRightBeamPocketSupportTemplateName"].Value; }
        set { containedFields["PortalRightBeamPocketSupportTemplateName"].Value = value; }
    }
    public string PortalHeaderMaterial
    {
        get { return (string)containedFields["PortalHeaderMaterial"].Value; }
        set { containedFields["PortalHeaderMaterial"].Value = value; }
    }
    /// <summary>
    /// PortalHeaderMaterialPly is a float as well, and PortalHeaderHeight is a separate float. Both
    /// start at 0.0f.
    /// </summary>
    public float PortalHeaderMaterialPly
    {
        get { return (float)containedFields["PortalHeaderMaterialPly"].Value; }
        set { containedFields["PortalHeaderMaterialPly"].Value = value; }
    }
    public float PortalHeaderHeight
    {
        get { return (float)containedFields["PortalHeaderHeight"].Value; }
        set { containedFields["PortalHeaderHeight"].Value = value; }
    }
    /// <summary>
    /// Free text, like CornerFillerLabel. No uniqueness across rows is checked here.
    /// </summary>
    public string PortalLabel
    {
        get { return (string)containedFields["PortalLabel"].Value; }
        set { containedFields["PortalLabel"].Value = value; }
    }
    /// <summary>
    /// The four FTAOStripBracing… strings are separate from the non-FTAO strip values StripCost and
    /// StripLength. All of them start as string.Empty.
    /// </summary>
    public string FTAOStripBracingReferenceSide
    {
        get { return (string)containedFields["FTAOStripBracingReferenceSide"].Value; }
        set { containedFields["FTAOStripBracingReferenceSide"].Value = value; }
    }
    public string FTAOStripBracingAttachment
    {
        get { return (string)containedFields["FTAOStripBracingAttachment"].Value; }
        set { containedFields["FTAOStripBracingAttachment"].Value = value; }
    }
    public string FTAOStripBracingMaterial
    {
        get { return (string)containedFields["FTAOStripBracingMaterial"].Value; }
        set { containedFields["FTAOStripBracingMaterial"].Value = value; }
    }
    public string FTAOStripBracingAppliedAgainst
    {
        get { return (string)containedFields["FTAOStripBracingAppliedAgainst"].Value; }
        set { containedFields["FTAOStripBracingAppliedAgainst"].Value = value; }
    }
    /// <summary>
    /// IsStudTie and the StudTie… values are independent entries. Clearing the flag leaves every
    /// stud tie value in place.
    /// </summary>
    public bool IsStudTie
    {
        get { return (bool)containedFields["IsStudTie"].Value; }
        set { containedFields["IsStudTie"].Value = value; }
    }
    /// <summary>
    /// Typed as string, not bool, so any text is stored. A fresh row reads string.Empty here rather
    /// than false.
    /// </summary>
    public string StudTieGenerateAutomatic
    {
        get { return (string)containedFields["StudTieGenerateAutomatic"].Value; }
        set { containedFields["StudTieGenerateAutomatic"].Value = value; }
    }
    /// <summary>
    /// No link to StudTieQuantity or WallLength. For example, a spacing of 16 on a WallLength of
    /// 160 still leaves StudTieQuantity at 0 until it is assigned.
    /// </summary>
    public float StudTieSpacing
    {
        get { return (float)containedFields["StudTieSpacing"].Value; }
        set { containedFields["StudTieSpacing"].Value = value; }
    }
    public string StudTieMaterial
    {
        get { return (string)containedFields["StudTieMaterial"].Value; }
        set { containedFields["StudTieMaterial"].Value = value; }
    }
    /// <summary>
    /// Defaults to 0, unlike the -1 default of LooseTotalQuantity and FastenerCosting_Quantity.
    /// </summary>
    public int StudTieQuantity
    {
        get { return (int)containedFields["StudTieQuantity"].Value; }
        set { containedFields["StudTieQuantity"].Value = value; }
    }
    public string StudTieAttachment
    {
        get { return (string)containedFields["StudTieAttachment"].Value; }
        set { containedFields["StudTieAttachment"].Value = value; }
    }
    public string StudTieElevationLocation
    {
        get { return (string)containedFields["StudTieElevationLocation"].Value; }
        set { containedFields["StudTieElevationLocation"].Value = value; }
    }
    /// <summary>
    /// A separate piece price from HoldownPieceCostPrice. It defaults to 0f.
    /// </summary>
    public float StudTiePieceCostPrice
    {
        get { return (float)containedFields["StudTiePieceCostPrice"].Value; }
        set { containedFields["StudTiePieceCostPrice"].Value = value; }
    }
    /// <summary>
    /// The ReceptacleInfo_ strings, the IsReceptacle flag and the two shift values form one block
    /// of independent entries. IsReceptacle sits among them in declaration order even though its
    /// name has no prefix.
    /// </summary>
    public string ReceptacleInfo_PartCode
    {
        get { return (string)containedFields["ReceptacleInfo_PartCode"].Value; }
        set { containedFields["ReceptacleInfo_PartCode"].Value = value; }
    }
    public string ReceptacleInfo_Material
    {
        get { return (string)containedFields["ReceptacleInfo_Material"].Value; }
        set { containedFields["ReceptacleInfo_Material"].Value = value; }
    }
    public string ReceptacleInfo_Attachment
    {
        get { return (string)containedFields["ReceptacleInfo_Attachment"].Value; }
        set { containedFields["ReceptacleInfo_Attachment"].Value = value; }
    }
    public bool IsReceptacle
    {
        get { return (bool)containedFields["IsReceptacle"].Value; }
        set { containedFields["IsReceptacle"].Value = value; }
    }
    public string ReceptacleInfo_PartTypeName
    {
        get { return (string)containedFields["ReceptacleInfo_PartTypeName"].Value; }
        set { containedFields["ReceptacleInfo_PartTypeName"].Value = value; }
    }
    public string ReceptacleInfo_PartTypeDisplayName
    {
        get { return (string)containedFields["ReceptacleInfo_PartTypeDisplayName"].Value; }
        set { containedFields["ReceptacleInfo_PartTypeDisplayName"].Value = value; }
    }
    /// <summary>
    /// ReceptacleInfo_ShiftToNearestMember and ReceptacleInfo_ShiftTolerance are stored separately.
    /// A tolerance assigned while the flag is false is kept and read back unchanged.
    /// </summary>
    public bool ReceptacleInfo_ShiftToNearestMember
    {
        get { return (bool)containedFields["ReceptacleInfo_ShiftToNearestMember"].Value; }
        set { containedFields["ReceptacleInfo_ShiftToNearestMember"].Value = value; }
    }
    public float ReceptacleInfo_ShiftTolerance
    {
        get { return (float)containedFields["ReceptacleInfo_ShiftTolerance"].Value; }
        set { containedFields["ReceptacleInfo_ShiftTolerance"].Value = value; }
    }
    /// <summary>
    /// The CornerFiller… entries have no companion bool flag in this row, unlike the holdown,
    /// shear, portal, stud tie and receptacle blocks.
    /// </summary>
    public string CornerFillerCurrentScheme
    {
        get { return (string)containedFields["CornerFillerCurrentScheme"].Value; }
        set { containedFields["CornerFillerCurrentScheme"].Value = value; }
    }
    public string CornerFillerMaterial
    {
        get { return (string)containedFields["CornerFillerMaterial"].Value; }
        set { containedFields["CornerFillerMaterial"].Value = value; }
    }
    /// <summary>
    /// CornerFillerTopHeight and CornerFillerBottomHeight both default to 0f. No order between them
    /// is enforced, so a bottom height above the top height is stored as given.
    /// </summary>
    public float CornerFillerTopHeight
    {
        get { return (float)containedFields["CornerFillerTopHeight"].Value; }
        set { containedFields["CornerFillerTopHeight"].Value = value; }
    }
    public float CornerFillerBottomHeight
    {
        get { return (float)containedFields["CornerFillerBottomHeight"].Value; }
        set { containedFields["CornerFillerBottomHeight"].Value = value; }
    }
    public string CornerFillerLabel
    {
        get { return (string)containedFields["CornerFillerLabel"].Value; }
        set { containedFields["CornerFillerLabel"].Value = value; }
    }
    #endregion

    /// <summary>
    /// Registers each key that the properties read and write, each with a new DataSetInternalField,
    /// so no two rows share field objects. The first argument repeats the key. Next come two
    /// ReportStrings IDs, which for most keys are a name ID and its …Description ID. Last come the
    /// declared Type and the initial Value. The body relies on the base class having created
    /// containedFields, since base construction finishes before this body runs.
    /// </summary>
    public CostingRow()
    {
        // Each key is added once here, and the matching getter and setter depend on that single
        // entry. WallLength takes Sft_Units as its first ID rather than an ID named after itself.
        containedFields.Add("WallLength", new OfsDataProvider.DataSetInternalField("WallLength", ReportStrings.ID.Sft_Units, ReportStrings.ID.Sft_WallLength, typeof(float), 0.0f));
        // The Type argument and the runtime type of the default agree on every registration in
        // this constructor. Floats use 0.0f or 0f, ints use 0 or -1, bools use false, strings use
        // string.Empty, and the Guid key uses Guid.Empty. Each pairing also matches the cast in
        // the corresponding getter.
        containedFields.Add("WallUnitCost", new OfsDataProvider.DataSetInternalField("WallUnitCost", ReportStrings.ID.Sft_UnitCost, ReportStrings.ID.Sft_PriceOrCostPerWall, typeof(float), 0.0f));
        containedFields.Add("BundleName", new OfsDataProvider.DataSetInternalField("BundleName", ReportStrings.ID.SCEN_Name, ReportStrings.ID.SCEN_NameDescription, typeof(string), string.Empty));
        containedFields.Add("MaterialName", new OfsDataProvider.DataSetInternalField("MaterialName", ReportStrings.ID.Sft_MaterialHeader, ReportStrings.ID.Sft_MaterialHeaderDescription, typeof(string), string.Empty));
        containedFields.Add("MaterialActLinearFootage", new OfsDataProvider.DataSetInternalField("MaterialActLinearFootage", ReportStrings.ID.Sft_MaterialActLinearFeet, ReportStrings.ID.Sft_MaterialActLinearFeetDescription, typeof(float), 0.0f));
        containedFields.Add("MaterialActBoardFootage", new OfsDataProvider.DataSetInternalField("MaterialActBoardFootage", ReportStrings.ID.Sft_MaterialActBoardFeet, ReportStrings.ID.Sft_MaterialActBoardFeetDescription, typeof(float), 0.0f));

        // The three nominal-footage keys are added as a group. Their Feet1 and Feet2 labels are
        // assigned as described at the properties.
        containedFields.Add("MaterialNomLinearFootage", new OfsDataProvider.DataSetInternalField("MaterialNomLinearFootage", ReportStrings.ID.Sft_MaterialNomLinearFeet, ReportStrings.ID.Sft_MaterialNomLinearFeetDescription, typeof(float), 0.0f));
        containedFields.Add("MaterialNomBoardFootageActualLength", new OfsDataProvider.DataSetInternalField("MaterialNomBoardFootageActualLength", ReportStrings.ID.Sft_MaterialNomBoardFeet2, ReportStrings.ID.Sft_MaterialNomBoardFeet2Description, typeof(float), 0.0f));
        containedFields.Add("MaterialNomBoardFootage", new OfsDataProvider.DataSetInternalField("MaterialNomBoardFootage", ReportStrings.ID.Sft_MaterialNomBoardFeet1, ReportStrings.ID.Sft_MaterialNomBoardFeet1Description, typeof(float), 0.0f));

        containedFields.Add("WoodWallMemMaterialCost", new OfsDataProvider.DataSetInternalField("WoodWallMemMaterialCost", ReportStrings.ID.Sft_Cost, ReportStrings.ID.Sft_CostDescription, typeof(float), 0.0f));
        containedFields.Add("WallTypeName", new OfsDataProvider.DataSetInternalField("WallTypeName", ReportStrings.ID.Sft_WallTypeHeader, ReportStrings.ID.Sft_WallTypeHeaderDescription, typeof(string), string.Empty));
        containedFields.Add("JobName", new OfsDataProvider.DataSetInternalField("JobName", ReportStrings.ID.Sft_JobName, ReportStrings.ID.Sft_JobNameDescription, typeof(string), string.Empty));
        containedFields.Add("WallLevelName", new OfsDataProvider.DataSetInternalField("WallLevelName", ReportStrings.ID.Sft_WallLevel, ReportStrings.ID.Sft_WallLevelDescription, typeof(string), string.Empty));
        containedFields.Add("WallTotalCost", new OfsDataProvider.DataSetInternalField("WallTotalCost", ReportStrings.ID.Sft_WallCost, ReportStrings.ID.Sft_WallCostDescription, typeof(float), 0.0f));
        containedFields.Add("MFBaseUnit", new OfsDataProvider.DataSetInternalField("MFBaseUnit", ReportStrings.ID.Sft_BaseUnit, ReportStrings.ID.Sft_BaseUnitDescription, typeof(string), string.Empty));
        containedFields.Add("MFRefUnit", new OfsDataProvider.DataSetInternalField("MFRefUnit", ReportStrings.ID.Sft_RefUnit, ReportStrings.ID.Sft_RefUnitDescription, typeof(string), string.Empty));

        // The sheathing flag and its three float values are registered next to each other, but as
        // four independent entries.
        containedFields.Add("IsMaterialSheathing", new OfsDataProvider.DataSetInternalField("IsMaterialSheathing", ReportStrings.ID.Sft_MaterialIsSheathing, ReportStrings.ID.Sft_MaterialIsSheathingDescription, typeof(bool), false));
        containedFields.Add("SheathingBoardFootage", new OfsDataProvider.DataSetInternalField("SheathingBoardFootage", ReportStrings.ID.Sft_SheathingBoardFt, ReportStrings.ID.Sft_SheathingBoardFtDescription, typeof(float), 0.0f));
        containedFields.Add("SheathingArea", new OfsDataProvider.DataSetInternalField("SheathingArea", ReportStrings.ID.Sft_SheathingArea, ReportStrings.ID.Sft_SheathingAreaDescription, typeof(float), 0.0f));
        containedFields.Add("SheathingCost", new OfsDataProvider.DataSetInternalField("SheathingCost", ReportStrings.ID.Sft_SheathingCost, ReportStrings.ID.Sft_SheathingCostDescription, typeof(float), 0.0f));

        containedFields.Add("IsMaterialWoodWallMem", new OfsDataProvider.DataSetInternalField("IsMaterialWoodWallMem", ReportStrings.ID.Sft_MaterialIsWoodWall, ReportStrings.ID.Sft_MaterialIsWoodWallDescription, typeof(bool), false));
        containedFields.Add("IsMaterialStripBracing", new OfsDataProvider.DataSetInternalField("IsMaterialStripBracing", ReportStrings.ID.Sft_MaterialIsStrip, ReportStrings.ID.Sft_MaterialIsStripDescription, typeof(bool), false));
        containedFields.Add("StripCost", new OfsDataProvider.DataSetInternalField("StripCost", ReportStrings.ID.Sft_StripCost, ReportStrings.ID.Sft_StripCostDescription, typeof(float), 0.0f));
        containedFields.Add("StripLength", new OfsDataProvider.DataSetInternalField("StripLength", ReportStrings.ID.Sft_StripLength, ReportStrings.ID.Sft_StripLengthDescription, typeof(float), 0.0f));
        containedFields.Add("WallPricingMethod", new OfsDataProvider.DataSetInternalField("WallPricingMethod", ReportStrings.ID.Sft_WallPricingMethod, ReportStrings.ID.Sft_WallPricingMethodDescription, typeof(string), string.Empty));
        // BundleUniqueID takes its two IDs from the Daltato_ group. Every other key nearby uses
        // Sft_ IDs.
        containedFields.Add("BundleUniqueID", new OfsDataProvider.DataSetInternalField("BundleUniqueID", ReportStrings.ID.Daltato_GroupId, ReportStrings.ID.Daltato_GroupIdDescription, typeof(string), string.Empty));
        // One of the three int keys registered with -1. The other two are LooseTotalQuantity and
        // FastenerCosting_Quantity, and the remaining int keys start at 0.
        containedFields.Add("NumberOfSheets", new OfsDataProvider.DataSetInternalField("NumberOfSheets", ReportStrings.ID.Sft_NumberOfSheets, ReportStrings.ID.Sft_NumberOfSheetsDescription, typeof(int), -1));
        containedFields.Add("LooseMaterialName", new OfsDataProvider.DataSetInternalField("LooseMaterialName", ReportStrings.ID.Sft_LooseMaterialNameHeader, ReportStrings.ID.Sft_LooseMaterialNameHeaderDescription, typeof(string), string.Empty));
        containedFields.Add("LooseEntityName", new OfsDataProvider.DataSetInternalField("LooseEntityName", ReportStrings.ID.Sft_LooseMaterialEntityName, ReportStrings.ID.Sft_LooseMaterialEntityNameDescription, typeof(string), string.Empty));
        containedFields.Add("LooseTotalQuantity", new OfsDataProvider.DataSetInternalField("LooseTotalQuantity", ReportStrings.ID.Sft_TotalMemberQuantity, ReportStrings.ID.Sft_TotalMemberQuantityDescription, typeof(int), -1));
        containedFields.Add("LooseStockLength", new OfsDataProvider.DataSetInternalField("LooseStockLength", ReportStrings.ID.Sft_LooseMemberStockLength, ReportStrings.ID.Sft_LooseMemberStockLengthDescription, typeof(float), 0.0f));
        containedFields.Add("LooseLinearFootage", new OfsDataProvider.DataSetInternalField("LooseLinearFootage", ReportStrings.ID.Sft_NominalLinearFt, ReportStrings.ID.Sft_NominalLinearFtDescription, typeof(float), 0.0f));
        containedFields.Add("LooseBoardFootage", new OfsDataProvider.DataSetInternalField("LooseBoardFootage", ReportStrings.ID.Sft_BoardFt, ReportStrings.ID.Sft_BoardFtDescription, typeof(float), 0.0f));
        containedFields.Add("LoosePriceEach", new OfsDataProvider.DataSetInternalField("LoosePriceEach", ReportStrings.ID.Sft_LoosePriceEach, ReportStrings.ID.Sft_LoosePriceEachDescription, typeof(float), 0.0f));
        containedFields.Add("LooseUnitPrice", new OfsDataProvider.DataSetInternalField("LooseUnitPrice", ReportStrings.ID.Sft_LooseUnitPrice, ReportStrings.ID.Sft_LooseUnitPriceDescription, typeof(float), 0.0f));
        containedFields.Add("LooseCostingMethod", new OfsDataProvider.DataSetInternalField("LooseCostingMethod", ReportStrings.ID.Sft_LooseMaterialCostingMethod, ReportStrings.ID.Sft_LooseMaterialCostingMethodDescription, typeof(string), string.Empty));
        containedFields.Add("LooseTotalCost", new OfsDataProvider.DataSetInternalField("LooseTotalCost", ReportStrings.ID.Sft_TotalCost, ReportStrings.ID.Sft_TotalCostDescription, typeof(float), 0.0f));
        containedFields.Add("RowContainsLooseInfo", new OfsDataProvider.DataSetInternalField("RowContainsLooseInfo", ReportStrings.ID.Sft_ContainsLooseInfo, ReportStrings.ID.Sft_ContainsLooseInfoDescription, typeof(bool), false));
        // The FastenerCosting_ keys are registered as a group of five together with
        // RowContainsSheathingFastenerCostingInfo. All five start at their type's default, except
        // the quantity, which starts at -1.
        containedFields.Add("FastenerCosting_Quantity", new OfsDataProvider.DataSetInternalField("FastenerCosting_Quantity", ReportStrings.ID.Sft_FastenerQuantity, ReportStrings.ID.Sft_FastenerQuantityDescription, typeof(int), -1));
        containedFields.Add("FastenerCosting_MaterialName", new OfsDataProvider.DataSetInternalField("FastenerCosting_MaterialName", ReportStrings.ID.Sft_FastenerMaterialName, ReportStrings.ID.Sft_FastenerMaterialNameDescription, typeof(string), string.Empty));
        containedFields.Add("FastenerCosting_IsLooseFasteners", new OfsDataProvider.DataSetInternalField("FastenerCosting_IsLooseFasteners", ReportStrings.ID.Sft_IsLooseFasteners, ReportStrings.ID.Sft_IsLooseFastenersDescription, typeof(bool), false));
        containedFields.Add("FastenerCosting_PriceEach", new OfsDataProvider.DataSetInternalField("FastenerCosting_PriceEach", ReportStrings.ID.Sft_FastenerPriceEach, ReportStrings.ID.Sft_FastenerPriceEachDescription, typeof(float), 0.0f));
        containedFields.Add("RowContainsSheathingFastenerCostingInfo", new OfsDataProvider.DataSetInternalField("RowContainsSheathingFastenerCostingInfo", ReportStrings.ID.Sft_ContainsSheathingFastenerCostingInfo, ReportStrings.ID.Sft_ContainsSheathingFastenerCostingInfoDescription, typeof(bool), false));

        // The actual-footage and loose sheathing keys follow the fastener group. They belong to
        // the Loose block even though they are registered after it.
        containedFields.Add("LooseActualLinearFootage", new OfsDataProvider.DataSetInternalField("LooseActualLinearFootage", ReportStrings.ID.Sft_ActualLinearFt, ReportStrings.ID.Sft_ActualLinearFtDescription, typeof(float), 0.0f));
        containedFields.Add("LooseActualBoardFootage", new OfsDataProvider.DataSetInternalField("LooseActualBoardFootage", ReportStrings.ID.Sft_ActualBoardFt, ReportStrings.ID.Sft_ActualBoardFtDescription, typeof(float), 0.0f));
        containedFields.Add("LooseSheathingBoardFootage", new OfsDataProvider.DataSetInternalField("LooseSheathingBoardFootage", ReportStrings.ID.Sft_LooseSheathingBoardFt, ReportStrings.ID.Sft_LooseSheathingBoardFtDescription, typeof(float), 0.0f));
        containedFields.Add("LooseSheathingSqFootage", new OfsDataProvider.DataSetInternalField("LooseSheathingSqFootage", ReportStrings.ID.Sft_SheathingSqFt, ReportStrings.ID.Sft_SheathingSqFtDescription, typeof(float), 0.0f));
        containedFields.Add("LooseIsSheathing", new OfsDataProvider.DataSetInternalField("LooseIsSheathing", ReportStrings.ID.Sft_LooseMaterialIsSheathing, ReportStrings.ID.Sft_LooseMaterialIsSheathingDescription, typeof(bool), false));
        // The only registration with typeof(Guid). Its Guid.Empty default is what a fresh row's
        // MaterialInfo_MaterialID returns.
        containedFields.Add("MaterialInfo_MaterialID", new OfsDataProvider.DataSetInternalField("MaterialInfo_MaterialID", ReportStrings.ID.Sft_MaterialID, ReportStrings.ID.Sft_MaterialIDDescription, typeof(Guid), Guid.Empty));
        containedFields.Add("MaterialInfo_StockLength", new OfsDataProvider.DataSetInternalField("MaterialInfo_StockLength", ReportStrings.ID.Sft_StockLength, ReportStrings.ID.Sft_StockLengthDescription, typeof(float), 0.0f));
        containedFields.Add("MaterialInfo_PanelType", new OfsDataProvider.DataSetInternalField("MaterialInfo_PanelType", ReportStrings.ID.Sft_PanelType, ReportStrings.ID.Sft_PanelTypeDescription, typeof(string), string.Empty));
        containedFields.Add("MaterialInfo_ActualBoardLength", new OfsDataProvider.DataSetInternalField("MaterialInfo_ActualBoardLength", ReportStrings.ID.Sft_ActualBoardLength, ReportStrings.ID.Sft_ActualBoardLengthDescription, typeof(float), 0.0f));
        containedFields.Add("MaterialInfo_IsPrecut", new OfsDataProvider.DataSetInternalField("MaterialInfo_IsPrecut", ReportStrings.ID.Sft_IsPrecut, ReportStrings.ID.Sft_IsPrecutDescription, typeof(bool), false));
        containedFields.Add("PriceEach", new OfsDataProvider.DataSetInternalField("PriceEach", ReportStrings.ID.Sft_PriceEach, ReportStrings.ID.Sft_PriceEachDescription, typeof(float), 0.0f));
        containedFields.Add("WallName", new OfsDataProvider.DataSetInternalField("WallName", ReportStrings.ID.Sft_WallName, ReportStrings.ID.Sft_WallNameDescription, typeof(string), string.Empty));
        containedFields.Add("WallGUID", new OfsDataProvider.DataSetInternalField("WallGUID", ReportStrings.ID.Sft_WallGUID, ReportStrings.ID.Sft_WallGUIDDescription, typeof(string), string.Empty));
        containedFields.Add("OriginalMaterialName", new OfsDataProvider.DataSetInternalField("OriginalMaterialName", ReportStrings.ID.Sft_OriginalMaterialName, ReportStrings.ID.Sft_OriginalMaterialNameDescription, typeof(string), string.Empty));
        // The holdown keys start here. The float defaults in this block are written as 0f, which
        // is the same value as the 0.0f used elsewhere.
        containedFields.Add("IsHoldown", new OfsDataProvider.DataSetInternalField("IsHoldown", ReportStrings.ID.Sft_IsHoldown, ReportStrings.ID.Sft_IsHoldownDescription, typeof(bool), false));
        containedFields.Add("HoldownMaterial", new OfsDataProvider.DataSetInternalField("HoldownMaterial", ReportStrings.ID.Sft_HoldownMaterial, ReportStrings.ID.Sft_HoldownMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("HoldownMirrored", new OfsDataProvider.DataSetInternalField("HoldownMirrored", ReportStrings.ID.Sft_HoldownMirrored, ReportStrings.ID.Sft_HoldownMirroredDescription, typeof(bool), false));
        containedFields.Add("HoldownLocation", new OfsDataProvider.DataSetInternalField("HoldownLocation", ReportStrings.ID.Sft_HoldownLocation, ReportStrings.ID.Sft_HoldownLocationDescription, typeof(string), string.Empty));
        containedFields.Add("HoldownVerticalOffset", new OfsDataProvider.DataSetInternalField("HoldownVerticalOffset", ReportStrings.ID.Sft_HoldownVerticalOffset, ReportStrings.ID.Sft_HoldownVerticalOffsetDescription, typeof(float), 0f));
        containedFields.Add("HoldownMinimumClearance", new OfsDataProvider.DataSetInternalField("HoldownMinimumClearance", ReportStrings.ID.Sft_HoldownMinimumClearance, ReportStrings.ID.Sft_HoldownMinimumClearanceDescription, typeof(float), 0f));
        containedFields.Add("HoldownPlaceAdjacentStuds", new OfsDataProvider.DataSetInternalField("HoldownPlaceAdjacentStuds", ReportStrings.ID.Sft_HoldownPlaceAdjacentStuds, ReportStrings.ID.Sft_HoldownPlaceAdjacentStudsDescription, typeof(bool), false));
        // HoldownAdjacentStudPlies and HoldownOppositeStudPlies start at 0, in contrast with the
        // -1 quantity defaults registered above.
        containedFields.Add("HoldownAdjacentStudPlies", new OfsDataProvider.DataSetInternalField("HoldownAdjacentStudPlies", ReportStrings.ID.Sft_HoldownAdjacentStudPlies, ReportStrings.ID.Sft_HoldownAdjacentStudPliesDescription, typeof(int), 0));
        containedFields.Add("HoldownAdjacentStudMaterial", new OfsDataProvider.DataSetInternalField("HoldownAdjacentStudMaterial", ReportStrings.ID.Sft_HoldownAdjacentStudMaterial, ReportStrings.ID.Sft_HoldownAdjacentStudMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("HoldownPlaceOppositeStuds", new OfsDataProvider.DataSetInternalField("HoldownPlaceOppositeStuds", ReportStrings.ID.Sft_HoldownPlaceOppositeStuds, ReportStrings.ID.Sft_HoldownPlaceOppositeStudsDescription, typeof(bool), false));
        containedFields.Add("HoldownOppositeStudPlies", new OfsDataProvider.DataSetInternalField("HoldownOppositeStudPlies", ReportStrings.ID.Sft_HoldownOppositeStudPlies, ReportStrings.ID.Sft_HoldownOppositeStudPliesDescription, typeof(int), 0));
        containedFields.Add("HoldownPieceCostPrice", new OfsDataProvider.DataSetInternalField("HoldownPieceCostPrice", ReportStrings.ID.Sft_PriceOrCostPerPiece, ReportStrings.ID.Sft_PriceOrCostPerPieceDescription, typeof(float), 0f));
        // The eight shear keys are registered in the same order as their properties, all
        // defaulting to false or string.Empty.
        containedFields.Add("IsShearPanelMember", new OfsDataProvider.DataSetInternalField("IsShearPanelMember", ReportStrings.ID.Sft_ShearIsMember, ReportStrings.ID.Sft_ShearIsMemberDescription, typeof(bool), false));
        containedFields.Add("ShearComponentType", new OfsDataProvider.DataSetInternalField("ShearComponentType", ReportStrings.ID.Sft_ShearComponentType, ReportStrings.ID.Sft_ShearComponentTypeDescription, typeof(string), string.Empty));
        containedFields.Add("ShearModel", new OfsDataProvider.DataSetInternalField("ShearModel", ReportStrings.ID.Sft_ShearModel, ReportStrings.ID.Sft_ShearModelDescription, typeof(string), string.Empty));
        containedFields.Add("ShearPlacementType", new OfsDataProvider.DataSetInternalField("ShearPlacementType", ReportStrings.ID.Sft_ShearPlacementType, ReportStrings.ID.Sft_ShearPlacementTypeDescription, typeof(string), string.Empty));
        containedFields.Add("ShearFabricationType", new OfsDataProvider.DataSetInternalField("ShearFabricationType", ReportStrings.ID.Sft_ShearFabricationType, ReportStrings.ID.Sft_ShearFabricationTypeDescription, typeof(string), string.Empty));
        containedFields.Add("ShearStrappingAttachment", new OfsDataProvider.DataSetInternalField("ShearStrappingAttachment", ReportStrings.ID.Sft_ShearStrappingAttachment, ReportStrings.ID.Sft_ShearStrappingAttachmentDescription, typeof(string), string.Empty));
        containedFields.Add("ShearStrappingMaterial", new OfsDataProvider.DataSetInternalField("ShearStrappingMaterial", ReportStrings.ID.Sft_ShearStrappingMaterial, ReportStrings.ID.Sft_ShearStrappingMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("ShearCavityDirection", new OfsDataProvider.DataSetInternalField("ShearCavityDirection", ReportStrings.ID.Sft_ShearCavityDirection, ReportStrings.ID.Sft_ShearCavityDirectionDescription, typeof(string), string.Empty));
        // The portal keys follow, the left side first and then the right. The three ply and height
        // keys are registered as typeof(float) with 0.0f.
        containedFields.Add("IsPortalMember", new OfsDataProvider.DataSetInternalField("IsPortalMember", ReportStrings.ID.Sft_PortalIsMember, ReportStrings.ID.Sft_PortalIsMemberDescription, typeof(bool), false));
        containedFields.Add("PortalFabricationType", new OfsDataProvider.DataSetInternalField("PortalFabricationType", ReportStrings.ID.Sft_PortalFabricationType, ReportStrings.ID.Sft_PortalFabricationTypeDescription, typeof(string), string.Empty));
        containedFields.Add("PortalWallSide", new OfsDataProvider.DataSetInternalField("PortalWallSide", ReportStrings.ID.Sft_PortalWallSide, ReportStrings.ID.Sft_PortalWallSideDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftComponent", new OfsDataProvider.DataSetInternalField("PortalLeftComponent", ReportStrings.ID.Sft_PortalLeftComponent, ReportStrings.ID.Sft_PortalLeftComponentDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftComponentPlacementType", new OfsDataProvider.DataSetInternalField("PortalLeftComponentPlacementType", ReportStrings.ID.Sft_PortalLeftComponentPlacementType, ReportStrings.ID.Sft_PortalLeftComponentPlacementTypeDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftPanelModel", new OfsDataProvider.DataSetInternalField("PortalLeftPanelModel", ReportStrings.ID.Sft_PortalLeftPanelModel, ReportStrings.ID.Sft_PortalLeftPanelModelDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftPanelStrappingAttachment", new OfsDataProvider.DataSetInternalField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.Sft_PortalLeftPanelStrappingAttachment, ReportStrings.ID.Sft_PortalLeftPanelStrappingAttachmentDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftPanelStrappingMaterial", new OfsDataProvider.DataSetInternalField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.Sft_PortalLeftPanelStrappingMaterial, ReportStrings.ID.Sft_PortalLeftPanelStrappingMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftPostModel", new OfsDataProvider.DataSetInternalField("PortalLeftPostModel", ReportStrings.ID.Sft_PortalLeftPostModel, ReportStrings.ID.Sft_PortalLeftPostModelDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftPostPlies", new OfsDataProvider.DataSetInternalField("PortalLeftPostPlies", ReportStrings.ID.Sft_PortalLeftPostPlies, ReportStrings.ID.Sft_PortalLeftPostPliesDescription, typeof(float), 0.0f));
        containedFields.Add("PortalLeftBeamPocketTemplateName", new OfsDataProvider.DataSetInternalField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.Sft_PortalLeftBeamPocketTemplateName, ReportStrings.ID.Sft_PortalLeftBeamPocketTemplateNameDescription, typeof(string), string.Empty));
        containedFields.Add("PortalLeftBeamPocketSupportTemplateName", new OfsDataProvider.DataSetInternalField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.Sft_PortalLeftBeamPocketSupportTemplateName, ReportStrings.ID.Sft_PortalLeftBeamPocketSupportTemplateNameDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightComponent", new OfsDataProvider.DataSetInternalField("PortalRightComponent", ReportStrings.ID.Sft_PortalRightComponent, ReportStrings.ID.Sft_PortalRightComponentDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightComponentPlacementType", new OfsDataProvider.DataSetInternalField("PortalRightComponentPlacementType", ReportStrings.ID.Sft_PortalRightComponentPlacementType, ReportStrings.ID.Sft_PortalRightComponentPlacementTypeDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightPanelModel", new OfsDataProvider.DataSetInternalField("PortalRightPanelModel", ReportStrings.ID.Sft_PortalRightPanelModel, ReportStrings.ID.Sft_PortalRightPanelModelDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightPanelStrappingAttachment", new OfsDataProvider.DataSetInternalField("PortalRightPanelStrappingAttachment", ReportStrings.ID.Sft_PortalRightPanelStrappingAttachment, ReportStrings.ID.Sft_PortalRightPanelStrappingAttachmentDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightPanelStrappingMaterial", new OfsDataProvider.DataSetInternalField("PortalRightPanelStrappingMaterial", ReportStrings.ID.Sft_PortalRightPanelStrappingMaterial, ReportStrings.ID.Sft_PortalRightPanelStrappingMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightPostModel", new OfsDataProvider.DataSetInternalField("PortalRightPostModel", ReportStrings.ID.Sft_PortalRightPostModel, ReportStrings.ID.Sft_PortalRightPostModelDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightPostPlies", new OfsDataProvider.DataSetInternalField("PortalRightPostPlies", ReportStrings.ID.Sft_PortalRightPostPlies, ReportStrings.ID.Sft_PortalRightPostPliesDescription, typeof(float), 0.0f));
        containedFields.Add("PortalRightBeamPocketTemplateName", new OfsDataProvider.DataSetInternalField("PortalRightBeamPocketTemplateName", ReportStrings.ID.Sft_PortalRightBeamPocketTemplateName, ReportStrings.ID.Sft_PortalRightBeamPocketTemplateNameDescription, typeof(string), string.Empty));
        containedFields.Add("PortalRightBeamPocketSupportTemplateName", new OfsDataProvider.DataSetInternalField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.Sft_PortalRightBeamPocketSupportTemplateName, ReportStrings.ID.Sft_PortalRightBeamPocketSupportTemplateNameDescription, typeof(string), string.Empty));
        containedFields.Add("PortalHeaderMaterial", new OfsDataProvider.DataSetInternalField("PortalHeaderMaterial", ReportStrings.ID.Sft_PortalHeaderMaterial, ReportStrings.ID.Sft_PortalHeaderMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("PortalHeaderMaterialPly", new OfsDataProvider.DataSetInternalField("PortalHeaderMaterialPly", ReportStrings.ID.Sft_PortalHeaderMaterialPly, ReportStrings.ID.Sft_PortalHeaderMaterialPlyDescription, typeof(float), 0.0f));
        containedFields.Add("PortalHeaderHeight", new OfsDataProvider.DataSetInternalField("PortalHeaderHeight", ReportStrings.ID.Sft_PortalHeaderHeight, ReportStrings.ID.Sft_PortalHeaderHeightDescription, typeof(float), 0.0f));
        containedFields.Add("PortalLabel", new OfsDataProvider.DataSetInternalField("PortalLabel", ReportStrings.ID.Sft_PortalLabel, ReportStrings.ID.Sft_PortalLabelDescription, typeof(string), string.Empty));
        // The four FTAO strip bracing keys are all string entries that start empty.
        containedFields.Add("FTAOStripBracingReferenceSide", new OfsDataProvider.DataSetInternalField("FTAOStripBracingReferenceSide", ReportStrings.ID.Sft_FTAOStripBracingReferenceSide, ReportStrings.ID.Sft_FTAOStripBracingReferenceSide, typeof(string), string.Empty));
        containedFields.Add("FTAOStripBracingAttachment", new OfsDataProvider.DataSetInternalField("FTAOStripBracingAttachment", ReportStrings.ID.Sft_FTAOStripBracingAttachment, ReportStrings.ID.Sft_FTAOStripBracingAttachmentDescription, typeof(string), string.Empty));
        containedFields.Add("FTAOStripBracingMaterial", new OfsDataProvider.DataSetInternalField("FTAOStripBracingMaterial", ReportStrings.ID.Sft_FTAOStripBracingMaterial, ReportStrings.ID.Sft_FTAOStripBracingMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("FTAOStripBracingAppliedAgainst", new OfsDataProvider.DataSetInternalField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.Sft_FTAOStripBracingAppliedAgainst, ReportStrings.ID.Sft_FTAOStripBracingAppliedAgainstDescription, typeof(string), string.Empty));
        // The stud tie keys are registered here. StudTieGenerateAutomatic is registered as
        // typeof(string), matching its string property, and StudTieQuantity as an int with 0.
        containedFields.Add("IsStudTie", new OfsDataProvider.DataSetInternalField("IsStudTie", ReportStrings.ID.Sft_IsStudTie, ReportStrings.ID.Sft_IsStudTieDescription, typeof(bool), false));
        containedFields.Add("StudTieGenerateAutomatic", new OfsDataProvider.DataSetInternalField("StudTieGenerateAutomatic", ReportStrings.ID.Sft_StudTieGenerateAutomatic, ReportStrings.ID.Sft_StudTieGenerateAutomaticDescription, typeof(string), string.Empty));
        containedFields.Add("StudTieSpacing", new OfsDataProvider.DataSetInternalField("StudTieSpacing", ReportStrings.ID.Sft_StudTieSpacing, ReportStrings.ID.Sft_StudTieSpacingDescription, typeof(float), 0.0f));
        containedFields.Add("StudTieMaterial", new OfsDataProvider.DataSetInternalField("StudTieMaterial", ReportStrings.ID.Sft_StudTieMaterial, ReportStrings.ID.Sft_StudTieMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("StudTieQuantity", new OfsDataProvider.DataSetInternalField("StudTieQuantity", ReportStrings.ID.Sft_StudTieQuantity, ReportStrings.ID.Sft_StudTieQuantityDescription, typeof(int), 0));
        containedFields.Add("StudTieAttachment", new OfsDataProvider.DataSetInternalField("StudTieAttachment", ReportStrings.ID.Sft_StudTieAttachment, ReportStrings.ID.Sft_StudTieAttachmentDescription, typeof(string), string.Empty));
        containedFields.Add("StudTieElevationLocation", new OfsDataProvider.DataSetInternalField("StudTieElevationLocation", ReportStrings.ID.Sft_StudTieElevationLocation, ReportStrings.ID.Sft_StudTieElevationLocationDescription, typeof(string), string.Empty));
        containedFields.Add("StudTiePieceCostPrice", new OfsDataProvider.DataSetInternalField("StudTiePieceCostPrice", ReportStrings.ID.Sft_StudTiePieceCostPrice, ReportStrings.ID.Sft_StudTiePieceCostPriceDescription, typeof(float), 0f));
        // The receptacle keys follow, with IsReceptacle in the middle of the group and the shift
        // tolerance defaulting to 0f.
        containedFields.Add("ReceptacleInfo_PartCode", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_PartCode", ReportStrings.ID.Sft_ReceptaclePartCode, ReportStrings.ID.Sft_ReceptaclePartCodeDescription, typeof(string), string.Empty));
        containedFields.Add("ReceptacleInfo_Material", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_Material", ReportStrings.ID.Sft_ReceptacleMaterial, ReportStrings.ID.Sft_ReceptacleMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("ReceptacleInfo_Attachment", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_Attachment", ReportStrings.ID.Sft_ReceptacleAttachment, ReportStrings.ID.Sft_ReceptacleAttachmentDescription, typeof(string), string.Empty));
        containedFields.Add("IsReceptacle", new OfsDataProvider.DataSetInternalField("IsReceptacle", ReportStrings.ID.Sft_IsReceptacle, ReportStrings.ID.Sft_IsReceptacleDescription, typeof(bool), false));
        containedFields.Add("ReceptacleInfo_PartTypeName", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_PartTypeName", ReportStrings.ID.Sft_ReceptaclePartTypeName, ReportStrings.ID.Sft_ReceptaclePartTypeNameDescription, typeof(string), string.Empty));
        containedFields.Add("ReceptacleInfo_PartTypeDisplayName", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.Sft_ReceptaclePartTypeDislayName, ReportStrings.ID.Sft_ReceptaclePartTypeDislayNameDescription, typeof(string), string.Empty));
        containedFields.Add("ReceptacleInfo_ShiftToNearestMember", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.Sft_ReceptacleShiftedToNearest, ReportStrings.ID.Sft_ReceptacleShiftedToNearestDescription, typeof(bool), false));
        containedFields.Add("ReceptacleInfo_ShiftTolerance", new OfsDataProvider.DataSetInternalField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.Sft_ReceptacleShiftTolerance, ReportStrings.ID.Sft_ReceptacleShiftToleranceDescription, typeof(float), 0f));
        // The corner filler keys are the last ones registered. Any new key added after them must
        // also be given a property and an assignment in the copy constructor.
        containedFields.Add("CornerFillerCurrentScheme", new OfsDataProvider.DataSetInternalField("CornerFillerCurrentScheme", ReportStrings.ID.Sft_CornerFillerCurrentScheme, ReportStrings.ID.Sft_CornerFillerCurrentSchemeDescription, typeof(string), string.Empty));
        containedFields.Add("CornerFillerMaterial", new OfsDataProvider.DataSetInternalField("CornerFillerMaterial", ReportStrings.ID.Sft_CornerFillerMaterial, ReportStrings.ID.Sft_CornerFillerMaterialDescription, typeof(string), string.Empty));
        containedFields.Add("CornerFillerTopHeight", new OfsDataProvider.DataSetInternalField("CornerFillerTopHeight", ReportStrings.ID.Sft_CornerFillerTopHeight, ReportStrings.ID.Sft_CornerFillerTopHeightDescription, typeof(float), 0f));
        containedFields.Add("CornerFillerBottomHeight", new OfsDataProvider.DataSetInternalField("CornerFillerBottomHeight", ReportStrings.ID.Sft_CornerFillerBottomHeight, ReportStrings.ID.Sft_CornerFillerBottomHeightDescription, typeof(float), 0f));
        containedFields.Add("CornerFillerLabel", new OfsDataProvider.DataSetInternalField("CornerFillerLabel", ReportStrings.ID.Sft_CornerFillerLabel, ReportStrings.ID.Sft_CornerFillerLabelDescription, typeof(string), string.Empty));
    }

    /// <summary>
    /// Builds a row with the same values as rowToCopy but its own field objects, because the
    /// chained this() first registers fresh fields for every key. Without that call, each setter
    /// below would look up a key not yet added. If rowToCopy is null, the first property read
    /// throws NullReferenceException after this() has already run.
    /// </summary>
    public CostingRow(CostingRow rowToCopy)
        : this()
    {
        // Every value goes through the source's getter and this row's setter, so it passes the
        // same cast as a normal read. The order of assignments has no effect, because no setter
        // reads another key.
        WallLength = rowToCopy.WallLength;
        WallUnitCost = rowToCopy.WallUnitCost;
        // Strings are immutable, and the numeric, bool and Guid values are value types. After the
        // copy, assigning a property on either row never shows up on the other row.
        BundleName = rowToCopy.BundleName;
        MaterialName = rowToCopy.MaterialName;
        MaterialActLinearFootage = rowToCopy.MaterialActLinearFootage;
        MaterialActBoardFootage = rowToCopy.MaterialActBoardFootage;
        MaterialNomLinearFootage = rowToCopy.MaterialNomLinearFootage;
        MaterialNomBoardFootageActualLength = rowToCopy.MaterialNomBoardFootageActualLength;
        MaterialNomBoardFootage = rowToCopy.MaterialNomBoardFootage;
        WoodWallMemMaterialCost = rowToCopy.WoodWallMemMaterialCost;
        WallTypeName = rowToCopy.WallTypeName;
        JobName = rowToCopy.JobName;
        WallLevelName = rowToCopy.WallLevelName;
        WallTotalCost = rowToCopy.WallTotalCost;
        MFBaseUnit = rowToCopy.MFBaseUnit;
        MFRefUnit = rowToCopy.MFRefUnit;
        // Flags are copied just like the values, so a copy carries the same flag states as its
        // source, even when a flag and its values disagree.
        IsMaterialSheathing = rowToCopy.IsMaterialSheathing;
        SheathingBoardFootage = rowToCopy.SheathingBoardFootage;
        SheathingArea = rowToCopy.SheathingArea;
        SheathingCost = rowToCopy.SheathingCost;
        IsMaterialWoodWallMem = rowToCopy.IsMaterialWoodWallMem;
        IsMaterialStripBracing = rowToCopy.IsMaterialStripBracing;
        StripCost = rowToCopy.StripCost;
        StripLength = rowToCopy.StripLength;
        WallPricingMethod = rowToCopy.WallPricingMethod;
        BundleUniqueID = rowToCopy.BundleUniqueID;
        // The -1 defaults are copied as they are. A copy of an unfilled row still reads -1 for
        // NumberOfSheets, LooseTotalQuantity and FastenerCosting_Quantity.
        NumberOfSheets = rowToCopy.NumberOfSheets;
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
        LooseActualLinearFootage = rowToCopy.LooseActualLinearFootage;
        LooseActualBoardFootage = rowToCopy.LooseActualBoardFootage;
        LooseSheathingBoardFootage = rowToCopy.LooseSheathingBoardFootage;
        LooseSheathingSqFootage = rowToCopy.LooseSheathingSqFootage;
        LooseIsSheathing = rowToCopy.LooseIsSheathing;
        // Copies the Guid by value. A source holding Guid.Empty gives a copy holding Guid.Empty.
        MaterialInfo_MaterialID = rowToCopy.MaterialInfo_MaterialID;
        MaterialInfo_StockLength = rowToCopy.MaterialInfo_StockLength;
        MaterialInfo_PanelType = rowToCopy.MaterialInfo_PanelType;
        MaterialInfo_ActualBoardLength = rowToCopy.MaterialInfo_ActualBoardLength;
        MaterialInfo_IsPrecut = rowToCopy.MaterialInfo_IsPrecut;
        PriceEach = rowToCopy.PriceEach;
        WallName = rowToCopy.WallName;
        WallGUID = rowToCopy.WallGUID;
        OriginalMaterialName = rowToCopy.OriginalMaterialName;
        // The holdown assignments copy both flags and both int ply counts, in the order of the
        // properties.
        IsHoldown = rowToCopy.IsHoldown;
        HoldownMaterial = rowToCopy.HoldownMaterial;
        HoldownMirrored = rowToCopy.HoldownMirrored;
        HoldownLocation = rowToCopy.HoldownLocation;
        HoldownVerticalOffset = rowToCopy.HoldownVerticalOffset;
        HoldownMinimumClearance = rowToCopy.HoldownMinimumClearance;
        HoldownPlaceAdjacentStuds = rowToCopy.HoldownPlaceAdjacentStuds;
        HoldownAdjacentStudPlies = rowToCopy.HoldownAdjacentStudPlies;
        HoldownAdjacentStudMaterial = rowToCopy.HoldownAdjacentStudMaterial;
        HoldownPlaceOppositeStuds = rowToCopy.HoldownPlaceOppositeStuds;
        HoldownOppositeStudPlies = rowToCopy.HoldownOppositeStudPlies;
        HoldownPieceCostPrice = rowToCopy.HoldownPieceCostPrice;
        // The shear and portal assignments follow the property order exactly. The left and right
        // portal groups stay mirrored here as well.
        IsShearPanelMember = rowToCopy.IsShearPanelMember;
        ShearComponentType = rowToCopy.ShearComponentType;
        ShearModel = rowToCopy.ShearModel;
        ShearPlacementType = rowToCopy.ShearPlacementType;
        ShearFabricationType = rowToCopy.ShearFabricationType;
        ShearStrappingAttachment = rowToCopy.ShearStrappingAttachment;
        ShearStrappingMaterial = rowToCopy.ShearStrappingMaterial;
        ShearCavityDirection = rowToCopy.ShearCavityDirection;
        IsPortalMember = rowToCopy.IsPortalMember;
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
        // The FTAO, stud tie and receptacle assignments that follow copy strings, floats, the int
        // StudTieQuantity and the bools, with no conversion.
        FTAOStripBracingReferenceSide = rowToCopy.FTAOStripBracingReferenceSide;
        FTAOStripBracingAttachment = rowToCopy.FTAOStripBracingAttachment;
        FTAOStripBracingMaterial = rowToCopy.FTAOStripBracingMaterial;
        FTAOStripBracingAppliedAgainst = rowToCopy.FTAOStripBracingAppliedAgainst;
        IsStudTie = rowToCopy.IsStudTie;
        StudTieGenerateAutomatic = rowToCopy.StudTieGenerateAutomatic;
        StudTieSpacing = rowToCopy.StudTieSpacing;
        StudTieMaterial = rowToCopy.StudTieMaterial;
        StudTieQuantity = rowToCopy.StudTieQuantity;
        StudTieAttachment = rowToCopy.StudTieAttachment;
        StudTieElevationLocation = rowToCopy.StudTieElevationLocation;
        StudTiePieceCostPrice = rowToCopy.StudTiePieceCostPrice;
        ReceptacleInfo_PartCode = rowToCopy.ReceptacleInfo_PartCode;
        ReceptacleInfo_Material = rowToCopy.ReceptacleInfo_Material;
        ReceptacleInfo_Attachment = rowToCopy.ReceptacleInfo_Attachment;
        IsReceptacle = rowToCopy.IsReceptacle;
        ReceptacleInfo_PartTypeName = rowToCopy.ReceptacleInfo_PartTypeName;
        ReceptacleInfo_PartTypeDisplayName = rowToCopy.ReceptacleInfo_PartTypeDisplayName;
        ReceptacleInfo_ShiftToNearestMember = rowToCopy.ReceptacleInfo_ShiftToNearestMember;
        ReceptacleInfo_ShiftTolerance = rowToCopy.ReceptacleInfo_ShiftTolerance;
        // The corner filler block closes the copy, matching the order in which its keys were
        // registered.
        CornerFillerCurrentScheme = rowToCopy.CornerFillerCurrentScheme;
        CornerFillerMaterial = rowToCopy.CornerFillerMaterial;
        CornerFillerTopHeight = rowToCopy.CornerFillerTopHeight;
        CornerFillerBottomHeight = rowToCopy.CornerFillerBottomHeight;
        // This is the last assignment. A key added to the parameterless constructor but not
        // assigned in this constructor is left at its registered default in every copy, and no
        // error is raised.
        CornerFillerLabel = rowToCopy.CornerFillerLabel;
    }
}
