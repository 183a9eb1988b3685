/*
 * Holds configured filter values keyed by Guid plus lists of include and exclude filter ids, and
 * moves them through XML, cloning and comparison. The constructor creates all three collections
 * empty, and the properties hand out those same live instances. Callers and TryParseElement
 * therefore fill them in place rather than replacing them. Clone rebuilds each collection so the
 * copy shares none with the source, and Equals, GetHashCode and IsFunctionallyEquivalent all run
 * over the same three collections.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using LormeNix.Reporting.MathHelper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineFilterModifier : EngineNodeModifier, IFilterModifier
    {
        #region Membger variables
        /// <summary>
        /// Maps a filter value id to its configured string; dictionary keys are unique, so each id
        /// holds one value.
        /// </summary>
        Dictionary<Guid, string> _configuredValues;
        List<Guid> _includeFilterIds;
        List<Guid> _excludeFilterIds;
        #endregion Membger variables

        #region Public properties

        /// <summary>
        /// Stores pairs of filter value id and the configured value, from which we later compute the filter value.
        /// 
        /// Traditionally this has been a list of pairs, but to allow easier comparison between itterations the client of this 
        /// class will need to retrieve the dictionary, and formulate this list.s
        /// </summary>
        public Dictionary<Guid, string> ConfiguredValues
        {
            // There is no setter, so changes go through the returned dictionary, which is the same
            // instance the modifier serialises and compares.
            get
            {
                return _configuredValues;
            }
        }

        /// <summary>
        /// List of include filter ids.
        /// </summary>
        public List<Guid> IncludeFilterIds
        {
            get
            {
                return _includeFilterIds;
            }
        }

        /// <summary>
        /// List of exclude filter ids.
        /// </summary>
        public List<Guid> ExcludeFilterIds
        {
            get
            {
                return _excludeFilterIds;
            }
        }
        #endregion Public properties

        #region Serialization members

        protected override string RootElementName { get { return "FilterModifier"; } }

        /// <summary>
        /// Basic constructor
        /// </summary>
        public EngineFilterModifier()
        {
            _configuredValues = new Dictionary<Guid, string>();
            _includeFilterIds = new List<Guid>();
            _excludeFilterIds = new List<Guid>();
        }

        /// <summary>
        /// Deerialisation constructor
        /// </summary>
        /// <param name="node">XmlNode which contains the definition of the EngineNodeModifier</param>
        public EngineFilterModifier(XmlNode node)
            : this()
        {
            // Runs after this(), so the three collections already exist and parsed entries are
            // added into them.
            DeserialiseContent(node);
        }
        #endregion Serialization members

        #region Equality overrides

        public override object Clone()
        {
            EngineFilterModifier modifier = base.Clone() as EngineFilterModifier;
            // Fresh collections are built for the clone so that adding or removing entries on one
            // object does not show in the other.
            modifier._configuredValues = new Dictionary<Guid, string>();
            foreach (KeyValuePair<Guid, string> pair in _configuredValues)
            {
                modifier._configuredValues.Add(pair.Key, pair.Value);
            }

            modifier._includeFilterIds = new List<Guid>();
            if (_includeFilterIds != null)
            {
                modifier._includeFilterIds.AddRange(_includeFilterIds);
            }

            modifier._excludeFilterIds = new List<Guid>();
            if (_excludeFilterIds != null)
            {
                modifier._excludeFilterIds.AddRange(_excludeFilterIds);
            }

            return modifier;
        }

        public override bool Equals(object obj)
        {
            EngineFilterModifier modifier = obj as EngineFilterModifier;
            // All three collections take part alongside the base comparison; CompareGuidMappings
            // and CompareGuidLists decide what counts as a match.
            return modifier != null &&
                base.Equals(obj) &&
                CompareGuidMappings<string>(_configuredValues, modifier._configuredValues) &&
                CompareGuidLists(_includeFilterIds, modifier._includeFilterIds) &&
                CompareGuidLists(_excludeFilterIds, modifier._excludeFilterIds);
        }

        public override int GetHashCode()
        {
            // Combines the base hash with one hash per collection from the matching helpers, so
            // every collection that Equals compares also feeds the hash.
            return base.GetHashCode() ^
                GetGuidMappingsHashCode<string>(_configuredValues) ^
                GetGuidListHashCode(_includeFilterIds) ^
                GetGuidListHashCode(_excludeFilterIds);
        }
        #endregion Equality overrides

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // Each dictionary entry is written under ConfiguredValues as a ValueId and a
            // ConfiguredValue, the same names DeserialiseDictionary reads back.
            XmlHelper.SerialiseDictionary(writer, "ConfiguredValues", "ValueId", "ConfiguredValue", _configuredValues);
            XmlHelper.SerialiseCollection(writer, "IncludeFilterIds", "IncludeFilterId", _includeFilterIds);
            XmlHelper.SerialiseCollection(writer, "ExcludeFilterIds", "ExcludeFilterId", _excludeFilterIds);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case "ConfiguredValues":
                    {
                        // Entries are added to the existing dictionary, with keys read through
                        // Guid.TryParse and values through XmlHelper.TryParseString.
                        XmlHelper.DeserialiseDictionary(node, "ConfiguredValues", _configuredValues, "ValueId", Guid.TryParse, "ConfiguredValue", XmlHelper.TryParseString);
                    }
                    break;

                case "IncludeFilterIds":
                    {
                        XmlHelper.DeserialiseCollection(node, "IncludeFilterIds", _includeFilterIds, "IncludeFilterId", Guid.TryParse);
                    }
                    break;

                case "ExcludeFilterIds":
                    {
                        XmlHelper.DeserialiseCollection(node, "ExcludeFilterIds", _excludeFilterIds, "ExcludeFilterId", Guid.TryParse);
                    }
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            EngineFilterModifier filterModifier = modifier as EngineFilterModifier;
            // Compares the same three collections as Equals but chains to
            // base.IsFunctionallyEquivalent, and tests the type first so a different modifier type
            // yields false.
            return filterModifier != null &&
                CompareGuidMappings<string>(_configuredValues, filterModifier._configuredValues) &&
                CompareGuidLists(_includeFilterIds, filterModifier._includeFilterIds) &&
                CompareGuidLists(_excludeFilterIds, filterModifier._excludeFilterIds) &&
                base.IsFunctionallyEquivalent(modifier);
        }
        
    }
}
