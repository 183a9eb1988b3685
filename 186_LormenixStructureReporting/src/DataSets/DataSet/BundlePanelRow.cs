/*
 * Defines one reporting row for a wall bundle: wall name and dimensions, elevation geometry as
 * point arrays, opening polygons and their types, plate trench depths, grades and sizes, board
 * footage, weight and unit strings. Every public property is a typed view over one entry in the
 * inherited containedFields collection, found by a string key equal to the property name. The
 * default constructor registers each entry with a column-name string ID, a help-text string ID,
 * the CLR type and a starting value. The copy constructor runs that first and then writes each
 * value from another row through the setters.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Utilities;
using System.Windows;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Holds no storage of its own; all state lives in containedFields, so a new property needs
    /// both an accessor here and a matching Add in the default constructor under the same key.
    /// </summary>
    public class BundlePanelRow : BaseReportingRow
    {
        /// <summary>
        /// Each accessor looks up its key in containedFields and casts Value to the declared type.
        /// The key string must match the one used in the constructor exactly, or the lookup fails
        /// at runtime.
        /// </summary>
        public string BundleName { get { return (string)containedFields["BundleName"].Value; } set { containedFields["BundleName"].Value = value; } }
        public string WallName { get { return (string)containedFields["WallName"].Value; } set { containedFields["WallName"].Value = value; } }
        /// <summary>
        /// The getter casts Value to float, so whatever is stored under this key must be a float;
        /// the constructor's 0.0f default keeps that true for a fresh row.
        /// </summary>
        public float WallLength { get { return (float)containedFields["WallLength"].Value; } set { containedFields["WallLength"].Value = value; } }
        public float WallHeight { get { return (float)containedFields["WallHeight"].Value; } set { containedFields["WallHeight"].Value = value; } }
        public float WallThickness { get { return (float)containedFields["WallThickness"].Value; } set { containedFields["WallThickness"].Value = value; } }

        public float BundleElevLeftLoc { get { return (float)containedFields["BundleElevLeftLoc"].Value; } set { containedFields["BundleElevLeftLoc"].Value = value; } }
        /// <summary>
        /// System.Windows.Point, so coordinates are doubles; a fresh row returns an empty array
        /// here, not null.
        /// </summary>
        public Point[] BundleElevPoints { get { return (Point[])containedFields["BundleElevPoints"].Value; } set { containedFields["BundleElevPoints"].Value = value; } }
        /// <summary>
        /// Jagged array: each inner Point array is one polygon, and the outer array lists the
        /// polygons.
        /// </summary>
        public Point[][] BundleSheetPolygons { get { return (Point[][])containedFields["BundleSheetPolygons"].Value; } set { containedFields["BundleSheetPolygons"].Value = value; } }
        /// <summary>
        /// Same jagged layout as the sheet polygons, with one inner array per opening outline.
        /// </summary>
        public Point[][] BundleWallOpenings { get { return (Point[][])containedFields["BundleWallOpenings"].Value; } set { containedFields["BundleWallOpenings"].Value = value; } }
        /// <summary>
        /// Parallel to BundleWallOpenings by position, but nothing in this class keeps the two
        /// arrays the same length; whoever fills them must keep them aligned.
        /// </summary>
        public Daldaren.Entity.OpeningType[] BundleWallOpeningsTypes { get { return (Daldaren.Entity.OpeningType[])containedFields["BundleWallOpeningsTypes"].Value; } set { containedFields["BundleWallOpeningsTypes"].Value = value; } }

        public string WallGapType { get { return (string)containedFields["WallGapType"].Value; } set { containedFields["WallGapType"].Value = value; } }
        public float WallOffset { get { return (float)containedFields["WallOffset"].Value; } set { containedFields["WallOffset"].Value = value; } }
        /// <summary>
        /// Starts at -1 in the constructor, so a fresh row never reads back 0 here.
        /// </summary>
        public int ContainedRow { get { return (int)containedFields["ContainedRow"].Value; } set { containedFields["ContainedRow"].Value = value; } }
        public string WallType { get { return (string)containedFields["WallType"].Value; } set { containedFields["WallType"].Value = value; } }
        public string WallSheathingMaterial { get { return (string)containedFields["WallSheathingMaterial"].Value; } set { containedFields["WallSheathingMaterial"].Value = value; } }

        public float BoardFootage { get { return (float)containedFields["BoardFootage"].Value; } set { containedFields["BoardFootage"].Value = value; } }
        public int PanelConsolidationNumber { get { return (int)containedFields["PanelConsolidationNumber"].Value; } set { containedFields["PanelConsolidationNumber"].Value = value; } }
        /// <summary>
        /// Flag only; setting it changes no other field of the row.
        /// </summary>
        public bool IsEmptyRow { get { return (bool)containedFields["IsEmptyRow"].Value; } set { containedFields["IsEmptyRow"].Value = value; } }
        public string BundleUniqueID { get { return (string)containedFields["BundleUniqueID"].Value; } set { containedFields["BundleUniqueID"].Value = value; } }
        public float BoardFootageActualLength { get { return (float)containedFields["BoardFootageActualLength"].Value; } set { containedFields["BoardFootageActualLength"].Value = value; } }
        public string MFBaseUnit { get { return (string)containedFields["MFBaseUnit"].Value; } set { containedFields["MFBaseUnit"].Value = value; } }
        public string MFRefUnit { get { return (string)containedFields["MFRefUnit"].Value; } set { containedFields["MFRefUnit"].Value = value; } }
        public float BoardFootageSheathing { get { return (float)containedFields["BoardFootageSheathing"].Value; } set { containedFields["BoardFootageSheathing"].Value = value; } }
        public float TopPlateTrenchDepth { get { return (float)containedFields["TopPlateTrenchDepth"].Value; } set { containedFields["TopPlateTrenchDepth"].Value = value; } }
        public float BotPlateTrenchDepth { get { return (float)containedFields["BotPlateTrenchDepth"].Value; } set { containedFields["BotPlateTrenchDepth"].Value = value; } }
        public float Weight { get { return (float)containedFields["Weight"].Value; } set { containedFields["Weight"].Value = value; } }
        public string TopPlateGrade { get { return (string)containedFields["TopPlateGrade"].Value; } set { containedFields["TopPlateGrade"].Value = value; } }
        public string BotPlateGrade { get { return (string)containedFields["BotPlateGrade"].Value; } set { containedFields["BotPlateGrade"].Value = value; } }
        public string TopPlateSize { get { return (string)containedFields["TopPlateSize"].Value; } set { containedFields["TopPlateSize"].Value = value; } }
        public string BotPlateSize { get { return (string)containedFields["BotPlateSize"].Value; } set { containedFields["BotPlateSize"].Value = value; } }
        /// <summary>
        /// Its default is chosen when the row is built, from the current program configuration, not
        /// fixed in code.
        /// </summary>
        public bool IsBundleElevationLabelCentered { get { return (bool)containedFields["IsBundleElevationLabelCentered"].Value; } set { containedFields["IsBundleElevationLabelCentered"].Value = value; } }

        /// <summary>
        /// The base constructor and any base field initializers run before this body, so
        /// containedFields is already available when the entries below are added.
        /// </summary>
        public BundlePanelRow()
            : base()
        {
            // Arguments are the key, the column-name string ID, the help-text string ID, the
            // stored type and the initial value. Each key is added once, and its initial value
            // must already have the declared type so the getter's cast succeeds before any setter
            // runs.
            containedFields.Add("BundleName",
                new DataSetInternalField("BundleName",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BundlName_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BundlName_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("WallName",
                new DataSetInternalField("WallName",
                    ReportingStrings.ReportStrings.ID.Wall_Name_ColumnName,
                    ReportingStrings.ReportStrings.ID.Wall_Name_HelpText,
                    typeof(string),
                    string.Empty));
            // The 0.0f suffix matters: a literal 0 or 0.0 would store an int or double, and the
            // getter's float cast would then fail on a row that was never set.
            containedFields.Add("WallLength",
                new DataSetInternalField("WallLength",
                    ReportingStrings.ReportStrings.ID.Wall_Length_ColumnName,
                    ReportingStrings.ReportStrings.ID.Wall_Length_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("WallHeight",
                new DataSetInternalField("WallHeight",
                    ReportingStrings.ReportStrings.ID.Wall_Height_ColumnName,
                    ReportingStrings.ReportStrings.ID.Wall_Height_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("WallThickness",
                new DataSetInternalField("WallThickness",
                    ReportingStrings.ReportStrings.ID.Wall_Thickness_ColumnName,
                    ReportingStrings.ReportStrings.ID.Wall_Thickness_HelpText,
                    typeof(float),
                    0.0f));

            // The bundle elevation entries reuse the panel elevation string IDs for their column
            // name and help text.
            containedFields.Add("BundleElevLeftLoc",
                new DataSetInternalField("BundleElevLeftLoc",
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelElevLeftLoc_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelElevLeftLoc_HelpText,
                    typeof(float),
                    0.0f));
            // A zero-length array rather than null, so callers can take Length or loop over the
            // points of an unset row without a null check.
            containedFields.Add("BundleElevPoints",
                new DataSetInternalField("BundleElevPoints",
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelElevPoints_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelElevPoints_HelpText,
                    typeof(Point[]),
                    new Point[0]));
            // new Point[0][] is an empty outer array with no polygons, matching the jagged
            // typeof(Point[][]) declared beside it.
            containedFields.Add("BundleSheetPolygons",
                new DataSetInternalField("BundleSheetPolygons",
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelSheetPolygons_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelSheetPolygons_HelpText,
                    typeof(Point[][]),
                    new Point[0][]));
            containedFields.Add("BundleWallOpenings",
                new DataSetInternalField("BundleWallOpenings",
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelWallOpenings_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelWallOpenings_HelpText,
                    typeof(Point[][]),
                    new Point[0][]));
            // Empty by default, the same as BundleWallOpenings, so both parallel arrays start with
            // length 0.
            containedFields.Add("BundleWallOpeningsTypes",
                new DataSetInternalField("BundleWallOpeningsTypes",
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelWallOpeningsTypes_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelWallOpeningsTypes_HelpText,
                    typeof(Daldaren.Entity.OpeningType[]),
                    new Daldaren.Entity.OpeningType[0]));
            containedFields.Add("WallGapType",
                new DataSetInternalField("WallGapType",
                    ReportingStrings.ReportStrings.ID.Wall_GapType_ColumnName,
                    ReportingStrings.ReportStrings.ID.Wall_GapType_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("WallOffset",
                new DataSetInternalField("WallOffset",
                    ReportingStrings.ReportStrings.ID.Wall_WallOffset_ColumnName,
                    ReportingStrings.ReportStrings.ID.Wall_WallOffset_HelpText,
                    typeof(float),
                    0.0f));
            // -1 is an int literal, matching typeof(int); the getter's int cast would fail if a
            // long or other numeric type were stored here instead.
            containedFields.Add("ContainedRow",
                new DataSetInternalField("ContainedRow",
                    ReportingStrings.ReportStrings.ID.Category_Panel_ContainedRow_Name,
                    ReportingStrings.ReportStrings.ID.Category_Panel_ContainedRow_HelpText,
                    typeof(int),
                    -1));
            containedFields.Add("WallType",
              new DataSetInternalField("WallType",
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelType_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_PanelType_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("WallSheathingMaterial",
              new DataSetInternalField("WallSheathingMaterial",
                    ReportingStrings.ReportStrings.ID.Category_Panel_WallSheathingMaterial_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_WallSheathingMaterial_HelpText,
                    typeof(string),
                    string.Empty));

            // The board footage entries BoardFootage, BoardFootageActualLength and
            // BoardFootageSheathing are separate floats, and none is computed from another in this
            // class.
            containedFields.Add("BoardFootage",
                new DataSetInternalField("BoardFootage",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BoardFootage_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BoardFootage_HelpText,
                    typeof(float),
                    0.0f));
            // Also starts at -1, like ContainedRow.
            containedFields.Add("PanelConsolidationNumber",
                new DataSetInternalField("PanelConsolidationNumber",
                    ReportingStrings.ReportStrings.ID.Category_Panel_ConsoidationPanelID_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_ConsoidationPanelID_HelpText,
                    typeof(int),
                    -1));
            // New rows start as not empty; code that builds placeholder rows has to set this
            // explicitly.
            containedFields.Add("IsEmptyRow",
               new DataSetInternalField("IsEmptyRow",
                   ReportingStrings.ReportStrings.ID.Category_Engineering_IsEmptyRow_Name,
                   ReportingStrings.ReportStrings.ID.Category_Engineering_IsEmptyRow_HelpText,
                   typeof(bool),
                   false));
            containedFields.Add("BundleUniqueID",
                new DataSetInternalField("BundleUniqueID",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BundleUniqueID_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BundleUniqueID_HelpText,
                    typeof(string),
                    string.Empty));

            containedFields.Add("BoardFootageActualLength",
                new DataSetInternalField("BoardFootageActualLength",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BoardFootageActualLength_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BoardFootageActualLength_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("MFBaseUnit",
                new DataSetInternalField("MFBaseUnit",
                    ReportingStrings.ReportStrings.ID.Category_Panel_MFBaseUnit_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_MFBaseUnit_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("MFRefUnit",
                new DataSetInternalField("MFRefUnit",
                    ReportingStrings.ReportStrings.ID.Category_Panel_MFRefUnit_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_MFRefUnit_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("BoardFootageSheathing",
                new DataSetInternalField("BoardFootageSheathing",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BoardFootageSheathing_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BoardFootageSheathing_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("TopPlateTrenchDepth",
                new DataSetInternalField("TopPlateTrenchDepth",
                    ReportingStrings.ReportStrings.ID.Category_Panel_TopPlateTrenchDepth_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_TopPlateTrenchDepth_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("BotPlateTrenchDepth",
                new DataSetInternalField("BotPlateTrenchDepth",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BotPlateTrenchDepth_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BotPlateTrenchDepth_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("Weight",
                new DataSetInternalField("Weight",
                    ReportingStrings.ReportStrings.ID.Category_Panel_Weight_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_Weight_HelpText,
                    typeof(float),
                    0.0f));
            containedFields.Add("TopPlateGrade",
                new DataSetInternalField("TopPlateGrade",
                    ReportingStrings.ReportStrings.ID.Category_Panel_TopPlateGrade_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_TopPlateGrade_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("BotPlateGrade",
                new DataSetInternalField("BotPlateGrade",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BotPlateGrade_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BotPlateGrade_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("TopPlateSize",
                new DataSetInternalField("TopPlateSize",
                    ReportingStrings.ReportStrings.ID.Category_Panel_TopPlateSize_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_TopPlateSize_HelpText,
                    typeof(string),
                    string.Empty));
            containedFields.Add("BotPlateSize",
                new DataSetInternalField("BotPlateSize",
                    ReportingStrings.ReportStrings.ID.Category_Panel_BotPlateSize_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_BotPlateSize_HelpText,
                    typeof(string),
                    string.Empty));
            // The default is the result of ProgramConfiguration.IsCurrentConfiguration at
            // construction time, so two rows made under different configurations can start with
            // different values.
            containedFields.Add("IsBundleElevationLabelCentered",
                new DataSetInternalField("IsBundleElevationLabelCentered",
                    ReportingStrings.ReportStrings.ID.Category_Panel_IsBundleElevationLabelCentered_ColumnName,
                    ReportingStrings.ReportStrings.ID.Category_Panel_IsBundleElevationLabelCentered_HelpText,
                    typeof(bool),
                    ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AMD)));
        }

        /// <summary>
        /// this() must run first: it registers every key, and each setter below only writes to an
        /// entry that already exists.
        /// </summary>
        public BundlePanelRow(BundlePanelRow rowToCopy)
            : this()
        {
            // Values are copied one by one through the setters, so a property left off this list
            // would keep its default from this() instead of the source row's value.
            BundleName = rowToCopy.BundleName;
            WallName = rowToCopy.WallName;
            WallLength = rowToCopy.WallLength;
            WallHeight = rowToCopy.WallHeight;
            WallThickness = rowToCopy.WallThickness;

            BundleElevLeftLoc = rowToCopy.BundleElevLeftLoc;
            // The point and polygon arrays are assigned as they are, with no element-by-element
            // copy in this constructor.
            BundleElevPoints = rowToCopy.BundleElevPoints;
            BundleSheetPolygons = rowToCopy.BundleSheetPolygons;
            BundleWallOpenings = rowToCopy.BundleWallOpenings;
            BundleWallOpeningsTypes = rowToCopy.BundleWallOpeningsTypes;
            WallGapType = rowToCopy.WallGapType;
            WallOffset = rowToCopy.WallOffset;

            // ContainedRow and PanelConsolidationNumber are copied from the source too, so a fresh
            // copy keeps the source's numbers rather than -1.
            ContainedRow = rowToCopy.ContainedRow;
            WallType = rowToCopy.WallType;
            WallSheathingMaterial = rowToCopy.WallSheathingMaterial;

            BoardFootage = rowToCopy.BoardFootage;
            PanelConsolidationNumber = rowToCopy.PanelConsolidationNumber;
            IsEmptyRow = rowToCopy.IsEmptyRow;
            BundleUniqueID = rowToCopy.BundleUniqueID;

            BoardFootageActualLength = rowToCopy.BoardFootageActualLength;
            MFBaseUnit = rowToCopy.MFBaseUnit;
            MFRefUnit = rowToCopy.MFRefUnit;
            BoardFootageSheathing = rowToCopy.BoardFootageSheathing;
            TopPlateTrenchDepth = rowToCopy.TopPlateTrenchDepth;
            BotPlateTrenchDepth = rowToCopy.BotPlateTrenchDepth;
            Weight = rowToCopy.Weight;
            TopPlateGrade = rowToCopy.TopPlateGrade;
            BotPlateGrade = rowToCopy.BotPlateGrade;
            TopPlateSize = rowToCopy.TopPlateSize;
            BotPlateSize = rowToCopy.BotPlateSize;
            // Overwrites the configuration-based default set in this(), so the copy keeps the
            // source row's setting even if the configuration has changed since.
            IsBundleElevationLabelCentered = rowToCopy.IsBundleElevationLabelCentered;
        }
    }
}
