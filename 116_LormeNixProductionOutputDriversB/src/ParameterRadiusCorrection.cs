/*
 * Contour parameter pairing a point with a radius offset side and an offset distance, serialized
 * by ToXml as one ParameterRadiusCorrection element.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ParameterRadiusCorrection : ContourParameter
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

        public EnumOrientation RadiusOffset
        {
            get;
            set;
        }

        public string Offset
        {
            get;
            set;
        }

        public XElement ToXml()
        {
            XElement root = new XElement("ParameterRadiusCorrection");
            root.Add(new XAttribute("PointX", this.PointX));
            root.Add(new XAttribute("PointY", this.PointY));
            root.Add(new XAttribute("PointZ", this.PointZ));
            // The enum is written by its member name through ToString; the string properties must
            // be non-null or XAttribute throws ArgumentNullException.
            root.Add(new XAttribute("RadiusOffset", this.RadiusOffset.ToString()));
            root.Add(new XAttribute("Offset", this.Offset));
            return root;
        }

    }
}
