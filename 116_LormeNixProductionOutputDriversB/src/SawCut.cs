/*
 * Holds a saw cut's side, orientation, angle, bevel and position, and writes it as a SawCut
 * element whose attribute names depend on the file version. For exactly 2.1 the same values are
 * remapped onto frame, rotation and X/Y/Z names with a Version marker; any other version uses the
 * property names. Part.SortOperations also reads LengthMeas, Bevel and Angle as numbers and
 * Orientation as a tie-break, so those strings must parse as floats.
 */
using System;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class SawCut : Operation
    {
        public SawCut() : base()
        {
            // New saw cuts default to reference side 3 unless the caller sets another value.
            this.ReferenceSide = 3;
        }

        public int ReferenceSide
        {
            get;
            set;
        }

        public EnumOrientation Orientation
        {
            get;
            set;
        }

        public string Angle
        {
            get;
            set;
        }

        public string Bevel
        {
            get;
            set;
        }

        public string LengthMeas
        {
            get;
            set;
        }

        public string CrossMeas1
        {
            get;
            set;
        }

        public string CrossMeas2
        {
            get;
            set;
        }

        public XElement ToXml(string fileVersion)
        {
            XElement root = new XElement("SawCut");
            if (!fileVersion.Equals("2.1"))
            {
                root.Add(new XAttribute("ReferenceSide", this.ReferenceSide.ToString()));
                root.Add(new XAttribute("Orientation", this.Orientation.ToString()));
                root.Add(new XAttribute("Angle", this.Angle));
                root.Add(new XAttribute("Bevel", this.Bevel));
                root.Add(new XAttribute("LengthMeas", this.LengthMeas));
                root.Add(new XAttribute("CrossMeas1", this.CrossMeas1));
                root.Add(new XAttribute("CrossMeas2", this.CrossMeas2));
            }
            else
            {
                // Mapping for 2.1: ReferenceSide to FrameId, the Orientation name to Description,
                // Angle to RotationZ, Bevel to RotationY, and LengthMeas, CrossMeas1, CrossMeas2
                // to X, Y, Z; RotationX is always 0.000.
                root.Add(new XAttribute("FrameId", this.ReferenceSide.ToString()));
                root.Add(new XAttribute("Description", this.Orientation.ToString()));
                root.Add(new XAttribute("RotationX", "0.000"));
                root.Add(new XAttribute("RotationZ", this.Angle));
                root.Add(new XAttribute("RotationY", this.Bevel));
                root.Add(new XAttribute("X", this.LengthMeas));
                root.Add(new XAttribute("Y", this.CrossMeas1));
                root.Add(new XAttribute("Z", this.CrossMeas2));
                root.Add(new XAttribute("Version", "2.1"));
            }
            return root;
        }

    }
}
