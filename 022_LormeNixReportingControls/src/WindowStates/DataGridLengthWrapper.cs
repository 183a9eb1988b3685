/*
 * Wraps a WPF DataGridLength so it can be stored as a setting value through XmlSerializer. The
 * ISerializableSettingValue side exposes the struct and its type for the settings code, and
 * ReadXml and WriteXml turn it into a Value element holding the double, followed by a UnitType
 * element holding the enum. WriteXml emits only these two children, while ReadXml also consumes
 * the surrounding element, so both methods must keep the same element names and order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.Controls.WindowStates
{
	[XmlRoot("DataGridLength")]
	public class DataGridLengthWrapper : ISerializableSettingValue, IXmlSerializable
	{
		private DataGridLength _originalvalue;

		public object OriginalValue
		{
			get { return _originalvalue; }
			// Unboxing cast: any value that is not a boxed DataGridLength, null included, makes
			// this setter throw.
			set { _originalvalue = (DataGridLength)value; }
		}
		public Type OriginalType
		{
			get { return typeof(DataGridLength); }
		}
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		public void ReadXml(System.Xml.XmlReader reader)
		{
			// Steps past the wrapper's own start element, and the final ReadEndElement closes it,
			// so the reader ends just after the wrapper.
			reader.Read();
			reader.ReadStartElement("Value");
			// The double was written by its own XmlSerializer, so it sits in its own element
			// nested inside Value.
			double value = (double)new XmlSerializer(typeof(Double)).Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("UnitType");
			DataGridLengthUnitType unitType = (DataGridLengthUnitType)new XmlSerializer(typeof(DataGridLengthUnitType)).Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
			// The struct is built only after both parts are read, e.g. Value 2 with UnitType Star
			// gives new DataGridLength(2, DataGridLengthUnitType.Star).
			_originalvalue = new DataGridLength(value, unitType);
		}
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Value");
			new XmlSerializer(typeof(double)).Serialize(writer, _originalvalue.Value);
			writer.WriteEndElement();
			writer.WriteStartElement("UnitType");
			new XmlSerializer(typeof(DataGridLengthUnitType)).Serialize(writer, _originalvalue.UnitType);
			writer.WriteEndElement();
		}
		public DataGridLengthWrapper(DataGridLength original)
		{
			_originalvalue = original;
		}
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create the wrapper before calling
		/// ReadXml.
		/// </summary>
		public DataGridLengthWrapper()
		{
		}
	}
}
