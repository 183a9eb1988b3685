using System;
using LormeNix.Geometry;

namespace LormeNix.Modifications
{
    /// <summary>
    /// The fixity of one member end of a truss's analysis model, as the user edits it: the end's
    /// connection, its axial and rotational spring stiffnesses or their efficiencies against the
    /// panel member, and the points that place it (part 302's FixityUtils reads and writes it).
    /// </summary>
    [Serializable]
    public class AnalogFixity
    {
        /// <summary>
        /// Numbered as the truss files number an end connection (part 291's mirror: rigid 0,
        /// pinned 1, the released end 2); an unknown connection is -1.
        /// </summary>
        public enum EndConnection
        {
            RIGID,
            PINNED,
            CABLE,
        }

        /// <summary>
        /// Whether a spring is given by its efficiency (1, as part 291's mirror numbers it) or,
        /// otherwise, by its stiffness.
        /// </summary>
        public enum UserSel
        {
            DO_EFFICIENCY = 1,
        }

        public EndConnection EndConn { get; set; }

        public float AxialStiff { get; set; }

        public float RotationalStiff { get; set; }

        public float AxialEfficiency { get; set; }

        public float RotationalEfficiency { get; set; }

        public UserSel AxialChoice { get; set; }

        public UserSel RotationalChoice { get; set; }

        public Point2D JointLoc { get; set; }

        public Point2D EngrMbrMidPnt { get; set; }

        public Point2D PanelMidPnt { get; set; }
    }
}
