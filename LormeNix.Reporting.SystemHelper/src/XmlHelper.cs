using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Reading and writing of the engine's XML: elements named by the callers, values parsed by
    /// the TryParse method handed in, and values written in the invariant culture.
    /// </summary>
    public static partial class XmlHelper
    {
        public delegate bool TryParse<T>(string text, out T value);

        public static bool TryParseString(string text, out string value)
        {
            value = text;
            return true;
        }

        #region Reading XmlNode

        /// <summary>The node itself when it has the name, else its child of that name.</summary>
        private static XmlNode FindElement(XmlNode node, string name)
        {
            if (node == null)
                return null;
            if (node.Name == name)
                return node;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == name)
                    return child;
            }
            return null;
        }

        // The out form answers whether the element was found and parsed; 'required' only tells it
        // apart from the ref form, which keeps the value as it was.
        public static bool Deserialise<T>(XmlNode node, string name, TryParse<T> tryParse, out T value, bool required = true)
        {
            XmlNode element = FindElement(node, name);
            value = default(T);
            return element != null && tryParse(element.InnerText, out value);
        }

        /// <summary>Keeps the value as it was when the element is missing or does not parse; true when it was read.</summary>
        public static bool Deserialise<T>(XmlNode node, string name, TryParse<T> tryParse, ref T value)
        {
            if (!Deserialise(node, name, tryParse, out T parsed))
                return false;
            value = parsed;
            return true;
        }

        public static bool Deserialise(XmlNode node, string name, ref string value)
        {
            return Deserialise(node, name, TryParseString, ref value);
        }

        /// <summary>An empty element gives null; a value that does not parse answers false.</summary>
        public static bool DeserialiseNullable<T>(XmlNode node, string name, TryParse<T> tryParse, out T? value, bool required = true) where T : struct
        {
            value = null;
            XmlNode element = FindElement(node, name);
            if (element == null || string.IsNullOrWhiteSpace(element.InnerText))
                return element != null;
            if (!tryParse(element.InnerText, out T parsed))
                return false;
            value = parsed;
            return true;
        }

        public static void DeserialiseNullable<T>(XmlNode node, string name, TryParse<T> tryParse, ref T? value) where T : struct
        {
            if (DeserialiseNullable(node, name, tryParse, out T? parsed))
                value = parsed;
        }

        public static void DeserialiseCollection<T>(XmlNode node, string collectionName, ICollection<T> collection, string itemName, TryParse<T> tryParse)
        {
            XmlNode element = FindElement(node, collectionName);
            if (element == null)
                return;
            collection.Clear();
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child.Name == itemName && tryParse(child.InnerText, out T item))
                    collection.Add(item);
            }
        }

        public static void DeserialiseDictionary<TKey, TValue>(XmlNode node, string dictionaryName, IDictionary<TKey, TValue> dictionary,
            string keyName, TryParse<TKey> tryParseKey, string valueName, TryParse<TValue> tryParseValue)
        {
            XmlNode element = FindElement(node, dictionaryName);
            if (element == null)
                return;
            dictionary.Clear();
            foreach (XmlNode entry in element.ChildNodes)
            {
                if (Deserialise(entry, keyName, tryParseKey, out TKey key) && Deserialise(entry, valueName, tryParseValue, out TValue value))
                    dictionary[key] = value;
            }
        }

        public static XmlNode CreateXmlFragment(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        #endregion

        #region Writing

        private static string ToText(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Writes the element unless the value equals its default.</summary>
        public static void Serialise<T>(XmlWriter writer, string name, T value, T defaultValue)
        {
            if (!EqualityComparer<T>.Default.Equals(value, defaultValue) && value != null)
                writer.WriteElementString(name, ToText(value));
        }

        public static void SerialiseCollection<T>(XmlWriter writer, string collectionName, string itemName, IEnumerable<T> collection)
        {
            if (collection == null)
                return;
            writer.WriteStartElement(collectionName);
            foreach (T item in collection)
                writer.WriteElementString(itemName, ToText(item));
            writer.WriteEndElement();
        }

        public static void SerialiseDictionary<TKey, TValue>(XmlWriter writer, string dictionaryName, string keyName, string valueName, IDictionary<TKey, TValue> dictionary)
        {
            if (dictionary == null)
                return;
            writer.WriteStartElement(dictionaryName);
            foreach (var pair in dictionary)
            {
                writer.WriteStartElement("Entry");
                writer.WriteElementString(keyName, ToText(pair.Key));
                writer.WriteElementString(valueName, ToText(pair.Value));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public static void WriteGuidElement(this XmlWriter writer, string name, Guid value)
        {
            writer.WriteElementString(name, value.ToString());
        }

        public static void WriteNullableGuidElement(this XmlWriter writer, string name, Guid? value)
        {
            if (value.HasValue)
                WriteGuidElement(writer, name, value.Value);
        }

        /// <summary>Written only when there is a value, as int.TryParse reads it back.</summary>
        public static void WriteNullableIntElement(this XmlWriter writer, string name, int? value)
        {
            if (value.HasValue)
                writer.WriteElementString(name, ToText(value.Value));
        }

        /// <summary>Written only when there is a value, as bool.TryParse reads it back.</summary>
        public static void WriteNullableBoolElement(this XmlWriter writer, string name, bool? value)
        {
            if (value.HasValue)
                writer.WriteElementString(name, value.Value.ToString());
        }

        /// <summary>The dictionary as DeserialiseDictionary reads it.</summary>
        public static void WriteValueDictionary<TKey, TValue>(this XmlWriter writer, string dictionaryName, string keyName, string valueName, IDictionary<TKey, TValue> dictionary)
        {
            SerialiseDictionary(writer, dictionaryName, keyName, valueName, dictionary);
        }

        public static void WritePopulatedStringElement(this XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                writer.WriteElementString(name, value);
        }

        #endregion

        #region Reading XmlReader

        /// <summary>A reader over the XML, standing on its root element.</summary>
        public static XmlReader ReadXmlString(string xml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xml ?? string.Empty));
            reader.MoveToContent();
            return reader;
        }

        /// <summary>Moves to the document's root element; false when there is none.</summary>
        public static bool TryReadToRootElement(XmlReader reader)
        {
            try
            {
                return reader.MoveToContent() == XmlNodeType.Element;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>Reads on to the next element of the name, within the current element.</summary>
        public static bool GetNextNamedElement(this XmlReader reader, string name)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The text of the current element. The reader is left on the element's end tag (on the
        /// element itself when it is empty), so that a following Read moves to its next sibling.
        /// </summary>
        public static string ReadElementAsText(this XmlReader reader)
        {
            reader.MoveToContent();
            if (reader.IsEmptyElement)
                return string.Empty;
            StringBuilder text = new StringBuilder();
            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA || reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.SignificantWhitespace)
                    text.Append(reader.Value);
            }
            return text.ToString();
        }

        public static bool TryReadGuid(XmlReader reader, ref Guid value)
        {
            if (Guid.TryParse(ReadElementAsText(reader), out Guid parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }

        public static void SkipXmlElement(this XmlReader reader)
        {
            reader.Skip();
        }

        /// <summary>Writes the reader's current start element and its attributes.</summary>
        public static void CopyStartElement(XmlReader reader, XmlWriter writer)
        {
            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
            writer.WriteAttributes(reader, true);
            reader.MoveToElement();
        }

        #endregion

        #region Compression

        public static string CompressToBase64(string text)
        {
            using (var buffer = new MemoryStream())
            {
                using (var zip = new GZipStream(buffer, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    zip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(buffer.ToArray());
            }
        }

        public static string DecompressFromBase64(string base64)
        {
            using (var zip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        #endregion
    }
}
