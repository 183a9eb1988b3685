/*
 * Turns a valley rafter birdsmouth, held as an integer reference side plus ten string properties,
 * into an XElement named ValleyRafterBirdsMouth. The public ToXml picks one of two private
 * builders from the file version string. One builder copies each property to an attribute of the
 * same name. The other renames several attributes, derives Position from RidgeOrientation, and
 * adds a fixed depth type and infinite-width flags. Both builders read all eleven properties.
 */
using System;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ValleyRafterBirdsMouth : Operation
    {
        public ValleyRafterBirdsMouth() { }


        public int ReferenceSide { get; set; }
        public string RidgeOrientation { get; set; }
        public string Bevel { get; set; }
        public string AngleLeft { get; set; }
        public string AngleRight { get; set; }
        public string LengthMeas { get; set; }
        public string CrossMeas { get; set; }
        public string HipHeight { get; set; }
        public string BirdsmouthDepthPlumb { get; set; }
        public string PurlinWidthLeft { get; set; }
        public string PurlinWidthRight { get; set; }

        public XElement ToXml(string fileVersion)
        {
            // Only the exact, case-sensitive string "2.1" selects the versioned layout; "2.10",
            // "2.1 " or an empty string fall to the legacy one, and a null version throws because
            // Equals is called on it.
            if (fileVersion.Equals("2.1"))
            {
                return ToXmlWithVersion();
            }
            else
            {
                return ToXml();
            }
        }

        private XElement ToXml()
        {
            XElement element = new XElement("ValleyRafterBirdsMouth");
            // XAttribute rejects null values, so any string property left null makes this builder
            // throw ArgumentNullException.
            element.Add(new XAttribute("ReferenceSide", ReferenceSide.ToString()));
            element.Add(new XAttribute("RidgeOrientation", RidgeOrientation));
            element.Add(new XAttribute("Bevel", Bevel));
            element.Add(new XAttribute("AngleLeft", AngleLeft));
            element.Add(new XAttribute("AngleRight", AngleRight));
            element.Add(new XAttribute("LengthMeas", LengthMeas));
            element.Add(new XAttribute("CrossMeas", CrossMeas));
            element.Add(new XAttribute("HipHeight", HipHeight));
            element.Add(new XAttribute("BirdsmouthDepthPlumb", BirdsmouthDepthPlumb));
            element.Add(new XAttribute("PurlinWidthLeft", PurlinWidthLeft));
            element.Add(new XAttribute("PurlinWidthRight", PurlinWidthRight));
            return element;
        }

        private XElement ToXmlWithVersion()
        {
            XElement element = new XElement("ValleyRafterBirdsMouth");
            element.Add(new XAttribute("FrameId", ReferenceSide.ToString()));
            // Case-sensitive mapping: "Left" gives Start, while "Right", "Center", "left" or any
            // other text gives End; a null RidgeOrientation throws here.
            element.Add(new XAttribute("Position", RidgeOrientation.Equals("Left") ? "Start" : "End"));
            element.Add(new XAttribute("Bevel", Bevel));
            element.Add(new XAttribute("AngleLeft", AngleLeft));
            element.Add(new XAttribute("AngleRight", AngleRight));
            element.Add(new XAttribute("X", LengthMeas));
            element.Add(new XAttribute("Y", CrossMeas));
            element.Add(new XAttribute("HipHeight", HipHeight));
            // The depth type is fixed, so BirdsmouthDepthPlumb is always written as a plumb depth
            // measured from the top side.
            element.Add(new XAttribute("BirdsmouthDepthType", "PlumbFromTopSide"));
            element.Add(new XAttribute("BirdsmouthDepthValue", BirdsmouthDepthPlumb));
            element.Add(new XAttribute("PurlinWidthLeft", PurlinWidthLeft));
            element.Add(new XAttribute("PurlinWidthLeftInfinite", "True"));
            element.Add(new XAttribute("PurlinWidthRight", PurlinWidthRight));
            element.Add(new XAttribute("PurlinWidthRightInfinite", "True"));
            return element;
        }
    }
}
