using System;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding part feature data. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class PartFeatureObj : IComparable<PartFeatureObj>
    {
        /// <summary>The feature offset.</summary>
        public float FeatureOffset { get; set; }
        /// <summary>The feature description.</summary>
        public string FeatureDescription { get; set; }
        /// <summary>The feature text.</summary>
        public string FeatureText { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="PartFeatureObj"/> class.
        /// </summary>
        public PartFeatureObj()
        {

        }
        /// <summary>
        /// Convert part feature data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHX XML</returns>
        public XElement ToXml(string precision, int truncate)
        {
            // Each feature is written as Offset, then Description, then FeatureText, in that
            // order.
            XElement partFeatureXMLobj = new XElement("Feature");
            partFeatureXMLobj.Add(new XElement("Offset", Daldaren.Utilities.OutputFormat.RoundAndTruncate(FeatureOffset, precision, truncate)));
            partFeatureXMLobj.Add(new XElement("Description", FeatureDescription));
            partFeatureXMLobj.Add(new XElement("FeatureText", FeatureText));

            return partFeatureXMLobj;
        }
        /// <summary>
        /// Compares the two part feature objects.
        /// </summary>
        /// <param name="compareFeature">Part feature to compare with.</param>
        /// <returns>Comparison result number.</returns>
        public int CompareTo(PartFeatureObj compareFeature)
        {
            // A null feature compares as smaller, so it sorts ahead of real features.
            if (compareFeature == null)
            {
                return 1;
            }

            // Features order by offset alone. Two features with the same offset compare equal, and
            // their order after a sort is not fixed.
            return FeatureOffset.CompareTo(compareFeature.FeatureOffset);
        }
    }
}
