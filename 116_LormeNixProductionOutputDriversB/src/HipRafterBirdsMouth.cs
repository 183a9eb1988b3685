/*
 * Describes a birds mouth cut on a hip rafter and writes it as XML, using a different element and
 * attribute set per file version. Versions other than "2.1" produce HipRafterBirdsMouth, with the
 * properties written under their own names. Version "2.1" produces SlopingBirdsMouth, which
 * renames and derives several values and adds fixed settings.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class HipRafterBirdsMouth : Operation
    {
        // Required for any multi-direction machining
        public int ReferenceSide { get; set; }
        public EnumOrientation RidgeOrientation { get; set; }
        public string Bevel { get; set; }
        public EnumOrientation Orientation { get; set; }
        // Angle to orientation
        public string Angle { get; set; }
        public string PurlinWidth { get; set; }
        public string LengthMeas { get; set; }
        public string CrossMeas { get; set; }
        public string HipHeight { get; set; }
        public string BirdsmouthDepthPlumb { get; set; }

        public XElement ToXml(string fileVersion)
        {
            XElement element = null;

            // Enum values are written by name through ToString, and every string property must be
            // set because XAttribute rejects null values.
            if (!fileVersion.Equals("2.1"))
            {
                element = new XElement("HipRafterBirdsMouth");
                element.Add(
                    new XAttribute("ReferenceSide", ReferenceSide.ToString()),
                    new XAttribute("RidgeOrientation", RidgeOrientation.ToString()),
                    new XAttribute("Bevel", Bevel),
                    new XAttribute("Orientation", Orientation.ToString()),
                    new XAttribute("Angle", Angle),
                    new XAttribute("PurlinWidth", PurlinWidth),
                    new XAttribute("LengthMeas", LengthMeas),
                    new XAttribute("CrossMeas", CrossMeas),
                    new XAttribute("HipHeight", HipHeight),
                    new XAttribute("BirdsmouthDepthPlumb", BirdsmouthDepthPlumb)
                );
            }
            else
            {
                // In the "2.1" form ReferenceSide becomes FrameId, Orientation becomes Direction,
                // Bevel becomes RoofPitch, and BirdsmouthDepthPlumb becomes the depth value.
                // Position is derived from RidgeOrientation: a value named Left gives Start, and
                // any other value gives End. The purlin width is marked infinite, and the drilling
                // count, diameter and offset are fixed at zero.
                element = new XElement("SlopingBirdsMouth");
                element.Add(
                    new XAttribute("FrameId", ReferenceSide.ToString()),
                    new XAttribute("Position", RidgeOrientation.ToString().Equals("Left") ? "Start" : "End"),
                    new XAttribute("Direction", Orientation.ToString()),
                    new XAttribute("RoofPitch", Bevel),
                    new XAttribute("Angle", Angle),
                    new XAttribute("X", LengthMeas),
                    new XAttribute("Y", CrossMeas),
                    new XAttribute("HipHeight", HipHeight),
                    new XAttribute("BirdsmouthDepthType", "Depth"),
                    new XAttribute("BirdsmouthDepthValue", BirdsmouthDepthPlumb),
                    new XAttribute("PurlinWidth", PurlinWidth),
                    new XAttribute("PurlinWidthInfinite", "True"),
                    new XAttribute("DrillingParameterUse", "ManualInput"),
                    new XAttribute("DrillingCount", "0"),
                    new XAttribute("DrillingDiameter", "0"),
                    new XAttribute("DrillingTranslationX", "0")
                );
            }

            return element;
        }
    }
}
