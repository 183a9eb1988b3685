/*
 * Keeps one row of elevation report data, holding every value in the inherited containedFields
 * collection under a string key rather than in backing fields. The parameterless constructor
 * registers each key with a report string id for its label, a second id for its description, a
 * declared type and a boxed default value. Each property getter and setter then reads or writes
 * the Value of the entry with the same key. The getters cast Value straight to the property type,
 * so the boxed type stored under a key has to match the property's type exactly. The copy
 * constructor chains to the parameterless one to create the entries, then assigns each property
 * from the source row and points ThisRow at the new instance.
 */
using System.Windows;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Carries one report row for an elevation. The class declares no storage of its own: the state
    /// behind its properties lives in containedFields. Adding a value takes three matching edits: a
    /// property here, a containedFields.Add with the same key in the parameterless constructor, and
    /// an assignment in the copy constructor if copies should carry the value.
    /// </summary>
    public class ElevationRow : BaseReportingRow, IElevationViewDataRow, IBottomPlateViewDataRow, IReportOnNotchingRow, IDataRow, IReportOnRippedStudRow, IReportOnSheathingFastenerGeneral, IReportOnFTAOMemberInfo, IReportOnHoldownInfo, IReportOnHoldownInstallDimensionInfo, IReportOnStudTieInfo, IReportOnStudTieInstallDimensionInfo, IReportOnNailingRegionInfo, IReportOnReceptacleInfo, IReportOnReceptacleInstallDimensionInfo
    {
        /// <summary>
        /// The key string in the getter and the setter must be spelled exactly like the key passed
        /// to containedFields.Add in the constructor. A mismatch still compiles and only shows up
        /// when the property is first used. The (string) cast passes a null Value through as null,
        /// so a string property hands back null if a caller set it to null, where the value-type
        /// properties below would throw instead.
        /// </summary>
        public string JobName
        {
            get { return (string)containedFields["JobName"].Value; }
            set { containedFields["JobName"].Value = value; }
        }
        /// <summary>
        /// LevelName, like JobName, is plain text with an empty-string default and no validation. A
        /// row can therefore carry an empty level name.
        /// </summary>
        public string LevelName
        {
            get { return (string)containedFields["LevelName"].Value; }
            set { containedFields["LevelName"].Value = value; }
        }
        /// <summary>
        /// MFBaseUnit and MFRefUnit hold unit names as text with empty defaults. Nothing in this
        /// class converts lengths between them, so the float measurements below are stored exactly
        /// as the caller supplies them.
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
        /// BundleName and BundleMemberNumber are both strings, so a member number is kept as text.
        /// If member numbers are compared as strings, "10" sorts before "2".
        /// </summary>
        public string BundleName
        {
            get { return (string)containedFields["BundleName"].Value; }
            set { containedFields["BundleName"].Value = value; }
        }
        public string BundleMemberNumber
        {
            get { return (string)containedFields["BundleMemberNumber"].Value; }
            set { containedFields["BundleMemberNumber"].Value = value; }
        }
        /// <summary>
        /// BottomPlateWallLabel is the label text, and BottomPlateWallLabelLocation below holds its
        /// position as a separate entry. Setting one does not update the other.
        /// </summary>
        public string BottomPlateWallLabel
        {
            get { return (string)containedFields["BottomPlateWallLabel"].Value; }
            set { containedFields["BottomPlateWallLabel"].Value = value; }
        }
        /// <summary>
        /// System.Windows.Point is a struct, so the getter unboxes a copy. Changing X or Y on the
        /// returned value does not touch the stored entry; the new location has to be written back
        /// through the setter. The default registered in the constructor is the origin (0, 0).
        /// </summary>
        public Point BottomPlateWallLabelLocation
        {
            get { return (Point)containedFields["BottomPlateWallLabelLocation"].Value; }
            set { containedFields["BottomPlateWallLabelLocation"].Value = value; }
        }
        /// <summary>
        /// The connection and framing flags unbox as bool and default to false. A freshly
        /// constructed row therefore reports the bottom plate as not connected, the wall as not
        /// field framed and the top plate as not connected until a caller sets them.
        /// </summary>
        public bool IsBottomPlateConnected
        {
            get { return (bool)containedFields["IsBottomPlateConnected"].Value; }
            set { containedFields["IsBottomPlateConnected"].Value = value; }
        }
        public bool IsFieldFramed
        {
            get { return (bool)containedFields["IsFieldFramed"].Value; }
            set { containedFields["IsFieldFramed"].Value = value; }
        }
        public bool IsTopPlateConnected
        {
            get { return (bool)containedFields["IsTopPlateConnected"].Value; }
            set { containedFields["IsTopPlateConnected"].Value = value; }
        }
        /// <summary>
        /// WallObj is typed object and returns Value without a cast, so it cannot fail on type. Its
        /// registered default is string.Empty, though, so a caller that casts the result to a
        /// specific type must expect an empty string on a row where WallObj was never set.
        /// </summary>
        public object WallObj
        {
            get { return containedFields["WallObj"].Value; }
            set { containedFields["WallObj"].Value = value; }
        }
        /// <summary>
        /// LabelLineSegment and LabelLocation default to zero-length arrays rather than null, so
        /// code can read Length or loop over them on a new row. The (Point[]) cast makes no copy:
        /// writing into an element of the returned array changes the very array that Value handed
        /// back.
        /// </summary>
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
        /// Float properties unbox with an exact (float) cast, which only succeeds on a boxed float.
        /// A boxed int or double under this key would throw InvalidCastException, and a null Value
        /// would throw NullReferenceException. That is why the constructor registers each float
        /// default as (float)0 and not as the int literal 0.
        /// </summary>
        public float PartLength
        {
            get { return (float)containedFields["PartLength"].Value; }
            set { containedFields["PartLength"].Value = value; }
        }
        /// <summary>
        /// PartBlockCenter is a float that defaults to 0. This class does not derive it from
        /// PartLength or any other value.
        /// </summary>
        public float PartBlockCenter
        {
            get { return (float)containedFields["PartBlockCenter"].Value; }
            set { containedFields["PartBlockCenter"].Value = value; }
        }
        /// <summary>
        /// The bevel and miter angles are kept as strings, not numbers, with empty-string defaults,
        /// so an unset angle reads as "" rather than 0. Code that needs the numeric angle must
        /// parse the text and handle the empty case.
        /// </summary>
        public string PartEndBevelAngle
        {
            get
            {
                return (string)containedFields["PartEndBevelAngle"].Value;
            }
            set { containedFields["PartEndBevelAngle"].Value = value; }
        }
        public string PartEndMiterAngle
        {
            get
            {
                return (string)containedFields["PartEndMiterAngle"].Value;
            }
            set { containedFields["PartEndMiterAngle"].Value = value; }
        }
        /// <summary>
        /// PartLabel and PartMaterial are free text with empty defaults. The class does not check
        /// them against any list of materials or labels.
        /// </summary>
        public string PartLabel
        {
            get { return (string)containedFields["PartLabel"].Value; }
            set { containedFields["PartLabel"].Value = value; }
        }
        /// <summary>
        /// PartPhantom is a string, not a bool. Its default is the text "false", so tests against
        /// it compare strings, and the setter only accepts a string.
        /// </summary>
        public string PartPhantom
        {
            get { return (string)containedFields["PartPhantom"].Value; }
            set { containedFields["PartPhantom"].Value = value; }
        }
        public string PartMaterial
        {
            get { return (string)containedFields["PartMaterial"].Value; }
            set { containedFields["PartMaterial"].Value = value; }
        }
        /// <summary>
        /// PartPitchAng is also text. Its default comes from formatting a float zero with the
        /// "0.##" pattern, which drops the decimal point and trailing zeros, so a new row holds
        /// "0". A pitch of 7.333 formatted the same way would read "7.33", with the current
        /// culture's decimal separator.
        /// </summary>
        public string PartPitchAng
        {
            get { return (string)containedFields["PartPitchAng"].Value; }
            set { containedFields["PartPitchAng"].Value = value; }
        }
        /// <summary>
        /// The start bevel and start miter angles mirror the end angles above: strings with empty
        /// defaults, stored independently of their end counterparts.
        /// </summary>
        public string PartStartBevelAngle
        {
            get
            {
                return (string)containedFields["PartStartBevelAngle"].Value;
            }
            set { containedFields["PartStartBevelAngle"].Value = value; }
        }
        public string PartStartMiterAngle
        {
            get
            {
                return (string)containedFields["PartStartMiterAngle"].Value;
            }
            set { containedFields["PartStartMiterAngle"].Value = value; }
        }
        /// <summary>
        /// PartTypeEnum is stored as object with no cast, so any enum or other value can be placed
        /// here. The registered default is string.Empty, so a reader that unboxes it to an enum
        /// type must first check that it is not that empty string.
        /// </summary>
        public object PartTypeEnum
        {
            get { return containedFields["PartTypeEnum"].Value; }
            set { containedFields["PartTypeEnum"].Value = value; }
        }
        /// <summary>
        /// PartTypeName and PartTypeDisplayName are separate strings that this class never derives
        /// from PartTypeEnum. Keeping the three consistent is left to whoever fills the row.
        /// </summary>
        public string PartTypeName
        {
            get
            {
                return (string)containedFields["PartTypeName"].Value;
            }
            set { containedFields["PartTypeName"].Value = value; }
        }
        public string PartTypeDisplayName
        {
            get
            {
                return (string)containedFields["PartTypeDisplayName"].Value;
            }
            set { containedFields["PartTypeDisplayName"].Value = value; }
        }
        /// <summary>
        /// PartVtpOffset is a float with a 0 default. It goes through the same exact (float)
        /// unboxing as the other measurements.
        /// </summary>
        public float PartVtpOffset
        {
            get { return (float)containedFields["PartVtpOffset"].Value; }
            set { containedFields["PartVtpOffset"].Value = value; }
        }
        /// <summary>
        /// PartTopLeftY and PartTopRightY are separate floats defaulting to 0. A new row therefore
        /// has equal top heights at both ends until they are set.
        /// </summary>
        public float PartTopLeftY
        {
            get { return (float)containedFields["PartTopLeftY"].Value; }
            set { containedFields["PartTopLeftY"].Value = value; }
        }
        public float PartTopRightY
        {
            get { return (float)containedFields["PartTopRightY"].Value; }
            set { containedFields["PartTopRightY"].Value = value; }
        }
        /// <summary>
        /// Portal, like WallObj, is an untyped object entry whose default is string.Empty. Callers
        /// that expect a portal object must handle that string on rows where Portal was never
        /// assigned.
        /// </summary>
        public object Portal
        {
            get { return containedFields["Portal"].Value; }
            set { containedFields["Portal"].Value = value; }
        }
        /// <summary>
        /// SheathingRect defaults to Rect.Empty, not to a zero-sized rectangle at the origin.
        /// Rect.Empty has IsEmpty true and negative-infinity width and height, so code measuring it
        /// should test IsEmpty before using its size. Rect is a struct, so the getter returns a
        /// copy.
        /// </summary>
        public Rect SheathingRect
        {
            get { return (Rect)containedFields["SheathingRect"].Value; }
            set { containedFields["SheathingRect"].Value = value; }
        }
        /// <summary>
        /// SheathingSheetFull defaults to false and is not computed from SheathingRect or
        /// SheathingWidth here.
        /// </summary>
        public bool SheathingSheetFull
        {
            get { return (bool)containedFields["SheathingSheetFull"].Value; }
            set { containedFields["SheathingSheetFull"].Value = value; }
        }
        public float SheathingWidth
        {
            get { return (float)containedFields["SheathingWidth"].Value; }
            set { containedFields["SheathingWidth"].Value = value; }
        }
        /// <summary>
        /// Stud1stStudLoc, StudHeight and StudSpacing are independent floats. This class computes
        /// no stud positions from them, so a StudSpacing left at its 0 default is simply returned
        /// as 0.
        /// </summary>
        public float Stud1stStudLoc
        {
            get { return (float)containedFields["Stud1stStudLoc"].Value; }
            set { containedFields["Stud1stStudLoc"].Value = value; }
        }
        public float StudHeight
        {
            get { return (float)containedFields["StudHeight"].Value; }
            set { containedFields["StudHeight"].Value = value; }
        }
        /// <summary>
        /// StudMaterial is free text with an empty default, separate from PartMaterial and
        /// HoldownAdjacentStudMaterial.
        /// </summary>
        public string StudMaterial
        {
            get { return (string)containedFields["StudMaterial"].Value; }
            set { containedFields["StudMaterial"].Value = value; }
        }
        public float StudSpacing
        {
            get { return (float)containedFields["StudSpacing"].Value; }
            set { containedFields["StudSpacing"].Value = value; }
        }
        /// <summary>
        /// The three board-foot totals are stored side by side as independent floats. None is
        /// computed from the others or from WallLength here, so each must be filled by the caller,
        /// and a forgotten one reads 0.
        /// </summary>
        public float WallBoardFootActualLength
        {
            get
            {
                return
                    (float)containedFields["WallBoardFootActualLength"].Value;
            }
            set { containedFields["WallBoardFootActualLength"].Value = value; }
        }
        public float WallBoardFootSheathing
        {
            get
            {
                return
                    (float)containedFields["WallBoardFootSheathing"].Value;
            }
            set { containedFields["WallBoardFootSheathing"].Value = value; }
        }
        public float WallBoardFoot
        {
            get { return (float)containedFields["WallBoardFoot"].Value; }
            set { containedFields["WallBoardFoot"].Value = value; }
        }
        /// <summary>
        /// WallHasSheathing is a bool defaulting to false. It is stored apart from
        /// RowContainsSheathingInfo further down, and the two are not kept in step.
        /// </summary>
        public bool WallHasSheathing
        {
            get { return (bool)containedFields["WallHasSheathing"].Value; }
            set { containedFields["WallHasSheathing"].Value = value; }
        }
        /// <summary>
        /// The four edge holdbacks (bottom, left, right and top) are separate float entries, each
        /// registered with a default of 0. Their properties are spread through the list but each
        /// has its own key.
        /// </summary>
        public float WallBotEdgeHoldback
        {
            get
            {
                return (float)
                    containedFields["WallBotEdgeHoldback"].Value;
            }
            set { containedFields["WallBotEdgeHoldback"].Value = value; }
        }
        /// <summary>
        /// WallGUID holds the identifier as a string, not as a System.Guid. Equality checks against
        /// it are text comparisons and depend on both sides using the same format and letter case.
        /// </summary>
        public string WallGUID
        {
            get { return (string)containedFields["WallGUID"].Value; }
            set { containedFields["WallGUID"].Value = value; }
        }
        /// <summary>
        /// WallHeight and WallLength are plain float measurements. Nothing here checks that they
        /// are positive.
        /// </summary>
        public float WallHeight
        {
            get { return (float)containedFields["WallHeight"].Value; }
            set { containedFields["WallHeight"].Value = value; }
        }
        public float WallLeftEdgeHoldback
        {
            get
            {
                return (float)
                    containedFields["WallLeftEdgeHoldback"].Value;
            }
            set { containedFields["WallLeftEdgeHoldback"].Value = value; }
        }
        public float WallLength
        {
            get { return (float)containedFields["WallLength"].Value; }
            set { containedFields["WallLength"].Value = value; }
        }
        public string WallName
        {
            get { return (string)containedFields["WallName"].Value; }
            set { containedFields["WallName"].Value = value; }
        }
        /// <summary>
        /// WallProductionNotes behaves like the other string properties despite its multi-line
        /// body: empty by default, and passed through unchanged in both directions.
        /// </summary>
        public string WallProductionNotes
        {
            get
            {
                return (string)containedFields["WallProductionNotes"].Value;
            }
            set
            {
                containedFields["WallProductionNotes"].Value = value;
            }
        }
        public float WallRightEdgeHoldback
        {
            get
            {
                return (float)
                    containedFields["WallRightEdgeHoldback"].Value;
            }
            set { containedFields["WallRightEdgeHoldback"].Value = value; }
        }
        /// <summary>
        /// WallSqrLength is its own float entry. It is not calculated from WallLength or any other
        /// value in this class.
        /// </summary>
        public float WallSqrLength
        {
            get { return (float)containedFields["WallSqrLength"].Value; }
            set { containedFields["WallSqrLength"].Value = value; }
        }
        /// <summary>
        /// WallThickNess keeps its capital N in both the property name and the key. Renaming the
        /// key here without the matching registration in the constructor would break the lookup.
        /// </summary>
        public float WallThickNess
        {
            get { return (float)containedFields["WallThickNess"].Value; }
            set { containedFields["WallThickNess"].Value = value; }
        }
        public float WallTopEdgeHoldback
        {
            get
            {
                return (float)
                    containedFields["WallTopEdgeHoldback"].Value;
            }
            set { containedFields["WallTopEdgeHoldback"].Value = value; }
        }
        /// <summary>
        /// ThisRow lets code that only holds the row's fields reach the row object itself. The
        /// constructor registers it with this as its value, and the copy constructor reassigns
        /// this, so on both paths the entry refers to the instance that owns it.
        /// </summary>
        public IDataRow ThisRow
        {
            get { return (IDataRow)containedFields["ThisRow"].Value; }
            set { containedFields["ThisRow"].Value = value; }
        }
        /// <summary>
        /// ElevationPoints and BottomPoints are point arrays with zero-length defaults. The setters
        /// pass any array on to Value unchanged, including null, and the getters return it without
        /// copying.
        /// </summary>
        public Point[] ElevationPoints
        {
            get
            {
                return (Point[])containedFields["ElevationPoints"].Value;
            }
            set { containedFields["ElevationPoints"].Value = value; }
        }
        public Point[] BottomPoints
        {
            get { return (Point[])containedFields["BottomPoints"].Value; }
            set { containedFields["BottomPoints"].Value = value; }
        }
        /// <summary>
        /// MemberIsVertical is a bool defaulting to false, so an unset member reads as not
        /// vertical.
        /// </summary>
        public bool MemberIsVertical
        {
            get { return (bool)containedFields["MemberIsVertical"].Value; }
            set { containedFields["MemberIsVertical"].Value = value; }
        }
        /// <summary>
        /// SheathingLayer is an int with a default of -1 rather than 0, which keeps an unset row
        /// distinct from layer 0. It is a different entry from LayerNumber, which is a float, and
        /// the two are not kept in step here.
        /// </summary>
        public int SheathingLayer
        {
            get { return (int)containedFields["SheathingLayer"].Value; }
            set { containedFields["SheathingLayer"].Value = value; }
        }
        /// <summary>
        /// MeasureCrippleFrom is another untyped object entry with a string.Empty default. Readers
        /// expecting a specific enum or object type must allow for that string.
        /// </summary>
        public object MeasureCrippleFrom
        {
            get
            {
                return
                    containedFields["MeasureCrippleFrom"].Value;
            }
            set { containedFields["MeasureCrippleFrom"].Value = value; }
        }
        /// <summary>
        /// IsElevationHatched defaults to false and is stored independently of every other flag on
        /// the row.
        /// </summary>
        public bool IsElevationHatched
        {
            get { return (bool)containedFields["IsElevationHatched"].Value; }
            set { containedFields["IsElevationHatched"].Value = value; }
        }
        /// <summary>
        /// PanelUniqueID and BundleUniqueID are plain strings with empty defaults. The class does
        /// not check that they are unique or non-empty.
        /// </summary>
        public string PanelUniqueID
        {
            get { return (string)containedFields["PanelUniqueID"].Value; }
            set { containedFields["PanelUniqueID"].Value = value; }
        }
        public string BundleUniqueID
        {
            get { return (string)containedFields["BundleUniqueID"].Value; }
            set { containedFields["BundleUniqueID"].Value = value; }
        }
        /// <summary>
        /// RowContainsSheathingInfo is a marker bool that starts false. The sheathing values are
        /// stored independently of it, so it can be false while they hold data, or true while they
        /// are still at their defaults.
        /// </summary>
        public bool RowContainsSheathingInfo
        {
            get { return (bool)containedFields["RowContainsSheathingInfo"].Value; }
            set { containedFields["RowContainsSheathingInfo"].Value = value; }
        }
        /// <summary>
        /// PartDepth and PartWidth are float dimensions defaulting to 0, kept separate from
        /// PartLength.
        /// </summary>
        public float PartDepth
        {
            get { return (float)containedFields["PartDepth"].Value; }
            set { containedFields["PartDepth"].Value = value; }
        }
        public float PartWidth
        {
            get { return (float)containedFields["PartWidth"].Value; }
            set { containedFields["PartWidth"].Value = value; }
        }
        /// <summary>
        /// IsThinned defaults to false. No measurement here changes when it is set.
        /// </summary>
        public bool IsThinned
        {
            get { return (bool)containedFields["IsThinned"].Value; }
            set { containedFields["IsThinned"].Value = value; }
        }
        /// <summary>
        /// ContainsNotchInfo and MemberContainsNotch are independent flags that both default to
        /// false. Nothing here ties one to the other or to the notch measurements that follow.
        /// </summary>
        public bool ContainsNotchInfo
        {
            get { return (bool)containedFields["ContainsNotchInfo"].Value; }
            set { containedFields["ContainsNotchInfo"].Value = value; }
        }
        public bool MemberContainsNotch
        {
            get { return (bool)containedFields["MemberContainsNotch"].Value; }
            set { containedFields["MemberContainsNotch"].Value = value; }
        }
        /// <summary>
        /// The notch measurements (bottom, width, depth and angle) are floats defaulting to 0,
        /// while NotchSide is text with an empty default. A new row therefore reads as a zero-size
        /// notch with no side until these are filled.
        /// </summary>
        public float BottomOfNotch
        {
            get { return (float)containedFields["BottomOfNotch"].Value; }
            set { containedFields["BottomOfNotch"].Value = value; }
        }
        public float NotchWidth
        {
            get { return (float)containedFields["NotchWidth"].Value; }
            set { containedFields["NotchWidth"].Value = value; }
        }
        public float NotchDepth
        {
            get { return (float)containedFields["NotchDepth"].Value; }
            set { containedFields["NotchDepth"].Value = value; }
        }
        public float NotchAngle
        {
            get { return (float)containedFields["NotchAngle"].Value; }
            set { containedFields["NotchAngle"].Value = value; }
        }
        public string NotchSide
        {
            get { return (string)containedFields["NotchSide"].Value; }
            set { containedFields["NotchSide"].Value = value; }
        }
        /// <summary>
        /// IsRippedStud defaults to false, and the short width, long width and angle default to 0.
        /// The widths are not checked against each other, so nothing here ensures the short width
        /// is the smaller one.
        /// </summary>
        public bool IsRippedStud
        {
            get { return (bool)containedFields["IsRippedStud"].Value; }
            set { containedFields["IsRippedStud"].Value = value; }
        }
        public float RippedStudShortWidth
        {
            get { return (float)containedFields["RippedStudShortWidth"].Value; }
            set { containedFields["RippedStudShortWidth"].Value = value; }
        }
        public float RippedStudLongWidth
        {
            get { return (float)containedFields["RippedStudLongWidth"].Value; }
            set { containedFields["RippedStudLongWidth"].Value = value; }
        }
        public float RippedStudAngle
        {
            get { return (float)containedFields["RippedStudAngle"].Value; }
            set { containedFields["RippedStudAngle"].Value = value; }
        }
        /// <summary>
        /// UniqueNotchNumber is an int defaulting to -1, so 0 remains available as a real number
        /// and an unassigned row stands out.
        /// </summary>
        public int UniqueNotchNumber
        {
            get { return (int)containedFields["UniqueNotchNumber"].Value; }
            set { containedFields["UniqueNotchNumber"].Value = value; }
        }
        /// <summary>
        /// The top and bottom plate trench depths are separate floats defaulting to 0, stored apart
        /// from the IsTrenched flag.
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
        /// Weight is a float with a 0 default. This class does not compute it from the part
        /// dimensions or material.
        /// </summary>
        public float Weight
        {
            get { return (float)containedFields["Weight"].Value; }
            set { containedFields["Weight"].Value = value; }
        }
        /// <summary>
        /// NotchedMemberID is a string identifier with an empty default, unrelated in storage to
        /// UniqueNotchNumber.
        /// </summary>
        public string NotchedMemberID
        {
            get { return (string)containedFields["NotchedMemberID"].Value; }
            set { containedFields["NotchedMemberID"].Value = value; }
        }
        /// <summary>
        /// The nog heights are eight fixed, numbered float slots rather than a list. Each defaults
        /// to 0, so an unused slot and a nog at height 0 look the same. A ninth nog would need a
        /// new property, a registration and a copy line.
        /// </summary>
        public float Nog1Height
        {
            get { return (float)containedFields["Nog1Height"].Value; }
            set { containedFields["Nog1Height"].Value = value; }
        }
        public float Nog2Height
        {
            get { return (float)containedFields["Nog2Height"].Value; }
            set { containedFields["Nog2Height"].Value = value; }
        }
        public float Nog3Height
        {
            get { return (float)containedFields["Nog3Height"].Value; }
            set { containedFields["Nog3Height"].Value = value; }
        }
        public float Nog4Height
        {
            get { return (float)containedFields["Nog4Height"].Value; }
            set { containedFields["Nog4Height"].Value = value; }
        }
        public float Nog5Height
        {
            get { return (float)containedFields["Nog5Height"].Value; }
            set { containedFields["Nog5Height"].Value = value; }
        }
        public float Nog6Height
        {
            get { return (float)containedFields["Nog6Height"].Value; }
            set { containedFields["Nog6Height"].Value = value; }
        }
        public float Nog7Height
        {
            get { return (float)containedFields["Nog7Height"].Value; }
            set { containedFields["Nog7Height"].Value = value; }
        }
        public float Nog8Height
        {
            get { return (float)containedFields["Nog8Height"].Value; }
            set { containedFields["Nog8Height"].Value = value; }
        }
        /// <summary>
        /// RebateDistance is a float defaulting to 0, stored alongside the nog heights but
        /// independent of them.
        /// </summary>
        public float RebateDistance
        {
            get { return (float)containedFields["RebateDistance"].Value; }
            set { containedFields["RebateDistance"].Value = value; }
        }
        /// <summary>
        /// The FastenerGeneral_ properties keep that prefix in their keys as well. The constructor
        /// registers them with report string ids from the sheeting group, so their labels come from
        /// those ids, not from the property names.
        /// </summary>
        public string FastenerGeneral_MaterialName
        {
            get { return (string)containedFields["FastenerGeneral_MaterialName"].Value; }
            set { containedFields["FastenerGeneral_MaterialName"].Value = value; }
        }
        /// <summary>
        /// FastenerGeneral_IsLooseFasteners is a real bool, unlike PartPhantom, and defaults to
        /// false.
        /// </summary>
        public bool FastenerGeneral_IsLooseFasteners
        {
            get { return (bool)containedFields["FastenerGeneral_IsLooseFasteners"].Value; }
            set { containedFields["FastenerGeneral_IsLooseFasteners"].Value = value; }
        }
        /// <summary>
        /// FastenerGeneral_Layer is text, while SheathingLayer is an int and LayerNumber a float.
        /// The three are separate entries, and nothing here converts between them.
        /// </summary>
        public string FastenerGeneral_Layer
        {
            get { return (string)containedFields["FastenerGeneral_Layer"].Value; }
            set { containedFields["FastenerGeneral_Layer"].Value = value; }
        }
        /// <summary>
        /// FastenerGeneral_FieldSpacing and FastenerGeneral_EdgeSpacing are floats defaulting to 0.
        /// They are not compared with each other or with NailingRegionMaxFieldSpacing.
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
        /// FastenerGeneral_PerimeterRows is stored as a string, so a row count arrives as text such
        /// as "2". NailingRegionFieldRows, by contrast, is an int.
        /// </summary>
        public string FastenerGeneral_PerimeterRows
        {
            get { return (string)containedFields["FastenerGeneral_PerimeterRows"].Value; }
            set { containedFields["FastenerGeneral_PerimeterRows"].Value = value; }
        }
        /// <summary>
        /// FastenerGeneral_EndGap is a float gap defaulting to 0, and FastenerGeneral_ZoneName
        /// below is free text.
        /// </summary>
        public float FastenerGeneral_EndGap
        {
            get { return (float)containedFields["FastenerGeneral_EndGap"].Value; }
            set { containedFields["FastenerGeneral_EndGap"].Value = value; }
        }
        public string FastenerGeneral_ZoneName
        {
            get { return (string)containedFields["FastenerGeneral_ZoneName"].Value; }
            set { containedFields["FastenerGeneral_ZoneName"].Value = value; }
        }
        /// <summary>
        /// RowContainsSheathingFastenerGeneralInfo marks fastener data on the row the same way
        /// RowContainsSheathingInfo marks sheathing data. It starts false and is set independently
        /// of the FastenerGeneral_ values.
        /// </summary>
        public bool RowContainsSheathingFastenerGeneralInfo
        {
            get { return (bool)containedFields["RowContainsSheathingFastenerGeneralInfo"].Value; }
            set { containedFields["RowContainsSheathingFastenerGeneralInfo"].Value = value; }
        }
        /// <summary>
        /// IsTrenched and IsPrimaryLayer are bool flags defaulting to false.
        /// </summary>
        public bool IsTrenched
        {
            get { return (bool)containedFields["IsTrenched"].Value; }
            set { containedFields["IsTrenched"].Value = value; }
        }
        public bool IsPrimaryLayer
        {
            get { return (bool)containedFields["IsPrimaryLayer"].Value; }
            set { containedFields["IsPrimaryLayer"].Value = value; }
        }
        /// <summary>
        /// LayerNumber is a float, so it unboxes only from a boxed float. Assigning an int through
        /// the property works because C# converts the int to float before the setter boxes it.
        /// </summary>
        public float LayerNumber
        {
            get { return (float)containedFields["LayerNumber"].Value; }
            set { containedFields["LayerNumber"].Value = value; }
        }
        /// <summary>
        /// LayerNote and LayerName are text entries with empty defaults, separate from
        /// FastenerGeneral_Layer.
        /// </summary>
        public string LayerNote
        {
            get { return (string)containedFields["LayerNote"].Value; }
            set { containedFields["LayerNote"].Value = value; }
        }
        public string LayerName
        {
            get { return (string)containedFields["LayerName"].Value; }
            set { containedFields["LayerName"].Value = value; }
        }
        /// <summary>
        /// IsStrapping defaults to false and is stored apart from the shear strapping strings
        /// further down.
        /// </summary>
        public bool IsStrapping
        {
            get { return (bool)containedFields["IsStrapping"].Value; }
            set { containedFields["IsStrapping"].Value = value; }
        }
        /// <summary>
        /// IsHoldown marks the row as a holdown entry. The holdown material, location, offsets and
        /// stud settings below all have neutral defaults (empty strings, false or 0), so they read
        /// the same on rows that are not holdowns.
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
        /// <summary>
        /// HoldownMirrored defaults to false. HoldownLocation is text, so its position is given as
        /// a string, not as coordinates.
        /// </summary>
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
        /// The holdown vertical offset and minimum clearance are floats defaulting to 0, with no
        /// range check.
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
        /// The adjacent and opposite stud options each pair a bool with an int ply count defaulting
        /// to 0. The count is stored whether or not its bool is true, and only the adjacent side
        /// has a material entry.
        /// </summary>
        public bool HoldownPlaceAdjacentStuds
        {
            get { return (bool)containedFields["HoldownPlaceAdjacentStuds"].Value; }
            set { containedFields["HoldownPlaceAdjacentStuds"].Value = value; }
        }
        /// <summary>
        /// The ply counts unbox with (int), so the stored value must be a boxed int. The
        /// constructor's literal 0 is already an int, which is why these, unlike the float
        /// defaults, need no cast.
        /// </summary>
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
        /// HoldownInstallDimension is a float defaulting to 0, kept apart from
        /// StudTieInstallDimension and the receptacle install values.
        /// </summary>
        public float HoldownInstallDimension
        {
            get { return (float)containedFields["HoldownInstallDimension"].Value; }
            set { containedFields["HoldownInstallDimension"].Value = value; }
        }
        /// <summary>
        /// The shear values are all strings with empty defaults, including placement type,
        /// fabrication type and cavity direction. Any choice among fixed options is carried and
        /// compared as text.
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
        public string ShearCavityDirection
        {
            get { return (string)containedFields["ShearCavityDirection"].Value; }
            set { containedFields["ShearCavityDirection"].Value = value; }
        }
        /// <summary>
        /// The portal fields come in separate left and right sets of the same shape: component,
        /// placement type, panel model, strapping attachment and material, post model, post plies
        /// and two beam pocket template names. Each side is registered and copied on its own, so a
        /// value added to one side does not appear on the other.
        /// </summary>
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
        public string PortalLeftComponent
        {
            get { return (string)containedFields["PortalLeftComponent"].Value; }
            set { containedFields["PortalLeftComponent"].Value = value; }
        }
        public string PortalLeftComponentPlacementType
        {
            get
            {
                return
                    (string)containedFields["PortalLeftComponentPlacementType"].Value;
            }
            set { containedFields["PortalLeftComponentPlacementType"].Value = value; }
        }
        public string PortalLeftPanelModel
        {
            get { return (string)containedFields["PortalLeftPanelModel"].Value; }
            set { containedFields["PortalLeftPanelModel"].Value = value; }
        }
        public string PortalLeftPanelStrappingAttachment
        {
            get
            {
                return
                    (string)containedFields["PortalLeftPanelStrappingAttachment"].Value;
            }
            set { containedFields["PortalLeftPanelStrappingAttachment"].Value = value; }
        }
        public string PortalLeftPanelStrappingMaterial
        {
            get
            {
                return
                    (string)containedFields["PortalLeftPanelStrappingMaterial"].Value;
            }
            set { containedFields["PortalLeftPanelStrappingMaterial"].Value = value; }
        }
        public string PortalLeftPostModel
        {
            get
            {
                return (string)containedFields["PortalLeftPostModel"].Value;
            }
            set { containedFields["PortalLeftPostModel"].Value = value; }
        }
        /// <summary>
        /// PortalLeftPostPlies is a float, unlike the int ply counts of the holdown studs, so its
        /// getter accepts only a boxed float. Assigning an int through the property is fine because
        /// C# converts it before boxing.
        /// </summary>
        public float PortalLeftPostPlies
        {
            get { return (float)containedFields["PortalLeftPostPlies"].Value; }
            set { containedFields["PortalLeftPostPlies"].Value = value; }
        }
        /// <summary>
        /// The beam pocket and beam pocket support template names are stored as plain strings. This
        /// class does not resolve them to templates.
        /// </summary>
        public string PortalLeftBeamPocketTemplateName
        {
            get
            {
                return
                    (string)containedFields["PortalLeftBeamPocketTemplateName"].Value;
            }
            set { containedFields["PortalLeftBeamPocketTemplateName"].Value = value; }
        }
        public string PortalLeftBeamPocketSupportTemplateName
        {
            get
            {
                return
                    (string)containedFields["PortalLeftBeamPocketSupportTemplateName"].Value;
            }
            set { containedFields["PortalLeftBeamPocketSupportTemplateName"].Value = value; }
        }
        /// <summary>
        /// The right-side portal properties mirror the left side key for key, with Right in place
        /// of Left.
        /// </summary>
        public string PortalRightComponent
        {
            get { return (string)containedFields["PortalRightComponent"].Value; }
            set { containedFields["PortalRightComponent"].Value = value; }
        }
        public string PortalRightComponentPlacementType
        {
            get
            {
                return
                    (string)containedFields["PortalRightComponentPlacementType"].Value;
            }
            set { containedFields["PortalRightComponentPlacementType"].Value = value; }
        }
        public string PortalRightPanelModel
        {
            get { return (string)containedFields["PortalRightPanelModel"].Value; }
            set { containedFields["PortalRightPanelModel"].Value = value; }
        }
        public string PortalRightPanelStrappingAttachment
        {
            get
            {
                return
                    (string)containedFields["PortalRightPanelStrappingAttachment"].Value;
            }
            set { containedFields["PortalRightPanelStrappingAttachment"].Value = value; }
        }
        public string PortalRightPanelStrappingMaterial
        {
            get
            {
                return
                    (string)containedFields["PortalRightPanelStrappingMaterial"].Value;
            }
            set { containedFields["PortalRightPanelStrappingMaterial"].Value = value; }
        }
        public string PortalRightPostModel
        {
            get { return (string)containedFields["PortalRightPostModel"].Value; }
            set { containedFields["PortalRightPostModel"].Value = value; }
        }
        /// <summary>
        /// PortalRightPostPlies matches its left counterpart: a float entry with a (float)0
        /// default.
        /// </summary>
        public float PortalRightPostPlies
        {
            get { return (float)containedFields["PortalRightPostPlies"].Value; }
            set { containedFields["PortalRightPostPlies"].Value = value; }
        }
        public string PortalRightBeamPocketTemplateName
        {
            get
            {
                return
                    (string)containedFields["PortalRightBeamPocketTemplateName"].Value;
            }
            set { containedFields["PortalRightBeamPocketTemplateName"].Value = value; }
        }
        public string PortalRightBeamPocketSupportTemplateName
        {
            get
            {
                return
                    (string)containedFields["PortalRightBeamPocketSupportTemplateName"].Value;
            }
            set { containedFields["PortalRightBeamPocketSupportTemplateName"].Value = value; }
        }
        /// <summary>
        /// PortalHeaderMaterial is free text with an empty default.
        /// </summary>
        public string PortalHeaderMaterial
        {
            get { return (string)containedFields["PortalHeaderMaterial"].Value; }
            set { containedFields["PortalHeaderMaterial"].Value = value; }
        }
        /// <summary>
        /// PortalHeaderMaterialPly is a float like the post plies, and PortalHeaderHeight is a
        /// float measurement. Both default to 0.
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
        /// PortalLabel is text with an empty default, separate from PartLabel and the stud tie and
        /// nailing region labels.
        /// </summary>
        public string PortalLabel
        {
            get { return (string)containedFields["PortalLabel"].Value; }
            set { containedFields["PortalLabel"].Value = value; }
        }
        /// <summary>
        /// The four FTAO strip bracing fields (reference side, attachment, material and
        /// applied-against) are text entries with empty defaults.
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
        /// IsStudTie is a bool flag defaulting to false. The other stud tie fields default to empty
        /// text or 0 and are stored whether or not it is set.
        /// </summary>
        public bool IsStudTie
        {
            get { return (bool)containedFields["IsStudTie"].Value; }
            set { containedFields["IsStudTie"].Value = value; }
        }
        /// <summary>
        /// StudTieGenerateAutomatic is kept as a string, not a bool, so its state is whatever text
        /// the caller writes. A new row holds an empty string rather than false.
        /// </summary>
        public string StudTieGenerateAutomatic
        {
            get { return (string)containedFields["StudTieGenerateAutomatic"].Value; }
            set { containedFields["StudTieGenerateAutomatic"].Value = value; }
        }
        /// <summary>
        /// StudTieSpacing is a float defaulting to 0, and StudTieMaterial and StudTieLabel below
        /// are free text.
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
        public string StudTieLabel
        {
            get { return (string)containedFields["StudTieLabel"].Value; }
            set { containedFields["StudTieLabel"].Value = value; }
        }
        /// <summary>
        /// StudTieQuantity is an int defaulting to 0. This class does not compute it from
        /// StudTieSpacing or the wall length.
        /// </summary>
        public int StudTieQuantity
        {
            get { return (int)containedFields["StudTieQuantity"].Value; }
            set { containedFields["StudTieQuantity"].Value = value; }
        }
        /// <summary>
        /// StudTieAttachment and StudTieElevationLocation are text values with empty defaults, so
        /// the location is a string and not a coordinate.
        /// </summary>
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
        /// StudTieInstallDimension is a float defaulting to 0.
        /// </summary>
        public float StudTieInstallDimension
        {
            get { return (float)containedFields["StudTieInstallDimension"].Value; }
            set { containedFields["StudTieInstallDimension"].Value = value; }
        }
        /// <summary>
        /// NailingRegionLabel and NailingRegionName are separate strings, so a region can carry a
        /// label and a name that differ.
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
        /// NailingRegionMaxFieldSpacing is a float defaulting to 0, with no check against the
        /// fastener spacings above.
        /// </summary>
        public float NailingRegionMaxFieldSpacing
        {
            get { return (float)containedFields["NailingRegionMaxFieldSpacing"].Value; }
            set { containedFields["NailingRegionMaxFieldSpacing"].Value = value; }
        }
        /// <summary>
        /// NailingRegionFieldRows unboxes as int, matching the int 0 registered for it, while
        /// NailingRegionRowSpacing beside it is a float.
        /// </summary>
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
        /// NailingRegionFastenerMaterial is free text, separate from FastenerGeneral_MaterialName.
        /// </summary>
        public string NailingRegionFastenerMaterial
        {
            get { return (string)containedFields["NailingRegionFastenerMaterial"].Value; }
            set { containedFields["NailingRegionFastenerMaterial"].Value = value; }
        }
        /// <summary>
        /// The receptacle fields use two key styles: ReceptacleInfo_ prefixed keys and plain
        /// Receptacle keys such as ReceptacleInstallLocation. Each property's key matches its own
        /// name, so the underscore must be kept where it appears.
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
        /// <summary>
        /// ReceptacleInstallLocation and ReceptacleInstallHeight are floats defaulting to 0, with
        /// no range check against WallLength or WallHeight.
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
        /// ReceptacleWallSide is text with an empty default, so the side is named by a string.
        /// </summary>
        public string ReceptacleWallSide
        {
            get { return (string)containedFields["ReceptacleWallSide"].Value; }
            set { containedFields["ReceptacleWallSide"].Value = value; }
        }
        /// <summary>
        /// ReceptacleInfo_PartTypeName and ReceptacleInfo_PartTypeDisplayName are separate from
        /// PartTypeName and PartTypeDisplayName. Both pairs can be filled independently on the same
        /// row.
        /// </summary>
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
        /// ReceptacleInfo_ShiftToNearestMember defaults to false and ReceptacleInfo_ShiftTolerance
        /// to 0. This class applies no shift itself; it only stores the setting and its tolerance.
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
        /// Registers a containedFields entry for each property before anything reads or writes
        /// them. The properties assume their key already exists, which is why the copy constructor
        /// chains here. Each entry receives the key, a report string id for its label, a second id
        /// for its description, the declared Type and the boxed default value.
        /// </summary>
        public ElevationRow()
        {
            // The key appears twice in each registration, as the containedFields.Add key and as
            // the first DataSetInternalField argument. Both copies must equal the literal used by
            // the matching property.
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.IDJOBNAME, ReportStrings.ID.IDJOBNAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.IDLEVELNAME, ReportStrings.ID.IDLEVELNAMEDESCRIPTION, typeof(string), string.Empty));
            // Unit names default to empty strings, so a row built without units carries none.
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.MFBaseUnit, ReportStrings.ID.MFBaseUnitDescription, typeof(string), string.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.MFRefUnit, ReportStrings.ID.MFRefUnitDescription, typeof(string), string.Empty));
            containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.IDBUNDLENAME, ReportStrings.ID.IDBUNDLENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("BundleMemberNumber", new DataSetInternalField("BundleMemberNumber", ReportStrings.ID.IDBUNDLEMEMBERNUMBER, ReportStrings.ID.IDBUNDLEMEMBERNUMBERDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("BottomPlateWallLabel", new DataSetInternalField("BottomPlateWallLabel", ReportStrings.ID.IDBOTTOMPLATEWALLLABEL, ReportStrings.ID.IDBOTTOMPLATEWALLLABELDESCRIPTION, typeof(string), string.Empty));
            // The Point default is new Point(0.0, 0.0), the origin. The declared typeof(Point)
            // matches the struct that the getter unboxes.
            containedFields.Add("BottomPlateWallLabelLocation", new DataSetInternalField("BottomPlateWallLabelLocation", ReportStrings.ID.IDBOTTOMPLATEWALLLABELLOCATION, ReportStrings.ID.IDBOTTOMPLATEWALLLABELLOCATIONDESCRIPTION, typeof(Point), new Point(0.0, 0.0)));
            // Each bool entry is registered with false, which boxes a bool and matches the (bool)
            // unboxing in its getter.
            containedFields.Add("IsBottomPlateConnected", new DataSetInternalField("IsBottomPlateConnected", ReportStrings.ID.IDISBOTTOMPLATECONNECTED, ReportStrings.ID.IDISBOTTOMPLATECONNECTEDDESCRIPTION, typeof(bool), false));
            containedFields.Add("IsFieldFramed", new DataSetInternalField("IsFieldFramed", ReportStrings.ID.IDISFIELDFRAMED, ReportStrings.ID.IDISFIELDFRAMEDDESCRIPTION, typeof(bool), false));
            containedFields.Add("IsTopPlateConnected", new DataSetInternalField("IsTopPlateConnected", ReportStrings.ID.IDISTOPPLATECONNECTED, ReportStrings.ID.IDISTOPPLATECONNECTEDDESCRIPTION, typeof(bool), false));
            // WallObj is declared as typeof(object) but given string.Empty as its default, so
            // until it is set the entry holds a string.
            containedFields.Add("WallObj", new DataSetInternalField("WallObj", ReportStrings.ID.IDWALLOBJ, ReportStrings.ID.IDWALLOBJDESCRIPTION, typeof(object), string.Empty));
            // Array entries start as new Point[0], a zero-length array, so reading Length on a
            // fresh row returns 0 instead of failing on null. Each registration creates its own
            // empty array.
            containedFields.Add("LabelLineSegment", new DataSetInternalField("LabelLineSegment", ReportStrings.ID.IDLABELLINESEGMENT, ReportStrings.ID.IDLABELLINESEGMENTDESCRIPTION, typeof(Point[]), new Point[0]));
            containedFields.Add("LabelLocation", new DataSetInternalField("LabelLocation", ReportStrings.ID.IDLABELLOCATION, ReportStrings.ID.IDLABELLOCATIONDESCRIPTION, typeof(Point[]), new Point[0]));
            // (float)0 boxes a float. A bare 0 would box an int, and the PartLength getter's
            // (float) unboxing would then throw InvalidCastException on a fresh row.
            containedFields.Add("PartLength", new DataSetInternalField("PartLength", ReportStrings.ID.IDPARTLENGTH, ReportStrings.ID.IDPARTLENGTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PartBlockCenter", new DataSetInternalField("PartBlockCenter", ReportStrings.ID.IDPARTBLOCKCENTER, ReportStrings.ID.IDPARTBLOCKCENTERDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PartEndBevelAngle", new DataSetInternalField("PartEndBevelAngle", ReportStrings.ID.IDPARTENDBEVELANGLE, ReportStrings.ID.IDPARTENDBEVELANGLEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PartEndMiterAngle", new DataSetInternalField("PartEndMiterAngle", ReportStrings.ID.IDPARTENDMITERANGLE, ReportStrings.ID.IDPARTENDMITERANGLEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PartLabel", new DataSetInternalField("PartLabel", ReportStrings.ID.IDPARTLABEL, ReportStrings.ID.IDPARTLABELDESCRIPTION, typeof(string), string.Empty));
            // PartPhantom's default is the text "false", matching its string type rather than a
            // bool.
            containedFields.Add("PartPhantom", new DataSetInternalField("PartPhantom", ReportStrings.ID.IDPARTPHANTOM, ReportStrings.ID.IDPARTPHANTOMDESCRIPTION, typeof(string), "false"));
            containedFields.Add("PartMaterial", new DataSetInternalField("PartMaterial", ReportStrings.ID.IDPARTMATERIAL, ReportStrings.ID.IDPARTMATERIALDESCRIPTION, typeof(string), string.Empty));
            // The pitch default comes from formatting a float zero with "0.##", which yields "0".
            // The pattern allows up to two decimals, so a pitch of 3.456 formatted the same way
            // would give "3.46".
            containedFields.Add("PartPitchAng", new DataSetInternalField("PartPitchAng", ReportStrings.ID.IDPARTPITCH, ReportStrings.ID.IDPARTPITCHDESCRIPTION, typeof(string), string.Format("{0:0.##}", (float)0)));
            containedFields.Add("PartStartBevelAngle", new DataSetInternalField("PartStartBevelAngle", ReportStrings.ID.IDPARTSTARTBEVELANGLE, ReportStrings.ID.IDPARTSTARTBEVELANGLEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PartStartMiterAngle", new DataSetInternalField("PartStartMiterAngle", ReportStrings.ID.IDPARTSTARTMITERANGLE, ReportStrings.ID.IDPARTSTARTMITERANGLEDESCRIPTION, typeof(string), string.Empty));
            // PartTypeEnum is declared typeof(object) with a string.Empty default, the same
            // pattern as WallObj, Portal and MeasureCrippleFrom.
            containedFields.Add("PartTypeEnum", new DataSetInternalField("PartTypeEnum", ReportStrings.ID.IDPARTTYPEENUM, ReportStrings.ID.IDPARTTYPEENUMDESCRIPTION, typeof(object), string.Empty));
            containedFields.Add("PartTypeName", new DataSetInternalField("PartTypeName", ReportStrings.ID.IDPARTTYPENAME, ReportStrings.ID.IDPARTTYPENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PartTypeDisplayName", new DataSetInternalField("PartTypeDisplayName", ReportStrings.ID.IDPARTTYPEDISPLAYNAME, ReportStrings.ID.IDPARTTYPEDISPLAYNAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PartVtpOffset", new DataSetInternalField("PartVtpOffset", ReportStrings.ID.IDPARTVTPOFFSET, ReportStrings.ID.IDPARTVTPOFFSETDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PartTopLeftY", new DataSetInternalField("PartTopLeftY", ReportStrings.ID.IDPARTTOPLEFTY, ReportStrings.ID.PART_TOP_LEFT_Y_DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PartTopRightY", new DataSetInternalField("PartTopRightY", ReportStrings.ID.IDPARTTOPRIGHTY, ReportStrings.ID.PART_TOP_RIGHT_Y_DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Portal", new DataSetInternalField("Portal", ReportStrings.ID.IDPORTAL, ReportStrings.ID.IDPORTALDESCRIPTION, typeof(object), string.Empty));
            // Rect.Empty is a special rectangle with IsEmpty true, not the same as new Rect(0, 0,
            // 0, 0). A fresh row's SheathingRect can therefore be told apart from a real zero-size
            // rectangle at the origin.
            containedFields.Add("SheathingRect", new DataSetInternalField("SheathingRect", ReportStrings.ID.IDSHEATHINGRECT, ReportStrings.ID.IDSHEATHINGRECTDESCRIPTION, typeof(Rect), Rect.Empty));
            containedFields.Add("SheathingSheetFull", new DataSetInternalField("SheathingSheetFull", ReportStrings.ID.IDSHEATHINGSHEETFULL, ReportStrings.ID.IDSHEATHINGSHEETFULLDESCRIPTION, typeof(bool), false));
            containedFields.Add("SheathingWidth", new DataSetInternalField("SheathingWidth", ReportStrings.ID.IDSHEATHINGWIDTH, ReportStrings.ID.IDSHEATHINGWIDTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Stud1stStudLoc", new DataSetInternalField("Stud1stStudLoc", ReportStrings.ID.IDSTUD1STSTUDLOC, ReportStrings.ID.IDSTUD1STSTUDLOCDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("StudHeight", new DataSetInternalField("StudHeight", ReportStrings.ID.IDSTUDHEIGHT, ReportStrings.ID.IDSTUDHEIGHTDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("StudMaterial", new DataSetInternalField("StudMaterial", ReportStrings.ID.IDSTUDMATERIAL, ReportStrings.ID.IDSTUDMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("StudSpacing", new DataSetInternalField("StudSpacing", ReportStrings.ID.IDSTUDSPACING, ReportStrings.ID.IDSTUDSPACINGDESCRIPTION, typeof(float), (float)0));
            // The board-foot entries each get their own (float)0 default. No entry's default is
            // computed from another's.
            containedFields.Add("WallBoardFootActualLength", new DataSetInternalField("WallBoardFootActualLength", ReportStrings.ID.IDWALLBOARDFOOTACTUALLENGTH, ReportStrings.ID.IDWALLBOARDFOOTACTUALLENGTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallBoardFootSheathing", new DataSetInternalField("WallBoardFootSheathing", ReportStrings.ID.IDWALLBOARDFOOTSHEATHING, ReportStrings.ID.IDWALLBOARDFOOTSHEATHINGDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallBoardFoot", new DataSetInternalField("WallBoardFoot", ReportStrings.ID.IDWALLBOARDFOOT, ReportStrings.ID.IDWALLBOARDFOOTDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallHasSheathing", new DataSetInternalField("WallHasSheathing", ReportStrings.ID.IDWALLHASSHEATHING, ReportStrings.ID.IDWALLHASSHEATHINGDESCRIPTION, typeof(bool), false));
            containedFields.Add("WallBotEdgeHoldback", new DataSetInternalField("WallBotEdgeHoldback", ReportStrings.ID.IDWALLBOTEDGEHOLDBACK, ReportStrings.ID.IDWALLBOTEDGEHOLDBACKDESCRIPTION, typeof(float), (float)0));
            // WallGUID starts as an empty string, not a generated identifier, so a new row has no
            // wall id until one is assigned.
            containedFields.Add("WallGUID", new DataSetInternalField("WallGUID", ReportStrings.ID.IDWALLGUID, ReportStrings.ID.IDWALLGUIDDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("WallHeight", new DataSetInternalField("WallHeight", ReportStrings.ID.IDWALLHEIGHT, ReportStrings.ID.IDWALLHEIGHTDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallLeftEdgeHoldback", new DataSetInternalField("WallLeftEdgeHoldback", ReportStrings.ID.IDWALLLEFTEDGEHOLDBACK, ReportStrings.ID.IDWALLLEFTEDGEHOLDBACKDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallLength", new DataSetInternalField("WallLength", ReportStrings.ID.IDWALLLENGTH, ReportStrings.ID.IDWALLLENGTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.IDWALLNAME, ReportStrings.ID.IDWALLNAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("WallProductionNotes", new DataSetInternalField("WallProductionNotes", ReportStrings.ID.IDWALLPRODUCTIONNOTES, ReportStrings.ID.IDWALLPRODUCTIONNOTESDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("WallRightEdgeHoldback", new DataSetInternalField("WallRightEdgeHoldback", ReportStrings.ID.IDWALLRIGHTEDGEHOLDBACK, ReportStrings.ID.IDWALLRIGHTEDGEHOLDBACKDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallSqrLength", new DataSetInternalField("WallSqrLength", ReportStrings.ID.IDWALLSQRLENGTH, ReportStrings.ID.IDWALLSQRLENGTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallThickNess", new DataSetInternalField("WallThickNess", ReportStrings.ID.IDWALLTHICKNESS, ReportStrings.ID.IDWALLTHICKNESSDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("WallTopEdgeHoldback", new DataSetInternalField("WallTopEdgeHoldback", ReportStrings.ID.IDWALLTOPEDGEHOLDBACK, ReportStrings.ID.IDWALLTOPEDGEHOLDBACKDESCRIPTION, typeof(float), (float)0));
            // ThisRow is the registration that passes this as its default plus a sixth argument,
            // false. Because the object is still being constructed, the entry receives a reference
            // to the row being built, and that row is complete once the constructor returns.
            containedFields.Add("ThisRow", new DataSetInternalField("ThisRow", ReportStrings.ID.IDTHISWALL, ReportStrings.ID.IDTHISWALLDESCRIPTION, typeof(IDataRow), this, false));
            containedFields.Add("ElevationPoints", new DataSetInternalField("ElevationPoints", ReportStrings.ID.IDELEVATIONPOINTS, ReportStrings.ID.IDELEVATIONPOINTSDESCRIPTION, typeof(Point[]), new Point[0]));
            containedFields.Add("BottomPoints", new DataSetInternalField("BottomPoints", ReportStrings.ID.IDBOTTOMPOINTS, ReportStrings.ID.IDBOTTOMPOINTSDESCRIPTION, typeof(Point[]), new Point[0]));
            containedFields.Add("MemberIsVertical", new DataSetInternalField("MemberIsVertical", ReportStrings.ID.IDMEMBERISVERTICAL, ReportStrings.ID.IDMEMBERISVERTICALDESCRIPTION, typeof(bool), false));
            // SheathingLayer is registered with -1, an int, matching both its typeof(int) and the
            // (int) unboxing in its getter.
            containedFields.Add("SheathingLayer", new DataSetInternalField("SheathingLayer", ReportStrings.ID.IDSHEATHINGLAYER, ReportStrings.ID.IDSHEATHINGLAYERDESCRIPTION, typeof(int), -1));
            // MeasureCrippleFrom follows the untyped object pattern with a string.Empty default.
            containedFields.Add("MeasureCrippleFrom", new DataSetInternalField("MeasureCrippleFrom", ReportStrings.ID.IDMEASURECRIPPLEFROM, ReportStrings.ID.IDMEASURECRIPPLEFROMDESCRIPTION, typeof(object), string.Empty));
            containedFields.Add("IsElevationHatched", new DataSetInternalField("IsElevationHatched", ReportStrings.ID.IDISELEVATIONHATCHED, ReportStrings.ID.IDISELEVATIONHATCHEDDESCRIPTION, typeof(bool), false));
            containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportStrings.ID.IDPANELUNIQUEID, ReportStrings.ID.IDPANELUNIQUEIDDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportStrings.ID.IDBUNDLEUNIQUEID, ReportStrings.ID.IDBUNDLEUNIQUEIDDESCRIPTION, typeof(string), string.Empty));
            // RowContainsSheathingInfo starts false, so a fresh row is not marked as carrying
            // sheathing data.
            containedFields.Add("RowContainsSheathingInfo", new DataSetInternalField("RowContainsSheathingInfo", ReportStrings.ID.IDROWCONTAINSSHEATHINGINFO, ReportStrings.ID.IDROWCONTAINSSHEATHINGINFODESCRIPTION, typeof(bool), false));
            containedFields.Add("PartDepth", new DataSetInternalField("PartDepth", ReportStrings.ID.IDPARTDEPTH, ReportStrings.ID.IDPARTDEPTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PartWidth", new DataSetInternalField("PartWidth", ReportStrings.ID.IDPARTWIDTH, ReportStrings.ID.IDPARTWIDTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("IsThinned", new DataSetInternalField("IsThinned", ReportStrings.ID.IDISTHINNED, ReportStrings.ID.IDISTHINNEDDESCRIPTION, typeof(bool), false));
            // Both notch flags start false, and the notch measurements registered after them start
            // at (float)0.
            containedFields.Add("ContainsNotchInfo", new DataSetInternalField("ContainsNotchInfo", ReportStrings.ID.IDCONTAINSNOTCHINFO, ReportStrings.ID.IDCONTAINSNOTCHINFODESCRIPTION, typeof(bool), false));
            containedFields.Add("MemberContainsNotch", new DataSetInternalField("MemberContainsNotch", ReportStrings.ID.IDMEMBERCONTAINSNOTCH, ReportStrings.ID.IDMEMBERCONTAINSNOTCHDESCRIPTION, typeof(bool), false));
            containedFields.Add("BottomOfNotch", new DataSetInternalField("BottomOfNotch", ReportStrings.ID.IDBOTTOMOFNOTCH, ReportStrings.ID.IDBOTTOMOFNOTCHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("NotchWidth", new DataSetInternalField("NotchWidth", ReportStrings.ID.IDNOTCHWIDTH, ReportStrings.ID.IDNOTCHWIDTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("NotchDepth", new DataSetInternalField("NotchDepth", ReportStrings.ID.IDNOTCHDEPTH, ReportStrings.ID.IDNOTCHDEPTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("NotchAngle", new DataSetInternalField("NotchAngle", ReportStrings.ID.IDNOTCHANGLE, ReportStrings.ID.IDNOTCHANGLEDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("NotchSide", new DataSetInternalField("NotchSide", ReportStrings.ID.IDNOTCHSIDE, ReportStrings.ID.IDNOTCHSIDEDESCRIPTION, typeof(string), string.Empty));
            // The ripped stud entries follow the same bool-then-floats pattern with false and
            // (float)0 defaults.
            containedFields.Add("IsRippedStud", new DataSetInternalField("IsRippedStud", ReportStrings.ID.IDIsRippedStud, ReportStrings.ID.IDIsRippedStudDESCRIPTION, typeof(bool), false));
            containedFields.Add("RippedStudShortWidth", new DataSetInternalField("RippedStudShortWidth", ReportStrings.ID.IDRippedStudShortWidth, ReportStrings.ID.IDRippedStudShortWidthDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("RippedStudLongWidth", new DataSetInternalField("RippedStudLongWidth", ReportStrings.ID.IDRippedStudLongWidth, ReportStrings.ID.IDRippedStudLongWidthDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("RippedStudAngle", new DataSetInternalField("RippedStudAngle", ReportStrings.ID.IDRippedStudAngle, ReportStrings.ID.RIPPEDSTUDANGLEDESCRIPTION, typeof(float), (float)0));
            // UniqueNotchNumber is registered with -1 as an int, matching its (int) getter.
            containedFields.Add("UniqueNotchNumber", new DataSetInternalField("UniqueNotchNumber", ReportStrings.ID.IDUNIQUENOTCHNUMBER, ReportStrings.ID.IDUNIQUENOTCHNUMBERDESCRIPTION, typeof(int), -1));
            containedFields.Add("TopPlateTrenchDepth", new DataSetInternalField("TopPlateTrenchDepth", ReportStrings.ID.IDTOPPLATETRENCHDEPTH, ReportStrings.ID.IDTOPPLATETRENCHDEPTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("BotPlateTrenchDepth", new DataSetInternalField("BotPlateTrenchDepth", ReportStrings.ID.IDBOTTOMPLATETRENCHDEPTH, ReportStrings.ID.IDBOTTOMPLATETRENCHDEPTHDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Weight", new DataSetInternalField("Weight", ReportStrings.ID.IDWEIGHT, ReportStrings.ID.IDWEIGHTDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("NotchedMemberID", new DataSetInternalField("NotchedMemberID", ReportStrings.ID.IDNOTCHEDMEMBERID, ReportStrings.ID.IDNOTCHEDMEMBERIDDESCRIPTION, typeof(string), string.Empty));
            // The eight nog height entries are registered one by one with their own numbered label
            // and description ids and a (float)0 default.
            containedFields.Add("Nog1Height", new DataSetInternalField("Nog1Height", ReportStrings.ID.IDNOGHEIGHT_1, ReportStrings.ID.IDNOGHEIGHT_1DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog2Height", new DataSetInternalField("Nog2Height", ReportStrings.ID.IDNOGHEIGHT_2, ReportStrings.ID.IDNOGHEIGHT_2DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog3Height", new DataSetInternalField("Nog3Height", ReportStrings.ID.IDNOGHEIGHT_3, ReportStrings.ID.IDNOGHEIGHT_3DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog4Height", new DataSetInternalField("Nog4Height", ReportStrings.ID.IDNOGHEIGHT_4, ReportStrings.ID.IDNOGHEIGHT_4DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog5Height", new DataSetInternalField("Nog5Height", ReportStrings.ID.IDNOGHEIGHT_5, ReportStrings.ID.IDNOGHEIGHT_5DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog6Height", new DataSetInternalField("Nog6Height", ReportStrings.ID.IDNOGHEIGHT_6, ReportStrings.ID.IDNOGHEIGHT_6DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog7Height", new DataSetInternalField("Nog7Height", ReportStrings.ID.IDNOGHEIGHT_7, ReportStrings.ID.IDNOGHEIGHT_7DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("Nog8Height", new DataSetInternalField("Nog8Height", ReportStrings.ID.IDNOGHEIGHT_8, ReportStrings.ID.IDNOGHEIGHT_8DESCRIPTION, typeof(float), (float)0));
            containedFields.Add("RebateDistance", new DataSetInternalField("RebateDistance", ReportStrings.ID.IDREBATEDISTANCE, ReportStrings.ID.IDREBATEDISTANCEDESCRIPTION, typeof(float), (float)0));
            // The FastenerGeneral_ entries take their label and description ids from the sheeting
            // string group, so key names and id names differ. The key, not the id, is what the
            // properties look up.
            containedFields.Add("FastenerGeneral_MaterialName", new DataSetInternalField("FastenerGeneral_MaterialName", ReportStrings.ID.IDSHEETINGMATERIALNAME, ReportStrings.ID.IDSHEETINGMATERIALNAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("FastenerGeneral_IsLooseFasteners", new DataSetInternalField("FastenerGeneral_IsLooseFasteners", ReportStrings.ID.IDSHEETINGISLOOSEFASTENERS, ReportStrings.ID.IDSHEETINGISLOOSEFASTENERSDESCRIPTION, typeof(bool), false));
            containedFields.Add("FastenerGeneral_Layer", new DataSetInternalField("FastenerGeneral_Layer", ReportStrings.ID.IDSHEETINGLAYER, ReportStrings.ID.IDSHEETINGLAYERDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("FastenerGeneral_FieldSpacing", new DataSetInternalField("FastenerGeneral_FieldSpacing", ReportStrings.ID.IDSHEETINGFIELDSPACING, ReportStrings.ID.IDSHEETINGFIELDSPACINGDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("FastenerGeneral_EdgeSpacing", new DataSetInternalField("FastenerGeneral_EdgeSpacing", ReportStrings.ID.IDSHEETINGEDGESPACING, ReportStrings.ID.IDSHEETINGEDGESPACINGDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("FastenerGeneral_PerimeterRows", new DataSetInternalField("FastenerGeneral_PerimeterRows", ReportStrings.ID.IDSHEETINGPERIMETERROWS, ReportStrings.ID.IDSHEETINGPERIMETERROWSDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("FastenerGeneral_EndGap", new DataSetInternalField("FastenerGeneral_EndGap", ReportStrings.ID.IDSHEETINGENDGAP, ReportStrings.ID.IDSHEETINGENDGAPDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("FastenerGeneral_ZoneName", new DataSetInternalField("FastenerGeneral_ZoneName", ReportStrings.ID.IDSHEETINGZONENAME, ReportStrings.ID.IDSHEETINGZONENAMEDESCRIPTION, typeof(string), string.Empty));
            // The fastener marker entry starts false like RowContainsSheathingInfo.
            containedFields.Add("RowContainsSheathingFastenerGeneralInfo", new DataSetInternalField("RowContainsSheathingFastenerGeneralInfo", ReportStrings.ID.IDROWCONTAINSSHEATINGFASTENERGENERALINFO, ReportStrings.ID.IDROWCONTAINSSHEATINGFASTENERGENERALINFODESCRIPTION, typeof(bool), false));
            containedFields.Add("IsTrenched", new DataSetInternalField("IsTrenched", ReportStrings.ID.IDISTRENCHED, ReportStrings.ID.IDISTRENCHEDDESCRIPTION, typeof(bool), false));
            containedFields.Add("IsPrimaryLayer", new DataSetInternalField("IsPrimaryLayer", ReportStrings.ID.IDISPRIMARYLAYER, ReportStrings.ID.IDISPRIMARYLAYERDESCRIPTION, typeof(bool), false));
            // LayerNumber is registered as typeof(float) with (float)0, so even whole layer
            // numbers are stored as boxed floats.
            containedFields.Add("LayerNumber", new DataSetInternalField("LayerNumber", ReportStrings.ID.IDLAYERNUMBER, ReportStrings.ID.IDLAYERNUMBERDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("LayerNote", new DataSetInternalField("LayerNote", ReportStrings.ID.IDLAYERNOTE, ReportStrings.ID.IDLAYERNOTEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("LayerName", new DataSetInternalField("LayerName", ReportStrings.ID.IDLAYER_NAME, ReportStrings.ID.IDLAYER_NAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("IsStrapping", new DataSetInternalField("IsStrapping", ReportStrings.ID.IDISSTRAPPING, ReportStrings.ID.IDISSTRAPPINGDESCRIPTION, typeof(bool), false));
            // The holdown entries default to false, empty strings or 0, so a non-holdown row still
            // has a readable value under every holdown key.
            containedFields.Add("IsHoldown", new DataSetInternalField("IsHoldown", ReportStrings.ID.IDISHOLDOWN, ReportStrings.ID.IDISHOLDOWNDESCRIPTION, typeof(bool), false));
            containedFields.Add("HoldownMaterial", new DataSetInternalField("HoldownMaterial", ReportStrings.ID.IDHOLDOWNMATERIAL, ReportStrings.ID.IDHOLDOWNMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("HoldownMirrored", new DataSetInternalField("HoldownMirrored", ReportStrings.ID.IDHOLDOWNMIRRORED, ReportStrings.ID.IDHOLDOWNMIRROREDDESCRIPTION, typeof(bool), false));
            containedFields.Add("HoldownLocation", new DataSetInternalField("HoldownLocation", ReportStrings.ID.IDHOLDOWNLOCATION, ReportStrings.ID.IDHOLDOWNLOCATIONDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("HoldownVerticalOffset", new DataSetInternalField("HoldownVerticalOffset", ReportStrings.ID.IDHOLDOWNVERTICALOFFSET, ReportStrings.ID.IDHOLDOWNVERTICALOFFSETDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("HoldownMinimumClearance", new DataSetInternalField("HoldownMinimumClearance", ReportStrings.ID.IDHOLDOWNMINIMUMCLEARANCE, ReportStrings.ID.IDHOLDOWNMINIMUMCLEARANCEDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("HoldownPlaceAdjacentStuds", new DataSetInternalField("HoldownPlaceAdjacentStuds", ReportStrings.ID.IDHOLDOWNPLACEADJASCENTSTUDS, ReportStrings.ID.IDHOLDOWNPLACEADJASCENTSTUDSDESCRIPTION, typeof(bool), false));
            // The ply counts are registered with a plain 0, which boxes an int and matches the
            // (int) getters. The same literal would break a float entry.
            containedFields.Add("HoldownAdjacentStudPlies", new DataSetInternalField("HoldownAdjacentStudPlies", ReportStrings.ID.IDHOLDOWNADJACENTSTUDPLIES, ReportStrings.ID.IDHOLDOWNADJACENTSTUDPLIESDESCRIPTION, typeof(int), 0));
            containedFields.Add("HoldownAdjacentStudMaterial", new DataSetInternalField("HoldownAdjacentStudMaterial", ReportStrings.ID.IDHOLDOWNADJACENTSTUDMATERIAL, ReportStrings.ID.IDHOLDOWNADJACENTSTUDMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("HoldownPlaceOppositeStuds", new DataSetInternalField("HoldownPlaceOppositeStuds", ReportStrings.ID.IDHOLDOWNPLACEOPPOSITESTUDS, ReportStrings.ID.IDHOLDOWNPLACEOPPOSITESTUDSDESCRIPTION, typeof(bool), false));
            containedFields.Add("HoldownOppositeStudPlies", new DataSetInternalField("HoldownOppositeStudPlies", ReportStrings.ID.IDHOLDOWNOPPOSITESTUDPLIES, ReportStrings.ID.IDHOLDOWNOPPOSITESTUDPLIESDESCRIPTION, typeof(int), 0));
            containedFields.Add("HoldownInstallDimension", new DataSetInternalField("HoldownInstallDimension", ReportStrings.ID.IDHOLDOWNINSTALLDIMENSION, ReportStrings.ID.IDHOLDOWNINSTALLDIMENSIONDESCRIPTION, typeof(float), (float)0));
            // Shear entries are all typeof(string) with string.Empty defaults.
            containedFields.Add("ShearComponentType", new DataSetInternalField("ShearComponentType", ReportStrings.ID.IDSHEARCOMPONENTTYPE, ReportStrings.ID.IDSHEARCOMPONENTTYPEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ShearModel", new DataSetInternalField("ShearModel", ReportStrings.ID.IDSHEARMODEL, ReportStrings.ID.IDSHEARMODELDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ShearPlacementType", new DataSetInternalField("ShearPlacementType", ReportStrings.ID.IDSHEARPLACEMENTTYPE, ReportStrings.ID.IDSHEARPLACEMENTTYPEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ShearFabricationType", new DataSetInternalField("ShearFabricationType", ReportStrings.ID.IDSHEARFABRICATIONTYPE, ReportStrings.ID.IDSHEARFABRICATIONTYPEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ShearStrappingAttachment", new DataSetInternalField("ShearStrappingAttachment", ReportStrings.ID.IDSHEARSTRAPPINGATTACHMENT, ReportStrings.ID.IDSHEARSTRAPPINGATTACHMENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ShearStrappingMaterial", new DataSetInternalField("ShearStrappingMaterial", ReportStrings.ID.IDSHEARSTRAPPINGMATERIAL, ReportStrings.ID.IDSHEARSTRAPPINGMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ShearCavityDirection", new DataSetInternalField("ShearCavityDirection", ReportStrings.ID.IDSHEARCAVITYDIRECTION, ReportStrings.ID.IDSHEARCAVITYDIRECTIONDESCRIPTION, typeof(string), string.Empty));
            // Portal entries are registered left side first, then right side, then the header and
            // label entries.
            containedFields.Add("PortalFabricationType", new DataSetInternalField("PortalFabricationType", ReportStrings.ID.IDPORTALFABRICATIONTYPE, ReportStrings.ID.IDPORTALFABRICATIONTYPEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalWallSide", new DataSetInternalField("PortalWallSide", ReportStrings.ID.IDPORTALWALLSIDE, ReportStrings.ID.IDPORTALWALLSIDEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftComponent", new DataSetInternalField("PortalLeftComponent", ReportStrings.ID.IDPORTALLEFTCOMPONENT, ReportStrings.ID.IDPORTALLEFTCOMPONENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftComponentPlacementType", new DataSetInternalField("PortalLeftComponentPlacementType", ReportStrings.ID.IDPORTALLEFTCOMPONENTPLACEMENTTYPE, ReportStrings.ID.IDPORTALLEFTCOMPONENTPLACEMENTTYPEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPanelModel", new DataSetInternalField("PortalLeftPanelModel", ReportStrings.ID.IDPORTALLEFTPANELMODEL, ReportStrings.ID.IDPORTALLEFTPANELMODELDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPanelStrappingAttachment", new DataSetInternalField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.IDPORTALLEFTPANELSTRAPPINGATTACHMENT, ReportStrings.ID.IDPORTALLEFTPANELSTRAPPINGATTACHMENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPanelStrappingMaterial", new DataSetInternalField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.IDPORTALLEFTPANELSTRAPPINGMATERIAL, ReportStrings.ID.IDPORTALLEFTPANELSTRAPPINGMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftPostModel", new DataSetInternalField("PortalLeftPostModel", ReportStrings.ID.IDPORTALLEFTPOSTMODEL, ReportStrings.ID.IDPORTALLEFTPOSTMODELDESCRIPTION, typeof(string), string.Empty));
            // PortalLeftPostPlies uses (float)0 because it is declared typeof(float), unlike the
            // holdown ply counts.
            containedFields.Add("PortalLeftPostPlies", new DataSetInternalField("PortalLeftPostPlies", ReportStrings.ID.IDPORTALLEFTPOSTPLIES, ReportStrings.ID.IDPORTALLEFTPOSTPLIESDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PortalLeftBeamPocketTemplateName", new DataSetInternalField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.IDPORTALLEFTBEAMPOCKETTEMPLATENAME, ReportStrings.ID.IDPORTALLEFTBEAMPOCKETTEMPLATENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalLeftBeamPocketSupportTemplateName", new DataSetInternalField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.IDPORTALLEFTBEAMPOCKETSUPPORTTEMPLATENAME, ReportStrings.ID.IDPORTALLEFTBEAMPOCKETSUPPORTTEMPLATENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightComponent", new DataSetInternalField("PortalRightComponent", ReportStrings.ID.IDPORTALRIGHTCOMPONENT, ReportStrings.ID.IDPORTALRIGHTCOMPONENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightComponentPlacementType", new DataSetInternalField("PortalRightComponentPlacementType", ReportStrings.ID.IDPORTALRIGHTCOMPONENTPLACEMENTTYPE, ReportStrings.ID.IDPORTALRIGHTCOMPONENTPLACEMENTTYPEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightPanelModel", new DataSetInternalField("PortalRightPanelModel", ReportStrings.ID.IDPORTALRIGHTPANELMODEL, ReportStrings.ID.IDPORTALRIGHTPANELMODELDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightPanelStrappingAttachment", new DataSetInternalField("PortalRightPanelStrappingAttachment", ReportStrings.ID.IDPORTALRIGHTPANELSTRAPPINGATTACHMENT, ReportStrings.ID.IDPORTALRIGHTPANELSTRAPPINGATTACHMENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightPanelStrappingMaterial", new DataSetInternalField("PortalRightPanelStrappingMaterial", ReportStrings.ID.IDPORTALRIGHTPANELSTRAPPINGMATERIAL, ReportStrings.ID.IDPORTALRIGHTPANELSTRAPPINGMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightPostModel", new DataSetInternalField("PortalRightPostModel", ReportStrings.ID.IDPORTALRIGHTPOSTMODEL, ReportStrings.ID.IDPORTALRIGHTPOSTMODELDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightPostPlies", new DataSetInternalField("PortalRightPostPlies", ReportStrings.ID.IDPORTALRIGHTPOSTPLIES, ReportStrings.ID.IDPORTALRIGHTPOSTPLIESDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PortalRightBeamPocketTemplateName", new DataSetInternalField("PortalRightBeamPocketTemplateName", ReportStrings.ID.IDPORTALRIGHTBEAMPOCKETTEMPLATENAME, ReportStrings.ID.IDPORTALRIGHTBEAMPOCKETTEMPLATENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalRightBeamPocketSupportTemplateName", new DataSetInternalField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.IDPORTALRIGHTBEAMPOCKETSUPPORTTEMPLATENAME, ReportStrings.ID.IDPORTALRIGHTBEAMPOCKETSUPPORTTEMPLATENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PortalHeaderMaterial", new DataSetInternalField("PortalHeaderMaterial", ReportStrings.ID.IDPORTALHEADERMATERIAL, ReportStrings.ID.IDPORTALHEADERMATERIALDESCRIPTION, typeof(string), string.Empty));
            // PortalHeaderMaterialPly and PortalHeaderHeight are float entries with (float)0
            // defaults.
            containedFields.Add("PortalHeaderMaterialPly", new DataSetInternalField("PortalHeaderMaterialPly", ReportStrings.ID.IDPORTALHEADERMATERIALPLY, ReportStrings.ID.IDPORTALHEADERMATERIALPLYDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PortalHeaderHeight", new DataSetInternalField("PortalHeaderHeight", ReportStrings.ID.IDPORTALHEADERHEIGHT, ReportStrings.ID.IDPORTALHEADERHEIGHTDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("PortalLabel", new DataSetInternalField("PortalLabel", ReportStrings.ID.IDPORTALLABEL, ReportStrings.ID.IDPORTALLABELDESCRIPTION, typeof(string), string.Empty));
            // The FTAO strip bracing entries are all strings with empty defaults.
            containedFields.Add("FTAOStripBracingReferenceSide", new DataSetInternalField("FTAOStripBracingReferenceSide", ReportStrings.ID.IDFTAO_STRIPBRACING_REFERENCESIDE, ReportStrings.ID.IDFTAO_STRIPBRACING_REFERENCESIDE, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingAttachment", new DataSetInternalField("FTAOStripBracingAttachment", ReportStrings.ID.IDFTAO_STRIPBRACING_ATTACHMENT, ReportStrings.ID.IDFTAO_STRIPBRACING_ATTACHMENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingMaterial", new DataSetInternalField("FTAOStripBracingMaterial", ReportStrings.ID.IDFTAO_STRIPBRACING_MATERIAL, ReportStrings.ID.IDFTAO_STRIPBRACING_MATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("FTAOStripBracingAppliedAgainst", new DataSetInternalField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.IDFTAO_STRIPBRACING_APPLIEDAGAINST, ReportStrings.ID.IDFTAO_STRIPBRACING_APPLIEDAGAINSTDESCRIPTION, typeof(string), string.Empty));
            // IsStudTie starts false, and StudTieGenerateAutomatic is registered as a string entry
            // with an empty default.
            containedFields.Add("IsStudTie", new DataSetInternalField("IsStudTie", ReportStrings.ID.IDSTUDTIE_ISSTUDTIE, ReportStrings.ID.IDSTUDTIE_ISSTUDTIEDESCRIPTION, typeof(bool), false));
            containedFields.Add("StudTieGenerateAutomatic", new DataSetInternalField("StudTieGenerateAutomatic", ReportStrings.ID.IDSTUDTIE_GENERATEAUTOMATIC, ReportStrings.ID.IDSTUDTIE_GENERATEAUTOMATICDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("StudTieSpacing", new DataSetInternalField("StudTieSpacing", ReportStrings.ID.IDSTUDTIE_SPACING, ReportStrings.ID.IDSTUDTIE_SPACINGDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("StudTieMaterial", new DataSetInternalField("StudTieMaterial", ReportStrings.ID.IDSTUDTIE_MATERIAL, ReportStrings.ID.IDSTUDTIE_MATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("StudTieLabel", new DataSetInternalField("StudTieLabel", ReportStrings.ID.IDSTUDTIE_LABEL, ReportStrings.ID.IDSTUDTIE_LABELDESCRIPTION, typeof(string), string.Empty));
            // StudTieQuantity is registered with an int 0 for its (int) getter.
            containedFields.Add("StudTieQuantity", new DataSetInternalField("StudTieQuantity", ReportStrings.ID.IDSTUDTIE_QUANTITY, ReportStrings.ID.IDSTUDTIE_QUANTITYDESCRIPTION, typeof(int), 0));
            containedFields.Add("StudTieAttachment", new DataSetInternalField("StudTieAttachment", ReportStrings.ID.IDSTUDTIE_ATTACHMENT, ReportStrings.ID.IDSTUDTIE_ATTACHMENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("StudTieElevationLocation", new DataSetInternalField("StudTieElevationLocation", ReportStrings.ID.IDSTUDTIE_ELEVATIONLOCATION, ReportStrings.ID.IDSTUDTIE_ELEVATIONLOCATIONDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("StudTieInstallDimension", new DataSetInternalField("StudTieInstallDimension", ReportStrings.ID.IDSTUDTIE_INSTALLDIMENSION, ReportStrings.ID.IDSTUDTIE_INSTALLDIMENSIONDESCRIPTION, typeof(float), (float)0));
            // Nailing region entries mix string, float and int types. Each default matches the
            // cast its getter uses.
            containedFields.Add("NailingRegionLabel", new DataSetInternalField("NailingRegionLabel", ReportStrings.ID.IDNAILINGREGION_LABEL, ReportStrings.ID.IDNAILINGREGION_LABELDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("NailingRegionName", new DataSetInternalField("NailingRegionName", ReportStrings.ID.IDNAILINGREGION_NAME, ReportStrings.ID.IDNAILINGREGION_NAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("NailingRegionMaxFieldSpacing", new DataSetInternalField("NailingRegionMaxFieldSpacing", ReportStrings.ID.IDNAILINGREGION_MAXFIELDSPACING, ReportStrings.ID.IDNAILINGREGION_MAXFIELDSPACINGDESCRIPTION, typeof(float), (float)0));
            // NailingRegionFieldRows gets an int 0, and NailingRegionRowSpacing after it gets
            // (float)0.
            containedFields.Add("NailingRegionFieldRows", new DataSetInternalField("NailingRegionFieldRows", ReportStrings.ID.IDNAILINGREGION_FIELDROWS, ReportStrings.ID.IDNAILINGREGION_FIELDROWSDESCRIPTION, typeof(int), 0));
            containedFields.Add("NailingRegionRowSpacing", new DataSetInternalField("NailingRegionRowSpacing", ReportStrings.ID.IDNAILINGREGION_ROWSPACING, ReportStrings.ID.IDNAILINGREGION_ROWSPACINGDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("NailingRegionFastenerMaterial", new DataSetInternalField("NailingRegionFastenerMaterial", ReportStrings.ID.IDNAILINGREGION_FASTENERMATERIAL, ReportStrings.ID.IDNAILINGREGION_FASTENERMATERIALDESCRIPTION, typeof(string), string.Empty));
            // The receptacle entries are the last to be registered. Their keys keep the same
            // ReceptacleInfo_ or plain Receptacle form as the properties.
            containedFields.Add("ReceptacleInfo_PartCode", new DataSetInternalField("ReceptacleInfo_PartCode", ReportStrings.ID.IDRECEPTACLEPARTCODE, ReportStrings.ID.IDRECEPTACLEPARTCODEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_Material", new DataSetInternalField("ReceptacleInfo_Material", ReportStrings.ID.IDRECEPTACLEMATERIAL, ReportStrings.ID.IDRECEPTACLEMATERIALDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_Attachment", new DataSetInternalField("ReceptacleInfo_Attachment", ReportStrings.ID.IDRECEPTACLEATTACHMENT, ReportStrings.ID.IDRECEPTACLEATTACHMENTDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInstallLocation", new DataSetInternalField("ReceptacleInstallLocation", ReportStrings.ID.IDRECEPTACLEINSTALLLOCATION, ReportStrings.ID.IDRECEPTACLEINSTALLLOCATIONDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("ReceptacleInstallHeight", new DataSetInternalField("ReceptacleInstallHeight", ReportStrings.ID.IDRECEPTACLEINSTALLHEIGHT, ReportStrings.ID.IDRECEPTACLEINSTALLHEIGHTDESCRIPTION, typeof(float), (float)0));
            containedFields.Add("ReceptacleWallSide", new DataSetInternalField("ReceptacleWallSide", ReportStrings.ID.IDRECEPTACLEWALLSIDE, ReportStrings.ID.IDRECEPTACLEWALLSIDEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_PartTypeName", new DataSetInternalField("ReceptacleInfo_PartTypeName", ReportStrings.ID.IDRECEPTACLEPARTTYPENAME, ReportStrings.ID.IDRECEPTACLEPARTTYPENAMEDESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("ReceptacleInfo_PartTypeDisplayName", new DataSetInternalField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.IDRECEPTACLEPARTTYPEDISPLAYNAME, ReportStrings.ID.IDRECEPTACLEPARTTYPEDISPLAYNAMEDESCRIPTION, typeof(string), string.Empty));
            // ReceptacleInfo_ShiftToNearestMember starts false and its tolerance starts at
            // (float)0.
            containedFields.Add("ReceptacleInfo_ShiftToNearestMember", new DataSetInternalField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.IDRECEPTACLESHIFTTONEARESTMEMBER, ReportStrings.ID.IDRECEPTACLESHIFTTONEARESTMEMBERDESCRIPTION, typeof(bool), false));
            containedFields.Add("ReceptacleInfo_ShiftTolerance", new DataSetInternalField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.IDRECEPTACLESHIFTTOLERANCE, ReportStrings.ID.IDRECEPTACLESHIFTTOLERANCEDESCRIPTION, typeof(float), (float)0));
        }
        /// <summary>
        /// Creates a new row whose entries are filled from rowToCopy through the public properties.
        /// Chaining to this() first is required: it creates every containedFields entry with its
        /// default, and each assignment below then overwrites one entry through its setter. A null
        /// rowToCopy throws NullReferenceException at the first property read.
        /// </summary>
        public ElevationRow(ElevationRow rowToCopy) : this()
        {
            // Values are copied property by property, so a value carries over only if it has both
            // a property and an assignment in this list. An entry added to the parameterless
            // constructor without a line here keeps its default in the copy.
            JobName = rowToCopy.JobName;
            LevelName = rowToCopy.LevelName;
            MFBaseUnit = rowToCopy.MFBaseUnit;
            MFRefUnit = rowToCopy.MFRefUnit;
            BundleName = rowToCopy.BundleName;
            BundleMemberNumber = rowToCopy.BundleMemberNumber;
            BottomPlateWallLabel = rowToCopy.BottomPlateWallLabel;
            // Point, Rect, bool, int and float values are value types, so the copy gets its own
            // value. Later changes to the source's values do not show up in the copy.
            BottomPlateWallLabelLocation = rowToCopy.BottomPlateWallLabelLocation;
            IsBottomPlateConnected = rowToCopy.IsBottomPlateConnected;
            IsFieldFramed = rowToCopy.IsFieldFramed;
            IsTopPlateConnected = rowToCopy.IsTopPlateConnected;
            // WallObj is passed on as an object reference, so the copy and the source refer to the
            // same object. A change made to that object is visible from both rows.
            WallObj = rowToCopy.WallObj;
            // The Point arrays are handed over by reference as well: the copy's setter receives
            // the source's own array instance, not a new array.
            LabelLineSegment = rowToCopy.LabelLineSegment;
            LabelLocation = rowToCopy.LabelLocation;
            PartLength = rowToCopy.PartLength;
            PartBlockCenter = rowToCopy.PartBlockCenter;
            // Strings are immutable, so sharing the same string instance between source and copy
            // cannot let one row change the other's text.
            PartEndBevelAngle = rowToCopy.PartEndBevelAngle;
            PartEndMiterAngle = rowToCopy.PartEndMiterAngle;
            PartLabel = rowToCopy.PartLabel;
            PartPhantom = rowToCopy.PartPhantom;
            PartMaterial = rowToCopy.PartMaterial;
            PartPitchAng = rowToCopy.PartPitchAng;
            PartStartBevelAngle = rowToCopy.PartStartBevelAngle;
            PartStartMiterAngle = rowToCopy.PartStartMiterAngle;
            // PartTypeEnum is copied as whatever object the source holds, including the
            // string.Empty default if it was never set.
            PartTypeEnum = rowToCopy.PartTypeEnum;
            PartTypeName = rowToCopy.PartTypeName;
            PartTypeDisplayName = rowToCopy.PartTypeDisplayName;
            PartVtpOffset = rowToCopy.PartVtpOffset;
            PartTopLeftY = rowToCopy.PartTopLeftY;
            PartTopRightY = rowToCopy.PartTopRightY;
            // Portal is shared by reference in the same way as WallObj.
            Portal = rowToCopy.Portal;
            SheathingRect = rowToCopy.SheathingRect;
            SheathingSheetFull = rowToCopy.SheathingSheetFull;
            SheathingWidth = rowToCopy.SheathingWidth;
            Stud1stStudLoc = rowToCopy.Stud1stStudLoc;
            StudHeight = rowToCopy.StudHeight;
            StudMaterial = rowToCopy.StudMaterial;
            StudSpacing = rowToCopy.StudSpacing;
            WallBoardFootActualLength = rowToCopy.WallBoardFootActualLength;
            WallBoardFootSheathing = rowToCopy.WallBoardFootSheathing;
            WallBoardFoot = rowToCopy.WallBoardFoot;
            WallHasSheathing = rowToCopy.WallHasSheathing;
            WallBotEdgeHoldback = rowToCopy.WallBotEdgeHoldback;
            // WallGUID is copied verbatim, so the copy reports the same wall identifier as its
            // source.
            WallGUID = rowToCopy.WallGUID;
            WallHeight = rowToCopy.WallHeight;
            WallLeftEdgeHoldback = rowToCopy.WallLeftEdgeHoldback;
            WallLength = rowToCopy.WallLength;
            WallName = rowToCopy.WallName;
            WallProductionNotes = rowToCopy.WallProductionNotes;
            WallRightEdgeHoldback = rowToCopy.WallRightEdgeHoldback;
            WallSqrLength = rowToCopy.WallSqrLength;
            WallThickNess = rowToCopy.WallThickNess;
            WallTopEdgeHoldback = rowToCopy.WallTopEdgeHoldback;
            // ThisRow is set to the new instance instead of rowToCopy.ThisRow, so the copy's
            // self-reference points at itself; copying the source's value would leave the copy
            // pointing at the source row. this() already stored this, and this line writes the
            // same reference again.
            ThisRow = this;
            // ElevationPoints and BottomPoints pass the source's arrays to the setters without
            // duplicating them.
            ElevationPoints = rowToCopy.ElevationPoints;
            BottomPoints = rowToCopy.BottomPoints;
            MemberIsVertical = rowToCopy.MemberIsVertical;
            // SheathingLayer carries over as is, including -1 if the source never set it.
            SheathingLayer = rowToCopy.SheathingLayer;
            // MeasureCrippleFrom is shared by reference like the other object entries.
            MeasureCrippleFrom = rowToCopy.MeasureCrippleFrom;
            IsElevationHatched = rowToCopy.IsElevationHatched;
            // PanelUniqueID and BundleUniqueID are copied unchanged, so the copy carries the same
            // ids as its source.
            PanelUniqueID = rowToCopy.PanelUniqueID;
            BundleUniqueID = rowToCopy.BundleUniqueID;
            RowContainsSheathingInfo = rowToCopy.RowContainsSheathingInfo;
            PartDepth = rowToCopy.PartDepth;
            PartWidth = rowToCopy.PartWidth;
            IsThinned = rowToCopy.IsThinned;
            ContainsNotchInfo = rowToCopy.ContainsNotchInfo;
            MemberContainsNotch = rowToCopy.MemberContainsNotch;
            BottomOfNotch = rowToCopy.BottomOfNotch;
            NotchWidth = rowToCopy.NotchWidth;
            NotchDepth = rowToCopy.NotchDepth;
            NotchAngle = rowToCopy.NotchAngle;
            NotchSide = rowToCopy.NotchSide;
            IsRippedStud = rowToCopy.IsRippedStud;
            RippedStudShortWidth = rowToCopy.RippedStudShortWidth;
            RippedStudLongWidth = rowToCopy.RippedStudLongWidth;
            RippedStudAngle = rowToCopy.RippedStudAngle;
            // UniqueNotchNumber is copied verbatim, so source and copy carry the same notch
            // number. No new number is assigned here.
            UniqueNotchNumber = rowToCopy.UniqueNotchNumber;
            TopPlateTrenchDepth = rowToCopy.TopPlateTrenchDepth;
            BotPlateTrenchDepth = rowToCopy.BotPlateTrenchDepth;
            Weight = rowToCopy.Weight;
            NotchedMemberID = rowToCopy.NotchedMemberID;
            // The eight nog heights are copied slot for slot, so empty slots stay at 0 in the
            // copy.
            Nog1Height = rowToCopy.Nog1Height;
            Nog2Height = rowToCopy.Nog2Height;
            Nog3Height = rowToCopy.Nog3Height;
            Nog4Height = rowToCopy.Nog4Height;
            Nog5Height = rowToCopy.Nog5Height;
            Nog6Height = rowToCopy.Nog6Height;
            Nog7Height = rowToCopy.Nog7Height;
            Nog8Height = rowToCopy.Nog8Height;
            RebateDistance = rowToCopy.RebateDistance;
            // The FastenerGeneral_ values and their marker flag are copied together, so the copy's
            // marker matches the source's.
            FastenerGeneral_MaterialName = rowToCopy.FastenerGeneral_MaterialName;
            FastenerGeneral_IsLooseFasteners = rowToCopy.FastenerGeneral_IsLooseFasteners;
            FastenerGeneral_Layer = rowToCopy.FastenerGeneral_Layer;
            FastenerGeneral_FieldSpacing = rowToCopy.FastenerGeneral_FieldSpacing;
            FastenerGeneral_EdgeSpacing = rowToCopy.FastenerGeneral_EdgeSpacing;
            FastenerGeneral_PerimeterRows = rowToCopy.FastenerGeneral_PerimeterRows;
            FastenerGeneral_EndGap = rowToCopy.FastenerGeneral_EndGap;
            FastenerGeneral_ZoneName = rowToCopy.FastenerGeneral_ZoneName;
            RowContainsSheathingFastenerGeneralInfo = rowToCopy.RowContainsSheathingFastenerGeneralInfo;
            IsTrenched = rowToCopy.IsTrenched;
            IsPrimaryLayer = rowToCopy.IsPrimaryLayer;
            LayerNumber = rowToCopy.LayerNumber;
            LayerNote = rowToCopy.LayerNote;
            LayerName = rowToCopy.LayerName;
            IsStrapping = rowToCopy.IsStrapping;
            // Holdown values are copied whether or not IsHoldown is set on the source.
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
            HoldownInstallDimension = rowToCopy.HoldownInstallDimension;
            ShearComponentType = rowToCopy.ShearComponentType;
            ShearModel = rowToCopy.ShearModel;
            ShearPlacementType = rowToCopy.ShearPlacementType;
            ShearFabricationType = rowToCopy.ShearFabricationType;
            ShearStrappingAttachment = rowToCopy.ShearStrappingAttachment;
            ShearStrappingMaterial = rowToCopy.ShearStrappingMaterial;
            ShearCavityDirection = rowToCopy.ShearCavityDirection;
            PortalFabricationType = rowToCopy.PortalFabricationType;
            PortalWallSide = rowToCopy.PortalWallSide;
            // Left and right portal values are copied in their own blocks, mirroring how they are
            // registered.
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
            FTAOStripBracingReferenceSide = rowToCopy.FTAOStripBracingReferenceSide;
            FTAOStripBracingAttachment = rowToCopy.FTAOStripBracingAttachment;
            FTAOStripBracingMaterial = rowToCopy.FTAOStripBracingMaterial;
            FTAOStripBracingAppliedAgainst = rowToCopy.FTAOStripBracingAppliedAgainst;
            // Stud tie values are copied regardless of IsStudTie, so a copy keeps any stale values
            // the source held.
            IsStudTie = rowToCopy.IsStudTie;
            StudTieGenerateAutomatic = rowToCopy.StudTieGenerateAutomatic;
            StudTieSpacing = rowToCopy.StudTieSpacing;
            StudTieMaterial = rowToCopy.StudTieMaterial;
            StudTieLabel = rowToCopy.StudTieLabel;
            StudTieQuantity = rowToCopy.StudTieQuantity;
            StudTieAttachment = rowToCopy.StudTieAttachment;
            StudTieElevationLocation = rowToCopy.StudTieElevationLocation;
            StudTieInstallDimension = rowToCopy.StudTieInstallDimension;
            // Nailing region values carry their int and float types over through the typed
            // properties.
            NailingRegionLabel = rowToCopy.NailingRegionLabel;
            NailingRegionName = rowToCopy.NailingRegionName;
            NailingRegionMaxFieldSpacing = rowToCopy.NailingRegionMaxFieldSpacing;
            NailingRegionFieldRows = rowToCopy.NailingRegionFieldRows;
            NailingRegionRowSpacing = rowToCopy.NailingRegionRowSpacing;
            NailingRegionFastenerMaterial = rowToCopy.NailingRegionFastenerMaterial;
            // Receptacle values finish the copy, after which every entry that has a copy line
            // matches the source.
            ReceptacleInfo_PartCode = rowToCopy.ReceptacleInfo_PartCode;
            ReceptacleInfo_Material = rowToCopy.ReceptacleInfo_Material;
            ReceptacleInfo_Attachment = rowToCopy.ReceptacleInfo_Attachment;
            ReceptacleInstallLocation = rowToCopy.ReceptacleInstallLocation;
            ReceptacleInstallHeight = rowToCopy.ReceptacleInstallHeight;
            ReceptacleWallSide = rowToCopy.ReceptacleWallSide;
            ReceptacleInfo_PartTypeName = rowToCopy.ReceptacleInfo_PartTypeName;
            ReceptacleInfo_PartTypeDisplayName = rowToCopy.ReceptacleInfo_PartTypeDisplayName;
            ReceptacleInfo_ShiftToNearestMember = rowToCopy.ReceptacleInfo_ShiftToNearestMember;
            // The last assignment copies the shift tolerance. After it, the only entry that
            // differs from the source is ThisRow, which refers to the copy.
            ReceptacleInfo_ShiftTolerance = rowToCopy.ReceptacleInfo_ShiftTolerance;
        }
    }
}
