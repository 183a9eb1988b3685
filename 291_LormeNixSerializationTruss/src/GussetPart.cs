/*
 * Describes one gusset piece: an identifier, an outline polygon, grain and layer settings, size, a
 * joint reference and centre, the fastened members, and a placement. All values are optional and
 * stored without checks or copies.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class GussetPart 
    {
        /// <summary>
        /// ID is a Guid? while AnalogJointID is an int?, so the two identifiers cannot be compared
        /// directly.
        /// </summary>
        public Guid? ID { get; set; }

        /// <summary>
        /// The array is stored by reference; it is not copied or checked to form a closed polygon.
        /// </summary>
        public Point2D[] Polygon { get; set; }

        public float? GrainAngle { get; set; }

        public Guid? SheathingID { get; set; }

        public bool? DoubleLayer { get; set; }

        public bool? Grain { get; set; }

        public float? Width { get; set; }

        public float? Depth { get; set; }

        public int? AnalogJointID { get; set; }

        public Point2D JointCenter { get; set; }

        public List<MemberFastening> MemberArray { get; set; }

        public GussetPlacementEnum? Placement { get; set; }

        public GussetPart()
        {
        }

        /// <summary>
        /// Twelve positional arguments are assigned in order; the polygon array and member list
        /// keep the caller's references.
        /// </summary>
        public GussetPart(Guid? id, Point2D[] polygon, float? grainAngle, Guid? sheathingID, bool? doubleLayer, bool? grain, float? width, float? depth, int? analogJointID, Point2D jointCenter, List<MemberFastening> memberArray, GussetPlacementEnum? placement)
        {
            ID = id;
            Polygon = polygon;
            GrainAngle = grainAngle;
            SheathingID = sheathingID;
            DoubleLayer = doubleLayer;
            Grain = grain;
            Width = width;
            Depth = depth;
            AnalogJointID = analogJointID;
            JointCenter = jointCenter;
            MemberArray = memberArray;
            Placement = placement;
        }
    }
}
