/*
 * Collects LayoutCutFeature and LayoutCutVNotch items for XML under the Features type. Both lists
 * start empty, and each has a companion Specified property that XmlSerializer reads, so an empty
 * list's array element is left out entirely. Setting either list to null makes its Specified
 * getter throw, because Any rejects a null source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("Features")]
    public class LayoutFeatures
    {
        private List<LayoutCutFeature> _cutFeatures;
        private List<LayoutCutVNotch> _cutVNotches;

        public LayoutFeatures()
        {
            _cutFeatures = new List<LayoutCutFeature>();
            _cutVNotches = new List<LayoutCutVNotch>();
        }

        [XmlArray("CutFeatures")]
        public List<LayoutCutFeature> CutFeatures
        {
            get { return _cutFeatures; }
            set { _cutFeatures = value; }
        }

        [XmlIgnore]
        public bool CutFeaturesSpecified => _cutFeatures.Any();

        [XmlArray("CutVNotches")]
        public List<LayoutCutVNotch> CutVNotches
        {
            get { return _cutVNotches; }
            set { _cutVNotches = value; }
        }

        [XmlIgnore]
        public bool CutVNotchesSpecified => _cutVNotches.Any();
    }
}
