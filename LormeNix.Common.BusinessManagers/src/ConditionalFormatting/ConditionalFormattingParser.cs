using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.BusinessManagers.ConditionalFormatting
{
    /// <summary>
    /// The reader and writer of a grid's conditional formats (a calendar stores its set as XML),
    /// which the program resolves through Unity.
    /// </summary>
    public interface IConditionalFormattingParser
    {
        ConditionalFormattingSet ParseXmlToConditionalFormattingSet(string xml);

        string ParseConditionalFormattingSetToXml(ConditionalFormattingSet conditionalFormattingSet);

        /// <summary>
        /// Puts the packets and properties that the XML holds into the set, in place.
        /// </summary>
        void ResetConditionalFormattingSet(ConditionalFormattingSet conditionalFormattingSet, string xml);
    }

    /// <summary>
    /// A set is written as a ConditionalFormattingSet element: one BusinessProperty element per
    /// available property, in order (a packet's ConditionalFormattingId is the position of the
    /// property it formats), then each packet's Formatting element with its FormattingFilter rows.
    /// </summary>
    public sealed class ConditionalFormattingParser : IConditionalFormattingParser
    {
        private const string SetElement = "ConditionalFormattingSet";
        private const string PropertyElement = "BusinessProperty";
        private const string PacketElement = "Formatting";
        private const string FilterElement = "FormattingFilter";

        public string ParseConditionalFormattingSetToXml(ConditionalFormattingSet conditionalFormattingSet)
        {
            var xml = new StringBuilder("<" + SetElement + ">");
            foreach (BusinessPropertyMetadata property in conditionalFormattingSet.AvailableBusinessProperties)
            {
                xml.Append($"<{PropertyElement} BusinessObjectId=\"{property.BusinessObjectMetadataId}\" BusinessPropertyId=\"{property.Id}\" DynamicId=\"{XmlText(property.DynamicId)}\" DynamicDataBusinessObjectType=\"{property.DynamicDataBusinessObjectType}\" />");
            }
            foreach (ConditionalFormattingPacket packet in conditionalFormattingSet.AllPackets)
            {
                xml.Append(packet.ToXml());
            }
            return xml.Append("</" + SetElement + ">").ToString();
        }

        public ConditionalFormattingSet ParseXmlToConditionalFormattingSet(string xml)
        {
            Read(xml, out List<BusinessPropertyMetadata> properties, out List<ConditionalFormattingPacket> packets);
            return new ConditionalFormattingSet(properties, packets);
        }

        public void ResetConditionalFormattingSet(ConditionalFormattingSet conditionalFormattingSet, string xml)
        {
            conditionalFormattingSet.Reset(ParseXmlToConditionalFormattingSet(xml));
        }

        /// <summary>
        /// Empty or blank XML is an empty set. A property whose business object is not loaded drops
        /// out, and the packets that format it lose their property (a null id).
        /// </summary>
        private static void Read(string xml, out List<BusinessPropertyMetadata> properties, out List<ConditionalFormattingPacket> packets)
        {
            properties = new List<BusinessPropertyMetadata>();
            packets = new List<ConditionalFormattingPacket>();
            if (string.IsNullOrWhiteSpace(xml))
            {
                return;
            }

            var document = new XmlDocument();
            document.LoadXml(xml);
            var positions = new Dictionary<int, int>();
            int storedPosition = 0;
            foreach (XmlElement element in document.DocumentElement.SelectNodes(PropertyElement))
            {
                BusinessPropertyMetadata property = FindProperty(element);
                if (property != null)
                {
                    positions[storedPosition] = properties.Count;
                    property.ConditionalFormattingId = properties.Count;
                    properties.Add(property);
                }
                storedPosition++;
            }

            foreach (XmlElement element in document.DocumentElement.SelectNodes(PacketElement))
            {
                var filters = new ObservableCollection<IConditionFilter>();
                foreach (XmlElement filterElement in element.SelectNodes(FilterElement))
                {
                    filters.Add(ConditionFilter.CreateFromXml(filterElement));
                }

                int? id = null;
                if (int.TryParse(element.GetAttribute("ConditionalFormattingId"), out int stored) && positions.TryGetValue(stored, out int position))
                {
                    id = position;
                }

                var type = (ConditionalFormattingType)Enum.Parse(typeof(ConditionalFormattingType), element.GetAttribute("FormattingType"));
                bool.TryParse(element.GetAttribute("ApplyFormattingToEntireControl"), out bool applyToEntireControl);
                packets.Add(new ConditionalFormattingPacket(type, element.GetAttribute("FormattingValue"), filters, properties.ToList(), applyToEntireControl, id));
            }
        }

        /// <summary>
        /// The loaded property with the element's ids; several dynamic properties may share an id
        /// and dynamic id, and then the dynamic data type tells them apart.
        /// </summary>
        private static BusinessPropertyMetadata FindProperty(XmlElement element)
        {
            if (!(LormeNix.Common.BusinessEntities.Metadata.Instance.Lookup(new Guid(element.GetAttribute("BusinessObjectId"))) is BusinessObjectMetadata businessObject))
            {
                return null;
            }

            var propertyId = new Guid(element.GetAttribute("BusinessPropertyId"));
            string dynamicId = element.GetAttribute("DynamicId");
            List<BusinessPropertyMetadata> candidates = businessObject.Properties
                .Where(property => property.Id == propertyId && (property.DynamicId ?? string.Empty) == dynamicId).ToList();
            if (candidates.Count > 1)
            {
                string dynamicType = element.GetAttribute("DynamicDataBusinessObjectType");
                return candidates.FirstOrDefault(property => property.DynamicDataBusinessObjectType.ToString() == dynamicType) ?? candidates.First();
            }
            return candidates.FirstOrDefault();
        }

        private static string XmlText(string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : System.Security.SecurityElement.Escape(value);
        }
    }
}
