using System;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding 2 dimensional point data. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class PointObj : IComparable<PointObj>
    {
        /// <summary>The x value.</summary>
        public float X { get; set; }
        /// <summary>The y value.</summary>
        public float Y { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="PointObj"/> class.
        /// </summary>
        public PointObj()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PointObj"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public PointObj(float x, float y)
        {
            // The parameterless constructor leaves both coordinates at zero.
            X = x;
            Y = y;
        }
        /// <summary>
        /// Convert point data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHXV XML</returns>
        public XElement ToXml(string precision, int truncate)
        {
            // The element is named "Point", unlike the three-dimensional "Point3D".
            XElement point3DXMLobj = new XElement("Point");
            point3DXMLobj.Add(new XElement("X", Daldaren.Utilities.OutputFormat.RoundAndTruncate(X, precision, truncate)));
            point3DXMLobj.Add(new XElement("Y", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Y, precision, truncate)));

            return point3DXMLobj;
        }
        /// <summary>
        /// Compares the two point objects.
        /// </summary>
        /// <param name="compareObj">Point to compare with.</param>
        /// <returns>Comparison result number.</returns>
        public int CompareTo(PointObj compareObj)
        {
            // A null point compares as smaller, so it sorts first.
            if (compareObj == null)
            {
                return 1;
            }

            // Points order by X, then Y. For example, (3,1) comes before (3,2), and both come
            // before (4,0).
            int result = X.CompareTo(compareObj.X);
            if (result == 0)
            {
                result = Y.CompareTo(compareObj.Y);
            }

            return result;
        }
    }
}
