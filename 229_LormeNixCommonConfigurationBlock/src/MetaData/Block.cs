/*
 * XML-serializable description of one configuration block kind, whose group id, name and element
 * list the settings lookups search.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Common.ConfigurationBlockComponent.MetaData
{
    [Serializable]
    public class Block
    {
        private Guid _groupId;
        private string _name;
        private string _type;
        private BlockElement[] _element;

        /// <summary>
        /// The settings class returns this value as the block type id, both when a block's name
        /// matches and when one of its elements' names matches.
        /// </summary>
        [XmlAttribute]
        public Guid GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Each element is serialized inside a wrapping "elements" XML element.
        /// </summary>
        [XmlArray("elements")]
        public BlockElement[] Elements
        {
            get { return _element; }
            set { _element = value; }
        }


    }
}
