/*
 * Pairs a brace id with a LayoutTransform under the AssemblyBracing XML type. The parameterless
 * constructor leaves the id at 0 and the transform null, and a null Transform element is omitted
 * when written.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("AssemblyBracing")]
    public class LayoutAssemblyBracing
    {
        private long _braceId;
        private LayoutTransform _transform;

        public LayoutAssemblyBracing()
        {

        }

        [XmlElement("BraceId")]
        public long BraceId
        {
            get { return _braceId; }
            set { _braceId = value; }
        }

        [XmlElement("Transform")]
        public LayoutTransform Transform
        {
            get { return _transform; }
            set { _transform = value; }
        }
    }
}
