using Daldaren.Geometry;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  /// <summary>
  /// A member a wall carries, as the export gathers it from the wall's bearings: the points where
  /// it touches the wall (in the wall's elevation frame, Z from the level) and its name.
  /// </summary>
  public class SupportedMemberDetail
  {
    public Point3D[] contactPoints;
    public string supportedMemberName;

    public SupportedMemberDetail(Point3D[] contactPoints, string supportedMemberName)
    {
      this.contactPoints = contactPoints ?? new Point3D[0];
      this.supportedMemberName = supportedMemberName;
    }
  }
}
