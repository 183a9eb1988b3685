// Stand-in for DevExpress.Utils.Serializing.XtraSerializer (DevExpress.Utils.v22.1): writes and reads an object's public settings as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Serializing
{
    public class XtraSerializer
    {
        /// <summary>Writes the public read-write properties of simple types.</summary>
        public void SerializeObject(object obj, System.IO.Stream stream, string appName)
        {
            var root = new System.Xml.Linq.XElement(appName ?? "Settings");
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
            {
                if (!property.IsReadOnly && property.Converter.CanConvertTo(typeof(string)) && property.Converter.CanConvertFrom(typeof(string)))
                    root.Add(new System.Xml.Linq.XElement("Property", new System.Xml.Linq.XAttribute("Name", property.Name), property.Converter.ConvertToInvariantString(property.GetValue(obj))));
            }
            root.Save(stream);
        }

        /// <summary>Sets the properties written by SerializeObject.</summary>
        public void DeserializeObject(object obj, System.IO.Stream stream, string appName)
        {
            var root = System.Xml.Linq.XElement.Load(stream);
            var properties = TypeDescriptor.GetProperties(obj);
            foreach (var element in root.Elements("Property"))
            {
                PropertyDescriptor property = properties.Find((string)element.Attribute("Name"), false);
                property?.SetValue(obj, property.Converter.ConvertFromInvariantString(element.Value));
            }
        }
    }
}
