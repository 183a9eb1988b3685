using System;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding point data. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class Point3DObj : IComparable<Point3DObj>
    {
        /// <summary>The x value.</summary>
        public float X { get; set; }
        /// <summary>The y value.</summary>
        public float Y { get; set; }
        /// <summary>The z value.</summary>
        public float Z { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="Point3DObj"/> class.
        /// </summary>
        public Point3DObj()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Point3DObj"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public Point3DObj(float x, float y, float z)
        {
            // The parameterless constructor leaves all three coordinates at zero.
            X = x;
            Y = y;
            Z = z;
        }
        /// <summary>
        /// Convert point data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHXV XML</returns>
        public XElement ToXml(string precision, int truncate)
        {
            XElement point3DXMLobj = new XElement("Point3D");
            point3DXMLobj.Add(new XElement("X", Daldaren.Utilities.OutputFormat.RoundAndTruncate(X, precision, truncate)));
            point3DXMLobj.Add(new XElement("Y", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Y, precision, truncate)));
            point3DXMLobj.Add(new XElement("Z", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Z, precision, truncate)));

            return point3DXMLobj;
        }
        /// <summary>
        /// Compares the two point3D objects.
        /// </summary>
        /// <param name="compareObj">Point3D to compare with.</param>
        /// <returns>Comparison result number.</returns>
        public int CompareTo(Point3DObj compareObj)
        {
            // A null point compares as smaller, so it sorts first.
            if (compareObj == null)
            {
                return 1;
            }

            // Points order by X, then Y, then Z. For example, (1,5,0) comes before (2,0,0), and
            // (1,2,3) comes before (1,2,4).
            int result = X.CompareTo(compareObj.X);
            if (result == 0)
            {
                result = Y.CompareTo(compareObj.Y);
                if (result == 0)
                {
                    result = Z.CompareTo(compareObj.Z);
                }
            }

            return result;
        }
    }
}
