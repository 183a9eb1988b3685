using System;
 
namespace LormeNix.Geometry
{
    ///<summary>Defines a ring object which represents an orientable sequence of co-planar vertices.</summary>
    [Serializable()]
    public sealed class Ring
    {
        private bool _IsVoid;
        /// <summary>
        /// Initialised here so Vertices is never null; the setter below keeps that rule.
        /// </summary>
        private Polygon3D _Vertices = new Polygon3D();
 
        /// <summary>Default constructor.</summary>
        public Ring()
        {
        }
 
        /// <summary>Constructor that creates a ring object from another Ring object.</summary>
        /// <param name="ring">The ring object to be copied.</param>
        /// <remarks><para>No transformation occurs in this constructor other than structural copy.</para></remarks>
        public Ring(Ring ring)
        {
            if (ring == null) throw new ArgumentNullException("ring");
            this.IsVoid = ring.IsVoid;
            // The new ring gets its own Polygon3D, so adding or removing points does not affect
            // the source ring.
            foreach (Point3D point in ring._Vertices)
            {
                _Vertices.Add(point);
            }
        }
 
        ///<summary>Constructor that converts a <see cref="LormeNix.Geometry.Facet"/> object into <see cref="LormeNix.Geometry.Ring"/> object.</summary>
        ///<param name="facet">The Facet object to be converted into a Ring object.</param>
        ///<remarks>
        ///<para>
        /// The <c><see cref="LormeNix.Geometry.Facet.Vertices"/></c> are inserted into the ring object.
        /// The <c><see cref="LormeNix.Geometry.Facet.Holes"/></c> are <i>not</i> preserved. The ring object defines an oriented
        /// sequence of vertices which represent an isolated object that is partially or completely degenerate.
        ///</para>
        ///</remarks>
        public Ring(Facet facet)
        {
            if (facet == null) throw new ArgumentNullException("facet");
            this.IsVoid = false;
            foreach (Point3D point in facet.Vertices)
            {
                _Vertices.Add(point);
            }
        }
 
        ///<summary>Represents the void flag for a ring object.</summary>
        public bool IsVoid
        {
            get { return _IsVoid; }
            set { _IsVoid = value; }
        }
 
        ///<summary>Represents the list of unique vertices in a ring.</summary>
        ///<value>The set of vertices for this ring.</value>
        ///<remarks> None of the points may be redundant and <i>no</i> implicit loop-around occurs. Setting null is ignored.</remarks>
        public Polygon3D Vertices
        {
            get { return _Vertices; }
            set
            {
                // A non-null value is stored by reference, so later edits through the caller's
                // list change this ring.
                if (_Vertices != value && value != null)
                {
                    _Vertices = value;
                }
            }
        }
 
        /// <summary>Gets a segment of this ring by segment number (base-zero).</summary>
        /// <param name="segmentNumber">Segment number to get.</param>
        /// <returns>The segment for the specified segment number.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Segment number is outside the bounds of the segments in the ring.</exception>
        public LineSeg3D Segment(int segmentNumber)
        {
            // Valid numbers are [0, SegmentCount() - 1]; on an empty ring every number throws.
            if ((segmentNumber < 0) || (segmentNumber >= SegmentCount()))
            {
                throw new ArgumentOutOfRangeException("segmentNumber", segmentNumber, Resource.SegmentNumOutOfRange);
            }
 
            // Get end-points of segment from vertex array indexed 'segmentNumber' by looping-around if necessary.
            int index0 = segmentNumber;
            int index1 = segmentNumber + 1;
            // The last segment wraps around. For example, with 4 vertices, segment 3 joins vertex
            // 3 to vertex 0.
            if (index1 == this.SegmentCount()) index1 = 0;
 
            // Return the LineSeg3D corresponding to the segment.
            return new LineSeg3D(_Vertices[index0], _Vertices[index1]);
        }
 
        ///<summary>Gets the number of segments in the ring.</summary>
        /// <returns>The number of segments in this ring.</returns>
        public int SegmentCount()
        {
            // The ring is implicitly closed, so the segment count equals the vertex count.
            return _Vertices.Count;
        }
 
        ///<summary>Removes all geometry in the ring.</summary>
        public void RemoveAllSegments()
        {
            // Clear underlying vertex collection.
            _Vertices.Clear();
        }
 
        /// <summary>Transform a Ring.</summary>
        /// <param name="transform">Transformation matrix by which to transform.</param>
        public void TransformBy(TransformationMatrix transform)
        {
            // A null transform throws ArgumentNullException from Polygon3D.TransformBy.
            _Vertices.TransformBy(transform);
        }
 
        /// <summary>Translate a ring along the provided vector.</summary>
        /// <param name="translate">Vector along which to translate.</param>
        public void TranslateBy(Vector3D translate)
        {
            _Vertices.TranslateBy(translate);
        }
    }
}
