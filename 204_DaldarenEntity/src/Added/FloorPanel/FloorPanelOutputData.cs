namespace Daldaren.Entity
{
    /// <summary>
    /// A floor panel's member as the panel exports write it (part 021's FloorPanelObj lists its
    /// joists, trusses, beams, accessories and decking with it): where it starts and stops, in
    /// the export's distance unit.
    /// </summary>
    public class FloorMemberObj
    {
        public float CoordXStart { get; set; }

        public float CoordYStart { get; set; }

        public float CoordZStart { get; set; }

        public float CoordXStop { get; set; }

        public float CoordYStop { get; set; }

        public float CoordZStop { get; set; }
    }

    /// <summary>
    /// A floor panel's fastener spacing and edge offsets as the panel exports write them (part
    /// 021's FloorPanelObj holds one, null until the spacing is known).
    /// </summary>
    public class SpacingAndOffsets
    {
    }
}
