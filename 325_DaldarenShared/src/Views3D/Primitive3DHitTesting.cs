using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
// The face winding is the renderer's (part 304), not a second copy here.
using WindingOrder = LormeNix.Utilities.Renderer.WindingOrder;

// The 3D view's model list and its hit testing: the visible 3D primitives of a drawing with the
// group (entity drawing) each lies in, rays cast from the screen into them, and the faces they hit
// (written from part 020's projection view, layout sheet view and snapping helper; no part declares
// them).
namespace Daldaren.Shared
{
    /// <summary>
    /// What a ray hit: the distance along the ray (in units of the ray's direction) and the face.
    /// </summary>
    public struct RayIntersectResult
    {
        public float Distance;

        public IPolygonalFace HitFace;
    }

    /// <summary>
    /// A 3D primitive of the model with the outermost group it lies in (the entity's drawing; null
    /// for a primitive outside any group) and its box.
    /// </summary>
    public class Primitive3DInfo
    {
        public Primitive3DInfo(Primitive3D primitive, GroupPrimitive group)
        {
            if (primitive == null)
                throw new ArgumentNullException(nameof(primitive));
            Primitive = primitive;
            Group = group;
            Bounds3D = primitive.GetBounds3D();
        }

        public Primitive3D Primitive { get; }

        public GroupPrimitive Group { get; }

        /// <summary>
        /// The primitive's box when the list was made.
        /// </summary>
        public CubeF Bounds3D { get; }

        public static implicit operator Primitive3D(Primitive3DInfo info)
        {
            return info == null ? null : info.Primitive;
        }
    }

    /// <summary>
    /// One primitive hit by a ray: its distance from the ray's start and the face hit nearest.
    /// Details sort by distance, nearest first.
    /// </summary>
    public class Primitive3DHitTestDetail : IComparable<Primitive3DHitTestDetail>
    {
        public Primitive3DHitTestDetail(Primitive3DInfo info, float distance, IPolygonalFace face)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            Info = info;
            Distance = distance;
            ClosestFace = face;
        }

        public Primitive3DInfo Info { get; }

        public Primitive3D Primitive { get { return Info.Primitive; } }

        public GroupPrimitive Group { get { return Info.Group; } }

        public float Distance { get; }

        public IPolygonalFace ClosestFace { get; }

