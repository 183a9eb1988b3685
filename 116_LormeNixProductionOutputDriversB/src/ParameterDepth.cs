/*
 * Contour parameter that records a point and a depth as strings and writes them, via ToXml, as a
 * ParameterDepth element with PointX, PointY, PointZ and Depth attributes in that order.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ParameterDepth : ContourParameter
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

        public string Depth
        {
            get;
            set;
        }

        /// <summary>
        /// Each property must be non-null, as XAttribute rejects a null value.
        /// </summary>
        public XElement ToXml()
        {
           XElement root = new XElement("ParameterDepth");
            root.Add(new XAttribute("PointX", this.PointX));
            root.Add(new XAttribute("PointY", this.PointY));
            root.Add(new XAttribute("PointZ", this.PointZ));
            root.Add(new XAttribute("Depth", this.Depth));
            return root;
        }

    }
}
