/*
 * Base for all node modifiers, each of which round-trips through XML. ToXml writes an element
 * named by RootElementName, and the Deserialise factory reads it back by choosing the subclass
 * from that element name. Subclasses extend WriteContent and TryParseElement and chain to these
 * versions, which handle the ModifierId Guid. Equals uses only the id, while
 * IsFunctionallyEquivalent starts from a same-type check and lets subclasses compare settings.
 * Clone relies on the round trip, so it copies only what WriteContent writes, and static helpers
 * compare and hash Guid-keyed dictionaries and Guid lists for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    [Serializable]
    public abstract class EngineNodeModifier : BaseObservable, INodeModifier
    {
        /// <summary>
        /// Identity of the modifier; at this level Equals and GetHashCode use only this value.
        /// </summary>
        protected Guid _id;

        protected abstract string RootElementName { get; }

        protected EngineNodeModifier()
        {
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(RootElementName);
            WriteContent(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns null for any element name not listed, so a new subclass needs a case here or
        /// both loading and Clone yield null for it.
        /// </summary>
        public static EngineNodeModifier Deserialise(XmlNode node)
        {
            switch (node.Name)
            {
                case "DynamicModifier":
                    return new EngineDynamicModifier(node);

                case "FilterModifier":
                    return new EngineFilterModifier(node);

                case "IntervalModifier":
                    return new EngineIntervalModifier(node);

                case "OutputControlModifier":
                    return new EngineOutputControlModifier(node);

                case "OutputImmediateStreamModifier":
                    return new EngineOutputImmediateStreamModifier(node);

                case "OutputStreamBreakModifier":
                    return new EngineOutputStreamBreakModifier(node);

                case "PageNumberModifier":
                    return new EnginePageNumberModifier(node);

                case "RepeatModifier":
                    return new EngineRepeatModifier(node);

                case "SortModifier":
                    return new EngineSortModifier(node);

                default:
                    return null;
            }
        }

        public virtual bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            // Ids are ignored here, so two modifiers of the same runtime type with different ids
            // count as equivalent unless an override compares settings.
            return modifier != null && GetType() == modifier.GetType();
        }

        protected virtual void WriteContent(XmlWriter writer)
        {
            XmlHelper.WriteGuidElement(writer, "ModifierId", _id);
        }

        /// <summary>
        /// Non-element children such as whitespace or comments are skipped, and the bool from
        /// TryParseElement is discarded, so unknown elements are ignored without error.
        /// </summary>
        protected void DeserialiseContent(XmlNode node)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    TryParseElement(childNode);
                }
            }
        }

        /// <summary>
        /// Returns true when the element was consumed; overrides test their own names first and
        /// pass every other name down to this one.
        /// </summary>
        protected virtual bool TryParseElement(XmlNode node)
        {
            if (node.Name == "ModifierId")
            {
                XmlHelper.Deserialise(node, "ModifierId", Guid.TryParse, ref _id);
            }
            else
            {
                return false;
            }

            return true;
        }

        protected static bool CompareGuidMappings<T>(Dictionary<Guid, T> lhs, Dictionary<Guid, T> rhs)
        {
            // Counts the null sides: 2 means both are unset and equal, 1 means only one is null
            // and they differ, and 0 goes on to compare contents.
            int numberUnset = (lhs == null ? 1 : 0) + (rhs == null ? 1 : 0);

            if (numberUnset == 2)
            {
                return true;
            }

            // Equal counts plus every lhs key found in rhs with an equal value is enough, since
            // rhs can then hold no extra keys; e.g. {a:1,b:2} matches {b:2,a:1}.
            if (numberUnset == 0 && lhs.Count == rhs.Count)
            {
                foreach (KeyValuePair<Guid, T> lhsPair in lhs)
                {
                    T rhsValue;

                    if (!rhs.TryGetValue(lhsPair.Key, out rhsValue) || !rhsValue.Equals(lhsPair.Value))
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
            int numberUnset = (lhs == null ? 1 : 0) + (rhs == null ? 1 : 0);

            if (numberUnset == 2)
            {
                return true;
            }

            // Unlike the dictionary check this is order-sensitive: [a,b] and [b,a] differ.
            if (numberUnset == 0 && lhs.Count == rhs.Count)
            {
                int count = lhs.Count;

                for (int i = 0; i < count; ++i)
                {
                    if (lhs[i] != rhs[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        protected static int GetGuidMappingsHashCode<T>(Dictionary<Guid, T> mapping)
        {
            int hash = 0;

            if (mapping != null)
            {
                // XOR does not depend on enumeration order, so equal dictionaries give equal
                // hashes.
                foreach (KeyValuePair<Guid, T> mappingPair in mapping)
                {
                    hash ^= mappingPair.Key.GetHashCode();
                    hash ^= mappingPair.Value.GetHashCode();
                }
            }

            return hash;
        }

        protected static int GetGuidListHashCode(List<Guid> ids)
        {
            int hash = 0;

            if (ids != null)
            {
                // Also order-independent; a Guid present twice cancels out, so [a,a] hashes to 0
                // like an empty list.
                foreach (Guid id in ids)
                {
                    hash ^= id.GetHashCode();
                }
            }

            return hash;
        }

        public override bool Equals(object obj)
        {
            var rhs = obj as EngineNodeModifier;

            // Only ids are compared here; subclasses add their own fields on top.
            return rhs != null && _id == rhs._id;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public virtual object Clone()
        {
            var sb = new StringBuilder();

            // The using block disposes the writer, flushing it into the StringBuilder before the
            // text is read.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                ToXml(writer);
            }

            var document = new XmlDocument();
            document.LoadXml(sb.ToString());

            // The parsed root element name picks the subclass, so the clone's type comes from
            // RootElementName, not from GetType.
            return Deserialise(document.DocumentElement);
        }
    }
}
