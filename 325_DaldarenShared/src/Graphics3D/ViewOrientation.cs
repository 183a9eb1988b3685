using System.Drawing;
using Daldaren.Geometry;

namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// The side from which a fabrication (orthogonal) view looks: its horizontal axis X, its up
    /// axis Z and its origin in model space. The view looks along Y (Z x X); a point is drawn at
    /// its distances along X and Z from the origin (a wall's view: X along the reference edge,
    /// Z up, the origin on the wall's bottom height). Shared's 3D projection takes it
    /// (Project3DPrimitiveArgs); 323's fabrication view helper builds its planes from its axes.
    /// </summary>
    public class ViewOrientation
    {
        public ViewOrientation(Vector3DStruct viewAxisX, Vector3DStruct viewAxisZ)
            : this(viewAxisX, (Vector3D)viewAxisZ)
        {
        }

        public ViewOrientation(Vector3DStruct viewAxisX, Vector3D viewAxisZ)
        {
            ViewAxisX = viewAxisX;
            ViewAxisZ = viewAxisZ;
            ViewOrigin = default(Vector3DStruct);
        }

        /// <summary>The view's horizontal axis.</summary>
        public Vector3DStruct ViewAxisX { get; set; }

        /// <summary>The view's up axis.</summary>
        public Vector3D ViewAxisZ { get; set; }

        /// <summary>The direction the view looks along (Z x X).</summary>
        public Vector3D ViewAxisY
        {
            get { return ViewAxisZ * (Vector3D)ViewAxisX; }
        }

        /// <summary>The model point drawn at the view's (0, 0).</summary>
        public Vector3DStruct ViewOrigin { get; set; }

        /// <summary>The point's place in the view: its distances from the origin along X and Z.</summary>
        public PointF Project(Vector3DStruct point)
        {
            Vector3DStruct d = point - ViewOrigin;
            return new PointF(d.Dot(ViewAxisX), d.X * ViewAxisZ.A + d.Y * ViewAxisZ.B + d.Z * ViewAxisZ.C);
        }
    }
}
