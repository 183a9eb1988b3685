/*
 * Describes a drill hole with an optional countersink and writes it as a Drilling XML element
 * whose attribute set depends on the file version. ToXml only chooses between two private writers.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Drilling : Operation
    {
        public int ReferenceSide { get; set; }

        public string DrillDiam { get; set; }

        public string CountersinkDiam { get; set; }

        public string Angle { get; set; }

        public string Bevel { get; set; }

        public string LengthMeas { get; set; }

        public string CrossMeas1 { get; set; }

        public string CrossMeas2 { get; set; }

        public string HoleDepth { get; set; }

        public string CounterSinkDepth { get; set; }

        public bool SplinterFree { get; set; }

        public XElement ToXml(string fileVersion)
        {
            XElement element;

            // Only the exact string "2.1" selects the versioned form. Any other value, including
            // an empty one, selects the older form, and a null fileVersion throws.
            if (fileVersion.Equals("2.1"))
            {
                element = ToXmlWithVersion();
            }
            else
            {
                element = ToXml();
            }

            return element;
        }

        /// <summary>
        /// The older form names the positions LengthMeas, CrossMeas1 and CrossMeas2 after the
        /// reference side, and SplinterFree.ToString() writes "True" or "False".
        /// </summary>
        private XElement ToXml()
        {
            XElement element = new XElement("Drilling");
            element.Add(
                new XAttribute("ReferenceSide", ReferenceSide.ToString()),
                new XAttribute("DrillDiam", DrillDiam),
                new XAttribute("CountersinkDiam", CountersinkDiam),
                new XAttribute("Angle", Angle),
                new XAttribute("Bevel", Bevel),
                new XAttribute("LengthMeas", LengthMeas),
                new XAttribute("CrossMeas1", CrossMeas1),
                new XAttribute("CrossMeas2", CrossMeas2),
                new XAttribute("HoleDepth", HoleDepth),
                new XAttribute("CounterSinkDepth", CounterSinkDepth),
                new XAttribute("SplinterFree", SplinterFree.ToString())
            );

            return element;
        }

        /// <summary>
        /// The "2.1" form maps ReferenceSide to FrameId and the three positions to X, Y and Z. It
        /// adds a Rotation fixed at zero and a DepthUsing fixed at Value. Every string property
        /// must be non-null because XAttribute rejects null values.
        /// </summary>
        private XElement ToXmlWithVersion()
        {
            XElement element = new XElement("Drilling");
            element.Add(
                new XAttribute("FrameId", ReferenceSide.ToString()),
                new XAttribute("DrillDiam", DrillDiam),
                new XAttribute("CountersinkDiam", CountersinkDiam),
                new XAttribute("Rotation", "0.000"),
                new XAttribute("Angle", Angle),
                new XAttribute("Bevel", Bevel),
                new XAttribute("X", LengthMeas),
                new XAttribute("Y", CrossMeas1),
                new XAttribute("Z", CrossMeas2),
                new XAttribute("DepthUsing", "Value"),
                new XAttribute("HoleDepth", HoleDepth),
                new XAttribute("CounterSinkDepth", CounterSinkDepth),
                new XAttribute("SplinterFree", SplinterFree.ToString())
            );

            return element;
        }
    }
}
