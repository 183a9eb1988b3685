/*
 * Wraps a WPF GridLength for XML settings storage in the same way as the DataGridLength wrapper,
 * but the unit element is named GridUnitType. OriginalValue hands the struct to the settings code.
 * WriteXml writes the number and the unit in that order, and ReadXml must read them back in the
 * same order and then close the enclosing element.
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
	[XmlRoot("GridLength")]
	public class GridLengthWrapper : ISerializableSettingValue, IXmlSerializable
	{
		private GridLength _originalvalue;

		public object OriginalValue
		{
			get { return _originalvalue; }
			// Unboxes the incoming object, so only a boxed GridLength is accepted, and null
			// throws.
			set { _originalvalue = (GridLength)value; }
		}
		public Type OriginalType
		{
			get { return typeof(GridLength); }
		}
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		public void ReadXml(System.Xml.XmlReader reader)
		{
			// Moves past the enclosing element's start tag; the ReadEndElement after the unit
			// closes that element again.
			reader.Read();
			reader.ReadStartElement("Value");
			double value = (double)new XmlSerializer(typeof(Double)).Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("GridUnitType");
			GridUnitType unitType = (GridUnitType)new XmlSerializer(typeof(GridUnitType)).Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
			// For example, Value 1 and GridUnitType Auto rebuild GridLength.Auto's unit and value.
			_originalvalue = new GridLength(value, unitType);
		}
		public void WriteXml(System.Xml.XmlWriter writer)
		{
            writer.WriteStartElement("Value");
            new XmlSerializer(typeof(double)).Serialize(writer, _originalvalue.Value);
            writer.WriteEndElement();
            writer.WriteStartElement("GridUnitType");
            // The enum is written through its own XmlSerializer as its name inside GridUnitType.
            new XmlSerializer(typeof(GridUnitType)).Serialize(writer, _originalvalue.GridUnitType);
            writer.WriteEndElement();		
		}
		public GridLengthWrapper(GridLength original)
		{
			_originalvalue = original;
		}
		/// <summary>
		/// Required by XmlSerializer, which creates the instance and then fills it through ReadXml.
		/// </summary>
		public GridLengthWrapper()
		{
		}
	}
}
