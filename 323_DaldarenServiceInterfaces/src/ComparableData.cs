/*
 * Pairs a base-class name with one string value, rendered as "name - value" text or as a single
 * legacy XML element.
 */
using System;
using System.Xml;

namespace Daldaren.ServiceInterfaces
{
    public class ComparableData : BaseComparableData
    {
        public string Value { get; }

        public ComparableData(String name, string value)
            : base (name)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Name + " - " + Value;
        }

        public override void WriteLegacyXML(XmlWriter writer)
        {
            // Uses SanitizedName rather than Name as the element name; Value becomes the element's
            // text.
            writer.WriteElementString(SanitizedName, Value);
        }
    }
}
