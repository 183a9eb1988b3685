using System;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Common.ConfigurationBlockComponent.MetaData
{
    /// <summary>
    /// 	Configuration Block element
    /// </summary>
    [Serializable]
    public class BlockElement
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string BusinessComponent { get; set; }

        /// <summary>
        /// Read from an XML attribute, so the DefaultValue type has to be something an attribute
        /// value can map to.
        /// </summary>
        [XmlAttribute]
        public DefaultValue DefaultValue { get; set; }

        /// <summary>
        /// Order number for the process of inserting entities in a block. 
        /// </summary>
        [XmlAttribute]
        public int InsertOrder { get; set; }

        /// <summary>
        /// Order number for the process of merging entities to database 
        /// in a block between block library and database.
        /// </summary>
        [XmlAttribute]
        public int MergeOrder { get; set; }

        /// <summary>
        /// Order number for the process of deleting entities 
        /// from database in a block.
        /// </summary>
        [XmlAttribute]
        public int DeleteOrder { get; set; }

        /// <summary>
        /// Serialized under a "Dependencies" wrapper element.
        /// </summary>
        [XmlArray("Dependencies")]
        public Dependency[] Dependencies { get; set; }
    }
}
