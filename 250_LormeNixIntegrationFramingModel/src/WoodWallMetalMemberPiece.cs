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
      SecondarySide
    };
    /// <summary>
    /// Records whether the part lies against the stud face or against the sheathing.
    /// </summary>
    public AppliedAgainstSurface AppliedAgainst { get; set; }

    public enum AppliedAgainstSurface
    {
      StudFace,
      Sheathing
    };
  }
}
