/*
 * A node modifier that keeps three maps keyed by Guid: configured string values, integer sequence
 * numbers and DataSortOrder values. The constructor creates the maps, and the XmlNode constructor
 * fills them through TryParseElement. Each map is stored as a container element with one child per
 * entry, and the key is carried in an attribute. Clone, Equals, GetHashCode and
 * IsFunctionallyEquivalent all take the three maps into account along with the base class, and
 * Clone gives the copy maps of its own.
 */
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class SortModifier : NodeModifier
    {
        public const string SortModifierRootElementName = "SortModifier";

        private const string _configuredValuesElementName = "ConfiguredValues";
        private const string _configuredValueElementName = "ConfiguredValue";
        private const string _configuredValueIdAttributeName = "ValueId";

        private const string _sequencesElementName = "Sequences";
        private const string _sequenceElementName = "Sequence";
        private const string _sequenceIdAttributeName = "SequenceId";

        private const string _sortOrdersElementName = "SortOrders";
        private const string _sortOrderElementName = "SortOrder";
        private const string _sortOrderIdAttributeName = "SortOrderId";
        
        /// <summary>
        /// The maps are exposed only through getters; callers change entries through the returned
        /// dictionaries, which raises no property-change notification.
        /// </summary>
        private Dictionary<Guid, string> _configuredValues;
        private Dictionary<Guid, int> _sequences;
        private Dictionary<Guid, DataSortOrder> _sortOrders;

        public Dictionary<Guid, string> ConfiguredValues { get { return _configuredValues; } }

        public Dictionary<Guid, int> Sequences { get { return _sequences; } }

        public Dictionary<Guid, DataSortOrder> SortOrders { get { return _sortOrders; } }

        protected override string RootElementName { get { return SortModifierRootElementName; } }

        public SortModifier()
        {
            // Created here, ahead of any parsing, because TryParseElement hands these dictionaries
            // to XmlHelper to fill, and Clone and the comparisons read them without null checks.
            _configuredValues = new Dictionary<Guid, string>();
            _sequences = new Dictionary<Guid, int>();
            _sortOrders = new Dictionary<Guid, DataSortOrder>();
        }

        public SortModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        public override object Clone()
        {
            SortModifier instance = base.Clone() as SortModifier;

            // The copy from base.Clone gets new dictionaries with the same entries; the values are
            // strings, ints and enum values, so adding or removing an entry on one side leaves the
            // other unchanged.
            instance._configuredValues = new Dictionary<Guid, string>();
            foreach(KeyValuePair<Guid, string> kvp in _configuredValues)
            {
                instance._configuredValues.Add(kvp.Key, kvp.Value);
            }

            instance._sequences = new Dictionary<Guid, int>();
            foreach (KeyValuePair<Guid, int> kvp in _sequences)
            {
                instance._sequences.Add(kvp.Key, kvp.Value);
            }

            instance._sortOrders = new Dictionary<Guid, DataSortOrder>();
            foreach (KeyValuePair<Guid, DataSortOrder> kvp in _sortOrders)
            {
                instance._sortOrders.Add(kvp.Key, kvp.Value);
            }

            return instance;
        }

        public override bool Equals(object obj)
        {
            // The type check comes before base.Equals, and each map is then compared with
            // CompareGuidMappings.
            SortModifier rhs = obj as SortModifier;
            return
                rhs != null &&
                base.Equals(obj) &&
                CompareGuidMappings(_configuredValues, rhs._configuredValues) &&
                CompareGuidMappings(_sequences, rhs._sequences) &&
                CompareGuidMappings(_sortOrders, rhs._sortOrders);
        }

        public override int GetHashCode()
        {
            // XOR of the base hash with one hash per map from GetGuidMappingsHashCode.
            return
                base.GetHashCode() ^
                GetGuidMappingsHashCode(_configuredValues) ^
                GetGuidMappingsHashCode(_sequences) ^
                GetGuidMappingsHashCode(_sortOrders);
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);
            // The arguments are container name, key attribute name, entry element name and map;
            // for example, sequences become a Sequences element with Sequence children, each keyed
            // by a SequenceId attribute.
            XmlHelper.SerialiseDictionary(writer, _configuredValuesElementName, _configuredValueIdAttributeName, _configuredValueElementName, _configuredValues);
            XmlHelper.SerialiseDictionary(writer, _sequencesElementName, _sequenceIdAttributeName, _sequenceElementName, _sequences);
            XmlHelper.SerialiseDictionary(writer, _sortOrdersElementName, _sortOrderIdAttributeName, _sortOrderElementName, _sortOrders);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _configuredValuesElementName:
                    {
                        // Keys parse with Guid.TryParse and values with XmlHelper.TryParseString,
                        // and entries go into the existing dictionary rather than a new one.
                        XmlHelper.DeserialiseDictionary(node, _configuredValuesElementName, _configuredValues, _configuredValueIdAttributeName, Guid.TryParse, _configuredValueElementName, XmlHelper.TryParseString);
                        break;
                    }
                case _sequencesElementName:
                    {
                        // Sequence values parse with int.TryParse into the dictionary the
                        // constructor created.
                        XmlHelper.DeserialiseDictionary(node, _sequencesElementName, _sequences, _sequenceIdAttributeName, Guid.TryParse, _sequenceElementName, int.TryParse);
                        break;
                    }
                case _sortOrdersElementName:
                    {
                        // Sort orders are read by enum name into the dictionary the constructor
                        // created.
                        XmlHelper.DeserialiseDictionary(node, _sortOrdersElementName, _sortOrders, _sortOrderIdAttributeName, Guid.TryParse, _sortOrderElementName, Enum.TryParse<DataSortOrder>);
                        break;
                    }
                default:
                    {
                        return base.TryParseElement(node);
                    }
            }
            return true;
        }

        public override bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            SortModifier rhsModifier = modifier as SortModifier;
            // The same map comparisons as Equals, but the base check is IsFunctionallyEquivalent
            // instead of Equals, and it runs last.
            return (rhsModifier != null &&
                    CompareGuidMappings(_configuredValues, rhsModifier._configuredValues) &&
                    CompareGuidMappings(_sequences, rhsModifier._sequences) &&
                    CompareGuidMappings(_sortOrders, rhsModifier._sortOrders) &&
                    base.IsFunctionallyEquivalent(modifier));
        }
    }
}
