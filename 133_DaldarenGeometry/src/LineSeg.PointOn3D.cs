namespace Daldaren.Geometry
{
    /// <summary>
    /// Whether a 3D point lies on the segment in plan, within the tolerance (part 088's valley blocking
    /// tests a block's 3D reference ends against the plan segments it laid).
    /// </summary>
    public partial class LineSeg
    {
        public bool PointOn(Point3D pt, float t)
        {
            return PointOn(pt.Point2D(), t);
        }
    }
}
