/*
 * Turns a member's polyhedra into flat polyline primitives for an elevation view, and adds a
 * shorter overload for getting a shape material's flange and web points. GetElevationPrimitives
 * picks masks and a projection direction from the side being drawn. It then rotates the view plane
 * onto a fixed plane and projects each polyhedron's viewer-facing facets into 2D, optionally
 * mirrored about a reflection point. Facets are sorted by how squarely they face the view, and the
 * group's mask is then widened to cover every primitive it holds.
 */
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces;
using Daldaren.Geometry;
using Daldaren.Materials;

namespace Daldaren.Member
{
    internal partial class CMember : IMember, ISimpleMember, IPersist, ISerializable
    {
        /// <summary>
        /// Adds one polyline to gp for each viewer-facing facet of every polyhedron in Members; on
        /// the front side, oblique facets are added a second time with hiddenObliqueMask.
        /// </summary>
        private void GetElevationPrimitives(GroupPrimitive gp, Mask switchMask, Mask frontMask, Mask hiddenObliqueMask,
            Vector3D viewDirection, bool isFrontSide, Point3D reflectPt)
        {
            Mask edgeMask = hiddenObliqueMask;

            Vector3D direction = new Vector3D(0, -1, 0); /*behind view plane*/
            if (isFrontSide)
            {
                edgeMask = frontMask;
                direction = new Vector3D(0, 1, 0); /*toward viewer*/
                // Negating here makes the facing test below keep facets whose normals point along
                // the original viewDirection (normal·v > 0.001); the back side keeps those
                // pointing against it.
                viewDirection = -viewDirection;
            }

            Plane3D viewPlane = new Plane3D(viewDirection, new Point3D(0, 0, 0));
            Plane3D xzPlane = new Plane3D(direction, new Point3D(0, 0, 0));
            Matrix3D rotation = new Matrix3D();
            // The rotation carries points on the view plane through the origin onto the plane
            // whose normal is direction, where Point2DY keeps the two in-plane coordinates.
            rotation.CreateTransformation(viewPlane, xzPlane);

            FPoint reflectXY = null;
            if ((object)reflectPt != null)
            {
                // The reflection point goes through the same projection and rotation as the facet
                // vertices, so its X is in the same 2D frame used for mirroring below.
                reflectXY = (rotation * viewPlane.Project(reflectPt)).Point2DY();
                reflectXY.VerticalLine();
            }

            float visibleAngle = 0;
            //each Polyhedron has all visible faces in Front and all hidden faces in Back
            foreach (Polyhedron p in Members)
            {
                CMemberViewCollection faces = new CMemberViewCollection();	//visible faces of current member
                CMemberViewCollection hidden = new CMemberViewCollection(); // hiddent faces of current member

                foreach (CFacet f in p.Facets)
                {
                    //cannot use centroid with CBOX, also need normal from Polyhedron.
                    Vector3D normal = p.FaceNormal(f);
                    RotateVector(normal, true);
                    visibleAngle = normal.DotProduct(viewDirection);
                    // A small tolerance decides which facets face the view: a dot of -0.5 passes,
                    // while an edge-on dot of 0 or any positive value is skipped.
                    if (visibleAngle < -0.001F)
                    {
                        CFaceView face = new CFaceView();
                        for (int k = 0; k < f.nVertices(); ++k)
                        {
                            Point3D pt = RotateTranslatePoint(p.Points.ExtractPoint(f.Indices[k]), true);
                            pt = rotation * viewPlane.Project(pt);  //rotate elevation [x,z] to view plane [x,y]
                            face.Add(pt.Point2DY());	//ignore depth in elevation view
                        }
                        // With a dot of -0.5 the face goes into both hidden and faces; with -0.99
                        // it goes only into faces, being nearly square to the view.
                        if (visibleAngle > -0.95F)	//face is neither perpendicular to view (angle~0) nor hidden (angle~180)
                        {
                            hidden.Add(face);			//any line hidden at least somewhere 
                        }
                        faces.Add(face);
                    }
                }

                //order should not matter here
                foreach (CFaceView face in faces)
                {
                    PointF[] visiblefacetPoints = new PointF[face.Count];
                    for (int i = 0; i < face.Count; i++)
                    {
                        if ((object)reflectXY != null)
                        {
                            // Mirrors about the vertical through reflectXY: with reflectXY.X = 3,
                            // x = 1 becomes 5, and Y is unchanged.
                            visiblefacetPoints[i] = new PointF(2 * reflectXY.X - face[i].X, face[i].Y);
                        }
                        else
                        {
                            visiblefacetPoints[i] = (PointF)face[i];
                        }
                    }
                    PolyLine pl = new PolyLine(switchMask, visiblefacetPoints, true); /* two sided */
                    ((Primitive)pl).ColorMask = edgeMask;
                    // Visible faces use edgeMask, which is frontMask on the front side and
                    // hiddenObliqueMask otherwise.
                    pl.FillMask = edgeMask;
                    gp.Primitives.Add(pl);
                }

                // Only the front side draws the oblique faces a second time, in hiddenObliqueMask.
                if (isFrontSide)
                {
                    foreach (CFaceView hiddenFace in hidden)
                    {
                        PointF[] hiddenFacetPoints = new PointF[hiddenFace.Count];
                        for (int i = 0; i < hiddenFace.Count; i++)
                        {
                            if ((object)reflectXY != null)
                            {
                                hiddenFacetPoints[i] = new PointF(2 * reflectXY.X - hiddenFace[i].X, hiddenFace[i].Y);
                            }
                            else
                            {
                                hiddenFacetPoints[i] = (PointF)hiddenFace[i];
                            }
                        }
                        PolyLine pl = new PolyLine(switchMask, hiddenFacetPoints, true); /* two sided */
                        ((Primitive)pl).ColorMask = hiddenObliqueMask;
                        pl.FillMask = hiddenObliqueMask;
                        gp.Primitives.Add(pl);
                    }
                }
            }
            // ORs in the Mask of every primitive in gp, including any it held before this call, so
            // the group's mask covers all its children.
            foreach (Primitive p in gp.Primitives)
            {
                ((Primitive)gp).Mask |= p.Mask;
            }
        }
        /// <summary>
        /// Calls the full GetShapeMaterialPoints with false for its second flag and returns only
        /// the flange arrays and the top and bottom web arrays; the web side, chip and lip arrays
        /// are dropped.
        /// </summary>
        private void GetShapeMaterialPoints(Polyhedron ply, IShapeMaterial shapeMaterial,
            bool bGlobal, out Point3DArray topFlangeTopPoints, out Point3DArray topFlangeBottomPoints,
            out Point3DArray bottomFlangeTopPoints, out Point3DArray bottomFlangeBottomPoints,
            out Point3DArray topWebPoints, out Point3DArray bottomWebPoints)
        {
            Point3DArray webLeftPoints = new Point3DArray();
            Point3DArray webRightPoints = new Point3DArray();
            Point3DArray topChipPoints = new Point3DArray();
            Point3DArray bottomChipPoints = new Point3DArray();
            Point3DArray topLipPoints = new Point3DArray();
            Point3DArray bottomLipPoints = new Point3DArray();
            GetShapeMaterialPoints(ply, shapeMaterial,
                bGlobal, false,
                out topFlangeTopPoints, out topFlangeBottomPoints,
                out bottomFlangeTopPoints, out bottomFlangeBottomPoints,
                out topWebPoints, out webLeftPoints, out webRightPoints,
                out topChipPoints, out bottomChipPoints,
                out topLipPoints, out bottomLipPoints, out bottomWebPoints);
        }
    }
}
