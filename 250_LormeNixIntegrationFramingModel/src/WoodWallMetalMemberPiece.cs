using System;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class WoodWallMetalMemberPiece : MemberPiece, IWoodWallMetalMemberPiece
  {
    /// <summary>
    /// Length of Object
    /// </summary>
    public float Length { get; set; }

    public virtual Polygon2D Polygon { get; set; }
    public virtual Polygon2D LocalPlanPolygon { get; set; }
    public string ConsolidatedMemberLabel { get; set; }
    /// <summary>
    /// Records whether placement is measured from the primary or the secondary side.
    /// </summary>
    public ComponentPlacementReferenceSide PlacementReferenceSide { get; set; }

    public enum ComponentPlacementReferenceSide
    {
      PrimarySide,
      SecondarySide,
      // Part 185's names: the wall's face (primary) and back (secondary) side.
      Face = PrimarySide,
      Back = SecondarySide
    };
    /// <summary>
    /// Records whether the part lies against the stud face or against the sheathing.
    /// </summary>
    public AppliedAgainstSurface AppliedAgainst { get; set; }

    public enum AppliedAgainstSurface
    {
      StudFace,
      Sheathing,
      // Part 185's names: a strip brace on top of the sheathing, or below it, against the studs.
      Top = Sheathing,
    };
  }
}
