/*
 * Extends MemberPiece with two settable 2D polygons, one of them a local plan polygon, and a
 * consolidated member label; both polygon properties are virtual, so subclasses can override them.
 */
using System;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
	public class WoodWallAreaMemberPiece : MemberPiece, IWoodWallAreaMemberPiece
	{
    public virtual Polygon2D Polygon { get; set; }
    public virtual Polygon2D LocalPlanPolygon { get; set; }
    public string ConsolidatedMemberLabel { get; set; }
  }
}
