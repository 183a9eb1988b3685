using System;
using System.Collections.Generic;
using System.Drawing;

// An axis-aligned box of floats, the 3D bounds of the views and of the model's primitives (written
// from part 020's and 323's callers; no part declares it).
namespace Daldaren.Shared
{
    /// <summary>
    /// A box along the axes: X from Left to Right, Y from Top to Bottom (as RectangleF, so
    /// FromRectangle keeps a rectangle's sides) and Z from Front to Back. Empty has no extent.
    /// </summary>
    [Serializable]
    public struct CubeF
    {
        private float left;
        private float top;
        private float front;
        private float right;
        private float bottom;
        private float back;
        private bool isSet;

        public static readonly CubeF Empty = new CubeF();

        public CubeF(float x, float y, float z, float width, float height, float depth)
        {
            left = x;
            top = y;
            front = z;
            right = x + width;
            bottom = y + height;
            back = z + depth;
            isSet = true;
        }

        public float X { get { return left; } set { float w = Width; left = value; right = value + w; isSet = true; } }
        public float Y { get { return top; } set { float h = Height; top = value; bottom = value + h; isSet = true; } }
        public float Z { get { return front; } set { float d = Depth; front = value; back = value + d; isSet = true; } }

        public float Left { get { return left; } set { left = value; isSet = true; } }
        public float Right { get { return right; } set { right = value; isSet = true; } }
        public float Top { get { return top; } set { top = value; isSet = true; } }
        public float Bottom { get { return bottom; } set { bottom = value; isSet = true; } }
        public float Front { get { return front; } set { front = value; isSet = true; } }
        public float Back { get { return back; } set { back = value; isSet = true; } }

        public float Width { get { return right - left; } set { right = left + value; isSet = true; } }
        public float Height { get { return bottom - top; } set { bottom = top + value; isSet = true; } }
        public float Depth { get { return back - front; } set { back = front + value; isSet = true; } }

        public PointF Location { get { return new PointF(left, top); } }

        /// <summary>
        /// True for the box that was never given a side.
        /// </summary>
        public bool IsEmpty { get { return !isSet; } }

        public Vector3DStruct Center
        {
            get { return new Vector3DStruct((left + right) * 0.5f, (top + bottom) * 0.5f, (front + back) * 0.5f); }
        }

        /// <summary>
        /// A box that was set, with finite sides and no negative extent.
        /// </summary>
        public bool IsValid()
        {
            if (!isSet)
                return false;
            foreach (float f in new[] { left, right, top, bottom, front, back })
                if (float.IsNaN(f) || float.IsInfinity(f))
                    return false;
            return Width >= 0 && Height >= 0 && Depth >= 0;
        }

        /// <summary>
        /// Grows the box by the amount on each side.
        /// </summary>
        public void Inflate(float amount)
        {
            Inflate(amount, amount, amount);
        }

        public void Inflate(float x, float y, float z)
        {
            left -= x;
            right += x;
            top -= y;
            bottom += y;
            front -= z;
            back += z;
        }

        /// <summary>
        /// Whether the two boxes overlap (touching counts); an empty box overlaps none.
        /// </summary>
        public bool Intersects(CubeF other)
        {
            if (IsEmpty || other.IsEmpty)
                return false;
            return left <= other.right && other.left <= right
                && top <= other.bottom && other.top <= bottom
                && front <= other.back && other.front <= back;
        }

        public bool Contains(Vector3DStruct p)
        {
            return isSet && p.X >= left && p.X <= right && p.Y >= top && p.Y <= bottom && p.Z >= front && p.Z <= back;
        }

        /// <summary>
        /// Adds a point to the box (an empty box becomes the point).
        /// </summary>
        public void Union(Vector3DStruct p)
        {
            if (!isSet)
            {
                left = right = p.X;
                top = bottom = p.Y;
                front = back = p.Z;
                isSet = true;
                return;
            }
            left = Math.Min(left, p.X);
            right = Math.Max(right, p.X);
            top = Math.Min(top, p.Y);
            bottom = Math.Max(bottom, p.Y);
            front = Math.Min(front, p.Z);
            back = Math.Max(back, p.Z);
        }

        public static CubeF Union(CubeF a, CubeF b)
        {
            if (a.IsEmpty)
                return b;
            if (b.IsEmpty)
                return a;
            CubeF r = a;
            r.Union(new Vector3DStruct(b.left, b.top, b.front));
            r.Union(new Vector3DStruct(b.right, b.bottom, b.back));
            return r;
        }

        /// <summary>
        /// The eight corners.
        /// </summary>
        public Vector3DStruct[] GetVertices()
        {
            return new[]
            {
                new Vector3DStruct(left, top, front), new Vector3DStruct(right, top, front),
                new Vector3DStruct(right, bottom, front), new Vector3DStruct(left, bottom, front),
                new Vector3DStruct(left, top, back), new Vector3DStruct(right, top, back),
                new Vector3DStruct(right, bottom, back), new Vector3DStruct(left, bottom, back),
            };
        }

        /// <summary>
        /// The flat box of a rectangle (no depth, at Z 0).
        /// </summary>
        public static CubeF FromRectangle(RectangleF rect)
        {
            return new CubeF(rect.X, rect.Y, 0, rect.Width, rect.Height, 0);
        }

        public RectangleF ToRectangle()
        {
            return isSet ? RectangleF.FromLTRB(left, top, right, bottom) : RectangleF.Empty;
        }

        /// <summary>
        /// The smallest box around the points (Empty for none).
        /// </summary>
        public static CubeF FromPoints(IEnumerable<Vector3DStruct> points)
        {
            CubeF r = Empty;
            if (points != null)
                foreach (Vector3DStruct p in points)
                    r.Union(p);
            return r;
        }

        public static CubeF FromPoints(IEnumerable<Daldaren.Geometry.Point3D> points)
        {
            CubeF r = Empty;
            if (points != null)
                foreach (Daldaren.Geometry.Point3D p in points)
                    r.Union(new Vector3DStruct((float)p.X, (float)p.Y, (float)p.Z));
            return r;
        }

        public override string ToString()
        {
            return isSet ? string.Format("{{X={0},Y={1},Z={2},Width={3},Height={4},Depth={5}}}", left, top, front, Width, Height, Depth) : "Empty";
        }
    }
}
