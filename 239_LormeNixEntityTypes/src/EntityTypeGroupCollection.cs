using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Object collection class containing EntityTypeGroup objects.
    /// </summary>
    public class EntityTypeGroupCollection : Collection<EntityTypeGroup>
    {
        /// <summary>
        /// Generates a new EntityTypeGroupCollection object based on the provied master list of EntityTypes and provided XML string.
        /// </summary>
        /// <param name="groupsXML">String containing XML data.</param>
        /// <param name="masterTypesColl">Master list of EntityTypes.</param>
        /// <returns>A new EntityTypeGroupCollection object.</returns>
        internal static EntityTypeGroupCollection FromXML(string groupsXML, EntityTypeCollection masterTypesColl)
        {
            // Stays null until the header and Count checks pass, so nothing is built from a
            // document that fails them.
            EntityTypeGroupCollection newGroups = null;

            // The master list is checked before the XML, so a null list is reported even when the
            // XML string is also empty.
            if (masterTypesColl == null)
            {
                throw new System.ArgumentNullException("masterTypesColl");
            }

            if (string.IsNullOrWhiteSpace(groupsXML))
            {
                throw new System.Xml.XmlException("Empty XML string.");
            }

            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException on malformed text, so only well-formed documents reach
            // the tag checks below.
            doc.LoadXml(groupsXML);

            /* get the start of the collection container XML element ("<Groups>")  */
            XmlElement collectionElement = doc.DocumentElement;
            if (collectionElement == null)
            {
                string errMsg = string.Format("Missing XML element tag ('{0}').", XmlTags.XmlGroupCollectionHeader);
                throw new System.Xml.XmlException(errMsg);
            }

            // The tag name is compared case-sensitively, so a root spelled with different casing
            // is rejected.
            if (collectionElement.Name != XmlTags.XmlGroupCollectionHeader)
            {
                string errMsg = string.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", collectionElement.Name, XmlTags.XmlGroupCollectionHeader);
                throw new System.Xml.XmlException(errMsg);
            }

            /* get the expected collection count "Count="X"" */
            XmlAttribute countElement = (XmlAttribute)collectionElement.Attributes.GetNamedItem(XmlTags.XmlGroupCollectionCount);
            if (countElement == null)
            {
                string errMsg = string.Format("Missing XML attribute ('{0}') in element '{1}'.", XmlTags.XmlGroupCollectionCount, XmlTags.XmlGroupCollectionHeader);
                throw new System.Xml.XmlException(errMsg);
            }

            // Convert.ToInt32 throws FormatException for non-numeric text and OverflowException
            // beyond Int32 range, not XmlException.
            int expectedCollCount = System.Convert.ToInt32(countElement.Value);

            /* get each Group XML element in the collection */
            newGroups = new EntityTypeGroupCollection();
            // Each child node is cast to XmlElement, so a comment or text node between groups
            // throws InvalidCastException here.
            foreach (XmlElement groupElement in collectionElement.ChildNodes)
            {
                // Each group is parsed from its own OuterXml against the same master list, so the
                // groups resolve their types from one shared source.
                EntityTypeGroup newGroup = EntityTypeGroup.FromXML(groupElement.OuterXml, masterTypesColl);
                newGroups.Add(newGroup);
            }

            // The count is checked only after every group has parsed, so a bad group fails first
            // with its own error. Add does not skip duplicates, so repeated groups are counted in
            // full.
            if (newGroups.Count != expectedCollCount)
            {
                /* number of elements in this collection does not match the stored Count value. */
                throw new System.Xml.XmlException("Number of EntityType Groups defined in the collection does not match the collection's Count value.");
            }
            return newGroups;
        }

        /// <summary>
        /// Converts the EntityTypeGroupCollection to an XML formatted string.
        /// </summary>
        /// <param name="groupsColl">EntityTypeGroupCollection object to convert to an XML formatted string.</param>
        /// <returns>A XML formatted string that represents the object.</returns>
        internal static string ToXML(EntityTypeGroupCollection groupsColl)
        {
            if (groupsColl == null)
            {
                // A null collection gives an empty string rather than an empty Groups element, and
                // FromXML rejects an empty string, so null does not round-trip.
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();

            /* create the parent element ("<Groups>") */
            XmlElement parentElement = doc.CreateElement(XmlTags.XmlGroupCollectionHeader);

            /* create and set the Count attribute value */
            parentElement.SetAttribute(XmlTags.XmlGroupCollectionCount, groupsColl.Count.ToString());

            /* now convert each individual Group object and add its XML data to the parent document */
            foreach (EntityTypeGroup aGrp in groupsColl)
            {
                // If any group yields empty XML, the whole collection serialises to an empty
                // string, not a partial document.
                string grpXml = EntityTypeGroup.ToXML(aGrp);
                if (string.IsNullOrWhiteSpace(grpXml))
                {
                    return string.Empty;
                }

                // A fragment lets the group's markup be parsed into this document; a node from
                // another XmlDocument could not be appended directly.
                XmlDocumentFragment docFrag1 = doc.CreateDocumentFragment();
                docFrag1.InnerXml = grpXml;

                parentElement.AppendChild(docFrag1);
            }
            /* done with all the object conversions - return */

            doc.AppendChild(parentElement);

            // The Count attribute is written from the collection's Count, so it always matches the
            // number of appended groups that FromXML will check.
            return doc.OuterXml;
        }


        #region public properties and methods

        /// <summary>
        /// Gets the EntityTypeGroup object for the specified unique ID.
        /// </summary>
        public EntityTypeGroup this[System.Guid id]
        {
            get
            {
                // Guid.Empty is treated as "no group" and returns null without a search, even if a
                // group holds an empty ID.
                if (id == System.Guid.Empty)
                {
                    return null;
                }

                // Returns the first match only; IDs are not checked for uniqueness when groups are
                // added.
                return this.FirstOrDefault(etg => etg.ID == id);
            }
        }
        /// <summary>
        /// A null Guid returns null, and a non-null value defers to the Guid indexer, so Guid.Empty
        /// is also null here.
        /// </summary>
        public EntityTypeGroup this[System.Guid? id]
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
        /// Returns the EntityTypeGroup object for the specified unique ID.
        /// </summary>
        public EntityTypeGroup Find(System.Guid id)
        {
            return this[id];
        }

        /// <summary>
        /// Returns the EntityTypeGroup object for the specified name.
        /// </summary>
        public EntityTypeGroup Find(string name)
        {
            // The name match ignores case using the current culture; a null name matches only a
            // group whose Name is also null.
            return this.FirstOrDefault(etg => string.Compare(etg.Name, name, true) == 0);
        }
        /// <summary>
        /// Returns the Labeling EntityTypeGroup object.
        /// </summary>
        public EntityTypeGroup FindLabelingGroup()
        {
            // Returns the first flagged group; nothing here stops several groups from carrying the
            // same flag.
            return this.FirstOrDefault(etg => etg.IsLabelingGroup);

        }

        /// <summary>
        /// Returns the Materials EntityTypeGroup object.
        /// </summary>
        public EntityTypeGroup FindMaterialsGroup()
        {
            return this.FirstOrDefault(etg => etg.IsMaterialsGroup);
        }

        /// <summary>
        /// Returns the RoundingWastage EntityTypeGroup object.
        /// </summary>
        public EntityTypeGroup FindRoundingWastageGroup()
        {
            return this.FirstOrDefault(etg => etg.IsRoundingWastageGroup);
        }

        /// <summary>
        /// Returns true if an EntityTypeGroup object with the specified ID exists in the collection, false otherwise.
        /// </summary>
        public bool Contains(System.Guid id)
        {
            // Inherits the Guid.Empty rule from the indexer, so Contains(Guid.Empty) is always
            // false.
            return this.Find(id) != null;
        }

        /// <summary>
        /// Returns true if an EntityTypeGroup object with the specified Name exists in the collection, false otherwise.
        /// </summary>
        public bool Contains(string name)
        {
            return this.Find(name) != null;
        }

        /// <summary>
        /// Adds the specified EntityType object to all of the EntityTypeGroup objects in the collection.
        /// </summary>
        /// <param name="entity">EntityType object to add.</param>
        internal void AddEntityType(EntityType entity)
        {
            if (entity == null)
            {
                // The single string argument is taken as the parameter name, not as the message.
                throw new System.ArgumentNullException("The EntityType object to be added is null.");
            }

            // Every group receives the type; whether a group skips a duplicate is left to
            // EntityTypeGroup.AddEntityType.
            foreach (EntityTypeGroup aGrp in this)
            {
                aGrp.AddEntityType(entity);
            }
        }


        /// <summary>
        /// Removes the specified EntityType object from all of the EntityTypeGroup objects in the collection.
        /// </summary>
        /// <param name="entity">EntityType object to remove.</param>
        internal void RemoveEntityType(EntityType entity)
        {
            if (entity == null)
            {
                throw new System.ArgumentNullException("The EntityType object to be removed is null.");
            }

            foreach (EntityTypeGroup aGrp in this)
            {
                aGrp.RemoveEntityType(entity);
            }
        }


        /// <summary>
        /// Replaces the specified EntityType object with another EntityType object for all of the EntityTypeGroup objects in the collection.
        /// </summary>
        /// <param name="entityTypeToReplace">EntityTypeto be replaced.</param>
        /// <param name="replacementEntityType">The replacement EntityType.</param>
        internal void ReplaceEntityType(EntityType entityTypeToReplace, EntityType replacementEntityType)
        {
            // Neither argument is checked here; null handling is left to each group.
            foreach (EntityTypeGroup etg in this)
            {
                etg.ReplaceEntityType(entityTypeToReplace, replacementEntityType);
            }
        }

        /// <summary>
        /// Refreshes each EntityTypeGroup to reference the specified master EntityType list.
        /// </summary>
        /// <param name="entityTypes">EntityTypeCollection object containing the master list of EntityType objects.  These must be the source objects expected by this group.</param>
        /// <returns>Returns true if any EntityTypeGroup objects had to get new EntityType references, false if no EntityTypeGroup object references were changed.</returns>
        internal bool RefreshEntityTypeReferences(EntityTypeCollection entityTypes)
        {
            bool refreshedAReference = false;

            foreach (EntityTypeGroup etg in this)
            {
                // A non-short-circuit OR so every group is refreshed even after one has reported a
                // change.
                refreshedAReference |= etg.RefreshEntityTypeReferences(entityTypes);
            }
            return refreshedAReference;
        }

        /// <summary>
        /// Returns a deep copy of this collection and its members.
        /// </summary>
        /// <returns>A new EntityTypeGroupCollection object that is a deep copy of this one.</returns>
        public EntityTypeGroupCollection Copy()
        {
            EntityTypeGroupCollection newColl = new EntityTypeGroupCollection();
            foreach (EntityTypeGroup grp in this)
            {
                // Add keeps duplicates and order, so the copy holds the same number of groups as
                // this one.
                newColl.Add(grp.Copy());
            }
            return newColl;
        }

        #endregion
    }
}
