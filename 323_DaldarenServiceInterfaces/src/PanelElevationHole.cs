namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A hole bored through a wall member (IPanelElevationHoleMember): for an obstruction that
    /// passes through the panel, or for a lifting point. Its place is the middle of the hole in the
    /// wall's elevation (x along the wall, y up) and across the wall (z, from the wall's middle);
    /// its width is its size in the elevation across the line it is bored along, its height its
    /// size across the wall. In internal units. Written from part 021's reader (MPOHelpers).
    /// </summary>
    public class PanelElevationHole
    {
        public PanelObstructionCrossSection PanelObstructionShape { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public float XLocation { get; set; }

        public float YLocation { get; set; }

        public float ZLocation { get; set; }

        /// <summary>Whether the hole is bored along the wall (through a stud) rather than up and down (through a plate).</summary>
        public bool IsHorizontal { get; set; }

        /// <summary>Whether the hole is a lifting point's.</summary>
        public bool IsLiftingPointHole { get; set; }
    }
}
