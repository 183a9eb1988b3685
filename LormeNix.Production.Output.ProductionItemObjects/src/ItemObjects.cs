using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// A list of item objects that writes itself as XML (the trace dump of an export): one element
    /// per item, named after its kind, with one child element per value and per feature.
    /// </summary>
    public class ItemObjects
    {
        public List<ItemObject> _items = new List<ItemObject>();

        /// <summary>
        /// Lengths are written as stored (the suite's units); decimals through
        /// OutputFormat.RoundAndTruncate with the given format and decimals.
        /// </summary>
        public XElement ToXml(Units units, string rootName, string itemName, string precision, int truncate)
        {
            var root = new XElement(rootName);
            foreach (ItemObject item in _items)
            {
                XElement element = ValuesToXml(item, itemName, precision, truncate);
                element.SetAttributeValue("Type", item.GetType().Name);
                root.Add(element);
            }
            return root;
        }

        internal static XElement ValuesToXml(object value, string name, string precision, int truncate)
        {
            var element = new XElement(name);
            foreach (var property in value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(System.Xml.Serialization.XmlIgnoreAttribute), true)))
            {
                object content = property.GetValue(value);
                if (content == null)
                    continue;
                if (content is float || content is double)
                    element.Add(new XElement(property.Name, OutputFormat.RoundAndTruncate(Convert.ToDouble(content), precision, truncate)));
                else if (content is IEnumerable list && !(content is string))
                {
                    var children = new XElement(property.Name);
                    foreach (object child in list)
                        children.Add(ValuesToXml(child, child.GetType().Name, precision, truncate));
                    element.Add(children);
                }
                else
                    element.Add(new XElement(property.Name, Convert.ToString(content, CultureInfo.InvariantCulture)));
            }
            return element;
        }
    }
}
