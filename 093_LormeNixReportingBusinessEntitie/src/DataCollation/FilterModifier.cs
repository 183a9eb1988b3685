/*
 * Modifies a collation node with filter settings: a map from filter id to configured value, plus
 * ordered lists of filter ids to include and exclude. The three collections are created in the
 * parameterless constructor, filled from XML through TryParseElement and written back in
 * WriteContent under matching element names. Clone gives the copy its own collections. Equals,
 * GetHashCode and IsFunctionallyEquivalent compare the map by key and value and the lists in
 * order, on top of the base checks.
 */
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class FilterModifier : NodeModifier
    {
        public const string FilterModifierRootElementName = "FilterModifier";
        private const string _configuredValuesElementName = "ConfiguredValues";
        private const string _configuredValueElementName = "ConfiguredValue";
        private const string _configuredValueIdAttributeName = "ValueId";
        private const string _includeFilterIdsElementName = "IncludeFilterIds";
        private const string _includeFilterIdElementName = "IncludeFilterId";
        private const string _excludeFilterIdsElementName = "ExcludeFilterIds";
        private const string _excludeFilterIdElementName = "ExcludeFilterId";

        #region Override Properties

        /// <summary>
        /// Keys are filter ids; a dictionary holds each id at most once.
        /// </summary>
        private Dictionary<Guid, string> _configuredValues;
        private List<Guid> _includeFilterIds;
        private List<Guid> _excludeFilterIds;

        /// <summary>
        /// The getters expose the live collections, so callers edit them in place, and such edits
        /// raise no change notification.
        /// </summary>
        public Dictionary<Guid, string> ConfiguredValues
        {
            get
            {
                return _configuredValues;
            }
        }
        public List<Guid> IncludeFilterIds
        {
            get
            {
                return _includeFilterIds;
            }
        }

        public List<Guid> ExcludeFilterIds
        {
            get
            {
                return _excludeFilterIds;
            }
        }

        #endregion

        protected override string RootElementName
        {
            get
            {
                return FilterModifierRootElementName;
            }
        }

        #region Constructors
        public FilterModifier()
        {
            _configuredValues = new Dictionary<Guid, string>();
            _includeFilterIds = new List<Guid>();
            _excludeFilterIds = new List<Guid>();
        }
        /// <summary>
        /// Chains to the parameterless constructor so the collections exist before parsing puts
        /// entries into them.
        /// </summary>
        public FilterModifier(XmlNode node): this()
        {
            DeserialiseContent(node);
        }
        #endregion

        public override object Clone()
        {
            FilterModifier clone = base.Clone() as FilterModifier;
            // New collections are assigned so that later edits to the clone or the original do not
            // show in the other; Guid keys and string values are copied entry by entry.
            clone._configuredValues = new Dictionary<Guid, string>();
            foreach (KeyValuePair<Guid, string> kvp in _configuredValues)
            {
                clone._configuredValues.Add(kvp.Key, kvp.Value);
            }

            clone._includeFilterIds = new List<Guid>();
            if (_includeFilterIds != null)
            {
                clone._includeFilterIds.AddRange(_includeFilterIds);
            }

            clone._excludeFilterIds = new List<Guid>();
            if (_excludeFilterIds != null)
            {
                clone._excludeFilterIds.AddRange(_excludeFilterIds);
            }

            return clone;
        }

        public override bool Equals(object obj)
        {
            FilterModifier rhs = obj as FilterModifier;

            return rhs != null
                && (base.Equals(obj))
                && CompareGuidMappings<string>(_configuredValues, rhs._configuredValues)
                && CompareGuidLists(_includeFilterIds, rhs._includeFilterIds)
                && CompareGuidLists(_excludeFilterIds, rhs._excludeFilterIds);
        }

        public override int GetHashCode()
        {
            // XOR hashing ignores list order while CompareGuidLists does not. This stays
            // consistent because equal lists always hash alike; for example, [a, b] and [b, a]
            // hash the same but compare unequal.
            return base.GetHashCode()
                ^ GetGuidMappingsHashCode<string>(_configuredValues)
                ^ GetGuidListHashCode(_includeFilterIds)
                ^ GetGuidListHashCode(_excludeFilterIds);
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.SerialiseDictionary<Guid, string>(
                writer, _configuredValuesElementName, _configuredValueIdAttributeName, _configuredValueElementName, _configuredValues);
            // Each list is written under its own wrapper and item element names, the same
            // constants TryParseElement switches on and passes back when reading.
            XmlHelper.SerialiseCollection<Guid>(writer, _includeFilterIdsElementName, _includeFilterIdElementName, _includeFilterIds);
            XmlHelper.SerialiseCollection<Guid>(writer, _excludeFilterIdsElementName, _excludeFilterIdElementName, _excludeFilterIds);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _configuredValuesElementName:
                    // Fills the existing map, parsing keys with Guid.TryParse and values as
                    // strings, under the ValueId attribute and ConfiguredValue element names.
                    XmlHelper.DeserialiseDictionary<Guid, string>(
                        node, _configuredValuesElementName, _configuredValues,
                        _configuredValueIdAttributeName, Guid.TryParse,
                        _configuredValueElementName, XmlHelper.TryParseString);
                    break;
                case _includeFilterIdsElementName:
                    XmlHelper.DeserialiseCollection<Guid>(node, _includeFilterIdsElementName, _includeFilterIds, _includeFilterIdElementName, Guid.TryParse);
                    break;
                case _excludeFilterIdsElementName:
                    XmlHelper.DeserialiseCollection<Guid>(node, _excludeFilterIdsElementName, _excludeFilterIds, _excludeFilterIdElementName, Guid.TryParse);
                    break;
                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            FilterModifier filterModifier = modifier as FilterModifier;

            // Unlike Equals, this skips the modifier id, so two modifiers with different ids but
            // identical filter settings count as equivalent.
            return filterModifier != null
                && CompareGuidMappings<string>(_configuredValues, filterModifier._configuredValues)
                && CompareGuidLists(_includeFilterIds, filterModifier._includeFilterIds)
                && CompareGuidLists(_excludeFilterIds, filterModifier._excludeFilterIds)
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
