/*
 * Describes a birds mouth cut and writes it as a BirdsMouth XML element, with attribute names
 * chosen by file version. Version "2.1" gets FrameId and X, and any other version gets
 * ReferenceSide and LengthMeas; the other attributes keep the same names in both.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class BirdsMouth : Operation
    {
        // Reference side where this bvx -> operation will be placed
        public int ReferenceSide { get; set; }

        // Position of machining in longitudinal member
        public string LengthMeas { get; set; }

        // Vertical depth of stop cut
        public string Depth { get; set; }

        public string PurlinWidth { get; set; }

        //ridge 
        public EnumOrientation RidgeOrientation { get; set; }

        public bool RafterSpikeDrilling { get; set; }

        public string RoofSlopeAngle { get; set; }

        public bool SplinterFree { get; set; }

        public XElement ToXml(string fileVersion)
        {
            XElement element = new XElement("BirdsMouth");

            // fileVersion must not be null, since Equals is called on it. Every string property
            // must also be set, because XAttribute rejects a null value.
            if (!fileVersion.Equals("2.1"))
            {
                // SplinterFree is passed as a bool, so XAttribute writes it in XML form as "true"
                // or "false", whereas RafterSpikeDrilling.ToString() writes "True" or "False".
                element.Add(
                    new XAttribute("ReferenceSide", ReferenceSide.ToString()),
                    new XAttribute("LengthMeas", LengthMeas),
                    new XAttribute("Depth", Depth),
                    new XAttribute("PurlinWidth", PurlinWidth),
                    new XAttribute("RidgeOrientation", RidgeOrientation.ToString()),
                    new XAttribute("RafterSpikeDrilling", RafterSpikeDrilling.ToString()),
                    new XAttribute("RoofSlopeAngle", RoofSlopeAngle),
                    new XAttribute("SplinterFree", SplinterFree)
                );
            }
            else
            {
                element.Add(
                    new XAttribute("FrameId", ReferenceSide.ToString()),
                    new XAttribute("X", LengthMeas),
                    new XAttribute("Depth", Depth),
                    new XAttribute("PurlinWidth", PurlinWidth),
                    new XAttribute("RidgeOrientation", RidgeOrientation.ToString()),
                    new XAttribute("RafterSpikeDrilling", RafterSpikeDrilling.ToString()),
                    new XAttribute("RoofSlopeAngle", RoofSlopeAngle),
                    new XAttribute("SplinterFree", SplinterFree)
                );
            }

            return element;
        }
    }
}
