/*
 * Holds one key/value pair that XmlSerializer writes as an element, the key in its Key attribute
 * and the value as its text.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class LayoutCustomAttribute
    {
        private string _key;
        private string _value;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances when
        /// deserializing.
        /// </summary>
        public LayoutCustomAttribute()
        {
        }

        public LayoutCustomAttribute(string key, string value)
        {
            _key = key;
            _value = value;
        }

        [XmlAttribute(AttributeName = "Key")]
        public string Key{ get { return _key; } set { _key = value; } }

        [XmlText]
        public string Value { get { return _value; } set { _value = value; } }
    }
}
