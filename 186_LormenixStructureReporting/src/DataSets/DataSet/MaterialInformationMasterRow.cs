/*
 * Holds one row of the material information report as a collection of named fields: each typed
 * property reads or writes the Value of an entry in the inherited containedFields collection,
 * found by a string key equal to the property name. The parameterless constructor registers all
 * 109 entries with a key, a name and label string ID, a CLR type and a default. Most entries also
 * get a condition computed from the MaterialInformationQuery costing and plan-view flags when the
 * row is built. The copy constructor runs that registration first and then copies every value
 * across through the properties. Each property, its registration line and its copy line must agree
 * in key and type.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.DataSets.Master_Queries;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// Adds no storage of its own: every value lives in containedFields from the base class, which
	/// base() has run before the constructor body starts its Add calls. The class defines 109
	/// properties, each with one matching registration and one matching copy line, listed in the
	/// same order in all three places.
	/// </summary>
	public class MaterialInformationMasterRow : BaseReportingRow 
	{
       #region "Fields"

        #region "Internal fields"

        /// <summary>
        /// Float entry. Its key must match the key registered in the constructor exactly. The
        /// getter's cast to float is satisfied by the registered default 0f and by anything written
        /// through this setter.
        /// </summary>
        public float Depth
        {
            // The entry is looked up again on every read and nothing is cached here, so a value
            // placed directly into containedFields under this key is seen at once.
            get { return ((float)containedFields["Depth"].Value); }
            // Stores the value as given, with no range or sign check; a negative, zero or NaN
            // depth is kept unchanged.
            set { containedFields["Depth"].Value = value; }
        }

        /// <summary>
        /// Text entry that starts as string.Empty. Unlike Depth, which depends only on the
        /// material-costing flag, its registered condition is true when either the material-costing
        /// or the connector-costing flag is set.
        /// </summary>
        public string AdditionalChargeName
        {
            get { return ((string)containedFields["AdditionalChargeName"].Value); }
            set { containedFields["AdditionalChargeName"].Value = value; }
        }

        /// <summary>
        /// Held as a float, while the four tax values further down are held as strings, so charges
        /// and taxes reach the report in different forms.
        /// </summary>
        public float AdditionalChargeValue
        {
            get { return ((float)containedFields["AdditionalChargeValue"].Value); }
            set { containedFields["AdditionalChargeValue"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry; its display strings come from the GlueDivider name and label IDs,
        /// so search for those IDs when changing its caption.
        /// </summary>
        public string Attachment
        {
            get { return ((string)containedFields["Attachment"].Value); }
            set { containedFields["Attachment"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string BackerBlocks
        {
            get { return ((string)containedFields["BackerBlocks"].Value); }
            set { containedFields["BackerBlocks"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry whose display strings come from the Bundling IDs.
        /// </summary>
        public string Bundle
        {
            get { return ((string)containedFields["Bundle"].Value); }
            set { containedFields["Bundle"].Value = value; }
        }

        /// <summary>
        /// Costing text entry; its condition depends only on the material-costing flag, as do the
        /// EntityTypeSortNumber and MaterialSortID entries.
        /// </summary>
        public string Category
        {
            get { return ((string)containedFields["Category"].Value); }
            set { containedFields["Category"].Value = value; }
        }

        /// <summary>
        /// Held as text, so any ordering on this value compares characters rather than numbers:
        /// "10" comes before "9" unless the text is padded or converted first.
        /// </summary>
        public string CategorySortNumber
        {
            get { return ((string)containedFields["CategorySortNumber"].Value); }
            set { containedFields["CategorySortNumber"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string ChordType
        {
            get { return ((string)containedFields["ChordType"].Value); }
            set { containedFields["ChordType"].Value = value; }
        }

        /// <summary>
        /// Its condition depends only on the connector-costing flag, whereas the plain Manufacturer
        /// entry further down depends on the plan-view flag.
        /// </summary>
        public string ConnectorManufacturer
        {
            get { return ((string)containedFields["ConnectorManufacturer"].Value); }
            set { containedFields["ConnectorManufacturer"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition uses the plan-view flag, and its display
        /// strings use the ConnectorUserDefinedProduct IDs.
        /// </summary>
        public bool ConnectorUserDefined
        {
            get { return ((bool)containedFields["ConnectorUserDefined"].Value); }
            set { containedFields["ConnectorUserDefined"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string DoorSwing
        {
            get { return ((string)containedFields["DoorSwing"].Value); }
            set { containedFields["DoorSwing"].Value = value; }
        }

        /// <summary>
        /// Another sort value held as text, with the same character-by-character ordering as
        /// CategorySortNumber; its condition depends only on the material-costing flag.
        /// </summary>
        public string EntityTypeSortNumber
        {
            get { return ((string)containedFields["EntityTypeSortNumber"].Value); }
            set { containedFields["EntityTypeSortNumber"].Value = value; }
        }

        /// <summary>
        /// First of five Estimate entries. All five are plan-view strings that default to
        /// string.Empty.
        /// </summary>
        public string EstimateCalculation
        {
            get { return ((string)containedFields["EstimateCalculation"].Value); }
            set { containedFields["EstimateCalculation"].Value = value; }
        }

        /// <summary>
        /// Held as text; this class never evaluates or parses the formula, it only stores and
        /// returns it.
        /// </summary>
        public string EstimateFormula
        {
            get { return ((string)containedFields["EstimateFormula"].Value); }
            set { containedFields["EstimateFormula"].Value = value; }
        }

        /// <summary>
        /// Text entry; the bool ShowEstimateMBAItem is a separate entry and is not linked to this
        /// one by any code here.
        /// </summary>
        public string EstimateMBAItem
        {
            get { return ((string)containedFields["EstimateMBAItem"].Value); }
            set { containedFields["EstimateMBAItem"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry from the Estimate group.
        /// </summary>
        public string EstimateName
        {
            get { return ((string)containedFields["EstimateName"].Value); }
            set { containedFields["EstimateName"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry from the Estimate group.
        /// </summary>
        public string EstimateSelection
        {
            get { return ((string)containedFields["EstimateSelection"].Value); }
            set { containedFields["EstimateSelection"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string Face
        {
            get { return ((string)containedFields["Face"].Value); }
            set { containedFields["Face"].Value = value; }
        }

        /// <summary>
        /// Its condition depends only on the connector-costing flag, which it shares with
        /// Fasteners, Flange and SupportedMemberFasteners.
        /// </summary>
        public string FaceNails
        {
            get { return ((string)containedFields["FaceNails"].Value); }
            set { containedFields["FaceNails"].Value = value; }
        }

        /// <summary>
        /// Connector-costing text entry that defaults to string.Empty.
        /// </summary>
        public string Fasteners
        {
            get { return ((string)containedFields["Fasteners"].Value); }
            set { containedFields["Fasteners"].Value = value; }
        }

        /// <summary>
        /// Connector-costing text entry that defaults to string.Empty.
        /// </summary>
        public string Flange
        {
            get { return ((string)containedFields["Flange"].Value); }
            set { containedFields["Flange"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry whose display strings come from the StandHeader IDs.
        /// </summary>
        public string Header
        {
            get { return ((string)containedFields["Header"].Value); }
            set { containedFields["Header"].Value = value; }
        }

        /// <summary>
        /// Plan-view float that defaults to 0f; it is stored apart from the Header text and is not
        /// derived from it.
        /// </summary>
        public float HeaderHeight
        {
            get { return ((float)containedFields["HeaderHeight"].Value); }
            set { containedFields["HeaderHeight"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string HeaderMaterial
        {
            get { return ((string)containedFields["HeaderMaterial"].Value); }
            set { containedFields["HeaderMaterial"].Value = value; }
        }

        /// <summary>
        /// Plan-view float that defaults to 0f.
        /// </summary>
        public float Height
        {
            get { return ((float)containedFields["Height"].Value); }
            set { containedFields["Height"].Value = value; }
        }

        /// <summary>
        /// First of the Hide flags. Every Hide flag defaults to false, so each one reads false on a
        /// new row until a caller sets it.
        /// </summary>
        public bool HideAdditionalCharges
        {
            get { return ((bool)containedFields["HideAdditionalCharges"].Value); }
            set { containedFields["HideAdditionalCharges"].Value = value; }
        }

        /// <summary>
        /// Its condition is true when either costing flag is set.
        /// </summary>
        public bool HideCurrentSubtotal
        {
            get { return ((bool)containedFields["HideCurrentSubtotal"].Value); }
            set { containedFields["HideCurrentSubtotal"].Value = value; }
        }

        /// <summary>
        /// Its condition depends only on the connector-costing flag, like RowContainsHangerInfo;
        /// the other price and tax Hide flags accept either costing flag.
        /// </summary>
        public bool HideHangers
        {
            get { return ((bool)containedFields["HideHangers"].Value); }
            set { containedFields["HideHangers"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition is true when either costing flag is set.
        /// </summary>
        public bool HideListPrice
        {
            get { return ((bool)containedFields["HideListPrice"].Value); }
            set { containedFields["HideListPrice"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false. Nothing here ties it to HideListPrice or HideTotalPrice;
        /// each flag is set on its own.
        /// </summary>
        public bool HidePrice
        {
            get { return ((bool)containedFields["HidePrice"].Value); }
            set { containedFields["HidePrice"].Value = value; }
        }

        /// <summary>
        /// General tax flag, kept separate from the four numbered tax flags that follow; no code
        /// here derives one from the others.
        /// </summary>
        public bool HideTaxes
        {
            get { return ((bool)containedFields["HideTaxes"].Value); }
            set { containedFields["HideTaxes"].Value = value; }
        }

        /// <summary>
        /// The numbered tax entries are ordered Four, One, Three, Two in the properties, the
        /// registrations and the copy list alike; keeping that order makes the three lists easy to
        /// compare.
        /// </summary>
        public bool HideTaxFour
        {
            get { return ((bool)containedFields["HideTaxFour"].Value); }
            set { containedFields["HideTaxFour"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition is true when either costing flag is set.
        /// </summary>
        public bool HideTaxOne
        {
            get { return ((bool)containedFields["HideTaxOne"].Value); }
            set { containedFields["HideTaxOne"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition is true when either costing flag is set.
        /// </summary>
        public bool HideTaxThree
        {
            get { return ((bool)containedFields["HideTaxThree"].Value); }
            set { containedFields["HideTaxThree"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition is true when either costing flag is set.
        /// </summary>
        public bool HideTaxTwo
        {
            get { return ((bool)containedFields["HideTaxTwo"].Value); }
            set { containedFields["HideTaxTwo"].Value = value; }
        }

        /// <summary>
        /// Its condition uses the plan-view flag, while HidePrice and HideListPrice use the costing
        /// flags, to match TotalPrice, which is also plan-view.
        /// </summary>
        public bool HideTotalPrice
        {
            get { return ((bool)containedFields["HideTotalPrice"].Value); }
            set { containedFields["HideTotalPrice"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition depends only on the material-costing flag.
        /// </summary>
        public bool HideWallFraming
        {
            get { return ((bool)containedFields["HideWallFraming"].Value); }
            set { containedFields["HideWallFraming"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition depends only on the material-costing flag,
        /// like HideWallFraming.
        /// </summary>
        public bool HideWallFramingPlyColumn
        {
            get { return ((bool)containedFields["HideWallFramingPlyColumn"].Value); }
            set { containedFields["HideWallFramingPlyColumn"].Value = value; }
        }

        /// <summary>
        /// The only entry whose condition combines the material-costing and plan-view flags.
        /// </summary>
        public string KingStud
        {
            get { return ((string)containedFields["KingStud"].Value); }
            set { containedFields["KingStud"].Value = value; }
        }

        /// <summary>
        /// Costing float that defaults to 0f; it is a separate entry from PanelLength.
        /// </summary>
        public float Length
        {
            get { return ((float)containedFields["Length"].Value); }
            set { containedFields["Length"].Value = value; }
        }

        /// <summary>
        /// Level name held as text, next to the Guid in LevelID; nothing here keeps the two
        /// consistent.
        /// </summary>
        public string Level
        {
            get { return ((string)containedFields["Level"].Value); }
            set { containedFields["Level"].Value = value; }
        }

        /// <summary>
        /// Guid that defaults to Guid.Empty. Its registration is the only one that passes the extra
        /// true argument without a condition.
        /// </summary>
        public Guid LevelID
        {
            get { return ((Guid)containedFields["LevelID"].Value); }
            set { containedFields["LevelID"].Value = value; }
        }

        /// <summary>
        /// Sort value held as text, so "10" orders before "2" if it is compared as a string.
        /// </summary>
        public string LevelSortNumber
        {
            get { return ((string)containedFields["LevelSortNumber"].Value); }
            set { containedFields["LevelSortNumber"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry whose display strings come from the ComponentName IDs.
        /// </summary>
        public string ListName
        {
            get { return ((string)containedFields["ListName"].Value); }
            set { containedFields["ListName"].Value = value; }
        }

        /// <summary>
        /// Float that defaults to 0f; its condition is true when either costing flag is set. It is
        /// stored apart from Price and is not derived from it.
        /// </summary>
        public float ListPrice
        {
            get { return ((float)containedFields["ListPrice"].Value); }
            set { containedFields["ListPrice"].Value = value; }
        }

        /// <summary>
        /// Held as a string rather than a bool, so it can carry whatever text the caller supplies.
        /// </summary>
        public string LoadBearing
        {
            get { return ((string)containedFields["LoadBearing"].Value); }
            set { containedFields["LoadBearing"].Value = value; }
        }

        /// <summary>
        /// Plan-view float that defaults to 0f.
        /// </summary>
        public float Location
        {
            get { return ((float)containedFields["Location"].Value); }
            set { containedFields["Location"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry; ConnectorManufacturer is a separate entry.
        /// </summary>
        public string Manufacturer
        {
            get { return ((string)containedFields["Manufacturer"].Value); }
            set { containedFields["Manufacturer"].Value = value; }
        }

        /// <summary>
        /// First of four material-costing mode bools, all defaulting to false and depending only on
        /// the material-costing flag. Nothing here makes them exclusive, so several can be true at
        /// the same time.
        /// </summary>
        public bool MaterialCostingTotalByCost
        {
            get { return ((bool)containedFields["MaterialCostingTotalByCost"].Value); }
            set { containedFields["MaterialCostingTotalByCost"].Value = value; }
        }

        /// <summary>
        /// Its display strings come from the shortened MaterialCostingTotalByP IDs.
        /// </summary>
        public bool MaterialCostingTotalByPrice
        {
            get { return ((bool)containedFields["MaterialCostingTotalByPrice"].Value); }
            set { containedFields["MaterialCostingTotalByPrice"].Value = value; }
        }

        /// <summary>
        /// Costing mode bool that defaults to false.
        /// </summary>
        public bool MaterialCostingUnitByCost
        {
            get { return ((bool)containedFields["MaterialCostingUnitByCost"].Value); }
            set { containedFields["MaterialCostingUnitByCost"].Value = value; }
        }

        /// <summary>
        /// Costing mode bool that defaults to false.
        /// </summary>
        public bool MaterialCostingUnitByPrice
        {
            get { return ((bool)containedFields["MaterialCostingUnitByPrice"].Value); }
            set { containedFields["MaterialCostingUnitByPrice"].Value = value; }
        }

        /// <summary>
        /// Sort value held as text; unlike CategorySortNumber and EntityTypeSortNumber, its
        /// condition uses the plan-view flag.
        /// </summary>
        public string MaterialListSortNumber
        {
            get { return ((string)containedFields["MaterialListSortNumber"].Value); }
            set { containedFields["MaterialListSortNumber"].Value = value; }
        }

        /// <summary>
        /// Held as a string even though it is named as an ID; its condition depends only on the
        /// material-costing flag.
        /// </summary>
        public string MaterialSortID
        {
            get { return ((string)containedFields["MaterialSortID"].Value); }
            set { containedFields["MaterialSortID"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition uses the plan-view flag, the same as
        /// ConnectorUserDefined.
        /// </summary>
        public bool MaterialUserDefined
        {
            get { return ((bool)containedFields["MaterialUserDefined"].Value); }
            set { containedFields["MaterialUserDefined"].Value = value; }
        }

        /// <summary>
        /// Its condition depends only on the material-costing flag, while FaceNails uses the
        /// connector-costing flag and TopNails accepts either.
        /// </summary>
        public string MemberNails
        {
            get { return ((string)containedFields["MemberNails"].Value); }
            set { containedFields["MemberNails"].Value = value; }
        }

        /// <summary>
        /// Quantity held as text, so any arithmetic on it needs a parse first; its condition is
        /// true when either costing flag is set.
        /// </summary>
        public string NetQuantity
        {
            get { return ((string)containedFields["NetQuantity"].Value); }
            set { containedFields["NetQuantity"].Value = value; }
        }

        /// <summary>
        /// Costing float that defaults to 0f and is stored apart from Depth.
        /// </summary>
        public float NominalDepth
        {
            get { return ((float)containedFields["NominalDepth"].Value); }
            set { containedFields["NominalDepth"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string OpeningLabel
        {
            get { return ((string)containedFields["OpeningLabel"].Value); }
            set { containedFields["OpeningLabel"].Value = value; }
        }

        /// <summary>
        /// First of three plan-view panel floats (height, length, thickness), all defaulting to 0f.
        /// </summary>
        public float PanelHeight
        {
            get { return ((float)containedFields["PanelHeight"].Value); }
            set { containedFields["PanelHeight"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string PanelLabel
        {
            get { return ((string)containedFields["PanelLabel"].Value); }
            set { containedFields["PanelLabel"].Value = value; }
        }

        /// <summary>
        /// Plan-view float that defaults to 0f.
        /// </summary>
        public float PanelLength
        {
            get { return ((float)containedFields["PanelLength"].Value); }
            set { containedFields["PanelLength"].Value = value; }
        }

        /// <summary>
        /// Plan-view float that defaults to 0f.
        /// </summary>
        public float PanelThickness
        {
            get { return ((float)containedFields["PanelThickness"].Value); }
            set { containedFields["PanelThickness"].Value = value; }
        }

        /// <summary>
        /// Costing text entry that defaults to string.Empty.
        /// </summary>
        public string PartCode
        {
            get { return ((string)containedFields["PartCode"].Value); }
            set { containedFields["PartCode"].Value = value; }
        }

        /// <summary>
        /// Ply count held as text; its condition depends only on the material-costing flag.
        /// </summary>
        public string Plies
        {
            get { return ((string)containedFields["Plies"].Value); }
            set { containedFields["Plies"].Value = value; }
        }

        /// <summary>
        /// Held as a string even though it is named as an ID; its condition depends only on the
        /// material-costing flag.
        /// </summary>
        public string PlotID
        {
            get { return ((string)containedFields["PlotID"].Value); }
            set { containedFields["PlotID"].Value = value; }
        }

        /// <summary>
        /// Float that defaults to 0f. TotalPrice is a separate stored entry and is never computed
        /// from this value.
        /// </summary>
        public float Price
        {
            get { return ((float)containedFields["Price"].Value); }
            set { containedFields["Price"].Value = value; }
        }

        /// <summary>
        /// Text entry whose condition is true when either costing flag is set.
        /// </summary>
        public string Product
        {
            get { return ((string)containedFields["Product"].Value); }
            set { containedFields["Product"].Value = value; }
        }

        /// <summary>
        /// Text entry whose condition is true when either costing flag is set.
        /// </summary>
        public string ProductType
        {
            get { return ((string)containedFields["ProductType"].Value); }
            set { containedFields["ProductType"].Value = value; }
        }

        /// <summary>
        /// Held as text like NetQuantity, but its condition uses the plan-view flag instead of the
        /// costing flags.
        /// </summary>
        public string Quantity
        {
            get { return ((string)containedFields["Quantity"].Value); }
            set { containedFields["Quantity"].Value = value; }
        }

        /// <summary>
        /// Each row holds its own copy of the title; nothing here shares it between rows.
        /// </summary>
        public string ReportTitle
        {
            get { return ((string)containedFields["ReportTitle"].Value); }
            set { containedFields["ReportTitle"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false. It is not derived from AdditionalChargeName or
        /// AdditionalChargeValue; a caller must set it.
        /// </summary>
        public bool RowContainsAdditionalChargeInfo
        {
            get { return ((bool)containedFields["RowContainsAdditionalChargeInfo"].Value); }
            set { containedFields["RowContainsAdditionalChargeInfo"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false; its condition depends only on the connector-costing flag,
        /// like HideHangers.
        /// </summary>
        public bool RowContainsHangerInfo
        {
            get { return ((bool)containedFields["RowContainsHangerInfo"].Value); }
            set { containedFields["RowContainsHangerInfo"].Value = value; }
        }

        /// <summary>
        /// Bool that defaults to false and is set on its own, not derived from the tax name or
        /// value entries.
        /// </summary>
        public bool RowContainsTaxInfo
        {
            get { return ((bool)containedFields["RowContainsTaxInfo"].Value); }
            set { containedFields["RowContainsTaxInfo"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string Sheathing
        {
            get { return ((string)containedFields["Sheathing"].Value); }
            set { containedFields["Sheathing"].Value = value; }
        }

        /// <summary>
        /// The only Show flag among the bools; it defaults to false like the Hide flags.
        /// </summary>
        public bool ShowEstimateMBAItem
        {
            get { return ((bool)containedFields["ShowEstimateMBAItem"].Value); }
            set { containedFields["ShowEstimateMBAItem"].Value = value; }
        }

        /// <summary>
        /// Held as text, so angles reach the report already formatted.
        /// </summary>
        public string Skew
        {
            get { return ((string)containedFields["Skew"].Value); }
            set { containedFields["Skew"].Value = value; }
        }

        /// <summary>
        /// Held as text, so the slope reaches the report already formatted.
        /// </summary>
        public string Slope
        {
            get { return ((string)containedFields["Slope"].Value); }
            set { containedFields["Slope"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string StudSize
        {
            get { return ((string)containedFields["StudSize"].Value); }
            set { containedFields["StudSize"].Value = value; }
        }

        /// <summary>
        /// Held as a string; its condition depends only on the material-costing flag, like TypeID.
        /// </summary>
        public string SubTypeID
        {
            get { return ((string)containedFields["SubTypeID"].Value); }
            set { containedFields["SubTypeID"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry. The matching SupportedMemberFasteners entry uses the
        /// connector-costing flag instead.
        /// </summary>
        public string SupportedMaterial
        {
            get { return ((string)containedFields["SupportedMaterial"].Value); }
            set { containedFields["SupportedMaterial"].Value = value; }
        }

        /// <summary>
        /// Its condition depends only on the connector-costing flag, while
        /// SupportingMemberFasteners accepts either costing flag.
        /// </summary>
        public string SupportedMemberFasteners
        {
            get { return ((string)containedFields["SupportedMemberFasteners"].Value); }
            set { containedFields["SupportedMemberFasteners"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string SupportingMaterial
        {
            get { return ((string)containedFields["SupportingMaterial"].Value); }
            set { containedFields["SupportingMaterial"].Value = value; }
        }

        /// <summary>
        /// Its condition is true when either costing flag is set, unlike the connector-only
        /// SupportedMemberFasteners.
        /// </summary>
        public string SupportingMemberFasteners
        {
            get { return ((string)containedFields["SupportingMemberFasteners"].Value); }
            set { containedFields["SupportingMemberFasteners"].Value = value; }
        }

        /// <summary>
        /// Each tax has a name entry and a value entry, both strings that start empty and accept
        /// either costing flag.
        /// </summary>
        public string TaxFourName
        {
            get { return ((string)containedFields["TaxFourName"].Value); }
            set { containedFields["TaxFourName"].Value = value; }
        }

        /// <summary>
        /// The tax value is held as text, so it is stored already formatted and must be parsed
        /// before any sum.
        /// </summary>
        public string TaxFourValue
        {
            get { return ((string)containedFields["TaxFourValue"].Value); }
            set { containedFields["TaxFourValue"].Value = value; }
        }

        /// <summary>
        /// Text entry for the first tax's name.
        /// </summary>
        public string TaxOneName
        {
            get { return ((string)containedFields["TaxOneName"].Value); }
            set { containedFields["TaxOneName"].Value = value; }
        }

        /// <summary>
        /// Tax value held as text.
        /// </summary>
        public string TaxOneValue
        {
            get { return ((string)containedFields["TaxOneValue"].Value); }
            set { containedFields["TaxOneValue"].Value = value; }
        }

        /// <summary>
        /// Text entry for the third tax's name.
        /// </summary>
        public string TaxThreeName
        {
            get { return ((string)containedFields["TaxThreeName"].Value); }
            set { containedFields["TaxThreeName"].Value = value; }
        }

        /// <summary>
        /// Tax value held as text.
        /// </summary>
        public string TaxThreeValue
        {
            get { return ((string)containedFields["TaxThreeValue"].Value); }
            set { containedFields["TaxThreeValue"].Value = value; }
        }

        /// <summary>
        /// Text entry for the second tax's name.
        /// </summary>
        public string TaxTwoName
        {
            get { return ((string)containedFields["TaxTwoName"].Value); }
            set { containedFields["TaxTwoName"].Value = value; }
        }

        /// <summary>
        /// Tax value held as text.
        /// </summary>
        public string TaxTwoValue
        {
            get { return ((string)containedFields["TaxTwoValue"].Value); }
            set { containedFields["TaxTwoValue"].Value = value; }
        }

        /// <summary>
        /// Its condition is true when either costing flag is set.
        /// </summary>
        public string TopNails
        {
            get { return ((string)containedFields["TopNails"].Value); }
            set { containedFields["TopNails"].Value = value; }
        }

        /// <summary>
        /// Stored, not computed. Setting Price or Quantity does not change this value, so a caller
        /// must keep it in step.
        /// </summary>
        public float TotalPrice
        {
            get { return ((float)containedFields["TotalPrice"].Value); }
            set { containedFields["TotalPrice"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string Trimmers
        {
            get { return ((string)containedFields["Trimmers"].Value); }
            set { containedFields["Trimmers"].Value = value; }
        }

        /// <summary>
        /// Held as a string; its condition depends only on the material-costing flag.
        /// </summary>
        public string TypeID
        {
            get { return ((string)containedFields["TypeID"].Value); }
            set { containedFields["TypeID"].Value = value; }
        }

        /// <summary>
        /// Display strings come from the SubTypeName IDs; its condition depends only on the
        /// material-costing flag.
        /// </summary>
        public string TypeName
        {
            get { return ((string)containedFields["TypeName"].Value); }
            set { containedFields["TypeName"].Value = value; }
        }

        /// <summary>
        /// A column header stored on each row, so every row carries its own copy of the text.
        /// </summary>
        public string WallFramingLengthColumnHeader
        {
            get { return ((string)containedFields["WallFramingLengthColumnHeader"].Value); }
            set { containedFields["WallFramingLengthColumnHeader"].Value = value; }
        }

        /// <summary>
        /// Plan-view text entry that defaults to string.Empty.
        /// </summary>
        public string WebStiffeners
        {
            get { return ((string)containedFields["WebStiffeners"].Value); }
            set { containedFields["WebStiffeners"].Value = value; }
        }

        /// <summary>
        /// Plan-view float that defaults to 0f.
        /// </summary>
        public float Width
        {
            get { return ((float)containedFields["Width"].Value); }
            set { containedFields["Width"].Value = value; }
        }

        /// <summary>
        /// First of eight hole-schedule entries. All eight are strings registered through the
        /// shorter overload, which passes neither the true argument nor a condition.
        /// </summary>
        public string HoleScheduleMemberLabel
        {
            get { return ((string)containedFields["HoleScheduleMemberLabel"].Value); }
            set { containedFields["HoleScheduleMemberLabel"].Value = value; }
        }

        /// <summary>
        /// A quantity held as display text, separate from Quantity and NetQuantity.
        /// </summary>
        public string HoleScheduleDisplayQuantity
        {
            get { return ((string)containedFields["HoleScheduleDisplayQuantity"].Value); }
            set { containedFields["HoleScheduleDisplayQuantity"].Value = value; }
        }

        /// <summary>
        /// Hole-schedule text entry that defaults to string.Empty.
        /// </summary>
        public string HoleScheduleObstruction
        {
            get { return ((string)containedFields["HoleScheduleObstruction"].Value); }
            set { containedFields["HoleScheduleObstruction"].Value = value; }
        }

        /// <summary>
        /// Hole-schedule text entry that defaults to string.Empty.
        /// </summary>
        public string HoleScheduleShape
        {
            get { return ((string)containedFields["HoleScheduleShape"].Value); }
            set { containedFields["HoleScheduleShape"].Value = value; }
        }

        /// <summary>
        /// Held as text, unlike the float Width above; the two are unrelated entries with different
        /// keys.
        /// </summary>
        public string HoleScheduleWidth
        {
            get { return ((string)containedFields["HoleScheduleWidth"].Value); }
            set { containedFields["HoleScheduleWidth"].Value = value; }
        }

        /// <summary>
        /// Held as text, unlike the float Height above.
        /// </summary>
        public string HoleScheduleHeight
        {
            get { return ((string)containedFields["HoleScheduleHeight"].Value); }
            set { containedFields["HoleScheduleHeight"].Value = value; }
        }

        /// <summary>
        /// Distance held as text, already formatted.
        /// </summary>
        public string HoleScheduleStartDistance
        {
            get { return ((string)containedFields["HoleScheduleStartDistance"].Value); }
            set { containedFields["HoleScheduleStartDistance"].Value = value; }
        }

        /// <summary>
        /// Distance held as text; this is the last property and the last registration and copy
        /// line.
        /// </summary>
        public string HoleScheduleTopDistance
        {
            get { return ((string)containedFields["HoleScheduleTopDistance"].Value); }
            set { containedFields["HoleScheduleTopDistance"].Value = value; }
        }

        #endregion
		#endregion //Fields

		#region "Constructors / Destructors"

        /// <summary>
		/// Constructor for MaterialInformationMasterRow.
		/// </summary>
		public MaterialInformationMasterRow() : base()
		{
			// Every registration passes the key, the same key again as the field name, the name
			// ID, the label ID, the CLR type and the default, and most then pass true and a
			// condition. The condition is evaluated here, once per row: if
			// IncludeMaterialCostingData is true, this entry gets true. Changing the query flags
			// later does not alter rows already built.
			containedFields.Add("Depth", new DataSetInternalField("Depth", ReportStrings.ID.DataSet_Custom_Depth_Name, ReportStrings.ID.DataSet_Custom_Depth_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludeMaterialCostingData));
			// Worked case: with the material-costing flag false and the connector-costing flag
			// true, false || true gives true here, while Depth above gets false.
			containedFields.Add("AdditionalChargeName", new DataSetInternalField("AdditionalChargeName", ReportStrings.ID.DataSet_Custom_Charge_Name, ReportStrings.ID.DataSet_Custom_Charge_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("AdditionalChargeValue", new DataSetInternalField("AdditionalChargeValue", ReportStrings.ID.DataSet_Custom_ChargeValue_Name, ReportStrings.ID.DataSet_Custom_ChargeValue_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// The display IDs are GlueDivider while the key stays Attachment; only the key links
			// this entry to its property.
			containedFields.Add("Attachment", new DataSetInternalField("Attachment", ReportStrings.ID.DataSet_Custom_GlueDivider_Name, ReportStrings.ID.DataSet_Custom_GlueDivider_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("BackerBlocks", new DataSetInternalField("BackerBlocks", ReportStrings.ID.DataSet_Custom_BackerBlocks_Name, ReportStrings.ID.DataSet_Custom_BackerBlocks_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// The key is Bundle and the string IDs are Bundling; only the key is used for lookup.
			containedFields.Add("Bundle", new DataSetInternalField("Bundle", ReportStrings.ID.DataSet_Custom_Bundling_Name, ReportStrings.ID.DataSet_Custom_Bundling_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Category", new DataSetInternalField("Category", ReportStrings.ID.DataSet_Custom_Category_Name, ReportStrings.ID.DataSet_Custom_Category_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("CategorySortNumber", new DataSetInternalField("CategorySortNumber", ReportStrings.ID.DataSet_Custom_CategorySortNumber_Name, ReportStrings.ID.DataSet_Custom_CategorySortNumber_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("ChordType", new DataSetInternalField("ChordType", ReportStrings.ID.DataSet_Custom_ChordType_Name, ReportStrings.ID.DataSet_Custom_ChordType_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("ConnectorManufacturer", new DataSetInternalField("ConnectorManufacturer", ReportStrings.ID.DataSet_Custom_ConnectorManufacturer_Name, ReportStrings.ID.DataSet_Custom_ConnectorManufacturer_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeConnectorCostingData));
			// The bool default false matches the bool cast in the getter; changing the declared
			// type here without changing the getter's cast would break reads.
			containedFields.Add("ConnectorUserDefined", new DataSetInternalField("ConnectorUserDefined", ReportStrings.ID.DataSet_Custom_ConnectorUserDefinedProduct_Name, ReportStrings.ID.DataSet_Custom_ConnectorUserDefinedProduct_Label, typeof(bool), false, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("DoorSwing", new DataSetInternalField("DoorSwing", ReportStrings.ID.DataSet_Custom_DoorSwing_Name, ReportStrings.ID.DataSet_Custom_DoorSwing_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// A string default matches the string cast in its getter; a numeric default here would
			// break that cast.
			containedFields.Add("EntityTypeSortNumber", new DataSetInternalField("EntityTypeSortNumber", ReportStrings.ID.DataSet_Custom_EntityTypeSortNumber_Name, ReportStrings.ID.DataSet_Custom_EntityTypeSortNumber_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("EstimateCalculation", new DataSetInternalField("EstimateCalculation", ReportStrings.ID.DataSet_Custom_EstimateCalculation_Name, ReportStrings.ID.DataSet_Custom_EstimateCalculation_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("EstimateFormula", new DataSetInternalField("EstimateFormula", ReportStrings.ID.DataSet_Custom_EstimateFormula_Name, ReportStrings.ID.DataSet_Custom_EstimateFormula_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("EstimateMBAItem", new DataSetInternalField("EstimateMBAItem", ReportStrings.ID.DataSet_Custom_EstimateMBAItem_Name, ReportStrings.ID.DataSet_Custom_EstimateMBAItem_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("EstimateName", new DataSetInternalField("EstimateName", ReportStrings.ID.DataSet_Custom_EstimateName_Name, ReportStrings.ID.DataSet_Custom_EstimateName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("EstimateSelection", new DataSetInternalField("EstimateSelection", ReportStrings.ID.DataSet_Custom_EstimateSelection_Name, ReportStrings.ID.DataSet_Custom_EstimateSelection_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Face", new DataSetInternalField("Face", ReportStrings.ID.DataSet_Custom_Face_Name, ReportStrings.ID.DataSet_Custom_Face_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("FaceNails", new DataSetInternalField("FaceNails", ReportStrings.ID.DataSet_Custom_FaceNails_Name, ReportStrings.ID.DataSet_Custom_FaceNails_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("Fasteners", new DataSetInternalField("Fasteners", ReportStrings.ID.DataSet_Custom_Fasteners_Name, ReportStrings.ID.DataSet_Custom_Fasteners_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("Flange", new DataSetInternalField("Flange", ReportStrings.ID.DataSet_Custom_Flange_Name, ReportStrings.ID.DataSet_Custom_Flange_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeConnectorCostingData));
			// The key Header is paired with StandHeader string IDs.
			containedFields.Add("Header", new DataSetInternalField("Header", ReportStrings.ID.DataSet_Custom_StandHeader_Name, ReportStrings.ID.DataSet_Custom_StandHeader_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("HeaderHeight", new DataSetInternalField("HeaderHeight", ReportStrings.ID.DataSet_Custom_HeaderHeight_Name, ReportStrings.ID.DataSet_Custom_HeaderHeight_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("HeaderMaterial", new DataSetInternalField("HeaderMaterial", ReportStrings.ID.DataSet_Custom_HeaderMaterial_Name, ReportStrings.ID.DataSet_Custom_HeaderMaterial_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// Float entry with default 0f, which satisfies the getter's float cast on a new row.
			containedFields.Add("Height", new DataSetInternalField("Height", ReportStrings.ID.DataSet_Custom_Width_Name, ReportStrings.ID.DataSet_Custom_Width_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// Starts the Hide block. Every Hide entry is a bool with default false.
			containedFields.Add("HideAdditionalCharges", new DataSetInternalField("HideAdditionalCharges", ReportStrings.ID.DataSet_Custom_HideAdditionalCharges_Name, ReportStrings.ID.DataSet_Custom_HideAdditionalCharges_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideCurrentSubtotal", new DataSetInternalField("HideCurrentSubtotal", ReportStrings.ID.DataSet_Custom_HideCurrentSubtotal_Name, ReportStrings.ID.DataSet_Custom_HideCurrentSubtotal_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// Its condition uses only the connector-costing flag, so with that flag false and
			// material costing true this entry gets false while HidePrice gets true.
			containedFields.Add("HideHangers", new DataSetInternalField("HideHangers", ReportStrings.ID.DataSet_Custom_HideHangers_Name, ReportStrings.ID.DataSet_Custom_HideHangers_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideListPrice", new DataSetInternalField("HideListPrice", ReportStrings.ID.DataSet_Custom_HideListPrice_Name, ReportStrings.ID.DataSet_Custom_HideListPrice_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HidePrice", new DataSetInternalField("HidePrice", ReportStrings.ID.DataSet_Custom_HidePrice_Name, ReportStrings.ID.DataSet_Custom_HidePrice_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideTaxes", new DataSetInternalField("HideTaxes", ReportStrings.ID.DataSet_Custom_HideTaxes_Name, ReportStrings.ID.DataSet_Custom_HideTaxes_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideTaxFour", new DataSetInternalField("HideTaxFour", ReportStrings.ID.DataSet_Custom_HideTaxFour_Name, ReportStrings.ID.DataSet_Custom_HideTaxFour_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideTaxOne", new DataSetInternalField("HideTaxOne", ReportStrings.ID.DataSet_Custom_HideTaxOne_Name, ReportStrings.ID.DataSet_Custom_HideTaxOne_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideTaxThree", new DataSetInternalField("HideTaxThree", ReportStrings.ID.DataSet_Custom_HideTaxThree_Name, ReportStrings.ID.DataSet_Custom_HideTaxThree_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("HideTaxTwo", new DataSetInternalField("HideTaxTwo", ReportStrings.ID.DataSet_Custom_HideTaxTwo_Name, ReportStrings.ID.DataSet_Custom_HideTaxTwo_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// Its condition uses the plan-view flag, the same as TotalPrice.
			containedFields.Add("HideTotalPrice", new DataSetInternalField("HideTotalPrice", ReportStrings.ID.DataSet_Custom_HideTotalPrice_Name, ReportStrings.ID.DataSet_Custom_HideTotalPrice_Label, typeof(bool), false, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("HideWallFraming", new DataSetInternalField("HideWallFraming", ReportStrings.ID.DataSet_Custom_HideWallFraming_Name, ReportStrings.ID.DataSet_Custom_HideWallFraming_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("HideWallFramingPlyColumn", new DataSetInternalField("HideWallFramingPlyColumn", ReportStrings.ID.DataSet_Custom_HideWallFramingPlyColumn_Name, ReportStrings.ID.DataSet_Custom_HideWallFramingPlyColumn_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData));
			// Its condition combines the material-costing and plan-view flags with ||, so it is
			// true if either is set.
			containedFields.Add("KingStud", new DataSetInternalField("KingStud", ReportStrings.ID.DataSet_Custom_KingStud_Name, ReportStrings.ID.DataSet_Custom_KingStud_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Length", new DataSetInternalField("Length", ReportStrings.ID.DataSet_Custom_Length_Name, ReportStrings.ID.DataSet_Custom_Length_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("Level", new DataSetInternalField("Level", ReportStrings.ID.DataSet_Custom_Level_Name, ReportStrings.ID.DataSet_Custom_Level_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// Passes true but no condition, so the condition-taking overload is not used here.
			containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.DataSet_Custom_LevelID_Name, ReportStrings.ID.DataSet_Custom_LevelID_Label, typeof(Guid), Guid.Empty, true));
			containedFields.Add("LevelSortNumber", new DataSetInternalField("LevelSortNumber", ReportStrings.ID.DataSet_Custom_LevelSortNumber_Name, ReportStrings.ID.DataSet_Custom_LevelSortNumber_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// The key ListName is paired with ComponentName IDs.
			containedFields.Add("ListName", new DataSetInternalField("ListName", ReportStrings.ID.DataSet_Custom_ComponentName_Name, ReportStrings.ID.DataSet_Custom_ComponentName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("ListPrice", new DataSetInternalField("ListPrice", ReportStrings.ID.DataSet_Custom_ListPrice_Name, ReportStrings.ID.DataSet_Custom_ListPrice_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("LoadBearing", new DataSetInternalField("LoadBearing", ReportStrings.ID.DataSet_Custom_LoadBearing_Name, ReportStrings.ID.DataSet_Custom_LoadBearing_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Location", new DataSetInternalField("Location", ReportStrings.ID.DataSet_Custom_Location_Name, ReportStrings.ID.DataSet_Custom_Location_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Manufacturer", new DataSetInternalField("Manufacturer", ReportStrings.ID.DataSet_Custom_Manufacturer_Name, ReportStrings.ID.DataSet_Custom_Manufacturer_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// The IDs use the shortened TotalByC form, while the key keeps the full name; only the
			// key has to match the property.
			containedFields.Add("MaterialCostingTotalByCost", new DataSetInternalField("MaterialCostingTotalByCost", ReportStrings.ID.DataSet_Custom_MaterialCostingTotalByC_Name, ReportStrings.ID.DataSet_Custom_MaterialCostingTotalByC_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData));
			// The IDs use the shortened TotalByP form.
			containedFields.Add("MaterialCostingTotalByPrice", new DataSetInternalField("MaterialCostingTotalByPrice", ReportStrings.ID.DataSet_Custom_MaterialCostingTotalByP_Name, ReportStrings.ID.DataSet_Custom_MaterialCostingTotalByP_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("MaterialCostingUnitByCost", new DataSetInternalField("MaterialCostingUnitByCost", ReportStrings.ID.DataSet_Custom_MaterialCostingUnitByCost_Name, ReportStrings.ID.DataSet_Custom_MaterialCostingUnitByCost_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("MaterialCostingUnitByPrice", new DataSetInternalField("MaterialCostingUnitByPrice", ReportStrings.ID.DataSet_Custom_MaterialCostingUnitByPrice_Name, ReportStrings.ID.DataSet_Custom_MaterialCostingUnitByPrice_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("MaterialListSortNumber", new DataSetInternalField("MaterialListSortNumber", ReportStrings.ID.DataSet_Custom_MaterialListSortNumber_Name, ReportStrings.ID.DataSet_Custom_MaterialListSortNumber_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("MaterialSortID", new DataSetInternalField("MaterialSortID", ReportStrings.ID.DataSet_Custom_MaterialSortID_Name, ReportStrings.ID.DataSet_Custom_MaterialSortID_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("MaterialUserDefined", new DataSetInternalField("MaterialUserDefined", ReportStrings.ID.DataSet_Custom_MaterialUserDefined_Name, ReportStrings.ID.DataSet_Custom_MaterialUserDefined_Label, typeof(bool), false, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("MemberNails", new DataSetInternalField("MemberNails", ReportStrings.ID.DataSet_Custom_MemberNails_Name, ReportStrings.ID.DataSet_Custom_MemberNails_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			// Quantity-like entries are registered as strings with string.Empty, so an unset
			// quantity reads back as empty text, not zero.
			containedFields.Add("NetQuantity", new DataSetInternalField("NetQuantity", ReportStrings.ID.DataSet_Custom_NetQuantity_Name, ReportStrings.ID.DataSet_Custom_NetQuantity_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("NominalDepth", new DataSetInternalField("NominalDepth", ReportStrings.ID.DataSet_Custom_NominalDepth_Name, ReportStrings.ID.DataSet_Custom_NominalDepth_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("OpeningLabel", new DataSetInternalField("OpeningLabel", ReportStrings.ID.DataSet_Custom_OpeningLabel_Name, ReportStrings.ID.DataSet_Custom_OpeningLabel_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("PanelHeight", new DataSetInternalField("PanelHeight", ReportStrings.ID.DataSet_Custom_PanelHeight_Name, ReportStrings.ID.DataSet_Custom_PanelHeight_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("PanelLabel", new DataSetInternalField("PanelLabel", ReportStrings.ID.DataSet_Custom_PanelLabel_Name, ReportStrings.ID.DataSet_Custom_PanelLabel_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("PanelLength", new DataSetInternalField("PanelLength", ReportStrings.ID.DataSet_Custom_PanelLength_Name, ReportStrings.ID.DataSet_Custom_PanelLength_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("PanelThickness", new DataSetInternalField("PanelThickness", ReportStrings.ID.DataSet_Custom_PanelThickness_Name, ReportStrings.ID.DataSet_Custom_PanelThickness_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("PartCode", new DataSetInternalField("PartCode", ReportStrings.ID.DataSet_Custom_PartCode_Name, ReportStrings.ID.DataSet_Custom_PartCode_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("Plies", new DataSetInternalField("Plies", ReportStrings.ID.DataSet_Custom_Plies_Name, ReportStrings.ID.DataSet_Custom_Plies_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("PlotID", new DataSetInternalField("PlotID", ReportStrings.ID.DataSet_Custom_PlotID_Name, ReportStrings.ID.DataSet_Custom_PlotID_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("Price", new DataSetInternalField("Price", ReportStrings.ID.DataSet_Custom_Price_Name, ReportStrings.ID.DataSet_Custom_Price_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("Product", new DataSetInternalField("Product", ReportStrings.ID.DataSet_Custom_Product_Name, ReportStrings.ID.DataSet_Custom_Product_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("ProductType", new DataSetInternalField("ProductType", ReportStrings.ID.DataSet_Custom_ProductType_Name, ReportStrings.ID.DataSet_Custom_ProductType_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// Quantity also defaults to string.Empty but uses the plan-view flag.
			containedFields.Add("Quantity", new DataSetInternalField("Quantity", ReportStrings.ID.DataSet_Custom_Quantity_Name, ReportStrings.ID.DataSet_Custom_Quantity_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("ReportTitle", new DataSetInternalField("ReportTitle", ReportStrings.ID.DataSet_Custom_ReportTitle_Name, ReportStrings.ID.DataSet_Custom_ReportTitle_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("RowContainsAdditionalChargeInfo", new DataSetInternalField("RowContainsAdditionalChargeInfo", ReportStrings.ID.DataSet_Custom_RowContainsAdditionalChargeInfo_Name, ReportStrings.ID.DataSet_Custom_RowContainsAdditionalChargeInfo_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// Uses only the connector-costing flag, like HideHangers on its own line above.
			containedFields.Add("RowContainsHangerInfo", new DataSetInternalField("RowContainsHangerInfo", ReportStrings.ID.DataSet_Custom_RowContainsHangerInfo_Name, ReportStrings.ID.DataSet_Custom_RowContainsHangerInfo_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("RowContainsTaxInfo", new DataSetInternalField("RowContainsTaxInfo", ReportStrings.ID.DataSet_Custom_RowContainsTaxInfo_Name, ReportStrings.ID.DataSet_Custom_RowContainsTaxInfo_Label, typeof(bool), false, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("Sheathing", new DataSetInternalField("Sheathing", ReportStrings.ID.DataSet_Custom_Sheathing_Name, ReportStrings.ID.DataSet_Custom_Sheathing_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("ShowEstimateMBAItem", new DataSetInternalField("ShowEstimateMBAItem", ReportStrings.ID.DataSet_Custom_ShowEstimateMBAItem_Name, ReportStrings.ID.DataSet_Custom_ShowEstimateMBAItem_Label, typeof(bool), false, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Skew", new DataSetInternalField("Skew", ReportStrings.ID.DataSet_Custom_Skew_Name, ReportStrings.ID.DataSet_Custom_Skew_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Slope", new DataSetInternalField("Slope", ReportStrings.ID.DataSet_Custom_Slope_Name, ReportStrings.ID.DataSet_Custom_Slope_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("StudSize", new DataSetInternalField("StudSize", ReportStrings.ID.DataSet_Custom_StudSize_Name, ReportStrings.ID.DataSet_Custom_StudSize_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("SubTypeID", new DataSetInternalField("SubTypeID", ReportStrings.ID.DataSet_Custom_SubTypeID_Name, ReportStrings.ID.DataSet_Custom_SubTypeID_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("SupportedMaterial", new DataSetInternalField("SupportedMaterial", ReportStrings.ID.DataSet_Custom_SupportedMaterial_Name, ReportStrings.ID.DataSet_Custom_SupportedMaterial_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("SupportedMemberFasteners", new DataSetInternalField("SupportedMemberFasteners", ReportStrings.ID.DataSet_Custom_SupportedMemberFasteners_Name, ReportStrings.ID.DataSet_Custom_SupportedMemberFasteners_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("SupportingMaterial", new DataSetInternalField("SupportingMaterial", ReportStrings.ID.DataSet_Custom_SupportingMaterial_Name, ReportStrings.ID.DataSet_Custom_SupportingMaterial_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("SupportingMemberFasteners", new DataSetInternalField("SupportingMemberFasteners", ReportStrings.ID.DataSet_Custom_SupportingMemberFasteners_Name, ReportStrings.ID.DataSet_Custom_SupportingMemberFasteners_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// Tax entries come in name and value pairs, all using the same either-costing
			// condition.
			containedFields.Add("TaxFourName", new DataSetInternalField("TaxFourName", ReportStrings.ID.DataSet_Custom_TaxFourName_Name, ReportStrings.ID.DataSet_Custom_TaxFourName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxFourValue", new DataSetInternalField("TaxFourValue", ReportStrings.ID.DataSet_Custom_TaxFourValue_Name, ReportStrings.ID.DataSet_Custom_TaxFourValue_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxOneName", new DataSetInternalField("TaxOneName", ReportStrings.ID.DataSet_Custom_TaxOneName_Name, ReportStrings.ID.DataSet_Custom_TaxOneName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxOneValue", new DataSetInternalField("TaxOneValue", ReportStrings.ID.DataSet_Custom_TaxOneValue_Name, ReportStrings.ID.DataSet_Custom_TaxOneValue_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxThreeName", new DataSetInternalField("TaxThreeName", ReportStrings.ID.DataSet_Custom_TaxThreeName_Name, ReportStrings.ID.DataSet_Custom_TaxThreeName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxThreeValue", new DataSetInternalField("TaxThreeValue", ReportStrings.ID.DataSet_Custom_TaxThreeValue_Name, ReportStrings.ID.DataSet_Custom_TaxThreeValue_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxTwoName", new DataSetInternalField("TaxTwoName", ReportStrings.ID.DataSet_Custom_TaxTwoName_Name, ReportStrings.ID.DataSet_Custom_TaxTwoName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TaxTwoValue", new DataSetInternalField("TaxTwoValue", ReportStrings.ID.DataSet_Custom_TaxTwoValue_Name, ReportStrings.ID.DataSet_Custom_TaxTwoValue_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			containedFields.Add("TopNails", new DataSetInternalField("TopNails", ReportStrings.ID.DataSet_Custom_TopNails_Name, ReportStrings.ID.DataSet_Custom_TopNails_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData || MaterialInformationQuery.IncludeConnectorCostingData));
			// TotalPrice starts at 0f and uses the plan-view flag, unlike Price, which uses the
			// costing flags.
			containedFields.Add("TotalPrice", new DataSetInternalField("TotalPrice", ReportStrings.ID.DataSet_Custom_TotalPrice_Name, ReportStrings.ID.DataSet_Custom_TotalPrice_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("Trimmers", new DataSetInternalField("Trimmers", ReportStrings.ID.DataSet_Custom_Trimmers_Name, ReportStrings.ID.DataSet_Custom_Trimmers_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			containedFields.Add("TypeID", new DataSetInternalField("TypeID", ReportStrings.ID.DataSet_Custom_TypeID_Name, ReportStrings.ID.DataSet_Custom_TypeID_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			// The key TypeName is paired with SubTypeName IDs.
			containedFields.Add("TypeName", new DataSetInternalField("TypeName", ReportStrings.ID.DataSet_Custom_SubTypeName_Name, ReportStrings.ID.DataSet_Custom_SubTypeName_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("WallFramingLengthColumnHeader", new DataSetInternalField("WallFramingLengthColumnHeader", ReportStrings.ID.DataSet_Custom_WallFramingLengthColumnHeader_Name, ReportStrings.ID.DataSet_Custom_WallFramingLengthColumnHeader_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludeMaterialCostingData));
			containedFields.Add("WebStiffeners", new DataSetInternalField("WebStiffeners", ReportStrings.ID.DataSet_Custom_WebStiffeners_Name, ReportStrings.ID.DataSet_Custom_WebStiffeners_Label, typeof(string), string.Empty, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// Float entry with default 0f and a plan-view condition.
			containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.DataSet_Custom_Thickness_Name, ReportStrings.ID.DataSet_Custom_Thickness_Label, typeof(float), 0f, true, MaterialInformationQuery.IncludePlanViewMaterialData));
			// Uses the five-argument overload with no true argument and no condition, like the
			// seven hole-schedule entries after it.
			containedFields.Add("HoleScheduleMemberLabel", new DataSetInternalField("HoleScheduleMemberLabel", ReportStrings.ID.DataSet_Custom_HoleScheduleMemberLabel_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleMemberLabel_Label, typeof(string), string.Empty));
			containedFields.Add("HoleScheduleDisplayQuantity", new DataSetInternalField("HoleScheduleDisplayQuantity", ReportStrings.ID.DataSet_Custom_HoleScheduleDisplayQuantity_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleDisplayQuantity_Label, typeof(string), string.Empty));
			containedFields.Add("HoleScheduleObstruction", new DataSetInternalField("HoleScheduleObstruction", ReportStrings.ID.DataSet_Custom_HoleScheduleObstruction_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleObstruction_Label, typeof(string), string.Empty));
			containedFields.Add("HoleScheduleShape", new DataSetInternalField("HoleScheduleShape", ReportStrings.ID.DataSet_Custom_HoleScheduleShape_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleShape_Label, typeof(string), string.Empty));
			containedFields.Add("HoleScheduleWidth", new DataSetInternalField("HoleScheduleWidth", ReportStrings.ID.DataSet_Custom_HoleScheduleWidth_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleWidth_Label, typeof(string), string.Empty));
			containedFields.Add("HoleScheduleHeight", new DataSetInternalField("HoleScheduleHeight", ReportStrings.ID.DataSet_Custom_HoleScheduleHeight_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleHeight_Label, typeof(string), string.Empty));
			containedFields.Add("HoleScheduleStartDistance", new DataSetInternalField("HoleScheduleStartDistance", ReportStrings.ID.DataSet_Custom_HoleScheduleStartDistance_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleStartDistance_Label, typeof(string), string.Empty));
			// The last registration. A new property needs an entry added here with the same key
			// and a default of the matching type, or its getter will fail.
			containedFields.Add("HoleScheduleTopDistance", new DataSetInternalField("HoleScheduleTopDistance", ReportStrings.ID.DataSet_Custom_HoleScheduleTopDistance_Name, ReportStrings.ID.DataSet_Custom_HoleScheduleTopDistance_Label, typeof(string), string.Empty));
		}


		/// <summary>
		/// Copy Constructor for MaterialInformationMasterRow.
		/// </summary>
		public MaterialInformationMasterRow(MaterialInformationMasterRow rowToCopy) : this()
		{
			// this() has already registered every entry with its default, so each line here
			// overwrites a default; without it the setters would look up keys that do not exist
			// yet. A null rowToCopy throws NullReferenceException on this first read. Example: a
			// source Depth of 12.5 becomes 0f in this() and then 12.5 here.
			Depth = rowToCopy.Depth;
			// Strings copy only the reference, and strings are immutable, so a later assignment on
			// the source row does not change this copy.
			AdditionalChargeName = rowToCopy.AdditionalChargeName;
			// Float copied by value.
			AdditionalChargeValue = rowToCopy.AdditionalChargeValue;
			Attachment = rowToCopy.Attachment;
			BackerBlocks = rowToCopy.BackerBlocks;
			Bundle = rowToCopy.Bundle;
			Category = rowToCopy.Category;
			CategorySortNumber = rowToCopy.CategorySortNumber;
			ChordType = rowToCopy.ChordType;
			ConnectorManufacturer = rowToCopy.ConnectorManufacturer;
			// Bool copied by value; the conditions on the new row come from this(), under the
			// query flags as they are now, not from the source row.
			ConnectorUserDefined = rowToCopy.ConnectorUserDefined;
			DoorSwing = rowToCopy.DoorSwing;
			EntityTypeSortNumber = rowToCopy.EntityTypeSortNumber;
			EstimateCalculation = rowToCopy.EstimateCalculation;
			EstimateFormula = rowToCopy.EstimateFormula;
			EstimateMBAItem = rowToCopy.EstimateMBAItem;
			EstimateName = rowToCopy.EstimateName;
			EstimateSelection = rowToCopy.EstimateSelection;
			Face = rowToCopy.Face;
			FaceNails = rowToCopy.FaceNails;
			Fasteners = rowToCopy.Fasteners;
			Flange = rowToCopy.Flange;
			Header = rowToCopy.Header;
			HeaderHeight = rowToCopy.HeaderHeight;
			HeaderMaterial = rowToCopy.HeaderMaterial;
			// Float copied by value, so the copy is independent of the source.
			Height = rowToCopy.Height;
			// The Hide flags are copied one by one; none is derived from another during the copy.
			HideAdditionalCharges = rowToCopy.HideAdditionalCharges;
			HideCurrentSubtotal = rowToCopy.HideCurrentSubtotal;
			HideHangers = rowToCopy.HideHangers;
			HideListPrice = rowToCopy.HideListPrice;
			HidePrice = rowToCopy.HidePrice;
			HideTaxes = rowToCopy.HideTaxes;
			HideTaxFour = rowToCopy.HideTaxFour;
			HideTaxOne = rowToCopy.HideTaxOne;
			HideTaxThree = rowToCopy.HideTaxThree;
			HideTaxTwo = rowToCopy.HideTaxTwo;
			HideTotalPrice = rowToCopy.HideTotalPrice;
			HideWallFraming = rowToCopy.HideWallFraming;
			HideWallFramingPlyColumn = rowToCopy.HideWallFramingPlyColumn;
			KingStud = rowToCopy.KingStud;
			Length = rowToCopy.Length;
			Level = rowToCopy.Level;
			// Guid is a value type, so the copy holds its own value; Guid.Empty in the source
			// stays Guid.Empty here.
			LevelID = rowToCopy.LevelID;
			LevelSortNumber = rowToCopy.LevelSortNumber;
			ListName = rowToCopy.ListName;
			ListPrice = rowToCopy.ListPrice;
			LoadBearing = rowToCopy.LoadBearing;
			Location = rowToCopy.Location;
			Manufacturer = rowToCopy.Manufacturer;
			// The costing mode bools are copied as they are, including rows where several are
			// true.
			MaterialCostingTotalByCost = rowToCopy.MaterialCostingTotalByCost;
			MaterialCostingTotalByPrice = rowToCopy.MaterialCostingTotalByPrice;
			MaterialCostingUnitByCost = rowToCopy.MaterialCostingUnitByCost;
			MaterialCostingUnitByPrice = rowToCopy.MaterialCostingUnitByPrice;
			MaterialListSortNumber = rowToCopy.MaterialListSortNumber;
			MaterialSortID = rowToCopy.MaterialSortID;
			MaterialUserDefined = rowToCopy.MaterialUserDefined;
			MemberNails = rowToCopy.MemberNails;
			// Quantities are copied as text, unchanged.
			NetQuantity = rowToCopy.NetQuantity;
			NominalDepth = rowToCopy.NominalDepth;
			OpeningLabel = rowToCopy.OpeningLabel;
			PanelHeight = rowToCopy.PanelHeight;
			PanelLabel = rowToCopy.PanelLabel;
			PanelLength = rowToCopy.PanelLength;
			PanelThickness = rowToCopy.PanelThickness;
			PartCode = rowToCopy.PartCode;
			Plies = rowToCopy.Plies;
			PlotID = rowToCopy.PlotID;
			// Price and TotalPrice are copied separately; nothing here recomputes either one.
			Price = rowToCopy.Price;
			Product = rowToCopy.Product;
			ProductType = rowToCopy.ProductType;
			Quantity = rowToCopy.Quantity;
			ReportTitle = rowToCopy.ReportTitle;
			// Copied as stored, not recomputed from the charge entries.
			RowContainsAdditionalChargeInfo = rowToCopy.RowContainsAdditionalChargeInfo;
			RowContainsHangerInfo = rowToCopy.RowContainsHangerInfo;
			RowContainsTaxInfo = rowToCopy.RowContainsTaxInfo;
			Sheathing = rowToCopy.Sheathing;
			ShowEstimateMBAItem = rowToCopy.ShowEstimateMBAItem;
			Skew = rowToCopy.Skew;
			Slope = rowToCopy.Slope;
			StudSize = rowToCopy.StudSize;
			SubTypeID = rowToCopy.SubTypeID;
			SupportedMaterial = rowToCopy.SupportedMaterial;
			SupportedMemberFasteners = rowToCopy.SupportedMemberFasteners;
			SupportingMaterial = rowToCopy.SupportingMaterial;
			SupportingMemberFasteners = rowToCopy.SupportingMemberFasteners;
			// Each tax name and value pair is copied in the same Four, One, Three, Two order used
			// in the properties.
			TaxFourName = rowToCopy.TaxFourName;
			TaxFourValue = rowToCopy.TaxFourValue;
			TaxOneName = rowToCopy.TaxOneName;
			TaxOneValue = rowToCopy.TaxOneValue;
			TaxThreeName = rowToCopy.TaxThreeName;
			TaxThreeValue = rowToCopy.TaxThreeValue;
			TaxTwoName = rowToCopy.TaxTwoName;
			TaxTwoValue = rowToCopy.TaxTwoValue;
			TopNails = rowToCopy.TopNails;
			// TotalPrice is copied as stored, not recomputed.
			TotalPrice = rowToCopy.TotalPrice;
			Trimmers = rowToCopy.Trimmers;
			TypeID = rowToCopy.TypeID;
			TypeName = rowToCopy.TypeName;
			WallFramingLengthColumnHeader = rowToCopy.WallFramingLengthColumnHeader;
			WebStiffeners = rowToCopy.WebStiffeners;
			Width = rowToCopy.Width;
			// The hole-schedule strings are copied like the rest, even though they were registered
			// without a condition.
			HoleScheduleMemberLabel = rowToCopy.HoleScheduleMemberLabel;
			HoleScheduleDisplayQuantity = rowToCopy.HoleScheduleDisplayQuantity;
			HoleScheduleObstruction = rowToCopy.HoleScheduleObstruction;
			HoleScheduleShape = rowToCopy.HoleScheduleShape;
			HoleScheduleWidth = rowToCopy.HoleScheduleWidth;
			HoleScheduleHeight = rowToCopy.HoleScheduleHeight;
			HoleScheduleStartDistance = rowToCopy.HoleScheduleStartDistance;
			// The last copy line. A property missing from this list keeps its registered default
			// on every copied row, so a new property needs a line here too.
			HoleScheduleTopDistance = rowToCopy.HoleScheduleTopDistance;		}
		#endregion //Constructors / Destructors

	}

}
