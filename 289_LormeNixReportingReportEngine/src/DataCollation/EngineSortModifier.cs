/*
 * Holds per-Guid sort settings for a node modifier stored as a SortModifier element: a configured
 * string, a sequence number and a sort order, each kept in its own dictionary keyed by Guid. The
 * constructor creates all three empty, and the XML constructor runs it first so
 * DeserialiseDictionary can fill them in place. Equals, GetHashCode and IsFunctionallyEquivalent
 * use the base class helpers, which ignore dictionary order. Clone starts from the XML round trip
 * and then replaces each dictionary with a fresh copy of this instance's entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineSortModifier : EngineNodeModifier, ISortModifier
    {
        private Dictionary<Guid, string> _configuredValues;
        private Dictionary<Guid, int> _sequences;
        private Dictionary<Guid, DataSortOrder> _sortOrders;

        /// <summary>
        /// The properties expose the live dictionaries, so callers change settings by editing them
        /// directly, and no PropertyChanged is raised.
        /// </summary>
        public Dictionary<Guid, string> ConfiguredValues
        {
            get { return _configuredValues; }
        }

        public Dictionary<Guid, int> Sequences
        {
            get { return _sequences; }
        }

        public Dictionary<Guid, DataSortOrder> SortOrders
        {
            get { return _sortOrders; }
        }

        protected override string RootElementName
        {
            get { return "SortModifier"; }
        }

        public EngineSortModifier()
        {
            _configuredValues = new Dictionary<Guid, string>();
            _sequences = new Dictionary<Guid, int>();
            _sortOrders = new Dictionary<Guid, DataSortOrder>();
        }

        public EngineSortModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        /// <summary>
        /// Copying after the base round trip gives the clone dictionaries separate from this
        /// instance, so edits to one do not show in the other; the values are strings, ints and
        /// enum values, so copying the pairs is enough.
        /// </summary>
        public override object Clone()
        {
            var clone = base.Clone() as EngineSortModifier;

            clone._configuredValues = new Dictionary<Guid, string>();

            foreach (KeyValuePair<Guid, string> configuredValue in _configuredValues)
            {
                clone._configuredValues.Add(configuredValue.Key, configuredValue.Value);
            }

            clone._sequences = new Dictionary<Guid, int>();

            foreach (KeyValuePair<Guid, int> sequence in _sequences)
            {
                clone._sequences.Add(sequence.Key, sequence.Value);
            }

            clone._sortOrders = new Dictionary<Guid, DataSortOrder>();

            foreach (KeyValuePair<Guid, DataSortOrder> sortorder in _sortOrders)
            {
                clone._sortOrders.Add(sortorder.Key, sortorder.Value);
            }

            return clone;
        }

        public override bool Equals(object obj)
        {
            var rhs = obj as EngineSortModifier;

            // rhs is tested first, so an object of another type fails before the dictionary
            // comparisons run.
            return rhs != null && base.Equals(obj)
                && CompareGuidMappings(_configuredValues, rhs._configuredValues)
                && CompareGuidMappings(_sequences, rhs._sequences)
                && CompareGuidMappings(_sortOrders, rhs._sortOrders);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ GetGuidMappingsHashCode(_configuredValues)
                ^ GetGuidMappingsHashCode(_sequences)
                ^ GetGuidMappingsHashCode(_sortOrders);
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // Each dictionary goes into its own wrapper element, with separate element names for
            // key and value.
            XmlHelper.SerialiseDictionary(writer, "ConfiguredValues", "ValueId", "ConfiguredValue", _configuredValues);
            XmlHelper.SerialiseDictionary(writer, "Sequences", "SequenceId", "Sequence", _sequences);
            XmlHelper.SerialiseDictionary(writer, "SortOrders", "SortOrderId", "SortOrder", _sortOrders);
        }

        /// <summary>
        /// The names here must match those in WriteContent, and each case fills a dictionary that
        /// must already exist from the constructor.
        /// </summary>
        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case "ConfiguredValues":
                    XmlHelper.DeserialiseDictionary(node, "ConfiguredValues", _configuredValues, "ValueId", Guid.TryParse, "ConfiguredValue", XmlHelper.TryParseString);
                    break;

                case "Sequences":
                    XmlHelper.DeserialiseDictionary(node, "Sequences", _sequences, "SequenceId", Guid.TryParse, "Sequence", Int32.TryParse);
                    break;

                case "SortOrders":
                    XmlHelper.DeserialiseDictionary(node, "SortOrders", _sortOrders, "SortOrderId", Guid.TryParse, "SortOrder", Enum.TryParse<DataSortOrder>);
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            var rhs = modifier as EngineSortModifier;

            // Same dictionary checks as Equals, but without the id.
            return rhs != null && CompareGuidMappings(_configuredValues, rhs._configuredValues)
                && CompareGuidMappings(_sequences, rhs._sequences)
                && CompareGuidMappings(_sortOrders, rhs._sortOrders)
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
