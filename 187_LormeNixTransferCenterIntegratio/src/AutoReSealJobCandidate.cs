/*
 * Carries the truss items that XmlSerializer writes as an array of Truss elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.Integration
{
    public sealed class AutoReSealJobCandidate
    {

        [XmlArray]
        [XmlArrayItem("Truss")]
        public List<TrussItem> Trusses { get { return _trusses; } }
        private List<TrussItem> _trusses = new List<TrussItem>();

    }
}
