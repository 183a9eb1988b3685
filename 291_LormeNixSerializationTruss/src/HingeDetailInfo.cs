/*
 * Describes one hinge detail: the wood members and helper Member lines it involves, its height and
 * swing radius, its start and end points, and three A, B and C floats for each of two lines. The
 * full constructor assigns all 30 arguments directly to their properties without checks. The empty
 * constructor sets nothing, so every nullable value reads as null until it is assigned.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
  public sealed class HingeDetailInfo
  {
    public HingeDetailInfo () { }

    /// <summary>
    /// Arguments are positional. The six A, B and C floats sit next to each other, as do the two
    /// Where ints, so neighbours of the same type can be transposed without a compile error.
    /// </summary>
    public HingeDetailInfo (
      HingeFieldDetail? hingeID,
      WoodMember primaryMember,
      WoodMember secondaryMember,
      Member gapMember,
      Member perpendicularLine,
      List<Member> misc,
      List<int> end,
      bool? isOnSplice,
      Member hingeHeightLine,
      WoodMember originMbr,
      float? hingeHeight,
      float? mLA,
      float? mLB,
      HingeFieldInputMethod? inputMethod,
      bool? isModifiedInVersaTruss,
      float? swingRadius,
      Point2D startPnt,
      Point2D endPnt,
      Member hingeRadiusLine1,
      Member hingeRadiusLine2,
      bool? isSetHingeRadius,
      bool? isAllowSheathedValue,
      float? aofLine1,
      float? bofLine1,
      float? cofLine1,
      float? aofLine2,
      float? bofLine2,
      float? cofLine2,
      int? where1,
      int? where2)
    {
      HingeID = hingeID;
      PrimaryMember = primaryMember;
      SecondaryMember = secondaryMember;
      GapMember = gapMember;
      PerpendicularLine = perpendicularLine;
      // Misc and End are lists kept as the caller's references rather than copies, so changes made
      // later through the caller's variables are visible here too. Nothing here checks their
      // lengths or contents.
      Misc = misc;
      End = end;
      IsOnSplice = isOnSplice;
      HingeHeightLine = hingeHeightLine;
      OriginMbr = originMbr;
      HingeHeight = hingeHeight;
      // HingeHeight, MLA and MLB are three adjacent float? values assigned one to one. A null in
      // any of them means only that it was not supplied.
      MLA = mLA;
      MLB = mLB;
      InputMethod = inputMethod;
      IsModifiedInVersaTruss = isModifiedInVersaTruss;
      SwingRadius = swingRadius;
      StartPnt = startPnt;
      EndPnt = endPnt;
      HingeRadiusLine1 = hingeRadiusLine1;
      HingeRadiusLine2 = hingeRadiusLine2;
      IsSetHingeRadius = isSetHingeRadius;
      IsAllowSheathedValue = isAllowSheathedValue;
      // Line1 and Line2 each get three independent floats, A, B and C. Nothing here ties them to
      // HingeRadiusLine1 and HingeRadiusLine2 or to Where1 and Where2.
      AofLine1 = aofLine1;
      BofLine1 = bofLine1;
      CofLine1 = cofLine1;
      AofLine2 = aofLine2;
      BofLine2 = bofLine2;
      CofLine2 = cofLine2;
      Where1 = where1;
      Where2 = where2;
    }

    /// <summary>
    /// HingeID is typed HingeFieldDetail?, not a Guid or a number, so it holds a value of that type
    /// or null.
    /// </summary>
    public HingeFieldDetail? HingeID { get; set; }
    public WoodMember PrimaryMember { get; set; }
    public WoodMember SecondaryMember { get; set; }
    public Member GapMember { get; set; }
    public Member PerpendicularLine { get; set; }
    public List<Member> Misc { get; set; }
    public List<int> End { get; set; }
    public bool? IsOnSplice { get; set; }
    public Member HingeHeightLine { get; set; }
    public WoodMember OriginMbr { get; set; }
    public float? HingeHeight { get; set; }
    public float? MLA { get; set; }
    public float? MLB { get; set; }
    public HingeFieldInputMethod? InputMethod { get; set; }
    public bool? IsModifiedInVersaTruss { get; set; }
    public float? SwingRadius { get; set; }
    public Point2D StartPnt { get; set; }
    public Point2D EndPnt { get; set; }
    public Member HingeRadiusLine1 { get; set; }
    public Member HingeRadiusLine2 { get; set; }
    public bool? IsSetHingeRadius { get; set; }
    public bool? IsAllowSheathedValue { get; set; }
    public float? AofLine1 { get; set; }
    public float? BofLine1 { get; set; }
    public float? CofLine1 { get; set; }
    public float? AofLine2 { get; set; }
    public float? BofLine2 { get; set; }
    public float? CofLine2 { get; set; }
    public int? Where1 { get; set; }
    public int? Where2 { get; set; }
  }
}
