/*
 * Serializable record of one type name, written as an XML attribute named Type.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Common
{
    [Serializable()]
    public class Dependency
    {
        [XmlAttribute]
        public string Type { get; set; }
    }
    
}
