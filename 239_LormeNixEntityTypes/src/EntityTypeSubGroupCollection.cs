using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// EntityTypeSubGroupCollection class
    /// </summary>
    public class EntityTypeSubGroupCollection : Collection<EntityTypeSubGroup>
    {
        /// <summary>
        /// Returns a collection of unique identifiers for all types in the collection.
        /// </summary>
        public IEnumerable<Guid> IDs
        {
            // The sequence is lazy, so each enumeration reads the collection as it stands at that
            // moment, and any later Add or Remove shows up in the result.
            get
            {
                return this.Select(x => x.ID);
            }
        }

        #region Static Methods

        /// <summary>
        /// Returns an <see cref="EntityTypeSubGroupCollection"/> from the provided XML string.
        /// </summary>
        internal static EntityTypeSubGroupCollection FromXML(string subGroupsXML, EntityTypeCollection masterTypesColl) // throws XmlException
        {
            // Left null until every check passes, so a failed parse never hands back a partly
            // built collection.
            EntityTypeSubGroupCollection subGroupsColl = null;

            // The master type collection is checked before the XML, so a null master list is
            // reported as an argument error even when the XML is also bad.
            if (masterTypesColl == null)
            {
                throw new ArgumentNullException("masterTypesColl");
            }
            if (String.IsNullOrWhiteSpace(subGroupsXML))
            {
                throw new XmlException("Empty XML string.");
            }

            XmlDocument xmlDocument = new XmlDocument();
            // LoadXml throws XmlException on malformed text, which matches the exception contract
            // of this method.
            xmlDocument.LoadXml(subGroupsXML);

            XmlElement collectionElement = xmlDocument.DocumentElement;
            if (collectionElement == null)
            {
                throw new XmlException(String.Format("Missing XML element tag ('{0}').", XmlTags.XmlSubGroupCollectionHeader));
            }
            // The root tag name comparison is case sensitive, so a root named "subgroups" is
            // rejected.
            if (collectionElement.Name != XmlTags.XmlSubGroupCollectionHeader)
            {
                throw new XmlException(String.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", collectionElement.Name, XmlTags.XmlSubGroupCollectionHeader));
            }
            XmlAttribute collectionCountAttribute = collectionElement.Attributes.GetNamedItem(XmlTags.XmlSubGroupCollectionCount) as XmlAttribute;
            if (collectionCountAttribute == null)
            {
                throw new XmlException(String.Format("Missing XML attribute ('{0}') in element '{1}'.",
                                                            XmlTags.XmlSubGroupCollectionCount, XmlTags.XmlSubGroupCollectionHeader));
            }
            // Convert.ToInt32 throws FormatException or OverflowException, not XmlException, when
            // the Count text is not a valid 32-bit integer.
            int expectedCount = Convert.ToInt32(collectionCountAttribute.Value);

            subGroupsColl = new EntityTypeSubGroupCollection();

            // Every child node is cast to XmlElement, so a comment or text node under the root
            // makes the cast throw InvalidCastException.
            foreach (XmlNode xmlNode in collectionElement.ChildNodes)
            {
                EntityTypeSubGroup subGroup = EntityTypeSubGroup.FromXML(((XmlElement)xmlNode).OuterXml, masterTypesColl);
                subGroupsColl.Add(subGroup);
            }

            // The count check runs only after all children are parsed, so an error inside a child
            // is reported before any count mismatch. For example, Count="3" with two SubGroup
            // children throws here.
            if (subGroupsColl.Count != expectedCount)
            {
                throw new XmlException("Number of EntityType SubGroups defined in the collection does not match the collection's Count value.");
            }

            return subGroupsColl;
        }

        /// <summary>
        /// Returns a string containing the serialized XML representation of the specified
        /// <see cref="EntityTypeSubGroupCollection">EntityTypeSubGroupCollection</see>.
        /// </summary>
        internal static string ToXML(EntityTypeSubGroupCollection subGroupsColl)
        {
            // A null collection gives an empty string, which FromXML rejects as "Empty XML
            // string.", so a null collection cannot be written and then read back.
            if (subGroupsColl == null)
            {
                return String.Empty;
            }

            XmlDocument xmlDocument = new XmlDocument();

            XmlElement collElement = xmlDocument.CreateElement(XmlTags.XmlSubGroupCollectionHeader);
            // Count is written from the live collection before the children are appended, and
            // FromXML compares it against the number of child elements.
            collElement.SetAttribute(XmlTags.XmlSubGroupCollectionCount, subGroupsColl.Count.ToString());

            foreach (var subGroup in subGroupsColl)
            {
                string propXML = EntityTypeSubGroup.ToXML(subGroup);

                // If any one subgroup fails to serialize, the whole collection returns an empty
                // string instead of writing a partial document.
                if (String.IsNullOrWhiteSpace(propXML))
                {
                    return String.Empty;
                }

                XmlDocumentFragment docFrag = xmlDocument.CreateDocumentFragment();
                docFrag.InnerXml = propXML;

                collElement.AppendChild(docFrag);
            }

            // The root is attached to the document only after all children are added, so an early
            // return leaves nothing behind in the document.
            xmlDocument.AppendChild(collElement);

            return xmlDocument.OuterXml;
        }
        #endregion

        #region Find Methods
        /// <summary>
        /// The EntityTypeSubGroup item corresponding to the specified id within the collection; otherwise it returns
        /// null if the id is not found.
        /// </summary>     
        public EntityTypeSubGroup this[Guid id]
        {
            get
            {
                // Guid.Empty never matches, even if some item has an empty ID.
                if (id == Guid.Empty)
                {
                    return null;
                }

                // If more than one item shares an ID, the first in collection order is returned.
                return this.FirstOrDefault(etsg => etsg.ID == id);
            }
        }

        /// <summary>
        /// The EntityTypeSubGroup item corresponding to the specified optional id within the collection; otherwise it returns
        /// null if the id does not have value or the id is not found.
        /// </summary>     
        public EntityTypeSubGroup this[Guid? id]
        {
            get
            {
                if (!id.HasValue)
                {
                    return null;
                }

                return this[id.Value];
            }
        }

        /// <summary>
        /// Returns a <see cref="EntityTypeSubGroup"/> object in the collection with the specified ID value, otherwise
        /// it returns null if the ID is not found.
        /// </summary>     
        public EntityTypeSubGroup Find(Guid id)
        {
            return this[id];
        }

        /// <summary>
        /// Returns a <see cref="EntityTypeSubGroup"/> object in the collection with the specified name, otherwise
        /// it returns null if the name is not found.
        /// </summary>     
        public EntityTypeSubGroup Find(string name)
        {
            // Names match ignoring case, so "Hip" and "HIP" are the same name, and the first match
            // in collection order wins. A null name matches only an item whose Name is null.
            return this.FirstOrDefault(etsg => string.Compare(etsg.Name, name, ignoreCase: true) == 0);
        }

        /// <summary>
        /// Indicates whether the collection contains the specified ID value.
        /// </summary>     
        public bool Contains(Guid id)
        {
            return (Find(id) != null);
        }

        /// <summary>
        /// Indicates whether the collection contains an item with the specified name.
        /// </summary>     
        public bool Contains(string name)
        {
            return (Find(name) != null);
        }
        #endregion

        #region Synchronization Methods
        /// <summary>
        /// This method adds the new EntityType object to all existing EntityTypeSubGroup objects in the collection.
        /// </summary>
        internal void AddEntityType(EntityType entity)
        {
            // The text passed here becomes the exception's parameter name, not its message.
            if (entity == null)
            {
                throw new ArgumentNullException("The EntityType object to be added is null.");
            }

            foreach (var subGroupItem in this)
            {
                subGroupItem.AddEntityType(entity);
            }
        }

        /// <summary>
        /// This method removes the EntityType from all EntityTypeSubGroup objects in the collection.
        /// </summary>
        internal void RemoveEntityType(EntityType entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("The EntityType object to be removed is null.");
            }

            foreach (var subGroupItem in this)
            {
                subGroupItem.RemoveEntityType(entity);
            }
        }

        /// <summary>
        /// This method replaces the EntityType from all EntityTypeSubGroup objects in the collection
        /// with the replacement EntityType object.
        /// </summary>
        internal void ReplaceEntityType(EntityType entityTypeToReplace, EntityType replacementEntityType)
        {
            // Unlike AddEntityType and RemoveEntityType, this method does no null check, so the
            // handling of null arguments is left to each subgroup.
            foreach (var subGroupItem in this)
            {
                subGroupItem.ReplaceEntityType(entityTypeToReplace, replacementEntityType);
            }
        }

        /// <summary>
        /// This method refreshes the references found in all EntityTypeSubGroup items
        /// from the given given list of EntityType objects.
        /// </summary>
        /// <params name="entityTypes">A master list of EntityType items to reference against.</params>
        /// <returns>True if any related entity types were re-established; otherwise False</returns>       
        internal bool RefreshEntityTypeReferences(EntityTypeCollection entityTypes)
        {
            // The |= operator evaluates the right side fully, so every subgroup is refreshed even
            // after one has already reported a change.
            bool result = false;
            foreach (var subGroup in this)
            {
                result |= subGroup.RefreshEntityTypeReferences(entityTypes);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// This method creates a (deep) copy of the (full and complete) EntityTypeSubGroupCollection object.
        /// </summary>       
        public EntityTypeSubGroupCollection Copy()
        {
            EntityTypeSubGroupCollection typeSubGroupsColl = new EntityTypeSubGroupCollection();
            foreach (var item in this)
            {
                // The copy depends on EntityTypeSubGroup.Copy for how deep each item is copied.
                // The new collection itself holds no references to this one's list.
                typeSubGroupsColl.Add(item.Copy());
            }
            return typeSubGroupsColl;
        }

    }//....end of EntityTypeSubGroupCollection class
}
