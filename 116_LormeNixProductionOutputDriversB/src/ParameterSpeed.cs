/*
 * Contour parameter that stores a point and a speed as strings and emits them through ToXml as a
 * ParameterSpeed element.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ParameterSpeed : ContourParameter
    {
        public string PointX {
            get;
            set;
        }

        public string PointY
        {
            get;
            set;
        }

        public string PointZ
        {
            get;
            set;
        }

        public string Speed
        {
            get;
            set;
        }

        /// <summary>
        /// Attributes are written in declaration order; a null string property makes XAttribute
        /// throw ArgumentNullException.
        /// </summary>
        public XElement ToXml()
        {
            XElement root = new XElement("ParameterSpeed");
            root.Add(new XAttribute("PointX", this.PointX));
            root.Add(new XAttribute("PointY", this.PointY));
            root.Add(new XAttribute("PointZ", this.PointZ));
            root.Add(new XAttribute("Speed", this.Speed));
            return root;
        }

    }
}
