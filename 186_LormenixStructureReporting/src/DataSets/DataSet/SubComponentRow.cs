/*
 * Holds one report row of job, level, wall, bundle, member geometry, label, ripped-stud, material
 * and corner-filler values. It keeps every value in the base class's containedFields collection
 * under a string key, not in ordinary backing fields. The parameterless constructor registers each
 * key with a value type, a pair of ReportStrings.ID values and a default. Each typed property then
 * reads or writes the Value of its entry by that same key and casts the result on the way out. The
 * copy constructor runs the parameterless constructor first, so every key exists before it assigns
 * each property from the source row. Adding a value therefore takes three matching edits: a
 * property, an Add call and a copy line.
 */
#pragma warning disable

using System.Windows;

using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Shared;
using Daldaren.Member;


namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// The class is exposed through several row interfaces, but its properties hold no state of
    /// their own. Any code reaching the row through any of those interfaces reads and writes the
    /// same containedFields entries.
    /// </summary>
    public class SubComponentRow : BaseReportingRow, IElevationViewDataRow, IBottomPlateViewDataRow, IReportOnRippedStudRow, IDataRow, IReportOnMaterialInfoRow
    {
        /// <summary>
        /// Each property pairs a getter and a setter on one key. The key string must match,
        /// character for character, the name passed to containedFields.Add in the constructor. A
        /// typo in either place makes the lookup use a key that was never registered.
        /// </summary>
        public string         JobName { get { return (string) containedFields["JobName"].Value;} set { containedFields["JobName"].Value = value; } }
        public string         LevelName { get { return (string) containedFields["LevelName"].Value;} set { containedFields["LevelName"].Value = value; } }
        public string         CompName { get { return (string) containedFields["CompName"].Value;} set { containedFields["CompName"].Value = value; } }
        public string         BundleName { get { return (string) containedFields["BundleName"].Value;} set { containedFields["BundleName"].Value = value; } }
        public string         MFBaseUnit { get { return (string) containedFields["MFBaseUnit"].Value;} set { containedFields["MFBaseUnit"].Value = value; } }
        public string         MFRefUnit { get { return (string) containedFields["MFRefUnit"].Value;} set { containedFields["MFRefUnit"].Value = value; } }
        /// <summary>
        /// The registered default is the int literal -1, so a fresh row reports -1 here until a
        /// caller assigns a real number.
        /// </summary>
        public int             CompUniqueNum { get { return (int) containedFields["CompUniqueNum"].Value;} set { containedFields["CompUniqueNum"].Value = value; } }
        /// <summary>
        /// CompGroupNum is registered with the same -1 default as CompUniqueNum.
        /// </summary>
        public int             CompGroupNum { get { return (int) containedFields["CompGroupNum"].Value;} set { containedFields["CompGroupNum"].Value = value; } }
        public string         MemberMaterial { get { return (string) containedFields["MemberMaterial"].Value;} set { containedFields["MemberMaterial"].Value = value; } }
        /// <summary>
        /// MemberLength is stored as a float. The constructor seeds it with 0f, so the getter's
        /// float cast meets a float on a fresh row, not an int.
        /// </summary>
        public float             MemberLength { get { return (float) containedFields["MemberLength"].Value;} set { containedFields["MemberLength"].Value = value; } }
        public string         MemberType { get { return (string) containedFields["MemberType"].Value;} set { containedFields["MemberType"].Value = value; } }
        public string         MemberOrientation { get { return (string) containedFields["MemberOrientation"].Value;} set { containedFields["MemberOrientation"].Value = value; } }
        /// <summary>
        /// BottomPoints is registered with a zero-length array rather than null. On a fresh row it
        /// can be enumerated without a null check and yields no points.
        /// </summary>
        public Point[]         BottomPoints { get { return (Point[]) containedFields["BottomPoints"].Value;} set { containedFields["BottomPoints"].Value = value; } }
        /// <summary>
        /// The bool flags such as this one are all registered with false, so each reads false until
        /// set.
        /// </summary>
        public bool         IsTopPlateConnected { get { return (bool) containedFields["IsTopPlateConnected"].Value;} set { containedFields["IsTopPlateConnected"].Value = value; } }
        public bool         IsBottomPlateConnected { get { return (bool) containedFields["IsBottomPlateConnected"].Value;} set { containedFields["IsBottomPlateConnected"].Value = value; } }
        /// <summary>
        /// PartTypeEnum is typed object, and its getter does no cast. Its registered default is the
        /// Filler value of Daldaren.Member.MemberType. Callers must cast the returned object
        /// themselves before comparing it with an enum value.
        /// </summary>
        public object     PartTypeEnum { get { return containedFields["PartTypeEnum"].Value;} set { containedFields["PartTypeEnum"].Value = value; } }
        public string         BottomPlateWallLabel { get { return (string) containedFields["BottomPlateWallLabel"].Value;} set { containedFields["BottomPlateWallLabel"].Value = value; } }
        /// <summary>
        /// This holds a single System.Windows.Point, a value type, registered as (0, 0). The getter
        /// hands back a copy, so changing X or Y on the returned value does not alter the row.
        /// Assign a whole new Point through the setter instead.
        /// </summary>
        public Point         BottomPlateWallLabelLocation { get { return (Point) containedFields["BottomPlateWallLabelLocation"].Value;} set { containedFields["BottomPlateWallLabelLocation"].Value = value; } }
        /// <summary>
        /// MemberIsVertical is a plain bool, registered false, read with a bool cast.
        /// </summary>
        public bool         MemberIsVertical { get { return (bool) containedFields["MemberIsVertical"].Value;} set { containedFields["MemberIsVertical"].Value = value; } }
        public string         WallName { get { return (string) containedFields["WallName"].Value;} set { containedFields["WallName"].Value = value; } }
        /// <summary>
        /// ThisRow lets the row reach itself through its own field collection. The constructor
        /// registers this as the value, so reading ThisRow returns the same object, typed as
        /// IDataRow.
        /// </summary>
        public IDataRow         ThisRow { get { return (IDataRow) containedFields["ThisRow"].Value;} set { containedFields["ThisRow"].Value = value; } }
        /// <summary>
        /// WallObj is typed object but registered with string.Empty. Until a caller assigns
        /// something else, the getter returns an empty string rather than null. Code that reads it
        /// should check the runtime type before casting.
        /// </summary>
        public object     WallObj { get { return containedFields["WallObj"].Value;} set { containedFields["WallObj"].Value = value; } }
        /// <summary>
        /// ElevationPoints, LabelLineSegment and LabelLocation are point arrays. Like BottomPoints,
        /// each is registered with its own zero-length array.
        /// </summary>
        public Point[]         ElevationPoints { get { return (Point[]) containedFields["ElevationPoints"].Value;} set { containedFields["ElevationPoints"].Value = value; } }
        public Point[]         LabelLineSegment { get { return (Point[]) containedFields["LabelLineSegment"].Value;} set { containedFields["LabelLineSegment"].Value = value; } }
        public Point[]         LabelLocation { get { return (Point[]) containedFields["LabelLocation"].Value;} set { containedFields["LabelLocation"].Value = value; } }
        /// <summary>
        /// SheathingSheetFull and RowContainsSheathingInfo are separate flags, both registered
        /// false, and each must be set on its own.
        /// </summary>
        public bool         SheathingSheetFull { get { return (bool) containedFields["SheathingSheetFull"].Value;} set { containedFields["SheathingSheetFull"].Value = value; } }
        public string         PartLabel { get { return (string) containedFields["PartLabel"].Value;} set { containedFields["PartLabel"].Value = value; } }
        /// <summary>
        /// Portal follows the same pattern as WallObj: an uncast object property registered with
        /// string.Empty.
        /// </summary>
        public object     Portal { get { return containedFields["Portal"].Value;} set { containedFields["Portal"].Value = value; } }
        /// <summary>
        /// MeasureCrippleFrom is returned uncast as object. Its registered default is the MUDSILL
        /// value of Daldaren.Shared.DisplayProperties.FirstCrippleDimensionFrom, so callers cast it
        /// to that enum to test it.
        /// </summary>
        public object     MeasureCrippleFrom { get { return containedFields["MeasureCrippleFrom"].Value;} set { containedFields["MeasureCrippleFrom"].Value = value; } }
        public bool         IsStudComponent { get { return (bool) containedFields["IsStudComponent"].Value;} set { containedFields["IsStudComponent"].Value = value; } }
        public bool         IsElevationHatched { get { return (bool) containedFields["IsElevationHatched"].Value;} set { containedFields["IsElevationHatched"].Value = value; } }
        /// <summary>
        /// BundleUniqueID, PanelUniqueID and ParentWallUniqueID are plain strings, each registered
        /// with string.Empty.
        /// </summary>
        public string         BundleUniqueID { get { return (string) containedFields["BundleUniqueID"].Value;} set { containedFields["BundleUniqueID"].Value = value; } }
        public string         PanelUniqueID { get { return (string) containedFields["PanelUniqueID"].Value;} set { containedFields["PanelUniqueID"].Value = value; } }
        public bool         RowContainsSheathingInfo { get { return (bool) containedFields["RowContainsSheathingInfo"].Value;} set { containedFields["RowContainsSheathingInfo"].Value = value; } }
        /// <summary>
        /// CountInBundle is stored as a string, not a number. Any arithmetic on it needs a parse
        /// first, and its registered default is string.Empty.
        /// </summary>
        public string         CountInBundle { get { return (string) containedFields["CountInBundle"].Value;} set { containedFields["CountInBundle"].Value = value; } }
        /// <summary>
        /// WallUniqueOrder defaults to -1, which is less than any order number of 0 or more. In an
        /// ascending sort, a row that was never assigned an order comes ahead of one with order 0.
        /// </summary>
        public int             WallUniqueOrder { get { return (int) containedFields["WallUniqueOrder"].Value;} set { containedFields["WallUniqueOrder"].Value = value; } }
        /// <summary>
        /// IsRippedStud is a flag registered false. The three RippedStud float measurements that
        /// follow are each registered as 0f.
        /// </summary>
        public bool         IsRippedStud { get { return (bool) containedFields["IsRippedStud"].Value;} set { containedFields["IsRippedStud"].Value = value; } }
        public float         RippedStudShortWidth { get { return (float) containedFields["RippedStudShortWidth"].Value;} set { containedFields["RippedStudShortWidth"].Value = value; } }
        public float         RippedStudLongWidth { get { return (float) containedFields["RippedStudLongWidth"].Value;} set { containedFields["RippedStudLongWidth"].Value = value; } }
        public float         RippedStudAngle { get { return (float) containedFields["RippedStudAngle"].Value;} set { containedFields["RippedStudAngle"].Value = value; } }
        /// <summary>
        /// MaterialInfo_MaterialID is a System.Guid read with a Guid cast. It is registered with
        /// System.Guid.Empty.
        /// </summary>
        public System.Guid         MaterialInfo_MaterialID { get { return (System.Guid) containedFields["MaterialInfo_MaterialID"].Value;} set { containedFields["MaterialInfo_MaterialID"].Value = value; } }
        /// <summary>
        /// The MaterialInfo_ values are registered as 0f for the two lengths, string.Empty for the
        /// panel type and false for the precut flag.
        /// </summary>
        public float         MaterialInfo_StockLength { get { return (float) containedFields["MaterialInfo_StockLength"].Value;} set { containedFields["MaterialInfo_StockLength"].Value = value; } }
        public string         MaterialInfo_PanelType { get { return (string) containedFields["MaterialInfo_PanelType"].Value;} set { containedFields["MaterialInfo_PanelType"].Value = value; } }
        public float         MaterialInfo_ActualBoardLength { get { return (float) containedFields["MaterialInfo_ActualBoardLength"].Value;} set { containedFields["MaterialInfo_ActualBoardLength"].Value = value; } }
        public bool         MaterialInfo_IsPrecut { get { return (bool) containedFields["MaterialInfo_IsPrecut"].Value;} set { containedFields["MaterialInfo_IsPrecut"].Value = value; } }
        /// <summary>
        /// ComponentTypeID is a string, registered empty like the other identifiers.
        /// </summary>
        public string         ComponentTypeID { get { return (string) containedFields["ComponentTypeID"].Value;} set { containedFields["ComponentTypeID"].Value = value; } }
        public string         ParentWallUniqueID { get { return (string) containedFields["ParentWallUniqueID"].Value;} set { containedFields["ParentWallUniqueID"].Value = value; } }
        /// <summary>
        /// The CornerFiller values are two strings for scheme and material and two float heights
        /// registered as 0f, plus a label string.
        /// </summary>
        public string         CornerFillerCurrentScheme { get { return (string) containedFields["CornerFillerCurrentScheme"].Value;} set { containedFields["CornerFillerCurrentScheme"].Value = value; } }
        public string         CornerFillerMaterial { get { return (string) containedFields["CornerFillerMaterial"].Value;} set { containedFields["CornerFillerMaterial"].Value = value; } }
        public float         CornerFillerTopHeight { get { return (float) containedFields["CornerFillerTopHeight"].Value;} set { containedFields["CornerFillerTopHeight"].Value = value; } }
        public float         CornerFillerBottomHeight { get { return (float) containedFields["CornerFillerBottomHeight"].Value;} set { containedFields["CornerFillerBottomHeight"].Value = value; } }
        public string         CornerFillerLabel { get { return (string) containedFields["CornerFillerLabel"].Value;} set { containedFields["CornerFillerLabel"].Value = value; } }
        /// <summary>
        /// IsLooseMember is the last key registered in the constructor and the last one copied by
        /// the copy constructor.
        /// </summary>
        public bool         IsLooseMember { get { return (bool) containedFields["IsLooseMember"].Value;} set { containedFields["IsLooseMember"].Value = value; } }
        
        /// <summary>
        /// Registers every key before any property can be used; a property read before its key is
        /// added has no entry to look up. Each Add passes the field name, two ReportStrings.ID
        /// values cast from integers, the value type and the default value.
        /// </summary>
        public SubComponentRow() : base()
        {
            // The first string argument repeats the collection key. Keeping the two identical
            // keeps the entry's own name in step with the key the property indexes.
            containedFields.Add("JobName", new DataSetInternalField("JobName", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3253, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3254, typeof(string), string.Empty));
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3259, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3260, typeof(string), string.Empty));
            containedFields.Add("CompName", new DataSetInternalField("CompName", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3235, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3236, typeof(string), string.Empty));
            containedFields.Add("BundleName", new DataSetInternalField("BundleName", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3229, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3230, typeof(string), string.Empty));
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3273, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3274, typeof(string), string.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3275, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3276, typeof(string), string.Empty));
            // Int entries are registered with -1 rather than 0. A freshly built row can then be
            // told apart from one whose number was set to 0.
            containedFields.Add("CompUniqueNum", new DataSetInternalField("CompUniqueNum", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3237, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3238, typeof(int), -1));
            containedFields.Add("CompGroupNum", new DataSetInternalField("CompGroupNum", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3233, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3234, typeof(int), -1));
            containedFields.Add("MemberMaterial", new DataSetInternalField("MemberMaterial", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3267, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3268, typeof(string), string.Empty));
            // The default is written as 0f, not 0, so the stored default is a float and matches
            // typeof(float) and the getter's float cast.
            containedFields.Add("MemberLength", new DataSetInternalField("MemberLength", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3265, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3266, typeof(float), 0f));
            containedFields.Add("MemberType", new DataSetInternalField("MemberType", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3271, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3272, typeof(string), string.Empty));
            containedFields.Add("MemberOrientation", new DataSetInternalField("MemberOrientation", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3269, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3270, typeof(string), string.Empty));
            // Each new Point[0] here is evaluated on every constructor call, so every row gets its
            // own empty default array.
            containedFields.Add("BottomPoints", new DataSetInternalField("BottomPoints", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3227, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3228, typeof(Point[]), new Point[0]));
            containedFields.Add("IsTopPlateConnected", new DataSetInternalField("IsTopPlateConnected", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3251, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3252, typeof(bool), false));
            containedFields.Add("IsBottomPlateConnected", new DataSetInternalField("IsBottomPlateConnected", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3243, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3244, typeof(bool), false));
            // Inside this class the simple name MemberType binds to the string property declared
            // above. The enum value must therefore be written with its full namespace. A bare
            // MemberType.Filler would look for Filler on a string and would not build.
            containedFields.Add("PartTypeEnum", new DataSetInternalField("PartTypeEnum", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3281, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3282, typeof(object), Daldaren.Member.MemberType.Filler));
            containedFields.Add("BottomPlateWallLabel", new DataSetInternalField("BottomPlateWallLabel", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3223, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3224, typeof(string), string.Empty));
            // new Point(0, 0) is the same value as default(Point), so this location starts at the
            // origin.
            containedFields.Add("BottomPlateWallLabelLocation", new DataSetInternalField("BottomPlateWallLabelLocation", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3225, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3226, typeof(Point), new Point(0, 0)));
            containedFields.Add("MemberIsVertical", new DataSetInternalField("MemberIsVertical", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3263, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3264, typeof(bool), false));
            containedFields.Add("WallName", new DataSetInternalField("WallName", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3297, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3298, typeof(string), string.Empty));
            // Unlike every other entry, ThisRow passes this as its default together with an extra
            // false argument. The row registers itself while its constructor is still running.
            containedFields.Add("ThisRow", new DataSetInternalField("ThisRow", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3295, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3296, typeof(IDataRow), this, false));
            // WallObj is registered with typeof(object) but an empty string as its starting value.
            containedFields.Add("WallObj", new DataSetInternalField("WallObj", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3299, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3300, typeof(object), string.Empty));
            containedFields.Add("ElevationPoints", new DataSetInternalField("ElevationPoints", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3241, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3242, typeof(Point[]), new Point[0]));
            containedFields.Add("LabelLineSegment", new DataSetInternalField("LabelLineSegment", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3255, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3256, typeof(Point[]), new Point[0]));
            containedFields.Add("LabelLocation", new DataSetInternalField("LabelLocation", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3257, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3258, typeof(Point[]), new Point[0]));
            containedFields.Add("SheathingSheetFull", new DataSetInternalField("SheathingSheetFull", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3293, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3294, typeof(bool), false));
            containedFields.Add("PartLabel", new DataSetInternalField("PartLabel", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3279, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3280, typeof(string), string.Empty));
            // Portal is registered the same way as WallObj: typeof(object) with string.Empty.
            containedFields.Add("Portal", new DataSetInternalField("Portal", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3283, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3284, typeof(object), string.Empty));
            // The full namespace path names the enum value explicitly inside a class whose members
            // shadow several short names.
            containedFields.Add("MeasureCrippleFrom", new DataSetInternalField("MeasureCrippleFrom", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3261, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3262, typeof(object), Daldaren.Shared.DisplayProperties.FirstCrippleDimensionFrom.MUDSILL));
            containedFields.Add("IsStudComponent", new DataSetInternalField("IsStudComponent", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3249, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3250, typeof(bool), false));
            containedFields.Add("IsElevationHatched", new DataSetInternalField("IsElevationHatched", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3245, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3246, typeof(bool), false));
            containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3231, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3232, typeof(string), string.Empty));
            containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3277, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3278, typeof(string), string.Empty));
            containedFields.Add("RowContainsSheathingInfo", new DataSetInternalField("RowContainsSheathingInfo", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3291, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3292, typeof(bool), false));
            // CountInBundle is registered as typeof(string), so the getter's string cast stays
            // consistent with whatever the setter stores.
            containedFields.Add("CountInBundle", new DataSetInternalField("CountInBundle", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3239, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3240, typeof(string), string.Empty));
            // WallUniqueOrder gets the same -1 starting value as the other int keys.
            containedFields.Add("WallUniqueOrder", new DataSetInternalField("WallUniqueOrder", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3301, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3302, typeof(int), -1));
            containedFields.Add("IsRippedStud", new DataSetInternalField("IsRippedStud", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3247, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3248, typeof(bool), false));
            containedFields.Add("RippedStudShortWidth", new DataSetInternalField("RippedStudShortWidth", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3289, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3290, typeof(float), 0f));
            containedFields.Add("RippedStudLongWidth", new DataSetInternalField("RippedStudLongWidth", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3287, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3288, typeof(float), 0f));
            containedFields.Add("RippedStudAngle", new DataSetInternalField("RippedStudAngle", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3285, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3286, typeof(float), 0f));
            // System.Guid.Empty is registered as the typed default, so the getter's Guid cast has
            // a Guid to unbox on a fresh row.
            containedFields.Add("MaterialInfo_MaterialID", new DataSetInternalField("MaterialInfo_MaterialID", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3307, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3308, typeof(System.Guid), System.Guid.Empty));
            containedFields.Add("MaterialInfo_StockLength", new DataSetInternalField("MaterialInfo_StockLength", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3311, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3312, typeof(float), 0f));
            containedFields.Add("MaterialInfo_PanelType", new DataSetInternalField("MaterialInfo_PanelType", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3309, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3310, typeof(string), string.Empty));
            containedFields.Add("MaterialInfo_ActualBoardLength", new DataSetInternalField("MaterialInfo_ActualBoardLength", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3303, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3304, typeof(float), 0f));
            containedFields.Add("MaterialInfo_IsPrecut", new DataSetInternalField("MaterialInfo_IsPrecut", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3305, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3306, typeof(bool), false));
            containedFields.Add("ComponentTypeID", new DataSetInternalField("ComponentTypeID", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3313, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3314, typeof(string), string.Empty));
            containedFields.Add("ParentWallUniqueID", new DataSetInternalField("ParentWallUniqueID", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3315, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3316, typeof(string), string.Empty));
            // The corner-filler entries take their ReportStrings.ID pairs from a separate numeric
            // block from the surrounding entries; each pair is still two consecutive values.
            containedFields.Add("CornerFillerCurrentScheme", new DataSetInternalField("CornerFillerCurrentScheme", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4916, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4917, typeof(string), string.Empty));
            containedFields.Add("CornerFillerMaterial", new DataSetInternalField("CornerFillerMaterial", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4918, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4919, typeof(string), string.Empty));
            containedFields.Add("CornerFillerTopHeight", new DataSetInternalField("CornerFillerTopHeight", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4920, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4921, typeof(float), 0f));
            containedFields.Add("CornerFillerBottomHeight", new DataSetInternalField("CornerFillerBottomHeight", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4922, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4923, typeof(float), 0f));
            containedFields.Add("CornerFillerLabel", new DataSetInternalField("CornerFillerLabel", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4924, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)4925, typeof(string), string.Empty));
            // IsLooseMember is registered false, after all the other keys.
            containedFields.Add("IsLooseMember", new DataSetInternalField("IsLooseMember", (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3317, (LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID)3318, typeof(bool), false));
        }
        /// <summary>
        /// this() runs first, so every key is registered and holds its default before any setter
        /// below indexes containedFields. Without it, each assignment would look up a key that the
        /// new row's collection lacks. Every value then passes through the source row's getter and
        /// this row's setter, in the order the properties are declared.
        /// </summary>
        public SubComponentRow(SubComponentRow rowToCopy) : this()
        {
            // The string values are taken through the getters, so each is read with the same cast
            // the source row applies.
            JobName = rowToCopy.JobName;
            LevelName = rowToCopy.LevelName;
            CompName = rowToCopy.CompName;
            BundleName = rowToCopy.BundleName;
            MFBaseUnit = rowToCopy.MFBaseUnit;
            MFRefUnit = rowToCopy.MFRefUnit;
            // The two component numbers are copied as ints. A source row still at -1 gives a copy
            // at -1 as well.
            CompUniqueNum = rowToCopy.CompUniqueNum;
            CompGroupNum = rowToCopy.CompGroupNum;
            MemberMaterial = rowToCopy.MemberMaterial;
            MemberLength = rowToCopy.MemberLength;
            MemberType = rowToCopy.MemberType;
            MemberOrientation = rowToCopy.MemberOrientation;
            // The Point[] value returned by the source getter is passed straight to this row's
            // setter.
            BottomPoints = rowToCopy.BottomPoints;
            IsTopPlateConnected = rowToCopy.IsTopPlateConnected;
            IsBottomPlateConnected = rowToCopy.IsBottomPlateConnected;
            // PartTypeEnum is moved as an uncast object, so whatever runtime type the source holds
            // reaches the copy unchanged.
            PartTypeEnum = rowToCopy.PartTypeEnum;
            BottomPlateWallLabel = rowToCopy.BottomPlateWallLabel;
            // The single Point is a value type, so the copy receives its own Point value.
            BottomPlateWallLabelLocation = rowToCopy.BottomPlateWallLabelLocation;
            MemberIsVertical = rowToCopy.MemberIsVertical;
            WallName = rowToCopy.WallName;
            // ThisRow is set to the new row rather than taken from rowToCopy. Copying the source's
            // ThisRow would leave the copy's self-reference pointing at the source row. this()
            // already registered this as the value, and the assignment keeps it that way.
            ThisRow = this;
            // WallObj, Portal and MeasureCrippleFrom are object-typed and are passed through with
            // no cast.
            WallObj = rowToCopy.WallObj;
            // The three point-array values are handed over the same way as BottomPoints.
            ElevationPoints = rowToCopy.ElevationPoints;
            LabelLineSegment = rowToCopy.LabelLineSegment;
            LabelLocation = rowToCopy.LabelLocation;
            SheathingSheetFull = rowToCopy.SheathingSheetFull;
            PartLabel = rowToCopy.PartLabel;
            Portal = rowToCopy.Portal;
            MeasureCrippleFrom = rowToCopy.MeasureCrippleFrom;
            IsStudComponent = rowToCopy.IsStudComponent;
            IsElevationHatched = rowToCopy.IsElevationHatched;
            // BundleUniqueID and PanelUniqueID are copied as-is, so the copy carries the same
            // identifier strings as its source.
            BundleUniqueID = rowToCopy.BundleUniqueID;
            PanelUniqueID = rowToCopy.PanelUniqueID;
            RowContainsSheathingInfo = rowToCopy.RowContainsSheathingInfo;
            // CountInBundle is copied as a string with no parsing.
            CountInBundle = rowToCopy.CountInBundle;
            WallUniqueOrder = rowToCopy.WallUniqueOrder;
            // The ripped-stud flag and its three float measurements are copied together, so the
            // copy keeps the same width and angle values as its source.
            IsRippedStud = rowToCopy.IsRippedStud;
            RippedStudShortWidth = rowToCopy.RippedStudShortWidth;
            RippedStudLongWidth = rowToCopy.RippedStudLongWidth;
            RippedStudAngle = rowToCopy.RippedStudAngle;
            // The MaterialInfo_ group is copied field by field through the typed properties.
            MaterialInfo_MaterialID = rowToCopy.MaterialInfo_MaterialID;
            MaterialInfo_StockLength = rowToCopy.MaterialInfo_StockLength;
            MaterialInfo_PanelType = rowToCopy.MaterialInfo_PanelType;
            MaterialInfo_ActualBoardLength = rowToCopy.MaterialInfo_ActualBoardLength;
            MaterialInfo_IsPrecut = rowToCopy.MaterialInfo_IsPrecut;
            ComponentTypeID = rowToCopy.ComponentTypeID;
            ParentWallUniqueID = rowToCopy.ParentWallUniqueID;
            // The corner-filler values are copied together, including both float heights.
            CornerFillerCurrentScheme = rowToCopy.CornerFillerCurrentScheme;
            CornerFillerMaterial = rowToCopy.CornerFillerMaterial;
            CornerFillerTopHeight = rowToCopy.CornerFillerTopHeight;
            CornerFillerBottomHeight = rowToCopy.CornerFillerBottomHeight;
            CornerFillerLabel = rowToCopy.CornerFillerLabel;
            // Any key added to the parameterless constructor also needs a line here. If it is left
            // out, the copy keeps the registered default: for example -1 for an int or false for a
            // bool, even when the source holds another value.
            IsLooseMember = rowToCopy.IsLooseMember;
        }
    }
}
