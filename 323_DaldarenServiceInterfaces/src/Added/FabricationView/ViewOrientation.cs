using System.Drawing;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The side from which a fabrication (orthogonal) view looks: its horizontal axis X, its up
    /// axis Z and its origin in model space. The view looks along Y (Z x X); a point is drawn at
    /// its distances along X and Z from the origin (a wall's view: X along the reference edge,
    /// Z up, the origin on the wall's bottom height).
    /// </summary>
    public class ViewOrientation
    {
        public ViewOrientation(Vector3DStruct viewAxisX, Vector3DStruct viewAxisZ)
        {
            ViewAxisX = viewAxisX;
            ViewAxisZ = viewAxisZ;
            ViewOrigin = default(Vector3DStruct);
        }

        public ViewOrientation(Vector3DStruct viewAxisX, Daldaren.Geometry.Vector3D viewAxisZ)
            : this(viewAxisX, new Vector3DStruct((float)viewAxisZ.A, (float)viewAxisZ.B, (float)viewAxisZ.C))
        {
        }

        /// <summary>The view's horizontal axis.</summary>
        public Vector3DStruct ViewAxisX { get; set; }

        /// <summary>The view's up axis.</summary>
        public Vector3DStruct ViewAxisZ { get; set; }

        /// <summary>The direction the view looks along (Z x X).</summary>
        public Vector3DStruct ViewAxisY
        {
            get { return ViewAxisZ.Cross(ViewAxisX); }
        }

        /// <summary>The model point drawn at the view's (0, 0).</summary>
        public Vector3DStruct ViewOrigin { get; set; }

        /// <summary>The point's place in the view: its distances from the origin along X and Z.</summary>
        public PointF Project(Vector3DStruct point)
        {
            Vector3DStruct d = point - ViewOrigin;
            return new PointF(d.Dot(ViewAxisX), d.Dot(ViewAxisZ));
        }
    }
}
