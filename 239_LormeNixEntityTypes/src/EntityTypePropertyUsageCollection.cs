/*
 * Keeps one PropertySetting per entity type property and reads and writes that map as an XML
 * document whose root element carries a count attribute. The map is stored internally, and
 * enumeration wraps each entry in a new EntityTypePropertyUsage. On both read and write,
 * properties that EntityTypePropertyData reports as obsolete are dropped, and the stored count is
 * adjusted so it matches what is kept. SynchronizeWithCurrentEntityTypeProperties trims the map to
 * a given property list and fills in any gaps with Ignore.
 */
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.Xml;
using System.Linq;
using System;

namespace LormeNix.EntityTypes
{
    internal class EntityTypePropertyUsageCollection : IEnumerable<EntityTypePropertyUsage>
    {
        #region Members

        /// <summary>
        /// Each property appears at most once, so adding an existing property replaces its setting
        /// rather than duplicating it.
        /// </summary>
        private readonly Dictionary<EntityTypeProperty, PropertySetting> _properties;

        #endregion

        #region Property Interfaces

        public int Count
        {
            get
            {
                return _properties.Count;
            }
        }
        #endregion

        #region Constructors

        public EntityTypePropertyUsageCollection()
        {
            _properties = new Dictionary<EntityTypeProperty, PropertySetting>();
        }

        #endregion

        #region Xml Functions

