/*
 * Describes one member drawn between two points: its start and end, its line location, whether it
 * is structural, its material and a plating group number, all optional.
 */
namespace LormeNix.Serialization.Truss

{

    public sealed class StructurePointToPointMemberParameters
    {
        public Point2D End { get; set; }
        public Point2D Start { get; set; }
        public LineLocn? Location { get; set; }
        public bool? Structural { get; set; }
        public StructureTrussMemberMaterial Materials { get; set; }
        public int? PlatingGroup { get; set; }

        public StructurePointToPointMemberParameters() { }

        /// <summary>
        /// Takes start before end, the reverse of the order in which the properties are declared,
        /// so positional callers must pass the start point first.
        /// </summary>
        public StructurePointToPointMemberParameters(Point2D start, Point2D end, LineLocn? location, bool? structural, StructureTrussMemberMaterial materials, int? platingGroup) {
            Start = start;
            End = end;
            Location = location;
            Structural = structural;
            Materials = materials;
            PlatingGroup = platingGroup;
        }
    }
}
