/*
 * Holds settings for a beam end contour milling operation, with positions and angle as strings and
 * no XML writer of its own.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class BeamEndContourMilling : Operation
    {
        public EnumOrientation Orientation { get; set; }

        public EnumReferenceSide ReferenceSide { get; set; }

        public string LengthMeas { get; set; }

        public string CrossMeas { get; set; }

        public string Angle { get; set; }

        public string ToolId { get; set; }
    }
}