        /// <summary>
        /// Throws XmlException for a blank string, a wrong root tag, a missing count attribute or a
        /// count mismatch. Convert.ToInt32 throws FormatException for a non-numeric count, and a
        /// property repeated in the XML makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal static EntityTypePropertyUsageCollection FromXML(string usagesXML)
        {
            EntityTypePropertyUsageCollection collection = null;

            if (string.IsNullOrWhiteSpace(usagesXML))
            {
                throw new XmlException("Empty XML string.");
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(usagesXML);

            XmlElement docElement = doc.DocumentElement;

            if (docElement == null)
            {
                throw new XmlException(string.Format("Missing XML element tag ('{0}').", XmlTags.XmlTypePropertyUsageCollectionHeader));
            }

            // Xml this element should be the EntityTypePropertyUsageCollection tag.
            if (docElement.Name != XmlTags.XmlTypePropertyUsageCollectionHeader)
            {
                throw new XmlException(string.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", docElement.Name, XmlTags.XmlTypePropertyUsageCollectionHeader));
            }

            XmlAttribute attributeName = (XmlAttribute)docElement.Attributes.GetNamedItem(XmlTags.XmlTypePropertyUsageCollectionCount);

            if (attributeName == null)
            {
                throw new XmlException(string.Format("Missing XML attribute ('{0}') in element '{1}'.", XmlTags.XmlTypePropertyUsageCollectionCount, XmlTags.XmlTypePropertyUsageCollectionHeader));
            }

            int count = Convert.ToInt32(attributeName.Value);

            collection = new EntityTypePropertyUsageCollection();

            // Every child node is cast to XmlElement, so the root is expected to hold only
            // elements.
            foreach (XmlElement curChildNode in docElement.ChildNodes)
            {
                EntityTypePropertyUsage usage = EntityTypePropertyUsage.FromXML(curChildNode.OuterXml);

                // WARNING: We have to skip over the obsolete properties because the number of properties for an entity type
                // may have changed from when the XML was created.  We could just skip all of the obsolete ones at the end
                // (by adjusting count by the number removed) but that would require iterating over the collection again.
                if (EntityTypePropertyData.IsObsoleteEntityTypeProperty(usage.PropertyType))
                {
                    // Example: the XML declares count 5 and one child is obsolete, so 4 entries
                    // are added and count drops to 4, which passes the check below.
                    count--;
                }
                else
                {
                    collection._properties.Add(usage.PropertyType, usage.PropertySetting);
                }
            }

            // After obsolete entries are subtracted, the count of stored entries must equal the
            // declared count.
            if (collection._properties.Count != count)
            {
                throw new XmlException("Number of PropertyUsages defined in the collection does not match the collection's Count value.");
            }

            return collection;
        }

        /// <summary>
        /// Returns an empty string for a null collection. It also returns an empty string for the
        /// whole document if any single usage serializes to blank text.
        /// </summary>
        internal static string ToXML(EntityTypePropertyUsageCollection usagesColl)
        {
            if (usagesColl == null)
            {
                return string.Empty;
            }

            // WARNING: For the calculated Count to be correct we cannot include the obsolete properties.
            var validUsages = usagesColl.Where(u => !EntityTypePropertyData.IsObsoleteEntityTypeProperty(u.PropertyType));

            XmlDocument doc = new XmlDocument();

            // Create the EntityTypePropertyUsageCollection tag.
            XmlElement docElement = doc.CreateElement(XmlTags.XmlTypePropertyUsageCollectionHeader);
            // validUsages is a lazy query, so it is evaluated twice, once here and once in the
            // loop. Each pass builds new usage objects from the dictionary.
            docElement.SetAttribute(XmlTags.XmlTypePropertyUsageCollectionCount, validUsages.Count().ToString());

            foreach (EntityTypePropertyUsage curUsage in validUsages)
            {
                string usageText = EntityTypePropertyUsage.ToXML(curUsage);
                if (string.IsNullOrWhiteSpace(usageText))
                {
                    return string.Empty;
                }

                XmlDocumentFragment fragment = doc.CreateDocumentFragment();
                // Setting InnerXml parses the usage text into nodes owned by this document, so it
                // can be appended under the root.
                fragment.InnerXml = usageText;
                docElement.AppendChild(fragment);
            }

            doc.AppendChild(docElement);

            return doc.OuterXml;
        }

        #endregion

        /// <summary>
        /// Works as an upsert: a new property is added, and an existing one has its setting
        /// overwritten.
        /// </summary>
        internal void SetEntityPropertyUsage(EntityTypeProperty propType, PropertySetting setting)
        {
            if (_properties.ContainsKey(propType))
            {
                _properties[propType] = setting;
            }
            else
            {
                _properties.Add(propType, setting);
            }
        }

        /// <summary>
        /// Returns a new usage object on each call, so changing it does not change the collection.
        /// Returns null when the property is absent.
        /// </summary>
        public EntityTypePropertyUsage Find(EntityTypeProperty propType)
        {
            PropertySetting setting;
            if (_properties.TryGetValue(propType, out setting))
            {
                return new EntityTypePropertyUsage(propType, setting);
            }
            return null;
        }

        public void Add(EntityTypePropertyUsage usage)
        {
            SetEntityPropertyUsage(usage.PropertyType, usage.PropertySetting);
        }

        public void Remove(EntityTypeProperty propType)
        {
            _properties.Remove(propType);
        }

        /// <summary>
        /// An absent property counts as not included.
        /// </summary>
        public bool IsPropertyIncluded(EntityTypeProperty propType)
        {
            bool ret = false;

            EntityTypePropertyUsage usage = this.Find(propType);

            if (usage != null)
            {
                ret = (usage.PropertySetting == PropertySetting.Include);
            }

            return ret;
        }

        /// <summary>
        /// An absent property counts as excluded, while a property set to anything other than
        /// Exclude is not excluded. An Ignore entry is therefore neither included nor excluded.
        /// </summary>
        public bool IsPropertyExcluded(EntityTypeProperty propType)
        {
            bool ret = true;

            EntityTypePropertyUsage usage = this.Find(propType);

            if (usage != null)
            {
                ret = (usage.PropertySetting == PropertySetting.Exclude);
            }

            return ret;
        }

        /// <summary>
        /// Builds a new dictionary with the same keys and settings, so later changes to either
        /// collection do not affect the other.
        /// </summary>
        public EntityTypePropertyUsageCollection Copy()
        {
            EntityTypePropertyUsageCollection copy = new EntityTypePropertyUsageCollection();
            foreach (EntityTypePropertyUsage usage in this)
            {
                copy._properties.Add(usage.PropertyType, usage.PropertySetting);
            }
            return copy;
        }

        public void SynchronizeWithCurrentEntityTypeProperties(IEnumerable<EntityTypeProperty> validProperties)
        {
            // A null or empty list leaves the collection unchanged; it does not clear it.
            if ((validProperties == null) || (validProperties.Any() == false))
            {
                return;
            }

            // Stale entries are collected first because removing keys while enumerating the
            // dictionary would invalidate the enumerator.
            Collection<EntityTypePropertyUsage> staleUsages = new Collection<EntityTypePropertyUsage>();
            foreach (EntityTypePropertyUsage usage in this)
            {
                if (!validProperties.Contains(usage.PropertyType))
                {
                    staleUsages.Add(usage);
                }
            }

            if (staleUsages.Any())
            {
                foreach (EntityTypePropertyUsage usage in staleUsages)
                {
                    _properties.Remove(usage.PropertyType);
                }
            }

            foreach (EntityTypeProperty property in validProperties)
            {
                if (_properties.ContainsKey(property) == false)
                {
                    // Properties that have no entry yet are added with the Ignore setting.
                    _properties.Add(property, PropertySetting.Ignore);
                }
            }
        }

        #region IEnumerable<EntityTypePropertyUsage> Members

        IEnumerator<EntityTypePropertyUsage> IEnumerable<EntityTypePropertyUsage>.GetEnumerator()
        {
            // Entries are yielded in the dictionary's enumeration order, each as a newly built
            // usage object.
            return _properties.Select(e => new EntityTypePropertyUsage(e.Key, e.Value)).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _properties.Select(e => new EntityTypePropertyUsage(e.Key, e.Value)).GetEnumerator();
        }

        #endregion
    }
}
