using System;
using System.Linq;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  /// <summary>
  /// Read-only data for one top chord bearing joint. Every field is set once in a constructor, and
  /// only the factory methods can create instances.
  /// </summary>
  public class TopChordReacLimitQueryData : ITopChordReacLimitQueryData
  {
    #region Fields

    private TC_BEARING_DUP jointDetailType;

    /// <summary>Does top chord have a 2nd top chord piece?</summary>
    private bool hasDoubleTopChord;

    /// <summary>Top Chord Width</summary>
    private float chordWidth;

    /// <summary>Top chord thickness</summary>
    private float chordThickness;

    /// <summary>3rd piece (TCVW) width</summary>
    private float webWidth;
    private float topChordSize;

    /// <summary>The species of the top chord material</summary>
    private string chordGrade;

    /// <summary>
    /// Name of the posi web material, or empty when the web is not a posi member.
    /// </summary>
    private string sPosi;
    private float floorDepth;
    private string trimEndMaterialName;
    private bool isDoublePosi;
    /// <summary>
    /// Longest distance from a top chord vertex to the bearing reaction, as reported by the joint
    /// info.
    /// </summary>
    private float maxBearingGap;
    private int noOfTCDiagonalWebs;
    /// <summary>
    /// Equivalent acute angle between the bearing wall and the truss.
    /// </summary>
    private float bearingWallAcuteAngleToTruss;

    #endregion

    #region Properties

    /// <summary>Type of truss joint for a top chord</summary>
    public virtual TC_BEARING_DUP JointDetailType
    {
      get { return jointDetailType; }
    }

    /// <summary>
    /// Create a TopChordReacLimitQueryData for a top chord only truss
    /// Use a different factory method for QF
    /// </summary>
    public static TopChordReacLimitQueryData CreateTopChordReacLimitQuery(TopChordBearingJointInfo topChordBearingJointInfo, bool hasVerticalWebOnSolidBlockEnd)
    {
      TopChordReacLimitQueryData query = new TopChordReacLimitQueryData(topChordBearingJointInfo, hasVerticalWebOnSolidBlockEnd);
      return query;
    }

    /// <summary>
    /// Create a TopChordReacLimitQueryData for a QF truss
    /// Use the standard factory method for TC only truss
    /// </summary>
    public static TopChordReacLimitQueryData CreateTopChordReacLimitQuery(bool isCanadianEng, TC_BEARING_DUP jointDetailType, bool hasDoubleTopChord, float chordWidth, float webWidth, float chordSize, string chordGrade, string sPosi, float floorDepth, string trimEndMaterialName, bool isDoublePosi, float maxBearingGap, float bearingWallAcuteAngleToTruss, int noOfTCDiagonalWebs)
    {
      // The Canadian engineering flag is accepted but never stored, so it has no effect on the
      // query.
      TopChordReacLimitQueryData query = new TopChordReacLimitQueryData(jointDetailType, hasDoubleTopChord, chordWidth, webWidth, chordSize, chordGrade, sPosi, floorDepth, trimEndMaterialName, isDoublePosi, maxBearingGap, bearingWallAcuteAngleToTruss, noOfTCDiagonalWebs);
      return query;
    }

    /// <summary>Does top chord have a 2nd top chord piece?</summary>
    public bool HasDoubleTopChord { get { return this.hasDoubleTopChord; } }

    /// <summary>Top chord width</summary>
    public float ChordWidth { get { return this.chordWidth; } }

    /// <summary>Top chord thickness</summary>
    public float ChordThickness { get { return this.chordThickness; } }

    /// <summary>width of webs in top chord bearing joint</summary>
    public float WebWidth { get { return this.webWidth; } }

    /// <summary>3PDL size of top chord piece supporting top chord bearing joint</summary>
    public float TopChordSize { get { return this.topChordSize; } }

    /// <summary>The species name of the top chord material</summary>
    public string ChordGrade { get { return this.chordGrade; } }

    /// <summary>SPosi material name for the posi web</summary>
    public string SPosi { get { return this.sPosi; } }
    /// <summary>Floor girder depth if present</summary>
    public float FloorDepth { get { return this.floorDepth; } }

    /// <summary>
    /// TrimEnd material name if the truss has a Solid Block
    /// </summary>
    public string TrimEndMaterialName { get { return this.trimEndMaterialName; } }

    /// <summary>
    /// true if the truss is doubled posi
    /// </summary>
    public bool IsDoublePosi { get { return this.isDoublePosi; } }

    /// <summary>
    /// Maximum distance from a vertex in the top chord to the bearing reaction
    /// </summary>
    public float MaxBearingGap { get { return this.maxBearingGap; } }

    /// <summary>
    /// Number of top chord diagonal webs around this bearing
    /// </summary>
    public int NoOfTCDiagonalWebs { get { return this.noOfTCDiagonalWebs; } }

    /// <summary>
    /// Half inch plus 1/32 for snip bearing limit
    /// </summary>
    protected float HalfInchWithTol { get { return UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches) + Tolerance.SixteenthInch / 2f; } }

    /// <summary>
    /// Angle of any Gable Roof Bearing Wall in this bearing joint
    /// </summary>
    public float BearingWallAcuteAngleToTruss
    {
      get { return this.bearingWallAcuteAngleToTruss; }
    }
    #endregion

    #region Constructor

    /// <summary>
    /// Every field is copied as given, with no checks. Chord thickness is not a parameter here, so
    /// it stays zero for queries built this way.
    /// </summary>
    private TopChordReacLimitQueryData(TC_BEARING_DUP jointDetailType, bool hasDoubleTopChord, float chordWidth, float webWidth, float chordSize, string chordGrade, string sPosi, float floorDepth, string trimEndMaterialName, bool isDoublePosi, float maxBearingGap, float bearingWallAcuteAngleToTruss, int noOfTCDiagonalWebs)
    {
      this.jointDetailType = jointDetailType;
      this.chordWidth = chordWidth;
      this.hasDoubleTopChord = hasDoubleTopChord;
      this.webWidth = webWidth;
      this.chordGrade = chordGrade;
      this.sPosi = sPosi;
      this.topChordSize = chordSize;
      this.floorDepth = floorDepth;
      this.trimEndMaterialName = trimEndMaterialName;
      this.isDoublePosi = isDoublePosi;
      this.maxBearingGap = maxBearingGap;
      this.bearingWallAcuteAngleToTruss = bearingWallAcuteAngleToTruss;
      this.noOfTCDiagonalWebs = noOfTCDiagonalWebs;
    }

    /// <summary>
    /// Reads each value from the bearing joint info. The info object itself must not be null; only
    /// its member references are checked.
    /// </summary>
    private TopChordReacLimitQueryData(TopChordBearingJointInfo topChordBearingJointInfo, bool hasVerticalWebOnSolidBlockEnd)
    {
      this.jointDetailType = topChordBearingJointInfo.JointDetailType;
      if (topChordBearingJointInfo.ChordMember != null)
      {
        // The chord width is taken from the member depth, not from its thickness.
        this.chordWidth = topChordBearingJointInfo.ChordMember.MemberDepth;
        this.chordThickness = topChordBearingJointInfo.ChordMember.MemberThickness;
        // Grade stays empty when the chord material is not wood. When there is no chord member at
        // all, width, thickness and grade keep their defaults (zero, zero and null), unlike the
        // other strings, which are set to empty.
        this.chordGrade = topChordBearingJointInfo.ChordMember.Material is IWoodMaterial ? (topChordBearingJointInfo.ChordMember.Material as IWoodMaterial).Species : string.Empty;
      }
      this.hasDoubleTopChord = topChordBearingJointInfo.IsDoubleTopChord;
      // With no web member the web width is zero and the posi name is empty, so lookups keyed on
      // them see an absent web rather than a null.
      this.webWidth = topChordBearingJointInfo.WebMember == null ? 0 : topChordBearingJointInfo.WebMember.MemberDepth;
      this.sPosi = topChordBearingJointInfo.WebMember != null && topChordBearingJointInfo.WebMember.IsPosiMember ? topChordBearingJointInfo.WebMember.Material.Name : string.Empty;
      this.topChordSize = topChordBearingJointInfo.TopChordSize;
      // The truss height is stored as the floor depth whatever the truss type.
      this.floorDepth = topChordBearingJointInfo.TrussHeight;
      this.trimEndMaterialName = string.Empty;
      if (topChordBearingJointInfo.TrimEndMember != null)
      {
        var tempTrimMaterialId = MaterialApi.Definitions.GetEngineeringMaterialsId(topChordBearingJointInfo.TrimEndMember.Material);
        // The engineering id lookup may return null or an empty list; either leaves the trim end
        // name empty. When several ids come back, only the first is used.
        if (tempTrimMaterialId != null && tempTrimMaterialId.Count<string>() > 0)
        {
          this.trimEndMaterialName = tempTrimMaterialId[0];

          if (hasVerticalWebOnSolidBlockEnd)
          {
            // Appends a suffix to the engineering material id so a solid block end with a vertical
            // web looks up its own limits; the suffix is added only when an id was found, so an
            // empty name never gains it.
            this.trimEndMaterialName += "VW";
          }
        }
      }
      this.isDoublePosi = topChordBearingJointInfo.IsDoublePosi;
      this.maxBearingGap = topChordBearingJointInfo.TopChordBearingGap;
      this.bearingWallAcuteAngleToTruss = topChordBearingJointInfo.EquivalentAcuteBearingWallAngleToTruss;
      this.noOfTCDiagonalWebs = topChordBearingJointInfo.NoDiagWebs;
    }

    #endregion
  }
}