        public int CompareTo(Primitive3DHitTestDetail other)
        {
            if (other == null)
                return 1;
            return Distance.CompareTo(other.Distance);
        }
    }

    /// <summary>
    /// The visible 3D primitives of a drawing, in drawing order, with their groups; rays are tested
    /// against them.
    /// </summary>
    public class Primitive3DCollection : IEnumerable<Primitive3DInfo>
    {
        private readonly List<Primitive3DInfo> items = new List<Primitive3DInfo>();
        private CubeF bounds = CubeF.Empty;

        public Primitive3DCollection()
        {
            DefaultFaceWindingDirection = WindingOrder.Clockwise;
        }

        /// <summary>
        /// All the 3D primitives of the buffer and its groups.
        /// </summary>
        public Primitive3DCollection(PrimitiveBuffer primitives)
            : this(primitives, null)
        {
        }

        /// <summary>
        /// The 3D primitives of the buffer and its groups that the callback finds visible (groups it
        /// hides are left out whole); all of them for a null callback.
        /// </summary>
        public Primitive3DCollection(PrimitiveBuffer primitives, CheckVisibilityDelegate checkVisibility)
            : this()
        {
            if (primitives != null)
                Collect(primitives, null, checkVisibility);
        }

        public Primitive3DCollection(DrawingBuffer drawing, CheckVisibilityDelegate checkVisibility)
            : this(drawing == null ? null : drawing.Primitives, checkVisibility)
        {
        }

        private void Collect(PrimitiveBuffer primitives, GroupPrimitive outerGroup, CheckVisibilityDelegate checkVisibility)
        {
            foreach (Primitive primitive in primitives)
            {
                if (primitive == null)
                    continue;
                if (checkVisibility != null && !checkVisibility(primitive, CheckVisibilityArgs.Default))
                    continue;
                GroupPrimitive group = primitive as GroupPrimitive;
                if (group != null)
                {
                    Collect(group.Primitives, outerGroup ?? group, checkVisibility);
                    continue;
                }
                Primitive3D primitive3D = primitive as Primitive3D;
                if (primitive3D != null)
                {
                    Primitive3DInfo info = new Primitive3DInfo(primitive3D, outerGroup);
                    items.Add(info);
                    bounds = CubeF.Union(bounds, info.Bounds3D);
                }
            }
        }

        public int Count { get { return items.Count; } }

        /// <summary>
        /// The box around all the primitives (Empty for none).
        /// </summary>
        public CubeF Bounds3D { get { return bounds; } }

        /// <summary>
        /// Whether the view works out the solids' face normals itself (from the winding below)
        /// instead of taking those the model gives.
        /// </summary>
        public bool CalculateFaceNormals { get; set; }

        /// <summary>
        /// The winding the model's faces are taken to have when their normals are worked out.
        /// </summary>
        public WindingOrder DefaultFaceWindingDirection { get; set; }

        /// <summary>
        /// Every primitive the ray hits, nearest first (an empty list for none).
        /// </summary>
        public List<Primitive3DHitTestDetail> HitTestAll(Vector3DStruct rayPosition, Vector3DStruct rayDirection)
        {
            List<Primitive3DHitTestDetail> hits = new List<Primitive3DHitTestDetail>();
            if (bounds.IsEmpty || !RayMath.IntersectBox(rayPosition, rayDirection, bounds, out _))
                return hits;
            foreach (Primitive3DInfo info in items)
            {
                Primitive3DHitTestDetail hit = HitTest(info, rayPosition, rayDirection, float.MaxValue);
                if (hit != null)
                    hits.Add(hit);
            }
            hits.Sort();
            return hits;
        }

        /// <summary>
        /// The primitive the ray hits nearest, or null.
        /// </summary>
        public Primitive3DHitTestDetail HitTestClosest(Vector3DStruct rayPosition, Vector3DStruct rayDirection)
        {
            Primitive3DHitTestDetail closest = null;
            if (bounds.IsEmpty || !RayMath.IntersectBox(rayPosition, rayDirection, bounds, out _))
                return null;
            foreach (Primitive3DInfo info in items)
            {
                Primitive3DHitTestDetail hit = HitTest(info, rayPosition, rayDirection, closest == null ? float.MaxValue : closest.Distance);
                if (hit != null)
                    closest = hit;
            }
            return closest;
        }

        /// <summary>
        /// The primitive's hit when it lies nearer than limit; its box is tested first.
        /// </summary>
        private static Primitive3DHitTestDetail HitTest(Primitive3DInfo info, Vector3DStruct rayPosition, Vector3DStruct rayDirection, float limit)
        {
            float boxDistance;
            if (!info.Bounds3D.IsEmpty && (!RayMath.IntersectBox(rayPosition, rayDirection, info.Bounds3D, out boxDistance) || boxDistance > limit))
                return null;
            RayIntersectResult result = new RayIntersectResult();
            if (!info.Primitive.IntersectRay(rayPosition, rayDirection, ref result) || result.Distance >= limit)
                return null;
            return new Primitive3DHitTestDetail(info, result.Distance, result.HitFace);
        }

        /// <summary>
        /// The occupied space cut into divisions x divisions x divisions boxes, keeping those that
        /// hold part of a primitive's box, each shrunk to what lies in it (none for an empty list).
        /// </summary>
        public CubeF[] GetSpatialOccupancyBreakup(int divisions)
        {
            if (bounds.IsEmpty)
                return new CubeF[0];
            if (divisions < 1)
                divisions = 1;
            float cellW = bounds.Width / divisions, cellH = bounds.Height / divisions, cellD = bounds.Depth / divisions;
            CubeF[] cells = new CubeF[divisions * divisions * divisions];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = CubeF.Empty;
            foreach (Primitive3DInfo info in items)
            {
                CubeF box = info.Bounds3D;
                if (box.IsEmpty)
                    continue;
                int x0 = Cell(box.Left, bounds.Left, cellW, divisions), x1 = Cell(box.Right, bounds.Left, cellW, divisions);
                int y0 = Cell(box.Top, bounds.Top, cellH, divisions), y1 = Cell(box.Bottom, bounds.Top, cellH, divisions);
                int z0 = Cell(box.Front, bounds.Front, cellD, divisions), z1 = Cell(box.Back, bounds.Front, cellD, divisions);
                for (int x = x0; x <= x1; x++)
                    for (int y = y0; y <= y1; y++)
                        for (int z = z0; z <= z1; z++)
                        {
                            // The part of the primitive's box inside the cell.
                            float left = Math.Max(box.Left, bounds.Left + x * cellW), right = Math.Min(box.Right, x == divisions - 1 ? bounds.Right : bounds.Left + (x + 1) * cellW);
                            float top = Math.Max(box.Top, bounds.Top + y * cellH), bottom = Math.Min(box.Bottom, y == divisions - 1 ? bounds.Bottom : bounds.Top + (y + 1) * cellH);
                            float front = Math.Max(box.Front, bounds.Front + z * cellD), back = Math.Min(box.Back, z == divisions - 1 ? bounds.Back : bounds.Front + (z + 1) * cellD);
                            int index = (x * divisions + y) * divisions + z;
                            cells[index].Union(new Vector3DStruct(left, top, front));
                            cells[index].Union(new Vector3DStruct(Math.Max(left, right), Math.Max(top, bottom), Math.Max(front, back)));
                        }
            }
            return cells.Where(cell => !cell.IsEmpty).ToArray();
        }

        private static int Cell(float value, float start, float size, int divisions)
        {
            if (size <= 0)
                return 0;
            int cell = (int)Math.Floor((value - start) / size);
            return Math.Max(0, Math.Min(divisions - 1, cell));
        }

        public IEnumerator<Primitive3DInfo> GetEnumerator()
        {
            if (FilterDynamicRendererEffectPrimitives)
                return items.Where(info => !IsDynamicRendererEffectPrimitive(info.Primitive)).GetEnumerator();
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Whether the primitives drawn as camera effects (the 3D lines, which have no faces and
        /// are drawn as strips turned to face the camera, GetDynamicRendererEffectPrimitiveData)
        /// are left out when the collection is enumerated (handed to the renderer as the model).
        /// </summary>
        public bool FilterDynamicRendererEffectPrimitives { get; set; }

        /// <summary>
        /// True when a primitive of the collection is drawn as a camera effect.
        /// </summary>
        public bool HasDynamicRendererEffectPrimitives
        {
            get { return items.Any(info => IsDynamicRendererEffectPrimitive(info.Primitive)); }
        }

        /// <summary>
        /// The camera effect primitives as the camera sees them now: each drawn 3D line as a strip
        /// of its line weight in pixels (at the depth the camera looks at, at least one pixel),
        /// turned to face the camera, in its line colour.
        /// </summary>
        public RendererPrimitiveData GetDynamicRendererEffectPrimitiveData(Camera3D camera)
        {
            if (camera == null)
                throw new ArgumentNullException(nameof(camera));
            RendererPrimitiveData data = new RendererPrimitiveData();
            List<LinePrimitive3D> lines = items.Select(info => info.Primitive).Where(IsDynamicRendererEffectPrimitive).Cast<LinePrimitive3D>().ToList();
            if (lines.Count == 0)
                return data;

            // The world length of a pixel at the target's depth.
            float viewHeight = camera.ViewSize.Height > 0 ? camera.ViewSize.Height : 1f;
            float targetDistance = (camera.Target - camera.Position).Length;
            float pixelSize = 2f * targetDistance * (float)Math.Tan(camera.FieldOfView / 2f) / viewHeight;
            if (!(pixelSize > 0) || float.IsInfinity(pixelSize))
                pixelSize = 1f;
            Vector3DStruct viewDirection = camera.Direction;

            RendererPrimitiveBatch batch = new RendererPrimitiveBatch(RendererPrimitiveTypes.WeightedLines3D, RendererPrimitiveBatchFlags.None, lines.Count * 2);
            foreach (LinePrimitive3D line in lines)
            {
                ColorLineStyleInfo style = line.ColorLineStyle;
                System.Drawing.Color color;
                float weight = 1f;
                if (style != null)
                {
                    color = style.LineColor;
                    weight = style.LineWeight;
                }
                else
                {
                    RuntimeDrawingData drawingData = RuntimeDrawingDataManager.GetRuntimeDrawingData(line.ColorMask);
                    color = drawingData != null ? drawingData.Color : System.Drawing.Color.Black;
                    if (drawingData != null)
                        weight = drawingData.LineWeight;
                }
                batch.CreateWeightedLine(line.Start, line.End, color, Math.Max(1f, weight) * pixelSize, viewDirection);
            }
            data.AddBatch(batch);
            return data;
        }

        private static bool IsDynamicRendererEffectPrimitive(Primitive3D primitive)
        {
            LinePrimitive3D line = primitive as LinePrimitive3D;
            return line != null && line.EnableOutlines;
        }
    }

    /// <summary>
    /// Ray tests against boxes and triangles.
    /// </summary>
    internal static class RayMath
    {
        private const float Epsilon = 1e-7f;

        /// <summary>
        /// Whether the ray meets the box (slab test); distance is where it enters (0 when it
        /// starts inside).
        /// </summary>
        internal static bool IntersectBox(Vector3DStruct position, Vector3DStruct direction, CubeF box, out float distance)
        {
            float tMin = 0f, tMax = float.MaxValue;
            distance = 0f;
            if (!Slab(position.X, direction.X, box.Left, box.Right, ref tMin, ref tMax)
                || !Slab(position.Y, direction.Y, box.Top, box.Bottom, ref tMin, ref tMax)
                || !Slab(position.Z, direction.Z, box.Front, box.Back, ref tMin, ref tMax))
                return false;
            distance = tMin;
            return true;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(direction) < Epsilon)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        /// <summary>
        /// Whether the ray meets the triangle, from either side (Moeller-Trumbore); distance is
        /// along the ray, never behind its start.
        /// </summary>
        internal static bool IntersectTriangle(Vector3DStruct position, Vector3DStruct direction, Vector3DStruct a, Vector3DStruct b, Vector3DStruct c, out float distance)
        {
            distance = 0f;
            float e1x = b.X - a.X, e1y = b.Y - a.Y, e1z = b.Z - a.Z;
            float e2x = c.X - a.X, e2y = c.Y - a.Y, e2z = c.Z - a.Z;
            // p = direction x e2
            float px = direction.Y * e2z - direction.Z * e2y;
            float py = direction.Z * e2x - direction.X * e2z;
            float pz = direction.X * e2y - direction.Y * e2x;
            float det = e1x * px + e1y * py + e1z * pz;
            if (Math.Abs(det) < Epsilon)
                return false;
            float inv = 1f / det;
            float tx = position.X - a.X, ty = position.Y - a.Y, tz = position.Z - a.Z;
            float u = (tx * px + ty * py + tz * pz) * inv;
            if (u < 0f || u > 1f)
                return false;
            // q = t x e1
            float qx = ty * e1z - tz * e1y;
            float qy = tz * e1x - tx * e1z;
            float qz = tx * e1y - ty * e1x;
            float v = (direction.X * qx + direction.Y * qy + direction.Z * qz) * inv;
            if (v < 0f || u + v > 1f)
                return false;
            float t = (e2x * qx + e2y * qy + e2z * qz) * inv;
            if (t < 0f)
                return false;
            distance = t;
            return true;
        }

        /// <summary>
        /// The nearest hit of the ray on a face given by its corners and its triangles (index
        /// triples into the corners; a fan from the first corner when null).
        /// </summary>
        internal static bool IntersectFace(Vector3DStruct position, Vector3DStruct direction, IList<Vector3DStruct> corners, int[] triangles, out float distance)
        {
            distance = float.MaxValue;
            bool hit = false;
            if (corners.Count < 3)
                return false;
            if (triangles == null)
            {
                triangles = new int[(corners.Count - 2) * 3];
                for (int i = 0; i < corners.Count - 2; i++)
                {
                    triangles[i * 3] = 0;
                    triangles[i * 3 + 1] = i + 1;
                    triangles[i * 3 + 2] = i + 2;
                }
            }
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                float t;
                if (IntersectTriangle(position, direction, corners[triangles[i]], corners[triangles[i + 1]], corners[triangles[i + 2]], out t) && t < distance)
                {
                    distance = t;
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>
        /// The unit normal by Newell's method (right-handed about the corners' order); Empty for a
        /// face with no area.
        /// </summary>
        internal static Vector3DStruct NewellNormal(IList<Vector3DStruct> corners)
        {
            float nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < corners.Count; i++)
            {
                Vector3DStruct a = corners[i], b = corners[(i + 1) % corners.Count];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            float length = (float)Math.Sqrt(nx * nx + ny * ny + nz * nz);
            return length > 0 ? new Vector3DStruct(nx / length, ny / length, nz / length) : Vector3DStruct.Empty;
        }

        internal static Vector3DStruct Centroid(IList<Vector3DStruct> corners)
        {
            if (corners.Count == 0)
                return Vector3DStruct.Empty;
            float x = 0, y = 0, z = 0;
            foreach (Vector3DStruct corner in corners)
            {
                x += corner.X;
                y += corner.Y;
                z += corner.Z;
            }
            return new Vector3DStruct(x / corners.Count, y / corners.Count, z / corners.Count);
        }
    }

    public partial class Mesh
    {
        public partial class Face : IPolygonalFace
        {
            [NonSerialized]
            private Mesh owner;

            /// <summary>
            /// The mesh whose vertices the face takes (set when the face is added or hit).
            /// </summary>
            internal Mesh Owner
            {
                get { return owner; }
                set { owner = value; }
            }

            public bool IsFaceValid
            {
                get { return IsValid && owner != null; }
            }

            public int FaceIndexCount
            {
                get { return Count; }
            }

            public Vector3DStruct GetFaceVertex(int index)
            {
                if (owner == null)
                    throw new InvalidOperationException("The face is not attached to its mesh.");
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return owner.Vertices[Start + index];
            }

            internal Vector3DStruct[] GetFaceVertices()
            {
                Vector3DStruct[] corners = new Vector3DStruct[Count];
                for (int i = 0; i < Count; i++)
                    corners[i] = GetFaceVertex(i);
                return corners;
            }

            /// <summary>
            /// The face's own normal, else the one its corners give (right-handed).
            /// </summary>
            public Vector3DStruct FaceNormal
            {
                get { return Normal.IsEmpty() ? RayMath.NewellNormal(GetFaceVertices()) : Normal; }
            }

            public Vector3DStruct CalculateCentroid()
            {
                return RayMath.Centroid(GetFaceVertices());
            }
        }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive3D
    {
        /// <summary>
        /// Whether the ray meets one of the primitive's faces; result gets the nearest (distance
        /// along the ray and the face). Left as it was when there is no hit.
        /// </summary>
        public virtual bool IntersectRay(Vector3DStruct rayPosition, Vector3DStruct rayDirection, ref RayIntersectResult result)
        {
            bool hit = false;
            float nearest = float.MaxValue;
            IPolygonalFace nearestFace = null;
            foreach (Polygon3D polygon in ExtractPolygons())
            {
                RayIntersectResult polygonResult = new RayIntersectResult();
                if (polygon.IntersectRay(rayPosition, rayDirection, ref polygonResult) && polygonResult.Distance < nearest)
                {
                    nearest = polygonResult.Distance;
                    nearestFace = polygonResult.HitFace;
                    hit = true;
                }
            }
            if (hit)
            {
                result.Distance = nearest;
                result.HitFace = nearestFace;
            }
            return hit;
        }

        /// <summary>
        /// The box around the primitive's faces (Empty for none).
        /// </summary>
        public virtual CubeF GetBounds3D()
        {
            CubeF box = CubeF.Empty;
            foreach (Polygon3D polygon in ExtractPolygons())
                box = CubeF.Union(box, CubeF.FromPoints(polygon.GetVertices()));
            return box;
        }
    }

    public partial class Polygon3D : IPolygonalFace
    {
        public bool IsFaceValid
        {
            get { return Count >= 3; }
        }

        public int FaceIndexCount
        {
            get { return Count; }
        }

        public Vector3DStruct GetFaceVertex(int index)
        {
            return new Vector3DStruct(_x[index], _y[index], _z[index]);
        }

        /// <summary>
        /// The face's own normal, else the one its corners give (right-handed).
        /// </summary>
        public Vector3DStruct FaceNormal
        {
            get { return Normal.IsEmpty() ? RayMath.NewellNormal(GetVertices()) : Normal; }
        }

        public Vector3DStruct CalculateCentroid()
        {
            return RayMath.Centroid(GetVertices());
        }

        public override bool IntersectRay(Vector3DStruct rayPosition, Vector3DStruct rayDirection, ref RayIntersectResult result)
        {
            float distance;
            if (!IsFaceValid || !RayMath.IntersectFace(rayPosition, rayDirection, GetVertices(), GetTriangles(), out distance))
                return false;
            result.Distance = distance;
            result.HitFace = this;
            return true;
        }

        public override CubeF GetBounds3D()
        {
            return CubeF.FromPoints(GetVertices());
        }
    }

    public partial class Solid3D
    {
        /// <summary>
        /// The nearest of the mesh's faces that the ray meets.
        /// </summary>
        public override bool IntersectRay(Vector3DStruct rayPosition, Vector3DStruct rayDirection, ref RayIntersectResult result)
        {
            bool hit = false;
            float nearest = float.MaxValue;
            Mesh.Face nearestFace = null;
            foreach (Mesh.Face face in _mesh.Faces)
            {
                if (!face.IsValid)
                    continue;
                face.Owner = _mesh;
                float distance;
                if (RayMath.IntersectFace(rayPosition, rayDirection, face.GetFaceVertices(), face.Triangles, out distance) && distance < nearest)
                {
                    nearest = distance;
                    nearestFace = face;
                    hit = true;
                }
            }
            if (hit)
            {
                result.Distance = nearest;
                result.HitFace = nearestFace;
            }
            return hit;
        }

        public override CubeF GetBounds3D()
        {
            return CubeF.FromPoints(_mesh.Vertices);
        }

        /// <summary>
        /// Gives every face the normal its corners make when they run in the given order seen from
        /// the face's front: CounterClockwise keeps the right-handed normal, Clockwise turns it.
        /// </summary>
        public void CalculateNormals(WindingOrder winding)
        {
            foreach (Mesh.Face face in _mesh.Faces)
            {
                if (!face.IsValid)
                    continue;
                face.Owner = _mesh;
                Vector3DStruct normal = RayMath.NewellNormal(face.GetFaceVertices());
                if (!normal.IsEmpty() && winding == WindingOrder.Clockwise)
                    normal = new Vector3DStruct(-normal.X, -normal.Y, -normal.Z);
                face.Normal = normal;
            }
        }
    }
}
