using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.ServiceInterfaces;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Xml.Schema;
using LormeNix.Structure.Reporting.Admin;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Entity.SheetZones;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Materials;
using LormeNix.Structure.Reporting.General.Utils;
using Daldaren.Materials.LegacyCalculators;
using Daldaren.Entity;
using Daldaren.Member;
using LormeNix.Structure.Reporting.OutputItemPreClass;
using Daldaren.SuiteHelpers;
using LormeNix.Utilities;
using Daldaren.MaterialManagement.Utils;
using LormeNix.Reporting.Utilities;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using WallMaterialsGrouping;

namespace LormeNix.Structure.Reporting.Panel.PanelQueries
{
    public class WallMemberMaterialQuery : BasePanelQuery
    {
        #region Class Variables

        private static Units units;
        private Dictionary<MemberType, MemberTypeMaterialTakeoffSettings> mbrTypeSettingsMap;
        private string consolidationSettings;
        private List<SortingMethods> sortingMethods = new List<SortingMethods>();
        private List<MaterialGroupings> materialGroupings = new List<MaterialGroupings>();
        private static IJob currentJob;

        #endregion

        #region Sorting Class Definitions

        /// <summary>
        /// Helper Class for defining material sorts
        /// </summary>
        private class SortingMethods
        {
            #region Enumeration Classes

            /// <summary>
            /// Direction for material sorting
            /// </summary>
            public enum SortDirection : int
            {
                /// <summary>
                /// Minimum to Maximum or A-Z
                /// </summary>
                Ascending,

                /// <summary>
                /// Maximum to Minimum or Z-A
                /// </summary>
                Descending
            }

            /// <summary>
            /// Method for sorting material
            /// </summary>
            public enum SortMethod : int
            {
                /// <summary>
                /// Sorting by the depth of the material
                /// </summary>
                MaterialDepth,

                /// <summary>
                /// Sorting by the name of the material
                /// </summary>
                MaterialName,

                /// <summary>
                /// Sorting by the length of material
                /// </summary>
                MaterialLength
            }

            #endregion

            #region Class Contructors

            /// <summary>
            /// Constructor for making a sort
            /// </summary>
            /// <param name="sortMethod">Method for sorting materials</param>
            /// <param name="sortDirection">Direction to sort the materials</param>
            /// <param name="sortNum">Priority in the sort sequence (0 means sort first, Inf means sort last)</param>
            public SortingMethods(string sortMethod, string sortDirection, int sortNum)
            {
                sortOrder = sortNum;
                // Throws when the name does not match an enum member exactly.
                sortingMethod = (SortMethod)Enum.Parse(typeof(SortMethod), sortMethod);
                direction = (SortDirection)Enum.Parse(typeof(SortDirection), sortDirection);
            }

            /// <summary>
            /// Implicit no-arguments constructor
            /// </summary>
            private SortingMethods() { }

            #endregion

            #region Class Variables

            private Int32 sortOrder;

            /// <summary>
            /// The direction defaults to descending, but the public constructor always overwrites
            /// it.
            /// </summary>
            private SortDirection direction = SortDirection.Descending;
            private SortMethod sortingMethod;

            #endregion

            #region Class Properties

            /// <summary>
            /// Sorting priority
            /// </summary>
            public Int32 SortOrder
            {
                get { return sortOrder; }
            }

            /// <summary>
            /// Determines which way the material is sorted.
            /// </summary>
            public SortDirection Direction
            {
                get { return direction; }
            }

            /// <summary>
            /// Property to determine the method of sorting to sort
            /// </summary>
            public SortMethod SortingMethod
            {
                get { return sortingMethod; }
            }

            #endregion

            #region Sort Method

            /// <summary>
            /// Method to get the return value for sorting materials
            /// </summary>
            /// <param name="a">Material Tuple for comparing</param>
            /// <param name="b">Material Tuple for comparing</param>
            /// <returns>Value for used in IComparable Interface</returns>
            public int Sort(MaterialTuple a, MaterialTuple b)
            {
                Int32 retValue = 0;

                switch (SortingMethod)
                {
                    case SortMethod.MaterialDepth:

                        retValue = a.MaterialDepth.CompareTo(b.MaterialDepth);
                        break;

                    case SortMethod.MaterialLength:

                        retValue = a.MaterialPieceLength.CompareTo(b.MaterialPieceLength);
                        break;

                    case SortMethod.MaterialName:

                        retValue = a.MaterialName.CompareTo(b.MaterialName);
                        break;
                }

                // Descending flips the sign. Equal values stay at 0.
                if (retValue != 0 && direction == SortDirection.Descending)
                {
                    retValue *= -1;
                }

                return retValue;
            }

            #endregion
        }

        #endregion

        #region Sorting Tuple Definition

        /// <summary>
        /// Helper class for sorting and exposing only the required values from a piklist material report row
        /// </summary>
        private class MaterialTuple
        {
            #region Class Variables

            private readonly String materialName = string.Empty;
            private readonly float materialPieceLength = -1.0f,
                                    materialDepth = -1.0f;
            private readonly bool isSheetMaterial = false;
            private readonly Guid rowID = Guid.Empty;
            private readonly float materialExactLength = -1.0f;

            #endregion

            #region Class Properties

            /// <summary>
            /// String value representing the name of the material
            /// </summary>
            public string MaterialName { get { return materialName; } }

            /// <summary>
            /// Floating point value representing the length of the material
            /// </summary>
            public float MaterialPieceLength { get { return materialPieceLength; } }

            /// <summary>
            /// Floating point value representing the depth of the material
            /// </summary>
            public float MaterialDepth { get { return materialDepth; } }

            /// <summary>
            /// Boolean value representing whether or not the material is a sheet material
            /// </summary>
            public bool IsSheetMaterial { get { return isSheetMaterial; } }

            /// <summary>
            /// Identifier to determine the original pick list data row
            /// </summary>
            public Guid RowID { get { return rowID; } }

            /// <summary>
            /// Floating point value representing the exact length of the material
            /// </summary>
            public float MaterialExactLength { get { return materialExactLength; } }

            #endregion

            #region Class Constructors

            /// <summary>
            /// Empty Not allowed constructor
            /// </summary>
            private MaterialTuple() { }

            /// <summary>
            /// Constructor for the material tuple, where all important information is stored
            /// </summary>
            /// <param name="row">PickList row with the needed sort info</param>
            public MaterialTuple(PickListRow row)
            {
                materialName = row.MaterialName;
                materialPieceLength = row.MaterialPieceLength;
                materialExactLength = row.MaterialExactLength;
                materialDepth = row.MaterialDepth;
                isSheetMaterial = row.IsSheetMaterial;
                rowID = row.RowID;
            }

            #endregion
        }

        #endregion

        #region Sorting Comparer Definition

        /// <summary>
        /// Helper class for determining the sorting a Member Tuple
        /// </summary>
        private class MaterialTupleSorting : IComparer<MaterialTuple>
        {
            #region Class Variables

            private List<SortingMethods> sorting;

            #endregion

            #region Constructor

            /// <summary>
            /// Default no constructor not allowed
            /// </summary>
            private MaterialTupleSorting() { }

            /// <summary>
            /// Constructor for the comparer for material tuples
            /// </summary>
            /// <param name="sorting">sorting methods for comparing material tuples together</param>
            public MaterialTupleSorting(List<SortingMethods> sorting)
            {
                this.sorting = sorting;
                // Sorts the caller's list in place by SortOrder, so that Compare applies the keys
                // in priority order.
                sorting.Sort(delegate (SortingMethods a, SortingMethods b)
                {
                    return a.SortOrder.CompareTo(b.SortOrder);
                });
            }

            #endregion

            #region IComparer<MaterialTuple> Members

            /// <summary>
            /// Compare two material tuples together to determine if one is less than (x less than y), greater than, or equal to another in the sorting
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns>&lt; 0 if x &lt; y, 0 if x = y and &gt; 0 for all other options</returns>
            public int Compare(MaterialTuple x, MaterialTuple y)
            {
                // The first key that differs decides the order. Rows equal on every key compare as
                // 0, and List.Sort does not keep them in a stable order.
                foreach (SortingMethods meth in sorting)
                {
                    Int32 happy = meth.Sort(x, y);

                    if (happy != 0)
                    {
                        return happy;
                    }
                }

                return 0;
            }
            #endregion
        }

        #endregion

        #region Member Tuple Definition

        /// <summary>
        /// Private implementation for a tuple defining a type of
        /// member as well as data for that type of member
        /// </summary>
        [DebuggerDisplay("{MemberType}")]
        private class MemberTableData
        {
            #region Tuple Definition

            /// <summary>
            /// Class to define a member in a tuple for the member table container
            /// </summary>
            [DebuggerDisplay("MatLength={MaterialLength} MatArea={MaterialArea}")]
            public class MemberData
            {
                #region Class Variables

                private readonly MaterialSelectionBase material;
                private readonly float materialLength;
                private readonly float materialArea;
                private readonly Int32 numberOfMembers;
                private readonly String levelName = string.Empty;
                private readonly String bundleName = string.Empty;
                private readonly String bundleID = string.Empty;
                private readonly float materialThickness;
                private String partCode;
                private bool isLoose;

                #endregion

                #region Class Properties

                /// <summary>
                /// Material used by this member
                /// </summary>
                public MaterialSelectionBase Material
                {
                    get { return material; }
                }

                /// <summary>
                /// Longest length of the given member
                /// </summary>
                public float MaterialLength
                {
                    get { return materialLength; }
                }

                /// <summary>
                /// Material area of the given member
                /// </summary>
                public float MaterialArea
                {
                    get { return materialArea; }
                }

                /// <summary>
                /// Number of Members associated with the length
                /// </summary>
                public Int32 NumberOfMembers
                {
                    get { return numberOfMembers; }
                }

                /// <summary>
                /// Level Name this member is on
                /// </summary>
                public string LevelName
                {
                    get { return levelName; }
                }

                /// <summary>
                /// Name of the bundle for the member
                /// </summary>
                public string BundleName
                {
                    get { return bundleName; }
                }

                /// <summary>
                /// Identification of the bundle of the member
                /// </summary>
                public string BundleID
                {
                    get { return bundleID; }
                }

                /// <summary>
                /// Thickness of the material for a member
                /// </summary>
                public float MaterialThickness
                {
                    get { return materialThickness; }
                }

                /// <summary>
                /// Material Part Code
                /// </summary>
                public String PartCode
                {
                    get { return partCode; }
                }

                /// <summary>
                /// Is the material loose
                /// </summary>
                public bool IsLoose
                {
                    get { return isLoose; }
                }
                #endregion

                #region Member Construction

                /// <summary>
                /// Empty Constructor for a member
                /// </summary>
                private MemberData() { }

                /// <summary>
                /// Constructor for building a member that has contains a material and material length
                /// </summary>
                /// <param name="memberAdding">Wood Wall member containing the material</param>
                /// <param name="numberOfMembers">Number of like members</param>
                /// <param name="bundleName">Bundle Name of the member</param>
                /// <param name="bundleID">Bundle ID of the members bundle</param>
                public MemberData(IEntity memberAdding, Int32 numberOfMembers, String bundleName, String bundleID, bool isLoose)
                {
                    if (memberAdding is IWoodWallMember)
                    {
                        material = (memberAdding as IWoodWallMember).Properties.MaterialPicker;
                        materialLength = (memberAdding as IWoodWallMember).LongestLength();
                    }
                    else if (memberAdding is ISheetMember)
                    {
                        ISheetMember sheatMem = memberAdding as ISheetMember;
                        material = sheatMem.MaterialSelection;
                        // The area is taken from the sheet's bounding box, so a sheet that is not
                        // rectangular is counted at its bounding rectangle.
                        materialArea = (sheatMem.SheetPolygon.Right() - sheatMem.SheetPolygon.Left()) * (sheatMem.SheetPolygon.Top() - sheatMem.SheetPolygon.Bottom());
                        materialThickness = sheatMem.Thickness;
                    }
                    else if (memberAdding is IReportInMaterialTakeoff)
                    {
                        IReportInMaterialTakeoff report = memberAdding as IReportInMaterialTakeoff;
                        if (report.IsLinear)
                        {
                            material = report.Material;
                            materialLength = (report as IReportInMaterialTakeoffLinear).Length;
                        }
                        else if (report.IsArea)
                        {
                            material = report.Material;
                            materialArea = (report as IReportInMaterialTakeoffArea).Area;
                            materialThickness = (report as IReportInMaterialTakeoffArea).Thickness;
                        }
                    }
                    else if (memberAdding is IReportInMaterialTakeoffLinear)
                    {
                        material = (memberAdding as IReportInMaterialTakeoffLinear).Material;
                        materialLength = (memberAdding as IReportInMaterialTakeoffLinear).Length;
                    }
                    else if (memberAdding is IReportInMaterialTakeoffArea)
                    {
                        material = (memberAdding as IReportInMaterialTakeoffArea).Material;
                        materialArea = (memberAdding as IReportInMaterialTakeoffArea).Area;
                        materialThickness = (memberAdding as IReportInMaterialTakeoffArea).Thickness;
                    }
                    else if (memberAdding is IStripBraceMember)
                    {
                        IStripBraceMember strip = (IStripBraceMember)memberAdding;
                        // Brace classes other than Strip and Metal leave material null.
                        if (strip.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Metal)
                        {
                            material = strip.Properties.StripMaterialSelector;
                        }
                        else if (strip.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Metal)
                        {
                            material = strip.Properties.MetalBraceMaterialSelector;
                        }

                        materialLength = strip.GetStripLength();
                    }

                    this.numberOfMembers = numberOfMembers;

                    levelName = memberAdding.ContainingLevel.Properties.LevelName;
                    this.bundleName = bundleName;
                    this.bundleID = bundleID;
                    this.isLoose = isLoose;

                    // A null material here throws. That happens for an unmatched entity type, or
                    // for an area or linear take-off item that is neither linear nor area.
                    if (material.SelectedInstanceMaterial != null)
                    {
                        IFacilityAccessor facility = null;
                        // The facility is looked up only for members that belong to a job.
                        if (memberAdding.ContainingJob != null)
                        {
                            facility = memberAdding.FacilityAccessor;
                        }
                        partCode = Daldaren.SuiteHelpers.Materials.GetPartCode(material.SelectedInventoryMaterial, facility, materialLength);
                    }
                    
                }

                #endregion
            }

            #endregion

            #region Class Variables

            private readonly MemberType memberType = MemberType.NoType;
            private readonly List<MemberData> containedData = new List<MemberData>();

            #endregion

            #region Class Properties

            /// <summary>
            /// Type of member for this class
            /// </summary>
            public MemberType MemberType
            {
                get { return memberType; }
            }

            /// <summary>
            /// All the data for this given member type
            /// </summary>
            public List<MemberData> ContainedData
            {
                get { return containedData; }
            }
            #endregion

