namespace Daldaren.Entity
{
    using System.Collections.Generic;
    using Daldaren.Geometry;

    /// <summary>
    /// Describes a cavity located behind framing members
    /// </summary>
    internal struct CavityBehindMember
    {
        /// <summary>
        /// The top bounding lines of the cavity
        /// </summary>
        public List<LineEq> TopLines;

        /// <summary>
        /// The bottom bounding lines of the cavity
        /// </summary>
        public List<LineEq> BottomLines;

        /// <summary>
        /// The minimum x value of the cavity
        /// </summary>
        public float MinX;

        /// <summary>
        /// The maximum x value of the cavity
        /// </summary>
        public float MaxX;

        /// <summary>
        /// The polygons of the members in front of the cavity
        /// </summary>
        public List<PolygonN> MemberPolygons;

        /// <summary>
        /// Creates the empty lists of this instance
        /// </summary>
        public void Initialize()
        {
            // Fields of a default struct are null, so this must run before any list is used.
            TopLines = new List<LineEq>();
            BottomLines = new List<LineEq>();
            MemberPolygons = new List<PolygonN>();
        }
    }
}
