/*
 * Holds one row of production report data as named, typed values in the inherited containedFields
 * collection, with one strongly typed property per entry. The parameterless constructor registers
 * every key with a label string ID, a description string ID, a declared type and a starting value.
 * Each property getter and setter then indexes that entry by the same key and reads or writes its
 * Value. Every column exists on every row, so one object can carry plate, stud, component,
 * blocking, bracing, sheathing, fastener, holdown, strapping, portal, stud-tie, nailing-region and
 * receptacle values at once. The RowContains and WallContains flags are plain stored values that
 * nothing here ties to the other columns. The copy constructor first builds a fresh set of entries
 * through the parameterless constructor, then assigns each property from the source by reference
 * and points ThisRow at the new row.
 */
using LormeNix.Structure.Reporting.DataSets.DataSet.Interfaces;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Windows;
using Daldaren.Member;
using Daldaren.DataBinding;
using Daldaren.Wall;
using Daldaren.Receptacle;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// All the listed interfaces are served by this single object, so a reader reaching the row
    /// through any one of them reads and writes the same containedFields entries a reader through
    /// another interface sees. A value set through one view, such as a sheathing fastener field, is
    /// visible through every other view of the same row. Only this class's own properties and
    /// constructors are shown. The inherited collection is indexed by a string key and filled with
    /// DataSetInternalField objects whose Value the properties cast.
    /// </summary>
    public class ProductionRow : BaseReportingRow, IElevationViewDataRow, IBottomPlateViewDataRow, IReportOnSheathingFastenerGeneral,
                                 IReportOnFTAOMemberInfo, IReportOnHoldownInfo, IReportOnHoldownInstallDimensionInfo, IReportOnStudTieInfo, 
                                 IReportOnStudTieInstallDimensionInfo, IReportOnNailingRegionInfo, IReportOnReceptacleInfo, IReportOnReceptacleInstallDimensionInfo
    {
        #region Properties

        /// <summary>
        /// Each property in this region keeps the same shape: the getter indexes containedFields
        /// with a key equal to the property name and casts Value, and the setter writes into that
        /// entry. The key string here and the key given to Add in the parameterless constructor
        /// must stay identical; renaming one without the other leaves the property pointing at an
        /// entry that was never registered. JobName starts as string.Empty, so an unfilled row
        /// reports an empty string, not null.
        /// </summary>
        public string JobName
        {
            // A reference-type cast such as this returns null when the stored Value is null and
            // throws InvalidCastException when some other code has stored a non-string object
            // under this key. The setter beside it cannot cause either case, since it only accepts
            // a string.
            get { return (string)containedFields["JobName"].Value; }
            set { containedFields["JobName"].Value = value; }
        }

        /// <summary>
        /// BundleName starts empty and is independent of BundleUniqueID further down. Setting one
        /// leaves the other unchanged, so a row can carry a readable bundle name with an empty
        /// unique ID, or the reverse.
        /// </summary>
        public string BundleName
        {
            get { return (string)containedFields["BundleName"].Value; }
            set { containedFields["BundleName"].Value = value; }
        }

        /// <summary>
        /// MFBaseUnit and MFRefUnit are two separate string entries, each starting empty. Nothing
        /// in this class converts between them or checks that they agree, so whatever text the
        /// producer stores is reported as given.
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
        /// The entry behind CountInBundle is declared typeof(string) with an empty default, so a
        /// count has to be stored as text, for example 12 as "12". Any arithmetic on it needs a
        /// parse first. int.Parse would throw FormatException on the empty default of an unfilled
        /// row, so int.TryParse or an explicit empty check is needed.
        /// </summary>
        public string CountInBundle
        {
            get { return (string)containedFields["CountInBundle"].Value; }
            set { containedFields["CountInBundle"].Value = value; }
        }

        /// <summary>
        /// LevelName is a plain string entry starting empty. No lookup or validation happens here,
        /// so an unknown level name is stored and reported exactly as given.
        /// </summary>
        public string LevelName
        {
            get { return (string)containedFields["LevelName"].Value; }
            set { containedFields["LevelName"].Value = value; }
        }

        /// <summary>
        /// Value-type getters such as this one unbox the stored object, and in C# that requires the
        /// exact boxed type. A stored bool works. A stored null throws NullReferenceException, and
        /// any other type, even a boxed int 1, throws InvalidCastException. The constructor
        /// registers false, so a fresh row reads false.
        /// </summary>
        public bool IsWallRaked
        {
            get { return (bool)containedFields["IsWallRaked"].Value; }
            set { containedFields["IsWallRaked"].Value = value; }
        }

        /// <summary>
        /// WallName is stored as given, starting empty. It is separate from WallObj and
        /// BottomPlateWallLabel, so changing the name here updates neither the stored wall object
        /// nor the label text.
        /// </summary>
        public string WallName
        {
            get { return (string)containedFields["WallName"].Value; }
            set { containedFields["WallName"].Value = value; }
        }

        /// <summary>
        /// This sort key is a string, so any ordering done on it is textual rather than numeric.
        /// Under ordinal comparison "10" sorts before "9" because '1' is less than '9'. Code that
        /// needs numeric order must pad the text, for example "09" and "10", or parse it. The
        /// default is an empty string, which sorts before any non-empty key.
        /// </summary>
        public string PlateSortOrder
        {
            get { return (string)containedFields["PlateSortOrder"].Value; }
            set { containedFields["PlateSortOrder"].Value = value; }
        }

        /// <summary>
        /// IsFirstTopPlate and IsFirstBottomPlate are independent flags that both start false.
        /// Nothing here stops both being true, or either being true on a row whose IsTopPlate or
        /// IsBottomPlate is false, so readers must combine the flags themselves.
        /// </summary>
        public bool IsFirstTopPlate
        {
            get { return (bool)containedFields["IsFirstTopPlate"].Value; }
            set { containedFields["IsFirstTopPlate"].Value = value; }
        }

        public bool IsFirstBottomPlate
        {
            get { return (bool)containedFields["IsFirstBottomPlate"].Value; }
            set { containedFields["IsFirstBottomPlate"].Value = value; }
        }

        /// <summary>
        /// Float entries are registered with a float default, here (float)0.0, so the unboxing cast
        /// in the getter matches. Code that writes this entry directly rather than through the
        /// setter must also store a float. A boxed double such as 0.0 without the cast would make
        /// the getter throw InvalidCastException even though the number is the same.
        /// </summary>
        public float PlateLength
        {
            get { return (float)containedFields["PlateLength"].Value; }
            set { containedFields["PlateLength"].Value = value; }
        }

        public string PlateMaterialName
        {
            get { return (string)containedFields["PlateMaterialName"].Value; }
            set { containedFields["PlateMaterialName"].Value = value; }
        }

        /// <summary>
        /// The plate miter and bevel values are kept as strings, one entry per end and per kind,
        /// four in all, each starting empty. Whatever formatting the producer applied is reported
        /// unchanged, and numeric comparison needs a parse.
        /// </summary>
        public string PlateRightMiter
        {
            get { return (string)containedFields["PlateRightMiter"].Value; }
            set { containedFields["PlateRightMiter"].Value = value; }
        }

        public string PlateLeftMiter
        {
            get { return (string)containedFields["PlateLeftMiter"].Value; }
            set { containedFields["PlateLeftMiter"].Value = value; }
        }

        public string PlateRightBevel
        {
            get { return (string)containedFields["PlateRightBevel"].Value; }
            set { containedFields["PlateRightBevel"].Value = value; }
        }

        public string PlateLeftBevel
        {
            get { return (string)containedFields["PlateLeftBevel"].Value; }
            set { containedFields["PlateLeftBevel"].Value = value; }
        }

        /// <summary>
        /// IsPlateHeld is a bool starting false. It does not gate PlateHoldExtend: a row with
        /// IsPlateHeld false still returns whatever float PlateHoldExtend holds, 0 by default, so
        /// readers should check the flag before using the extend value.
        /// </summary>
        public bool IsPlateHeld
        {
            get { return (bool)containedFields["IsPlateHeld"].Value; }
            set { containedFields["IsPlateHeld"].Value = value; }
        }

        /// <summary>
        /// PlateHoldExtend is a float, default 0, and is copied by value in the copy constructor.
        /// </summary>
        public float PlateHoldExtend
        {
            get { return (float)containedFields["PlateHoldExtend"].Value; }
            set { containedFields["PlateHoldExtend"].Value = value; }
        }

        /// <summary>
        /// StudLayoutStart, PanelDiagonal and StudLength are separate float entries, each 0 on a
        /// fresh row. None is computed here from the others. PanelDiagonal, for instance, is not
        /// derived from any width or height column and holds only what was assigned.
        /// </summary>
        public float StudLayoutStart
        {
            get { return (float)containedFields["StudLayoutStart"].Value; }
            set { containedFields["StudLayoutStart"].Value = value; }
        }

        public float PanelDiagonal
        {
            get { return (float)containedFields["PanelDiagonal"].Value; }
            set { containedFields["PanelDiagonal"].Value = value; }
        }

        public float StudLength
        {
            get { return (float)containedFields["StudLength"].Value; }
            set { containedFields["StudLength"].Value = value; }
        }

        /// <summary>
        /// IsBottomPlate and IsTopPlate are stored independently and both start false. The class
        /// does not enforce that a row is at most one of these, and it does not relate them to
        /// MemberIsVertical or PartTypeEnum.
        /// </summary>
        public bool IsBottomPlate
        {
            get { return (bool)containedFields["IsBottomPlate"].Value; }
            set { containedFields["IsBottomPlate"].Value = value; }
        }

        public bool IsTopPlate
        {
            get { return (bool)containedFields["IsTopPlate"].Value; }
            set { containedFields["IsTopPlate"].Value = value; }
        }

        /// <summary>
        /// StudMaterial is free text starting empty. It is a separate entry from PlateMaterialName,
        /// ComponentCuttingMaterial and the other material columns, so each must be filled on its
        /// own.
        /// </summary>
        public string StudMaterial
        {
            get { return (string)containedFields["StudMaterial"].Value; }
            set { containedFields["StudMaterial"].Value = value; }
        }

        /// <summary>
        /// StudCount is one of the int entries registered with -1 rather than 0. An unfilled row
        /// reads -1, so code that adds StudCount across rows must skip rows still at -1. Otherwise,
        /// for example, three rows holding 4, 6 and an unset value sum to 9 instead of 10.
        /// </summary>
        public int StudCount
        {
            get { return (int)containedFields["StudCount"].Value; }
            set { containedFields["StudCount"].Value = value; }
        }

        /// <summary>
        /// StudSpacing is a float starting at 0. A reader that divides a length by it must guard
        /// against that zero default, since float division by 0 yields infinity rather than
        /// throwing.
        /// </summary>
        public float StudSpacing
        {
            get { return (float)containedFields["StudSpacing"].Value; }
            set { containedFields["StudSpacing"].Value = value; }
        }

        /// <summary>
        /// RowContainsStudInfo is a stored flag only. Setting StudCount, StudLength or any other
        /// stud column does not turn it on, and clearing it does not reset those columns, so
        /// whoever fills the row must set the flag explicitly.
        /// </summary>
        public bool RowContainsStudInfo
        {
            get { return (bool)containedFields["RowContainsStudInfo"].Value; }
            set { containedFields["RowContainsStudInfo"].Value = value; }
        }

        /// <summary>
        /// ProductionInfo is a single free-text entry starting empty. It is not built from the
        /// other columns.
        /// </summary>
        public string ProductionInfo
        {
            get { return (string)containedFields["ProductionInfo"].Value; }
            set { containedFields["ProductionInfo"].Value = value; }
        }

        /// <summary>
        /// StudTopPlateStart and StudBottomPlateStart are two float entries, both 0 until set. No
        /// relation between them is checked.
        /// </summary>
        public float StudTopPlateStart
        {
            get { return (float)containedFields["StudTopPlateStart"].Value; }
            set { containedFields["StudTopPlateStart"].Value = value; }
        }
        public float StudBottomPlateStart
        {
            get { return (float)containedFields["StudBottomPlateStart"].Value; }
            set { containedFields["StudBottomPlateStart"].Value = value; }
        }
        /// <summary>
        /// The stud bevel and miter values, left and right, follow the same string convention as
        /// the plate cuts, each starting empty and independent of the plate entries.
        /// </summary>
        public string StudLeftBevel
        {
            get { return (string)containedFields["StudLeftBevel"].Value; }
            set { containedFields["StudLeftBevel"].Value = value; }
        }
        public string StudRightBevel
        {
            get { return (string)containedFields["StudRightBevel"].Value; }
            set { containedFields["StudRightBevel"].Value = value; }
        }
        public string StudLeftMiter
        {
            get { return (string)containedFields["StudLeftMiter"].Value; }
            set { containedFields["StudLeftMiter"].Value = value; }
        }
        public string StudRightMiter
        {
            get { return (string)containedFields["StudRightMiter"].Value; }
            set { containedFields["StudRightMiter"].Value = value; }
        }

        /// <summary>
        /// Unlike PlateSortOrder, a string, and SheathingSortOrder, an int defaulting to -1, this
        /// sort key is a float defaulting to 0. Ordering by it is numeric and allows fractional
        /// keys: 2.5 sorts between 2 and 3.
        /// </summary>
        public float StudSortOrder
        {
            get { return (float)containedFields["StudSortOrder"].Value; }
            set { containedFields["StudSortOrder"].Value = value; }
        }

        /// <summary>
        /// WallContainsComponents describes the wall the row belongs to, while
        /// RowContainsComponentInfo further down describes this row. The two are set separately and
        /// neither implies the other, so a row can belong to a wall that has components yet carry
        /// no component columns itself.
        /// </summary>
        public bool WallContainsComponents
        {
            get { return (bool)containedFields["WallContainsComponents"].Value; }
            set { containedFields["WallContainsComponents"].Value = value; }
        }

        /// <summary>
        /// ComponentName starts empty. Although its label string ID differs from its key, the key
        /// used here and in the constructor is ComponentName, which is what callers index by.
        /// </summary>
        public string ComponentName
        {
            get { return (string)containedFields["ComponentName"].Value; }
            set { containedFields["ComponentName"].Value = value; }
        }

        /// <summary>
        /// ComponentStart and ComponentEnd are independent floats, both 0 by default. Nothing
        /// requires start to be less than end, so a width computed as ComponentEnd minus
        /// ComponentStart can come out negative or, on an unfilled row, 0.
        /// </summary>
        public float ComponentStart
        {
            get { return (float)containedFields["ComponentStart"].Value; }
            set { containedFields["ComponentStart"].Value = value; }
        }

        public float ComponentEnd
        {
            get { return (float)containedFields["ComponentEnd"].Value; }
            set { containedFields["ComponentEnd"].Value = value; }
        }

        /// <summary>
        /// ComponentUpDown is stored as text starting empty, not as a bool or enum, so readers must
        /// compare strings to tell the cases apart.
        /// </summary>
        public string ComponentUpDown
        {
            get { return (string)containedFields["ComponentUpDown"].Value; }
            set { containedFields["ComponentUpDown"].Value = value; }
        }

        /// <summary>
        /// RowContainsComponentInfo starts false and is the row-level marker for component data.
        /// Readers that pull component columns from rows where it is false get the registered
        /// defaults: empty strings, 0 floats and -1 trimmer IDs.
        /// </summary>
        public bool RowContainsComponentInfo
        {
            get { return (bool)containedFields["RowContainsComponentInfo"].Value; }
            set { containedFields["RowContainsComponentInfo"].Value = value; }
        }

        /// <summary>
        /// ComponentVerticalOffset is a float, 0 until set, registered under a label string ID
        /// distinct from the key. The key is what this property and the copy constructor use.
        /// </summary>
        public float ComponentVerticalOffset
        {
            get { return (float)containedFields["ComponentVerticalOffset"].Value; }
            set { containedFields["ComponentVerticalOffset"].Value = value; }
        }

        /// <summary>
        /// The component cutting name and material are separate string entries, both starting
        /// empty.
        /// </summary>
        public string ComponentCuttingPieceName
        {
            get { return (string)containedFields["ComponentCuttingPieceName"].Value; }
            set { containedFields["ComponentCuttingPieceName"].Value = value; }
        }

        public string ComponentCuttingMaterial
        {
            get { return (string)containedFields["ComponentCuttingMaterial"].Value; }
            set { containedFields["ComponentCuttingMaterial"].Value = value; }
        }

        /// <summary>
        /// ComponentCuttingFlat is a bool defaulting to false. It is stored independently of the
        /// component bevel and miter strings that follow.
        /// </summary>
        public bool ComponentCuttingFlat
        {
            get { return (bool)containedFields["ComponentCuttingFlat"].Value; }
            set { containedFields["ComponentCuttingFlat"].Value = value; }
        }

        public string ComponentLeftBevel
        {
            get { return (string)containedFields["ComponentLeftBevel"].Value; }
            set { containedFields["ComponentLeftBevel"].Value = value; }
        }
        public string ComponentRightBevel
        {
            get { return (string)containedFields["ComponentRightBevel"].Value; }
            set { containedFields["ComponentRightBevel"].Value = value; }
        }
        public string ComponentLeftMiter
        {
            get { return (string)containedFields["ComponentLeftMiter"].Value; }
            set { containedFields["ComponentLeftMiter"].Value = value; }
        }
        public string ComponentRightMiter
        {
            get { return (string)containedFields["ComponentRightMiter"].Value; }
            set { containedFields["ComponentRightMiter"].Value = value; }
        }

        /// <summary>
        /// The three non-flush cripple values are separate floats, each 0 by default. Zero on an
        /// unfilled row cannot be told apart from a real value of zero without checking
        /// RowContainsComponentInfo.
        /// </summary>
        public float ComponentNonFlushHeaderCripple
        {
            get { return (float)containedFields["ComponentNonFlushHeaderCripple"].Value; }
            set { containedFields["ComponentNonFlushHeaderCripple"].Value = value; }
        }

        public float ComponentNonFlushFillerCripple
        {
            get { return (float)containedFields["ComponentNonFlushFillerCripple"].Value; }
            set { containedFields["ComponentNonFlushFillerCripple"].Value = value; }
        }

        public float ComponentNonFlushSillCripple
        {
            get { return (float)containedFields["ComponentNonFlushSillCripple"].Value; }
            set { containedFields["ComponentNonFlushSillCripple"].Value = value; }
        }

        /// <summary>
        /// ComponentCuttingLength is stored as given and not derived from ComponentStart and
        /// ComponentEnd. A component from 10 to 46 keeps whatever cutting length was assigned, 0 if
        /// none, rather than 36.
        /// </summary>
        public float ComponentCuttingLength
        {
            get { return (float)containedFields["ComponentCuttingLength"].Value; }
            set { containedFields["ComponentCuttingLength"].Value = value; }
        }

        /// <summary>
        /// Opening width, height and header height are three independent floats starting at 0, with
        /// no consistency check between them.
        /// </summary>
        public float ComponentOpeningWidth
        {
            get { return (float)containedFields["ComponentOpeningWidth"].Value; }
            set { containedFields["ComponentOpeningWidth"].Value = value; }
        }

        public float ComponentOpeningHeight
        {
            get { return (float)containedFields["ComponentOpeningHeight"].Value; }
            set { containedFields["ComponentOpeningHeight"].Value = value; }
        }

        public float ComponentOpeningHeaderHeight
        {
            get { return (float)containedFields["ComponentOpeningHeaderHeight"].Value; }
            set { containedFields["ComponentOpeningHeaderHeight"].Value = value; }
        }

        /// <summary>
        /// Both trimmer IDs are ints registered with -1, so an opening with no trimmer recorded on
        /// a side reads -1. Lookups that treat the value as an index or key must handle -1 before
        /// use.
        /// </summary>
        public int ComponentTrimmerLeftID
        {
            get { return (int)containedFields["ComponentTrimmerLeftID"].Value; }
            set { containedFields["ComponentTrimmerLeftID"].Value = value; }
        }

        public int ComponentTrimmerRightID
        {
            get { return (int)containedFields["ComponentTrimmerRightID"].Value; }
            set { containedFields["ComponentTrimmerRightID"].Value = value; }
        }

        /// <summary>
        /// WallContainsBlocking is a wall-level bool starting false, separate from
        /// RowContainsBlockingInfo on the row.
        /// </summary>
        public bool WallContainsBlocking
        {
            get { return (bool)containedFields["WallContainsBlocking"].Value; }
            set { containedFields["WallContainsBlocking"].Value = value; }
        }

        /// <summary>
        /// The blocking start and end coordinates are four separate floats, all 0 on a fresh row.
        /// No ordering between start and end is enforced, and BlockingCuttingLength is not computed
        /// from them.
        /// </summary>
        public float BlockingStartX
        {
            get { return (float)containedFields["BlockingStartX"].Value; }
            set { containedFields["BlockingStartX"].Value = value; }
        }

        public float BlockingStartY
        {
            get { return (float)containedFields["BlockingStartY"].Value; }
            set { containedFields["BlockingStartY"].Value = value; }
        }

        /// <summary>
        /// BlockingIsFirstBay and BlockingIsLastBay are independent bools. Both can be true at
        /// once, as a single bay run would need, and both start false.
        /// </summary>
        public bool BlockingIsFirstBay
        {
            get { return (bool)containedFields["BlockingIsFirstBay"].Value; }
            set { containedFields["BlockingIsFirstBay"].Value = value; }
        }

        public float BlockingEndX
        {
            get { return (float)containedFields["BlockingEndX"].Value; }
            set { containedFields["BlockingEndX"].Value = value; }
        }

        public float BlockingEndY
        {
            get { return (float)containedFields["BlockingEndY"].Value; }
            set { containedFields["BlockingEndY"].Value = value; }
        }

        public bool BlockingIsLastBay
        {
            get { return (bool)containedFields["BlockingIsLastBay"].Value; }
            set { containedFields["BlockingIsLastBay"].Value = value; }
        }

        /// <summary>
        /// BlockingStaggerDistance is a float starting at 0.
        /// </summary>
        public float BlockingStaggerDistance
        {
            get { return (float)containedFields["BlockingStaggerDistance"].Value; }
            set { containedFields["BlockingStaggerDistance"].Value = value; }
        }

        /// <summary>
        /// BlockingPlies defaults to -1, unlike HoldownAdjacentStudPlies and
        /// HoldownOppositeStudPlies, which default to 0. A check like BlockingPlies &gt; 0 treats
        /// unset and zero alike, while BlockingPlies != 0 would wrongly count the -1 default as
        /// plies present.
        /// </summary>
        public int BlockingPlies
        {
            get { return (int)containedFields["BlockingPlies"].Value; }
            set { containedFields["BlockingPlies"].Value = value; }
        }

        /// <summary>
        /// BlockingLetIn and BlockingNoBlockThroughCripple are separate bool entries, both false
        /// until assigned.
        /// </summary>
        public bool BlockingLetIn
        {
            get { return (bool)containedFields["BlockingLetIn"].Value; }
            set { containedFields["BlockingLetIn"].Value = value; }
        }

        public bool BlockingNoBlockThroughCripple
        {
            get { return (bool)containedFields["BlockingNoBlockThroughCripple"].Value; }
            set { containedFields["BlockingNoBlockThroughCripple"].Value = value; }
        }

        /// <summary>
        /// BlockingCuttingMaterial is a string starting empty. BlockingCuttingLength is a float
        /// starting at 0, and neither is checked against the blocking coordinates.
        /// </summary>
        public string BlockingCuttingMaterial
        {
            get { return (string)containedFields["BlockingCuttingMaterial"].Value; }
            set { containedFields["BlockingCuttingMaterial"].Value = value; }
        }

        public float BlockingCuttingLength
        {
            get { return (float)containedFields["BlockingCuttingLength"].Value; }
            set { containedFields["BlockingCuttingLength"].Value = value; }
        }
        
        /// <summary>
        /// The four blocking cut strings follow the same left and right, bevel and miter layout as
        /// the plate, stud and component cuts, each starting empty.
        /// </summary>
        public string BlockingCuttingLeftBevel
        {
            get { return (string)containedFields["BlockingCuttingLeftBevel"].Value; }
            set { containedFields["BlockingCuttingLeftBevel"].Value = value; }
        }
        public string BlockingCuttingRightBevel
        {
            get { return (string)containedFields["BlockingCuttingRightBevel"].Value; }
            set { containedFields["BlockingCuttingRightBevel"].Value = value; }
        }
        public string BlockingCuttingLeftMiter
        {
            get { return (string)containedFields["BlockingCuttingLeftMiter"].Value; }
            set { containedFields["BlockingCuttingLeftMiter"].Value = value; }
        }
        public string BlockingCuttingRightMiter
        {
            get { return (string)containedFields["BlockingCuttingRightMiter"].Value; }
            set { containedFields["BlockingCuttingRightMiter"].Value = value; }
        }

        /// <summary>
        /// BlockingRow is an int defaulting to -1, so row numbers assigned from 0 upward stay
        /// distinguishable from an unset row.
        /// </summary>
        public int BlockingRow
        {
            get { return (int)containedFields["BlockingRow"].Value; }                   
            set { containedFields["BlockingRow"].Value = value; }
        }

        /// <summary>
        /// BlockingJustification is stored as text starting empty.
        /// </summary>
        public string BlockingJustification
        {
            get { return (string)containedFields["BlockingJustification"].Value; }                   
            set { containedFields["BlockingJustification"].Value = value; }
        }

        /// <summary>
        /// RowContainsBlockingInfo starts false and must be set explicitly. Filling blocking
        /// columns alone does not change it.
        /// </summary>
        public bool RowContainsBlockingInfo
        {
            get { return (bool)containedFields["RowContainsBlockingInfo"].Value; }
            set { containedFields["RowContainsBlockingInfo"].Value = value; }
        }

        /// <summary>
        /// WallContainsStripBracing and RowContainsStripBracingInfo are separate bools with the
        /// same wall-level versus row-level split as the other sections.
        /// </summary>
        public bool WallContainsStripBracing
        {
            get { return (bool)containedFields["WallContainsStripBracing"].Value;}                 
            set { containedFields["WallContainsStripBracing"].Value = value; }
        }

        public bool RowContainsStripBracingInfo
        {
            get { return (bool)containedFields["RowContainsStripBracingInfo"].Value; }
            set { containedFields["RowContainsStripBracingInfo"].Value = value; }
        }

        /// <summary>
        /// StripBracingType and StripBracingMaterial are strings starting empty.
        /// </summary>
        public string StripBracingType
        {
            get { return (string)containedFields["StripBracingType"].Value; }                  
            set { containedFields["StripBracingType"].Value = value; }
        }

        public string StripBracingMaterial
        {
            get { return (string)containedFields["StripBracingMaterial"].Value; }                   
            set { containedFields["StripBracingMaterial"].Value = value; }
        }

        /// <summary>
        /// StripBracingLength is stored, not derived. A brace from (0, 0) to (3, 4) keeps whatever
        /// length was assigned, 0 if none, rather than 5, so the producer must set the length and
        /// the coordinates consistently.
        /// </summary>
        public float StripBracingLength
        {
            get { return (float)containedFields["StripBracingLength"].Value; }                  
            set { containedFields["StripBracingLength"].Value = value; }
        }

        /// <summary>
        /// The strip bracing start and end coordinates are four independent floats starting at 0.
        /// </summary>
        public float StripBracingStartX
        {
            get { return (float)containedFields["StripBracingStartX"].Value; }                  
            set { containedFields["StripBracingStartX"].Value = value; }
        }

        public float StripBracingStartY
        {
            get { return (float)containedFields["StripBracingStartY"].Value; }                  
            set { containedFields["StripBracingStartY"].Value = value; }
        }

        public float StripBracingEndX
        {
            get { return (float)containedFields["StripBracingEndX"].Value; }                    
            set { containedFields["StripBracingEndX"].Value = value; }
        }

        public float StripBracingEndY
        {
            get { return (float)containedFields["StripBracingEndY"].Value; }                 
            set { containedFields["StripBracingEndY"].Value = value; }
        }

        /// <summary>
        /// StripBracingLetIn is a bool starting false, stored separately from BlockingLetIn.
        /// </summary>
        public bool StripBracingLetIn
        {
            get { return (bool)containedFields["StripBracingLetIn"].Value; }                    
            set { containedFields["StripBracingLetIn"].Value = value; }
        }

        /// <summary>
        /// WallContainsSheathing is the wall-level sheathing marker, starting false and independent
        /// of RowContainsSheathingInfo.
        /// </summary>
        public bool WallContainsSheathing
        {
            get { return (bool)containedFields["WallContainsSheathing"].Value; }                        
            set { containedFields["WallContainsSheathing"].Value = value; }
        }

        public bool RowContainsSheathingInfo
        {
            get { return (bool)containedFields["RowContainsSheathingInfo"].Value; }
            set { containedFields["RowContainsSheathingInfo"].Value = value; }
        }

        /// <summary>
        /// SheathingStartModifier and SheathingEndModifier are free-text entries, both starting
        /// empty. They are separate from the float start and end distances.
        /// </summary>
        public string SheathingStartModifier
        {
            get { return (string)containedFields["SheathingStartModifier"].Value; }
            set { containedFields["SheathingStartModifier"].Value = value; }
        }

        /// <summary>
        /// SheathingLayer is an int defaulting to -1, whereas FastenerGeneral_Layer is a string.
        /// Matching a fastener row to a sheathing layer therefore needs a conversion, for example
        /// layer 2 against the text "2".
        /// </summary>
        public int SheathingLayer
        {
            get { return (int)containedFields["SheathingLayer"].Value; }
            set { containedFields["SheathingLayer"].Value = value; }
        }

        /// <summary>
        /// SheathingType and SheathingMaterial are separate string entries starting empty.
        /// </summary>
        public string SheathingType
        {
            get { return (string)containedFields["SheathingType"].Value; }
            set { containedFields["SheathingType"].Value = value; }
        }

        /// <summary>
        /// SheathingWidth and SheathingHeight are floats starting at 0. Nothing here derives an
        /// area or board footage from them.
        /// </summary>
        public float SheathingWidth
        {
            get { return (float)containedFields["SheathingWidth"].Value; }
            set { containedFields["SheathingWidth"].Value = value; }
        }

        public float SheathingHeight
        {
            get { return (float)containedFields["SheathingHeight"].Value; }
            set { containedFields["SheathingHeight"].Value = value; }
        }

        public string SheathingMaterial
        {
            get { return (string)containedFields["SheathingMaterial"].Value; }
            set { containedFields["SheathingMaterial"].Value = value; }
        }

        public string SheathingEndModifier
        {
            get { return (string)containedFields["SheathingEndModifier"].Value; }
            set { containedFields["SheathingEndModifier"].Value = value; }
        }

        /// <summary>
        /// SheathingStartDistance and SheathingEndDistance are independent floats, 0 by default,
        /// with no check that the end exceeds the start.
        /// </summary>
        public float SheathingStartDistance
        {
            get { return (float)containedFields["SheathingStartDistance"].Value; }
            set { containedFields["SheathingStartDistance"].Value = value; }
        }

        public float SheathingEndDistance
        {
            get { return (float)containedFields["SheathingEndDistance"].Value; }
            set { containedFields["SheathingEndDistance"].Value = value; }
        }

        /// <summary>
        /// SheathingSortOrder is an int defaulting to -1, so unfilled rows sort ahead of any row
        /// numbered from 0 when ordered ascending.
        /// </summary>
        public int SheathingSortOrder
        {
            get { return (int)containedFields["SheathingSortOrder"].Value; }
            set { containedFields["SheathingSortOrder"].Value = value; }
        }

        /// <summary>
        /// The overlap is held twice, as a float distance and as a separate string. Setting one
        /// leaves the other unchanged, so both must be filled if readers use both.
        /// </summary>
        public float SheathingOverlapDistance
        {
            get { return (float)containedFields["SheathingOverlapDistance"].Value; }
            set { containedFields["SheathingOverlapDistance"].Value = value; }
        }

        public string SheathingOverlapString
        {
            get { return (string)containedFields["SheathingOverlapString"].Value; }
            set { containedFields["SheathingOverlapString"].Value = value; }
        }

        /// <summary>
        /// BottomPoints starts as an empty Point array, not null, so Length is 0 on an unfilled
        /// row. The copy constructor assigns the array reference, so a copy and its source share
        /// the same array, and writing an element through either row changes both.
        /// </summary>
        public Point[] BottomPoints
        {
            get { return (Point[])containedFields["BottomPoints"].Value; }
            set { containedFields["BottomPoints"].Value = value; }
        }

        /// <summary>
        /// IsTopPlateConnected and IsBottomPlateConnected are independent bools starting false.
        /// They are stored apart from IsTopPlate and IsBottomPlate.
        /// </summary>
        public bool IsTopPlateConnected
        {
            get { return (bool)containedFields["IsTopPlateConnected"].Value; }
            set { containedFields["IsTopPlateConnected"].Value = value; }
        }

        public bool IsBottomPlateConnected
        {
            get { return (bool)containedFields["IsBottomPlateConnected"].Value; }
            set { containedFields["IsBottomPlateConnected"].Value = value; }
        }

        /// <summary>
        /// PartTypeEnum is typed object, so its getter returns Value with no cast, and any object
        /// can be stored. Callers must test the runtime type before casting. The constructor
        /// registers MemberType.TRUSS_WEB, so an unfilled row reports that member rather than null.
        /// </summary>
        public object PartTypeEnum
        {
            get { return containedFields["PartTypeEnum"].Value; }
            set { containedFields["PartTypeEnum"].Value = value; }
        }

        /// <summary>
        /// BottomPlateWallLabel is a string starting empty, kept separate from PartLabel and
        /// WallName.
        /// </summary>
        public string BottomPlateWallLabel
        {
            get { return (string)containedFields["BottomPlateWallLabel"].Value; }
            set { containedFields["BottomPlateWallLabel"].Value = value; }
        }

        /// <summary>
        /// Point is a value type, so this getter unboxes. It needs a boxed Point in the entry and
        /// throws if the entry holds null or another type. Reading it yields a copy, and changing X
        /// on the returned value does not change the row until it is assigned back.
        /// </summary>
        public Point BottomPlateWallLabelLocation
        {
            get { return (Point)containedFields["BottomPlateWallLabelLocation"].Value; }
            set { containedFields["BottomPlateWallLabelLocation"].Value = value; }
        }
        /// <summary>
        /// MemberIsVertical is a bool starting false. It is not derived from PartTypeEnum or any
        /// coordinate column.
        /// </summary>
        public bool MemberIsVertical
        {
            get { return (bool)containedFields["MemberIsVertical"].Value; }
            set { containedFields["MemberIsVertical"].Value = value; }
        }

        /// <summary>
        /// ThisRow holds a reference to the row itself. It is registered with this in the
        /// parameterless constructor and reassigned to the new object in the copy constructor, so a
        /// value read from it is the object it was read from, exposed through the same key lookup
        /// as any other column.
        /// </summary>
        public  IDataRow ThisRow
        {
            get { return (IDataRow) containedFields["ThisRow"].Value; }
            set { containedFields["ThisRow"].Value = value; }
        }

        /// <summary>
        /// WallObj and Portal are object-typed entries registered with string.Empty, not null. A
        /// reader that checks for null to detect an unset value will see an empty string instead
        /// and must test the runtime type before casting to anything else.
        /// </summary>
        public object WallObj
        {
            get { return containedFields["WallObj"].Value; }
            set { containedFields["WallObj"].Value = value; }
        }

        public object Portal
        {
            get { return containedFields["Portal"].Value; }
            set { containedFields["Portal"].Value = value; }
        }

        /// <summary>
        /// ElevationPoints, LabelLineSegment and LabelLocation are Point arrays that each start as
        /// a new empty array per row. Like BottomPoints, they are shared by reference with any row
        /// made by the copy constructor.
        /// </summary>
        public Point[] ElevationPoints
        {
            get { return (Point[])containedFields["ElevationPoints"].Value; }
            set { containedFields["ElevationPoints"].Value = value; }
        }

        public Point[] LabelLineSegment
        {
            get { return (Point[])containedFields["LabelLineSegment"].Value; }
            set { containedFields["LabelLineSegment"].Value = value; }
        }

        public Point[] LabelLocation
        {
            get { return (Point[])containedFields["LabelLocation"].Value; }
            set { containedFields["LabelLocation"].Value = value; }
        }

        /// <summary>
        /// SheathingSheetFull is a bool starting false, stored independently of SheathingWidth and
        /// SheathingHeight.
        /// </summary>
        public bool SheathingSheetFull
        {
            get { return (bool)containedFields["SheathingSheetFull"].Value; }
            set { containedFields["SheathingSheetFull"].Value = value; }
        }

        /// <summary>
        /// PartLabel is free text starting empty. It is distinct from PortalLabel and
        /// NailingRegionLabel, which sit in their own entries.
        /// </summary>
        public string PartLabel
        {
            get { return (string)containedFields["PartLabel"].Value; }
            set { containedFields["PartLabel"].Value = value; }
        }

        /// <summary>
        /// WallHeight is registered with 0f, the same float zero other entries write as (float)0.0,
        /// so the unboxing cast here matches.
        /// </summary>
        public float WallHeight
        {
            get { return (float)containedFields["WallHeight"].Value; }
            set { containedFields["WallHeight"].Value = value; }
        }

        /// <summary>
        /// WallContainsStackedOpenings is a wall-level bool starting false.
        /// </summary>
        public bool WallContainsStackedOpenings
        {
            get { return (bool)containedFields["WallContainsStackedOpenings"].Value; }
            set { containedFields["WallContainsStackedOpenings"].Value = value; }
        }

        /// <summary>
        /// MeasureCrippleFrom is typed object and returned without a cast. Its registered default
        /// is FirstCrippleDimensionFrom.OPENING_WIDTH_PLUMB, so an unfilled row reports that
        /// member, and callers cast it back to that enum type after checking the runtime type.
        /// </summary>
        public object MeasureCrippleFrom
        {
            get { return containedFields["MeasureCrippleFrom"].Value; }
            set { containedFields["MeasureCrippleFrom"].Value = value; }
        }

        /// <summary>
        /// The three board footage figures are independent floats, each 0 by default. None is
        /// computed from lengths or sheathing sizes here, so they hold only what the producer
        /// assigned.
        /// </summary>
        public float BoardFootageSheathing
        {
            get { return (float)containedFields["BoardFootageSheathing"].Value; }
            set { containedFields["BoardFootageSheathing"].Value = value; }
        }

        public float BoardFootageActualLength
        {
            get { return (float)containedFields["BoardFootageActualLength"].Value; }
            set { containedFields["BoardFootageActualLength"].Value = value; }
        }

        public float BoardFootage
        {
            get { return (float)containedFields["BoardFootage"].Value; }
            set { containedFields["BoardFootage"].Value = value; }
        }

        /// <summary>
        /// IsElevationHatched is a bool starting false.
        /// </summary>
        public bool IsElevationHatched
        {
            get { return (bool)containedFields["IsElevationHatched"].Value; }
            set { containedFields["IsElevationHatched"].Value = value; }
        }

        /// <summary>
        /// PanelUniqueID and BundleUniqueID are strings starting empty. Nothing here guarantees
        /// uniqueness; the values are stored as given.
        /// </summary>
        public string PanelUniqueID
        {
            get { return (string)containedFields["PanelUniqueID"].Value; }
            set { containedFields["PanelUniqueID"].Value = value; }
        }
        public string BundleUniqueID 
        {
            get { return (string)containedFields["BundleUniqueID"].Value;}
            set { containedFields["BundleUniqueID"].Value = value; }
        }

        /// <summary>
        /// TopPlateTrenchDepth and BotPlateTrenchDepth are separate floats, both 0 on a fresh row.
        /// </summary>
        public float TopPlateTrenchDepth
        {
            get { return (float)containedFields["TopPlateTrenchDepth"].Value; }
            set { containedFields["TopPlateTrenchDepth"].Value = value; }
        }

        public float BotPlateTrenchDepth
        {
            get { return (float)containedFields["BotPlateTrenchDepth"].Value; }
            set { containedFields["BotPlateTrenchDepth"].Value = value; }
        }

        /// <summary>
        /// Weight is a single float entry starting at 0 and is not summed from other columns.
        /// </summary>
        public float Weight
        {
            get { return (float)containedFields["Weight"].Value; }
            set { containedFields["Weight"].Value = value; }
        }

        /// <summary>
        /// The FastenerGeneral_ entries form one group flagged by
        /// RowContainsSheathingFastenerGeneralInfo. The key keeps the underscore exactly as
        /// written, so any code indexing containedFields directly must use the same spelling.
        /// </summary>
        public string FastenerGeneral_MaterialName
        {
            get { return (string)containedFields["FastenerGeneral_MaterialName"].Value; }
            set { containedFields["FastenerGeneral_MaterialName"].Value = value; }
        }

        /// <summary>
        /// FastenerGeneral_IsLooseFasteners is a bool starting false.
        /// </summary>
        public bool FastenerGeneral_IsLooseFasteners
        {
            get { return (bool)containedFields["FastenerGeneral_IsLooseFasteners"].Value; }
            set { containedFields["FastenerGeneral_IsLooseFasteners"].Value = value; }
        }

        public string FastenerGeneral_Layer
        {
            get { return (string)containedFields["FastenerGeneral_Layer"].Value; }
            set { containedFields["FastenerGeneral_Layer"].Value = value; }
        }

        /// <summary>
        /// Field spacing and edge spacing are separate floats starting at 0. A reader dividing a
        /// length by either must guard the zero default.
        /// </summary>
        public float FastenerGeneral_FieldSpacing
        {
            get { return (float)containedFields["FastenerGeneral_FieldSpacing"].Value; }
            set { containedFields["FastenerGeneral_FieldSpacing"].Value = value; }
        }

        public float FastenerGeneral_EdgeSpacing
        {
            get { return (float)containedFields["FastenerGeneral_EdgeSpacing"].Value; }
            set { containedFields["FastenerGeneral_EdgeSpacing"].Value = value; }
        }

        /// <summary>
        /// FastenerGeneral_PerimeterRows is stored as a string, while NailingRegionFieldRows is an
        /// int. A numeric comparison between the two needs a parse.
        /// </summary>
        public string FastenerGeneral_PerimeterRows
        {
            get { return (string)containedFields["FastenerGeneral_PerimeterRows"].Value; }
            set { containedFields["FastenerGeneral_PerimeterRows"].Value = value; }
        }

        /// <summary>
        /// FastenerGeneral_EndGap is a float starting at 0.
        /// </summary>
        public float FastenerGeneral_EndGap
        {
            get { return (float)containedFields["FastenerGeneral_EndGap"].Value; }
            set { containedFields["FastenerGeneral_EndGap"].Value = value; }
        }

        /// <summary>
        /// FastenerGeneral_ZoneName is free text starting empty, separate from NailingRegionName.
        /// </summary>
        public string FastenerGeneral_ZoneName
        {
            get { return (string)containedFields["FastenerGeneral_ZoneName"].Value; ; }
            set { containedFields["FastenerGeneral_ZoneName"].Value = value; }
        }

        /// <summary>
        /// RowContainsSheathingFastenerGeneralInfo starts false and is not set by writing any
        /// FastenerGeneral_ column.
        /// </summary>
        public bool RowContainsSheathingFastenerGeneralInfo
        {
            get { return (bool)containedFields["RowContainsSheathingFastenerGeneralInfo"].Value; }
            set { containedFields["RowContainsSheathingFastenerGeneralInfo"].Value = value; }
        }

        /// <summary>
        /// CompUniqueNum defaults to -1, so an unset component number is negative while assigned
        /// numbers can start at 0.
        /// </summary>
        public int CompUniqueNum
        {
            get { return (int)containedFields["CompUniqueNum"].Value; }
            set { containedFields["CompUniqueNum"].Value = value; }
        }

        /// <summary>
        /// ComponentTypeID is a string starting empty, independent of ComponentName.
        /// </summary>
        public string ComponentTypeID
        {
            get { return (string)containedFields["ComponentTypeID"].Value; }
            set { containedFields["ComponentTypeID"].Value = value; }
        }

        #region Holdown specific columns

        /// <summary>
        /// IsHoldown is the holdown row marker, a bool starting false. As with the other flags,
        /// filling holdown columns does not set it.
        /// </summary>
        public bool IsHoldown
        {
            get { return (bool)containedFields["IsHoldown"].Value; }
            set { containedFields["IsHoldown"].Value = value; }
        }

        /// <summary>
        /// HoldownMaterial and HoldownLocation are strings starting empty. HoldownMirrored is a
        /// separate bool starting false.
        /// </summary>
        public string HoldownMaterial
        {
            get { return (string)containedFields["HoldownMaterial"].Value; }
            set { containedFields["HoldownMaterial"].Value= value; }
        }

        public bool HoldownMirrored
        {
            get { return (bool)containedFields["HoldownMirrored"].Value; }
            set { containedFields["HoldownMirrored"].Value = value; }
        }

        public string HoldownLocation
        {
            get { return (string)containedFields["HoldownLocation"].Value; }
            set { containedFields["HoldownLocation"].Value = value ; }
        }

        /// <summary>
        /// HoldownVerticalOffset and HoldownMinimumClearance are floats registered with 0.0f.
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
        /// HoldownPlaceAdjacentStuds and HoldownPlaceOppositeStuds are bools starting false. They
        /// do not gate the ply counts, which keep their own values either way.
        /// </summary>
        public bool HoldownPlaceAdjacentStuds
        {
            get { return (bool)containedFields["HoldownPlaceAdjacentStuds"].Value; }
            set { containedFields["HoldownPlaceAdjacentStuds"].Value = value; }
        }

        /// <summary>
        /// HoldownAdjacentStudPlies and HoldownOppositeStudPlies are ints defaulting to 0, not -1
        /// as BlockingPlies does. Here an unset count and a real zero read the same.
        /// </summary>
        public int HoldownAdjacentStudPlies
        {
            get { return (int)containedFields["HoldownAdjacentStudPlies"].Value; }
            set { containedFields["HoldownAdjacentStudPlies"].Value = value; }
        }

        /// <summary>
        /// HoldownAdjacentStudMaterial is a string starting empty. There is no matching
        /// opposite-stud material entry.
        /// </summary>
        public string HoldownAdjacentStudMaterial
        {
            get { return (string)containedFields["HoldownAdjacentStudMaterial"].Value; }
            set { containedFields["HoldownAdjacentStudMaterial"].Value = value; }
        }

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
        /// HoldownInstallDimension is a float starting at 0.
        /// </summary>
        public float HoldownInstallDimension
        {
            get { return (float)containedFields["HoldownInstallDimension"].Value; }
            set { containedFields["HoldownInstallDimension"].Value = value; }
        }
        #endregion

        #region Strapping specific columns
        /// <summary>
        /// Every strapping entry is a string starting empty, so models, placement and fabrication
        /// types are compared as text rather than as enum values.
        /// </summary>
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

        /// <summary>
        /// ShearCavityDirection is stored as text starting empty.
        /// </summary>
        public string ShearCavityDirection
        {
            get { return (string)containedFields["ShearCavityDirection"].Value; }
            set { containedFields["ShearCavityDirection"].Value = value; }
        }

        #endregion

        #region Portal specific columns
        /// <summary>
        /// The portal columns are strings and floats describing the portal as reported values. They
        /// are separate from the object-typed Portal entry, so changing the stored Portal object
        /// does not refresh any of these.
        /// </summary>
        public string PortalFabricationType
        {
            get { return (string)containedFields["PortalFabricationType"].Value; }
            set { containedFields["PortalFabricationType"].Value = value; }
        }

        /// <summary>
        /// PortalWallSide is a string starting empty, separate from ReceptacleWallSide.
        /// </summary>
        public string PortalWallSide
        {
            get { return (string)containedFields["PortalWallSide"].Value; }
            set { containedFields["PortalWallSide"].Value = value; }
        }

        /// <summary>
        /// The left and right portal columns mirror each other one for one, so a new left-side
        /// column needs a matching right-side entry, property and copy line if both sides are to
        /// stay symmetric.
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
        /// Post plies are floats here, unlike the int ply counts elsewhere. A count of 2 is stored
        /// as 2f, and writing a boxed int directly into the entry would make this getter throw
        /// InvalidCastException.
        /// </summary>
        public float PortalLeftPostPlies
        {
            get { return (float)containedFields["PortalLeftPostPlies"].Value; }
            set { containedFields["PortalLeftPostPlies"].Value = value; }
        }

        /// <summary>
        /// The beam pocket template names are strings starting empty.
        /// </summary>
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

        /// <summary>
        /// PortalRightComponent and its placement type follow the same string layout as the left
        /// side.
        /// </summary>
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
        /// PortalRightPostPlies is a float registered with 0.0f, like its left counterpart.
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

        /// <summary>
        /// PortalHeaderMaterial is a string. PortalHeaderMaterialPly and PortalHeaderHeight are
        /// floats starting at 0.
        /// </summary>
        public string PortalHeaderMaterial
        {
            get { return (string)containedFields["PortalHeaderMaterial"].Value; }
            set { containedFields["PortalHeaderMaterial"].Value = value; }
        }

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
        /// PortalLabel is free text starting empty, kept apart from PartLabel.
        /// </summary>
        public string PortalLabel
        {
            get { return (string)containedFields["PortalLabel"].Value; }
            set { containedFields["PortalLabel"].Value = value; }
        }
        #endregion

        #region FTAO StripBracing specific columns

        /// <summary>
        /// The FTAO strip bracing entries are four strings starting empty, stored separately from
        /// the StripBracing columns above them.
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
        #endregion

        #region StudTie specific columns
        /// <summary>
        /// IsStudTie is the stud-tie row marker, a bool starting false.
        /// </summary>
        public bool IsStudTie
        {
            get { return (bool)containedFields["IsStudTie"].Value; }
            set { containedFields["IsStudTie"].Value = value; }
        }

        /// <summary>
        /// StudTieGenerateAutomatic is typed string, not bool, so readers must compare its text
        /// rather than test it as a flag. It starts empty.
        /// </summary>
        public string StudTieGenerateAutomatic
        {
            get { return (string)containedFields["StudTieGenerateAutomatic"].Value; }
            set { containedFields["StudTieGenerateAutomatic"].Value = value; }
        }

        /// <summary>
        /// StudTieSpacing is a float starting at 0. StudTieMaterial and StudTieAttachment are
        /// strings starting empty.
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
        /// StudTieQuantity is an int defaulting to 0, so an unfilled row and a row with no ties
        /// read the same. It is not derived from StudTieSpacing.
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

        /// <summary>
        /// StudTieElevationLocation is a string. StudTieInstallDimension is a float starting at 0.
        /// </summary>
        public string StudTieElevationLocation
        {
            get { return (string)containedFields["StudTieElevationLocation"].Value; }
            set { containedFields["StudTieElevationLocation"].Value = value; }
        }

        public float StudTieInstallDimension
        {
            get { return (float)containedFields["StudTieInstallDimension"].Value; }
            set { containedFields["StudTieInstallDimension"].Value = value; }
        }
        #endregion

        #region NailingRegion specific columns

        /// <summary>
        /// NailingRegionLabel and NailingRegionName are separate string entries, both starting
        /// empty.
        /// </summary>
        public string NailingRegionLabel
        {
            get { return (string)containedFields["NailingRegionLabel"].Value; }
            set { containedFields["NailingRegionLabel"].Value = value; }
        }

        public string NailingRegionName
        {
            get { return (string)containedFields["NailingRegionName"].Value; }
            set { containedFields["NailingRegionName"].Value = value; }
        }

        /// <summary>
        /// NailingRegionMaxFieldSpacing and NailingRegionRowSpacing are floats starting at 0.
        /// NailingRegionFieldRows is an int starting at 0.
        /// </summary>
        public float NailingRegionMaxFieldSpacing
        {
            get { return (float)containedFields["NailingRegionMaxFieldSpacing"].Value; }
            set { containedFields["NailingRegionMaxFieldSpacing"].Value = value; }
        }

        public int NailingRegionFieldRows
        {
            get { return (int)containedFields["NailingRegionFieldRows"].Value; }
            set { containedFields["NailingRegionFieldRows"].Value = value; }
        }

        public float NailingRegionRowSpacing
        {
            get { return (float)containedFields["NailingRegionRowSpacing"].Value; }
            set { containedFields["NailingRegionRowSpacing"].Value = value; }
        }

        /// <summary>
        /// NailingRegionFastenerMaterial is free text starting empty, independent of
        /// FastenerGeneral_MaterialName.
        /// </summary>
        public string NailingRegionFastenerMaterial
        {
            get { return (string)containedFields["NailingRegionFastenerMaterial"].Value; }
            set { containedFields["NailingRegionFastenerMaterial"].Value = value; }
        }
       
        #endregion

        #region ReceptacleInfo specific columns

        /// <summary>
        /// Receptacle keys mix two spellings, some with the ReceptacleInfo_ prefix and some, such
        /// as ReceptacleInstallLocation, without. Each key still equals its property name, and
        /// direct lookups must use that exact text.
        /// </summary>
        public string ReceptacleInfo_PartCode
        {
            get { return (string)containedFields["ReceptacleInfo_PartCode"].Value; }
            set { containedFields["ReceptacleInfo_PartCode"].Value = value; }
        }

        public string ReceptacleInfo_Attachment
        {
            get { return (string)containedFields["ReceptacleInfo_Attachment"].Value; }
            set { containedFields["ReceptacleInfo_Attachment"].Value = value; }
        }

        /// <summary>
        /// ReceptacleInstallLocation and ReceptacleInstallHeight are floats registered with 0.0f.
        /// </summary>
        public float ReceptacleInstallLocation
        {
            get { return (float)containedFields["ReceptacleInstallLocation"].Value; }
            set { containedFields["ReceptacleInstallLocation"].Value = value; }
        }

        public float ReceptacleInstallHeight
        {
            get { return (float)containedFields["ReceptacleInstallHeight"].Value; }
            set { containedFields["ReceptacleInstallHeight"].Value = value; }
        }

        /// <summary>
        /// ReceptacleInfo_Material is a string starting empty.
        /// </summary>
        public string ReceptacleInfo_Material
        {
            get { return (string)containedFields["ReceptacleInfo_Material"].Value; }
            set { containedFields["ReceptacleInfo_Material"].Value = value; }
        }

        /// <summary>
        /// ReceptacleInfo_PartTypeName and ReceptacleInfo_PartTypeDisplayName are separate entries.
        /// Setting one does not fill the other, so a report showing the display name gets an empty
        /// string unless it was assigned explicitly.
        /// </summary>
        public string ReceptacleInfo_PartTypeName
        {
            get { return (string)containedFields["ReceptacleInfo_PartTypeName"].Value; }
            set { containedFields["ReceptacleInfo_PartTypeName"].Value = value; }
        }

        /// <summary>
        /// The getter and setter follow the same key lookup as the single-line properties; only the
        /// layout differs.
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
        /// ReceptacleWallSide is stored as text starting empty.
        /// </summary>
        public string ReceptacleWallSide
        {
            get { return (string)containedFields["ReceptacleWallSide"].Value; }
            set { containedFields["ReceptacleWallSide"].Value = value; }
        }

        /// <summary>
        /// ReceptacleInfo_ShiftToNearestMember is a bool and ReceptacleInfo_ShiftTolerance a float
        /// starting at 0. The tolerance keeps its value whether or not the shift flag is set.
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

        #endregion
        #endregion

        /// <summary>
        /// Runs after the base constructor, which C# calls implicitly first, and registers one
        /// entry per property before any getter or setter can be used. Each entry gets its key, a
        /// label string ID, a description string ID, a declared type and a starting value. A new
        /// column needs an Add call here, a property with the same key, and an assignment in the
        /// copy constructor; without the last, copies keep the default registered here.
        /// </summary>
        public ProductionRow()
        {
            // Arguments are key, field name, label string ID, description string ID, declared type
            // and default value. In each call here the key and the field name are the same text.
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.rptCrfJobNameID, ReportStrings.ID.rptCrfJobNameDescID, typeof(string), string.Empty));
            containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.rptsBundleNameID, ReportStrings.ID.rptsBundleNameDescID, typeof(string), string.Empty));
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.rptsBaseUnitID, ReportStrings.ID.rptsBaseUnitDescID, typeof(string), string.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.rptsRefUnitID, ReportStrings.ID.rptsRefUnitDescID, typeof(string), string.Empty));
            // CountInBundle is registered as typeof(string) with an empty default, which is why
            // its property exposes a string.
            containedFields.Add("CountInBundle", new DataSetInternalField("CountInBundle", ReportStrings.ID.rptCrfStudCountID, ReportStrings.ID.rptCrfStudCountDescID, typeof(string), string.Empty));
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.rptsLevelNameID, ReportStrings.ID.rptsLevelNameDescID, typeof(string), string.Empty));
            // Bool entries start false, so a fresh row reads every flag as unset.
            containedFields.Add("IsWallRaked", new DataSetInternalField("IsWallRaked", ReportStrings.ID.rptsPartIsRakedID, ReportStrings.ID.rptsPartIsRakedDescID, typeof(bool), false));
            containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.rptsWallNameID, ReportStrings.ID.rptsWallNameDescID, typeof(string), string.Empty));
            containedFields.Add("PlateSortOrder", new DataSetInternalField("PlateSortOrder", ReportStrings.ID.rptCrfPlateSortOrderID, ReportStrings.ID.rptCrfPlateSortOrderDescID, typeof(string), string.Empty));
            containedFields.Add("IsFirstTopPlate", new DataSetInternalField("IsFirstTopPlate", ReportStrings.ID.rptsPlateIsFirstTopID, ReportStrings.ID.rptsPlateIsFirstTopDescID, typeof(bool), false));
            containedFields.Add("IsFirstBottomPlate", new DataSetInternalField("IsFirstBottomPlate", ReportStrings.ID.rptsPlateIsFirstBottomID, ReportStrings.ID.rptsPlateIsFirstBottomDescID, typeof(bool), false));
            // 0.0 alone is a double literal. The (float) cast stores a boxed float, which the
            // PlateLength getter can unbox. Without the cast, the first read of an unfilled row
            // would throw InvalidCastException.
            containedFields.Add("PlateLength", new DataSetInternalField("PlateLength", ReportStrings.ID.rptsPlateLengthID, ReportStrings.ID.rptsPlateLengthDescID, typeof(float), (float)0.0));
            containedFields.Add("PlateMaterialName", new DataSetInternalField("PlateMaterialName", ReportStrings.ID.rptsPlateMaterialID, ReportStrings.ID.rptsPlateMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("PlateRightMiter", new DataSetInternalField("PlateRightMiter", ReportStrings.ID.rptsPlateRightMiterID, ReportStrings.ID.rptsPlateRightMiterDescID, typeof(string), string.Empty));
            containedFields.Add("PlateLeftMiter", new DataSetInternalField("PlateLeftMiter", ReportStrings.ID.rptsPlateLeftMiterID, ReportStrings.ID.rptsPlateLeftMiterDescID, typeof(string), string.Empty));
            containedFields.Add("PlateRightBevel", new DataSetInternalField("PlateRightBevel", ReportStrings.ID.rptsPlateRightBevelID, ReportStrings.ID.rptsPlateRightBevelDescID, typeof(string), string.Empty));
            containedFields.Add("PlateLeftBevel", new DataSetInternalField("PlateLeftBevel", ReportStrings.ID.rptsPlateLeftBevelID, ReportStrings.ID.rptsPlateLeftBevelDescID, typeof(string), string.Empty));
            containedFields.Add("IsPlateHeld", new DataSetInternalField("IsPlateHeld", ReportStrings.ID.rptsIsPlateHeldID, ReportStrings.ID.rptsIsPlateHeldDescID, typeof(bool), false));
            containedFields.Add("PlateHoldExtend", new DataSetInternalField("PlateHoldExtend", ReportStrings.ID.rptsPlateHoldExtendID, ReportStrings.ID.rptsPlateHoldExtendDescID, typeof(float), (float)0.0));
            containedFields.Add("StudLayoutStart", new DataSetInternalField("StudLayoutStart", ReportStrings.ID.rptsStudLayoutStartID, ReportStrings.ID.rptsStudLayoutStartDescID, typeof(float), (float)0.0));
            containedFields.Add("PanelDiagonal", new DataSetInternalField("PanelDiagonal", ReportStrings.ID.rptsPanelDiagonalID, ReportStrings.ID.rptsPanelDiagonalDescID, typeof(float), (float)0.0));
            containedFields.Add("StudLength", new DataSetInternalField("StudLength", ReportStrings.ID.rptsStudLengthID, ReportStrings.ID.rptsStudLengthDescID, typeof(float), (float)0.0));
            containedFields.Add("IsBottomPlate", new DataSetInternalField("IsBottomPlate", ReportStrings.ID.rptsMemberIsBottomPlateID, ReportStrings.ID.rptsMemberIsBottomPlateDescID, typeof(bool), false));
            containedFields.Add("IsTopPlate", new DataSetInternalField("IsTopPlate", ReportStrings.ID.rptsMemberIsTopPlateID, ReportStrings.ID.rptsMemberIsTopPlateDescID, typeof(bool), false));
            containedFields.Add("StudMaterial", new DataSetInternalField("StudMaterial", ReportStrings.ID.rptsStudMaterialID, ReportStrings.ID.rptsStudMaterialDescID, typeof(string), string.Empty));
            // Registered with -1 rather than 0, the same default used for the trimmer IDs,
            // BlockingPlies, BlockingRow, SheathingLayer, SheathingSortOrder and CompUniqueNum.
            containedFields.Add("StudCount", new DataSetInternalField("StudCount", ReportStrings.ID.rptsStudCountID, ReportStrings.ID.rptsStudCountDescID, typeof(int), -1));
            containedFields.Add("StudSpacing", new DataSetInternalField("StudSpacing", ReportStrings.ID.rptsStudSpacingID, ReportStrings.ID.rptsStudSpacingDescID, typeof(float), (float)0.0));
            containedFields.Add("RowContainsStudInfo", new DataSetInternalField("RowContainsStudInfo", ReportStrings.ID.rptsRowContainsInfoID, ReportStrings.ID.rptsRowContainsInfoDescID, typeof(bool), false));
            containedFields.Add("ProductionInfo", new DataSetInternalField("ProductionInfo", ReportStrings.ID.rptsProdInfoID, ReportStrings.ID.rptsProdInfoDescID, typeof(string), string.Empty));
            containedFields.Add("StudTopPlateStart", new DataSetInternalField("StudTopPlateStart", ReportStrings.ID.MFtopStartID, ReportStrings.ID.MFTopStartDesc, typeof(float), (float)0.0));
            containedFields.Add("StudBottomPlateStart", new DataSetInternalField("StudBottomPlateStart", ReportStrings.ID.MFbotStartID, ReportStrings.ID.MFBotStartDesc, typeof(float), (float)0.0));
            containedFields.Add("StudLeftBevel", new DataSetInternalField("StudLeftBevel", ReportStrings.ID.MFLeftBevelID, ReportStrings.ID.MFLeftBevelDesc, typeof(string), string.Empty));
            containedFields.Add("StudRightBevel", new DataSetInternalField("StudRightBevel", ReportStrings.ID.MFRightBevelID, ReportStrings.ID.MFRightBevelDesc, typeof(string), string.Empty));
            containedFields.Add("StudLeftMiter", new DataSetInternalField("StudLeftMiter", ReportStrings.ID.MFLeftMiterID, ReportStrings.ID.MFLeftMiterDesc, typeof(string), string.Empty));
            containedFields.Add("StudRightMiter", new DataSetInternalField("StudRightMiter", ReportStrings.ID.MFRightMiterID, ReportStrings.ID.MFRightMiterDesc, typeof(string), string.Empty));
            containedFields.Add("StudSortOrder", new DataSetInternalField("StudSortOrder", ReportStrings.ID.MFStudSortOrderID, ReportStrings.ID.MFStudSortOrderDesc, typeof(float), (float)0.0));
            containedFields.Add("WallContainsComponents", new DataSetInternalField("WallContainsComponents", ReportStrings.ID.MFCompHasComponentsID, ReportStrings.ID.MFCompHasComponentsDesc, typeof(bool), false));
            containedFields.Add("ComponentName", new DataSetInternalField("ComponentName", ReportStrings.ID.MFCompTypeID, ReportStrings.ID.MFCompTypeDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentStart", new DataSetInternalField("ComponentStart", ReportStrings.ID.MFCompStartXID, ReportStrings.ID.MFCompStartXDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentEnd", new DataSetInternalField("ComponentEnd", ReportStrings.ID.MFCompEndXID, ReportStrings.ID.MFCompEndXDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentUpDown", new DataSetInternalField("ComponentUpDown", ReportStrings.ID.MFCompUpDownID, ReportStrings.ID.MFCompUpDownDesc, typeof(string), string.Empty));
            containedFields.Add("RowContainsComponentInfo", new DataSetInternalField("RowContainsComponentInfo", ReportStrings.ID.MFRowContainsCompInfoID, ReportStrings.ID.MFRowContainsCompInfoDesc, typeof(bool), false));
            containedFields.Add("ComponentVerticalOffset", new DataSetInternalField("ComponentVerticalOffset", ReportStrings.ID.MFCompHeightInWallID, ReportStrings.ID.MFCompHeightInWallDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentCuttingPieceName", new DataSetInternalField("ComponentCuttingPieceName", ReportStrings.ID.MFCompCutPartNameID, ReportStrings.ID.MFCompCutPartNameDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentCuttingMaterial", new DataSetInternalField("ComponentCuttingMaterial", ReportStrings.ID.MFCompMaterialID, ReportStrings.ID.MFCompMaterialDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentCuttingFlat", new DataSetInternalField("ComponentCuttingFlat", ReportStrings.ID.MFCompCutFlatID, ReportStrings.ID.MFCompCutFlatDesc, typeof(bool), false));
            containedFields.Add("ComponentLeftBevel", new DataSetInternalField("ComponentLeftBevel", ReportStrings.ID.MFCompLeftBevelID, ReportStrings.ID.MFCompLeftBevelDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentRightBevel", new DataSetInternalField("ComponentRightBevel", ReportStrings.ID.MFCompRightBevelID, ReportStrings.ID.MFCompRightBevelDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentLeftMiter", new DataSetInternalField("ComponentLeftMiter", ReportStrings.ID.MFCompLeftMiterID, ReportStrings.ID.MFCompLeftMiterDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentRightMiter", new DataSetInternalField("ComponentRightMiter", ReportStrings.ID.MFCompRightMiterID, ReportStrings.ID.MFCompRightMiterDesc, typeof(string), string.Empty));
            containedFields.Add("ComponentNonFlushHeaderCripple", new DataSetInternalField("ComponentNonFlushHeaderCripple", ReportStrings.ID.MFCompNonFlushHdrCriID, ReportStrings.ID.MFCompNonFlushHdrCriDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentNonFlushFillerCripple", new DataSetInternalField("ComponentNonFlushFillerCripple", ReportStrings.ID.MFCompNonFlushFillerCriID, ReportStrings.ID.MFCompNonFlushFillerCriDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentNonFlushSillCripple", new DataSetInternalField("ComponentNonFlushSillCripple", ReportStrings.ID.MFCompNonFlushSillCriID, ReportStrings.ID.MFCompNonFlushSillCriDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentCuttingLength", new DataSetInternalField("ComponentCuttingLength", ReportStrings.ID.MFCompLengthID, ReportStrings.ID.MFCompLengthDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentOpeningWidth", new DataSetInternalField("ComponentOpeningWidth", ReportStrings.ID.MFCompOpeningWidthID, ReportStrings.ID.MFCompOpeningWidthDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentOpeningHeight", new DataSetInternalField("ComponentOpeningHeight", ReportStrings.ID.MFCompHeightID, ReportStrings.ID.MFCompHeightDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentOpeningHeaderHeight", new DataSetInternalField("ComponentOpeningHeaderHeight", ReportStrings.ID.MFCompHdrHtID, ReportStrings.ID.MFCompHdrHtDesc, typeof(float), (float)0.0));
            containedFields.Add("ComponentTrimmerLeftID", new DataSetInternalField("ComponentTrimmerLeftID", ReportStrings.ID.MFCompTrimLeftIDID, ReportStrings.ID.MFCompTrimLeftIDDesc, typeof(int), -1));
            containedFields.Add("ComponentTrimmerRightID", new DataSetInternalField("ComponentTrimmerRightID", ReportStrings.ID.MFCompTrimRightIDID, ReportStrings.ID.MFCompTrimRightIDDesc, typeof(int), -1));
            containedFields.Add("WallContainsBlocking", new DataSetInternalField("WallContainsBlocking", ReportStrings.ID.MFBlkHasBlockingID, ReportStrings.ID.MFBlkHasBlockingDesc, typeof(bool), false));
            containedFields.Add("BlockingStartX", new DataSetInternalField("BlockingStartX", ReportStrings.ID.MFBlkStartXID, ReportStrings.ID.MFBlkStartXDesc, typeof(float), (float)0.0));
            containedFields.Add("BlockingStartY", new DataSetInternalField("BlockingStartY", ReportStrings.ID.MFBlkStartYID, ReportStrings.ID.MFBlkStartYDesc, typeof(float), (float)0.0));
            containedFields.Add("BlockingIsFirstBay", new DataSetInternalField("BlockingIsFirstBay", ReportStrings.ID.MFBlkIsFirstBayID, ReportStrings.ID.MFBlkIsFirstBayDesc, typeof(bool), false));
            containedFields.Add("BlockingEndX", new DataSetInternalField("BlockingEndX", ReportStrings.ID.MFBlkEndXID, ReportStrings.ID.MFBlkEndXDesc, typeof(float), (float)0.0));
            containedFields.Add("BlockingEndY", new DataSetInternalField("BlockingEndY", ReportStrings.ID.MFBlkEndYID, ReportStrings.ID.MFBlkEndYDesc, typeof(float), (float)0.0));
            containedFields.Add("BlockingIsLastBay", new DataSetInternalField("BlockingIsLastBay", ReportStrings.ID.MFBlkIsLastBayID, ReportStrings.ID.MFBlkIsLastBayDesc, typeof(bool), false));
            containedFields.Add("BlockingStaggerDistance", new DataSetInternalField("BlockingStaggerDistance", ReportStrings.ID.MFBlkStaggerID, ReportStrings.ID.MFBlkStaggerDesc, typeof(float), (float)0.0));
            containedFields.Add("BlockingPlies", new DataSetInternalField("BlockingPlies", ReportStrings.ID.MFBlkPliesID, ReportStrings.ID.MFBlkPliesDesc, typeof(int), -1));
            containedFields.Add("BlockingLetIn", new DataSetInternalField("BlockingLetIn", ReportStrings.ID.MFBlkLetInID, ReportStrings.ID.MFBlkLetInDesc, typeof(bool), false));
            containedFields.Add("BlockingNoBlockThroughCripple", new DataSetInternalField("BlockingNoBlockThroughCripple", ReportStrings.ID.rptsBlkNoBlockThrougCripID, ReportStrings.ID.rptsBlkNoBlockThrougCripDesc, typeof(bool), false));
            containedFields.Add("BlockingCuttingMaterial", new DataSetInternalField("BlockingCuttingMaterial", ReportStrings.ID.MFBlkMaterialID, ReportStrings.ID.MFBlkMaterialDesc, typeof(string), string.Empty));
            containedFields.Add("BlockingCuttingLength", new DataSetInternalField("BlockingCuttingLength", ReportStrings.ID.MFBlkLengthID, ReportStrings.ID.MFBlkLengthDesc, typeof(float), (float)0.0));
            containedFields.Add("BlockingCuttingLeftBevel", new DataSetInternalField("BlockingCuttingLeftBevel", ReportStrings.ID.MFBlkLeftBevelID, ReportStrings.ID.MFBlkLeftBevelDesc, typeof(string), string.Empty));
            containedFields.Add("BlockingCuttingRightBevel", new DataSetInternalField("BlockingCuttingRightBevel", ReportStrings.ID.MFBlkRightBevelID, ReportStrings.ID.MFBlkRightBevelDesc, typeof(string), string.Empty));
            containedFields.Add("BlockingCuttingLeftMiter", new DataSetInternalField("BlockingCuttingLeftMiter", ReportStrings.ID.MFBlkLeftMiterID, ReportStrings.ID.MFBlkLeftMiterDesc, typeof(string), string.Empty));
            containedFields.Add("BlockingCuttingRightMiter", new DataSetInternalField("BlockingCuttingRightMiter", ReportStrings.ID.MFBlkRightMiterID, ReportStrings.ID.MFBlkRightMiterDesc, typeof(string), string.Empty));
            containedFields.Add("BlockingRow", new DataSetInternalField("BlockingRow", ReportStrings.ID.MFBlkRowID, ReportStrings.ID.MFBlkRowDesc, typeof(int), -1));
            containedFields.Add("BlockingJustification", new DataSetInternalField("BlockingJustification", ReportStrings.ID.MFBlkJustifyID, ReportStrings.ID.MFBlkJustifyDesc, typeof(string), string.Empty));
            containedFields.Add("RowContainsBlockingInfo", new DataSetInternalField("RowContainsBlockingInfo", ReportStrings.ID.rptsRowContainsBlkInfoID, ReportStrings.ID.rptsRowContainsBlkInfoDescID, typeof(bool), false));
            containedFields.Add("WallContainsStripBracing", new DataSetInternalField("WallContainsStripBracing", ReportStrings.ID.MFSBHasStripBracingID, ReportStrings.ID.MFSBHasStripBracingDesc, typeof(bool), false));
            containedFields.Add("RowContainsStripBracingInfo", new DataSetInternalField("RowContainsStripBracingInfo", ReportStrings.ID.rptsRowContainsStripBrInfoID, ReportStrings.ID.rptsRowContainsStripBrInfoDescID, typeof(bool), false));
            containedFields.Add("StripBracingType", new DataSetInternalField("StripBracingType", ReportStrings.ID.MFSBTypeID, ReportStrings.ID.MFSBTypeDesc, typeof(string), string.Empty));
            containedFields.Add("StripBracingMaterial", new DataSetInternalField("StripBracingMaterial", ReportStrings.ID.MFSBMaterialID, ReportStrings.ID.MFSBMaterialDesc, typeof(string), string.Empty));
            containedFields.Add("StripBracingLength", new DataSetInternalField("StripBracingLength", ReportStrings.ID.MFSBLengthID, ReportStrings.ID.MFSBLengthDesc, typeof(float), (float)0.0));
            containedFields.Add("StripBracingStartX", new DataSetInternalField("StripBracingStartX", ReportStrings.ID.MFSBStartXID, ReportStrings.ID.MFSBStartXDesc, typeof(float), (float)0.0));
            containedFields.Add("StripBracingStartY", new DataSetInternalField("StripBracingStartY", ReportStrings.ID.MFSBStartYID, ReportStrings.ID.MFSBStartYDesc, typeof(float), (float)0.0));
            containedFields.Add("StripBracingEndX", new DataSetInternalField("StripBracingEndX", ReportStrings.ID.MFSBEndXID, ReportStrings.ID.MFSBEndXDesc, typeof(float), (float)0.0));
            containedFields.Add("StripBracingEndY", new DataSetInternalField("StripBracingEndY", ReportStrings.ID.MFSBEndYID, ReportStrings.ID.MFSBEndYDesc, typeof(float), (float)0.0));
            containedFields.Add("StripBracingLetIn", new DataSetInternalField("StripBracingLetIn", ReportStrings.ID.MFSBLetInID, ReportStrings.ID.MFSBLetInDesc, typeof(bool), false));
            containedFields.Add("WallContainsSheathing", new DataSetInternalField("WallContainsSheathing", ReportStrings.ID.MFShthHasSheathingID, ReportStrings.ID.MFShthHasSheathingDesc, typeof(bool), false));
            containedFields.Add("RowContainsSheathingInfo", new DataSetInternalField("RowContainsSheathingInfo", ReportStrings.ID.rptsRowContainsSheathInfoID, ReportStrings.ID.rptsRowContainsSheathInfoDescID, typeof(bool), false));
            containedFields.Add("SheathingStartModifier", new DataSetInternalField("SheathingStartModifier", ReportStrings.ID.MFShthPanelStartModID, ReportStrings.ID.MFShthPanelStartModDesc, typeof(string), string.Empty));
            containedFields.Add("SheathingLayer", new DataSetInternalField("SheathingLayer", ReportStrings.ID.MFShthLayerID, ReportStrings.ID.MFShthLayerDesc, typeof(int), -1));
            containedFields.Add("SheathingType", new DataSetInternalField("SheathingType", ReportStrings.ID.MFShthPanelTypeID, ReportStrings.ID.MFShthPanelTypeDesc, typeof(string), string.Empty));
            containedFields.Add("SheathingWidth", new DataSetInternalField("SheathingWidth", ReportStrings.ID.MFShthPanelWidthID, ReportStrings.ID.MFShthPanelWidthDesc, typeof(float), (float)0.0));
            containedFields.Add("SheathingHeight", new DataSetInternalField("SheathingHeight", ReportStrings.ID.MFShthPanelHeightID, ReportStrings.ID.MFShthPanelHeightDesc, typeof(float), (float)0.0));
            containedFields.Add("SheathingMaterial", new DataSetInternalField("SheathingMaterial", ReportStrings.ID.MFShthMaterialID, ReportStrings.ID.MFShthMaterialDesc, typeof(string), string.Empty));
            containedFields.Add("SheathingEndModifier", new DataSetInternalField("SheathingEndModifier", ReportStrings.ID.MFShthPanelEndModID, ReportStrings.ID.MFShthPanelEndModDesc, typeof(string), string.Empty));
            containedFields.Add("SheathingStartDistance", new DataSetInternalField("SheathingStartDistance", ReportStrings.ID.MFShthPanelStartID, ReportStrings.ID.MFShthPanelStartDesc, typeof(float), (float)0.0));
            containedFields.Add("SheathingEndDistance", new DataSetInternalField("SheathingEndDistance", ReportStrings.ID.MFShthPanelEndID, ReportStrings.ID.MFShthPanelEndDesc, typeof(float), (float)0.0));
            containedFields.Add("SheathingSortOrder", new DataSetInternalField("SheathingSortOrder", ReportStrings.ID.MFPanelSortOrderID, ReportStrings.ID.MFPanelSortOrderDesc, typeof(int), -1));
            containedFields.Add("SheathingOverlapDistance", new DataSetInternalField("SheathingOverlapDistance", ReportStrings.ID.MFPanelOverlapID, ReportStrings.ID.MFPanelOverlapDesc, typeof(float), (float)0.0));
            containedFields.Add("SheathingOverlapString", new DataSetInternalField("SheathingOverlapString", ReportStrings.ID.MFPanelOverlapStringID, ReportStrings.ID.MFPanelOverlapStringDesc, typeof(string), string.Empty));
            // A new empty array is created on each construction, so two fresh rows never share a
            // default array. Sharing only begins when one row's array is assigned to another, as
            // the copy constructor does.
            containedFields.Add("BottomPoints", new DataSetInternalField("BottomPoints", ReportStrings.ID.BottomPointsID, ReportStrings.ID.BottomPointsDesc, typeof(Point[]), new Point[] { }));
            containedFields.Add("IsTopPlateConnected", new DataSetInternalField("IsTopPlateConnected", ReportStrings.ID.rptsPlateIsTopConnectedID, ReportStrings.ID.rptsPlateIsTopConnectedDescID, typeof(bool), false));
            containedFields.Add("IsBottomPlateConnected", new DataSetInternalField("IsBottomPlateConnected", ReportStrings.ID.rptsMemberIsBottomPlateConnectedID, ReportStrings.ID.rptsMemberIsBottomPlateConnectedDescID, typeof(bool), false));
            // The declared type is object and the default is MemberType.TRUSS_WEB, boxed into the
            // entry. Callers reading an unfilled row get that enum member, not null.
            containedFields.Add("PartTypeEnum", new DataSetInternalField("PartTypeEnum", ReportStrings.ID.rptsPartTypeEnumID, ReportStrings.ID.rptsPartTypeEnumDescID, typeof(object), Daldaren.Member.MemberType.TRUSS_WEB));            
            containedFields.Add("BottomPlateWallLabel", new DataSetInternalField("BottomPlateWallLabel", ReportStrings.ID.rptsBotPlateWalllabelID, ReportStrings.ID.rptsBotPlateWalllabelDescID, typeof(string), string.Empty));
            // Point(0, 0) is boxed as the starting value, so the value-type getter can unbox it on
            // a fresh row.
            containedFields.Add("BottomPlateWallLabelLocation", new DataSetInternalField("BottomPlateWallLabelLocation", ReportStrings.ID.rptsBotPlateWalllabelLocationID, ReportStrings.ID.rptsBotPlateWalllabelLocationDescID, typeof(Point), new Point(0,0)));
            containedFields.Add("MemberIsVertical", new DataSetInternalField("MemberIsVertical", ReportStrings.ID.rptsIsMemberIsVertID, ReportStrings.ID.rptsIsMemberIsVertDescID, typeof(bool), false));
            // The default value is this, the row under construction, and the call passes an extra
            // false that the other registrations leave out.
            containedFields.Add("ThisRow", new DataSetInternalField("ThisRow", ReportStrings.ID.MFReportVerticalLabelsID, ReportStrings.ID.MFReportVerticalLabelsDescID, typeof(IDataRow), this, false));
            // Although declared typeof(object), WallObj starts as string.Empty, and Portal below
            // does the same.
            containedFields.Add("WallObj", new DataSetInternalField("WallObj", ReportStrings.ID.rptsWallObjectID, ReportStrings.ID.rptsWallObjectDescID, typeof(object), string.Empty));
            containedFields.Add("Portal", new DataSetInternalField("Portal", ReportStrings.ID.rptCrfPortalID, ReportStrings.ID.rptCrfPortalDescID, typeof(object), string.Empty));
            containedFields.Add("ElevationPoints", new DataSetInternalField("ElevationPoints", ReportStrings.ID.rptsBoundingBoxID, ReportStrings.ID.rptsBoundingBoxDescID, typeof(Point[]), new Point[] { }));
            containedFields.Add("LabelLineSegment", new DataSetInternalField("LabelLineSegment", ReportStrings.ID.rptsLabelLineSegmentID, ReportStrings.ID.rptsLabelLineSegmentDescID, typeof(Point[]), new Point[] { }));
            containedFields.Add("LabelLocation", new DataSetInternalField("LabelLocation", ReportStrings.ID.rptsLabelLocationID, ReportStrings.ID.rptsLabelLocationDescID, typeof(Point[]), new Point[] { }));
            containedFields.Add("SheathingSheetFull", new DataSetInternalField("SheathingSheetFull", ReportStrings.ID.rptCrfSheathingSheetFullID, ReportStrings.ID.rptCrfSheathingSheetFullDescID, typeof(bool), false));
            containedFields.Add("PartLabel", new DataSetInternalField("PartLabel", ReportStrings.ID.rptsPartLabelID, ReportStrings.ID.rptsPartLabelDescID, typeof(string), string.Empty));
            // 0f is the same float zero as (float)0.0, so the WallHeight getter unboxes it without
            // error.
            containedFields.Add("WallHeight", new DataSetInternalField("WallHeight", ReportStrings.ID.rptsWallHeightID, ReportStrings.ID.rptsWallHeightDescID, typeof(float), 0f));
            containedFields.Add("WallContainsStackedOpenings", new DataSetInternalField("WallContainsStackedOpenings", ReportStrings.ID.Hsp_Field_ContainsStackedOpeningsID, ReportStrings.ID.Hsp_Field_ContainsStackedOpeningsDesc, typeof(bool), false));
            // MeasureCrippleFrom is declared as object and starts as
            // FirstCrippleDimensionFrom.OPENING_WIDTH_PLUMB.
            containedFields.Add("MeasureCrippleFrom", new DataSetInternalField("MeasureCrippleFrom", ReportStrings.ID.rptsMeasureCrippleFromID, ReportStrings.ID.rptsMeasureCrippleFromDescID, typeof(object), FirstCrippleDimensionFrom.OPENING_WIDTH_PLUMB));
            containedFields.Add("BoardFootageSheathing", new DataSetInternalField("BoardFootageSheathing", ReportStrings.ID.rptCrfBoardFootageSheathingID, ReportStrings.ID.rptCrfBoardFootageSheathingDescID, typeof(float), (float)0.0));
            containedFields.Add("BoardFootageActualLength", new DataSetInternalField("BoardFootageActualLength", ReportStrings.ID.rptCrfBoardFootageActualLengthID, ReportStrings.ID.rptCrfBoardFootageActualLengthDescID, typeof(float), (float)0.0));
            containedFields.Add("BoardFootage", new DataSetInternalField("BoardFootage", ReportStrings.ID.rptCrfBoardFootageID, ReportStrings.ID.rptCrfBoardFootageDescID, typeof(float), (float)0.0));
            containedFields.Add("IsElevationHatched", new DataSetInternalField("IsElevationHatched", ReportStrings.ID.rptCrfHatchedElevationID, ReportStrings.ID.rptCrfHatchedElevationDescID, typeof(bool), false));
            containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportStrings.ID.rptsPanelUniqueIDID, ReportStrings.ID.rptsPanelUniqueIDDescID, typeof(string), string.Empty));
            containedFields.Add("BundleUniqueID", new  DataSetInternalField("BundleUniqueID", ReportStrings.ID.rptsBundleUniqueIDID, ReportStrings.ID.rptsBundleUniqueIDDescID, typeof(string), string.Empty));
            containedFields.Add("TopPlateTrenchDepth", new DataSetInternalField("TopPlateTrenchDepth", ReportStrings.ID.MFWHTopTrendDepID, ReportStrings.ID.MFWHTopTrendDepDesc, typeof(float), (float)0.0));
            containedFields.Add("BotPlateTrenchDepth", new DataSetInternalField("BotPlateTrenchDepth", ReportStrings.ID.MFWBotTrenchDepID, ReportStrings.ID.MFWBotTrenchDepDesc, typeof(float), (float)0.0));
            containedFields.Add("Weight", new DataSetInternalField("Weight", ReportStrings.ID.JsbWallWeightID, ReportStrings.ID.JsbWallWeightDesc, typeof(float), (float)0.0));
            containedFields.Add("FastenerGeneral_MaterialName", new DataSetInternalField("FastenerGeneral_MaterialName", ReportStrings.ID.MFBMMaterialNameID, ReportStrings.ID.MFBMMaterialNameDesc, typeof(string), string.Empty));
            containedFields.Add("FastenerGeneral_IsLooseFasteners", new DataSetInternalField("FastenerGeneral_IsLooseFasteners", ReportStrings.ID.MFBMLooseFastenersID, ReportStrings.ID.MFBMLooseFastenersDesc, typeof(bool), false));
            containedFields.Add("FastenerGeneral_Layer", new DataSetInternalField("FastenerGeneral_Layer", ReportStrings.ID.MFBMLayerID, ReportStrings.ID.MFBMLayerDesc, typeof(string), string.Empty));
            containedFields.Add("FastenerGeneral_FieldSpacing", new DataSetInternalField("FastenerGeneral_FieldSpacing", ReportStrings.ID.MFBMFieldSpacingID, ReportStrings.ID.MFBMFieldSpacingDesc, typeof(float), (float)0.0));
            containedFields.Add("FastenerGeneral_EdgeSpacing", new DataSetInternalField("FastenerGeneral_EdgeSpacing", ReportStrings.ID.MFBMEdgeSpacingID, ReportStrings.ID.MFBMEdgeSpacingDesc, typeof(float), (float)0.0));
            containedFields.Add("FastenerGeneral_PerimeterRows", new DataSetInternalField("FastenerGeneral_PerimeterRows", ReportStrings.ID.MFBMPerimeterRowsID, ReportStrings.ID.MFBMPerimterRowsDesc, typeof(string), string.Empty));
            containedFields.Add("FastenerGeneral_EndGap", new DataSetInternalField("FastenerGeneral_EndGap", ReportStrings.ID.MFBMEndGapID, ReportStrings.ID.MFBMEndGapDesc, typeof(float), (float)0.0));
            containedFields.Add("FastenerGeneral_ZoneName", new DataSetInternalField("FastenerGeneral_ZoneName", ReportStrings.ID.MFBMZoneNameID, ReportStrings.ID.MFBMZoneNameDesc, typeof(string), string.Empty));
            containedFields.Add("RowContainsSheathingFastenerGeneralInfo", new DataSetInternalField("RowContainsSheathingFastenerGeneralInfo", ReportStrings.ID.MFBMRowContainsSheathingFastenerGeneralInfoID, ReportStrings.ID.MFBMRowContainsSheathingFastenerGeneralInfoDesc, typeof(bool), false));
            containedFields.Add("CompUniqueNum", new DataSetInternalField("CompUniqueNum", ReportStrings.ID.JsbCompUniqueNumID, ReportStrings.ID.JsbCompUniqueNumDesc, typeof(int), -1));
            containedFields.Add("ComponentTypeID", new DataSetInternalField("ComponentTypeID", ReportStrings.ID.JsbCompTypeID, ReportStrings.ID.JsbCompTypeDesc, typeof(string), string.Empty));
            containedFields.Add("IsHoldown", new DataSetInternalField("IsHoldown", ReportStrings.ID.rptsPartIsHoldownID, ReportStrings.ID.rptsPartIsHoldownDescID, typeof(bool), false));
            containedFields.Add("HoldownMaterial", new DataSetInternalField("HoldownMaterial", ReportStrings.ID.rptsHoldownMaterialID, ReportStrings.ID.rptsHoldownMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("HoldownMirrored", new DataSetInternalField("HoldownMirrored", ReportStrings.ID.rptsIsHoldownMirrored, ReportStrings.ID.rptsIsHoldownMirroredDesc, typeof(bool), false));
            containedFields.Add("HoldownLocation", new DataSetInternalField("HoldownLocation", ReportStrings.ID.rptsHoldownLocationID, ReportStrings.ID.rptsHoldownLocationDescID, typeof(string), string.Empty));
            // 0.0f registers a float zero, matching the float cast in the holdown getters.
            containedFields.Add("HoldownVerticalOffset", new DataSetInternalField("HoldownVerticalOffset", ReportStrings.ID.rptsHoldownHeighID, ReportStrings.ID.rptsHoldownHeightDescID, typeof(float), 0.0f));
            containedFields.Add("HoldownMinimumClearance", new DataSetInternalField("HoldownMinimumClearance", ReportStrings.ID.rptsHoldownMinimumClearanceID, ReportStrings.ID.rptsHoldownMinimumClearanceDescID, typeof(float), 0.0f));
            containedFields.Add("HoldownPlaceAdjacentStuds", new DataSetInternalField("HoldownPlaceAdjacentStuds", ReportStrings.ID.rptsHoldownPlaceAdjacentStudsID, ReportStrings.ID.rptsHoldownPlaceAdjacentStudsDescID, typeof(bool), false));
            // The holdown ply counts start at 0 rather than -1.
            containedFields.Add("HoldownAdjacentStudPlies", new DataSetInternalField("HoldownAdjacentStudPlies", ReportStrings.ID.rptsHoldownAdjacentStudPliesID, ReportStrings.ID.rptsHoldownAdjacentStudPliesDescID, typeof(int), 0));
            containedFields.Add("HoldownAdjacentStudMaterial", new DataSetInternalField("HoldownAdjacentStudMaterial", ReportStrings.ID.rptsHoldownAdjacentStudMaterialID, ReportStrings.ID.rptsHoldownAdjacentStudMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("HoldownPlaceOppositeStuds", new DataSetInternalField("HoldownPlaceOppositeStuds", ReportStrings.ID.rptsHoldownPlaceOppositeStudsID, ReportStrings.ID.rptsHoldownPlaceOppositeStudsDescID, typeof(bool), false));
            containedFields.Add("HoldownOppositeStudPlies", new DataSetInternalField("HoldownOppositeStudPlies", ReportStrings.ID.rptsHoldownOppositeStudPliesID, ReportStrings.ID.rptsHoldownOppositeStudPliesDescID, typeof(int), 0));
            containedFields.Add("HoldownInstallDimension", new DataSetInternalField("HoldownInstallDimension", ReportStrings.ID.rptsHoldownInstallDimensionID, ReportStrings.ID.rptsHoldownInstallDimensionDescID, typeof(float), 0.0f));
            containedFields.Add("ShearComponentType", new DataSetInternalField("ShearComponentType", ReportStrings.ID.rptsShearComponentTypeID, ReportStrings.ID.rptsShearComponentTypeDescID, typeof(string), string.Empty));
            containedFields.Add("ShearModel", new DataSetInternalField("ShearModel", ReportStrings.ID.rptsShearModelID, ReportStrings.ID.rptsShearModelDescID, typeof(string), string.Empty));
            containedFields.Add("ShearPlacementType", new DataSetInternalField("ShearPlacementType", ReportStrings.ID.rptsShearPlacementTypeID, ReportStrings.ID.rptsShearPlacementTypeDescID, typeof(string), string.Empty));
            containedFields.Add("ShearFabricationType", new DataSetInternalField("ShearFabricationType", ReportStrings.ID.rptsShearFabricationTypeID, ReportStrings.ID.rptsShearFabricationTypeDescID, typeof(string), string.Empty));
            containedFields.Add("ShearStrappingAttachment", new DataSetInternalField("ShearStrappingAttachment", ReportStrings.ID.rptsShearStrappingAttachmentID, ReportStrings.ID.rptsShearStrappingAttachmentDescID, typeof(string), string.Empty));
            containedFields.Add("ShearStrappingMaterial", new DataSetInternalField("ShearStrappingMaterial", ReportStrings.ID.rptsShearStrappingMaterialID, ReportStrings.ID.rptsShearStrappingMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("ShearCavityDirection", new DataSetInternalField("ShearCavityDirection", ReportStrings.ID.rptsShearCavityDirectionID, ReportStrings.ID.rptsShearCavityDirectionDescID, typeof(string), string.Empty));
            containedFields.Add("PortalFabricationType", new DataSetInternalField("PortalFabricationType", ReportStrings.ID.rptsPortalFabricationTypeID, ReportStrings.ID.rptsPortalFabricationTypeDescID, typeof(string), string.Empty));
            containedFields.Add("PortalWallSide", new DataSetInternalField("PortalWallSide", ReportStrings.ID.rptsPortalWallSideID, ReportStrings.ID.rptsPortalWallSideDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftComponent", new DataSetInternalField("PortalLeftComponent", ReportStrings.ID.rptsPortalLeftComponentID, ReportStrings.ID.rptsPortalLeftComponentDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftComponentPlacementType", new DataSetInternalField("PortalLeftComponentPlacementType", ReportStrings.ID.rptsPortalLeftComponentPlacementTypeID, ReportStrings.ID.rptsPortalLeftComponentPlacementTypeDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPanelModel", new DataSetInternalField("PortalLeftPanelModel", ReportStrings.ID.rptsPortalLeftPanelModelID, ReportStrings.ID.rptsPortalLeftPanelModelDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPanelStrappingAttachment", new DataSetInternalField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.rptsPortalLeftPanelStrappingAttachmentID, ReportStrings.ID.rptsPortalLeftPanelStrappingAttachmentDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPanelStrappingMaterial", new DataSetInternalField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.rptsPortalLeftPanelStrappingMaterialID, ReportStrings.ID.rptsPortalLeftPanelStrappingMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPostModel", new DataSetInternalField("PortalLeftPostModel", ReportStrings.ID.rptsPortalLeftPostModelID, ReportStrings.ID.rptsPortalLeftPostModelDescID, typeof(string), string.Empty));
            // Portal post plies are registered as float, matching their float properties.
            containedFields.Add("PortalLeftPostPlies", new DataSetInternalField("PortalLeftPostPlies", ReportStrings.ID.rptsPortalLeftPostPliesID, ReportStrings.ID.rptsPortalLeftPostPliesDescID, typeof(float), 0.0f));
            containedFields.Add("PortalLeftBeamPocketTemplateName", new DataSetInternalField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.rptrPortalLeftBeamPocketTemplateNameID, ReportStrings.ID.rptsPortalLeftBeamPocketTemplateNameDescID, typeof(string), string.Empty));
            containedFields.Add("PortalLeftBeamPocketSupportTemplateName", new DataSetInternalField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.rptsPortalLeftBeamPocketSupportTemplateNameID, ReportStrings.ID.rptsPortalLeftBeamPocketSupportTemplateNameDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightComponent", new DataSetInternalField("PortalRightComponent", ReportStrings.ID.rptsPortalRightComponentID, ReportStrings.ID.rptsPortalRightComponentDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightComponentPlacementType", new DataSetInternalField("PortalRightComponentPlacementType", ReportStrings.ID.rptsPortalRightComponentPlacementTypeID, ReportStrings.ID.rptsPortalRightComponentPlacementTypeDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightPanelModel", new DataSetInternalField("PortalRightPanelModel", ReportStrings.ID.rptsPortalRightPanelModelID, ReportStrings.ID.rptsPortalRightPanelModelDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightPanelStrappingAttachment", new DataSetInternalField("PortalRightPanelStrappingAttachment", ReportStrings.ID.rptsPortalRightPanelStrappingAttachmentID, ReportStrings.ID.rptsPortalRightPanelStrappingAttachmentDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightPanelStrappingMaterial", new DataSetInternalField("PortalRightPanelStrappingMaterial", ReportStrings.ID.rptsPortalRightPanelStrappingMaterialID, ReportStrings.ID.rptsPortalRightPanelStrappingMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightPostModel", new DataSetInternalField("PortalRightPostModel", ReportStrings.ID.rptsPortalRightPostModelID, ReportStrings.ID.rptsPortalRightPostModelDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightPostPlies", new DataSetInternalField("PortalRightPostPlies", ReportStrings.ID.rptsPortalRightPostPliesID, ReportStrings.ID.rptsPortalRightPostPliesDescID, typeof(float), 0.0f));
            containedFields.Add("PortalRightBeamPocketTemplateName", new DataSetInternalField("PortalRightBeamPocketTemplateName", ReportStrings.ID.rptsPortalRightBeamPocketTemplateNameID, ReportStrings.ID.rptsPortalRightBeamPocketTemplateNameDescID, typeof(string), string.Empty));
            containedFields.Add("PortalRightBeamPocketSupportTemplateName", new DataSetInternalField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.rptsPortalRightBeamPocketSupportTemplateNameID, ReportStrings.ID.rptsPortalRightBeamPocketSupportTemplateNameDescID, typeof(string), string.Empty));
            containedFields.Add("PortalHeaderMaterial", new DataSetInternalField("PortalHeaderMaterial", ReportStrings.ID.rptsPortalHeaderMaterialID, ReportStrings.ID.rptsPortalHeaderMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("PortalHeaderMaterialPly", new DataSetInternalField("PortalHeaderMaterialPly", ReportStrings.ID.rptsPortalHeaderMaterialPlyID, ReportStrings.ID.rptsPortalHeaderMaterialPlyDescID, typeof(float), 0.0f));
            containedFields.Add("PortalHeaderHeight", new DataSetInternalField("PortalHeaderHeight", ReportStrings.ID.rptsPortalHeadHeightID, ReportStrings.ID.rptsPortalHeaderHeightDescID, typeof(float), 0.0f));
            containedFields.Add("PortalLabel", new DataSetInternalField("PortalLabel", ReportStrings.ID.rptsPortalLabelID, ReportStrings.ID.rptsPortalLabelDescID, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingReferenceSide", new DataSetInternalField("FTAOStripBracingReferenceSide", ReportStrings.ID.rptsStripBracingReferenceSideID, ReportStrings.ID.rptsStripBracingReferenceSideID, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingAttachment", new DataSetInternalField("FTAOStripBracingAttachment", ReportStrings.ID.rptsStripBracingAttachmentID, ReportStrings.ID.rptsStripBracingAttachmentDescID, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingMaterial", new DataSetInternalField("FTAOStripBracingMaterial", ReportStrings.ID.rptsStripBracingMaterialID, ReportStrings.ID.rptsStripBracingMaterialDescID, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingAppliedAgainst", new DataSetInternalField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.rptsStripBracingAppliedAgainstID, ReportStrings.ID.rptsStripBracingAppliedAgainstDescID, typeof(string), string.Empty));
            // IsStudTie is registered false, so no row is treated as a stud-tie row unless set.
            containedFields.Add("IsStudTie", new DataSetInternalField("IsStudTie", ReportStrings.ID.rptsIsStudTieID, ReportStrings.ID.rptsIsStudTieDesc, typeof(bool), false));

            // StudTieGenerateAutomatic is registered as a string, not a bool, which fixes the type
            // its property exposes.
            containedFields.Add("StudTieGenerateAutomatic", new DataSetInternalField("StudTieGenerateAutomatic", ReportStrings.ID.rptsStudTieGenerateAutomaticID, ReportStrings.ID.rptsStudTieGenerateAutomaticDesc, typeof(string), string.Empty));
            containedFields.Add("StudTieSpacing", new DataSetInternalField("StudTieSpacing", ReportStrings.ID.rptsStudTieSpacingID, ReportStrings.ID.rptsStudTieSpacingDesc, typeof(float), 0.0f));
            containedFields.Add("StudTieMaterial", new DataSetInternalField("StudTieMaterial", ReportStrings.ID.rptsStudTieMaterialID, ReportStrings.ID.rptsStudTieMaterialDesc, typeof(string), string.Empty));
            // StudTieQuantity starts at int 0.
            containedFields.Add("StudTieQuantity", new DataSetInternalField("StudTieQuantity", ReportStrings.ID.rptsStudTieQuantityID, ReportStrings.ID.rptsStudTieQuantityDesc, typeof(int), 0));
            containedFields.Add("StudTieAttachment", new DataSetInternalField("StudTieAttachment", ReportStrings.ID.rptsStudTieAttachmentID, ReportStrings.ID.rptsStudTieAttachmentDesc, typeof(string), string.Empty));
            containedFields.Add("StudTieElevationLocation", new DataSetInternalField("StudTieElevationLocation", ReportStrings.ID.rptsStudTieLocationID, ReportStrings.ID.rptsStudTieLocationDesc, typeof(string), string.Empty));
            containedFields.Add("StudTieInstallDimension", new DataSetInternalField("StudTieInstallDimension", ReportStrings.ID.rptsStudTieInstallDimensionID, ReportStrings.ID.rptsStudTieInstallDimensionDesc, typeof(float), 0.0f));
            containedFields.Add("NailingRegionLabel", new DataSetInternalField("NailingRegionLabel", ReportStrings.ID.rptsNailingRegionLabelID, ReportStrings.ID.rptsNailingRegionLabelDesc, typeof(string), string.Empty));
            containedFields.Add("NailingRegionName", new DataSetInternalField("NailingRegionName", ReportStrings.ID.rptsNailingRegionNameID, ReportStrings.ID.rptsNailingRegionNameDesc, typeof(string), string.Empty));
            containedFields.Add("NailingRegionMaxFieldSpacing", new DataSetInternalField("NailingRegionMaxFieldSpacing", ReportStrings.ID.rptsNailingRegionMaxFieldSpacingID, ReportStrings.ID.rptsNailingRegionMaxFieldSpacingDesc, typeof(float), 0.0f));
            containedFields.Add("NailingRegionFieldRows", new DataSetInternalField("NailingRegionFieldRows", ReportStrings.ID.rptsNailingRegionFieldRowsID, ReportStrings.ID.rptsNailingRegionFieldRowsDesc, typeof(int), 0));
            containedFields.Add("NailingRegionRowSpacing", new DataSetInternalField("NailingRegionRowSpacing", ReportStrings.ID.rptsNailingRegionRowSpacingID, ReportStrings.ID.rptsNailingRegionRowSpacingDesc, typeof(float), 0.0f));
            containedFields.Add("NailingRegionFastenerMaterial", new DataSetInternalField("NailingRegionFastenerMaterial", ReportStrings.ID.rptsNailingRegionFastenerMaterialID, ReportStrings.ID.rptsNailingRegionFastenerMaterialDesc, typeof(string), string.Empty));
            // Receptacle keys here must match the property keys exactly, including the presence or
            // absence of the ReceptacleInfo_ prefix.
            containedFields.Add("ReceptacleInfo_PartCode", new DataSetInternalField("ReceptacleInfo_PartCode", ReportStrings.ID.rptsReceptacleInfo_PartCodeID, ReportStrings.ID.rptsReceptacleInfo_PartCodeDesc, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_Attachment", new DataSetInternalField("ReceptacleInfo_Attachment", ReportStrings.ID.rptsReceptacleInfo_AttachmentID, ReportStrings.ID.rptsReceptacleInfo_AttachmentDesc, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInstallLocation", new DataSetInternalField("ReceptacleInstallLocation", ReportStrings.ID.rptsReceptacleInfo_LocationID, ReportStrings.ID.rptsReceptacleInfo_LocationDesc, typeof(float), 0.0f));
            containedFields.Add("ReceptacleInstallHeight", new DataSetInternalField("ReceptacleInstallHeight", ReportStrings.ID.rptsReceptacleInfo_HeightID, ReportStrings.ID.rptsReceptacleInfo_HeightDesc, typeof(float), 0.0f));
            containedFields.Add("ReceptacleInfo_Material", new DataSetInternalField("ReceptacleInfo_Material", ReportStrings.ID.rptsReceptacleInfo_MaterialID, ReportStrings.ID.rptsReceptacleInfo_MaterialDesc, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_PartTypeName", new DataSetInternalField("ReceptacleInfo_PartTypeName", ReportStrings.ID.rptsReceptacleInfo_PartTypeNameID, ReportStrings.ID.rptsReceptacleInfo_PartTypeNameDesc, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_PartTypeDisplayName", new DataSetInternalField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.rptsReceptacleInfo_PartTypeDisplayName_ID, ReportStrings.ID.rptsReceptacleInfo_PartTypeDisplayName_Desc, typeof(string), string.Empty));
            containedFields.Add("ReceptacleWallSide", new DataSetInternalField("ReceptacleWallSide", ReportStrings.ID.rptsPartType_ReceptacleInfo_WallSide, ReportStrings.ID.rptsPartType_ReceptacleInfo_WallSide_Desc, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_ShiftToNearestMember", new DataSetInternalField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.rptsReceptacleInfo_ShiftToNearestMemberID, ReportStrings.ID.rptsReceptacleInfo_ShiftToNearestMemberDesc, typeof(bool), false));
            // This is the last registration, so every property's entry exists once the constructor
            // finishes and the copy constructor's assignments can all succeed.
            containedFields.Add("ReceptacleInfo_ShiftTolerance", new DataSetInternalField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.rptsReceptacleInfo_ShiftToleranceID, ReportStrings.ID.rptsReceptacleInfo_ShiftToleranceDesc, typeof(float), 0.0f));
        }

        /// <summary>
        /// This is a copy constructor for a ProductionRow.
        /// </summary>
        /// <param name="rowToCopy">The ProductionRow to copy from.</param>
        public ProductionRow(ProductionRow rowToCopy) : this()
        {
            //A shallow copy is made instead of a deep copy.

            this.JobName = rowToCopy.JobName;
            // The : this() call has already registered every entry with its default, which each
            // setter in this body needs. rowToCopy must not be null, since its first property read
            // would throw NullReferenceException before anything is copied. Strings and value
            // types are copied by value or as immutable references, so only arrays and
            // object-typed entries end up shared.
            this.BundleName = rowToCopy.BundleName;
            this.MFBaseUnit = rowToCopy.MFBaseUnit;
            this.MFRefUnit = rowToCopy.MFRefUnit;
            this.CountInBundle = rowToCopy.CountInBundle;
            this.LevelName = rowToCopy.LevelName;
            this.IsWallRaked = rowToCopy.IsWallRaked;
            this.WallName = rowToCopy.WallName;
            this.PlateSortOrder = rowToCopy.PlateSortOrder;
            this.IsFirstTopPlate = rowToCopy.IsFirstTopPlate;
            this.IsFirstBottomPlate = rowToCopy.IsFirstBottomPlate;
            this.PlateLength = rowToCopy.PlateLength;
            this.PlateMaterialName = rowToCopy.PlateMaterialName;
            this.PlateRightMiter = rowToCopy.PlateRightMiter;
            this.PlateLeftMiter = rowToCopy.PlateLeftMiter;
            this.PlateRightBevel = rowToCopy.PlateRightBevel;
            this.PlateLeftBevel = rowToCopy.PlateLeftBevel;
            this.IsPlateHeld = rowToCopy.IsPlateHeld;
            this.PlateHoldExtend = rowToCopy.PlateHoldExtend;
            this.StudLayoutStart = rowToCopy.StudLayoutStart;
            this.PanelDiagonal = rowToCopy.PanelDiagonal;
            this.StudLength = rowToCopy.StudLength;
            this.IsBottomPlate = rowToCopy.IsBottomPlate;
            this.IsTopPlate = rowToCopy.IsTopPlate;
            this.StudMaterial = rowToCopy.StudMaterial;
            // StudCount is copied as is, so a source still at -1 yields a copy at -1.
            this.StudCount = rowToCopy.StudCount;
            this.StudSpacing = rowToCopy.StudSpacing;
            this.RowContainsStudInfo = rowToCopy.RowContainsStudInfo;
            this.ProductionInfo = rowToCopy.ProductionInfo;
            this.StudTopPlateStart = rowToCopy.StudTopPlateStart;
            this.StudBottomPlateStart = rowToCopy.StudBottomPlateStart;
            this.StudLeftBevel = rowToCopy.StudLeftBevel;
            this.StudRightBevel = rowToCopy.StudRightBevel;
            this.StudLeftMiter = rowToCopy.StudLeftMiter;
            this.StudRightMiter = rowToCopy.StudRightMiter;
            this.StudSortOrder = rowToCopy.StudSortOrder;
            this.WallContainsComponents = rowToCopy.WallContainsComponents;
            this.ComponentName = rowToCopy.ComponentName;
            this.ComponentStart = rowToCopy.ComponentStart;
            this.ComponentEnd = rowToCopy.ComponentEnd;
            this.ComponentUpDown = rowToCopy.ComponentUpDown;
            this.RowContainsComponentInfo = rowToCopy.RowContainsComponentInfo;
            this.ComponentVerticalOffset = rowToCopy.ComponentVerticalOffset;
            this.ComponentCuttingPieceName = rowToCopy.ComponentCuttingPieceName;
            this.ComponentCuttingMaterial = rowToCopy.ComponentCuttingMaterial;
            this.ComponentCuttingFlat = rowToCopy.ComponentCuttingFlat;
            this.ComponentLeftBevel = rowToCopy.ComponentLeftBevel;
            this.ComponentRightBevel = rowToCopy.ComponentRightBevel;
            this.ComponentLeftMiter = rowToCopy.ComponentLeftMiter;
            this.ComponentRightMiter = rowToCopy.ComponentRightMiter;
            this.ComponentNonFlushHeaderCripple = rowToCopy.ComponentNonFlushHeaderCripple;
            this.ComponentNonFlushFillerCripple = rowToCopy.ComponentNonFlushFillerCripple;
            this.ComponentNonFlushSillCripple = rowToCopy.ComponentNonFlushSillCripple;
            this.ComponentCuttingLength = rowToCopy.ComponentCuttingLength;
            this.ComponentOpeningWidth = rowToCopy.ComponentOpeningWidth;
            this.ComponentOpeningHeight = rowToCopy.ComponentOpeningHeight;
            this.ComponentOpeningHeaderHeight = rowToCopy.ComponentOpeningHeaderHeight;
            this.ComponentTrimmerLeftID = rowToCopy.ComponentTrimmerLeftID;
            this.ComponentTrimmerRightID = rowToCopy.ComponentTrimmerRightID;
            this.WallContainsBlocking = rowToCopy.WallContainsBlocking;
            this.BlockingStartX = rowToCopy.BlockingStartX;
            this.BlockingStartY = rowToCopy.BlockingStartY;
            this.BlockingIsFirstBay = rowToCopy.BlockingIsFirstBay;
            this.BlockingEndX = rowToCopy.BlockingEndX;
            this.BlockingEndY = rowToCopy.BlockingEndY;
            this.BlockingIsLastBay = rowToCopy.BlockingIsLastBay;
            this.BlockingStaggerDistance = rowToCopy.BlockingStaggerDistance;
            // BlockingPlies and BlockingRow keep the source's value, including a -1 default.
            this.BlockingPlies = rowToCopy.BlockingPlies;
            this.BlockingLetIn = rowToCopy.BlockingLetIn;
            this.BlockingNoBlockThroughCripple = rowToCopy.BlockingNoBlockThroughCripple;
            this.BlockingCuttingMaterial = rowToCopy.BlockingCuttingMaterial;
            this.BlockingCuttingLength = rowToCopy.BlockingCuttingLength;
            this.BlockingCuttingLeftBevel = rowToCopy.BlockingCuttingLeftBevel;
            this.BlockingCuttingRightBevel = rowToCopy.BlockingCuttingRightBevel;
            this.BlockingCuttingLeftMiter = rowToCopy.BlockingCuttingLeftMiter;
            this.BlockingCuttingRightMiter = rowToCopy.BlockingCuttingRightMiter;
            this.BlockingRow = rowToCopy.BlockingRow;
            this.BlockingJustification = rowToCopy.BlockingJustification;
            this.RowContainsBlockingInfo = rowToCopy.RowContainsBlockingInfo;
            this.WallContainsStripBracing = rowToCopy.WallContainsStripBracing;
            this.RowContainsStripBracingInfo = rowToCopy.RowContainsStripBracingInfo;
            this.StripBracingType = rowToCopy.StripBracingType;
            this.StripBracingMaterial = rowToCopy.StripBracingMaterial;
            this.StripBracingLength = rowToCopy.StripBracingLength;
            this.StripBracingStartX = rowToCopy.StripBracingStartX;
            this.StripBracingStartY = rowToCopy.StripBracingStartY;
            this.StripBracingEndX = rowToCopy.StripBracingEndX;
            this.StripBracingEndY = rowToCopy.StripBracingEndY;
            this.StripBracingLetIn = rowToCopy.StripBracingLetIn;
            this.WallContainsSheathing = rowToCopy.WallContainsSheathing;
            this.RowContainsSheathingInfo = rowToCopy.RowContainsSheathingInfo;
            this.SheathingStartModifier = rowToCopy.SheathingStartModifier;
            // SheathingLayer and SheathingSortOrder are ints and are copied by value.
            this.SheathingLayer = rowToCopy.SheathingLayer;
            this.SheathingType = rowToCopy.SheathingType;
            this.SheathingWidth = rowToCopy.SheathingWidth;
            this.SheathingHeight = rowToCopy.SheathingHeight;
            this.SheathingMaterial = rowToCopy.SheathingMaterial;
            this.SheathingEndModifier = rowToCopy.SheathingEndModifier;
            this.SheathingStartDistance = rowToCopy.SheathingStartDistance;
            this.SheathingEndDistance = rowToCopy.SheathingEndDistance;
            this.SheathingSortOrder = rowToCopy.SheathingSortOrder;
            this.SheathingOverlapDistance = rowToCopy.SheathingOverlapDistance;
            this.SheathingOverlapString = rowToCopy.SheathingOverlapString;
            // Copies the array reference, not its elements. After copying, setting
            // copy.BottomPoints[0] also changes source.BottomPoints[0]. Assigning a new array to
            // either row breaks the link for that row only.
            this.BottomPoints = rowToCopy.BottomPoints;
            this.IsTopPlateConnected = rowToCopy.IsTopPlateConnected;
            this.IsBottomPlateConnected = rowToCopy.IsBottomPlateConnected;
            // PartTypeEnum holds a boxed enum, so copying the reference shares an object that
            // cannot be changed in place.
            this.PartTypeEnum = rowToCopy.PartTypeEnum;
            this.BottomPlateWallLabel = rowToCopy.BottomPlateWallLabel;
            // Point is a struct, so the copy gets its own value, and later changes to the source's
            // label location do not affect it.
            this.BottomPlateWallLabelLocation = rowToCopy.BottomPlateWallLabelLocation;
            this.MemberIsVertical = rowToCopy.MemberIsVertical;
            // Points ThisRow at the new row rather than at rowToCopy.ThisRow, so reading ThisRow
            // from the copy returns the copy. Copying the source's value would make the copy refer
            // back to the source row.
            this.ThisRow = this;
            // WallObj and Portal are copied by reference, so both rows point at the same objects,
            // and changes made through those objects are seen from both rows.
            this.WallObj = rowToCopy.WallObj;
            this.Portal = rowToCopy.Portal;
            // ElevationPoints, LabelLineSegment and LabelLocation share their arrays with the
            // source in the same way as BottomPoints.
            this.ElevationPoints = rowToCopy.ElevationPoints;
            this.LabelLineSegment = rowToCopy.LabelLineSegment;
            this.LabelLocation = rowToCopy.LabelLocation;
            this.SheathingSheetFull = rowToCopy.SheathingSheetFull;
            this.PartLabel = rowToCopy.PartLabel;
            this.WallHeight = rowToCopy.WallHeight;
            this.WallContainsStackedOpenings = rowToCopy.WallContainsStackedOpenings;
            // MeasureCrippleFrom is copied as an object reference to the source's boxed value.
            this.MeasureCrippleFrom = rowToCopy.MeasureCrippleFrom;
            this.BoardFootageSheathing = rowToCopy.BoardFootageSheathing;
            this.BoardFootageActualLength = rowToCopy.BoardFootageActualLength;
            this.BoardFootage = rowToCopy.BoardFootage;
            this.IsElevationHatched = rowToCopy.IsElevationHatched;
            this.PanelUniqueID = rowToCopy.PanelUniqueID;
            this.BundleUniqueID = rowToCopy.BundleUniqueID;
            this.TopPlateTrenchDepth = rowToCopy.TopPlateTrenchDepth;
            this.BotPlateTrenchDepth = rowToCopy.BotPlateTrenchDepth;
            this.Weight = rowToCopy.Weight;
            this.FastenerGeneral_MaterialName = rowToCopy.FastenerGeneral_MaterialName;
            this.FastenerGeneral_IsLooseFasteners = rowToCopy.FastenerGeneral_IsLooseFasteners;
            this.FastenerGeneral_Layer = rowToCopy.FastenerGeneral_Layer;
            this.FastenerGeneral_FieldSpacing = rowToCopy.FastenerGeneral_FieldSpacing;
            this.FastenerGeneral_EdgeSpacing = rowToCopy.FastenerGeneral_EdgeSpacing;
            this.FastenerGeneral_PerimeterRows = rowToCopy.FastenerGeneral_PerimeterRows;
            this.FastenerGeneral_EndGap = rowToCopy.FastenerGeneral_EndGap;
            this.FastenerGeneral_ZoneName = rowToCopy.FastenerGeneral_ZoneName;
            this.RowContainsSheathingFastenerGeneralInfo = rowToCopy.RowContainsSheathingFastenerGeneralInfo;
            this.CompUniqueNum = rowToCopy.CompUniqueNum;
            this.ComponentTypeID = rowToCopy.ComponentTypeID;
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
            this.HoldownInstallDimension = rowToCopy.HoldownInstallDimension;
            this.ShearComponentType = rowToCopy.ShearComponentType;
            this.ShearModel = rowToCopy.ShearModel;
            this.ShearPlacementType = rowToCopy.ShearPlacementType;
            this.ShearFabricationType = rowToCopy.ShearFabricationType;
            this.ShearStrappingAttachment = rowToCopy.ShearStrappingAttachment;
            this.ShearStrappingMaterial = rowToCopy.ShearStrappingMaterial;
            this.ShearCavityDirection = rowToCopy.ShearCavityDirection;
            this.PortalFabricationType = rowToCopy.PortalFabricationType;
            this.PortalWallSide = rowToCopy.PortalWallSide;
            this.PortalLeftComponent = rowToCopy.PortalLeftComponent;
            this.PortalLeftComponentPlacementType = rowToCopy.PortalLeftComponentPlacementType;
            this.PortalLeftPanelModel = rowToCopy.PortalLeftPanelModel;
            this.PortalLeftPanelStrappingAttachment = rowToCopy.PortalLeftPanelStrappingAttachment;
            this.PortalLeftPanelStrappingMaterial = rowToCopy.PortalLeftPanelStrappingMaterial;
            this.PortalLeftPostModel = rowToCopy.PortalLeftPostModel;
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
            this.StudTieInstallDimension = rowToCopy.StudTieInstallDimension;
            this.NailingRegionLabel = rowToCopy.NailingRegionLabel;
            this.NailingRegionName = rowToCopy.NailingRegionName;
            this.NailingRegionMaxFieldSpacing = rowToCopy.NailingRegionMaxFieldSpacing;
            this.NailingRegionFieldRows = rowToCopy.NailingRegionFieldRows;
            this.NailingRegionRowSpacing = rowToCopy.NailingRegionRowSpacing;
            this.NailingRegionFastenerMaterial = rowToCopy.NailingRegionFastenerMaterial;
            this.ReceptacleInfo_PartCode = rowToCopy.ReceptacleInfo_PartCode;
            this.ReceptacleInfo_Attachment = rowToCopy.ReceptacleInfo_Attachment;
            this.ReceptacleInstallLocation = rowToCopy.ReceptacleInstallLocation;
            this.ReceptacleInstallHeight = rowToCopy.ReceptacleInstallHeight;
            this.ReceptacleInfo_Material = rowToCopy.ReceptacleInfo_Material;
            this.ReceptacleInfo_PartTypeName = rowToCopy.ReceptacleInfo_PartTypeName;
            this.ReceptacleInfo_PartTypeDisplayName = rowToCopy.ReceptacleInfo_PartTypeDisplayName;
            this.ReceptacleWallSide = rowToCopy.ReceptacleWallSide;
            this.ReceptacleInfo_ShiftToNearestMember = rowToCopy.ReceptacleInfo_ShiftToNearestMember;
            // This is the last copied column. Any key registered in the parameterless constructor
            // without a matching assignment in this body keeps its default in the copy.
            this.ReceptacleInfo_ShiftTolerance = rowToCopy.ReceptacleInfo_ShiftTolerance;
        }
    }
}