            #region Part Constructors and Methods

            /// <summary>
            /// Empty Constructor for the object not allowed.
            /// </summary>
            private MemberTableData() { }

            /// <summary>
            /// Constructor for a Member Tuple
            /// </summary>
            /// <param name="typeToRepresent"></param>
            public MemberTableData(MemberType typeToRepresent)
            {
                memberType = typeToRepresent;
            }

            /// <summary>
            /// Inner class to help with adding material length. This object requires the
            /// Bundle Name to add.  This should only be used for adding IWallMember.
            /// </summary>
            /// <param name="matItem">material length to add.</param>
            /// <param name="parentWall">Wall to add to.</param>
            /// <param name="bundleName">The name of the bundle saved with the material.</param>
            /// <returns>Whether or not it could be added, if the containing member does not represent the same type of members within.</returns>
            public bool AddMemberData(ConsolidatedMaterialListItem matItem, IWoodWall parentWall, String bundleName, String bundleID)
            {
                return AddMemberData(matItem.type, matItem, parentWall, bundleName, bundleID);
            }

            /// <summary>
            /// Inner class to help with adding material length. This object requires the
            /// Bundle Name to add.  This should only be used for adding IWallMember.
            /// </summary>
            /// <param name="memType">Type of data we are adding.</param>
            /// <param name="matItem">material length to add.</param>
            /// <param name="parentWall">Wall to add to.</param>
            /// <param name="bundleName">The name of the bundle saved with the material.</param>
            /// <returns>Whether or not it could be added, if the containing member does not represent the same type of members within.</returns>
            public bool AddMemberData(MemberType memType, ConsolidatedMaterialListItem matItem, IWoodWall parentWall, String bundleName, String bundleID)
            {
                if (memType == memberType)
                {
                    // Searches nested children of the wall for the list item's ID.
                    IEntity memAdding = parentWall.Entities.FindChildEntity(matItem.ID, true);
                    containedData.Add(new MemberData(memAdding, matItem.quantity, bundleName, bundleID, matItem.IsLoose));
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Inner class to help with adding material length. This object requires the
            /// Bundle Name to add.  This should only be used for adding IWallMember.
            /// </summary>
            /// <param name="ent">Entity to add to the container.</param>
            /// <param name="memType">Type of data we are adding.</param>
            /// <param name="quantity">Number of these entities to add.</param>
            /// <returns>Whether or not it could be added, if the containing member does not represent the same type of members within.</returns>
            public bool AddMemberData(IEntity ent, MemberType memType, Int32 quantity, bool isLoose)
            {
                if (memType == memberType)
                {
                    // Members added without a wall get the bundle name "<None>" and an empty
                    // bundle ID.
                    containedData.Add(new MemberData(ent, quantity, "<None>", string.Empty, isLoose));
                    return true;
                }
                return false;
            }

            #endregion
        }

        #endregion

        #region Grouping Class Definition
        
        /// <summary>
        /// Class Definition for material groupings
        /// </summary>
        [DebuggerDisplay("{GroupingName}")]
        private class MaterialGroupings
        {
            #region Class Specifics

            /// <summary>
            /// Class Definition to save off grouping specifics
            /// </summary>
            [DebuggerDisplay("{MaterialName}")]
            public class MaterialGroupingSpecifics
            {
                #region Class Definitions

                /// <summary>
                /// Class to save information on a material grouping method
                /// </summary>
                public abstract class BaseGroupingMethod
                {
                    #region Class Properties

                    private Int32 order;
                    private readonly CostingType? costType;

                    /// <summary>
                    /// Abstract Method to handle the material groups
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="materialGroups">Material Groups to create the rows from</param>
                    public abstract void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup materialGroups);

                    /// <summary>
                    /// Sorting integer for the grouping method
                    /// </summary>
                    public Int32 Order
                    {
                        get { return order; }
                    }

                    /// <summary>
                    /// Costing type for the grouping method
                    /// </summary>
                    protected CostingType? CostType
                    {
                        get { return costType; }
                    }
                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Implicit no constructors allowed
                    /// </summary>
                    private BaseGroupingMethod() { }

                    /// <summary>
                    /// No arguments constructor for the base grouping method
                    /// </summary>
                    /// <param name="costType">Cost type to use for costing</param>
                    protected BaseGroupingMethod(CostingType? costType)
                    {
                        this.costType = costType;
                    }
                    /// <summary>
                    /// Constructor for the based grouping method combining the specifics from an Xml file
                    /// </summary>
                    /// <param name="resolution">Resolution to grab information from</param>
                    protected BaseGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : this(costType)
                    {
                        order = resolution.SortOrder;
                    }

                    /// <summary>
                    /// Constructor to set the defaults for the sorting method
                    /// </summary>
                    /// <param name="sortOrder">Integer value stating how to sort the grouping</param>
                    protected BaseGroupingMethod(Int32 sortOrder)
                    {
                        order = sortOrder;
                    }
                    #endregion

                    #region Consolidation Info methods

                    /// <summary>
                    /// Method to add the material consolidation info
                    /// </summary>
                    /// <param name="rowToAddTo">Row to add to the consolidation info to</param>
                    /// <param name="key">Consolidated key for the material</param>
                    protected void AddConsolidationInfo(PickListRow rowToAddTo, MaterialGroup.MaterialGroupKey key)
                    {
                        // Job consolidation writes neither the level nor the bundle onto the row.
                        // SameConsolidationInfo relies on those fields staying empty.
                        switch (key.Consolidation)
                        {
                            case ReportConsolidation.Level:

                                rowToAddTo.LevelName = key.LevelName;
                                break;

                            case ReportConsolidation.Bundle:
                                rowToAddTo.BundleName = key.BundleName;
                                rowToAddTo.BundleID = key.BundleID;
                                break;
                        }
                    }

                    #endregion

                    #region Material Costing Methods

                    /// <summary>
                    /// Method to configure costing data for a material row
                    /// </summary>
                    /// <param name="material">Material being costed</param>
                    /// <param name="materialLength">Material stock length</param>
                    /// <param name="rowToAddTo">Row to add the costing info to</param>
                    protected void AddCostingInfo(MaterialSelectionBase material, Single materialLength, PickListRow rowToAddTo)
                    {
                        InventoryCost cost;
                        Single boardFootage = WallUtils.GetMemberBoardFootage(material, materialLength, out cost, currentJob, this.CostType);
                        if (cost != null)
                        {
                            // Over-length default prices the actual length. Otherwise the cost's
                            // stock length is priced.
                            var len = cost.OverLengthDefault ? materialLength : cost.StockLength;
                            switch (cost.Method)
                            {
                                case CostMethod.Precut:
                                case CostMethod.FourFoot:
                                    // Linear pricing divides the item cost by the inch-to-internal
                                    // factor, and the row price is that rate times the length in
                                    // internal units.
                                    rowToAddTo.PricePerCostMethod = cost.ItemCost / Units.TolInchToInternal;
                                    rowToAddTo.PriceEach = len * rowToAddTo.PricePerCostMethod;
                                    rowToAddTo.PricingMethod = "/Ln.Ft";
                                    break;
                                case CostMethod.Piece:
                                    // The rate is scaled to a per-thousand figure. The price is
                                    // the cross-section times length, over the unit factor, times
                                    // the rate divided by 1000.
                                    rowToAddTo.PricePerCostMethod = cost.ItemCost * 1000 / (Single)Math.Pow(Units.TolInchToInternal, 2);
                                    Single area = material.SelectedInstanceMaterial.ActualDepth * material.SelectedInstanceMaterial.ActualWidth * materialLength / Units.TolInchToInternal;
                                    rowToAddTo.PriceEach = area * (rowToAddTo.PricePerCostMethod / 1000.0F);
                                    rowToAddTo.PricingMethod = "/kFt";
                                    break;
                                case CostMethod.Part:
                                case CostMethod.Length:
                                    //jobpartdefault, fixed cost item, price is directly assigned.
                                    rowToAddTo.PriceEach = cost.ItemCost;
                                    rowToAddTo.PricingMethod = "Piece";
                                    break;
                                case CostMethod.Board:
                                    rowToAddTo.PricePerCostMethod = cost.ItemCost * 1000 / (Single)Math.Pow(Units.TolInchToInternal, 2);
                                    // Board pricing uses the board footage returned by
                                    // GetMemberBoardFootage for this length.
                                    rowToAddTo.PriceEach = boardFootage * (rowToAddTo.PricePerCostMethod / 1000.0F);
                                    rowToAddTo.PricingMethod = "/kBF";
                                    break;
                                // Unrecognized methods, and missing costs, are labeled per
                                // thousand board feet but no price is set.
                                default:
                                    rowToAddTo.PricingMethod = "/kBF";
                                    break;
                            }
                        }
                        else
                        {
                            rowToAddTo.PricingMethod = "/kBF";
                        }

                        rowToAddTo.MaterialCategory = material.SelectedInstanceMaterial.MaterialCategory.ToString();
                        rowToAddTo.ManufacturerID = material.SelectedInstanceMaterial.Manufacturer.ID.ToString();
                        rowToAddTo.ApplicationCategory = material.ApplicationCategory.ToString();
                        IFacilityAccessor facility = null;
                        if (currentJob != null)
                        {
                            facility = currentJob.FacilityAccessor;
                        }
                        rowToAddTo.PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(material.SelectedInventoryMaterial, facility, materialLength);
                    }
                    #endregion
                }

                /// <summary>
                /// Grouping Method to represent an exact length grouping
                /// </summary>
                [DebuggerDisplay("Exact Length")]
                public class ExactLengthGroupingMethod : BaseGroupingMethod
                {
                    #region Class Variables

                    private readonly bool isConfigured = false;

                    #endregion

                    #region Class Constructors

                    /// <summary>
                    /// Constructor to create the grouping method
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public ExactLengthGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {
                        isConfigured = true;
                    }

                    /// <summary>
                    /// Constructor to create a default grouping method
                    /// </summary>
                    public ExactLengthGroupingMethod(Int32 sortOrder)
                        : base(sortOrder)
                    {
                        isConfigured = false;
                    }
                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for a material grouping method
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {
                        foreach (KeyValuePair<MaterialGroup.MaterialGroupKey, List<Single>> info in curGroup.MatLengths)
                        {
                            List<Single> materialLengths = info.Value;
                            // Runs in reverse index order, so rows come out in the reverse of the
                            // order in which the lengths were added.
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                PickListRow newRow = table.GetNewCopiedRow(rowToCopy) as PickListRow;
                                newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_ExactLength;
                                newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, materialLengths[lengthIndex]);
                                newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, materialLengths[lengthIndex]);
                                newRow.MethodUsedToGroupSorting = Order;
                                newRow.MaterialQuantity = 1;
                                newRow.RoundedMaterialQuantity = 1;
                                newRow.ConfiguredMethodUsed = isConfigured;
                                AddConsolidationInfo(newRow, info.Key);
                                AddCostingInfo(curGroup.Material, materialLengths[lengthIndex], newRow);

                                newRow.PopulateMaterialInfo(materialLengths[lengthIndex], null, curGroup.Material, currentJob);
                                newRow.PopulateBoardFootage(curGroup.Material, materialLengths[lengthIndex], currentJob, CostType);
                            }

                            // The exact method consumes every length. Clearing the list also
                            // empties the entry, so no later method under this key produces rows
                            // from it.
                            materialLengths.Clear();
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method to represent a precut grouping
                /// </summary>
                [DebuggerDisplay("Precut")]
                public class PrecutGroupingMethod : BaseGroupingMethod
                {
                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the Precut method
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public PrecutGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {

                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for precut grouping method, where there is assumed a corresponding non-precut method
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {

                        foreach(var info in curGroup.MatLengths)
                        {
                            List<Single> materialLengths = info.Value;
                            // Lengths that do not qualify stay in the list for the next grouping
                            // method.
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                InventoryCost cost = WallUtils.GetInventoryCost(curGroup.Material, materialLengths[lengthIndex], currentJob, this.CostType);
                                MaterialHandle handle = Daldaren.SuiteHelpers.Materials.GetMaterialHandle(curGroup.Material.SelectedInventoryMaterial);

                                if (cost != null)
                                {
                                    LengthCostHandle stockCost = MaterialApi.Costs.GetStockLengthMaterialCost(handle, UnitsFactory.DefaultInstance.DistanceToSuite(cost.StockLength));

                                    // A length counts as precut only when the stock length is
                                    // flagged for precut use and the stock exceeds the piece by
                                    // less than the tolerance. For example, with stock 92.625 and
                                    // piece 92.6 the difference is below tolerance, so the piece
                                    // is reported at the stock length.
                                    if ((stockCost != null) && stockCost.Usage.HasFlag(StockLengthUsageTypes.Precut) &&
                                        (cost.StockLength - materialLengths[lengthIndex] > -Units.ToleranceDistance) &&
                                        (cost.StockLength - materialLengths[lengthIndex] < Units.ToleranceDistance))
                                    {
                                        PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);

                                        newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_Precut;
                                        newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, cost.StockLength);
                                        newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, cost.StockLength);
                                        newRow.MethodUsedToGroupSorting = Order;
                                        newRow.MaterialQuantity = 1;
                                        newRow.RoundedMaterialQuantity = 1;
                                        newRow.ConfiguredMethodUsed = true;
                                        AddConsolidationInfo(newRow, info.Key);
                                        AddCostingInfo(curGroup.Material, cost.StockLength, newRow);

                                        newRow.PopulateMaterialInfo(cost.StockLength, null, curGroup.Material, currentJob);
                                        newRow.PopulateBoardFootage(curGroup.Material, cost.StockLength, currentJob, CostType);

                                        // Removing at the current index is safe only because the
                                        // loop runs backward.
                                        materialLengths.RemoveAt(lengthIndex);
                                    }
                                }
                            }
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method to represent a range grouping specifics
                /// </summary>
                [DebuggerDisplay("Ranges ({rangeGroups.Count})")]
                public class RangesGroupingMethod : BaseGroupingMethod
                {
                    #region Definition of range holder class

                    /// <summary>
                    /// Class to represent a range within a grouping method to make
                    /// rows from the material groups.
                    /// </summary>
                    [DebuggerDisplay("Bottom = {BottomOfRange} Top = {TopOfRange} Pull = {CutToPullForRange}")]
                    private class RangeGroup
                    {
                        #region Variables

                        private readonly Int32 order;
                        private readonly float bottomOfRange = -1.0f;
                        private readonly float topOfRange = -1.0f;
                        private readonly float cutToPullForRange = -1.0f;

                        #endregion

                        #region Class Properties

                        /// <summary>
                        /// Order to Group the materials.
                        /// </summary>
                        public Int32 Order
                        {
                            get { return order; }
                        }

                        /// <summary>
                        /// Floating Point value for the bottom of range.
                        /// </summary>
                        public float BottomOfRange
                        {
                            get { return bottomOfRange; }
                        }

                        /// <summary>
                        /// Floating point value for the top of given range.
                        /// </summary>
                        public float TopOfRange
                        {
                            get { return topOfRange; }
                        }

                        /// <summary>
                        /// Floating point value for cut to pull given range.
                        /// </summary>
                        public float CutToPullForRange
                        {
                            get { return cutToPullForRange; }
                        }

                        #endregion

                        #region Constructors

                        /// <summary>
                        /// No arguments constructor
                        /// </summary>
                        private RangeGroup() { }

                        /// <summary>
                        /// Constructor for creating a range grouping
                        /// </summary>
                        /// <param name="rangeInfo">Dictionary with information within it to setup a range-type of a resolution value</param>
                        public RangeGroup(Dictionary<String, String> rangeInfo)
                        {
                            if (rangeInfo.ContainsKey("Order")
                                && !string.IsNullOrEmpty(rangeInfo["Order"]))
                            {
                                order = Convert.ToInt32(rangeInfo["Order"]);
                            }
                            else
                            {
                                order = Int32.MaxValue;
                            }

                            if (rangeInfo.ContainsKey("Bottom_Range")
                                    && !string.IsNullOrEmpty(rangeInfo["Bottom_Range"]))
                            {
                                // Configured values are in inches and are converted to internal
                                // units.
                                bottomOfRange = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(rangeInfo["Bottom_Range"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                // A missing bottom defaults to MaxValue and a missing top defaults
                                // to MinValue. Such a range can then never match, because no
                                // length lies above MaxValue and below MinValue.
                                bottomOfRange = Single.MaxValue;
                            }

                            if (rangeInfo.ContainsKey("Top_Range")
                                    && !string.IsNullOrEmpty(rangeInfo["Top_Range"]))
                            {
                                topOfRange = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(rangeInfo["Top_Range"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                topOfRange = Single.MinValue;
                            }

                            if (rangeInfo.ContainsKey("Pull_Cut")
                                    && !string.IsNullOrEmpty(rangeInfo["Pull_Cut"]))
                            {
                                cutToPullForRange = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(rangeInfo["Pull_Cut"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                cutToPullForRange = 0.0F;
                            }
                        }

                        #endregion

                        #region RangeGroup Methods

                        /// <summary>
                        /// Method to determine if the length of material is in the given range
                        /// </summary>
                        /// <param name="materialLength">Material Length to compare against the range</param>
                        /// <returns>True to state the length is within the range</returns>
                        public bool LengthIsInRange(Single materialLength)
                        {
                            // Both bounds are widened by the tolerance, so a length just outside
                            // the configured edges still matches.
                            if (materialLength > (bottomOfRange - Units.ToleranceDistance)
                                && materialLength < (topOfRange + Units.ToleranceDistance))
                            {
                                return true;
                            }

                            return false;
                        }

                        #endregion
                    }
                    #endregion

                    #region Class Variables

                    private List<RangeGroup> rangeGroups = new List<RangeGroup>();

                    #endregion

                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the range group based on a material group from the xml. The xml object is preset to be
                    /// valid when it is constructed.
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public RangesGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {
                        // Ranges are sorted by Order after loading. Ranges without an Order get
                        // Int32.MaxValue and therefore come last.
                        foreach (Dictionary<String, String> info in resolution.ChildNodeInfo.GetValues("Range"))
                        {
                            rangeGroups.Add(new RangeGroup(info));
                        }

                        rangeGroups.Sort(delegate (RangeGroup a, RangeGroup b)
                        {
                            return a.Order.CompareTo(b.Order);
                        });
                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for a range based grouping method
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {
                        foreach (var info in curGroup.MatLengths)
                        {
                            var materialLengths = info.Value;

                            // Runs backward so that RemoveAt does not shift indices that have not
                            // been visited yet.
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                // Ranges are tried in ascending Order, and the first match claims
                                // the length. Overlapping ranges therefore resolve to the lower
                                // Order.
                                foreach (RangeGroup range in rangeGroups)
                                {
                                    if (range.LengthIsInRange(materialLengths[lengthIndex]))
                                    {
                                        PickListRow newRow = table.GetNewCopiedRow(rowToCopy) as PickListRow;
                                        newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_Range;
                                        // The piece length is the range's pull cut, and the exact
                                        // length keeps the real member length. A range with no
                                        // Pull_Cut reports a piece length of 0.
                                        newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, range.CutToPullForRange);
                                        newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, materialLengths[lengthIndex]);
                                        newRow.MethodUsedToGroupSorting = Order;
                                        newRow.MaterialQuantity = 1;
                                        newRow.RoundedMaterialQuantity = 1;
                                        newRow.ConfiguredMethodUsed = true;
                                        AddConsolidationInfo(newRow, info.Key);
                                        AddCostingInfo(curGroup.Material, range.CutToPullForRange, newRow);

                                        newRow.PopulateMaterialInfo(range.CutToPullForRange, null, curGroup.Material, currentJob);
                                        newRow.PopulateBoardFootage(curGroup.Material, range.CutToPullForRange, currentJob, CostType);

                                        materialLengths.RemoveAt(lengthIndex);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method for a random cut grouping
                /// </summary>
                [DebuggerDisplay("Random ({lengthGroups.Count})")]
                public class RandomLengthsGroupingMethod : BaseGroupingMethod
                {
                    #region Defining the length class grouping

                    /// <summary>
                    /// Random Length Class to store the material length to pull and
                    /// percentage of members that are associated with it.
                    /// </summary>
                    [DebuggerDisplay("Length = {LengthOfMember} Percent = {PercentageOfMembers}")]
                    private class LengthGroup
                    {
                        #region Class Variables

                        private readonly float lengthOfMember = -1.0f,
                                                percentageOfMembers = -1.0f;
                        private readonly bool isDefault = false;

                        #endregion

                        #region Length Class Properties

                        /// <summary>
                        /// Length of the given piece of material
                        /// </summary>
                        public float LengthOfMember
                        {
                            get { return lengthOfMember; }
                        }

                        /// <summary>
                        /// Percent of members associated with the length
                        /// </summary>
                        public float PercentageOfMembers
                        {
                            get { return percentageOfMembers; }
                        }

                        /// <summary>
                        /// Default length flag for grouping
                        /// </summary>
                        public bool IsDefault
                        {
                            get { return isDefault; }
                        }

                        #endregion

                        #region Length Constructor

                        /// <summary>
                        /// No arguments constructor
                        /// </summary>
                        private LengthGroup() { }

                        /// <summary>
                        /// Info based constructor for a length group
                        /// </summary>
                        /// <param name="randomGroup">Dictionary from the xml file</param>
                        public LengthGroup(Dictionary<String, String> randomGroup)
                        {
                            if (randomGroup.ContainsKey("Length")
                                && !string.IsNullOrEmpty(randomGroup["Length"]))
                            {
                                lengthOfMember = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(randomGroup["Length"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                lengthOfMember = 0f;
                            }

                            if (randomGroup.ContainsKey("Percentage")
                                && !string.IsNullOrEmpty(randomGroup["Percentage"]))
                            {
                                // The percentage is stored as a fraction. For example, 25 becomes
                                // 0.25.
                                percentageOfMembers = Convert.ToSingle(randomGroup["Percentage"]) / 100.0f;
                            }
                            else
                            {
                                percentageOfMembers = 0.0f;
                            }

                            if (randomGroup.ContainsKey("DefaultLength")
                                && !string.IsNullOrEmpty(randomGroup["DefaultLength"]))
                            {
                                isDefault = Convert.ToBoolean(randomGroup["DefaultLength"]);
                            }
                            else
                            {
                                isDefault = false;
                            }
                        }

                        #endregion

                        #region Length Methods

                        /// <summary>
                        /// Method to get the number of material to create and cut given a total material length
                        /// </summary>
                        /// <param name="totalLength">Length of total material</param>
                        /// <param name="cutToUse">Out parameter to determine the number of cuts to use</param>
                        /// <param name="numberOfMembers">Out parameter to determine the number of full members to create</param>
                        /// <returns>Length of material to use</returns>
                        public float GetNumberOfMaterials(float totalLength, out float cutToUse, out Int32 numberOfMembers)
                        {
                            // The returned total is the share of the accumulated length given to
                            // this length group. The member count rounds up. For example, 1000 at
                            // 30% is 300, and 300 / 96 rounds up to 4 pieces. A LengthOfMember of
                            // 0 makes the division infinite.
                            Single retValue = totalLength * percentageOfMembers;

                            numberOfMembers = (Int32)Math.Ceiling(retValue / lengthOfMember);
                            cutToUse = LengthOfMember;

                            return retValue;
                        }

                        #endregion
                    }

                    #endregion

                    #region Class Variables

                    private List<LengthGroup> lengthGroups = new List<LengthGroup>();

                    private readonly float wasteFactor;
                    private readonly float combinedLength = 0.0f;

                    #endregion

                    #region Class Properties

                    /// <summary>
                    /// Waste factor to add to the accumulation of material
                    /// </summary>
                    public float WasteFactor
                    {
                        get { return wasteFactor; }
                    }

                    #endregion

                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the RandomMethodGrouping based on a Xml material grouping.
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public RandomLengthsGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {
                        if (resolution.GroupInformation.ContainsKey("WasteFactor")
                            && !string.IsNullOrEmpty(resolution.GroupInformation["WasteFactor"]))
                        {
                            // The waste factor is stored as a fraction. For example, 10 becomes
                            // 0.1. Rows multiply it back by 100.
                            wasteFactor = Convert.ToSingle(resolution.GroupInformation["WasteFactor"]) / 100.0f;
                        }
                        else
                        {
                            wasteFactor = 0.0f;
                        }

                        foreach (Dictionary<String, String> info in resolution.ChildNodeInfo.GetValues("Possible_Random"))
                        {
                            LengthGroup group = new LengthGroup(info);
                            lengthGroups.Add(group);

                            // combinedLength is the sum of every possible random length. If the
                            // total needed is shorter than this sum, a single default length is
                            // used instead of a split by percentage.
                            combinedLength += group.LengthOfMember;
                        }
                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for random length grouping method
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {
                        foreach (var info in curGroup.MatLengths)
                        {
                            var materialLengths = info.Value;

                            Single totalLength = 0.0F;
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                totalLength += materialLengths[lengthIndex];
                            }

                            // Waste is added on top of the summed lengths. For example, 480 with a
                            // 10% waste factor becomes 528.
                            totalLength += totalLength * wasteFactor;

                            // A total at or below the tolerance produces no rows, but the lengths
                            // are still cleared below.
                            if (totalLength > Units.ToleranceDistance)
                            {
                                bool useExact = true;

                                // For a short total, every group flagged as default gets its own
                                // row, with ceil(total / its length) pieces. For example, 150 / 96
                                // gives 2. If no group is flagged default, the code falls through
                                // to the split by percentage.
                                if (((totalLength + Units.ToleranceDistance) < combinedLength))
                                {
                                    foreach (LengthGroup grouping in lengthGroups)
                                    {
                                        if (grouping.IsDefault)
                                        {
                                            useExact = false;

                                            Int32 mbrCount = (Int32)Math.Ceiling(totalLength / grouping.LengthOfMember);
                                            PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);
                                            newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_Random;
                                            newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, grouping.LengthOfMember);
                                            newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, totalLength);
                                            newRow.MethodUsedToGroupSorting = Order;
                                            newRow.MaterialQuantity = mbrCount;
                                            newRow.RoundedMaterialQuantity = mbrCount;
                                            newRow.ConfiguredMethodUsed = true;
                                            newRow.WasteFactor = wasteFactor * 100.0f;
                                            newRow.WasteFactorType = "Percentage";
                                            AddConsolidationInfo(newRow, info.Key);
                                            AddCostingInfo(curGroup.Material, grouping.LengthOfMember, newRow);

                                            newRow.PopulateMaterialInfo(grouping.LengthOfMember, null, curGroup.Material, currentJob);
                                            newRow.PopulateBoardFootage(curGroup.Material, grouping.LengthOfMember, currentJob, CostType);
                                        }
                                    }
                                }

                                if (useExact)
                                {
                                    // Every length group gets a row by percentage, even when its
                                    // percentage is 0. In that case it gets a quantity of 0.
                                    foreach (LengthGroup grouping in lengthGroups)
                                    {
                                        float useCut;

                                        Int32 mbrCount;
                                        float usedTotalLength = grouping.GetNumberOfMaterials(totalLength, out useCut, out mbrCount);
                                        PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);
                                        newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_Random;
                                        newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, useCut);
                                        newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, usedTotalLength);
                                        newRow.MethodUsedToGroupSorting = Order;
                                        newRow.MaterialQuantity = mbrCount;
                                        newRow.RoundedMaterialQuantity = mbrCount;
                                        newRow.ConfiguredMethodUsed = true;
                                        newRow.WasteFactor = wasteFactor * 100.0f;
                                        newRow.WasteFactorType = "Percentage";
                                        AddConsolidationInfo(newRow, info.Key);
                                        AddCostingInfo(curGroup.Material, useCut, newRow);

                                        newRow.PopulateMaterialInfo(useCut, null, curGroup.Material, currentJob);
                                        newRow.PopulateBoardFootage(curGroup.Material, useCut, currentJob, CostType);
                                    }
                                }
                            }

                            // The random method always consumes every length under the key, so no
                            // later method sees them.
                            materialLengths.Clear();
                        }
                    }

                    #endregion
                }


                /// <summary>
                /// Grouping method to represent an accumulated length material grouping
                /// </summary>
                [DebuggerDisplay("Accumulated ({rangeGroups.Count})")]
                public class AccumulatedLengthGroupingMethod : BaseGroupingMethod
                {
                    #region Range Group for Accumulation

                    /// <summary>
                    /// Class to represent a range within a grouping method to make
                    /// rows from the material groups.
                    /// </summary>
                    [DebuggerDisplay("Bottom = {BottomOfRange} Top = {TopOfRange} Pull = {CutToPullForRange}")]
                    private class RangeGroup
                    {
                        #region Variables

                        private readonly Int32 order;
                        private readonly float bottomOfRange = -1.0f;
                        private readonly float topOfRange = -1.0f;
                        private readonly float cutToPullForRange = -1.0f;
                        private readonly float wasteFactor;

                        #endregion

                        #region Class Properties

                        /// <summary>
                        /// Order to Group the materials.
                        /// </summary>
                        public Int32 Order
                        {
                            get { return order; }
                        }

                        /// <summary>
                        /// Floating Point value for the bottom of range.
                        /// </summary>
                        public float BottomOfRange
                        {
                            get { return bottomOfRange; }
                        }

                        /// <summary>
                        /// Floating point value for the top of given range.
                        /// </summary>
                        public float TopOfRange
                        {
                            get { return topOfRange; }
                        }

                        /// <summary>
                        /// Floating point value for cut to pull given range.
                        /// </summary>
                        public float CutToPullForRange
                        {
                            get { return cutToPullForRange; }
                        }

                        /// <summary>
                        /// Floating point value for the waste factor of the given range.
                        /// </summary>
                        public float WasteFactor
                        {
                            get { return wasteFactor; }
                        }

                        #endregion

                        #region Constructors

                        /// <summary>
                        /// No arguments constructor
                        /// </summary>
                        private RangeGroup() { }

                        /// <summary>
                        /// Constructor for creating a range grouping
                        /// </summary>
                        /// <param name="rangeInfo">Dictionary with information within it to setup a range-type of a resolution value</param>
                        public RangeGroup(Dictionary<String, String> rangeInfo, Int32 sortOrder)
                            : this(rangeInfo)
                        {
                            order = sortOrder;
                        }

                        /// <summary>
                        /// Constructor for creating a range grouping
                        /// </summary>
                        /// <param name="rangeInfo">Dictionary with information within it to setup a range-type of a resolution value</param>
                        public RangeGroup(Dictionary<String, String> rangeInfo)
                        {
                            if (rangeInfo.ContainsKey("Order")
                                && !string.IsNullOrEmpty(rangeInfo["Order"]))
                            {
                                order = Convert.ToInt32(rangeInfo["Order"]);
                            }
                            else
                            {
                                order = Int32.MaxValue;
                            }

                            if (rangeInfo.ContainsKey("Bottom_Range")
                                    && !string.IsNullOrEmpty(rangeInfo["Bottom_Range"]))
                            {
                                bottomOfRange = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(rangeInfo["Bottom_Range"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                bottomOfRange = Single.MaxValue;
                            }

                            if (rangeInfo.ContainsKey("Top_Range")
                                    && !string.IsNullOrEmpty(rangeInfo["Top_Range"]))
                            {
                                topOfRange = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(rangeInfo["Top_Range"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                topOfRange = Single.MinValue;
                            }

                            if (rangeInfo.ContainsKey("Pull_Cut")
                                    && !string.IsNullOrEmpty(rangeInfo["Pull_Cut"]))
                            {
                                cutToPullForRange = UnitsFactory.DefaultInstance.DistanceToInternal(Convert.ToSingle(rangeInfo["Pull_Cut"]), Units.LengthUnits.Inches);
                            }
                            else
                            {
                                cutToPullForRange = 0.0F;
                            }

                            if (rangeInfo.ContainsKey("WasteFactor")
                                    && !string.IsNullOrEmpty(rangeInfo["WasteFactor"]))
                            {
                                wasteFactor = Convert.ToSingle(rangeInfo["WasteFactor"]) / 100.0F;
                            }
                            else
                            {
                                wasteFactor = 0.0F;
                            }
                        }

                        #endregion

                        #region RangeGroup Methods

                        /// <summary>
                        /// Method to determine if the length of material is in the given range
                        /// </summary>
                        /// <param name="materialLength">Material Length to compare against the range</param>
                        /// <returns>True to state the length is within the range</returns>
                        public bool LengthIsInRange(float materialLength)
                        {
                            if (materialLength > (bottomOfRange - Units.ToleranceDistance)
                                && materialLength < (topOfRange + Units.ToleranceDistance))
                            {
                                return true;
                            }

                            return false;
                        }

                        #endregion
                    }
                    #endregion

                    #region Class Variables

                    private List<RangeGroup> rangeGroups = new List<RangeGroup>();

                    #endregion

                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the accumulated grouping method based on a material group from the xml
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public AccumulatedLengthGroupingMethod(XMLHelper.MaterialGroup resolution, List<XMLHelper.MaterialGroup> otherGroups, CostingType? costType)
                        : base(resolution, costType)
                    {
                        // In older saved settings (LastSavedVersion < 1), the ranges are stored as
                        // sibling AccumulatedLength groups that follow this one. They are folded
                        // into this method and removed from otherGroups so that they are not built
                        // again as separate methods.
                        if (resolution.LastSavedVersion < 1)
                        {
                            List<XMLHelper.MaterialGroup> toRemove = new List<XMLHelper.MaterialGroup>();
                            Boolean isFound = false;
                            for (Int32 i = 0; i < otherGroups.Count; ++i)
                            {
                                XMLHelper.MaterialGroup group = otherGroups[i];

                                // Reference equality finds this group's position in otherGroups.
                                // Collecting starts only after that position.
                                if ((isFound == false) && (group == resolution))
                                {
                                    isFound = true;
                                    // In the older layout, each range's order is its position in
                                    // the run, not any Order value in the settings.
                                    rangeGroups.Add(new RangeGroup(group.GroupInformation, rangeGroups.Count));
                                }
                                else if (isFound)
                                {
                                    // The first sibling with a different grouping name ends the
                                    // run of consecutive accumulated groups.
                                    if (group.GroupingName != "AccumulatedLength")
                                    {
                                        break;
                                    }
                                    rangeGroups.Add(new RangeGroup(group.GroupInformation, rangeGroups.Count));
                                    toRemove.Add(group);
                                }
                            }

                            foreach (XMLHelper.MaterialGroup group in toRemove)
                            {
                                // Removal is deferred to avoid changing the list during the index
                                // loop. The caller's own for loop over PossibleGroups sees the
                                // shorter count and skips the removed groups.
                                otherGroups.Remove(group);
                            }
                        }
                        else
                        {
                            foreach (Dictionary<String, String> info in resolution.ChildNodeInfo.GetValues("Range"))
                            {
                                rangeGroups.Add(new RangeGroup(info));
                            }
                        }

                        if (rangeGroups.Count > 1)
                        {
                            rangeGroups.Sort(delegate (RangeGroup a, RangeGroup b)
                            {
                                return a.Order.CompareTo(b.Order);
                            });
                        }
                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for matieral grouping
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {
                        foreach (var info in curGroup.MatLengths)
                        {
                            AddAccumulatedLengths(table, rowToCopy, curGroup, info, XMLHelper.XML_Resolution_Display_Accumulated, Order);
                        }
                    }

                    /// <summary>
                    /// Method to add acummulated lengths
                    /// </summary>
                    /// <param name="table"></param>
                    /// <param name="rowToCopy"></param>
                    /// <param name="curGroup"></param>
                    /// <param name="valuePair"></param>
                    /// <param name="methodUsed"></param>
                    /// <param name="order"></param>
                    public void AddAccumulatedLengths(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup, KeyValuePair<MaterialGroup.MaterialGroupKey, List<float>> valuePair, string methodUsed, int order)
                    {
                        List<Single> materialLengths = valuePair.Value;

                        // Each range in Order takes every remaining length it covers, and those
                        // lengths are removed. A length is counted in at most one range.
                        foreach (RangeGroup range in rangeGroups)
                        {
                            // Without a pull cut, the accumulated total is divided by the smallest
                            // piece length already in the table for the same material, grouping
                            // and consolidation keys. If there is no such row, the result is
                            // MaxValue and the lengths are left for later methods.
                            Single roundedTotalLength = (range.CutToPullForRange > 0) ? range.CutToPullForRange : GetSmallestCutInTable(table, valuePair.Key, curGroup, rowToCopy.GroupingName);
                            if (roundedTotalLength == Single.MaxValue)
                            {
                                continue;
                            }

                            Single totalLength = 0.0F;
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                Single len = materialLengths[lengthIndex];
                                if (range.LengthIsInRange(len))
                                {
                                    totalLength += len;
                                    materialLengths.RemoveAt(lengthIndex);
                                }
                            }

                            totalLength += totalLength * range.WasteFactor;

                            if (totalLength > 0.0f && roundedTotalLength < Single.MaxValue)
                            {
                                PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);
                                newRow.MethodUsedToGroup = methodUsed;
                                newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, roundedTotalLength);
                                newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, totalLength);
                                newRow.MethodUsedToGroupSorting = order;
                                // Pieces are the total divided by the pull length, rounded up. For
                                // example, 600 / 192 gives 4.
                                newRow.MaterialQuantity = (Int32)Math.Ceiling(totalLength / roundedTotalLength);
                                newRow.RoundedMaterialQuantity = (Int32)Math.Ceiling(totalLength / roundedTotalLength);
                                newRow.ConfiguredMethodUsed = true;
                                newRow.WasteFactor = range.WasteFactor * 100f;
                                newRow.WasteFactorType = "Percentage";
                                AddConsolidationInfo(newRow, valuePair.Key);
                                AddCostingInfo(curGroup.Material, roundedTotalLength, newRow);

                                newRow.PopulateMaterialInfo(roundedTotalLength, null, curGroup.Material, currentJob);
                                newRow.PopulateBoardFootage(curGroup.Material, roundedTotalLength, currentJob, CostType);
                            }
                        }
                    }

                    /// <summary>
                    /// Gets the smallest cut for an accumulation
                    /// </summary>
                    /// <param name="key"></param>
                    /// <param name="curGroup"></param>
                    private Single GetSmallestCutInTable(PickListTable table, MaterialGroup.MaterialGroupKey key, MaterialGroup curGroup, String groupingName)
                    {
                        Single rVal = Single.MaxValue;
                        foreach(PickListRow row in table.DataRows)
                        {
                            if(SameConsolidationInfo(row, key, curGroup, groupingName))
                            {
                                // Table piece lengths are in report units and are converted back
                                // to internal units so that they can be compared with totals in
                                // internal units.
                                rVal = Math.Min(Utils.ConvertUtils.ConvertReportInternalToDistance(units, row.MaterialPieceLength), rVal);
                            }
                        }
                        return rVal;
                    }
                    
                    /// <summary>
                    /// Validate the row is within the consolidation key
                    /// </summary>
                    /// <param name="rowChecking"></param>
                    /// <param name="key"></param>
                    private bool SameConsolidationInfo(PickListRow rowChecking, MaterialGroup.MaterialGroupKey key, MaterialGroup curGroup, String groupingName)
                    {
                        switch (key.Consolidation)
                        {
                            case ReportConsolidation.Level:
                                // Level rows must carry no bundle data, and Job and Bundle rows
                                // must carry no level name. This matches what AddConsolidationInfo
                                // writes for each consolidation.
                                return (rowChecking.LevelName == key.LevelName
                                    && rowChecking.BundleName == string.Empty
                                    && rowChecking.BundleID == string.Empty
                                    && rowChecking.MaterialName == curGroup.Material.SelectedInstanceMaterial.ProductName
                                    && rowChecking.GroupingName == groupingName);

                           case ReportConsolidation.Job:
                                return (rowChecking.LevelName == string.Empty
                                    && rowChecking.BundleName == string.Empty
                                    && rowChecking.BundleID == string.Empty
                                    && rowChecking.MaterialName == curGroup.Material.SelectedInstanceMaterial.ProductName
                                    && rowChecking.GroupingName == groupingName);

                            case ReportConsolidation.Bundle:
                                return (rowChecking.LevelName == string.Empty
                                    && rowChecking.BundleName == key.BundleName
                                    && rowChecking.BundleID == key.BundleID
                                    && rowChecking.MaterialName == curGroup.Material.SelectedInstanceMaterial.ProductName
                                    && rowChecking.GroupingName == groupingName);
                        }

                        return false;
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method to represent a cost length grouping
                /// </summary>
                [DebuggerDisplay("Cost Length")]
                public class CostLengthGroupingMethod : BaseGroupingMethod
                {
                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the cost length grouping resolution based on a material grouping from the xml
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public CostLengthGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {

                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for cost length based grouping
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {

                        foreach (var info in curGroup.MatLengths)
                        {
                            List<Single> materialLengths = info.Value;
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                InventoryCost cost = WallUtils.GetInventoryCost(curGroup.Material, materialLengths[lengthIndex], currentJob, this.CostType);
                                // A length with no inventory cost stays in the list for later
                                // methods.
                                if (cost != null)
                                {
                                    PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);

                                    newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_CostLength;
                                    newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, cost.StockLength);
                                    newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, materialLengths[lengthIndex]);
                                    newRow.MethodUsedToGroupSorting = Order;
                                    newRow.MaterialQuantity = 1;
                                    newRow.RoundedMaterialQuantity = 1;
                                    newRow.ConfiguredMethodUsed = true;
                                    AddConsolidationInfo(newRow, info.Key);
                                    AddCostingInfo(curGroup.Material, cost.StockLength, newRow);

                                    newRow.PopulateMaterialInfo(cost.StockLength, null, curGroup.Material, currentJob);
                                    newRow.PopulateBoardFootage(curGroup.Material, cost.StockLength, currentJob, CostType);

                                    materialLengths.RemoveAt(lengthIndex);
                                }
                            }
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method to represent a total by linear footage based grouping
                /// </summary>
                [DebuggerDisplay("Total L/F")]
                public class TotalLinearFootageGroupingMethod : BaseGroupingMethod
                {
                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the cost length grouping resolution based on a material grouping from the xml
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public TotalLinearFootageGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {

                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for cost length based grouping
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {

                        foreach (var info in curGroup.MatLengths)
                        {
                            List<Single> materialLengths = info.Value;
                            Single linearRoundedLength = 0.0F;
                            Single linearRoundedCost = 0.0F;
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                linearRoundedLength += materialLengths[lengthIndex];
                                InventoryCost cost = WallUtils.GetInventoryCost(curGroup.Material, materialLengths[lengthIndex], currentJob, this.CostType);
                                // The costed length uses the stock length unless the cost is set
                                // to over-length default, in which case the actual length is used.
                                // This total is passed to the board footage calculation.
                                if (cost != null && cost.OverLengthDefault == false)
                                {
                                    linearRoundedCost += cost.StockLength;
                                }
                                else
                                {
                                    linearRoundedCost += materialLengths[lengthIndex];
                                }
                                materialLengths.RemoveAt(lengthIndex);
                            }

                            PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);
                            
                            newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_TotalLF;
                            newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, linearRoundedLength);
                            newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, linearRoundedLength);
                            newRow.MethodUsedToGroupSorting = Order;
                            newRow.MaterialQuantity = 1;
                            newRow.RoundedMaterialQuantity = 1;
                            newRow.ConfiguredMethodUsed = true;
                            AddConsolidationInfo(newRow, info.Key);
                            // The price is computed for a fixed twelve-inch length, so the price
                            // and rate are per foot while the row carries the total length.
                            AddCostingInfo(curGroup.Material, Units.TolTwelveInchToInternal, newRow);

                            newRow.PopulateMaterialInfo(linearRoundedLength, null, curGroup.Material, currentJob);
                            newRow.PopulateBoardFootage(curGroup.Material, linearRoundedLength, currentJob, CostType, linearRoundedCost);
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method to represent a length based on total board footage
                /// </summary>
                [DebuggerDisplay("Total B/F")]
                public class TotalBoardFootageGroupingMethod : BaseGroupingMethod
                {
                    #region Class Constructors

                    /// <summary>
                    /// Constructor for the cost length grouping resolution based on a material grouping from the xml
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public TotalBoardFootageGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {

                    }

                    #endregion

                    #region BaseGroupingMethod Methods

                    /// <summary>
                    /// Method to handle adding rows for cost length based grouping
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="curGroup">Material Group to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup curGroup)
                    {
                        foreach (var info in curGroup.MatLengths)
                        {
                            List<Single> materialLengths = info.Value;

                            Single linearRoundedLength = 0.0F;
                            Single totalBoardFootage = 0.0F;
                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                linearRoundedLength += materialLengths[lengthIndex];

                                InventoryCost cost;
                                totalBoardFootage += WallUtils.GetMemberBoardFootage(curGroup.Material, materialLengths[lengthIndex], out cost, currentJob, this.CostType);

                                materialLengths.RemoveAt(lengthIndex);
                            }

                            PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);
                            newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_TotalBF;
                            // Board footage is stored in the piece-length and exact-length
                            // columns. The piece column holds stock footage and the exact column
                            // holds actual footage.
                            newRow.StockBoardFootage = newRow.MaterialPieceLength = totalBoardFootage;
                            newRow.ActualBoardFootage = newRow.MaterialExactLength = WallUtils.GetMemberBoardFootage(curGroup.Material, linearRoundedLength);
                            newRow.MethodUsedToGroupSorting = Order;
                            newRow.MaterialQuantity = 1;
                            newRow.RoundedMaterialQuantity = 1;
                            newRow.ConfiguredMethodUsed = true;
                            AddConsolidationInfo(newRow, info.Key);
                            // Costing uses a fixed twelve-inch length, so it is not scaled by the
                            // board footage total.
                            AddCostingInfo(curGroup.Material, Units.TolTwelveInchToInternal, newRow);

                            newRow.PopulateMaterialInfo(linearRoundedLength, null, curGroup.Material, currentJob);
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Grouping method to round up to a certain length
                /// </summary>
                [DebuggerDisplay("Rounded RoundValue = {lengthToRoundTo}")]
                public class RoundedLengthGroupingMethod : BaseGroupingMethod
                {
                    #region Class Variables

                    private readonly AccumulatedLengthGroupingMethod accumulatedMethod = null;
                    private readonly float lengthToRoundTo = 0f;

                    #endregion

                    #region Class Construction

                    /// <summary>
                    /// Constructor for the cost length grouping resolution based on a material grouping from the xml
                    /// </summary>
                    /// <param name="resolution">Specifics from the XML object</param>
                    public RoundedLengthGroupingMethod(XMLHelper.MaterialGroup resolution, CostingType? costType)
                        : base(resolution, costType)
                    {
                        //First handle the round value
                        if (resolution.GroupInformation.ContainsKey("Rounded_Increment")
                            && !string.IsNullOrEmpty(resolution.GroupInformation["Rounded_Increment"]))
                        {
                            // The increment is used in internal units as read and is not converted
                            // from inches as the range values are.
                            lengthToRoundTo = Convert.ToSingle(resolution.GroupInformation["Rounded_Increment"]);
                        }
                        else
                        {
                            lengthToRoundTo = 0.0F;
                        }

                        // The range-based accumulation runs only when the settings contain Range
                        // child nodes.
                        if (resolution.ChildNodeInfo.ContainsKey("Range"))
                        {
                            accumulatedMethod = new AccumulatedLengthGroupingMethod(resolution, new List<XMLHelper.MaterialGroup>(), costType);
                        }
                    }

                    #endregion

                    #region BaseGroupingMethod Definition

                    /// <summary>
                    /// Method to handle adding rows for cost length based grouping
                    /// </summary>
                    /// <param name="table">Table to add the rows from the grouping</param>
                    /// <param name="rowToCopy">Row to copy to add to the right group</param>
                    /// <param name="materialGroups">Material Groups to create the rows from</param>
                    public override void HandleMaterialGroup(PickListTable table, PickListRow rowToCopy, MaterialGroup materialGroups)
                    {
                        foreach (var info in materialGroups.MatLengths)
                        {
                            List<Single> materialLengths = info.Value;

                            if (lengthToRoundTo > 0F)
                            {
                                for (Int32 lengthIndex = 0; lengthIndex < materialLengths.Count; ++lengthIndex)
                                {
                                    Single lenToAdd = materialLengths[lengthIndex];

                                    // Each length is rounded up to the next multiple of the
                                    // increment. For example, 100 with an increment of 12 leaves a
                                    // remainder of 4 and becomes 108. A remainder within tolerance
                                    // is left as it is.
                                    Single rem = lenToAdd % lengthToRoundTo;

                                    if (rem > Units.ToleranceDistance)
                                    {
                                        Single newActualLen = (lenToAdd + (lengthToRoundTo - rem));
                                        materialLengths[lengthIndex] = newActualLen;
                                    }
                                }
                            }

                            if (accumulatedMethod != null)
                            {
                                // Accumulation runs on the rounded lengths and consumes what its
                                // ranges cover. Whatever remains is reported below as single
                                // pieces.
                                accumulatedMethod.AddAccumulatedLengths(table, rowToCopy, materialGroups, info, XMLHelper.XML_Resolution_Display_Rounded, Order);
                            }

                            for (Int32 lengthIndex = materialLengths.Count - 1; lengthIndex >= 0; --lengthIndex)
                            {
                                PickListRow newRow = (table.GetNewCopiedRow(rowToCopy) as PickListRow);

                                newRow.MethodUsedToGroup = XMLHelper.XML_Resolution_Display_Rounded;
                                newRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, materialLengths[lengthIndex]);
                                newRow.MaterialPieceLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, materialLengths[lengthIndex]);
                                newRow.MethodUsedToGroupSorting = Order;
                                newRow.MaterialQuantity = 1;
                                newRow.RoundedMaterialQuantity = 1;
                                newRow.ConfiguredMethodUsed = true;
                                AddConsolidationInfo(newRow, info.Key);
                                AddCostingInfo(materialGroups.Material, materialLengths[lengthIndex], newRow);

                                newRow.PopulateMaterialInfo(materialLengths[lengthIndex], null, materialGroups.Material, currentJob);
                                newRow.PopulateBoardFootage(materialGroups.Material, materialLengths[lengthIndex], currentJob, CostType);
                            }

                            // Rounding always consumes the remaining lengths under each key.
                            materialLengths.Clear();
                        }
                    }

                    #endregion
                }
                #endregion

                #region Class Variables

                private readonly Guid materialID;
                private readonly String materialName = string.Empty;
                private readonly String
                            considerListName = string.Empty;

                private readonly Guid considerListID;

                private List<BaseGroupingMethod> groupingMethods = new List<BaseGroupingMethod>();

                #endregion

                #region Class Properties

                /// <summary>
                /// Name of the material
                /// </summary>
                public String MaterialName
                {
                    get { return materialName; }
                }

                /// <summary>
                /// Material ID
                /// </summary>
                public Guid MaterialID
                {
                    get { return materialID; }
                }

                /// <summary>
                /// Name of the consider list or "Limited" to determine if one is there
                /// </summary>
                public String ConsiderListName
                {
                    get { return considerListName; }
                }

                /// <summary>
                /// ID of the Consider List.
                /// </summary>
                public Guid ConsiderListID
                {
                    get { return considerListID; }
                }

                #endregion

                #region Class Construction

                /// <summary>
                /// Implicit empty does not exist
                /// </summary>
                private MaterialGroupingSpecifics() { }

                /// <summary>
                /// Constructor for a specific material grouping
                /// </summary>
                /// <param name="matGroup">Information loaded from the XML for setup</param>
                public MaterialGroupingSpecifics(XMLHelper.MaterialGrouping matGroup, CostingType? costType)
                {
                    materialName = matGroup.MaterialName;
                    materialID = matGroup.MaterialID;
                    considerListName = matGroup.ConsiderListName;
                    considerListID = matGroup.ConsiderListID;
                    for (Int32 i = 0; i < matGroup.PossibleGroups.Count; ++i)
                    {
                        XMLHelper.MaterialGroup grouping = matGroup.PossibleGroups[i];

                        BaseGroupingMethod newGrouping = null;

                        // Unknown grouping names are skipped.
                        if (grouping.GroupingName == "Precuts")
                        {
                            newGrouping = new PrecutGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "Ranges")
                        {
                            newGrouping = new RangesGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "Random_Lengths")
                        {
                            newGrouping = new RandomLengthsGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "Exact_Length")
                        {
                            newGrouping = new ExactLengthGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "AccumulatedLength")
                        {
                            newGrouping = new AccumulatedLengthGroupingMethod(grouping, matGroup.PossibleGroups, costType);
                        }
                        else if (grouping.GroupingName == "CostLength")
                        {
                            newGrouping = new CostLengthGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "TotalLinearFootage")
                        {
                            newGrouping = new TotalLinearFootageGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "TotalBoardFootage")
                        {
                            newGrouping = new TotalBoardFootageGroupingMethod(grouping, costType);
                        }
                        else if (grouping.GroupingName == "Rounded_Length")
                        {
                            newGrouping = new RoundedLengthGroupingMethod(grouping, costType);
                        }

                        if (newGrouping != null)
                        {
                            groupingMethods.Add(newGrouping);
                        }
                    }

                    // Methods are sorted by Order so that HandleMaterialGroup runs them in
                    // priority order, with the lowest first.
                    groupingMethods.Sort(delegate (BaseGroupingMethod a, BaseGroupingMethod b)
                    {
                        return a.Order.CompareTo(b.Order);
                    });
                }

                #endregion

                #region Class Methods

                /// <summary>
                /// Method to add specific table rows given a grouping of materials
                /// </summary>
                /// <param name="table">Table we are making rows from</param>
                /// <param name="rowToCopy">Row to copy the grouping from</param>
                /// <param name="materialGroups">Material Group to deduce rows from that include a material name</param>
                public void AddTableRows(PickListTable table, PickListRow rowToCopy, List<MaterialGroup> materialGroups)
                {
                    // Walks backward because a group is removed from the list once its lengths are
                    // used up.
                    for (Int32 i = materialGroups.Count - 1; i >= 0; --i)
                    {
                        MaterialGroup groups = materialGroups[i];
                        if (groups.Material.SelectedInstanceMaterial.ID == materialID)
                        {
                            PickListRow newRow = new PickListRow(rowToCopy);
                            newRow.MaterialName = groups.Material.SelectedInstanceMaterial.ProductName;
                            newRow.MaterialType = groups.Material.SelectedInventoryMaterial.MaterialType.ToString();
                            // For rotated material the width is shown as the depth.
                            newRow.MaterialDepth = groups.Material.SelectedInstanceMaterial.IsRotated ? groups.Material.SelectedInstanceMaterial.ActualWidth : groups.Material.SelectedInstanceMaterial.ActualDepth;
                            newRow.LooseMaterial = groups.IsLoose;

                            // Methods run in ascending Order. Each one removes the lengths it
                            // claims, so a lower-order method takes precedence over a later one
                            // for the same length.
                            foreach (BaseGroupingMethod method in groupingMethods)
                            {
                                method.HandleMaterialGroup(table, newRow, groups);

                                // When every key has been consumed, the group is dropped. Then no
                                // later specifics, and no exact-length fallback, report it again.
                                if (groups.MatLengths.Count == 0)
                                {
                                    materialGroups.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            #endregion

            #region Class Variables

            private readonly String groupingName = String.Empty;
            private readonly Int32 order = -1;
            private List<MaterialGroupingSpecifics> materialSpecifics = new List<MaterialGroupingSpecifics>();
            /// <summary>
            /// This is the fallback method for leftover lengths. It is built with sort order 0 and
            /// isConfigured false.
            /// </summary>
            private readonly MaterialGroupingSpecifics.ExactLengthGroupingMethod exactLengthMethod = new MaterialGroupingSpecifics.ExactLengthGroupingMethod(0);

            #endregion

            #region Class Properties

            /// <summary>
            /// Name of the grouping
            /// </summary>
            public String GroupingName
            {
                get { return groupingName; }
            }

            /// <summary>
            /// Integer order for sorting
            /// </summary>
            public Int32 Order
            {
                get { return order; }
            }
            #endregion

            #region Class Constructors and Methods

            /// <summary>
            /// Implicit no constructor allowed
            /// </summary>
            private MaterialGroupings() { }

            /// <summary>
            /// Constructor based on a consolidation group from the xml file
            /// </summary>
            /// <param name="conGroup">Settings for the grouping</param>
            public MaterialGroupings(XMLHelper.ConsolidationGroup conGroup, CostingType? costType)
            {
                groupingName = conGroup.GroupName;
                order = conGroup.Order;
                foreach(XMLHelper.MaterialGrouping matGrouping in conGroup.PossibleGroupings)
                {
                    materialSpecifics.Add(new MaterialGroupingSpecifics(matGrouping, costType));
                }
            }
            
            /// <summary>
            /// Method to add a material row to a grouping
            /// </summary>
            /// <param name="table">Table to add the row to</param>
            /// <param name="rowToUse">Row to use as a stub of info</param>
            /// <param name="materialGroups">Material Group info to add from</param>
            public void AddTableRows(PickListTable table, PickListRow rowToUse, List<MaterialGroup> materialGroups)
            {
                rowToUse.GroupingName = GroupingName;
                rowToUse.GroupingSorting = order;

                foreach (MaterialGroupingSpecifics spec in materialSpecifics)
                {
                    spec.AddTableRows(table, rowToUse, materialGroups);
                }

                // Any lengths that no configured method claimed are reported here as exact lengths
                // through the default ExactLengthGroupingMethod. Its Order is 0 and it marks rows
                // as not configured.
                if (materialGroups.Count > 0)
                {
                    foreach (MaterialGroup group in materialGroups)
                    {
                        if (group.MatLengths.Count > 0)
                        {
                            PickListRow newRow = new PickListRow(rowToUse);
                            newRow.MaterialName = group.Material.SelectedInstanceMaterial.ProductName;
                            newRow.MaterialType = group.Material.SelectedInventoryMaterial.MaterialType.ToString();
                            // For rotated material the width is shown as the depth.
                            newRow.MaterialDepth = group.Material.SelectedInstanceMaterial.IsRotated ? group.Material.SelectedInstanceMaterial.ActualWidth : group.Material.SelectedInstanceMaterial.ActualDepth;
                            newRow.LooseMaterial = group.IsLoose;

                            exactLengthMethod.HandleMaterialGroup(table, newRow, group);
                        }
                    }
                }
            }
            #endregion
        }

        #endregion

        #region Grouping Tuple Definition

        /// <summary>
        /// Single Tuple for a grouping and and its associated Member Tuples
        /// </summary>
        private class GroupingTableTuple
        {
            #region Class Variables

            private readonly MaterialGroupings matGrouping;
            private List<MemberTableData> associatedData = new List<MemberTableData>();

            #endregion

            #region Construction and Add Methods

            /// <summary>
            /// Private empty constructor not allowed
            /// </summary>
            private GroupingTableTuple() { }

            /// <summary>
            /// Constructor for a grouping tuple
            /// </summary>
            /// <param name="grouping">Material Grouping that defines the group</param>
            public GroupingTableTuple(MaterialGroupings grouping)
            {
                matGrouping = grouping;
            }

            /// <summary>
            /// Method to add table data if the grouping agrees with the
            /// given material grouping
            /// </summary>
            /// <param name="dataToAdd">Member Data to add to the representative</param>
            /// <param name="groupingForData">Grouping used to deduce whether or not it can be added</param>
            /// <returns></returns>
            public bool AddTableData(MemberTableData dataToAdd, String groupingForData)
            {
                if (groupingForData == matGrouping.GroupingName)
                {
                    associatedData.Add(dataToAdd);
                    return true;
                }

                return false;
            }
            #endregion

            #region Table Row Generation Methods

            /// <summary>
            /// Method to create the data from the table rows using the
            /// grouping as the method of definition.
            /// </summary>
            /// <param name="table">Table to create the rows into</param>
            /// <param name="rowToUse">Row to use as the information stub</param>
            public void AddTableRows(PickListTable table, PickListRow rowToUse, ReportConsolidation consolidation)
            {
                List<MaterialGroup> materialGroups = CombineMaterialsIntoGroups(consolidation);

                matGrouping.AddTableRows(table, rowToUse, materialGroups);
            }

            /// <summary>
            /// Method to combine the material into groups of the same material thats 
            /// related to the same level.
            /// </summary>
            /// <returns>Material grouped by a representative to pass in for material groups</returns>
            private List<MaterialGroup> CombineMaterialsIntoGroups(ReportConsolidation consolidation)
            {
                List<MaterialGroup> representativeList = new List<MaterialGroup>();

                foreach(MemberTableData data in associatedData)
                {
                    foreach(MemberTableData.MemberData info in data.ContainedData)
                    {
                        Boolean combined = false;
                        foreach(MaterialGroup rep in representativeList)
                        {
                            if (rep.IsLoose == info.IsLoose && rep.AddMaterialLength(info))
                            {
                                combined = true;
                                break;
                            }
                        }

                        if (combined == false)
                        {
                            MaterialGroup group = new MaterialGroup(info.Material, consolidation, info.IsLoose);
                            group.AddMaterialLength(info);
                            representativeList.Add(group);
                        }
                    }
                }

                return representativeList;
            }
            #endregion
        }

        #endregion

        #region GroupingHelper Definition

        /// <summary>
        /// Class to group up the material by level 
        /// </summary>
        private class MaterialGroup
        {
            #region Class Definitions

            /// <summary>
            /// Class to represent a key representation for a given material group
            /// </summary>
            public class MaterialGroupKey
            {
                #region Class Variables

                private readonly String levelName = string.Empty;
                private readonly String bundleName = string.Empty;
                private readonly String bundleID = string.Empty;
                private readonly ReportConsolidation consolidation;

                #endregion

                #region Class Properties

                /// <summary>
                /// Level Name for the group.
                /// </summary>
                public String LevelName
                {
                    get { return levelName; }
                }

                /// <summary>
                /// Name of the bundle of the material group.
                /// </summary>
                public String BundleName
                {
                    get { return bundleName; }
                }

                /// <summary>
                /// ID of the bundle of the material group.
                /// </summary>
                public String BundleID
                {
                    get { return bundleID; }
                }

                /// <summary>
                /// Method of consolidating the material group.
                /// </summary>
                public ReportConsolidation Consolidation
                {
                    get { return consolidation; }
                }

                #endregion

                #region Construction

                /// <summary>
                /// No implicit constructors allowed
                /// </summary>
                private MaterialGroupKey() { }

                /// <summary>
                /// Constructor to setup the key based on consolidation.
                /// </summary>
                /// <param name="level">Level of the material.</param>
                /// <param name="bundle">Bundle name of the material.</param>
                /// <param name="bundleID">Bundle ID for the material.</param>
                /// <param name="consolidation">Method used to consolidate materials.</param>
                public MaterialGroupKey(String level, String bundle, String bundleID, ReportConsolidation consolidation)
                {
                    this.levelName = level;
                    this.bundleName = bundle;
                    this.bundleID = bundleID;
                    this.consolidation = consolidation;
                }

                #endregion
            }

            /// <summary>
            /// Class to compare two material group keys for equality for the dictionary
            /// </summary>
            private class KeyComparer : IEqualityComparer<MaterialGroupKey>
            {

                public bool Equals(MaterialGroupKey x, MaterialGroupKey y)
                {
                    // Two Job keys are always equal, whatever their level or bundle. This must
                    // agree with GetHashCode, which hashes only the consolidation for Job.
                    if ((x.Consolidation == ReportConsolidation.Job) && (y.Consolidation == ReportConsolidation.Job))
                    {
                        return true;
                    }

                    // Two Level keys compare only by level name, so bundle data never splits a
                    // level group.
                    if ((x.Consolidation == ReportConsolidation.Level) && (y.Consolidation == ReportConsolidation.Level))
                    {
                        return (x.LevelName == y.LevelName);
                    }

                    // Bundle keys, and keys whose consolidations differ, compare every field. Two
                    // keys with different consolidations can only match when all their strings
                    // match and the consolidations are equal.
                    return ((x.BundleID == y.BundleID) && (x.BundleName == y.BundleName) && (x.Consolidation == y.Consolidation))
                            && (x.LevelName == y.LevelName);
                }

                /// <summary>
                /// Each hash uses exactly the fields that Equals compares for that consolidation,
                /// so equal keys always hash alike.
                /// </summary>
                public int GetHashCode(MaterialGroupKey obj)
                {
                    if (obj.Consolidation == ReportConsolidation.Job)
                    {
                        return obj.Consolidation.GetHashCode();
                    }

                    if (obj.Consolidation == ReportConsolidation.Level)
                    {
                        return obj.Consolidation.GetHashCode() ^ obj.LevelName.GetHashCode();
                    }

                    return obj.BundleID.GetHashCode() ^ obj.BundleName.GetHashCode() ^ obj.Consolidation.GetHashCode() ^ obj.LevelName.GetHashCode();
                }
            }
            #endregion

            #region Class Variables

            private readonly MaterialSelectionBase material;
            /// <summary>
            /// Keys go through KeyComparer, so under Job consolidation every level and bundle
            /// shares one list, and under Level consolidation keys differ only by level name.
            /// </summary>
            private Dictionary<MaterialGroupKey, List<Single>> matLengths = new Dictionary<MaterialGroupKey, List<Single>>(new KeyComparer());
            private readonly ReportConsolidation consolidation;
            private String levelName = string.Empty;
            private String bundleName = string.Empty;
            private String bundleID = string.Empty;
            private bool isLoose;

            #endregion

            #region Class Properties

            /// <summary>
            /// Material we are evaulating
            /// </summary>
            public MaterialSelectionBase Material
            {
                get { return material; }
            }

            /// <summary>
            /// Access to the dictionaries of material lengths.
            /// </summary>
            public Dictionary<MaterialGroupKey, List<Single>> MatLengths
            {
                get { return matLengths; }
            }

            /// <summary>
            /// Consolidation method for the material.
            /// </summary>
            public ReportConsolidation Consolidation
            {
                get { return consolidation; }
            }

            /// <summary>
            /// Level name lengths belong to.
            /// </summary>
            public String LevelName
            {
                get { return levelName; }
            }

            /// <summary>
            /// Bundle name this material belongs to.
            /// </summary>
            public String BundleName
            {
                get { return bundleName; }
            }

            /// <summary>
            /// Bundle ID material belongs to.
            /// </summary>
            public String BundleID
            {
                get { return bundleID; }
            }

            /// <summary>
            /// Whether or not the material is loose material based on framing_store.
            /// </summary>
            public bool IsLoose
            {
                get { return isLoose; }
            }

            #endregion

            #region Class Constructors and Methods

            /// <summary>
            /// Default constructor for a material and level
            /// </summary>
            private MaterialGroup() { }

            /// <summary>
            /// Constructor for the material and level for grouping lengths
            /// </summary>
            /// <param name="representedMaterial">Material we are evaluating</param>
            /// <param name="consolidation">Method used to consolidate the lengths</param>
            public MaterialGroup(MaterialSelectionBase representedMaterial, ReportConsolidation consolidation, bool isLoose)
            {
                material = representedMaterial;
                this.consolidation = consolidation;
                this.isLoose = isLoose;
            }

            /// <summary>
            /// Method to add the length to a given material
            /// </summary>
            /// <param name="dataToAdd">Information to add to the material lengths</param>
            /// <returns>Flag determining if the material was added or not added</returns>
            public bool AddMaterialLength(MemberTableData.MemberData dataToAdd)
            {
                // The key is built from every field of the member. The comparer then drops
                // whichever fields the consolidation ignores.
                MaterialGroupKey key = new MaterialGroupKey(dataToAdd.LevelName, dataToAdd.BundleName, dataToAdd.BundleID, consolidation);

                // Only members of the same instance material join this group. A false return tells
                // the caller to try another group or to start a new one.
                if (dataToAdd.Material.SelectedInstanceMaterial.ID == Material.SelectedInstanceMaterial.ID)
                {
                    if (!matLengths.ContainsKey(key))
                    {
                        matLengths.Add(key, new List<Single>());
                    }

                    List<Single> lengthList = matLengths[key];

                    // A member carrying a quantity of N adds N copies of its length, so later
                    // grouping methods see one entry per piece. A quantity of zero or less adds
                    // nothing but still returns true.
                    for (Int32 i = 0; i < dataToAdd.NumberOfMembers; ++i)
                    {
                        lengthList.Add(dataToAdd.MaterialLength);
                    }

                    return true;
                }

                return false;
            }
            #endregion
        }

        #endregion

        #region Enumeration For how to consolidate

        /// <summary>
        /// Enum to define how to consolidate the reporting
        /// </summary>
        private enum ReportConsolidation : int
        {
            //Do by Level
            Level,

            //Do by Bundle
            Bundle,

            // Do by the job (not split by level or bundle)
            Job
        }

        #endregion

        #region Getters for Object Access

        /// <summary>
        /// Map of the member type to the settings to get report grouping
        /// </summary>
        private Dictionary<MemberType, MemberTypeMaterialTakeoffSettings> MbrTypeSettingsMap
        {
            get
            {
                if (mbrTypeSettingsMap == null)
                {
                    // Loaded once and cached. If the named settings are missing, the library
                    // defaults are used. The map is copied, so later changes to it do not touch
                    // the settings.
                    MaterialTakeoffReportSettingsLibrary lib = (currentJob.CreateFromLibrary(typeof(DisplayMaterialTakeoffReportSettingsLibrary))) as MaterialTakeoffReportSettingsLibrary;

                    MaterialTakeoffReportSettings settings = null;
                    if (consolidationSettings != null)
                    {
                        settings = lib.Find(consolidationSettings);
                    }

                    if (settings == null)
                    {
                        settings = lib.GetDefaultSettings();
                    }

                    mbrTypeSettingsMap = new Dictionary<MemberType, MemberTypeMaterialTakeoffSettings>(settings.ConsolidationSettings.MbrTypeSettingsMap);
                }

                return mbrTypeSettingsMap;
            }
        }

        /// <summary>
        /// Report Setting the grouping will occur
        /// </summary>
        private String MaterialGrouping
        {
            get
            {
                String materialGroupParamName = ReportConstStrings.GetParameterString("MaterialGroup");

                if(Parameters.Contains(materialGroupParamName))
                {
                    return (Parameters[materialGroupParamName] as LormeNixOutputParameter).Value as String;
                }
                else
                {
                    throw new Exception("No accumulation scheme specified. Please edit the report settings and set a scheme name.");
                }
            }
        }

        /// <summary>
        /// Flag stating whether or not to include wall sheathing
        /// </summary>
        private bool IncludeWallSheathing
        {
            get
            {
                String parameterName = ReportConstStrings.GetParameterString("IncludeWallSheathing");
                // Wall sheathing is included unless the parameter says otherwise. Floor, roof and
                // custom sheathing are excluded unless the parameter says to include them.
                return (Parameters.Contains(parameterName) == false || Convert.ToBoolean((Parameters[parameterName] as LormeNixOutputParameter).Value));
            }
        }

        /// <summary>
        /// Flag stating whether or not to include floor sheathing
        /// </summary>
        private bool IncludeFloorSheathing
        {
            get
            {
                String parameterName = ReportConstStrings.GetParameterString("IncludeFloorSheathing");
                return (Parameters.Contains(parameterName) && Convert.ToBoolean((Parameters[parameterName] as LormeNixOutputParameter).Value));
            }
        }

        /// <summary>
        /// Flag stating whether or not to include roof sheathing
        /// </summary>
        private bool IncludeRoofSheathing
        {
            get
            {
                String parameterName = ReportConstStrings.GetParameterString("IncludeRoofSheathing");
                return (Parameters.Contains(parameterName) && Convert.ToBoolean((Parameters[parameterName] as LormeNixOutputParameter).Value));
            }
        }

        /// <summary>
        /// Flag stating whether or not to include custom section sheathing
        /// </summary>
        private bool IncludeCustomSectionSheathing
        {
            get
            {
                String parameterName = ReportConstStrings.GetParameterString("IncludeCustomSectionSheathing");
                return (Parameters.Contains(parameterName) && Convert.ToBoolean((Parameters[parameterName] as LormeNixOutputParameter).Value));
            }
        }

        /// <summary>
        /// Report Setting for Consolidation method
        /// </summary>
        private ReportConsolidation consolidateMethod
        {
            get
            {
                String consolidation = ((LormeNixOutputParameter)Parameters[ReportConstStrings.GetParameterString("ConsolidateBy")]).Value as string;
                // The value is parsed without regard to case and must name a ReportConsolidation
                // member.
                return (ReportConsolidation)Enum.Parse(typeof(ReportConsolidation), consolidation, true);
            }
        }

        private bool costInitialized = false;
        private CostingType? costType = null;
        /// <summary>
        /// Method for retrieving the current cost type.
        /// </summary>
        private CostingType? CostType
        {
            get
            {
                // The cost type is resolved once per query object, because null is a valid cached
                // result.
                if (costInitialized == false)
                {
                    costType = GeneralUtils.GetCostingType(Parameters);
                    costInitialized = true;
                }

                return costType;
            }
        }

        /// <summary>
        /// Method to get the reporting engine key for the query
        /// </summary>
        public override string ReportingEngineKey
        {
            get { return "WallMemberMaterial"; }
        }

        /// <summary>
        /// Flag to determine if the report is licensed.
        /// </summary>
        public override bool IsLicensed
        {
            get
            {
                return WallMaterialsGrouping.WallReportingMaterialsGrouping.IsLicensed;
            }
        }

        /// <summary>
        /// Property to determine the preferred reporting type
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[] { DataContextType.WoodTruss };
            }
        }

        #endregion

        #region Table Creation Method        

        /// <summary>
        /// Method to create a table for the data.
        /// </summary>
        /// <returns>Table that us the reporting table interface.</returns>
        public override IReportingTable CreateTable()
        {
            return new PickListTable();
        }

        #endregion

        #region Data Grabbing Methods

        /// <summary>
        /// Method to do the querying of information for a wall member material report
        /// </summary>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            //Load the sorting information from the settings in the library
            LoadInfoFromXML();            

            //Grab the wall materials
            PickListTable table = dataTable as PickListTable;

            //Grab the current job
            IJobPortalEx jobPort;
            String version;

            // currentJob and units are static. Grouping methods read them during the query, and
            // they are set to null when the query ends.
            JobUtils.GetJobInfo(out jobPort, out currentJob, out version);

            units = currentJob.UnitConvert;

            String matchSelection = "All";

            // The collected parents are walls and stand-alone linear and area items. Parts whose
            // data is a takeoff item are added too, without duplicates.
            EntityCollection dataParent = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, matchSelection, new System.Type[] { typeof(IWoodWall), typeof(IReportInMaterialTakeoffLinear), typeof(IReportInMaterialTakeoffArea) }).Select(e => e.Item1));

            foreach(DataContextPart dc in allParts)
            {
                if(dc.ApplicationData is IReportInMaterialTakeoffArea || dc.ApplicationData is IReportInMaterialTakeoffLinear)
                {
                    dataParent.AddUnique(dc.ApplicationData as IEntity);
                }
            }

            EntityCollection reportWalls = dataParent.GetAllEntitiesOfType(typeof(IWoodWall), false);
            EntityCollection reportLinear = dataParent.GetAllEntitiesOfType(typeof(IReportInMaterialTakeoffLinear), false);
            EntityCollection reportArea = dataParent.GetAllEntitiesOfType(typeof(IReportInMaterialTakeoffArea), false);

            LengthRoundingSettings roundingSettings = WallUtils.GetRoundingSettings(currentJob);
            
            //Get the material grouping and save off settings.
            Dictionary<String, Dictionary<String, List<SheathingInfo>>> bundleSheathing = new Dictionary<String, Dictionary<String, List<SheathingInfo>>>();

            // Wall sheathing totals are collected before the walls are walked, keyed the same way
            // as the consolidation. Job uses no grouping, so the totals come under "<None>".
            if (IncludeWallSheathing)
            {
                WallUtils.SheathingGroupingMethod sheathingMethod = WallUtils.SheathingGroupingMethod.None;
                switch (consolidateMethod)
                {
                    case ReportConsolidation.Level:

                        sheathingMethod = WallUtils.SheathingGroupingMethod.Level;
                        break;

                    case ReportConsolidation.Job:

                        sheathingMethod = WallUtils.SheathingGroupingMethod.None;
                        break;

                    case ReportConsolidation.Bundle:

                        sheathingMethod = WallUtils.SheathingGroupingMethod.Bundle;
                        break;
                }

                bundleSheathing = WallUtils.PopulateSheathingInfo(new EntityCollection(reportWalls), null, sheathingMethod, CostType);
            }

            PickListRow newRow = new PickListRow();
            newRow.JobName = currentJob.Name;

            List<MemberTableData> sheathingRows = null;

            // Each grouping turns its members into rows. Sheathing member data is set aside and
            // built separately after sorting.
            foreach (GroupingTableTuple tableTuple in GroupMaterialData(reportWalls, reportLinear, reportArea, out sheathingRows))
            {
                tableTuple.AddTableRows(table, newRow, consolidateMethod);
            }

            // Sorting runs before the sheathing rows are added, so sheathing rows get no
            // MaterialSorting value.
            ApplySortingMethod(table);

            if (sheathingRows != null && sheathingRows.Count > 0)
            {
                CreateSheatingRows(table, newRow, sheathingRows, bundleSheathing, roundingSettings);
            }

            units = null;
            currentJob = null;
        }

        /// <summary>
        /// Method to convert the member data of the dataset into the grouping tables we need to manage
        /// the data
        /// </summary>
        /// <returns>a representation of all the data given in groupings</returns>
        private List<GroupingTableTuple> GroupMaterialData(EntityCollection reportWalls, EntityCollection reportLinear, EntityCollection reportArea, out List<MemberTableData> sheathingData)
        {
            List<MemberTableData> allData = GroupAllLikeData(reportWalls, reportLinear, reportArea);

            List<GroupingTableTuple> consolidatedData = new List<GroupingTableTuple>();

            sheathingData = new List<MemberTableData>();

            foreach (MemberTableData tableData in allData)
            {
                // Member types with takeoff settings go to the grouping named by ConsolidateAs, or
                // by the display name when ConsolidateAs is null. Types without settings are kept
                // only when they are an included sheathing type.
                if (MbrTypeSettingsMap.ContainsKey(tableData.MemberType))
                {
                    // get the settings for this member type in a variable
                    MemberTypeMaterialTakeoffSettings settings = MbrTypeSettingsMap[tableData.MemberType];

                    Boolean added = false;

                    foreach (GroupingTableTuple table in consolidatedData)
                    {
                        // The lookup for an existing tuple uses the display name when
                        // ConsolidateAs is null, as new tuples do.
                        if (table.AddTableData(tableData, settings.ConsolidateAs == null ? settings.DisplayName_Report : settings.ConsolidateAs))
                        {
                            added = true;
                            break;
                        }
                    }

                    String grouping = settings.ConsolidateAs == null ? settings.DisplayName_Report : settings.ConsolidateAs;

                    if (!added)
                    {
                        // If no configured grouping has that name, the member data is dropped.
                        foreach (MaterialGroupings groupings in materialGroupings)
                        {
                            if (groupings.GroupingName == grouping)
                            {
                                GroupingTableTuple newGrouping = new GroupingTableTuple(groupings);
                                newGrouping.AddTableData(tableData, grouping);

                                consolidatedData.Add(newGrouping);
                                break;
                            }
                        }
                    }
                }
                else if(tableData.MemberType == MemberType.WallSheet && IncludeWallSheathing ||
                        tableData.MemberType == MemberType.RoofSheet && IncludeRoofSheathing ||
                        tableData.MemberType == MemberType.FloorSheet && IncludeFloorSheathing ||
                        tableData.MemberType == MemberType.CustomSection && IncludeCustomSectionSheathing)
                {
                    sheathingData.Add(tableData);
                }
            }

            return consolidatedData;
        }

        private List<MemberTableData> GroupAllLikeData(EntityCollection reportWalls, EntityCollection reportLinear, EntityCollection reportArea)
        {
            List<MemberTableData> retValue = new List<MemberTableData>();

            // Empty sheathing containers are added first, so that sheathing members later find
            // their type before any new container is created.
            if (IncludeWallSheathing)
            {
                retValue.Add(new MemberTableData(MemberType.WallSheet));
            }

            if (IncludeFloorSheathing)
            {
                retValue.Add(new MemberTableData(MemberType.FloorSheet));
            }

            if (IncludeRoofSheathing)
            {
                retValue.Add(new MemberTableData(MemberType.RoofSheet));
            }

            if (IncludeCustomSectionSheathing)
            {
                retValue.Add(new MemberTableData(MemberType.CustomSection));
            }
            
            //Grab all the wood wall members
            foreach (IWoodWall wall in reportWalls)
            {
                string bundleID;
                String bundleName = wall.GetBundleName(out bundleID);

                // The material list items are refreshed before they are read.
                wall.UpdateMaterialListItems();

                for (Int32 i = 0; i < wall.MaterialListItems.Count; ++i)
                {
                    ConsolidatedMaterialListItem listItem = wall.MaterialListItems[i];
                    IEntity memAdding = wall.Entities.FindChildEntity(listItem.ID, true);

                    Boolean isSheetMaterial = false;
                    if (memAdding is IWoodWallMember)
                    {
                        MaterialSelectionBase select = (memAdding as IWoodWallMember).Properties.MaterialPicker;
                        if (select.SelectedInstanceMaterial is ISheetMaterial
                            || select.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
                        {
                            isSheetMaterial = true;
                        }
                    }

                    // Sheet or flat materials found inside walls are forced into WallSheet. When
                    // wall sheathing is excluded they are skipped completely.
                    if (isSheetMaterial || listItem.type == MemberType.WallSheet )
                    {
                        if (IncludeWallSheathing)
                        {
                            foreach(MemberTableData table in retValue)
                            {
                                table.AddMemberData(MemberType.WallSheet, listItem, wall, bundleName, bundleID);
                            }
                        }

                        continue;
                    }

                    Boolean added = false;

                    foreach (MemberTableData table in retValue)
                    {
                        if (table.AddMemberData(listItem, wall, bundleName, bundleID))
                        {
                            added = true;
                            break;
                        }
                    }

                    if (added == false)
                    {
                        MemberTableData newRow = new MemberTableData(listItem.type);
                        newRow.AddMemberData(listItem, wall, bundleName, bundleID);

                        retValue.Add(newRow);
                    }
                }
            }

            foreach (IReportInMaterialTakeoffLinear item in reportLinear)
            {
                IReportInMaterialTakeoff takeoff = item as IReportInMaterialTakeoff;

                // Items that are both linear and area take-off items are handled only by the area
                // loop.
                if ((takeoff == null) || (takeoff.IsArea == false))
                {
                    Boolean added = false;

                    foreach (MemberTableData table in retValue)
                    {
                        // The ply count is used as the quantity of pieces.
                        if (table.AddMemberData(item, item.Type, item.Ply, item.IsLoose))
                        {
                            added = true;
                            break;
                        }
                    }

                    if (added == false)
                    {
                        MemberTableData newRow = new MemberTableData(item.Type);
                        newRow.AddMemberData(item, item.Type, item.Ply, item.IsLoose);

                        retValue.Add(newRow);
                    }
                }
            }

            foreach (IReportInMaterialTakeoffArea area in reportArea)
            {
                Boolean isLoose = false;

                IReportInMaterialTakeoff sheet = area as IReportInMaterialTakeoff;

                if (sheet != null)
                {
                    // Area items that report as linear were already handled in the linear loop.
                    if (sheet.IsLinear)
                    {
                        continue;
                    }

                    // Assumes that any IReportInMaterialTakeoff area item also implements the
                    // linear interface.
                    isLoose = (sheet as IReportInMaterialTakeoffLinear).IsLoose;
                }

                if ((area.IsFloorSheathing && IncludeFloorSheathing)
                    || (area.IsRoofSheathing && IncludeRoofSheathing)
                    || (area.IsCustomSectionSheathing && IncludeCustomSectionSheathing))
                {
                    MemberType mbr = MemberType.FloorSheet;

                    // When an item has several flags, roof takes priority over custom section,
                    // which takes priority over floor. The type chosen may not be the included
                    // one; for example, roof can be chosen while only floor is included.
                    if (area.IsRoofSheathing)
                    {
                        mbr = MemberType.RoofSheet;
                    }
                    else if (area.IsCustomSectionSheathing)
                    {
                        mbr = MemberType.CustomSection;
                    }

                    Boolean added = false;

                    foreach (MemberTableData table in retValue)
                    {
                        if (table.AddMemberData(area, mbr, 1, isLoose))
                        {
                            added = true;
                            break;
                        }
                    }

                    if (added == false)
                    {
                        MemberTableData newRow = new MemberTableData(mbr);
                        newRow.AddMemberData(area, mbr, 1, isLoose);

                        retValue.Add(newRow);
                    }
                }
            }

            return retValue;
        }

        #endregion

        #region Data Grabbing - Sheathing Methods

        /// <summary>
        /// Method to create sheathing rows.
        /// </summary>
        /// <param name="allSheathingData">Data to create the rows from.</param>
        /// <param name="bundleSheathing">bundle sheathing data to build rows from.</param>
        private void CreateSheatingRows(PickListTable table, PickListRow rowToCopy, List<MemberTableData> allSheathingData, Dictionary<String, Dictionary<String, List<SheathingInfo>>> bundleSheathing, LengthRoundingSettings roundingSettings)
        {
            List<Tuple<MemberTableData, Dictionary<string, Dictionary<string, List<SheathingInfo>>>>> allSheathingWunder = AppendNonWallSheathing(bundleSheathing, allSheathingData);

            if (allSheathingWunder.Count > 0)
            {
                foreach (Tuple<MemberTableData, Dictionary<string, Dictionary<string, List<SheathingInfo>>>> data in allSheathingWunder)
                {
                    PickListRow newRow = new PickListRow(rowToCopy);

                    switch (data.Item1.MemberType)
                    {
                        case MemberType.WallSheet:

                            newRow.IsSheetMaterial = true;
                            break;

                        case MemberType.RoofSheet:

                            newRow.IsRoofSheathingRow = true;
                            break;

                        case MemberType.FloorSheet:

                            newRow.IsFloorSheathingRow = true;
                            break;

                        case MemberType.CustomSection:

                            newRow.IsCustomSectionSheathingRow = true;
                            break;
                    }

                    // This overwrites the flag that the switch set, so it is true only for custom
                    // sections.
                    newRow.IsCustomSectionSheathingRow = data.Item1.MemberType == MemberType.CustomSection;

                    //Added the rows to the table using data from level.
                    foreach (String level in data.Item2.Keys)
                    {
                        Dictionary<String, List<SheathingInfo>> bundleInfo = data.Item2[level];
                        foreach (MemberTableData.MemberData sheathData in data.Item1.ContainedData)
                        {
                            // Under bundle and level consolidation, a member is reported only
                            // under the outer key that holds its bundle or level. This keeps each
                            // member to one pass.
                            if (consolidateMethod == ReportConsolidation.Bundle
                                && !bundleInfo.ContainsKey(sheathData.BundleID))
                            {
                                continue;
                            }

                            if (consolidateMethod == ReportConsolidation.Level
                                && !bundleInfo.ContainsKey(sheathData.LevelName))
                            {
                                continue;
                            }

                            PickListRow sheathingRow = new PickListRow(newRow);
                            MaterialSelectionBase material = sheathData.Material;
                            
                            switch (material.SelectedInventoryMaterial)
                            {
                                case IInventorySheetMaterial inventoryMateria:
                                    sheathingRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, inventoryMateria.Length);
                                    break;

                                case IInventoryUserDefinedFlatMaterial userDefinedFlatMaterial:
                                    sheathingRow.MaterialExactLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, userDefinedFlatMaterial.Length);
                                    break;
                            }


                            SheathingInfo sheathingData = null;

                            //Find the sheathing based on consolidation method.
                            List<SheathingInfo> bundleInfoToUse = new List<SheathingInfo>();

                            if (consolidateMethod == ReportConsolidation.Job)
                            {
                                // Job consolidation reads "<None>" on every pass of the outer
                                // loop. If more than one key exists, the member is reported once
                                // per key.
                                bundleInfoToUse = bundleInfo["<None>"];
                            }
                            else if (consolidateMethod == ReportConsolidation.Level)
                            {
                                bundleInfoToUse = bundleInfo[sheathData.LevelName];
                            }
                            else if (consolidateMethod == ReportConsolidation.Bundle)
                            {
                                bundleInfoToUse = bundleInfo[sheathData.BundleID];
                            }

                            foreach (SheathingInfo sheathingInfo in bundleInfoToUse)
                            {
                                if (sheathingInfo.SheathingName == material.SelectedInstanceMaterial.ProductName)
                                {
                                    sheathingData = sheathingInfo;
                                    break;
                                }
                            }
                            // If no sheathing entry matches the product name, sheathingData stays
                            // null and this line throws.
                            Single sheathingArea = sheathingData.TotalArea;

                            // Waste is added to the area based on the rounding settings and the
                            // size of a full sheet. The sheet count below is computed from this
                            // larger area.
                            sheathingArea = WallUtils.AddSheathingWaste(sheathingArea, WallUtils.AreaOfFullSheet(material), roundingSettings);

                            if (roundingSettings != null && roundingSettings.IncludeWallSheathingWasteFactor)
                            {
                                switch (roundingSettings.WallSheathingWasteFactorType)
                                {
                                    case WasteFactorTypes.Quantity:

                                        sheathingRow.WasteFactor = roundingSettings.WallSheathingWasteFactorQuantity;
                                        sheathingRow.WasteFactorType = "Sheets";
                                        break;

                                    case WasteFactorTypes.Percent:

                                        sheathingRow.WasteFactor = roundingSettings.WallSheathingWasteFactorPercent * 100;
                                        sheathingRow.WasteFactorType = "Percentage";
                                        break;
                                }
                            }

                            sheathingRow.MaterialName = material.SelectedInstanceMaterial.ProductName;
                            sheathingRow.MaterialType = material.SelectedInventoryMaterial.MaterialType.ToString();
                            sheathingRow.LevelName = sheathData.LevelName;
                            sheathingRow.SheathingBoardFootage = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, sheathingData.TotalBoardFootage);
                            sheathingRow.SheathingSqFootage = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, sheathingArea);
                            // Sheets are rounded up. For example, 5000 / 4608 gives 2 sheets.
                            sheathingRow.NumberOfFullSheetsNeeded = (Int32)Math.Ceiling((sheathingArea / WallUtils.AreaOfFullSheet(material)));
                            sheathingRow.GroupingName = "Sheathing";
                            sheathingRow.BundleName = sheathData.BundleName;
                            sheathingRow.BundleID = sheathData.BundleID;

                            Single materialStockLength = 0.0F;
                            switch (material.SelectedInventoryMaterial)
                            {
                                case IInventorySheetMaterial sheetMaterial:
                                    materialStockLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, sheetMaterial.Length);
                                    break;

                                case IInventoryUserDefinedFlatMaterial userDefinedFlatMaterial:
                                    materialStockLength = Utils.ConvertUtils.ConvertDistanceToReportInternal(units, userDefinedFlatMaterial.Length);
                                    break;
                            }

                            sheathingRow.PartCode = sheathData.PartCode;

                            InventoryCost cost = WallUtils.GetInventoryCost(material, currentJob, this.CostType);

                            if (cost != null)
                            {
                                //Cost based upon method.
                                sheathingRow.PricePerCostMethod = cost.ItemCost;

                                //Need to convert the distance into report internal measurement  
                                Single priceEach = 0.0F;

                                switch (cost.Method)
                                {
                                    case CostMethod.SquareFoot:
                                        sheathingRow.PricePerCostMethod = sheathingRow.PricePerCostMethod / (Single)Math.Pow(Units.TolInchToInternal, 2);
                                        priceEach = sheathingArea * sheathingRow.PricePerCostMethod;
                                        sheathingRow.PricingMethod = "/Sq.Ft";
                                        break;
                                    case CostMethod.Part:
                                    case CostMethod.Length:
                                        priceEach = sheathingRow.NumberOfFullSheetsNeeded * sheathingRow.PricePerCostMethod;
                                        sheathingRow.PricingMethod = "Piece";
                                        break;
                                    case CostMethod.FourFoot:
                                        //We use the number of units in this case because we use inches not feet.
                                        sheathingRow.PricePerCostMethod = sheathingRow.PricePerCostMethod / Units.TolInchToInternal;
                                        // The rate is per length unit, multiplied by the stock
                                        // length, the sheet count and the unit factor.
                                        priceEach = materialStockLength * sheathingRow.PricePerCostMethod * sheathingRow.NumberOfFullSheetsNeeded * Units.TolInchToInternal;
                                        sheathingRow.PricingMethod = "/Ln.Ft";
                                        break;
                                    case CostMethod.Piece:
                                        //Normalize the results to cost per length from cost length to cost per ft.
                                        sheathingRow.PricePerCostMethod = sheathingRow.PricePerCostMethod * 1000.0F / (Single)Math.Pow(Units.TolInchToInternal, 2);
                                        Single sqIn = material.SelectedInstanceMaterial.ActualDepth * material.SelectedInstanceMaterial.ActualWidth * materialStockLength / Units.TolInchToInternal;
                                        priceEach = sqIn / 1000.0F * sheathingRow.PricePerCostMethod * sheathingRow.NumberOfFullSheetsNeeded * Units.TolInchToInternal;
                                        sheathingRow.PricingMethod = "/kFt";
                                        break;
                                    case CostMethod.Board:
                                        sheathingRow.PricePerCostMethod = sheathingRow.PricePerCostMethod * 1000.0F / (Single)(Math.Pow(Units.TolInchToInternal, 2));
                                        priceEach = sheathingRow.SheathingBoardFootage / 1000.0F * sheathingRow.PricePerCostMethod * Units.TolInchToInternal;
                                        sheathingRow.PricingMethod = "/kBF";
                                        break;
                                    default:
                                        sheathingRow.PricingMethod = "Piece";
                                        break;
                                }

                                if (priceEach > 0)
                                {
                                    // The price per sheet is the total divided by the number of
                                    // sheets.
                                    sheathingRow.PriceEach = priceEach / sheathingRow.NumberOfFullSheetsNeeded;
                                    Int32 rows = 0;
                                    foreach (MemberTableData.MemberData memData in data.Item1.ContainedData)
                                    {
                                        if (memData.Material.SelectedInstanceMaterial.ID == material.SelectedInstanceMaterial.ID)
                                        {
                                            if ((consolidateMethod == ReportConsolidation.Level && sheathData.LevelName == memData.LevelName)
                                                    || (consolidateMethod == ReportConsolidation.Bundle && sheathData.BundleID == memData.BundleID)
                                                    || (consolidateMethod == ReportConsolidation.Job))
                                            {
                                                ++rows;
                                            }
                                        }
                                    }
                                    // The total price is spread over every member row of this
                                    // material in the same level, bundle or job.
                                    sheathingRow.DistributedSheathingCost = priceEach / rows;
                                }
                            }

                            table.Add(sheathingRow);
                        }
                    }
                }
            }
        }

        private List<Tuple<MemberTableData, Dictionary<String, Dictionary<String, List<SheathingInfo>>>>> AppendNonWallSheathing(Dictionary<String, Dictionary<String, List<SheathingInfo>>> bundleSheathing, List<MemberTableData> allSheathingData)
        {
            List<Tuple<MemberTableData, Dictionary<String, Dictionary<String, List<SheathingInfo>>>>> rVal = new List<Tuple<MemberTableData, Dictionary<String, Dictionary<String, List<SheathingInfo>>>>>();

            foreach (MemberTableData data in allSheathingData)
            {
                if (data.ContainedData.Count == 0)
                {
                    continue;
                }

                Tuple<MemberTableData, Dictionary<String, Dictionary<String, List<SheathingInfo>>>> newTuple = null;

                if (data.MemberType == MemberType.WallSheet)
                {
                    // Wall sheathing reuses the totals from PopulateSheathingInfo. Other sheathing
                    // types build their own totals below.
                    newTuple = new Tuple<MemberTableData, Dictionary<String, Dictionary<String, List<SheathingInfo>>>>(data, bundleSheathing);
                    rVal.Add(newTuple);
                }
                else
                {
                    newTuple = new Tuple<MemberTableData, Dictionary<String, Dictionary<String, List<SheathingInfo>>>>(data, new Dictionary<String, Dictionary<String, List<SheathingInfo>>>());
                    rVal.Add(newTuple);

                    Dictionary<String, List<SheathingInfo>> levelInfo = new Dictionary<String, List<SheathingInfo>>();
                    // Non-wall sheathing has a single outer key, "<None>". Inner keys are the
                    // bundle ID for Bundle, "<None>" for Job, or the level name for Level.
                    newTuple.Item2.Add("<None>", levelInfo);

                    foreach (MemberTableData.MemberData member in data.ContainedData)
                    {
                        String indeximizer = String.Empty;
                        switch (consolidateMethod)
                        {
                            case ReportConsolidation.Bundle:

                                indeximizer = member.BundleID;
                                break;

                            case ReportConsolidation.Job:

                                indeximizer = "<None>";
                                break;

                            case ReportConsolidation.Level:

                                indeximizer = member.LevelName;
                                break;
                        }

                        List<SheathingInfo> sheathingInfo = null;

                        if(levelInfo.ContainsKey(indeximizer))
                        {
                            sheathingInfo = levelInfo[indeximizer];
                        }
                        else
                        {
                            sheathingInfo = new List<SheathingInfo>();
                            levelInfo.Add(indeximizer, sheathingInfo);
                        }
                        
                        Boolean createNewSheathing = true;

                        InventoryCost cost = WallUtils.GetInventoryCost(member.Material, currentJob, this.CostType);
                        // Assumes every non-wall sheathing material has an inventory cost. A null
                        // cost throws here.
                        UnitBaseHandle props = Daldaren.SuiteHelpers.Costing.GetSuiteCostMethod(cost.Method);

                        CostingUnitBaseType costUnitType = props.Type;

                        foreach (SheathingInfo info in sheathingInfo)
                        {
                            // Areas merge only when the item cost, product name and costing unit
                            // type all match. Otherwise a new entry is started.
                            if (info.SheathingCost.ItemCost == cost.ItemCost && info.SheathingName == member.Material.SelectedInstanceMaterial.ProductName && info.CostingMethodType == costUnitType)
                            {
                                info.AddSheathingArea(member.MaterialArea);
                                createNewSheathing = false;
                                break;
                            }
                        }

                        if (createNewSheathing)
                        {
                            SheathingInfo sheathingAdded = new SheathingInfo(cost, member.Material.SelectedInstanceMaterial.ProductName, costUnitType, member.MaterialThickness);
                            sheathingAdded.AddSheathingArea(member.MaterialArea);
                            sheathingInfo.Add(sheathingAdded);
                        }
                    }
                }
            }

            return rVal;
        }
        #endregion

        #region XML Setup Methods

        /// <summary>
        /// Method to load settings from an XML file
        /// </summary>
        private void LoadInfoFromXML()
        {
            XMLHelper.WallMaterialXMLInfo info = XMLHelper.LoadInfoFromXML();

            if (info != null)
            {
                XMLHelper.XMLConsolidationGroup foundGroup = null;

                foreach (XMLHelper.XMLConsolidationGroup conGroup in info.PossibleXMLConsolidationGroups)
                {
                    // The scheme name comes from the report parameter and throws when the
                    // parameter is missing.
                    if (conGroup.ConsoldiationName == MaterialGrouping)
                    {
                        foundGroup = conGroup;
                        break;
                    }
                }

                if (foundGroup != null)
                {
                    LoadXMLSorting(foundGroup);
                    LoadXMLGrouping(foundGroup);
                }
                else
                {
                    throw new Exception("The accumulation scheme specified is not usable. Please verify your report settings.");
                }
            }
            else
            {
                throw new Exception("Error loading the accumulation configuration file. Please ensure you have the settings correctly configured.");
            }
        }

        /// <summary>
        /// Method to load in the sorting from the material consolidation group
        /// </summary>
        /// <param name="foundGroup">Group we want to pull the settings from</param>
        private void LoadXMLSorting(XMLHelper.XMLConsolidationGroup foundGroup)
        {
            // A sort key is added only when its direction is set. The direction text must parse as
            // a SortDirection name.
            if (foundGroup.MaterialName != null)
            {
                sortingMethods.Add(new SortingMethods(SortingMethods.SortMethod.MaterialName.ToString(), foundGroup.MaterialName.ToString(), foundGroup.MaterialNameSorting));
            }

            if (foundGroup.MaterialLength != null)
            {
                sortingMethods.Add(new SortingMethods(SortingMethods.SortMethod.MaterialLength.ToString(), foundGroup.MaterialLength.ToString(), foundGroup.MaterialLengthSorting));
            }

            if (foundGroup.MaterialDepth != null)
            {
                sortingMethods.Add(new SortingMethods(SortingMethods.SortMethod.MaterialDepth.ToString(), foundGroup.MaterialDepth.ToString(), foundGroup.MaterialDepthSorting));
            }
        }

        /// <summary>
        /// Method to load grouping from an XML file
        /// </summary>
        /// <param name="foundGroup">Material Consolidation Group we want to load from</param>
        private void LoadXMLGrouping(XMLHelper.XMLConsolidationGroup foundGroup)
        {
            // This names the takeoff settings that MbrTypeSettingsMap looks up. It must be set
            // before that map is first read.
            consolidationSettings = foundGroup.CuttingGroupSettings;

            //Iterates through all the grouping information and save off their settings.
            foreach (XMLHelper.ConsolidationGroup conGroup in foundGroup.PossibleConsolidationGroups)
            {
                materialGroupings.Add(new MaterialGroupings(conGroup, CostType));
            }
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Method to sort everything according to the list
        /// </summary>
        private void ApplySortingMethod(PickListTable table)
        {
            List<MaterialTuple> tupleSorting = new List<MaterialTuple>();

            foreach (PickListRow row in table.DataRows)
            {
                // A new ID is assigned to each row so that sorted tuples can be matched back to
                // their rows.
                row.RowID = Guid.NewGuid();
                tupleSorting.Add(new MaterialTuple(row));
            }

            tupleSorting.Sort(new MaterialTupleSorting(sortingMethods));

            Int32 curRow = 1;
            foreach (MaterialTuple tup in tupleSorting)
            {
                // The match is a linear search per tuple, so this step is quadratic in the number
                // of rows.
                foreach (PickListRow row in table.DataRows)
                {
                    if (row.RowID == tup.RowID)
                    {
                        // The sort position is padded to ten digits so that comparing it as a
                        // string gives numeric order. For example, 7 becomes "0000000007".
                        row.MaterialSorting = curRow.ToString().PadLeft(10, '0');
                        break;
                    }
                }

                ++curRow;
            }
        }
        #endregion
    }
}
