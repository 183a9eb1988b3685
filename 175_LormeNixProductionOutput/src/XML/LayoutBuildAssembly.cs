/*
 * Records one assembly to build for XML output: its id, its sequence and how many to build.
 * Quantity starts at 1 in the constructor, AssemblyId and Sequence start at 0, and all three are
 * always written.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class LayoutBuildAssembly
    {
        private long _assemblyId;
        private int _sequence;
        private int _quantity;

        public LayoutBuildAssembly()
        {
            this._quantity = 1;
        }

        [XmlElement("AssemblyId")]
        public long AssemblyId
        {
            get { return _assemblyId; }
            set { _assemblyId = value; }
        }

        [XmlElement("Sequence")]
        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        [XmlElement("Quantity")]
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
    }
}
