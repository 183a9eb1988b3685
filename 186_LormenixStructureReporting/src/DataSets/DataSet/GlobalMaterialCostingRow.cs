/*
 * A single material-costing report row whose values all live in the inherited containedFields
 * collection, keyed by column name, with no backing fields of its own. Each typed property casts
 * the stored Value to its declared type on read and writes it back on set. The parameterless
 * constructor must run first because it registers every key with its type and default, and every
 * getter and setter looks those keys up. The copy constructor chains to it and then copies each
 * property across. Adding a column therefore takes three matching edits: a property, an Add call
 * in the constructor, and a line in the copy constructor.
 */
namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
   using LormeNix.Structure.Reporting.OfsDataProvider;
   using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
   using LormeNix.Structure.Reporting.Panel.Utils;

   /// <summary>
   /// The properties below are thin typed views over containedFields entries, so whatever else
   /// reads containedFields sees exactly the values these properties read and write; there is no
   /// second copy to keep in sync.
   /// </summary>
   public class GlobalMaterialCostingRow : BaseReportingRow, IReportOnMaterialCosting
   {
      /// <summary>
      /// The key literal used in the getter and setter must be character-for-character the same as
      /// the key passed to Add in the constructor; a mismatch still compiles, and the lookup only
      /// misses when the property is first used.
      /// </summary>
      public string PlotID
      {
         // A fresh row returns string.Empty here rather than null, because the constructor seeds
         // this entry with string.Empty.
         get { return (string)this.containedFields["PlotID"].Value; }
         // The setter writes straight into the registered entry and does no check of its own
         // against the typeof(string) the entry was declared with.
         set { this.containedFields["PlotID"].Value = value; }
      }

      public float Length
      {
         // The cast expects the stored value to be a float, which is why the constructor seeds
         // float entries with 0.0f rather than an integer literal; a fresh row reads 0 here.
         get { return (float)this.containedFields["Length"].Value; }
         set { this.containedFields["Length"].Value = value; }
      }

      public string Product
      {
         get { return (string)this.containedFields["Product"].Value; }
         set { this.containedFields["Product"].Value = value; }
      }

      public string Plies
      {
         get { return (string)this.containedFields["Plies"].Value; }
         set { this.containedFields["Plies"].Value = value; }
      }

      public string NetQty
      {
         // NetQty is a string entry, not a number, so any arithmetic on it needs parsing first,
         // and its default of string.Empty does not parse as a number.
         get { return (string)this.containedFields["NetQty"].Value; }
         set { this.containedFields["NetQty"].Value = value; }
      }

      public float ListPrice
      {
         // ListPrice and Price are stored independently as floats; setting one never changes the
         // other.
         get { return (float)this.containedFields["ListPrice"].Value; }
         set { this.containedFields["ListPrice"].Value = value; }
      }

      public float Price
      {
         get { return (float)this.containedFields["Price"].Value; }
         set { this.containedFields["Price"].Value = value; }
      }

      public string TopNails
      {
         get { return (string)this.containedFields["TopNails"].Value; }
         set { this.containedFields["TopNails"].Value = value; }
      }

      public string FaceNails
      {
         get { return (string)this.containedFields["FaceNails"].Value; }
         set { this.containedFields["FaceNails"].Value = value; }
      }

      public string MemberNails
      {
         get { return (string)this.containedFields["MemberNails"].Value; }
         set { this.containedFields["MemberNails"].Value = value; }
      }

      public bool HidePrice
      {
         // Every Hide… flag defaults to true in the constructor, so a newly built row keeps the
         // matching item hidden until a caller explicitly sets the flag to false.
         get { return (bool)this.containedFields["HidePrice"].Value; }
         set { this.containedFields["HidePrice"].Value = value; }
      }

      public bool HideListPrice
      {
         get { return (bool)this.containedFields["HideListPrice"].Value; }
         set { this.containedFields["HideListPrice"].Value = value; }
      }

      public bool HideTaxes
      {
         // HideTaxes is separate from the four per-slot HideTaxOne…HideTaxFour flags, and nothing
         // in this class ties the overall flag to the individual ones.
         get { return (bool)this.containedFields["HideTaxes"].Value; }
         set { this.containedFields["HideTaxes"].Value = value; }
      }

      public bool HideAdditionalCharges
      {
         get { return (bool)this.containedFields["HideAdditionalCharges"].Value; }
         set { this.containedFields["HideAdditionalCharges"].Value = value; }
      }

      public string ReportTitle
      {
         get { return (string)this.containedFields["ReportTitle"].Value; }
         set { this.containedFields["ReportTitle"].Value = value; }
      }

      public string TypeName
      {
         get { return (string)this.containedFields["TypeName"].Value; }
         set { this.containedFields["TypeName"].Value = value; }
      }

      public string Category
      {
         get { return (string)this.containedFields["Category"].Value; }
         set { this.containedFields["Category"].Value = value; }
      }

      public string Level
      {
         // Level and the three sort-number entries are all strings.
         get { return (string)this.containedFields["Level"].Value; }
         set { this.containedFields["Level"].Value = value; }
      }

      public string LevelSortNumber
      {
         // The sort numbers default to the text "0", not empty, so a fresh row always has a value
         // to sort on. Because they are strings, comparing them as text orders "10" before "9", so
         // numeric order requires parsing.
         get { return (string)this.containedFields["LevelSortNumber"].Value; }
         set { this.containedFields["LevelSortNumber"].Value = value; }
      }

      public string CategorySortNumber
      {
         get { return (string)this.containedFields["CategorySortNumber"].Value; }
         set { this.containedFields["CategorySortNumber"].Value = value; }
      }

      public string EntityTypeSortNumber
      {
         get { return (string)this.containedFields["EntityTypeSortNumber"].Value; }
         set { this.containedFields["EntityTypeSortNumber"].Value = value; }
      }

      public string TaxOneName
      {
         // The tax data is held as four fixed slots, each a name string plus a float value that
         // defaults to string.Empty and 0. A row with fewer taxes simply leaves the unused slots
         // at those defaults.
         get { return (string)this.containedFields["TaxOneName"].Value; }
         set { this.containedFields["TaxOneName"].Value = value; }
      }

      public float TaxOneValue
      {
         // Each tax value is a plain stored float; this class does not compute it from any price
         // or amount.
         get { return (float)this.containedFields["TaxOneValue"].Value; }
         set { this.containedFields["TaxOneValue"].Value = value; }
      }

      public string TaxTwoName
      {
         get { return (string)this.containedFields["TaxTwoName"].Value; }
         set { this.containedFields["TaxTwoName"].Value = value; }
      }

      public float TaxTwoValue
      {
         get { return (float)this.containedFields["TaxTwoValue"].Value; }
         set { this.containedFields["TaxTwoValue"].Value = value; }
      }

      public string TaxThreeName
      {
         get { return (string)this.containedFields["TaxThreeName"].Value; }
         set { this.containedFields["TaxThreeName"].Value = value; }
      }

      public float TaxThreeValue
      {
         get { return (float)this.containedFields["TaxThreeValue"].Value; }
         set { this.containedFields["TaxThreeValue"].Value = value; }
      }

      public string TaxFourName
      {
         get { return (string)this.containedFields["TaxFourName"].Value; }
         set { this.containedFields["TaxFourName"].Value = value; }
      }

      public float TaxFourValue
      {
         get { return (float)this.containedFields["TaxFourValue"].Value; }
         set { this.containedFields["TaxFourValue"].Value = value; }
      }

      public string AdditionalChargeName
      {
         // The additional charge is a single name/value pair, unlike the four tax slots, and it
         // has its own HideAdditionalCharges flag.
         get { return (string)this.containedFields["AdditionalChargeName"].Value; }
         set { this.containedFields["AdditionalChargeName"].Value = value; }
      }

      public float AdditionalChargeValue
      {
         get { return (float)this.containedFields["AdditionalChargeValue"].Value; }
         set { this.containedFields["AdditionalChargeValue"].Value = value; }
      }

      public bool HideTaxOne
      {
         // The per-slot hide flag defaults to true, so filling in TaxOneName and TaxOneValue alone
         // still leaves that slot hidden until this is set to false.
         get { return (bool)this.containedFields["HideTaxOne"].Value; }
         set { this.containedFields["HideTaxOne"].Value = value; }
      }

      public bool HideTaxTwo
      {
         get { return (bool)this.containedFields["HideTaxTwo"].Value; }
         set { this.containedFields["HideTaxTwo"].Value = value; }
      }

      public bool HideTaxThree
      {
         get { return (bool)this.containedFields["HideTaxThree"].Value; }
         set { this.containedFields["HideTaxThree"].Value = value; }
      }

      public bool HideTaxFour
      {
         get { return (bool)this.containedFields["HideTaxFour"].Value; }
         set { this.containedFields["HideTaxFour"].Value = value; }
      }

      public bool RowContainsTaxInfo
      {
         // The RowContains… flags default to false, the opposite of the Hide… flags, so a fresh
         // row reports that it carries no tax, charge or hanger data until a caller says
         // otherwise.
         get { return (bool)this.containedFields["RowContainsTaxInfo"].Value; }
         set { this.containedFields["RowContainsTaxInfo"].Value = value; }
      }

      public bool RowContainsAdditionalChargeInfo
      {
         get { return (bool)this.containedFields["RowContainsAdditionalChargeInfo"].Value; }
         set { this.containedFields["RowContainsAdditionalChargeInfo"].Value = value; }
      }

      public bool HideCurrentSubtotal
      {
         // HideCurrentSubtotal defaults to true like the other hide flags.
         get { return (bool)this.containedFields["HideCurrentSubtotal"].Value; }
         set { this.containedFields["HideCurrentSubtotal"].Value = value; }
      }

      public bool RowContainsHangerInfo
      {
         get { return (bool)this.containedFields["RowContainsHangerInfo"].Value; }
         set { this.containedFields["RowContainsHangerInfo"].Value = value; }
      }

      public bool HideHangers
      {
         get { return (bool)this.containedFields["HideHangers"].Value; }
         set { this.containedFields["HideHangers"].Value = value; }
      }

      public string WallFramingLengthColumnHeader
      {
         // This header is the only string entry with a non-empty text default: it is seeded with
         // the literal "Length", so a fresh row already carries a usable column header.
         get { return (string)this.containedFields["WallFramingLengthColumnHeader"].Value; }
         set { this.containedFields["WallFramingLengthColumnHeader"].Value = value; }
      }

      public bool HideWallFramingPlyColumn
      {
         // HideWallFramingPlyColumn and HideWallFraming are independent flags, both defaulting to
         // true.
         get { return (bool)this.containedFields["HideWallFramingPlyColumn"].Value; }
         set { this.containedFields["HideWallFramingPlyColumn"].Value = value; }
      }

      public bool HideWallFraming
      {
         get { return (bool)this.containedFields["HideWallFraming"].Value; }
         set { this.containedFields["HideWallFraming"].Value = value; }
      }

      public string MaterialSortID
      {
         // MaterialSortID is a string defaulting to string.Empty, so a fresh row holds no sort key
         // here.
         get { return (string)this.containedFields["MaterialSortID"].Value; }
         set { this.containedFields["MaterialSortID"].Value = value; }
      }

      public string SupportedMemberFasteners
      {
         // The supported-member, supporting-member and general fastener entries are three separate
         // strings; none is derived from the others.
         get { return (string)this.containedFields["SupportedMemberFasteners"].Value; }
         set { this.containedFields["SupportedMemberFasteners"].Value = value; }
      }

      public string SupportingMemberFasteners
      {
         get { return (string)this.containedFields["SupportingMemberFasteners"].Value; }
         set { this.containedFields["SupportingMemberFasteners"].Value = value; }
      }

      public string Fasteners
      {
         get { return (string)this.containedFields["Fasteners"].Value; }
         set { this.containedFields["Fasteners"].Value = value; }
      }

      public string ProductType
      {
         get { return (string)this.containedFields["ProductType"].Value; }
         set { this.containedFields["ProductType"].Value = value; }
      }

      public float ActualDepth
      {
         // ActualDepth and NominalDepth are separate stored floats defaulting to 0; neither is
         // derived from the other here.
         get { return (float)this.containedFields["ActualDepth"].Value; }
         set { this.containedFields["ActualDepth"].Value = value; }
      }

      public float NominalDepth
      {
         get { return (float)this.containedFields["NominalDepth"].Value; }
         set { this.containedFields["NominalDepth"].Value = value; }
      }

      public string ConnectorManufacturer
      {
         get { return (string)this.containedFields["ConnectorManufacturer"].Value; }
         set { this.containedFields["ConnectorManufacturer"].Value = value; }
      }

      public string LormenixEquivalent
      {
         get { return (string)this.containedFields["LormenixEquivalent"].Value; }
         set { this.containedFields["LormenixEquivalent"].Value = value; }
      }

      public string Flange
      {
         get { return (string)this.containedFields["Flange"].Value; }
         set { this.containedFields["Flange"].Value = value; }
      }

      public string TypeID
      {
         // TypeID and SubTypeID are free-form strings; this class keeps no link between them.
         get { return (string)this.containedFields["TypeID"].Value; }
         set { this.containedFields["TypeID"].Value = value; }
      }

      public string SubTypeID
      {
         get { return (string)this.containedFields["SubTypeID"].Value; }
         set { this.containedFields["SubTypeID"].Value = value; }
      }

      public bool MaterialCosting_UnitByPrice
      {
         // The four MaterialCosting_… flags all default to false, and nothing in this class stops
         // more than one from being true at the same time.
         get { return (bool)this.containedFields["MaterialCosting_UnitByPrice"].Value; }
         set { this.containedFields["MaterialCosting_UnitByPrice"].Value = value; }
      }

      public bool MaterialCosting_UnitByCost
      {
         get { return (bool)this.containedFields["MaterialCosting_UnitByCost"].Value; }
         set { this.containedFields["MaterialCosting_UnitByCost"].Value = value; }
      }

      public bool MaterialCosting_TotalByCost
      {
         get { return (bool)this.containedFields["MaterialCosting_TotalByCost"].Value; }
         set { this.containedFields["MaterialCosting_TotalByCost"].Value = value; }
      }

      public bool MaterialCosting_TotalByPrice
      {
         get { return (bool)this.containedFields["MaterialCosting_TotalByPrice"].Value; }
         set { this.containedFields["MaterialCosting_TotalByPrice"].Value = value; }
      }

      public string PartCode
      {
         get { return (string)this.containedFields["PartCode"].Value; }
         set { this.containedFields["PartCode"].Value = value; }
      }

      public float UnitCost
      {
         // UnitCost, TotalMaterialCost, UnitPrice and TotalMaterialPrice are four independent
         // stored floats. For example, setting UnitCost to 2.5 on a row whose TotalMaterialCost is
         // 10 leaves the total at 10, because no total is recalculated here.
         get { return (float)this.containedFields["UnitCost"].Value; }
         set { this.containedFields["UnitCost"].Value = value; }
      }

      public float TotalMaterialCost
      {
         get { return (float)this.containedFields["TotalMaterialCost"].Value; }
         set { this.containedFields["TotalMaterialCost"].Value = value; }
      }

      public float UnitPrice
      {
         get { return (float)this.containedFields["UnitPrice"].Value; }
         set { this.containedFields["UnitPrice"].Value = value; }
      }

      public float TotalMaterialPrice
      {
         get { return (float)this.containedFields["TotalMaterialPrice"].Value; }
         set { this.containedFields["TotalMaterialPrice"].Value = value; }
      }

      public string Skew
      {
         // Skew and Slope are kept as strings, so any numeric use of them needs parsing first.
         get { return (string)this.containedFields["Skew"].Value; }
         set { this.containedFields["Skew"].Value = value; }
      }

      public string Slope
      {
         get { return (string)this.containedFields["Slope"].Value; }
         set { this.containedFields["Slope"].Value = value; }
      }

      /// <summary>
      /// Registers one containedFields entry per property, 66 in all, in the same order the
      /// properties are declared. Each entry gets its key, a display string and a description from
      /// ReportStrings.ID, its CLR type and its starting value. Every property accessor depends on
      /// these entries existing, so no property may be used before this constructor has run.
      /// </summary>
      public GlobalMaterialCostingRow()
      {
         // Each key must be unique within the row, because the properties find their entry by this
         // key alone.
         this.containedFields.Add("PlotID", new DataSetInternalField("PlotID", ReportStrings.ID.PlotID, ReportStrings.ID.PlotIDDescription, typeof(string), string.Empty));
         // The float default is written as 0.0f so the stored value matches the (float) cast in
         // the Length getter.
         this.containedFields.Add("Length", new DataSetInternalField("Length", ReportStrings.ID.Length, ReportStrings.ID.LengthDescription, typeof(float), 0.0f));
         this.containedFields.Add("Product", new DataSetInternalField("Product", ReportStrings.ID.Product, ReportStrings.ID.ProductDescription, typeof(string), string.Empty));
         this.containedFields.Add("Plies", new DataSetInternalField("Plies", ReportStrings.ID.Plies, ReportStrings.ID.PliesDescription, typeof(string), string.Empty));
         // The display and description come from members spelled NetQTY, but the key is the
         // literal "NetQty", which is the spelling the property uses; the ReportStrings member
         // names play no part in the lookup.
         this.containedFields.Add("NetQty", new DataSetInternalField("NetQty", ReportStrings.ID.NetQTY, ReportStrings.ID.NetQTYDescription, typeof(string), string.Empty));
         this.containedFields.Add("ListPrice", new DataSetInternalField("ListPrice", ReportStrings.ID.ListPrice, ReportStrings.ID.ListPriceDescription, typeof(float), 0.0f));
         this.containedFields.Add("Price", new DataSetInternalField("Price", ReportStrings.ID.Price, ReportStrings.ID.PriceDescription, typeof(float), 0.0f));
         this.containedFields.Add("TopNails", new DataSetInternalField("TopNails", ReportStrings.ID.TopNails, ReportStrings.ID.TopNailsDescription, typeof(string), string.Empty));
         this.containedFields.Add("FaceNails", new DataSetInternalField("FaceNails", ReportStrings.ID.FaceNails, ReportStrings.ID.FaceNailsDescription, typeof(string), string.Empty));
         this.containedFields.Add("MemberNails", new DataSetInternalField("MemberNails", ReportStrings.ID.MemberNails, ReportStrings.ID.MemberNailsDescription, typeof(string), string.Empty));
         // The hide flags from here through HideAdditionalCharges start as true, so prices, list
         // prices, taxes and additional charges are hidden on a row nobody has configured.
         this.containedFields.Add("HidePrice", new DataSetInternalField("HidePrice", ReportStrings.ID.HidePrice, ReportStrings.ID.HidePriceDescription, typeof(bool), true));
         this.containedFields.Add("HideListPrice", new DataSetInternalField("HideListPrice", ReportStrings.ID.HideListPrice, ReportStrings.ID.HideListPriceDescription, typeof(bool), true));
         this.containedFields.Add("HideTaxes", new DataSetInternalField("HideTaxes", ReportStrings.ID.HideTaxes, ReportStrings.ID.HideTaxesDescription, typeof(bool), true));
         this.containedFields.Add("HideAdditionalCharges", new DataSetInternalField("HideAdditionalCharges", ReportStrings.ID.HideAdditionalCharges, ReportStrings.ID.HideAdditionalChargesDescription, typeof(bool), true));
         this.containedFields.Add("ReportTitle", new DataSetInternalField("ReportTitle", ReportStrings.ID.ReportTitle, ReportStrings.ID.ReportTitleDescription, typeof(string), string.Empty));
         this.containedFields.Add("TypeName", new DataSetInternalField("TypeName", ReportStrings.ID.TypeName, ReportStrings.ID.TypeNameDescription, typeof(string), string.Empty));
         this.containedFields.Add("Category", new DataSetInternalField("Category", ReportStrings.ID.Category, ReportStrings.ID.CategoryDescription, typeof(string), string.Empty));
         this.containedFields.Add("Level", new DataSetInternalField("Level", ReportStrings.ID.Level, ReportStrings.ID.LevelDescription, typeof(string), string.Empty));
         // The three sort-number entries start as the text "0" rather than string.Empty.
         this.containedFields.Add("LevelSortNumber", new DataSetInternalField("LevelSortNumber", ReportStrings.ID.LevelSortNumber, ReportStrings.ID.LevelSortNumberDescription, typeof(string), "0"));
         this.containedFields.Add("CategorySortNumber", new DataSetInternalField("CategorySortNumber", ReportStrings.ID.CategorySortNumber, ReportStrings.ID.CategorySortNumberDescription, typeof(string), "0"));
         this.containedFields.Add("EntityTypeSortNumber", new DataSetInternalField("EntityTypeSortNumber", ReportStrings.ID.EntityTypeSortNumber, ReportStrings.ID.EntityTypeSortNumberDescription, typeof(string), "0"));
         this.containedFields.Add("TaxOneName", new DataSetInternalField("TaxOneName", ReportStrings.ID.TaxOneName, ReportStrings.ID.TaxOneNameDescription, typeof(string), string.Empty));
         // Every tax value starts at 0.0f and every tax name at string.Empty, so an unused slot
         // holds an empty name with a zero value.
         this.containedFields.Add("TaxOneValue", new DataSetInternalField("TaxOneValue", ReportStrings.ID.TaxOneValue, ReportStrings.ID.TaxOneValueDescription, typeof(float), 0.0f));
         this.containedFields.Add("TaxTwoName", new DataSetInternalField("TaxTwoName", ReportStrings.ID.TaxTwoName, ReportStrings.ID.TaxTwoNameDescription, typeof(string), string.Empty));
         this.containedFields.Add("TaxTwoValue", new DataSetInternalField("TaxTwoValue", ReportStrings.ID.TaxTwoValue, ReportStrings.ID.TaxTwoValueDescription, typeof(float), 0.0f));
         this.containedFields.Add("TaxThreeName", new DataSetInternalField("TaxThreeName", ReportStrings.ID.TaxThreeName, ReportStrings.ID.TaxThreeNameDescription, typeof(string), string.Empty));
         this.containedFields.Add("TaxThreeValue", new DataSetInternalField("TaxThreeValue", ReportStrings.ID.TaxThreeValue, ReportStrings.ID.TaxThreeValueDescription, typeof(float), 0.0f));
         this.containedFields.Add("TaxFourName", new DataSetInternalField("TaxFourName", ReportStrings.ID.TaxFourName, ReportStrings.ID.TaxFourNameDescription, typeof(string), string.Empty));
         this.containedFields.Add("TaxFourValue", new DataSetInternalField("TaxFourValue", ReportStrings.ID.TaxFourValue, ReportStrings.ID.TaxFourValueDescription, typeof(float), 0.0f));
         this.containedFields.Add("AdditionalChargeName", new DataSetInternalField("AdditionalChargeName", ReportStrings.ID.AdditionalChargeName, ReportStrings.ID.AdditionalChargeNameDescription, typeof(string), string.Empty));
         this.containedFields.Add("AdditionalChargeValue", new DataSetInternalField("AdditionalChargeValue", ReportStrings.ID.AdditionalChargeValue, ReportStrings.ID.AdditionalChargeValueDescription, typeof(float), 0.0f));
         // The four per-slot tax hide flags start as true, matching the overall HideTaxes default.
         this.containedFields.Add("HideTaxOne", new DataSetInternalField("HideTaxOne", ReportStrings.ID.HideTaxOne, ReportStrings.ID.HideTaxOneDescription, typeof(bool), true));
         this.containedFields.Add("HideTaxTwo", new DataSetInternalField("HideTaxTwo", ReportStrings.ID.HideTaxTwo, ReportStrings.ID.HideTaxTwoDescription, typeof(bool), true));
         this.containedFields.Add("HideTaxThree", new DataSetInternalField("HideTaxThree", ReportStrings.ID.HideTaxThree, ReportStrings.ID.HideTaxThreeDescription, typeof(bool), true));
         this.containedFields.Add("HideTaxFour", new DataSetInternalField("HideTaxFour", ReportStrings.ID.HideTaxFour, ReportStrings.ID.HideTaxFourDescription, typeof(bool), true));
         // The RowContainsTaxInfo and RowContainsAdditionalChargeInfo flags start as false.
         this.containedFields.Add("RowContainsTaxInfo", new DataSetInternalField("RowContainsTaxInfo", ReportStrings.ID.RowContainsTaxInfo, ReportStrings.ID.RowContainsTaxInfoDescription, typeof(bool), false));
         this.containedFields.Add("RowContainsAdditionalChargeInfo", new DataSetInternalField("RowContainsAdditionalChargeInfo", ReportStrings.ID.RowContainsAdditionalChargeInfo, ReportStrings.ID.RowContainsAdditionalChargeInfoDescription, typeof(bool), false));
         this.containedFields.Add("HideCurrentSubtotal", new DataSetInternalField("HideCurrentSubtotal", ReportStrings.ID.HideCurrentSubtotal, ReportStrings.ID.HideCurrentSubtotalDescription, typeof(bool), true));
         // RowContainsHangerInfo starts as false while HideHangers on the next line starts as
         // true.
         this.containedFields.Add("RowContainsHangerInfo", new DataSetInternalField("RowContainsHangerInfo", ReportStrings.ID.RowContainsHangerInfo, ReportStrings.ID.RowContainsHangerInfoDescription, typeof(bool), false));
         this.containedFields.Add("HideHangers", new DataSetInternalField("HideHangers", ReportStrings.ID.HideHangers, ReportStrings.ID.HideHangersDescription, typeof(bool), true));
         // The default here is the literal "Length", not a ReportStrings value, so this starting
         // header text is fixed in code.
         this.containedFields.Add("WallFramingLengthColumnHeader", new DataSetInternalField("WallFramingLengthColumnHeader", ReportStrings.ID.WallFramingLengthColumnHeader, ReportStrings.ID.WallFramingLengthColumnHeaderDescription, typeof(string), "Length"));
         this.containedFields.Add("HideWallFramingPlyColumn", new DataSetInternalField("HideWallFramingPlyColumn", ReportStrings.ID.HideWallFramingPlyColumn, ReportStrings.ID.HideWallFramingPlyColumnDescription, typeof(bool), true));
         this.containedFields.Add("HideWallFraming", new DataSetInternalField("HideWallFraming", ReportStrings.ID.HideWallFraming, ReportStrings.ID.HideWallFramingDescription, typeof(bool), true));
         this.containedFields.Add("MaterialSortID", new DataSetInternalField("MaterialSortID", ReportStrings.ID.MaterialSortID, ReportStrings.ID.MaterialSortIDDescription, typeof(string), string.Empty));
         this.containedFields.Add("SupportedMemberFasteners", new DataSetInternalField("SupportedMemberFasteners", ReportStrings.ID.SupportedMemberFasteners, ReportStrings.ID.SupportedMemberFastenersDescription, typeof(string), string.Empty));
         this.containedFields.Add("SupportingMemberFasteners", new DataSetInternalField("SupportingMemberFasteners", ReportStrings.ID.SupportingMemberFasteners, ReportStrings.ID.SupportingMemberFastenersDescription, typeof(string), string.Empty));
         this.containedFields.Add("Fasteners", new DataSetInternalField("Fasteners", ReportStrings.ID.Fasteners, ReportStrings.ID.FastenersDescription, typeof(string), string.Empty));
         this.containedFields.Add("ProductType", new DataSetInternalField("ProductType", ReportStrings.ID.ProductType, ReportStrings.ID.ProductTypeDescription, typeof(string), string.Empty));
         // Both depth entries are declared as typeof(float) with a 0.0f default to match the float
         // casts in their getters.
         this.containedFields.Add("ActualDepth", new DataSetInternalField("ActualDepth", ReportStrings.ID.ActualDepth, ReportStrings.ID.ActualDepthDescription, typeof(float), 0.0f));
         this.containedFields.Add("NominalDepth", new DataSetInternalField("NominalDepth", ReportStrings.ID.NominalDepth, ReportStrings.ID.NominalDepthDescription, typeof(float), 0.0f));
         this.containedFields.Add("ConnectorManufacturer", new DataSetInternalField("ConnectorManufacturer", ReportStrings.ID.ConnectorManufacturer, ReportStrings.ID.ConnectorManufacturerDescription, typeof(string), string.Empty));
         this.containedFields.Add("LormenixEquivalent", new DataSetInternalField("LormenixEquivalent", ReportStrings.ID.LormenixEquivalent, ReportStrings.ID.LormenixEquivalentDescription, typeof(string), string.Empty));
         this.containedFields.Add("Flange", new DataSetInternalField("Flange", ReportStrings.ID.Flange, ReportStrings.ID.FlangeDescription, typeof(string), string.Empty));
         this.containedFields.Add("TypeID", new DataSetInternalField("TypeID", ReportStrings.ID.TypeID, ReportStrings.ID.TypeIDDescription, typeof(string), string.Empty));
         this.containedFields.Add("SubTypeID", new DataSetInternalField("SubTypeID", ReportStrings.ID.SubTypeID, ReportStrings.ID.SubTypeIDDescription, typeof(string), string.Empty));
         // All four costing-mode flags start as false, so a fresh row has none of these modes
         // switched on.
         this.containedFields.Add("MaterialCosting_UnitByPrice", new DataSetInternalField("MaterialCosting_UnitByPrice", ReportStrings.ID.MaterialCosting_UnitByPrice, ReportStrings.ID.MaterialCosting_UnitByPriceDescription, typeof(bool), false));
         this.containedFields.Add("MaterialCosting_UnitByCost", new DataSetInternalField("MaterialCosting_UnitByCost", ReportStrings.ID.MaterialCosting_UnitByCost, ReportStrings.ID.MaterialCosting_UnitByCostDescription, typeof(bool), false));
         this.containedFields.Add("MaterialCosting_TotalByCost", new DataSetInternalField("MaterialCosting_TotalByCost", ReportStrings.ID.MaterialCosting_TotalByCost, ReportStrings.ID.MaterialCosting_TotalByCostDescription, typeof(bool), false));
         this.containedFields.Add("MaterialCosting_TotalByPrice", new DataSetInternalField("MaterialCosting_TotalByPrice", ReportStrings.ID.MaterialCosting_TotalByPrice, ReportStrings.ID.MaterialCosting_TotalByPriceDescription, typeof(bool), false));
         this.containedFields.Add("PartCode", new DataSetInternalField("PartCode", ReportStrings.ID.PartCode, ReportStrings.ID.PartCodeDescription, typeof(string), string.Empty));
         // The four cost and price totals start at 0.0f.
         this.containedFields.Add("UnitCost", new DataSetInternalField("UnitCost", ReportStrings.ID.UnitCost, ReportStrings.ID.UnitCostDescription, typeof(float), 0.0f));
         this.containedFields.Add("TotalMaterialCost", new DataSetInternalField("TotalMaterialCost", ReportStrings.ID.TotalMaterialCost, ReportStrings.ID.TotalMaterialCostDescription, typeof(float), 0.0f));
         this.containedFields.Add("UnitPrice", new DataSetInternalField("UnitPrice", ReportStrings.ID.UnitPrice, ReportStrings.ID.UnitPriceDescription, typeof(float), 0.0f));
         this.containedFields.Add("TotalMaterialPrice", new DataSetInternalField("TotalMaterialPrice", ReportStrings.ID.TotalMaterialPrice, ReportStrings.ID.TotalMaterialPriceDescription, typeof(float), 0.0f));
         this.containedFields.Add("Skew", new DataSetInternalField("Skew", ReportStrings.ID.Skew, ReportStrings.ID.SkewDescription, typeof(string), string.Empty));
         // This is the last registration. A new column needs its Add here and a matching
         // assignment in the copy constructor, or copies will silently keep this default.
         this.containedFields.Add("Slope", new DataSetInternalField("Slope", ReportStrings.ID.Slope, ReportStrings.ID.SlopeDescription, typeof(string), string.Empty));
      }

      /// <summary>
      /// Chains to the parameterless constructor first so that this row has its own freshly created
      /// entries before any setter writes to them. Without that chain every assignment below would
      /// look up a key that was never registered.
      /// </summary>
      public GlobalMaterialCostingRow(GlobalMaterialCostingRow rowToCopy) : this()
      {
         // The copy goes through the public getters and setters, so it reads the source row's
         // entries and writes this row's own entries. A null rowToCopy fails here on the first
         // property access.
         this.PlotID = rowToCopy.PlotID;
         this.Length = rowToCopy.Length;
         this.Product = rowToCopy.Product;
         this.Plies = rowToCopy.Plies;
         this.NetQty = rowToCopy.NetQty;
         this.ListPrice = rowToCopy.ListPrice;
         this.Price = rowToCopy.Price;
         this.TopNails = rowToCopy.TopNails;
         this.FaceNails = rowToCopy.FaceNails;
         this.MemberNails = rowToCopy.MemberNails;
         // The hide flags are copied from the source, so the new row's visibility matches the
         // source rather than the default of true.
         this.HidePrice = rowToCopy.HidePrice;
         this.HideListPrice = rowToCopy.HideListPrice;
         this.HideTaxes = rowToCopy.HideTaxes;
         this.HideAdditionalCharges = rowToCopy.HideAdditionalCharges;
         this.ReportTitle = rowToCopy.ReportTitle;
         this.TypeName = rowToCopy.TypeName;
         this.Category = rowToCopy.Category;
         this.Level = rowToCopy.Level;
         this.LevelSortNumber = rowToCopy.LevelSortNumber;
         this.CategorySortNumber = rowToCopy.CategorySortNumber;
         this.EntityTypeSortNumber = rowToCopy.EntityTypeSortNumber;
         this.TaxOneName = rowToCopy.TaxOneName;
         // Floats and bools are value types and strings cannot be changed in place, so after
         // copying, a later set on either row never shows up in the other.
         this.TaxOneValue = rowToCopy.TaxOneValue;
         this.TaxTwoName = rowToCopy.TaxTwoName;
         this.TaxTwoValue = rowToCopy.TaxTwoValue;
         this.TaxThreeName = rowToCopy.TaxThreeName;
         this.TaxThreeValue = rowToCopy.TaxThreeValue;
         this.TaxFourName = rowToCopy.TaxFourName;
         this.TaxFourValue = rowToCopy.TaxFourValue;
         this.AdditionalChargeName = rowToCopy.AdditionalChargeName;
         this.AdditionalChargeValue = rowToCopy.AdditionalChargeValue;
         this.HideTaxOne = rowToCopy.HideTaxOne;
         this.HideTaxTwo = rowToCopy.HideTaxTwo;
         this.HideTaxThree = rowToCopy.HideTaxThree;
         this.HideTaxFour = rowToCopy.HideTaxFour;
         this.RowContainsTaxInfo = rowToCopy.RowContainsTaxInfo;
         this.RowContainsAdditionalChargeInfo = rowToCopy.RowContainsAdditionalChargeInfo;
         this.HideCurrentSubtotal = rowToCopy.HideCurrentSubtotal;
         this.RowContainsHangerInfo = rowToCopy.RowContainsHangerInfo;
         this.HideHangers = rowToCopy.HideHangers;
         this.WallFramingLengthColumnHeader = rowToCopy.WallFramingLengthColumnHeader;
         this.HideWallFramingPlyColumn = rowToCopy.HideWallFramingPlyColumn;
         this.HideWallFraming = rowToCopy.HideWallFraming;
         // Only the properties declared in this class are copied. Any other state the base class
         // holds keeps whatever this() and the base constructor gave it.
         this.MaterialSortID = rowToCopy.MaterialSortID;
         this.SupportedMemberFasteners = rowToCopy.SupportedMemberFasteners;
         this.SupportingMemberFasteners = rowToCopy.SupportingMemberFasteners;
         this.Fasteners = rowToCopy.Fasteners;
         this.ProductType = rowToCopy.ProductType;
         this.ActualDepth = rowToCopy.ActualDepth;
         this.NominalDepth = rowToCopy.NominalDepth;
         this.ConnectorManufacturer = rowToCopy.ConnectorManufacturer;
         this.LormenixEquivalent = rowToCopy.LormenixEquivalent;
         this.Flange = rowToCopy.Flange;
         this.TypeID = rowToCopy.TypeID;
         this.SubTypeID = rowToCopy.SubTypeID;
         this.MaterialCosting_UnitByPrice = rowToCopy.MaterialCosting_UnitByPrice;
         this.MaterialCosting_UnitByCost = rowToCopy.MaterialCosting_UnitByCost;
         this.MaterialCosting_TotalByCost = rowToCopy.MaterialCosting_TotalByCost;
         this.MaterialCosting_TotalByPrice = rowToCopy.MaterialCosting_TotalByPrice;
         this.PartCode = rowToCopy.PartCode;
         this.UnitCost = rowToCopy.UnitCost;
         this.TotalMaterialCost = rowToCopy.TotalMaterialCost;
         this.UnitPrice = rowToCopy.UnitPrice;
         this.TotalMaterialPrice = rowToCopy.TotalMaterialPrice;
         this.Skew = rowToCopy.Skew;
         // This is the last of 66 assignments, one per registered entry, in the same order as the
         // registrations, so checking a new column against both lists is a direct line-by-line
         // comparison.
         this.Slope = rowToCopy.Slope;
      }
   }
}
