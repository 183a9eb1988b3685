/*
 * Holds the settings of a housing operation as public properties and turns them into one Housing
 * XML element through ToXml, with one attribute per property in a fixed order. Unlike Lap or
 * SawCut, its ToXml takes no file version, so the same layout is written in every case.
 * Part.SortOperations does not read its LengthMeas, so a Housing sorts as offset 0.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Housing : Operation
    {
        public Housing() : base()
        {

        }

        public int ReferenceSide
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

        public string Length
        {
            get;
            set;
        }

        public string LengthOrientation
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

        public string Rotation
        {
            get;
            set;
        }

        public bool SplinterFree
        {
            get;
            set;
        }

        public string Width
        {
            get;
            set;
        }

        public string WidthOrientation
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute names match the property names one to one; every string property must be
        /// non-null, since XAttribute throws ArgumentNullException on a null value.
        /// </summary>
        public XElement ToXml()
        {
            XElement root = new XElement("Housing");
            root.Add(new XAttribute("ReferenceSide", this.ReferenceSide.ToString()));
            root.Add(new XAttribute("LengthMeas", this.LengthMeas));
            root.Add(new XAttribute("CrossMeas1", this.CrossMeas1));
            root.Add(new XAttribute("CrossMeas2", this.CrossMeas2));
            root.Add(new XAttribute("Length", this.Length));
            root.Add(new XAttribute("LengthOrientation", this.LengthOrientation));
            root.Add(new XAttribute("Angle", this.Angle));
            root.Add(new XAttribute("Bevel", this.Bevel));
            root.Add(new XAttribute("Rotation", this.Rotation));
            // bool.ToString writes True or False with a capital first letter.
            root.Add(new XAttribute("SplinterFree", this.SplinterFree.ToString()));
            root.Add(new XAttribute("Width", this.Width));
            root.Add(new XAttribute("WidthOrientation", this.WidthOrientation));
            return root;
        }
    }
}
