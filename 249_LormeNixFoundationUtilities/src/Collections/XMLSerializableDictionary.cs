#region Usings

using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#endregion

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Implementation of a serializable dictionary for legacy support.
	/// </summary>
	/// <typeparam name="TKey">The type of the key used to identify items in the collection.</typeparam>
	/// <typeparam name="TValue">The type of the items in the collection.</typeparam>
	[Serializable]
	[MigratedFrom("LormeNix.Infrastructure.Utilities", "LormeNix.Infrastructure.Utilities.Collections.XMLSerializableDictionary`2", "8.3.0")]
	public class XMLSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		#region Public Methods

		/// <summary>
		/// This is reserved and it shouldn't be implemented. When overriding ReadXml and WriteXml, you can return a null reference (Nothing in Visual Basic) from this method.
		/// </summary>
		/// <returns>An <see cref="XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.)</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> stream from which the object is deserialized.</param>
		public void ReadXml(XmlReader reader)
		{
			// Reading replaces the whole content rather than merging into it.
			Clear();

			// The entries are written as a serialized List<Entry> inside the dictionary's own
			// element, so reading and writing must use the same list type.
			XmlSerializer entrySerializer = new XmlSerializer(typeof(List<Entry>));

			// move past container
			reader.Read();

			var entries = (List<Entry>)entrySerializer.Deserialize(reader);

			foreach (Entry entry in entries)
			{
				// A duplicate key in the XML throws from Add, and the entries read before it stay
				// in the dictionary.
				Add(entry.Key, entry.Value);
			}

			// Consumes the wrapper's end tag so the reader is left positioned after this object,
			// as IXmlSerializable requires.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> stream to which the object is serialized.</param>
		public void WriteXml(XmlWriter writer)
		{
			// Pairs are copied into Entry structs because the XmlSerializer cannot serialize a
			// Dictionary directly.
			List<Entry> entries = new List<Entry>(Count);

			foreach (KeyValuePair<TKey, TValue> dictionaryEntry in this)
			{
				entries.Add(new Entry(dictionaryEntry.Key, dictionaryEntry.Value));
			}

			XmlSerializer entrySerializer = new XmlSerializer(entries.GetType());
			entrySerializer.Serialize(writer, entries);
		}

		#endregion

		#region Entry

		/// <summary>
		/// A key and value pair structure for the serializer.
		/// </summary>
		[XmlType("Entry")]
		public struct Entry
		{
			#region Properties

			/// <summary>
			/// The key.
			/// </summary>
			[XmlElement("Key")]
			public TKey Key
			{
				get; set;
			}

			/// <summary>
			/// The value.
			/// </summary>
			[XmlElement("Value")]
			public TValue Value
			{
				get; set;
			}

			#endregion

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="Entry"/> structure with a key and value.
			/// </summary>
			/// <param name="key">The key of the entry.</param>
			/// <param name="value">The value of the entry.</param>
			public Entry(TKey key, TValue value) : this()
			{
				Key = key;
				Value = value;
			}

			#endregion
		}

		#endregion
	}
}
