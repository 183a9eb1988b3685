/*
 * Defines a report row that keeps every column value in the inherited containedFields store, keyed
 * by the names in PlanViewMaterialListPropertyNames, and exposes each one as a typed property. The
 * parameterless constructor must run first. It registers each key with a display-name string ID, a
 * description string ID, a type and a starting value, and the accessors can only reach keys it has
 * added. Each getter casts the stored Value back to the property's type, and each setter writes
 * straight into that same entry, so no property keeps a separate copy. The copy constructor builds
 * a fresh set of entries and then copies every value across through the properties.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
  /// <summary>
  /// The class declares no fields of its own; all state lives in the inherited containedFields
  /// entries. Adding a column takes three matching edits: a property in this region, one
  /// registration in the parameterless constructor, and one line in the copy constructor. Without
  /// the registration, the property's accessors index a key the store does not hold. Without the
  /// copy line, a copied row silently keeps the registered default for that column. The 68
  /// properties here each have exactly one registration and one copy line, in the same order.
  /// </summary>
  public class PlanViewMaterialListRow : LormeNix.Structure.Reporting.OfsDataProvider.BaseReportingRow, IReportOnMaterialCosting, IDataRow
  {
    #region DataRow Fields

    /// <summary>
    /// Every accessor below follows this shape: look up the entry by key, then cast or assign its
    /// Value. When Value is object-typed, a string cast passes null through unchanged, so storing
    /// null here reads back as null rather than the registered string.Empty.
    /// </summary>
    public string PlotID
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.PlotID].Value; }
      // The setter does no type, range or null check, so any string is accepted. It also needs the
      // key to exist already, which only the parameterless constructor guarantees.
      set { containedFields[PlanViewMaterialListPropertyNames.PlotID].Value = value; }
    } 
    /// <summary>
    /// For float columns, the getter's cast is an unbox when Value is object-typed, and an unbox
    /// succeeds only on a boxed float. A stored int 0 or double 0.0 throws InvalidCastException,
    /// and a stored null throws NullReferenceException. The setter always stores a float, so this
    /// risk comes only from the registered default or from writes that bypass the property.
    /// </summary>
    public float Length
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.Length].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Length].Value = value; }
    } 
    /// <summary>
    /// Stored as given, with no trimming or validation. A new row reports string.Empty until a
    /// caller assigns a value.
    /// </summary>
    public string Product
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Product].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Product].Value = value; }
    } 
    /// <summary>
    /// Plies is held as text, not a number. Its default is string.Empty, so a new row shows an
    /// empty value here rather than zero, and any arithmetic on it needs a parse that handles the
    /// empty case.
    /// </summary>
    public string Plies
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Plies].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Plies].Value = value; }
    } 
    /// <summary>
    /// ListPrice starts at 0f. Nothing in this class ties it to TotalPrice, Quantity or
    /// HideListPrice; each is a separate entry, so setting one never changes another.
    /// </summary>
    public float ListPrice
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.ListPrice].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.ListPrice].Value = value; }
    } 
    /// <summary>
    /// TotalPrice is a stored value, not a computed one. For example, a row with ListPrice 2.5 and
    /// Quantity "4" still reports TotalPrice 0 unless a caller sets it to 10 explicitly.
    /// </summary>
    public float TotalPrice
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.TotalPrice].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.TotalPrice].Value = value; }
    } 
    /// <summary>
    /// Bundle is a plain text column with an empty-string default. Like every string column here,
    /// two rows can hold the same value, because nothing enforces uniqueness.
    /// </summary>
    public string Bundle
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Bundle].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Bundle].Value = value; }
    } 
    /// <summary>
    /// OpeningLabel is stored text only. No link to the opening-related columns below is kept or
    /// checked by this class.
    /// </summary>
    public string OpeningLabel
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.OpeningLabel].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.OpeningLabel].Value = value; }
    } 
    /// <summary>
    /// Height is a float, unlike HoleScheduleHeight further down, which is text. A maintainer
    /// moving values between the two must convert them, because the float getter will not accept a
    /// string.
    /// </summary>
    public float Height
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.Height].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Height].Value = value; }
    } 
    /// <summary>
    /// PanelThickness is a float column with a 0f default, so a new row reports 0 rather than an
    /// absent value. Callers cannot tell an unset thickness from a real zero.
    /// </summary>
    public float PanelThickness
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.PanelThickness].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.PanelThickness].Value = value; }
    } 
    /// <summary>
    /// StudSize is kept as text, so a value such as a nominal size label is stored exactly as
    /// written.
    /// </summary>
    public string StudSize
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.StudSize].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.StudSize].Value = value; }
    } 
    /// <summary>
    /// LoadBearing is a string, not a bool, so any text can be stored. Code that tests it has to
    /// compare strings, and the default it will see is string.Empty.
    /// </summary>
    public string LoadBearing
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.LoadBearing].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.LoadBearing].Value = value; }
    } 
    public string Sheathing
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Sheathing].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Sheathing].Value = value; }
    } 
    /// <summary>
    /// Header holds text, while HeaderHeight below is a float and HeaderMaterial is separate text.
    /// The three are independent entries, and setting one leaves the others at their own values.
    /// </summary>
    public string Header
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Header].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Header].Value = value; }
    } 
    /// <summary>
    /// Quantity is a string, so arithmetic on it needs parsing first. Its default is string.Empty,
    /// which int.Parse rejects with FormatException. A parser such as int.TryParse is needed if
    /// rows that were never set may reach the calculation.
    /// </summary>
    public string Quantity
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Quantity].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Quantity].Value = value; }
    } 
    /// <summary>
    /// Width is one of the 10 float columns. The others are Length, ListPrice, TotalPrice, Height,
    /// PanelThickness, HeaderHeight, Location, PanelLength and PanelHeight, and they share the
    /// exact-type unboxing rule described at Length.
    /// </summary>
    public float Width
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.Width].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Width].Value = value; }
    } 
    public string DoorSwing
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.DoorSwing].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.DoorSwing].Value = value; }
    } 
    /// <summary>
    /// HeaderHeight is a float, so its default reads as 0 even when Header is still empty. An empty
    /// Header paired with HeaderHeight 0 is the state of a fresh row.
    /// </summary>
    public float HeaderHeight
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.HeaderHeight].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HeaderHeight].Value = value; }
    } 
    public string HeaderMaterial
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HeaderMaterial].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HeaderMaterial].Value = value; }
    } 
    public string KingStud
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.KingStud].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.KingStud].Value = value; }
    } 
    public string Trimmers
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Trimmers].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Trimmers].Value = value; }
    } 
    /// <summary>
    /// Manufacturer and the columns that follow are free text. The class stores whatever is
    /// assigned and performs no lookup against any list of allowed values.
    /// </summary>
    public string Manufacturer
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Manufacturer].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Manufacturer].Value = value; }
    } 
    public string LormenixEquivalent
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.LormenixEquivalent].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.LormenixEquivalent].Value = value; }
    } 
    /// <summary>
    /// FaceNails, TopNails and MemberNails are three separate text entries. Setting one does not
    /// fill or clear the others.
    /// </summary>
    public string FaceNails
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.FaceNails].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.FaceNails].Value = value; }
    } 
    public string TopNails
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.TopNails].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.TopNails].Value = value; }
    } 
    public string MemberNails
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.MemberNails].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MemberNails].Value = value; }
    } 
    /// <summary>
    /// Skew and Slope are strings rather than numbers, so values such as angle or ratio text are
    /// kept as written. Comparing them numerically requires parsing by the caller.
    /// </summary>
    public string Skew
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Skew].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Skew].Value = value; }
    } 
    public string Slope
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Slope].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Slope].Value = value; }
    } 
    public string SupportingMaterial
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.SupportingMaterial].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.SupportingMaterial].Value = value; }
    } 
    public string BackerBlocks
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.BackerBlocks].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.BackerBlocks].Value = value; }
    } 
    public string SupportedMaterial
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.SupportedMaterial].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.SupportedMaterial].Value = value; }
    } 
    public string WebStiffeners
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.WebStiffeners].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.WebStiffeners].Value = value; }
    } 
    /// <summary>
    /// Location is a float with a 0f default, so a position of exactly zero cannot be told apart
    /// from a row where Location was never assigned.
    /// </summary>
    public float Location
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.Location].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Location].Value = value; }
    } 
    public string Face
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Face].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Face].Value = value; }
    } 
    public string ChordType
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.ChordType].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.ChordType].Value = value; }
    } 
    /// <summary>
    /// HideTotalPrice is registered with a default of true, so a fresh row starts with this flag
    /// set. Its getter unboxes exactly like the float ones, so only a boxed bool is accepted; a
    /// stored int 1 or the string "true" throws InvalidCastException.
    /// </summary>
    public bool HideTotalPrice
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.HideTotalPrice].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HideTotalPrice].Value = value; }
    } 
    /// <summary>
    /// HideListPrice also defaults to true. It is stored independently of HideTotalPrice, so any of
    /// the four combinations of the two flags can be held.
    /// </summary>
    public bool HideListPrice
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.HideListPrice].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HideListPrice].Value = value; }
    } 
    /// <summary>
    /// Level is text. Its ordering is carried separately by LevelSortNumber, and this class keeps
    /// the two in step only in the sense that both are copied together.
    /// </summary>
    public string Level
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Level].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Level].Value = value; }
    } 
    public string ListName
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.ListName].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.ListName].Value = value; }
    } 
    /// <summary>
    /// PanelLength and PanelHeight are floats, distinct from Length and Height above. Each pair is
    /// stored in its own entries, and nothing here keeps them equal.
    /// </summary>
    public float PanelLength
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.PanelLength].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.PanelLength].Value = value; }
    } 
    public float PanelHeight
    {
      get { return (float)containedFields[PlanViewMaterialListPropertyNames.PanelHeight].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.PanelHeight].Value = value; }
    } 
    /// <summary>
    /// PanelLabel is free text with no uniqueness check. Rows for different panels may share a
    /// label.
    /// </summary>
    public string PanelLabel
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.PanelLabel].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.PanelLabel].Value = value; }
    } 
    /// <summary>
    /// LevelSortNumber starts as "0" rather than string.Empty, so a new row always has a parseable
    /// sort value. Being text, it orders character by character under plain string comparison,
    /// where "10" sorts before "9", so numeric ordering needs a parse.
    /// </summary>
    public string LevelSortNumber
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.LevelSortNumber].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.LevelSortNumber].Value = value; }
    } 
    /// <summary>
    /// MaterialListSortNumber follows the same rule as LevelSortNumber: it is a text default of
    /// "0", it sorts lexically as a string, and it must be parsed for numeric order.
    /// </summary>
    public string MaterialListSortNumber
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.MaterialListSortNumber].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MaterialListSortNumber].Value = value; }
    } 
    /// <summary>
    /// MaterialUserDefined and ConnectorUserDefined both start false. They are independent flags,
    /// so both can be true on one row.
    /// </summary>
    public bool MaterialUserDefined
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.MaterialUserDefined].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MaterialUserDefined].Value = value; }
    } 
    public bool ConnectorUserDefined
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.ConnectorUserDefined].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.ConnectorUserDefined].Value = value; }
    } 
    /// <summary>
    /// The five Estimate columns (Name, Selection, Formula, Calculation and MbaItem) are all text
    /// with empty defaults. EstimateFormula and EstimateCalculation are stored as given and never
    /// evaluated or cross-checked by this class.
    /// </summary>
    public string EstimateName
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.EstimateName].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.EstimateName].Value = value; }
    } 
    public string EstimateSelection
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.EstimateSelection].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.EstimateSelection].Value = value; }
    } 
    public string EstimateFormula
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.EstimateFormula].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.EstimateFormula].Value = value; }
    } 
    public string EstimateCalculation
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.EstimateCalculation].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.EstimateCalculation].Value = value; }
    } 
    public string EstimateMbaItem
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.EstimateMbaItem].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.EstimateMbaItem].Value = value; }
    } 
    public string Attachment
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Attachment].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Attachment].Value = value; }
    } 
    /// <summary>
    /// ShowEstimateMbaItem defaults to true. Of the nine bool columns, only this one,
    /// HideTotalPrice and HideListPrice start true; the other six start false.
    /// </summary>
    public bool ShowEstimateMbaItem
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.ShowEstimateMbaItem].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.ShowEstimateMbaItem].Value = value; }
    } 
    public string Flange
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.Flange].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.Flange].Value = value; }
    } 
    /// <summary>
    /// The four MaterialCosting_ flags all start false. Nothing here makes them mutually exclusive,
    /// so any combination can be stored, including all four true or all four false.
    /// </summary>
    public bool MaterialCosting_UnitByPrice
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_UnitByPrice].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_UnitByPrice].Value = value; }
    } 
    public bool MaterialCosting_UnitByCost
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_UnitByCost].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_UnitByCost].Value = value; }
    } 
    public bool MaterialCosting_TotalByCost
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_TotalByCost].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_TotalByCost].Value = value; }
    } 
    public bool MaterialCosting_TotalByPrice
    {
      get { return (bool)containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_TotalByPrice].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.MaterialCosting_TotalByPrice].Value = value; }
    } 
    /// <summary>
    /// PartCode is stored text with no format check, and an empty string is its default.
    /// </summary>
    public string PartCode
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.PartCode].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.PartCode].Value = value; }
    } 
    /// <summary>
    /// The HoleSchedule columns are all text, including HoleScheduleWidth, HoleScheduleHeight,
    /// HoleScheduleStartDistance and HoleScheduleTopDistance. Those differ from Width and Height
    /// above, which are floats. Values are stored exactly as formatted by the caller.
    /// </summary>
    public string HoleScheduleMemberLabel
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleMemberLabel].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleMemberLabel].Value = value; }
    } 
    /// <summary>
    /// HoleScheduleDisplayQuantity is text, separate from Quantity. Setting one does not update the
    /// other.
    /// </summary>
    public string HoleScheduleDisplayQuantity
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleDisplayQuantity].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleDisplayQuantity].Value = value; }
    } 
    public string HoleScheduleObstruction
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleObstruction].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleObstruction].Value = value; }
    } 
    public string HoleScheduleShape
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleShape].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleShape].Value = value; }
    } 
    public string HoleScheduleWidth
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleWidth].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleWidth].Value = value; }
    } 
    public string HoleScheduleHeight
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleHeight].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleHeight].Value = value; }
    } 
    public string HoleScheduleStartDistance
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleStartDistance].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleStartDistance].Value = value; }
    } 
    public string HoleScheduleTopDistance
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.HoleScheduleTopDistance].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.HoleScheduleTopDistance].Value = value; }
    } 
    public string FabricationType
    {
      get { return (string)containedFields[PlanViewMaterialListPropertyNames.FabricationType].Value; }
      set { containedFields[PlanViewMaterialListPropertyNames.FabricationType].Value = value; }
    } 

    #endregion //DataRow Fields

    #region Constructors
    /// <summary>
    /// Registers all 68 entries in declaration order. Until this runs, no accessor has an entry to
    /// read or write. Each key is added once. If containedFields rejects duplicate keys the way a
    /// Dictionary does, adding the same name twice would throw here, so each new property name
    /// needs exactly one Add.
    /// </summary>
    public PlanViewMaterialListRow()
    {
      // The key appears twice, once as the store's lookup key and once as the field's own first
      // argument, and both must be the same name. The next two arguments are ReportStrings IDs for
      // the display name and description, followed by the declared type and the starting value.
      containedFields.Add(PlanViewMaterialListPropertyNames.PlotID, new DataSetInternalField(PlanViewMaterialListPropertyNames.PlotID, ReportStrings.ID.AutomationPlanViewMaterialListRowPlotIDDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPlotIDDescription, typeof(string), string.Empty));
      // The type argument and starting value must match the property's cast. Length registers
      // typeof(float) with 0f; writing the literal 0 instead would box an int, which the float
      // getter cannot unbox when Value is object-typed.
      containedFields.Add(PlanViewMaterialListPropertyNames.Length, new DataSetInternalField(PlanViewMaterialListPropertyNames.Length, ReportStrings.ID.AutomationPlanViewMaterialListRowLengthDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowLengthDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.Product, new DataSetInternalField(PlanViewMaterialListPropertyNames.Product, ReportStrings.ID.AutomationPlanViewMaterialListRowProductDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowProductDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Plies, new DataSetInternalField(PlanViewMaterialListPropertyNames.Plies, ReportStrings.ID.AutomationPlanViewMaterialListRowPliesDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPliesDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.ListPrice, new DataSetInternalField(PlanViewMaterialListPropertyNames.ListPrice, ReportStrings.ID.AutomationPlanViewMaterialListRowListPriceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowListPriceDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.TotalPrice, new DataSetInternalField(PlanViewMaterialListPropertyNames.TotalPrice, ReportStrings.ID.AutomationPlanViewMaterialListRowTotalPriceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowTotalPriceDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.Bundle, new DataSetInternalField(PlanViewMaterialListPropertyNames.Bundle, ReportStrings.ID.AutomationPlanViewMaterialListRowBundleDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowBundleDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.OpeningLabel, new DataSetInternalField(PlanViewMaterialListPropertyNames.OpeningLabel, ReportStrings.ID.AutomationPlanViewMaterialListRowOpeningLabelDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowOpeningLabelDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Height, new DataSetInternalField(PlanViewMaterialListPropertyNames.Height, ReportStrings.ID.AutomationPlanViewMaterialListRowHeightDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHeightDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.PanelThickness, new DataSetInternalField(PlanViewMaterialListPropertyNames.PanelThickness, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelThicknessDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelThicknessDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.StudSize, new DataSetInternalField(PlanViewMaterialListPropertyNames.StudSize, ReportStrings.ID.AutomationPlanViewMaterialListRowStudSizeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowStudSizeDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.LoadBearing, new DataSetInternalField(PlanViewMaterialListPropertyNames.LoadBearing, ReportStrings.ID.AutomationPlanViewMaterialListRowLoadBearingDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowLoadBearingDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Sheathing, new DataSetInternalField(PlanViewMaterialListPropertyNames.Sheathing, ReportStrings.ID.AutomationPlanViewMaterialListRowSheathingDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowSheathingDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Header, new DataSetInternalField(PlanViewMaterialListPropertyNames.Header, ReportStrings.ID.AutomationPlanViewMaterialListRowHeaderDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHeaderDescription, typeof(string), string.Empty));
      // Quantity is registered as typeof(string) with string.Empty, which is why its getter uses a
      // string cast and why numeric callers must parse it.
      containedFields.Add(PlanViewMaterialListPropertyNames.Quantity, new DataSetInternalField(PlanViewMaterialListPropertyNames.Quantity, ReportStrings.ID.AutomationPlanViewMaterialListRowQuantityDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowQuantityDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Width, new DataSetInternalField(PlanViewMaterialListPropertyNames.Width, ReportStrings.ID.AutomationPlanViewMaterialListRowWidthDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowWidthDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.DoorSwing, new DataSetInternalField(PlanViewMaterialListPropertyNames.DoorSwing, ReportStrings.ID.AutomationPlanViewMaterialListRowDoorSwingDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowDoorSwingDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HeaderHeight, new DataSetInternalField(PlanViewMaterialListPropertyNames.HeaderHeight, ReportStrings.ID.AutomationPlanViewMaterialListRowHeaderHeightDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHeaderHeightDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.HeaderMaterial, new DataSetInternalField(PlanViewMaterialListPropertyNames.HeaderMaterial, ReportStrings.ID.AutomationPlanViewMaterialListRowHeaderMaterialDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHeaderMaterialDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.KingStud, new DataSetInternalField(PlanViewMaterialListPropertyNames.KingStud, ReportStrings.ID.AutomationPlanViewMaterialListRowKingStudDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowKingStudDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Trimmers, new DataSetInternalField(PlanViewMaterialListPropertyNames.Trimmers, ReportStrings.ID.AutomationPlanViewMaterialListRowTrimmersDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowTrimmersDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Manufacturer, new DataSetInternalField(PlanViewMaterialListPropertyNames.Manufacturer, ReportStrings.ID.AutomationPlanViewMaterialListRowManufacturerDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowManufacturerDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.LormenixEquivalent, new DataSetInternalField(PlanViewMaterialListPropertyNames.LormenixEquivalent, ReportStrings.ID.AutomationPlanViewMaterialListRowLormenixEquivalentDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowLormenixEquivalentDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.FaceNails, new DataSetInternalField(PlanViewMaterialListPropertyNames.FaceNails, ReportStrings.ID.AutomationPlanViewMaterialListRowFaceNailsDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowFaceNailsDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.TopNails, new DataSetInternalField(PlanViewMaterialListPropertyNames.TopNails, ReportStrings.ID.AutomationPlanViewMaterialListRowTopNailsDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowTopNailsDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.MemberNails, new DataSetInternalField(PlanViewMaterialListPropertyNames.MemberNails, ReportStrings.ID.AutomationPlanViewMaterialListRowMemberNailsDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMemberNailsDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Skew, new DataSetInternalField(PlanViewMaterialListPropertyNames.Skew, ReportStrings.ID.AutomationPlanViewMaterialListRowSkewDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowSkewDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Slope, new DataSetInternalField(PlanViewMaterialListPropertyNames.Slope, ReportStrings.ID.AutomationPlanViewMaterialListRowSlopeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowSlopeDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.SupportingMaterial, new DataSetInternalField(PlanViewMaterialListPropertyNames.SupportingMaterial, ReportStrings.ID.AutomationPlanViewMaterialListRowSupportingMaterialDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowSupportingMaterialDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.BackerBlocks, new DataSetInternalField(PlanViewMaterialListPropertyNames.BackerBlocks, ReportStrings.ID.AutomationPlanViewMaterialListRowBackerBlocksDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowBackerBlocksDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.SupportedMaterial, new DataSetInternalField(PlanViewMaterialListPropertyNames.SupportedMaterial, ReportStrings.ID.AutomationPlanViewMaterialListRowSupportedMaterialDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowSupportedMaterialDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.WebStiffeners, new DataSetInternalField(PlanViewMaterialListPropertyNames.WebStiffeners, ReportStrings.ID.AutomationPlanViewMaterialListRowWebStiffenersDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowWebStiffenersDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Location, new DataSetInternalField(PlanViewMaterialListPropertyNames.Location, ReportStrings.ID.AutomationPlanViewMaterialListRowLocationDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowLocationDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.Face, new DataSetInternalField(PlanViewMaterialListPropertyNames.Face, ReportStrings.ID.AutomationPlanViewMaterialListRowFaceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowFaceDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.ChordType, new DataSetInternalField(PlanViewMaterialListPropertyNames.ChordType, ReportStrings.ID.AutomationPlanViewMaterialListRowChordTypeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowChordTypeDescription, typeof(string), string.Empty));
      // HideTotalPrice and HideListPrice both start true here. The property setters are the only
      // way shown to change them afterwards.
      containedFields.Add(PlanViewMaterialListPropertyNames.HideTotalPrice, new DataSetInternalField(PlanViewMaterialListPropertyNames.HideTotalPrice, ReportStrings.ID.AutomationPlanViewMaterialListRowHideTotalPriceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHideTotalPriceDescription, typeof(bool), true));
      containedFields.Add(PlanViewMaterialListPropertyNames.HideListPrice, new DataSetInternalField(PlanViewMaterialListPropertyNames.HideListPrice, ReportStrings.ID.AutomationPlanViewMaterialListRowHideListPriceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHideListPriceDescription, typeof(bool), true));
      containedFields.Add(PlanViewMaterialListPropertyNames.Level, new DataSetInternalField(PlanViewMaterialListPropertyNames.Level, ReportStrings.ID.AutomationPlanViewMaterialListRowLevelDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowLevelDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.ListName, new DataSetInternalField(PlanViewMaterialListPropertyNames.ListName, ReportStrings.ID.AutomationPlanViewMaterialListRowListNameDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowListNameDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.PanelLength, new DataSetInternalField(PlanViewMaterialListPropertyNames.PanelLength, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelLengthDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelLengthDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.PanelHeight, new DataSetInternalField(PlanViewMaterialListPropertyNames.PanelHeight, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelHeightDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelHeightDescription, typeof(float), 0f));
      containedFields.Add(PlanViewMaterialListPropertyNames.PanelLabel, new DataSetInternalField(PlanViewMaterialListPropertyNames.PanelLabel, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelLabelDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPanelLabelDescription, typeof(string), string.Empty));
      // The sort numbers register the text "0" to match typeof(string). A numeric 0 here would box
      // an int, and the getter's string cast would throw InvalidCastException on it.
      containedFields.Add(PlanViewMaterialListPropertyNames.LevelSortNumber, new DataSetInternalField(PlanViewMaterialListPropertyNames.LevelSortNumber, ReportStrings.ID.AutomationPlanViewMaterialListRowLevelSortNumberDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowLevelSortNumberDescription, typeof(string), "0"));
      containedFields.Add(PlanViewMaterialListPropertyNames.MaterialListSortNumber, new DataSetInternalField(PlanViewMaterialListPropertyNames.MaterialListSortNumber, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialListSortNumberDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialListSortNumberDescription, typeof(string), "0"));
      containedFields.Add(PlanViewMaterialListPropertyNames.MaterialUserDefined, new DataSetInternalField(PlanViewMaterialListPropertyNames.MaterialUserDefined, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialUserDefinedDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialUserDefinedDescription, typeof(bool), false));
      containedFields.Add(PlanViewMaterialListPropertyNames.ConnectorUserDefined, new DataSetInternalField(PlanViewMaterialListPropertyNames.ConnectorUserDefined, ReportStrings.ID.AutomationPlanViewMaterialListRowConnectorUserDefinedDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowConnectorUserDefinedDescription, typeof(bool), false));
      containedFields.Add(PlanViewMaterialListPropertyNames.EstimateName, new DataSetInternalField(PlanViewMaterialListPropertyNames.EstimateName, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateNameDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateNameDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.EstimateSelection, new DataSetInternalField(PlanViewMaterialListPropertyNames.EstimateSelection, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateSelectionDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateSelectionDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.EstimateFormula, new DataSetInternalField(PlanViewMaterialListPropertyNames.EstimateFormula, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateFormulaDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateFormulaDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.EstimateCalculation, new DataSetInternalField(PlanViewMaterialListPropertyNames.EstimateCalculation, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateCalculationDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateCalculationDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.EstimateMbaItem, new DataSetInternalField(PlanViewMaterialListPropertyNames.EstimateMbaItem, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateMbaItemDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowEstimateMbaItemDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.Attachment, new DataSetInternalField(PlanViewMaterialListPropertyNames.Attachment, ReportStrings.ID.AutomationPlanViewMaterialListRowAttachmentDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowAttachmentDescription, typeof(string), string.Empty));
      // ShowEstimateMbaItem is registered true, which makes it the third and last bool entry with
      // a true default.
      containedFields.Add(PlanViewMaterialListPropertyNames.ShowEstimateMbaItem, new DataSetInternalField(PlanViewMaterialListPropertyNames.ShowEstimateMbaItem, ReportStrings.ID.AutomationPlanViewMaterialListRowShowEstimateMbaItemDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowShowEstimateMbaItemDescription, typeof(bool), true));
      containedFields.Add(PlanViewMaterialListPropertyNames.Flange, new DataSetInternalField(PlanViewMaterialListPropertyNames.Flange, ReportStrings.ID.AutomationPlanViewMaterialListRowFlangeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowFlangeDescription, typeof(string), string.Empty));
      // All four MaterialCosting_ entries register false, so a new row reports every costing mode
      // as off until a caller sets one.
      containedFields.Add(PlanViewMaterialListPropertyNames.MaterialCosting_UnitByPrice, new DataSetInternalField(PlanViewMaterialListPropertyNames.MaterialCosting_UnitByPrice, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_UnitByPriceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_UnitByPriceDescription, typeof(bool), false));
      containedFields.Add(PlanViewMaterialListPropertyNames.MaterialCosting_UnitByCost, new DataSetInternalField(PlanViewMaterialListPropertyNames.MaterialCosting_UnitByCost, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_UnitByCostDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_UnitByCostDescription, typeof(bool), false));
      containedFields.Add(PlanViewMaterialListPropertyNames.MaterialCosting_TotalByCost, new DataSetInternalField(PlanViewMaterialListPropertyNames.MaterialCosting_TotalByCost, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_TotalByCostDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_TotalByCostDescription, typeof(bool), false));
      containedFields.Add(PlanViewMaterialListPropertyNames.MaterialCosting_TotalByPrice, new DataSetInternalField(PlanViewMaterialListPropertyNames.MaterialCosting_TotalByPrice, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_TotalByPriceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowMaterialCosting_TotalByPriceDescription, typeof(bool), false));
      containedFields.Add(PlanViewMaterialListPropertyNames.PartCode, new DataSetInternalField(PlanViewMaterialListPropertyNames.PartCode, ReportStrings.ID.AutomationPlanViewMaterialListRowPartCodeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowPartCodeDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleMemberLabel, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleMemberLabel, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleMemberLabelDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleMemberLabelDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleDisplayQuantity, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleDisplayQuantity, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleDisplayQuantityDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleDisplayQuantityDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleObstruction, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleObstruction, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleObstructionDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleObstructionDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleShape, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleShape, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleShapeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleShapeDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleWidth, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleWidth, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleWidthDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleWidthDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleHeight, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleHeight, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleHeightDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleHeightDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleStartDistance, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleStartDistance, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleStartDistanceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleStartDistanceDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.HoleScheduleTopDistance, new DataSetInternalField(PlanViewMaterialListPropertyNames.HoleScheduleTopDistance, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleTopDistanceDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowHoleScheduleTopDistanceDescription, typeof(string), string.Empty));
      containedFields.Add(PlanViewMaterialListPropertyNames.FabricationType, new DataSetInternalField(PlanViewMaterialListPropertyNames.FabricationType, ReportStrings.ID.AutomationPlanViewMaterialListRowFabricationTypeDisplayName, ReportStrings.ID.AutomationPlanViewMaterialListRowFabricationTypeDescription, typeof(string), string.Empty));
    }

    /// <summary>
    /// Chaining to this() is required, because it creates fresh entries for the new row. The copy
    /// therefore writes into its own store, and later edits to either row do not reach the other
    /// through a shared entry. A null rowToCopy throws NullReferenceException at the first property
    /// read, after this() has already run.
    /// </summary>
    public PlanViewMaterialListRow(PlanViewMaterialListRow rowToCopy) : this()
    {
      // Each value is read through rowToCopy's getter and written through this row's setter. If
      // the source holds a value of the wrong type in some entry, the copy throws at that column,
      // leaving the earlier columns copied and the later ones at their defaults.
      this.PlotID = rowToCopy.PlotID;
      // Float columns copy the value itself, so later changes to the source's Length do not affect
      // this row.
      this.Length = rowToCopy.Length;
      this.Product = rowToCopy.Product;
      this.Plies = rowToCopy.Plies;
      this.ListPrice = rowToCopy.ListPrice;
      this.TotalPrice = rowToCopy.TotalPrice;
      this.Bundle = rowToCopy.Bundle;
      this.OpeningLabel = rowToCopy.OpeningLabel;
      this.Height = rowToCopy.Height;
      this.PanelThickness = rowToCopy.PanelThickness;
      this.StudSize = rowToCopy.StudSize;
      this.LoadBearing = rowToCopy.LoadBearing;
      this.Sheathing = rowToCopy.Sheathing;
      this.Header = rowToCopy.Header;
      this.Quantity = rowToCopy.Quantity;
      this.Width = rowToCopy.Width;
      this.DoorSwing = rowToCopy.DoorSwing;
      this.HeaderHeight = rowToCopy.HeaderHeight;
      this.HeaderMaterial = rowToCopy.HeaderMaterial;
      this.KingStud = rowToCopy.KingStud;
      this.Trimmers = rowToCopy.Trimmers;
      this.Manufacturer = rowToCopy.Manufacturer;
      this.LormenixEquivalent = rowToCopy.LormenixEquivalent;
      this.FaceNails = rowToCopy.FaceNails;
      this.TopNails = rowToCopy.TopNails;
      this.MemberNails = rowToCopy.MemberNails;
      this.Skew = rowToCopy.Skew;
      this.Slope = rowToCopy.Slope;
      this.SupportingMaterial = rowToCopy.SupportingMaterial;
      this.BackerBlocks = rowToCopy.BackerBlocks;
      this.SupportedMaterial = rowToCopy.SupportedMaterial;
      this.WebStiffeners = rowToCopy.WebStiffeners;
      this.Location = rowToCopy.Location;
      this.Face = rowToCopy.Face;
      this.ChordType = rowToCopy.ChordType;
      // Copying the Hide flags overwrites the true defaults from this(). A source row with
      // HideListPrice false yields a copy with HideListPrice false.
      this.HideTotalPrice = rowToCopy.HideTotalPrice;
      this.HideListPrice = rowToCopy.HideListPrice;
      this.Level = rowToCopy.Level;
      this.ListName = rowToCopy.ListName;
      this.PanelLength = rowToCopy.PanelLength;
      this.PanelHeight = rowToCopy.PanelHeight;
      this.PanelLabel = rowToCopy.PanelLabel;
      // Sort numbers are copied as text, so a source value such as "07" keeps its leading zero and
      // is not normalised to "7".
      this.LevelSortNumber = rowToCopy.LevelSortNumber;
      this.MaterialListSortNumber = rowToCopy.MaterialListSortNumber;
      this.MaterialUserDefined = rowToCopy.MaterialUserDefined;
      this.ConnectorUserDefined = rowToCopy.ConnectorUserDefined;
      this.EstimateName = rowToCopy.EstimateName;
      this.EstimateSelection = rowToCopy.EstimateSelection;
      this.EstimateFormula = rowToCopy.EstimateFormula;
      this.EstimateCalculation = rowToCopy.EstimateCalculation;
      this.EstimateMbaItem = rowToCopy.EstimateMbaItem;
      this.Attachment = rowToCopy.Attachment;
      this.ShowEstimateMbaItem = rowToCopy.ShowEstimateMbaItem;
      this.Flange = rowToCopy.Flange;
      // The four costing flags are copied as a set, so the copy keeps whatever combination the
      // source held, even if more than one is true.
      this.MaterialCosting_UnitByPrice = rowToCopy.MaterialCosting_UnitByPrice;
      this.MaterialCosting_UnitByCost = rowToCopy.MaterialCosting_UnitByCost;
      this.MaterialCosting_TotalByCost = rowToCopy.MaterialCosting_TotalByCost;
      this.MaterialCosting_TotalByPrice = rowToCopy.MaterialCosting_TotalByPrice;
      this.PartCode = rowToCopy.PartCode;
      this.HoleScheduleMemberLabel = rowToCopy.HoleScheduleMemberLabel;
      this.HoleScheduleDisplayQuantity = rowToCopy.HoleScheduleDisplayQuantity;
      this.HoleScheduleObstruction = rowToCopy.HoleScheduleObstruction;
      this.HoleScheduleShape = rowToCopy.HoleScheduleShape;
      this.HoleScheduleWidth = rowToCopy.HoleScheduleWidth;
      this.HoleScheduleHeight = rowToCopy.HoleScheduleHeight;
      this.HoleScheduleStartDistance = rowToCopy.HoleScheduleStartDistance;
      this.HoleScheduleTopDistance = rowToCopy.HoleScheduleTopDistance;
      // This is the last of the 68 copies. Only entries declared in this class are copied, so any
      // other state held by BaseReportingRow keeps what the base constructor and this() gave it.
      this.FabricationType = rowToCopy.FabricationType;
    }
    #endregion //Constructors
  }
}
