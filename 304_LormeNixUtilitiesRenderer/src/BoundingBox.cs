using System;
using System.Drawing;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Represents a three dimensional bounding box.
    /// </summary>
    public struct BoundingBox
    {
        /// <summary>
        /// Represents an empty bounding box.  This is a fixed-value.
        /// </summary>
        public static readonly BoundingBox Empty = new BoundingBox();

        /// <summary>
        /// Represents an bounding box with no dimension.  This is a fixed-value.
        /// </summary>
        public static readonly BoundingBox Undefined = new BoundingBox(float.MaxValue, float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, float.MinValue);

        /// <summary>
        /// Represents an bounding box that extends to infinity.  This is a fixed-value.
        /// </summary>
        public static readonly BoundingBox Infinite = new BoundingBox(float.MinValue, float.MinValue, float.MinValue, float.MaxValue, float.MaxValue, float.MaxValue);

        /// <summary>
        /// Edges are stored as given: x1, y1, z1 are Left, Bottom, Front, and x2, y2, z2 are Right,
        /// Top, Back. Nothing reorders them, so a min edge may lie past its max edge, and Width,
        /// Height or Depth then come out negative. As this is a struct, mutating methods change
        /// only the variable they are called on. On a readonly field such as Empty, they work on a
        /// copy.
        /// </summary>
        private float x1;
        private float y1;
        private float z1;
        private float x2;
        private float y2;
        private float z2;

        /// <summary>
        /// Initializes a new instance of the BoundingBox struct.
        /// </summary>
        /// <param name="point2D">The point where the 2D rectangle begins.</param>
        /// <param name="z">The z component at the front of the box.</param>
        /// <param name="size2D">The size of the 2D rectangle.</param>
        /// <param name="depth">The distance from the front to back of the box.</param>
        public BoundingBox(PointF point2D, float z, SizeF size2D, float depth)
        {
            // Size and depth are added to the start point. Point (1, 2), z 3, size (4, 5) and
            // depth 6 give Right 5, Top 7, Back 9. A negative size puts the max edge before the
            // min edge.
            this.x1 = point2D.X;
            this.y1 = point2D.Y;
            this.z1 = z;
            this.x2 = point2D.X + size2D.Width;
            this.y2 = point2D.Y + size2D.Height;
            this.z2 = z + depth;
        }

        /// <summary>
        /// Initializes a new instance of the BoundingBox struct.
        /// </summary>
        /// <param name="left">Left coordinate.</param>
        /// <param name="bottom">Bottom coordinate.</param>
        /// <param name="front">Front coordinate.</param>
        /// <param name="right">Right coordinate.</param>
        /// <param name="top">Top coordinate.</param>
        /// <param name="back">Back coordinate.</param>
        public BoundingBox(float left, float bottom, float front, float right, float top, float back)
        {
            this.x1 = left;
            this.y1 = bottom;
            this.z1 = front;
            this.x2 = right;
            this.y2 = top;
            this.z2 = back;
        }

        /// <summary>
        /// The x-coordinate of left.
        /// </summary>
        public float X
        {
            get { return this.x1; }
            // This moves only the left edge while Right stays, so Width changes. A box spanning
            // 0..10 with X set to 2 has Width 8. Use Offset to move the whole box.
            set { this.x1 = value; }
        }

        /// <summary>
        /// The y-coordinate of bottom.
        /// </summary>
        public float Y
        {
            get { return this.y1; }
            set { this.y1 = value; }
        }

        /// <summary>
        /// The z-coordinate of front.
        /// </summary>
        public float Z
        {
            get { return this.z1; }
            set { this.z1 = value; }
        }

        /// <summary>
        /// The width of the box
        /// </summary>
        public float Width
        {
            get { return this.x2 - this.x1; }
            // This keeps the left edge and moves the right one. Setting Width = 4 on a box
            // starting at 3 sets Right to 7.
            set { this.x2 = this.x1 + value; }
        }

        /// <summary>
        /// The height of the box.
        /// </summary>
        public float Height
        {
            get { return this.y2 - this.y1; }
            set { this.y2 = this.y1 + value; }
        }

        /// <summary>
        /// The depth of the box.
        /// </summary>
        public float Depth
        {
            get { return this.z2 - this.z1; }
            set { this.z2 = this.z1 + value; }
        }

        /// <summary>
        /// The x-coordinate of the left edge.
        /// </summary>
        public float Left
        {
            get { return this.x1; }
            set { this.x1 = value; }
        }

        /// <summary>
        /// The x-coordinate of the right edge.
        /// </summary>
        public float Right
        {
            get { return this.x2; }
            set { this.x2 = value; }
        }

        /// <summary>
        /// The y-coordinate of the bottom edge.
        /// </summary>
        public float Bottom
        {
            get { return this.y1; }
            set { this.y1 = value; }
        }

        /// <summary>
        /// The y-coordinate of the top edge.
        /// </summary>
        public float Top
        {
            get { return this.y2; }
            set { this.y2 = value; }
        }

        /// <summary>
        /// The z-coordinate of the front edge.
        /// </summary>
        public float Front
        {
            get { return this.z1; }
            set { this.z1 = value; }
        }

        /// <summary>
        /// The z-coordinate of the back edge.
        /// </summary>
        public float Back
        {
            get { return this.z2; }
            set { this.z2 = value; }
        }

        /// <summary>
        /// The point at the center of the box.
        /// </summary>
        public Vector3 Center
        {
            // The center is the midpoint of each axis, so X 0..10 gives 5. For Undefined and
            // Infinite, Width, Height and Depth overflow float to infinity, so every Center
            // component is infinite.
            get { return new Vector3(this.X + (this.Width / 2f), this.Y + (this.Height / 2f), this.Z + (this.Depth / 2f)); }
        }

        /// <summary>
        /// Returns the vertices of the bounding box.
        /// </summary>
        /// <returns>An array containing the vertices in the following order:<ul>
        /// <li>Left, Bottom, Back</li>
        /// <li>Right, Bottom, Back</li>
        /// <li>Left, Top, Back</li>
        /// <li>Right, Top, Back</li>
        /// <li>Left, Bottom, Front</li>
        /// <li>Right, Bottom, Front</li>
        /// <li>Left, Top, Front</li>
        /// <li>Right, Top, Front</li></ul></returns>
        public Vector3[] GetVertices()
        {
            // The index bits select the corner: 1 picks Right, 2 picks Top, 4 picks Front (z1).
            // Index 0 is Left, Bottom, Back.
            return new[] {
                new Vector3(this.Left, this.Bottom, this.Back), new Vector3(this.Right, this.Bottom, this.Back),
                new Vector3(this.Left, this.Top, this.Back), new Vector3(this.Right, this.Top, this.Back),
                new Vector3(this.Left, this.Bottom, this.Front), new Vector3(this.Right, this.Bottom, this.Front),
                new Vector3(this.Left, this.Top, this.Front), new Vector3(this.Right, this.Top, this.Front)
            };
        }

        /// <summary>
        /// Gets a value that indicates whether this <see cref="BoundingBox"/> is an empty bounding box.
        /// </summary>
        public bool IsEmpty
        {
            // This is an exact match with the all-zero box, which is also default(BoundingBox). A
            // zero-size box anywhere but the origin is not empty.
            get { return this.Equals(Empty); }
        }

        /// <summary>
        /// Gets a value that indicates whether this <see cref="BoundingBox"/> is an infinite bounding box.
        /// </summary>
        public bool IsInfinite
        {
            get { return this.Equals(Infinite); }
        }

        /// <summary>
        /// Gets a value that indicates whether this <see cref="BoundingBox"/> is an undefined bounding box.
        /// </summary>
        public bool IsUndefined
        {
            // This matches what FromPoints returns for a null or empty array. Its inverted edges
            // let the first Add take every edge of its argument.
            get { return this.Equals(Undefined); }
        }

        /// <summary>
        /// Gets a value that indicates whether this <see cref="BoundingBox"/> is within normal bounds.
        /// A valid bounding box has a center whose distance from the origin is finite.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Undefined and Infinite both fail this test, because their Center components
                // overflow to infinity.
                float length = this.Center.Length;
                return !float.IsInfinity(length) && !float.IsNaN(length);
            }
        }

        /// <summary>
        /// Determines whether this BoundingBox is equal to another object.
        /// </summary>
        /// <param name="obj">The object to compare with this BoundingBox value type.</param>
        /// <returns><c>True</c> if the object is a BoundingBox equal to this BoundingBox; otherwise <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj is BoundingBox)
            {
                BoundingBox b = (BoundingBox)obj;
                // This is an exact float comparison, so a box with any NaN edge is never equal to
                // itself.
                return this.x1 == b.x1 && this.x2 == b.x2
                    && this.y1 == b.y1 && this.y2 == b.y2
                    && this.z1 == b.z1 && this.z2 == b.z2;
            }

            // Any object that is not a BoundingBox, including null, falls to ValueType.Equals,
            // which returns false for a different type.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hashcode for this instance.
        /// </summary>
        /// <returns>A hashcode formed by combining the hashcodes of the six edge coordinates.</returns>
        public override int GetHashCode()
        {
            // Equal boxes give equal hashes, as Equals requires. XOR ignores order, so boxes whose
            // edge values are permuted share a hash.
            return this.x1.GetHashCode() ^
                this.x2.GetHashCode() ^
                this.y1.GetHashCode() ^
                this.y2.GetHashCode() ^
                this.z1.GetHashCode() ^
                this.z2.GetHashCode();
        }

        /// <summary>
        /// Adjusts the bounds of this BoundingBox by the given amount.
        /// </summary>
        /// <param name="x">The amount to offset on the x-axis.</param>
        /// <param name="y">The amount to offset on the y-axis.</param>
        /// <param name="z">The amount to offset on the z-axis.</param>
        public void Offset(float x, float y, float z)
        {
            // Both edges on each axis move together, so the size stays the same.
            this.x1 += x;
            this.x2 += x;
            this.y1 += y;
            this.y2 += y;
            this.z1 += z;
            this.z2 += z;
        }

        /// <summary>
        /// Adjusts the bounds of this BoundingBox by the given amount.
        /// </summary>
        /// <param name="offset">A Vector3 that represents the amounts to offset the bounds.</param>
        public void Offset(Vector3 offset)
        {
            this.x1 += offset.X;
            this.x2 += offset.X;
            this.y1 += offset.Y;
            this.y2 += offset.Y;
            this.z1 += offset.Z;
            this.z2 += offset.Z;
        }

        /// <summary>
        /// Increases the size of this box by the given amounts.
        /// </summary>
        /// <param name="x">The x-axis amount to pad the bounds of this box.</param>
        /// <param name="y">The y-axis amount to pad the bounds of this box.</param>
        /// <param name="z">The z-axis amount to pad the bounds of this box.</param>
        /// <remarks>The bounds of the box will be increased by half of each amount in both directions.  For example,
        /// Inflate(4, 6, 8) would result in the left edge being decreased by 2 units, the right edge increased by 2 units, the bottom
        /// edge decreased by 3 units, the top edge increased by 3 units, the front edge decrease by 4 units, and the back edge increased by 4 units.</remarks>
        public void Inflate(float x, float y, float z)
        {
            // Half of each amount goes to each side. These locals only shadow the field names, and
            // the fields are written through the properties. Negative amounts shrink the box, and
            // shrinking by more than its size inverts it.
            float x2 = x / 2f;
            float y2 = y / 2f;
            float z2 = z / 2f;

            this.Left -= x2;
            this.Bottom -= y2;
            this.Front -= z2;

            this.Right += x2;
            this.Top += y2;
            this.Back += z2;
        }

        /// <summary>
        /// Inflates the bounds of this BoundingBox in all directions by the given amoung.
        /// </summary>
        /// <param name="amount">The amount of inflate each axis (half the amount in each direction).</param>
        public void Inflate(float amount)
        {
            // Inflate(4) widens every axis by 4, moving each edge by 2.
            float amt = amount / 2f;

            this.Left -= amt;
            this.Bottom -= amt;
            this.Front -= amt;

            this.Right += amt;
            this.Top += amt;
            this.Back += amt;
        }

        /// <summary>
        /// Extends the size of this BoundingBox to encompass the dimensions of the supplied box.
        /// </summary>
        /// <param name="bounds">The BoundingBox to include in the encapsulation.</param>
        public void Add(BoundingBox bounds)
        {
            //left
            if (bounds.x1 < this.x1)
                this.x1 = bounds.x1;
            //right
            if (bounds.x2 > this.x2)
                this.x2 = bounds.x2;
            //bottom
            if (bounds.y1 < this.y1)
                this.y1 = bounds.y1;
            //top
            if (bounds.y2 > this.y2)
                this.y2 = bounds.y2;
            //front
            if (bounds.z1 < this.z1)
                this.z1 = bounds.z1;
            //back
            if (bounds.z2 > this.z2)
                this.z2 = bounds.z2;
        }

        /// <summary>
        /// Extends the size of this BoundingBox to encompass the supplied Vector3.
        /// </summary>
        /// <param name="point">The point to encompase.</param>
        public void Add(Vector3 point)
        {
            //left
            if (point.X < this.x1)
                this.x1 = point.X;
            //right
            if (point.X > this.x2)
                this.x2 = point.X;
            //bottom
            if (point.Y < this.y1)
                this.y1 = point.Y;
            //top
            if (point.Y > this.y2)
                this.y2 = point.Y;
            //front
            if (point.Z < this.z1)
                this.z1 = point.Z;
            //back
            if (point.Z > this.z2)
                this.z2 = point.Z;
        }

        /// <summary>
        /// Determines whether the given point of is contained completely within the bounds of this instance.
        /// </summary>
        /// <param name="point">The position to check.</param>
        /// <returns><c>True</c> if the point is completely contained within the box bounds; else, <c>false</c>.</returns>
        public bool Contains(Vector3 point)
        {
            // The comparisons are strict, so a point on a face is outside. A box with zero depth,
            // such as one from FromRectangle, contains no point.
            return this.x1 < point.X && this.x2 > point.X
                && this.y1 < point.Y && this.y2 > point.Y
                && this.z1 < point.Z && this.z2 > point.Z;
        }

        /// <summary>
        /// Determines whether the given point is contained completely within the bounds of this instance.
        /// </summary>
        /// <param name="x">The x-coordinate to check</param>
        /// <param name="y">The y-coordinate to check.</param>
        /// <param name="z">The z-coordinate to check.</param>
        /// <returns><c>True</c> if the point is completely contained within the box bounds; else, <c>false</c>.</returns>
        public bool Contains(float x, float y, float z)
        {
            return this.x1 < x && this.x2 > x
                && this.y1 < y && this.y2 > y
                && this.z1 < z && this.z2 > z;
        }

        /// <summary>
        /// Determines whether the given box is contained completely within the bounds of this instance.
        /// </summary>
        /// <param name="bounds">The box to check.</param>
        /// <returns><c>True</c> if the <paramref name="bounds"/> is completely contained within the box bounds; else, <c>false</c>.</returns>
        public bool Contains(BoundingBox bounds)
        {
            // Every face is compared strictly, so a box does not contain itself or any box sharing
            // a face with it.
            return this.x1 < bounds.x1 && this.x2 > bounds.x2
                && this.y1 < bounds.y1 && this.y2 > bounds.y2
                && this.z1 < bounds.z1 && this.z2 > bounds.z2;
        }

        /// <summary>
        /// Determines whether the bounds of the given box intersect the bounds of this instance.  Intersection is ONLY when there is
        /// an actual intersection.
        /// </summary>
        /// <param name="bounds">The box to check.</param>
        /// <returns><c>True</c> if the bounds of <paramref name="bounds"/> intersect the bounds of this box; else, <c>false</c>.</returns>
        public bool Intersects(BoundingBox bounds)
        {
            // The comparisons are non-strict, so boxes that only touch at a face, edge or corner
            // count as intersecting. A box spanning 0..1 and one spanning 1..2 on every axis
            // intersect.
            return !(
                this.Left > bounds.Right || this.Right < bounds.Left
                || this.Bottom > bounds.Top || this.Top < bounds.Bottom
                || this.Front > bounds.Back || this.Back < bounds.Front
                );
        }

        /// <summary>
        /// Determines whether the bounds of the given box intersect the bounds of this instance.  Intersection is ONLY when there is
        /// an actual intersection.
        /// </summary>
        /// <param name="bounds">The box to check.</param>
        /// <param name="tolerance">The distance allowed between two collinear faces to be considered adjacent.</param>
        /// <returns><c>True</c> if the bounds of <paramref name="bounds"/> intersect the bounds of this box; else, <c>false</c>.</returns>
        public bool Intersects(BoundingBox bounds, float tolerance)
        {
            // This is the same separating test as Intersects, with z checked first and each
            // comparison handed to TolUtil with the tolerance.
            if(TolUtil.GreaterThan(this.Front, bounds.Back, tolerance)
                || TolUtil.LessThan(this.Back, bounds.Front, tolerance)
                || TolUtil.GreaterThan(this.Left, bounds.Right, tolerance)
                || TolUtil.LessThan(this.Right, bounds.Left, tolerance)
                || TolUtil.GreaterThan(this.Bottom, bounds.Top, tolerance)
                || TolUtil.LessThan(this.Top, bounds.Bottom, tolerance))
                {
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Determines whether the bounds of the given box intersect the bounds of this instance on the x- and y-axes only.
        /// </summary>
        /// <param name="bounds">The box to check.</param>
        /// <returns><c>True</c> if the 2D bounds of <paramref name="bounds"/> intersect the 2D bounds of this box; else, <c>false</c>.</returns>
        public bool Intersects2D(BoundingBox bounds)
        {
            // Z is ignored, so boxes far apart in depth still intersect here. Touching edges
            // count, as in Intersects.
            return !(
                this.Left > bounds.Right || this.Right < bounds.Left
                || this.Bottom > bounds.Top || this.Top < bounds.Bottom);
        }

        public override string ToString()
        {
            // Y is the bottom edge and Z is the front edge.
            return string.Format("X: {0}, Y: {1} Z: {2} Width: {3} Height: {4} Depth: {5}", this.X, this.Y, this.Z,
                this.Width, this.Height, this.Depth);
        }

        public RectangleF ToRectangle()
        {
            // Z and Depth are dropped. RectangleF treats Y as its Top, so rect.Top holds this
            // box's Bottom.
            return new RectangleF(this.X, this.Y, this.Width, this.Height);
        }

        public static BoundingBox FromRectangle(RectangleF rect)
        {
            // Z and Depth are 0, which gives a flat box that Contains never reports a point
            // inside. Intersects2D ignores that depth.
            return new BoundingBox(rect.Location, 0f, rect.Size, 0f);
        }

        /// <summary>
        /// Constructs a BoundingBox from an array of vertices.
        /// </summary>
        /// <param name="vertices">The array of Vector3 values to use for vertex points.</param>
        /// <returns>A newly constructed BoundingBox that contains all points given; or, an undefined BoundingBox if no vertices are passed or the passed array is empty.</returns>
        public static BoundingBox FromPoints(Vector3[] vertices)
        {
            float left;
            float right;
            float bottom;
            float top;
            float back;
            float front;

            // Null and empty input give the inverted extremes, which equal Undefined, so
            // IsUndefined is true for the result.
            if (vertices == null || vertices.Length == 0)
            {
                left = bottom = back = float.MaxValue;
                right = top = front = float.MinValue;
            }
            else
            {
                Vector3 v = vertices[0];
                // Seeding with the first point makes the box exact. A single point gives a
                // zero-size box at that point.
                left = right = v.X;
                bottom = top = v.Y;
                back = front = v.Z;

                for (int i = 1; i < vertices.Length; i++)
                {
                    v = vertices[i];
                    // The else-if is enough here: left never exceeds right, so a value below left
                    // cannot also be above right.
                    if (v.X < left)
                        left = v.X;
                    else if (v.X > right)
                        right = v.X;
                    if (v.Y < bottom)
                        bottom = v.Y;
                    else if (v.Y > top)
                        top = v.Y;
                    // The local named back holds the smallest z and goes into the front parameter
                    // (z1). The local front holds the largest z and becomes Back. Points (1, 5, 2)
                    // and (4, 0, -3) give X 1..4, Y 0..5, Z -3..2.
                    if (v.Z < back)
                        back = v.Z;
                    else if (v.Z > front)
                        front = v.Z;
                }
            }

            return new BoundingBox(left, bottom, back, right, top, front);
        }

        /// <summary>
        /// Constructs a BoundingBox from an array of vertices.
        /// </summary>
        /// <param name="vertices">The array of Vector3 values to use for vertex points.</param>
        /// <param name="transform">The transform matrix to apply to all points.</param>
        /// <returns>A newly constructed BoundingBox that contains all points given as transformed by the given matrix; or, an undefined BoundingBox if no vertices are passed or the passed array is empty.</returns>
        public static BoundingBox FromPoints(Vector3[] vertices, Matrix transform)
        {
            float left;
            float right;
            float bottom;
            float top;
            float back;
            float front;

            if (vertices == null || vertices.Length == 0)
            {
                left = bottom = back = float.MaxValue;
                right = top = front = float.MinValue;
            }
            else
            {
                Vector3 p = vertices[0];
                // Empty and Identity skip the transform, so an all-zero matrix leaves the points
                // as they are instead of collapsing them.
                bool doTransf = (!transform.IsEmpty && !transform.IsIdentity);
                if (doTransf)
                    p.TransformPoint(transform);

                left = right = p.X;
                bottom = top = p.Y;
                back = front = p.Z;

                for (int i = 1; i < vertices.Length; i++)
                {
                    p = vertices[i];
                    if (doTransf)
                        p.TransformPoint(transform);
                    if (p.X < left)
                        left = p.X;
                    else if (p.X > right)
                        right = p.X;
                    if (p.Y < bottom)
                        bottom = p.Y;
                    else if (p.Y > top)
                        top = p.Y;
                    if (p.Z < back)
                        back = p.Z;
                    else if (p.Z > front)
                        front = p.Z;
                }
            }

            return new BoundingBox(left, bottom, back, right, top, front);
        }
    }
}
