/*
 * Describes the columns, interface types, query parameters and display metadata of a reporting
 * data set named "PanelCutting", as an implementation of IDataSetCreator. GetDataSetItems lists
 * each column's name, two string-table IDs, CLR type and default value. The other members each
 * return a fixed value, or a new list built on every read. The class holds no fields and no state,
 * so its members can be read in any order and any number of times.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
  /// <summary>
  /// Stateless: each member returns either a constant or a newly built object, so two instances, or
  /// two calls on one instance, give equal results.
  /// </summary>
  public class PanelCuttingDataSet : IDataSetCreator
  {
    /// <summary>
    /// Builds a new list of 73 column descriptors on each call, so a caller that adds or removes
    /// items changes only its own copy. The list keeps the order written here, which does not
    /// follow the order of the string IDs.
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // Each entry is a column name, two ReportStrings.ID values, a CLR type and a boxed default.
      // Nearly every entry uses two consecutive IDs, such as 2242 and 2243 for JobName. Casting an
      // int to an enum is not checked in C#, so a mistyped ID still compiles. The names are plain
      // string literals, so the compiler does not check a renamed column against anything else.
      // The f suffix on 0.0f boxes a float that matches typeof(float); a plain 0.0 would box a
      // double instead. Strings default to string.Empty, bools to false and Guid to Guid.Empty.
      // Three int columns (UniqueNotchNumber, MemberHoleConsolidation, HoleConsolidation) default
      // to -1, while Plies defaults to 0.
      List<DataSetField> dataSetFieldList = new List<DataSetField>()
      {
        new DataSetField("JobName", (ReportStrings.ID) 2242, (ReportStrings.ID) 2243, typeof (string), (object) string.Empty),
        new DataSetField("LevelName", (ReportStrings.ID) 2244, (ReportStrings.ID) 2245, typeof (string), (object) string.Empty),
        new DataSetField("WallName", (ReportStrings.ID) 2320, (ReportStrings.ID) 2321, typeof (string), (object) string.Empty),
        new DataSetField("MFBaseUnit", (ReportStrings.ID) 2268, (ReportStrings.ID) 2269, typeof (string), (object) string.Empty),
        new DataSetField("MFRefUnit", (ReportStrings.ID) 2270, (ReportStrings.ID) 2271, typeof (string), (object) string.Empty),
        new DataSetField("WallIsRaked", (ReportStrings.ID) 2318, (ReportStrings.ID) 2319, typeof (bool), (object) false),
        new DataSetField("PartTypeName", (ReportStrings.ID) 2300, (ReportStrings.ID) 2301, typeof (string), (object) string.Empty),
        new DataSetField("PartMaterial", (ReportStrings.ID) 2292, (ReportStrings.ID) 2293, typeof (string), (object) string.Empty),
        new DataSetField("PartLength", (ReportStrings.ID) 2290, (ReportStrings.ID) 2291, typeof (float), (object) 0.0f),
        new DataSetField("IsLoose", (ReportStrings.ID) 2232, (ReportStrings.ID) 2233, typeof (bool), (object) false),
        new DataSetField("PartTypeDisplayName", (ReportStrings.ID) 2298, (ReportStrings.ID) 2299, typeof (string), (object) string.Empty),
        new DataSetField("BundleName", (ReportStrings.ID) 2208, (ReportStrings.ID) 2209, typeof (string), (object) string.Empty),
        new DataSetField("PartLabel", (ReportStrings.ID) 2284, (ReportStrings.ID) 2285, typeof (string), (object) string.Empty),
        new DataSetField("PartLeftMiter", (ReportStrings.ID) 2288, (ReportStrings.ID) 2289, typeof (string), (object) string.Empty),
        new DataSetField("PartRightMiter", (ReportStrings.ID) 2296, (ReportStrings.ID) 2297, typeof (string), (object) string.Empty),
        new DataSetField("PartLeftBevel", (ReportStrings.ID) 2286, (ReportStrings.ID) 2287, typeof (string), (object) string.Empty),
        new DataSetField("PartRightBevel", (ReportStrings.ID) 2294, (ReportStrings.ID) 2295, typeof (string), (object) string.Empty),
        new DataSetField("BundleSortHint", (ReportStrings.ID) 2210, (ReportStrings.ID) 2211, typeof (string), (object) string.Empty),
        new DataSetField("ShowInCutList", (ReportStrings.ID) 2314, (ReportStrings.ID) 2315, typeof (bool), (object) false),
        new DataSetField("EntityUniqueID", (ReportStrings.ID) 2216, (ReportStrings.ID) 2217, typeof (string), (object) string.Empty),
        new DataSetField("BundleUniqueID", (ReportStrings.ID) 2212, (ReportStrings.ID) 2213, typeof (string), (object) string.Empty),
        new DataSetField("PartWidth", (ReportStrings.ID) 2302, (ReportStrings.ID) 2303, typeof (float), (object) 0.0f),
        new DataSetField("PartDepth", (ReportStrings.ID) 2282, (ReportStrings.ID) 2283, typeof (float), (object) 0.0f),
        new DataSetField("IsThinned", (ReportStrings.ID) 2240, (ReportStrings.ID) 2241, typeof (bool), (object) false),
        new DataSetField("ContainsNotchInfo", (ReportStrings.ID) 2214, (ReportStrings.ID) 2215, typeof (bool), (object) false),
        new DataSetField("MemberContainsNotch", (ReportStrings.ID) 2264, (ReportStrings.ID) 2265, typeof (bool), (object) false),
        new DataSetField("BottomOfNotch", (ReportStrings.ID) 2206, (ReportStrings.ID) 2207, typeof (float), (object) 0.0f),
        new DataSetField("NotchWidth", (ReportStrings.ID) 2280, (ReportStrings.ID) 2281, typeof (float), (object) 0.0f),
        new DataSetField("NotchDepth", (ReportStrings.ID) 2274, (ReportStrings.ID) 2275, typeof (float), (object) 0.0f),
        new DataSetField("NotchAngle", (ReportStrings.ID) 2272, (ReportStrings.ID) 2273, typeof (float), (object) 0.0f),
        new DataSetField("NotchSide", (ReportStrings.ID) 2278, (ReportStrings.ID) 2279, typeof (string), (object) string.Empty),
        new DataSetField("IsPrecutLength", (ReportStrings.ID) 2236, (ReportStrings.ID) 2237, typeof (bool), (object) false),
        new DataSetField("IsRippedStud", (ReportStrings.ID) 2238, (ReportStrings.ID) 2239, typeof (bool), (object) false),
        new DataSetField("RippedStudShortWidth", (ReportStrings.ID) 2310, (ReportStrings.ID) 2311, typeof (float), (object) 0.0f),
        new DataSetField("RippedStudLongWidth", (ReportStrings.ID) 2308, (ReportStrings.ID) 2309, typeof (float), (object) 0.0f),
        new DataSetField("RippedStudAngle", (ReportStrings.ID) 2306, (ReportStrings.ID) 2307, typeof (float), (object) 0.0f),
        new DataSetField("UniqueNotchNumber", (ReportStrings.ID) 2316, (ReportStrings.ID) 2317, typeof (int), (object) -1),
        new DataSetField("NotchedMemberID", (ReportStrings.ID) 2276, (ReportStrings.ID) 2277, typeof (string), (object) string.Empty),
        new DataSetField("RebateDistance", (ReportStrings.ID) 2304, (ReportStrings.ID) 2305, typeof (float), (object) 0.0f),
        new DataSetField("MaterialInfo_MaterialID", (ReportStrings.ID) 2250, (ReportStrings.ID) 2251, typeof (Guid), (object) Guid.Empty),
        new DataSetField("MaterialInfo_StockLength", (ReportStrings.ID) 2254, (ReportStrings.ID) 2255, typeof (float), (object) 0.0f),
        new DataSetField("MaterialInfo_PanelType", (ReportStrings.ID) 2252, (ReportStrings.ID) 2253, typeof (string), (object) string.Empty),
        new DataSetField("MaterialInfo_ActualBoardLength", (ReportStrings.ID) 2246, (ReportStrings.ID) 2247, typeof (float), (object) 0.0f),
        new DataSetField("MaterialInfo_IsPrecut", (ReportStrings.ID) 2248, (ReportStrings.ID) 2249, typeof (bool), (object) false),
        new DataSetField("IsPanelData", (ReportStrings.ID) 2234, (ReportStrings.ID) 2235, typeof (bool), (object) false),
        new DataSetField("HoleName", (ReportStrings.ID) 2226, (ReportStrings.ID) 2227, typeof (string), (object) string.Empty),
        new DataSetField("HoleType", (ReportStrings.ID) 2228, (ReportStrings.ID) 2229, typeof (string), (object) string.Empty),
        new DataSetField("HoleLocationFromLeft", (ReportStrings.ID) 2224, (ReportStrings.ID) 2225, typeof (float), (object) 0.0f),
        new DataSetField("HoleLocationFromBottom", (ReportStrings.ID) 2222, (ReportStrings.ID) 2223, typeof (float), (object) 0.0f),
        new DataSetField("HoleWidth", (ReportStrings.ID) 2230, (ReportStrings.ID) 2231, typeof (float), (object) 0.0f),
        new DataSetField("HoleHeight", (ReportStrings.ID) 2220, (ReportStrings.ID) 2221, typeof (float), (object) 0.0f),
        new DataSetField("RowContainsHoleInfo", (ReportStrings.ID) 2312, (ReportStrings.ID) 2313, typeof (bool), (object) false),
        new DataSetField("MaterialType", (ReportStrings.ID) 2260, (ReportStrings.ID) 2261, typeof (string), (object) string.Empty),
        new DataSetField("MemberContainsHoles", (ReportStrings.ID) 2262, (ReportStrings.ID) 2263, typeof (bool), (object) false),
        new DataSetField("MemberHoleConsolidation", (ReportStrings.ID) 2266, (ReportStrings.ID) 2267, typeof (int), (object) -1),
        new DataSetField("HoleConsolidation", (ReportStrings.ID) 2218, (ReportStrings.ID) 2219, typeof (int), (object) -1),
        new DataSetField("MaterialActualDepth", (ReportStrings.ID) 2322, (ReportStrings.ID) 2323, typeof (float), (object) 0.0f),
        new DataSetField("MaterialActualWidth", (ReportStrings.ID) 2324, (ReportStrings.ID) 2325, typeof (float), (object) 0.0f),
        new DataSetField("ActualBoardFootage", (ReportStrings.ID) 2326, (ReportStrings.ID) 2327, typeof (float), (object) 0.0f),
        new DataSetField("StockBoardFootage", (ReportStrings.ID) 2328, (ReportStrings.ID) 2329, typeof (float), (object) 0.0f),
        new DataSetField("PartCode", (ReportStrings.ID) 2543, (ReportStrings.ID) 2544, typeof (string), (object) string.Empty),
        new DataSetField("Plies", (ReportStrings.ID) 2330, (ReportStrings.ID) 2331, typeof (int), (object) 0),
        new DataSetField("MaterialInfo_StockLength_Cost", (ReportStrings.ID) 2256, (ReportStrings.ID) 2257, typeof (float), (object) 0.0f),
        new DataSetField("MaterialInfo_Volume", (ReportStrings.ID) 2258, (ReportStrings.ID) 2259, typeof (float), (object) 0.0f),
        new DataSetField("OriginalMaterialName", (ReportStrings.ID) 1388, (ReportStrings.ID) 1387, typeof (string), (object) string.Empty),
        new DataSetField("CornerFillerCurrentScheme", (ReportStrings.ID) 4916, (ReportStrings.ID) 4917, typeof (string), (object) string.Empty),
        new DataSetField("CornerFillerMaterial", (ReportStrings.ID) 4918, (ReportStrings.ID) 4919, typeof (string), (object) string.Empty),
        new DataSetField("CornerFillerTopHeight", (ReportStrings.ID) 4920, (ReportStrings.ID) 4921, typeof (float), (object) 0.0f),
        new DataSetField("CornerFillerBottomHeight", (ReportStrings.ID) 4922, (ReportStrings.ID) 4923, typeof (string), (object) string.Empty),
        new DataSetField("CornerFillerLabel", (ReportStrings.ID) 4924, (ReportStrings.ID) 4925, typeof (string), (object) string.Empty),
        new DataSetField("ComponentTypeID", (ReportStrings.ID) 541, (ReportStrings.ID) 542, typeof (string), (object) string.Empty),
        new DataSetField("ComponentName", (ReportStrings.ID) 539, (ReportStrings.ID) 540, typeof (string), (object) string.Empty),
        new DataSetField("IsPartOfOpeningWithLintel", (ReportStrings.ID) 2332, (ReportStrings.ID) 2333, typeof (bool), (object) false)
      };
      // Returns the new list directly; nothing else keeps a reference to it.
      return dataSetFieldList;
    }

    /// <summary>
    /// Name of the data set, fixed as the literal "PanelCutting"; it is separate from the localized
    /// DisplayName below.
    /// </summary>
    public string DataSetName => "PanelCutting";

    /// <summary>
    /// Lists the table-level interface types for this data set; there is only one,
    /// ICreateNotchingRows. The expression body builds a new list on each read, so a caller that
    /// changes it does not affect later reads.
    /// </summary>
    public List<Type> TableInterfaces => new List<Type>()
    {
      typeof (ICreateNotchingRows)
    };

    /// <summary>
    /// Lists the five row-level interface types. Several of their names echo column groups in
    /// GetDataSetItems, such as the Notch, RippedStud, MaterialInfo and board-footage columns. A
    /// new list is built on each read.
    /// </summary>
    public List<Type> RowInterfaces => new List<Type>()
    {
      typeof (IReportOnNotchingRow),
      typeof (IReportOnRippedStudRow),
      typeof (IReportOnMaterialInfoRow),
      typeof (IReportOnBoardFootage),
      typeof (IReportOnWallMemberMaterialCostingInfoRow)
    };

    /// <summary>
    /// Nine named query parameters, each with a pair of consecutive string IDs (5344 to 5361).
    /// Unlike the columns, they carry no type or default value here. A new list is built on each
    /// read, so editing the returned list has no lasting effect.
    /// </summary>
    public List<QueryParameterField> QueryParameters => new List<QueryParameterField>()
    {
      new QueryParameterField("MultiPlyStudsAreSubcomponents", (ReportStrings.ID) 5344, (ReportStrings.ID) 5345),
      new QueryParameterField("GroupByBundle", (ReportStrings.ID) 5346, (ReportStrings.ID) 5347),
      new QueryParameterField("IncludeWallTypes", (ReportStrings.ID) 5358, (ReportStrings.ID) 5359),
      new QueryParameterField("IncludePanelInformation", (ReportStrings.ID) 5348, (ReportStrings.ID) 5349),
      new QueryParameterField("IncludeNonPanelInformation", (ReportStrings.ID) 5350, (ReportStrings.ID) 5351),
      new QueryParameterField("IncludeHeaderInformation", (ReportStrings.ID) 5352, (ReportStrings.ID) 5353),
      new QueryParameterField("IncludeHoleInformation", (ReportStrings.ID) 5354, (ReportStrings.ID) 5355),
      new QueryParameterField("Context", (ReportStrings.ID) 5356, (ReportStrings.ID) 5357),
      new QueryParameterField("OutputCostingAs", (ReportStrings.ID) 5360, (ReportStrings.ID) 5361)
    };

    /// <summary>
    /// String-table ID for the name shown for this data set. The next two IDs, 2335 and 2336, go to
    /// Description and Category.
    /// </summary>
    public ReportStrings.ID DisplayName => (ReportStrings.ID) 2334;

    /// <summary>
    /// String-table ID for the description; it follows DisplayName's 2334 in sequence.
    /// </summary>
    public ReportStrings.ID Description => (ReportStrings.ID) 2335;

    /// <summary>
    /// String-table ID for the category, the last of the three consecutive IDs starting at 2334.
    /// </summary>
    public ReportStrings.ID Category => (ReportStrings.ID) 2336;

    /// <summary>
    /// Always true: this class itself sets no licensing condition on the data set.
    /// </summary>
    public bool ValidLicensing => true;

    /// <summary>
    /// Always true: no member or input of this class can hide the data set.
    /// </summary>
    public bool IsVisible => true;
  }
}
