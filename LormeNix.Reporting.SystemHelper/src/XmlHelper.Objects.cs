using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// The XML of the reporting business entities (part 093): values written whatever they are,
    /// objects and collections of objects written and read by the methods handed in, and the
    /// errors of a record that does not read back.
    /// </summary>
    public static partial class XmlHelper
    {
        /// <summary>Reads one object from its element.</summary>
        public delegate T ReadFromXml<T>(XmlNode node);

        /// <summary>Writes the element whenever there is a value.</summary>
        public static void Serialise<T>(XmlWriter writer, string name, T value)
        {
            if (value != null)
                writer.WriteElementString(name, ToText(value));
        }

        public static void DeserialiseCollection(XmlNode node, string collectionName, ICollection<string> collection, string itemName)
        {
            DeserialiseCollection(node, collectionName, collection, itemName, TryParseString);
        }

        /// <summary>Writes the object through writeToXml, which writes its own element; nothing for null.</summary>
        public static void SerialiseObjectAsXml<T>(XmlWriter writer, T value, Action<XmlWriter, T> writeToXml)
        {
            if (value != null)
                writeToXml(writer, value);
        }

        /// <summary>
        /// Writes the collection element with one item element per object, which holds what
        /// writeToXml writes for it; nothing for a null collection.
        /// </summary>
        public static void SerialiseObjectsAsXml<T>(XmlWriter writer, string collectionName, string itemName, IEnumerable<T> collection, Action<XmlWriter, T> writeToXml)
        {
            if (collection == null)
                return;
            writer.WriteStartElement(collectionName);
            foreach (T item in collection)
            {
                writer.WriteStartElement(itemName);
                writeToXml(writer, item);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads what SerialiseObjectsAsXml wrote into the collection: readFromXml is given the
        /// element inside each item element; objects it does not know (null) are left out.
        /// </summary>
        public static void DeserialiseObjectCollection<T>(XmlNode node, string collectionName, ICollection<T> collection, string itemName, ReadFromXml<T> readFromXml)
        {
            XmlNode element = FindElement(node, collectionName);
            if (element == null)
                return;
            collection.Clear();
            foreach (XmlNode item in element.ChildNodes)
            {
                XmlNode content = item.Name == itemName ? FirstElement(item) : null;
                T value = content == null ? default(T) : readFromXml(content);
                if (value != null)
                    collection.Add(value);
            }
        }

        private static XmlNode FirstElement(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                    return child;
            }
            return null;
        }

        /// <summary>A record that does not read back: the message under the key (or the key itself), formatted with the arguments.</summary>
        public static void RaiseDeserialisationError(Func<string, string> getResourceString, string messageKey, params object[] args)
        {
            string message = getResourceString(messageKey) ?? messageKey;
            throw new SerializationException(args.Length == 0 ? message : string.Format(CultureInfo.CurrentCulture, message, args));
        }

        /// <summary>The text of the current element read as a bool.</summary>
        public static bool TryReadBool(XmlReader reader, out bool value)
        {
            return bool.TryParse(ReadElementAsText(reader).Trim(), out value);
        }

        /// <summary>Reads on to the next element; false when there is none.</summary>
        public static bool SkipToNextElement(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the current elements of both readers, names, attributes and content; each
        /// reader is left on its element's end (on the element when it is empty).
        /// </summary>
        public static bool AreElementsEqual(XmlReader lhs, XmlReader rhs)
        {
            return XNode.DeepEquals(ReadCurrentElement(lhs), ReadCurrentElement(rhs));
        }

        private static XElement ReadCurrentElement(XmlReader reader)
        {
            using (XmlReader subtree = reader.ReadSubtree())
                return XElement.Load(subtree);
        }
    }
}
