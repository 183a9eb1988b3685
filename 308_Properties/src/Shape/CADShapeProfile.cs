using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.Shared.Properties.CADTools;

namespace Properties.Shape
{
    /// <summary>
    /// The outline a CAD prism extrudes, which no part declares. Like the prism's properties its
    /// instances are shared: NewShape and Intern hand out the pooled instance.
    /// </summary>
    [Serializable]
    public class CADShapeProfile : ICADShapeProfile
    {
        private static FlyweightPool<CADShapeProfile> pool = new FlyweightPool<CADShapeProfile>(EqualityComparer<CADShapeProfile>.Default, true);

        /// <summary>
        /// The shape library's id of the circle profile (part 193 reports its prisms as round).
        /// </summary>
        public const int CircleShapeID = 1;

        private readonly PolygonN _polygon;
        private readonly FPoint _origin;

        /// <summary>
        /// A library profile: its id and name, its outline and the outline's point that lies on
        /// the prism's centre line, placed by the justification.
        /// </summary>
        public CADShapeProfile(int id, string name, PolygonN polygon, FPoint origin, CADShapeJustification justification)
        {
            ID = id;
            Name = name;
            _polygon = polygon;
            _origin = origin;
            Justification = justification;
        }

        public int ID { get; }

        public string Name { get; }

        public CADShapeJustification Justification { get; }

        public PolygonN GetPolygon()
        {
            return new PolygonN(_polygon);
        }

        public FPoint GetOrigin()
        {
            return _origin;
        }

        /// <summary>
        /// The pooled instance of the given profile; null for none.
        /// </summary>
        public static CADShapeProfile NewShape(CADShapeProfile profile)
        {
            return Intern(profile);
        }

        public static CADShapeProfile Intern(CADShapeProfile profile)
        {
            if (profile == null)
                return null;
            return pool.Intern(profile);
        }
    }

    /// <summary>
    /// Where a profile sits on its prism's centre line, across and along the wall it obstructs.
    /// </summary>
    [Serializable]
    public class CADShapeJustification
    {
        public CADShapeJustification(LateralPosition horizontalJustification, MedialPosition verticalJustification)
        {
            HorizontalJustification = horizontalJustification;
            VerticalJustification = verticalJustification;
        }

        public LateralPosition HorizontalJustification { get; }

        public MedialPosition VerticalJustification { get; }
    }
}
