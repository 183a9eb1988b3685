/*
 * Plain data holder for a lifting point: position, optional end point, size, shape and associated
 * member type. No constructor sets defaults, so Point and EndPoint start null.
 */
using Daldaren.Shared;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class LiftingPointObj
  {
    #region Public Properties

    public Point3DObj Point {get; set;}
    public float Radius { get; set; }
    public float Depth { get; set; }
    public float Width { get; set; }
    public float Length { get; set; }
    public ObstructionShape Shape { get; set; }
    public PanelObjectMemberType AssociatedMemberType { get; set; }

    public Point3DObj EndPoint { get; set; }

    #endregion Public Properties
  }
}
