/*
 * Answers geometric questions about a member stored as facets whose indices point into a shared
 * point collection, Points, and turns those facets into 2D views, rotated 3D faces, contact
 * surfaces and drawing primitives. Polyhedron methods only read facets and Points, so a facet's
 * indices must stay valid for Points. SimpleMember exposes these queries through ISimpleMember,
 * mostly as thin wrappers, and its TrimExtendToPlane is the member here that writes Points back.
 * DoubleBevelEnd and ClipDetails are serializable holders whose data passes through
 * SerializeHelper, and ContactSurfaceSorter gives contact surfaces a fixed order by face.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Linq;
using Lormenix.Design;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.Dimensions;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using LormeNix.UtilityLibrary;

namespace Daldaren.Member
{
    internal partial class CMember : IMember, ISimpleMember, IPersist, ISerializable
    {
        private delegate bool SecondPointExceedsBounds(Point3D pnt1, Point3D pnt2);

        public partial class Polyhedron: IPersist, ISerializable
        {
            /// <summary>
            /// Walks every edge of every face, classifying the edge's first endpoint as above, on
            /// or below the plane within 0.0001, and collecting each point where the plane crosses
            /// an edge. Example: a unit cube cut by z = 0.5 has endpoints at z = 1 counted positive
            /// and at z = 0 counted negative, and its vertical edges give crossings, so the result
            /// is true. The intersections list is filled even when false is returned, so callers
            /// should check the return value before using it.
            /// </summary>
            public bool IntersectsPlane(Plane3D thePlane, out Point3DArray intersections)
            {
                //does this member intersect the passed plane and is does it have material
                //on either side of the plane and what are the intersection points.
                bool returnValue = false;
                intersections = new Point3DArray();

                int faceSign;
                int signNeg = 0, signOn = 0, signPos = 0;
                float thisTol = 0.0001f;
                Point3D iPnt = default(Point3D);
                foreach (CFacet face in facets)
                {
                    foreach (LineSeg3D edge in ExtractFaceEdges(face, Points))
                    {
                        faceSign = GetSign(thePlane.Distance(edge[0]), thisTol);
                        switch (faceSign)
                        {
                            case 0: signOn++;
                                break;
                            case 1: signPos++;
                                break;
                            case -1: signNeg++;
                                break;
                        }
                        // Only a hit within the edge counts. An edge shared by two faces is tested
                        // once per face and can add the same point twice.
                        if (thePlane.Intersect(edge, out iPnt))
                        {
                            returnValue = true;
                            intersections.Add(iPnt);
                        }
                    }
                }

                // The counts matter only as zero or non-zero: when every endpoint is on the plane
                // or on one side of it, the member reports no intersection whatever crossings were
                // collected.
                if (signPos == 0 || signNeg == 0)
                    return false;

                return returnValue;
            }

            /// <summary>
            /// Maps f to 1, -1 or 0 using a band of width epsilon on each side of zero: with
            /// epsilon 0.0001, 0.00005 gives 0 and -0.0002 gives -1. NaN fails all three
            /// comparisons and so reaches the throw.
            /// </summary>
            internal static int GetSign(float f, float epsilon)
            {
                if (f > epsilon) return 1;
                if (f < -epsilon) return -1;
                if ((-epsilon <= f) && (f <= epsilon)) return 0;
                throw new ArithmeticException("can not get sign of invalid number: " + f);
            }

            /// <summary>
            /// Returns the index of the first point in list within TOLERANCE of thing, or -1 when
            /// none matches, so a non-negative result means the point is already present.
            /// </summary>
            int IsPointUnique(PointCollection list, Point3D thing)
            {
                for (int idx = 0; idx < list.Count; idx++)
                {
                    if (list.IsPointEqual(idx, thing, TOLERANCE))
                    {
                        //we already have the point
                        return idx;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the first facet in facets order whose FType matches, or null when the member
            /// has no face of that type.
            /// </summary>
            public CFacet GetFacetByType(FaceType faceType)
            {
                foreach (CFacet facet in facets)
                {
                    if (facet.FType == faceType)
                        return facet;
                }
                return null;
            }

            /// <summary>
            /// Builds the face's closed outline as segments from vertex i to vertex i+1, wrapping
            /// the last vertex back to the first, so a triangle A, B, C gives AB, BC, CA. A segment
            /// whose endpoints match an earlier one in either direction is skipped, but only within
            /// this face. Edges shared with neighbouring faces come back once for each face.
            /// </summary>
            private ArrayList ExtractFaceEdges(CFacet face, PointCollection theVertices)
            {
                ArrayList retVal = new ArrayList();
                for (int i = 0; i < face.nVertices(); i++)
                {
                    Point3D p1 = face.Vertex(i % face.nVertices(), theVertices);
                    Point3D p2 = face.Vertex((i + 1) % face.nVertices(),
 theVertices);
                    LineSeg3D edge = new LineSeg3D(p1, p2);
                    bool bFound = false;
                    foreach (LineSeg3D e in retVal)
                    {
                        if ((edge[0] == e[0] && e[1] == edge[1]) ||
                            (edge[0] == e[1] && e[0] == edge[1]))
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        retVal.Add(edge);
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Concatenates the vertices of every facet of the given type, in facet order and then
            /// index order, without removing duplicates; a point shared by two such facets appears
            /// twice.
            /// </summary>
            public Point3DArray ExtractFacePoints(FaceType type)
            {
                Point3DArray thePoints = new Point3DArray();
                foreach (CFacet face in facets)
                {
                    if (face.FType == type)
                    {
                        foreach (int index in face.Indices)
                        {
                            thePoints.Add(Points.ExtractPoint(index));
                        }
                    }
                }
                return thePoints;
            }

            /// <summary>
            /// Collects the facet's vertices in order, skipping any that equal one already
            /// collected by Point3D's == operator; each vertex is checked against the whole list so
            /// far.
            /// </summary>
            private ArrayList ExtractFacePoints(CFacet facet, PointCollection theVertices)
            {
                ArrayList PointsList;
                PointsList = new ArrayList();
                Point3D Point;

                int i;
                bool IsUnique;

                for (i = 0; i < facet.nVertices(); i++)
                {
                    Point = facet.Vertex(i, theVertices);

                    IsUnique = true;
                    foreach (Point3D thisPoint in PointsList)
                    {
                        if (Point == thisPoint)
                        {
                            IsUnique = false;
                            break;
                        }
                    }
                    if (IsUnique)
                    {
                        PointsList.Add(Point);
                    }
                }

                return (PointsList);
            }

            /// <summary>
            /// Same duplicate-skipping walk as the private ExtractFacePoints overload, returned as
            /// a Point3DArray.
            /// </summary>
            public Point3DArray ExtractFacetPoints(CFacet facet, PointCollection theVertices)
            {
                Point3DArray PointsList = new Point3DArray();
                Point3D Point;

                int i;
                bool IsUnique;

                for (i = 0; i < facet.nVertices(); i++)
                {
                    Point = facet.Vertex(i, theVertices);

                    IsUnique = true;
                    foreach (Point3D thisPoint in PointsList)
                    {
                        if (Point == thisPoint)
                        {
                            IsUnique = false;
                            break;
                        }
                    }
                    if (IsUnique)
                    {
                        PointsList.Add(Point);
                    }
                }

                return (PointsList);
            }


            /// <summary>
            /// Same duplicate-skipping walk again, returned as a List&lt;Point3D&gt;.
            /// </summary>
            public List<Point3D> ExtractFacetPointList(CFacet facet, PointCollection theVertices)
            {
                var PointsList = new List<Point3D>();
                Point3D Point;

                int i;
                bool IsUnique;

                for (i = 0; i < facet.nVertices(); i++)
                {
                    Point = facet.Vertex(i, theVertices);

                    IsUnique = true;
                    foreach (Point3D thisPoint in PointsList)
                    {
                        if (Point == thisPoint)
                        {
                            IsUnique = false;
                            break;
                        }
                    }
                    if (IsUnique)
                    {
                        PointsList.Add(Point);
                    }
                }

                return (PointsList);
            }

            /// <summary>
            /// Gathers the vertices of all facets into a HashSet, so a point shared by several
            /// facets appears once, as judged by Point3D's equality and hash code; the order of the
            /// returned array follows the set, not the facets.
            /// </summary>
            public Point3DArray ExtractAllPoints()
            {
                var returnPoints = new HashSet<Point3D>();

                foreach (CFacet facet in facets)
                {
                    for (int idx = 0; idx < facet.nVertices(); ++idx)
                        returnPoints.Add(facet.Vertex(idx, Points));
                }

                return new Point3DArray(returnPoints);
            }

            /// <summary>
            /// Projects the faces that face the viewer to 2D for a global axis or an elevation
            /// view. The view vector is the unit axis for dir, negated when iSign is -1; any other
            /// dir leaves it null and returns an empty collection. Each face normal is rotated by
            /// roll about X, theta about Y, then phi about Z, and the face is kept when its dot
            /// product with the view vector is below -0.001. Kept vertices get the same rotations,
            /// are translated by Ol and are taken to 2D on the plane that matches dir.
            /// </summary>
            public CMemberViewCollection View(ViewDirection dir, int iSign, Point3D Ol/*origin*/,
                float cosPhi, float sinPhi, float cosTheta, float sinTheta, float cosRoll, float sinRoll)
            {
                CMemberViewCollection theCollection = new CMemberViewCollection();

                Vector3D ViewVector;

                switch (dir)
                {
                    case ViewDirection.GlobalX:
                        if (iSign == -1)
                            ViewVector = new Vector3D(new Point3D(0f, 0f, 0f),
            new Point3D(-1f, 0.0f, 0f));
                        else
                            ViewVector = new Vector3D(new Point3D(0f, 0f, 0f),
 new Point3D(1f, 0.0f, 0f));
                        break;
                    case ViewDirection.GlobalY:
                    case ViewDirection.Elevation:
                        if (iSign == -1)
                            ViewVector = new Vector3D(new Point3D(0f, 0f, 0f),
 new Point3D(0f, -1, 0f));
                        else
                            ViewVector = new Vector3D(new Point3D(0f, 0f, 0f),
 new Point3D(0f, 1.0f, 0f));
                        break;
                    case ViewDirection.GlobalZ:
                        if (iSign == -1)
                            ViewVector = new Vector3D(new Point3D(0f, 0f, 0f),
 new Point3D(0f, 0f, -1f));
                        else
                            ViewVector = new Vector3D(new Point3D(0f, 0f, 0f),
 new Point3D(0f, 0f, 1f));
                        break;
                    default:
                        ViewVector = null;
                        break;
                }

                if (ViewVector != null)
                {
                    Vector3D aVector;
                    // A rotation is applied only when its cosine is below cosRotationTol, so an
                    // angle whose cosine is not below it is treated as no rotation and skipped for
                    // normals and vertices alike.
                    bool bRoll = cosRoll < cosRotationTol;
                    bool bTheta = cosTheta < cosRotationTol;
                    bool bPhi = cosPhi < cosRotationTol;

                    foreach (CFacet f in facets)
                    {
                        aVector = FaceNormal(f);
                        // Elevation leaves the normal unrotated, so its faces are chosen from the
                        // raw normals against the Y axis, while their vertices are still rotated
                        // below.
                        if (dir != ViewDirection.Elevation)
                        {
                            if (bRoll) aVector.RotateX(cosRoll, sinRoll);
                            if (bTheta) aVector.RotateY(cosTheta, sinTheta);
                            if (bPhi) aVector.RotateZ(cosPhi, sinPhi);
                        }
                        // Worked case: GlobalZ with iSign 1 gives view vector (0,0,1); a face with
                        // normal (0,0,-1) scores -1 and is drawn, while a side face with normal
                        // (1,0,0) scores 0 and is dropped, as is any face seen edge-on.
                        if (aVector.DotProduct(ViewVector) < -0.001f) //dot product
                        {
                            //face needs to be displayed...
                            CFaceView theFace = new CFaceView();

                            //each point in Z
                            Point3D Pt;

                            int idx = 0;
                            while (idx < f.nVertices())
                            {
                                Pt = f.Vertex(idx, Points);
                                if (bRoll)
                                    Pt = Pt.RotationX(cosRoll,
                                        sinRoll);
                                if (bTheta)
                                    Pt = Pt.RotationY(cosTheta,
                                        sinTheta);
                                if (bPhi)
                                    Pt = Pt.RotationZ(cosPhi, sinPhi);
                                Pt = Pt.Translation(Ol.X, Ol.Y, Ol.Z);

                                switch (dir)
                                {
                                    case ViewDirection.Elevation:
                                        //This is a sign correction for theta... this tranform should be valid for all 3 dimensions - this is a bit of a hack / fix
                                        if (bPhi)
                                            Pt = Pt.RotationZ(cosPhi, -sinPhi);
                                        theFace.Add(Pt.Point2DY());
                                        break;
                                    case ViewDirection.GlobalX:
                                        theFace.Add(Pt.Point2DX());
                                        break;
                                    case ViewDirection.GlobalY:
                                        theFace.Add(Pt.Point2DY());
                                        break; ;
                                    default:
                                        theFace.Add(Pt.Point2DZ());
                                        break;
                                }
                                idx++;
                            }
                            theCollection.Add(theFace);
                        }
                    }
                }
                return (theCollection);
            }

            /// <summary>
            /// Chooses faces by the same dot-product test as the angle-based overload, against Vg,
            /// and maps each vertex of a kept face to 2D through the facet's ZView.
            /// </summary>
            public CMemberViewCollection View(Vector3D Vg, Vector3D Vx, Vector3D Vy,
                Point3D ViewPt, Point3D Ol/*orign*/, Point3D Xl, Point3D Zl)
            {
                CMemberViewCollection theCollection = new CMemberViewCollection();

                foreach (CFacet f in facets)
                {
                    //Test to see if the normal to the face is pointing at us is so then
                    //return the face

                    Vector3D aVector = FaceNormal(f);
                    if (aVector.DotProduct(Vg) < -0.001f) //dot product
                    {
                        //face needs to be displayed...
                        CFaceView theFace = new CFaceView();

                        //each point in Z
                        for (int i = 0; i < f.nVertices(); i++)
                        {
                            theFace.Add(f.ZView(i, Points));
                        }
                        theCollection.Add(theFace);
                    }
                }
                return (theCollection);
            }

            /// <summary>
            /// Returns faces for LocalZ/GlobalZ and LocalY/GlobalY by reading one component of each
            /// face normal directly, with no rotation; any other direction returns an empty
            /// collection.
            /// </summary>
            public CMemberViewCollection View(ViewDirection dir, int iSign)
            {
                CMemberViewCollection theCollection = new CMemberViewCollection();

                switch (dir)
                {
                    case ViewDirection.LocalZ:
                    case ViewDirection.GlobalZ:
                        //This case takes local Z for the time being.

                        //we are up theVector, so only return the top face...

                        if (iSign == -1)
                        {
                            // Z faces are produced only for iSign -1, keeping faces whose normal Z
                            // component exceeds TOLERANCE; any other iSign leaves the collection
                            // empty.
                            foreach (CFacet f in facets)
                            {
                                Vector3D aVector;
                                aVector = FaceNormal(f);
                                if (aVector.C > TOLERANCE) //dot product
                                {
                                    //face needs to be displayed...
                                    CFaceView theFace = new CFaceView();

                                    //each point in Z
                                    for (int i = 0; i < f.nVertices(); i++)
                                    {
                                        theFace.Add(f.ZView(i, Points));
                                    }
                                    theCollection.Add(theFace);
                                }
                            }
                        }
                        break;
                    case ViewDirection.LocalY:
                    case ViewDirection.GlobalY:
                        foreach (CFacet f in facets)
                        {
                            //return all faces with -ve" B sign
                            Vector3D aVector = FaceNormal(f);
                            // iSign 1 keeps faces whose normal points toward -Y (B below -0.001),
                            // iSign -1 keeps those toward +Y (B above TOLERANCE), and other iSign
                            // values match no face. Vertices are mapped to 2D with YView.
                            if ((iSign == 1 && aVector.B < -0.001f) ||
                                (iSign == -1 && aVector.B > TOLERANCE)) //dot product
                            {
                                //face needs to be displayed...
                                CFaceView theFace = new CFaceView();

                                //each point in Z
                                for (int i = 0; i < f.nVertices(); i++)
                                {
                                    theFace.Add(f.YView(i, Points));
                                }
                                theCollection.Add(theFace);
                            }
                        }
                        break;
                }
                return (theCollection);
            }


            /// <summary>
            /// Copies every facet as a 3D face that carries the facet's FType, with each vertex
            /// rotated about Z and then translated by Ol. The rotation takes the normalized X
            /// vector's A and B components as cosine and sine, which matches the X axis's angle in
            /// plan when that vector has no Z component; with Xl straight along +Y from Ol this
            /// gives cosine 0 and sine 1, a quarter turn.
            /// </summary>
            public CMemberFaceCollection Faces(Point3D Ol/*centre of rotation*/, Point3D Xl, Point3D Zl)
            {
                Vector3D XVector = new Vector3D(Ol, Xl);
                XVector.Normalise();
                Vector3D ZVector = new Vector3D(Ol, Zl);
                ZVector.Normalise();

                CMemberFaceCollection theCollection = new CMemberFaceCollection();

                foreach (CFacet f in facets)
                {
                    //create a new face.
                    CFaceVertices newFace = new CFaceVertices();
                    //for each point in the list create a new point, and add to the face
                    for (int i = 0; i < f.nVertices(); i++)
                    {
                        Point3D dest;
                        dest = f.Vertex(i, Points);
                        dest = dest.RotationZ(XVector.A, XVector.B);
                        dest = dest.Translation(Ol.X, Ol.Y, Ol.Z);
                        newFace.Add(dest);
                    }
                    newFace.FType = f.FType;
                    theCollection.Add(newFace);
                }
                return (theCollection);
            }
        }

        /// <summary>
        /// Implements ISimpleMember on top of Polyhedron; the interface members are explicit, so
        /// callers reach them only through an ISimpleMember reference.
        /// </summary>
        [Serializable]
        public sealed class SimpleMember : Polyhedron, ISimpleMember
        {
            public SimpleMember(Point3DArray thePoints, ArrayList theFaces, Point3D depthVector)
                : base(thePoints, theFaces, depthVector)
            {
            }

            /// <summary>
            /// Deserialization constructor called by ISerializable-based formatters; it hands the
            /// serialized data to Polyhedron.
            /// </summary>
            private SimpleMember(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }

            #region ISimpleMember Members

            /// <summary>
            /// Front and back points come from ExtractFacePoints(FaceType), so a point shared by
            /// several facets of that type is repeated, and the result is copied into a new
            /// ArrayList.
            /// </summary>
            ArrayList ISimpleMember.ExtractBackPoints()
            {
                return new ArrayList(ExtractFacePoints(FaceType.Back));
            }

            ArrayList ISimpleMember.ExtractFrontPoints()
            {
                return new ArrayList(ExtractFacePoints(FaceType.Front));
            }

            /// <summary>
            /// Builds one PointCollection per CutStart or EndStart facet, in facet order, from
            /// coordinates read out of Points by the facet's indices. Each get builds new
            /// collections from the coordinate values.
            /// </summary>
            List<PointCollection> ISimpleMember.StartCutPoints
            {
                get
                {
                    var returnList = new List<PointCollection>();
                    foreach (CFacet f in Facets)
                    {
                        if (f.FType == FaceType.CutStart ||
                            f.FType == FaceType.EndStart)
                        {
                            var innerPoints = new PointCollection();
                            foreach (int idx in f.Indices)
                            {
                                innerPoints.Add(Points.GetX(idx), Points.GetY(idx), Points.GetZ(idx));
                            }
                            returnList.Add(innerPoints);
                        }
                    }
                    return returnList;
                }
            }

            /// <summary>
            /// Mirror of StartCutPoints for CutEnd and EndEnd facets.
            /// </summary>
            List<PointCollection> ISimpleMember.EndCutPoints
            {
                get
                {
                    var returnList = new List<PointCollection>();
                    foreach (CFacet f in Facets)
                    {
                        if (f.FType == FaceType.CutEnd ||
                            f.FType == FaceType.EndEnd)
                        {
                            var innerPoints = new PointCollection();
                            foreach (int idx in f.Indices)
                            {
                                innerPoints.Add(Points.GetX(idx), Points.GetY(idx), Points.GetZ(idx));
                            }
                            returnList.Add(innerPoints);
                        }
                    }
                    return returnList;
                }
            }

            float ISimpleMember.GetWidth()
            {
                return Width;
            }
            /// <summary>
            /// X and Z extents are read straight from Points' MinX, MaxX, MinZ and MaxZ, in the
            /// member's stored coordinates.
            /// </summary>
            float ISimpleMember.SmallestX
            {
                get
                {
                    return Points.MinX;
                }
            }

            float ISimpleMember.GreatestX
            {
                get
                {
                    return Points.MaxX;
                }
            }

            void ISimpleMember.XExtents(out float xMin, out float xMax)
            {
                xMin = Points.MinX;
                xMax = Points.MaxX;
            }

            float ISimpleMember.GetTopHeight()
            {
                return Points.MaxZ;
            }

            float ISimpleMember.GetBottomHeight()
            {
                return Points.MinZ;
            }

            /// <summary>
            /// A simple member always reports a single ply.
            /// </summary>
            int ISimpleMember.GetPly()
            {
                return 1;
            }

            /// <summary>
            /// Builds one contact surface per facet, in facet order, after removing collinear
            /// vertices within Units.ToleranceDistance; a facet for which RemoveCollinearPoints
            /// returns null is left out.
            /// </summary>
            ContactSurfaceCollection ISimpleMember.ContactSurfaces()
            {
                var surfaces = new ContactSurfaceCollection();
                foreach (CFacet facet in Facets)
                {
                    // Vertices(Points) gives an ArrayList, which is turned into a Point3D[] so the
                    // Point3DArray can be built from it.
                    Point3DArray facePoints = new Point3DArray((Point3D[])facet.Vertices(Points).ToArray(typeof(Point3D)));
                    facePoints = facePoints.RemoveCollinearPoints(Units.ToleranceDistance, 0f);
                    if (facePoints != null)
                    {
                        var contactSurface = new ContactSurface(facet.FType.ToContactFaceType(), facePoints);
                        surfaces.Add(contactSurface);
                    }
                }
                return surfaces;
            }

            /// <summary>
            /// Drops the intersection points and keeps only the result of the sidedness and
            /// crossing test.
            /// </summary>
            bool ISimpleMember.IntersectsPlane(Daldaren.Geometry.Plane3D thePlane)
            {
                Point3DArray intersections;
                return IntersectsPlane(thePlane, out intersections);
            }

            ArrayList ISimpleMember.ExtractAllPoints()
            {
                return new ArrayList(ExtractAllPoints());
            }

            /// <summary>
            /// Points is a property, and C# cannot pass a property by ref, so it goes through a
            /// local and is written back after the trim. The return is true whatever the trim did.
            /// </summary>
            bool ISimpleMember.TrimExtendToPlane(Daldaren.Geometry.Plane3D thePlane, FaceType theFace)
            {
                PointCollection theVertices = Points;
                TrimExtendToPlane(ref theVertices, thePlane, theFace);
                Points = theVertices;
                return true;
            }

            /// <summary>
            /// Fills gp with this member's solid and returns a new buffer holding gp itself, so the
            /// caller's gp and the buffer's entry are the same object.
            /// </summary>
            PrimitiveBuffer ISimpleMember.GetProjectionDrawingBuffer(GroupPrimitive gp, Mask mask)
            {
                GetProjectionPrimitives(gp, mask);
                var invocation = new PrimitiveBuffer();
                invocation.Add(gp);
                return invocation;
            }

            /// <summary>
            /// Adds one Solid3D built from all facets to gp, then widens gp.Mask to the OR of its
            /// own mask and each primitive's mask, including primitives that were already in gp.
            /// </summary>
            private void GetProjectionPrimitives(GroupPrimitive gp, Mask mask)
            {
                Solid3D sld = new Solid3D(mask);

                foreach (CFacet facet in Facets)
                {
                    var numVertexes = facet.nVertices();
                    List<Point3D> vertexList = new List<Point3D>();
                    // Vertices are added last to first, so each face goes into the solid with its
                    // winding reversed relative to the facet.
                    for (int i = numVertexes - 1; i >= 0; --i)
                    {
                        vertexList.Add(facet.Vertex(i, Points));
                    }
                    sld.AddFace(vertexList);
                }
                // With no facets no solid is added, but the mask merge below still runs over gp's
                // existing primitives.
                if (Facets.Count > 0)
                {
                    gp.Primitives.Add(sld);
                }

                foreach (Primitive p in gp.Primitives)
                {
                    gp.Mask = ((Mask)(gp.Mask | p.Mask));
                }
            }
            /// <summary>
            /// Returns the member's extent along refLine: each distinct vertex is projected onto
            /// the unit direction from refLine[0] to refLine[1], and the result is the largest
            /// projection minus the smallest. Example: vertices with X from 2 to 7 and refLine
            /// along +X give 7 - 2 = 5; only the line's direction matters, not its position. With
            /// no points the loop never runs and the two sentinels are subtracted as they stand,
            /// which overflows to negative infinity.
            /// </summary>
            float ISimpleMember.Length(LineSeg3D refLine)
            {
                var points = ExtractAllPoints();

                Vector3D line = new Vector3D(refLine[0], refLine[1]);
                line.Normalise();
                Point3D pnt;
                float vDot;
                float maxDot = float.MinValue;
                float minDot = float.MaxValue;

                for (int i = 0; i < points.Count; ++i)
                {
                    //Project onto line, and figure out the distance along the line
                    pnt = points[i];
                    vDot = Vector3D.DotProduct(line.A, line.B, line.C,
 pnt.X, pnt.Y, pnt.Z);
                    if (vDot < minDot)
                    {
                        minDot = vDot;
                    }
                    if (vDot > maxDot)
                    {
                        maxDot = vDot;
                    }
                }
                return maxDot - minDot;
            }
            /// <summary>
            /// Runs two passes, LocalY and then Elevation, both with sign 1 through
            /// View(ViewDirection, int). In each face outline it finds the longest edge, builds the
            /// perpendicular to that edge's line through the point FindPointDistFromEnd(1000, 0,
            /// ...) gives on the edge, and measures every vertex's distance from that
            /// perpendicular. A pass's length is the largest distance minus the smallest; the
            /// method returns the greatest pass length, and since it starts at 0 and only grows,
            /// never less than 0.
            /// </summary>
            [Obsolete("Method returns inaccurate results [returns Max(width, length)].  Please use Length(LineSeg3D refLine)")]
            float ISimpleMember.LongestLength()
            {
                float fMaxLongestLength = 0;//This is the name of the function, we return
                for (int index = 0; index < 2; index++)
                {
                    //go through and find the two longest lengths from plan and elevation, we return the highest
                    //of those two as the value for this member.
                    //Face Normal need to change to indicate what
                    //Local Y Axis is we need to manully determine the points that are "Pushed in"
                    //use those as the end points...
                    //then calculate the distance between those two points and your done!
                    CMemberViewCollection theCollection;
                    if (index == 0)
                    {
                        theCollection = View(ViewDirection.LocalY, 1);
                    }
                    else
                    {
                        theCollection = View(ViewDirection.Elevation, 1);
                    }
                    //go through and find the two longest sides, the border of L1 as the reference line
                    //use the distance from that line as the width.  we need the two longest sides of this
                    //object in plan and in elevation...
                    float fLongestLengthMinusWidth = float.MaxValue;//just a big number
                    // These two track the largest and smallest distance over all faces of this
                    // pass, not per face, and are reset only when the next pass begins.
                    float fMaxDistFromRefLine = 0;
                    FPoint refPt;
                    refPt = new FPoint(0, 0);
                    FPoint Pt;
                    Pt = new FPoint(0, 0);
                    float dist;

                    //each view in the collection represents a plan or elevation
                    //this object has one plan view and one elevation view.
                    foreach (CFaceView face in theCollection)
                    {
                        float maxLength = 0;
                        int maxLengthIndex = 0;
                        for (int i = 0; i < face.Count; i++)
                        {
                            Pt = face[i];
                            FPoint otherPt;

                            // Each vertex is paired with its predecessor, vertex 0 with the last,
                            // so maxLengthIndex names the later end of the longest edge. On a tie
                            // the first edge found is kept, because only a strictly longer edge
                            // replaces it.
                            if (i == 0)
                            {
                                otherPt = face[(face.Count - 1) % face.Count];
                            }
                            else
                            {
                                otherPt = face[(i - 1) % face.Count];
                            }

                            float dispDist = Pt.Distance(otherPt);
                            if (dispDist > maxLength)
                            {
                                maxLength = dispDist;
                                maxLengthIndex = i;
                            }
                        }
                        LineEq refLine;
                        LineSeg refSeg;
                        if (maxLengthIndex == 0)
                        {
                            refLine = new LineEq(face[maxLengthIndex], face[face.Count - 1]);
                            refSeg = new LineSeg(face[maxLengthIndex], face[face.Count - 1]);
                        }
                        else
                        {
                            refLine = new LineEq(face[maxLengthIndex], face[(maxLengthIndex - 1) % face.Count]);
                            refSeg = new LineSeg(face[maxLengthIndex], face[(maxLengthIndex - 1) % face.Count]);
                        }
                        //parallell line is at this point no matter what the points are this
                        //line is parallell to refline so the slopes are equal...
                        FPoint parallelPt = new FPoint(0, 0);
                        refSeg.FindPointDistFromEnd(1000, 0, parallelPt);
                        LineEq Perpendicular = refLine.Perpendicular(parallelPt);
                        //now go find the greatest distance from this line
                        for (int i = 0; i < face.Count; i++)
                        {
                            Pt = face[i];
                            //we want the distance from ref point, and the distance from the parallel line.
                            dist = Perpendicular.Distance(Pt);
                            if (dist > fMaxDistFromRefLine)
                            {
                                fMaxDistFromRefLine = dist;
                            }
                            if (dist < fLongestLengthMinusWidth)
                            {
                                fLongestLengthMinusWidth = dist;
                            }
                        }
                    }
                    //we now know the width for this view
                    float fThisViewLongestLength = fMaxDistFromRefLine - fLongestLengthMinusWidth;
                    if (fThisViewLongestLength > fMaxLongestLength)
                    {
                        fMaxLongestLength = fThisViewLongestLength;
                    }
                }
                return fMaxLongestLength;
            }

            /// <summary>
            /// Directions whose enum value is below Elevation go to the axis-aligned overload;
            /// Elevation and later values go to the rotation overload with origin zero and every
            /// angle at cosine 1 and sine 0. The one resulting collection is wrapped in an
            /// ArrayList.
            /// </summary>
            ArrayList ISimpleMember.View(ViewDirection vDirection, int Sign)
            {
                ArrayList views = new ArrayList();
                CMemberViewCollection memberCollection;
                if (vDirection < ViewDirection.Elevation)
                {
                    memberCollection = View(vDirection, Sign);
                }
                else
                {
                    memberCollection = View(vDirection, Sign, new Point3D(0.0f, 0.0f, 0.0f), 1.0f, 0.0f, 1.0f, 0.0f, 1.0f, 0.0f);
                }
                views.Add(memberCollection);
                return views;
            }
            #endregion
        }

        /// <summary>
        /// Serializable pair of byte indices, TopIndex and BottomIndex; both are 255 when not
        /// given, and the copy constructor copies both values.
        /// </summary>
        [Serializable]
        internal class DoubleBevelEnd : IPersist, ISerializable
        {
            public byte TopIndex = 255;
            public byte BottomIndex = 255;

            public DoubleBevelEnd(byte topIndex, byte bottomIndex)
            {
                TopIndex = topIndex;
                BottomIndex = bottomIndex;
            }

            public DoubleBevelEnd()
            {
                TopIndex = BottomIndex = 255;
            }

            public DoubleBevelEnd(DoubleBevelEnd that)
            {
                TopIndex = that.TopIndex;
                BottomIndex = that.BottomIndex;
            }

            #region ISerializable Members
            /// <summary>
            /// Deserialization and GetObjectData both go through SerializeHelper, passing this
            /// instance, so what gets stored is decided there.
            /// </summary>
            private DoubleBevelEnd(SerializationInfo info, StreamingContext context)
            {
                SerializeHelper.DataIn(this, info, context);
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                SerializeHelper.DataOut(this, info, context);
            }
            #endregion
        }

        /// <summary>
        /// Keeps a member's point collection and facet list. A new PointCollection is built from
        /// the given one on construction and on set, and the facet list is a new List holding the
        /// same CFacet objects, so a change made to a facet is seen through it. The getters return
        /// the held objects themselves, so editing what they return changes this ClipDetails.
        /// </summary>
        [Serializable]
        internal class ClipDetails : IPersist, ISerializable
        {
            private PointCollection _originalPointCollection;
            private List<CFacet> _originalFacets;

            public ClipDetails(PointCollection points, ArrayList facets)
            {
                _originalPointCollection = new PointCollection(points);
                if (_originalFacets == null)
                {
                    _originalFacets = new List<CFacet>();
                }
                // The foreach casts each element of facets to CFacet, so an element of any other
                // type throws InvalidCastException.
                foreach (CFacet f in facets)
                {
                    _originalFacets.Add(f);
                }
            }

            /// <summary>
            /// A null source gives empty collections rather than nulls.
            /// </summary>
            public ClipDetails(ClipDetails src)
            {
                if (src != null)
                {
                    _originalPointCollection = new PointCollection(src._originalPointCollection);
                    _originalFacets = new List<CFacet>(src._originalFacets);
                }
                else
                {
                    _originalPointCollection = new PointCollection();
                    _originalFacets = new List<CFacet>();
                }
            }

            public ClipDetails()
            {
                _originalPointCollection = new PointCollection();
                _originalFacets = new List<CFacet>();
            }

            #region ISerializable Members

            private ClipDetails(SerializationInfo info, StreamingContext context)
            {
                SerializeHelper.DataIn(this, info, context);
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                SerializeHelper.DataOut(this, info, context);
            }
            #endregion

            public PointCollection OriginalPoints
            {
                get { return _originalPointCollection; }
                // The setters build new collections from value instead of keeping the caller's
                // object.
                set { _originalPointCollection = new PointCollection(value); }
            }

            public List<CFacet> OriginalFacets
            {
                get { return _originalFacets; }
                set { _originalFacets = new List<CFacet>(value); }
            }

            /// <summary>
            /// Replaces the held facets in place with the entries of facetList, keeping the same
            /// List instance that OriginalFacets returned earlier.
            /// </summary>
            public void SetOriginalFacets(ArrayList facetList)
            {
                _originalFacets.Clear();
                foreach (CFacet f in facetList)
                {
                    _originalFacets.Add(f);
                }
            }
        }

        /// <summary>
        /// Orders contact surfaces by face: Right, Left, Bottom, Top, the four offset faces, Back,
        /// Front, then any other face type; a null surface ranks 0 and so sorts before all of them.
        /// </summary>
        private class ContactSurfaceSorter : IComparer<ContactSurface>
        {

            public int Compare(ContactSurface surfaceA, ContactSurface surfaceB)
            {
                var surfaceAVal = GetSurfaceSortValue(surfaceA);
                var surfaceBVal = GetSurfaceSortValue(surfaceB);
                // Ranks lie in 0 to 11, so the subtraction cannot overflow and its sign gives the
                // order; two surfaces of the same face compare as equal.
                return surfaceAVal - surfaceBVal;
            }

            private static int GetSurfaceSortValue(ContactSurface surf)
            {
                if (surf == null)
                {
                    return 0;
                }

                switch (surf.Face)
                {
                    case ContactFaceType.Right:
                        return 1;
                    case ContactFaceType.Left:
                        return 2;
                    case ContactFaceType.Bottom:
                        return 3;
                    case ContactFaceType.Top:
                        return 4;
                    case ContactFaceType.BottomOffsetBottom:
                        return 5;
                    case ContactFaceType.BottomOffsetTop:
                        return 6;
                    case ContactFaceType.TopOffsetBottom:
                        return 7;
                    case ContactFaceType.TopOffsetTop:
                        return 8;
                    case ContactFaceType.Back:
                        return 9;
                    case ContactFaceType.Front:
                        return 10;
                    default:
                        return 11;
                }
            }
        }
    }
}
