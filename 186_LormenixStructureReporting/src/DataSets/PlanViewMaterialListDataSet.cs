/*
 * Describes the PlanViewMaterialList report data set without holding any data itself.
 * GetDataSetItems lists every field a row may carry as a key, a name string ID, a description
 * string ID, a value type and a default value. The expression-bodied properties give the set's
 * fixed name, its display, description and category string IDs, the one row interface it declares
 * and its empty table-interface and query-parameter lists. No member reads or writes shared state,
 * and each call builds new objects, so callers may invoke the members in any order and as often as
 * they like.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
  /// <summary>
  /// Implements IDataSetCreator and has no fields or constructor, so one instance behaves the same
  /// as another. Everything it reports is fixed in code: adding a column means adding a
  /// DataSetField entry in GetDataSetItems with a matching ReportStrings.ID pair, and no other
  /// member here needs to change.
  /// </summary>
  public class PlanViewMaterialListDataSet : IDataSetCreator
  {
    /// <summary>
    /// Builds and returns a new list on every call, so a caller that sorts, filters or appends to
    /// it does not affect the next caller. Entries appear in the order written, and that is the
    /// order a consumer sees when it walks the list. Length, ListPrice, TotalPrice, Height,
    /// PanelThickness, Width, HeaderHeight, Location, PanelLength and PanelHeight are float and
    /// default to 0.0f. Quantity and Plies are strings, so their default is an empty string rather
    /// than zero. Each float default is written as 0.0f so the boxed value is a float; a plain 0
    /// would box an int and no longer match typeof(float).
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // Report layouts bind to these field keys by their exact text, so renaming a key, such as
      // "PlotID" or "MaterialCosting_UnitByPrice", breaks every layout that uses it. The hide
      // flags for total and list price default to true, so prices stay hidden unless a row clears
      // them. ShowEstimateMbaItem also defaults to true. The four material-costing flags and the
      // two user-defined flags default to false. The two sort-number fields are declared as string
      // and default to the string "0".
      // The part-code, hole-schedule and fabrication-type fields
      // take their name and description strings from the copied member-rest opening obstruction
      // string group, not from the plan-view group, so changing those strings also changes that
      // other data set. Every hole-schedule size and distance is a string field, not a float, so
      // numeric sorting or arithmetic on them needs a conversion first.
      return new List<DataSetField>()
      {
        new DataSetField("PlotID", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PLOT_ID, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PLOT_ID, typeof (string), string.Empty),
        new DataSetField("Length", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LENGTH, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LENGTH, typeof (float), 0.0f),
        new DataSetField("Product", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PRODUCT, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PRODUCT, typeof (string), string.Empty),
        new DataSetField("Plies", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PLIES, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PLIES, typeof (string), string.Empty),
        new DataSetField("ListPrice", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LIST_PRICE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LIST_PRICE, typeof (float), 0.0f),
        new DataSetField("TotalPrice", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_TOTAL_PRICE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_TOTAL_PRICE, typeof (float), 0.0f),
        new DataSetField("Bundle", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_BUNDLE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_BUNDLE, typeof (string), string.Empty),
        new DataSetField("OpeningLabel", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_OPENING_LABEL, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_OPENING_LABEL, typeof (string), string.Empty),
        new DataSetField("Height", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_HEIGHT, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_HEIGHT, typeof (float), 0.0f),
        new DataSetField("PanelThickness", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PANEL_THICKNESS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PANEL_THICKNESS, typeof (float), 0.0f),
        new DataSetField("StudSize", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_STUD_SIZE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_STUD_SIZE, typeof (string), string.Empty),
        new DataSetField("LoadBearing", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LOAD_BEARING, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LOAD_BEARING, typeof (string), string.Empty),
        new DataSetField("Sheathing", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_SHEATHING, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_SHEATHING, typeof (string), string.Empty),
        new DataSetField("Header", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_HEADER, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_HEADER, typeof (string), string.Empty),
        new DataSetField("Quantity", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_QUANTITY, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_QUANTITY, typeof (string), string.Empty),
        new DataSetField("Width", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_WIDTH, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_WIDTH, typeof (float), 0.0f),
        new DataSetField("DoorSwing", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_DOOR_SWING, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_DOOR_SWING, typeof (string), string.Empty),
        new DataSetField("HeaderHeight", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_HEADER_HEIGHT, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_HEADER_HEIGHT, typeof (float), 0.0f),
        new DataSetField("HeaderMaterial", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_HEADER_MATERIAL, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_HEADER_MATERIAL, typeof (string), string.Empty),
        new DataSetField("KingStud", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_KING_STUD, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_KING_STUD, typeof (string), string.Empty),
        new DataSetField("Trimmers", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_TRIMMERS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_TRIMMERS, typeof (string), string.Empty),
        new DataSetField("Manufacturer", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MANUFACTURER, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MANUFACTURER, typeof (string), string.Empty),
        new DataSetField("LormenixEquivalent", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LORMENIX_EQUIVALENT, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LORMENIX_EQUIVALENT, typeof (string), string.Empty),
        new DataSetField("FaceNails", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_FACE_NAILS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_FACE_NAILS, typeof (string), string.Empty),
        new DataSetField("TopNails", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_TOP_NAILS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_TOP_NAILS, typeof (string), string.Empty),
        new DataSetField("MemberNails", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MEMBER_NAILS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MEMBER_NAILS, typeof (string), string.Empty),
        new DataSetField("Skew", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_SKEW, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_SKEW, typeof (string), string.Empty),
        new DataSetField("Slope", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_SLOPE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_SLOPE, typeof (string), string.Empty),
        new DataSetField("SupportingMaterial", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_SUPPORTING_MATERIAL, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_SUPPORTING_MATERIAL, typeof (string), string.Empty),
        new DataSetField("BackerBlocks", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_BACKER_BLOCKS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_BACKER_BLOCKS, typeof (string), string.Empty),
        new DataSetField("SupportedMaterial", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_SUPPORTED_MATERIAL, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_SUPPORTED_MATERIAL, typeof (string), string.Empty),
        new DataSetField("WebStiffeners", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_WEB_STIFFENERS, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_WEB_STIFFENERS, typeof (string), string.Empty),
        new DataSetField("Location", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LOCATION, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LOCATION, typeof (float), 0.0f),
        new DataSetField("Face", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_FACE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_FACE, typeof (string), string.Empty),
        new DataSetField("ChordType", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_CHORD_TYPE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_CHORD_TYPE, typeof (string), string.Empty),
        new DataSetField("HideTotalPrice", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_HIDE_TOTAL_PRICE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_HIDE_TOTAL_PRICE, typeof (bool), (object) true),
        new DataSetField("HideListPrice", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_HIDE_LIST_PRICE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_HIDE_LIST_PRICE, typeof (bool), (object) true),
        new DataSetField("Level", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LEVEL, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LEVEL, typeof (string), string.Empty),
        new DataSetField("ListName", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LIST_NAME, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LIST_NAME, typeof (string), string.Empty),
        new DataSetField("PanelLength", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PANEL_LENGTH, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PANEL_LENGTH, typeof (float), 0.0f),
        new DataSetField("PanelHeight", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PANEL_HEIGHT, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PANEL_HEIGHT, typeof (float), 0.0f),
        new DataSetField("PanelLabel", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_PANEL_LABEL, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_PANEL_LABEL, typeof (string), string.Empty),
        new DataSetField("LevelSortNumber", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_LEVEL_SORT_NUMBER, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_LEVEL_SORT_NUMBER, typeof (string), "0"),
        new DataSetField("MaterialListSortNumber", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MATERIAL_LIST_SORT_NUMBER, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MATERIAL_LIST_SORT_NUMBER, typeof (string), "0"),
        new DataSetField("MaterialUserDefined", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MATERIAL_USER_DEFINED, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MATERIAL_USER_DEFINED, typeof (bool), (object) false),
        new DataSetField("ConnectorUserDefined", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_CONNECTOR_USER_DEFINED, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_CONNECTOR_USER_DEFINED, typeof (bool), (object) false),
        new DataSetField("EstimateName", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_ESTIMATE_NAME, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_ESTIMATE_NAME, typeof (string), string.Empty),
        new DataSetField("EstimateSelection", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_ESTIMATE_SELECTION, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_ESTIMATE_SELECTION, typeof (string), string.Empty),
        new DataSetField("EstimateFormula", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_ESTIMATE_FORMULA, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_ESTIMATE_FORMULA, typeof (string), string.Empty),
        new DataSetField("EstimateCalculation", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_ESTIMATE_CALCULATION, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_ESTIMATE_CALCULATION, typeof (string), string.Empty),
        new DataSetField("EstimateMbaItem", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_ESTIMATE_MBA_ITEM, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_ESTIMATE_MBA_ITEM, typeof (string), string.Empty),
        new DataSetField("Attachment", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_ATTACHMENT, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_ATTACHMENT, typeof (string), string.Empty),
        new DataSetField("ShowEstimateMbaItem", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_SHOW_ESTIMATE_MBA_ITEM, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_SHOW_ESTIMATE_MBA_ITEM, typeof (bool), (object) true),
        new DataSetField("Flange", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_FLANGE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_FLANGE, typeof (string), string.Empty),
        new DataSetField("MaterialCosting_UnitByPrice", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MTRL_CSTNG_UNIT_BY_PRICE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MTRL_CSTNG_UNIT_BY_PRICE, typeof (bool), (object) false),
        new DataSetField("MaterialCosting_UnitByCost", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MTRL_CSTNG_UNIT_BY_COST, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MTRL_CSTNG_UNIT_BY_COST, typeof (bool), (object) false),
        new DataSetField("MaterialCosting_TotalByCost", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MTRL_CSTNG_TOTAL_BY_COST, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MTRL_CSTNG_TOTAL_BY_COST, typeof (bool), (object) false),
        new DataSetField("MaterialCosting_TotalByPrice", ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_NAME_MTRL_CSTNG_TOTAL_BY_PRICE, ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_DESCRIPTION_MTRL_CSTNG_TOTAL_BY_PRICE, typeof (bool), (object) false),
        new DataSetField("PartCode", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_PART_CODE, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_PART_CODE, typeof (string), string.Empty),
        new DataSetField("HoleScheduleMemberLabel", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_MEMBER_LABEL, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_MEMBER_LABEL, typeof (string), string.Empty),
        new DataSetField("HoleScheduleDisplayQuantity", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_DISPLAY_QUANTITY, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_DISPLAY_QUANTITY, typeof (string), string.Empty),
        new DataSetField("HoleScheduleObstruction", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_OBSTRUCTION, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_OBSTRUCTION, typeof (string), string.Empty),
        new DataSetField("HoleScheduleShape", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_SHAPE, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_SHAPE, typeof (string), string.Empty),
        new DataSetField("HoleScheduleWidth", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_WIDTH, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_WIDTH, typeof (string), string.Empty),
        new DataSetField("HoleScheduleHeight", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_HEIGHT, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_HEIGHT, typeof (string), string.Empty),
        new DataSetField("HoleScheduleStartDistance", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_START_DISTANCE, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_START_DISTANCE, typeof (string), string.Empty),
        new DataSetField("HoleScheduleTopDistance", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_HOLE_SCHEDULE_TOP_DISTANCE, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_HOLE_SCHEDULE_TOP_DISTANCE, typeof (string), string.Empty),
        new DataSetField("FabricationType", ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_NAME_FABRICATION_TYPE, ReportStrings.ID.SID_REPORTING_DATASET_COPIED_MEMBER_REST_OPENING_OBSTRUCTION_DESCRIPTION_FABRICATION_TYPE, typeof (string), string.Empty)
      };
    }

    /// <summary>
    /// Returns a fixed literal rather than a ReportStrings.ID, so this identifier stays the same
    /// whatever text DisplayName resolves to. Changing it gives the data set a new identity to
    /// anything that matches sets by this string.
    /// </summary>
    public string DataSetName => "PlanViewMaterialList";

    /// <summary>
    /// Returns a new empty list on each access, so this set declares no table-level interfaces.
    /// Adding a type here means the list is no longer empty for every caller, since nothing caches
    /// it.
    /// </summary>
    public List<Type> TableInterfaces => new List<Type>();

    /// <summary>
    /// Builds a new one-element list on every get, holding only IReportOnMaterialCosting. It is the
    /// sole row interface this set declares, unlike PreLevel, which declares none.
    /// </summary>
    public List<Type> RowInterfaces => new List<Type>()
    {
      typeof (IReportOnMaterialCosting)
    };

    /// <summary>
    /// Returns a new empty list on each access, so the set declares no query parameters for a
    /// caller to supply.
    /// </summary>
    public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

    /// <summary>
    /// Display name, description and category all come from the plan-view group's TYPE_ string IDs,
    /// even though several field names in GetDataSetItems come from the copied member-rest opening
    /// obstruction group.
    /// </summary>
    public ReportStrings.ID DisplayName => ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_TYPE_DISPLAY_NAME;

    /// <summary>
    /// Uses the same plan-view TYPE_ group as DisplayName, so the two strings are edited in the
    /// same place.
    /// </summary>
    public ReportStrings.ID Description => ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_TYPE_DESCRIPTION;

    /// <summary>
    /// The ID name is spelled CATAGORY; references must use that exact spelling to compile.
    /// </summary>
    public ReportStrings.ID Category => ReportStrings.ID.SID_REPORTING_DATASET_PLAN_VIEW_MATERIAL_LIST_TYPE_CATAGORY;

    /// <summary>
    /// A constant true, not computed from any state here, so this set reports valid licensing on
    /// every call.
    /// </summary>
    public bool ValidLicensing => true;

    /// <summary>
    /// A constant true; nothing in this class can hide the set at run time.
    /// </summary>
    public bool IsVisible => true;
  }
}
