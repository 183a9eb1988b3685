/*
 * Base class for the node modifiers, holding the shared XML shape, id handling and comparison
 * helpers. ToXml writes the root element named by the subclass and then calls WriteContent; the
 * overrides in FilterModifier, IntervalModifier and PageNumberModifier call the base first, so
 * ModifierId comes before their own elements. Reading starts at Deserialise, which picks the
 * subclass by element name. Those subclasses' XmlNode constructors call DeserialiseContent, which
 * hands each child element to the most derived TryParseElement and on down the chain. Equals and
 * GetHashCode here use only the id, while IsFunctionallyEquivalent ignores the id.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Pointless to split this class up into lots of subclasses")]
    public abstract partial class NodeModifier : BaseEntity
    {
        private const string _modifierIdElementName = "ModifierId";

        /// <summary>
        /// Names the element ToXml opens and Deserialise matches on, so each subclass must return
        /// the same constant used in the switch below.
        /// </summary>
        protected abstract string RootElementName { get; }

        protected NodeModifier()
        {
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(RootElementName);
            WriteContent(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns null for an unrecognised element name, so callers must check before use.
        /// </summary>
        public static NodeModifier Deserialise(XmlNode node)
        {
            switch (node.Name)
            {
                case DynamicModifier.DynamicModifierRootElementName:
                    return new DynamicModifier(node);
                case FilterModifier.FilterModifierRootElementName:
                    return new FilterModifier(node);
                case IntervalModifier.IntervalModifierRootElementName:
                    return new IntervalModifier(node);
                case OutputControlModifier.OutputControlModifierRootElementName:
                    return new OutputControlModifier(node);
                case OutputImmediateStreamModifier.OutputImmediateStreamModifierRootElementName:
                    return new OutputImmediateStreamModifier(node);
                case OutputStreamBreakModifier.OutputStreamBreakModifierRootElementName:
                    return new OutputStreamBreakModifier(node);
                case PageNumberModifier.PageNumberModifierRootElementName:
                    return new PageNumberModifier(node);
                case RepeatModifier.RepeatModifierRootElementName:
                    return new RepeatModifier(node);
                case SortModifier.SortModifierRootElementName:
                    return new SortModifier(node);
                default:
                    return null;
            }
        }

        public virtual bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            // Requires the exact runtime type, not just a shared base, and ignores the id;
            // subclasses add their own settings to this.
            return modifier != null && this.GetType() == modifier.GetType();
        }

        protected virtual void WriteContent(XmlWriter writer)
        {
            XmlHelper.WriteGuidElement(writer, _modifierIdElementName, _id);
        }

        protected void DeserialiseContent(XmlNode node)
        {
            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.NodeType == XmlNodeType.Element)
                {
                    // The result is discarded, so unknown child elements are skipped silently;
                    // text, comment and whitespace nodes never reach TryParseElement.
                    TryParseElement(subNode);
                }
            }
        }

        protected virtual bool TryParseElement(XmlNode node)
        {
            if (node.Name == _modifierIdElementName)
            {
                XmlHelper.Deserialise(node, _modifierIdElementName, Guid.TryParse, ref _id);
            }
            else
            {
                // False tells an overriding caller that the element was not recognised at any
                // level.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Two null maps count as equal, one null and one set do not; set maps must hold the same
        /// keys with equal values.
        /// </summary>
        protected static bool CompareGuidMappings<T>(Dictionary<Guid, T> lhs, Dictionary<Guid, T> rhs)
        {
            // Counts how many of the two maps are null: 2 means both unset, 0 means both set, and
            // 1 means a mismatch that falls through to false.
            int countUnset = (null == lhs ? 1 : 0) + (null == rhs ? 1 : 0);
            if (countUnset == 2)
            {
                return true;
            }
            else if (countUnset == 0 && lhs.Count == rhs.Count)
            {
                foreach (KeyValuePair<Guid, T> lhsPair in lhs)
                {
                    // Since the counts are equal and keys are unique, finding every lhs key in rhs
                    // with an equal value proves the maps hold the same pairs. For example, {k1:
                    // "x"} against {k2: "x"} fails on the lookup.
                    if (!rhs.TryGetValue(lhsPair.Key, out T rhsValue) || !Equals(rhsValue, lhsPair.Value))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        protected static bool CompareGuidLists(List<Guid> lhs, List<Guid> rhs)
        {
            int countUnset = (null == lhs ? 1 : 0) + (null == rhs ? 1 : 0);
            if (countUnset ==  2)
            {
                return true;
            }
            else if (countUnset == 0 && lhs.Count == rhs.Count)
            {
                int count = lhs.Count;
                for (int i = 0; i < count; ++i)
                {
                    // Order matters: [a, b] and [b, a] have equal counts but differ at index 0.
                    if (lhs[i] != rhs[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            // One of either unset, or counts differ
            return false;
        }

        protected static int GetGuidMappingsHashCode<T>(Dictionary<Guid, T> mapping)
        {
            int hashCode = 0;
            if (null != mapping)
            {
                foreach (KeyValuePair<Guid, T> kvp in mapping)
                {
                    // XOR makes the result independent of enumeration order.
                    hashCode ^= kvp.Key.GetHashCode();
                    hashCode ^= kvp.Value.GetHashCode();
                }
            }
            return hashCode;
        }

        protected static int GetGuidListHashCode(List<Guid> ids)
        {
            int hashCode = 0;
            if (null != ids)
            {
                foreach (Guid id in ids)
                {
                    // Duplicates cancel under XOR, so [a, a] hashes to 0, the same as an empty or
                    // null list.
                    hashCode ^= id.GetHashCode();
                }
            }

            return hashCode;
        }

        public override bool Equals(object obj)
        {
            NodeModifier rhs = obj as NodeModifier;

            // Modifiers of different subclasses compare equal here when their ids match;
            // subclasses narrow this with their own type checks.
            return rhs != null
                && _id == rhs._id;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }
    }
}
