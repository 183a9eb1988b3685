/*
 * Contour parameter giving a point plus an angle and a bevel, all kept as strings and written by
 * ToXml as one ParameterWorkPlane element.
 */
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ParameterWorkPlane : ContourParameter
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

        /// <summary>
        /// Values pass through unchanged as text, so their number format is whatever the caller
        /// stored; none may be null.
        /// </summary>
        public XElement ToXml()
        {
            XElement root = new XElement("ParameterWorkPlane");
            root.Add(new XAttribute("PointX", this.PointX));
            root.Add(new XAttribute("PointY", this.PointY));
            root.Add(new XAttribute("PointZ", this.PointZ));
            root.Add(new XAttribute("Angle", this.Angle));
            root.Add(new XAttribute("Bevel", this.Bevel));
            return root;
        }

    }
}
