/*
 * Defines the stored form of watched property values. It has a string-keyed dictionary of
 * PropertyValue that writes each entry as an item element holding key, assembly-qualified type
 * name and value. It also has a PropertyValue that holds one named value, raises PropertyChanged
 * when it changes, and can refuse updates while a linked window is loaded but not in its normal
 * state. Each value is serialized with an XmlSerializer made for its runtime type, and reading
 * resolves that type again from the stored name.
 */
namespace LormeNix.Reporting.Controls.WindowStates
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Xml.Schema;

	[XmlRoot("dictionary")]
	public class SerializablePropertyValueDictionary : Dictionary<string, PropertyValue>, IXmlSerializable
	{
		public SerializablePropertyValueDictionary()
		{
		}

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		public void ReadXml(System.Xml.XmlReader reader)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(String));
			XmlSerializer valueSerializer;

			// IsEmptyElement must be read before Read moves off the element; an empty dictionary
			// element has no end tag, so that single Read is all that is consumed.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();

			if (wasEmpty)
				return;

			// Loops until the dictionary's closing tag; the MoveToContent at the bottom skips
			// whitespace so this test sees the next item or the end.
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				reader.ReadStartElement("item");

				reader.ReadStartElement("key");
				String key = (String)keySerializer.Deserialize(reader);
				reader.ReadEndElement();

				reader.ReadStartElement("type");
				String valueType = (String)keySerializer.Deserialize(reader);
				// The stored name is passed through FixupAssemblyQualifiedTypeName before lookup;
				// if Type.GetType then yields null, the XmlSerializer constructor below throws.
				valueType = LormeNix.Reporting.Resources.SIReportingHelper.FixupAssemblyQualifiedTypeName(valueType);
				Type typeOfValue = Type.GetType(valueType);
				reader.ReadEndElement();

				reader.ReadStartElement("value");
				valueSerializer = new XmlSerializer(typeOfValue);
				object value = valueSerializer.Deserialize(reader);
				reader.ReadEndElement();

				// Entries read back carry no filter window; Add throws on a key that appears
				// twice.
				this.Add(key, new PropertyValue(key, value, null));

				reader.ReadEndElement();

				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(String));
			XmlSerializer valueSerializer;

			foreach (string key in this.Keys)
			{
				writer.WriteStartElement("item");

				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();

				PropertyValue pv = this[key];
				writer.WriteStartElement("type");
				// Writing the runtime type lets ReadXml rebuild a matching serializer; Value must
				// be non-null here because its type is taken from it.
				keySerializer.Serialize(writer, pv.Value.GetType().AssemblyQualifiedName);
				writer.WriteEndElement();

				writer.WriteStartElement("value");
				valueSerializer = new XmlSerializer(pv.Value.GetType());
				valueSerializer.Serialize(writer, pv.Value);
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}
	}

	public class PropertyValue : INotifyPropertyChanged
	{
		private string _name;
		private object _value;
		private Type _valueType;
		/// <summary>
		/// When set, Value changes are accepted only while this window is in normal state; when
		/// null, every change is accepted.
		/// </summary>
		private Window _filterWindow;

		public string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get { return _value; }
			set
			{
				// Equal values are ignored, so PropertyChanged fires only on a real change.
				if (!object.Equals(_value, value))
				{
					bool doit;
					if (_filterWindow != null && _filterWindow.IsLoaded)
					{
						// it is a filter window, only save values if window is in normal state.
						doit = (_filterWindow.WindowState == WindowState.Normal);
					}
					else
					{
						doit = true;
					}
					// A refused update keeps the old value and raises nothing, so the stored size
					// or position stays at its last normal-state value.
					if (doit)
					{
						_value = value;
						OnPropertyChanged("Value");
					}
				}
			}
		}

		public Type ValueType
		{
			get { return _valueType; }
		}

        public PropertyValue(string name, object value, Window filterWindow)
		{
			_name = name;
			_value = value;
			// ValueType is fixed from the first value, which therefore must not be null; later
			// assignments do not change it.
			_valueType = value.GetType();
			_filterWindow = filterWindow;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
