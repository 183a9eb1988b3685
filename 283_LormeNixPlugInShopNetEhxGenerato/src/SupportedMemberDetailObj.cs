using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding details on a supported member contact. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class SupportedMemberDetailObj : IComparable<SupportedMemberDetailObj>
    {
        /// <summary>The contact points.</summary>
        public List<Point3DObj> ContactPoints { get; set; }
        /// <summary>The supported member name.</summary>
        public string SupportedMemberName { get; set; }
        /// <summary>The min x point.</summary>
        public float StartX { get; set; }
        /// <summary>The min y point.</summary>
        public float StartY { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedMemberDetailObj"/> class.
        /// </summary>
        public SupportedMemberDetailObj()
        {
            // StartX and StartY begin at MaxValue so that the first real coordinate sets the
            // minimum. A detail that never receives one sorts after all others.
            ContactPoints = new List<Point3DObj>();
            StartX = float.MaxValue;
            StartY = float.MaxValue;
        }
        /// <summary>
        /// Convert supported member detail data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHX XML</returns>
        public XElement ToXml(string precision, int truncate)
        {
            // Output holds the member name and then the contact points.
            XElement supportedMemberDetailXMLobj = new XElement("SupportedMember");
            supportedMemberDetailXMLobj.Add(new XElement("MemberName", SupportedMemberName));
            // Contact points are written in insertion order, without sorting. An empty list writes
            // only the name.
            foreach(Point3DObj currContactPoint in ContactPoints)
            {
                supportedMemberDetailXMLobj.Add(currContactPoint.ToXml(precision, truncate));
            }

            return supportedMemberDetailXMLobj;
        }
        /// <summary>
        /// Compares the two supported member detail objects.
        /// </summary>
        /// <param name="compareObj">Supported member detail object to compare with.</param>
        /// <returns>Comparison result number.</returns>
        public int CompareTo(SupportedMemberDetailObj compareObj)
        {
            // A null detail compares as smaller, so it sorts first.
            if (compareObj == null)
            {
                return 1;
            }

            // Details order by StartX, then StartY. For example, (0,10) comes before (5,0), and
            // (5,0) before (5,2).
            int result = StartX.CompareTo(compareObj.StartX);
            if (result == 0)
            {
                result = StartY.CompareTo(compareObj.StartY);
            }

            return result;
        }
    }
}
