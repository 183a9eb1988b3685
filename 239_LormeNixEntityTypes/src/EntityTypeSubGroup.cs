/*
 * Groups a named, ordered set of entity types under a Guid ID and a usage category taken from the
 * first entity type in the set. The ID is either parsed from text or generated. FromXML and ToXML
 * read and write four child elements in a fixed order: ID, name, entity type collection and usage
 * category. Usage is assigned when the collection holds one entity type after an add or insert,
 * and reset to Unknown when it becomes empty; other changes leave it as it is. The remaining
 * helpers gather visible member options from every entity type, dropping duplicates.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes
{
    /// <summary>
    ///   EntityTypeSubGroup class is part of the EntityTypeCatalog class.  It is
    ///   a mechanism used for grouping related EntityTypes.  An instance of
    ///   EntityTypeSubGroup appears as a child of some EntityTypeGroup.
    /// </summary>
    public class EntityTypeSubGroup
    {
        #region Members

        private Guid _id;
        private string _name;
        private EntityTypeCollection _entityTypes;
        /// <summary>
        /// Usage category for the whole group. It follows the first entity type only at the points
        /// described for add, insert and remove.
        /// </summary>
        private EntityTypeUsageCategory _usage;

        #endregion

        #region Property Interfaces

        /// <summary>
        ///   Unique identifier for the EntityTypeSubGroup.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
            internal set
            {
                _id = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            internal set
            {
                _name = value;
            }
        }

        /// <summary>
        ///   The EntityType objects grouped by this EntityTypeSubGroup object.
        /// </summary>
        public EntityTypeCollection EntityTypes
        {
            get
            {
                return _entityTypes;
            }
            internal set
            {
                _entityTypes = value;
            }
        }

        /// <summary>
        ///   The usage of this EntityTypeSubGroup object.
        /// </summary>
        public EntityTypeUsageCategory Usage
        {
            get
            {
                return _usage;
            }
            private set
            {
                _usage = value;
            }
        }

        /// <summary>
        ///   Number of EntityTypes.
        /// </summary>
        internal int NumberOfEntityTypes
        {
            get
            {
                return _entityTypes.Count;
            }
        }

        public IEnumerable<Guid> EntityTypeIDs
        {
            get
            {
                return _entityTypes.IDs;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The entities argument must not be null, because Enumerable.Any throws
        /// ArgumentNullException on null. With an empty collection, Usage keeps the enum's default
        /// value.
        /// </summary>
        internal EntityTypeSubGroup(string id, string displayName, EntityTypeCollection entities)
        {
            this.Name = displayName;
            this.EntityTypes = entities;
            
            if (entities.Any())
            {
                this.Usage = entities[0].Usage;
            }

            this.SetID(id);
        }

        /// <summary>
        /// Same as the other constructor, except the ID comes from IDGenerator.GenerateGuid instead
        /// of parsed text.
        /// </summary>
        internal EntityTypeSubGroup(string displayName, EntityTypeCollection entities)
        {
            this.Name = displayName;
            this.EntityTypes = entities;

            if (entities.Any())
            {
                this.Usage = entities[0].Usage;
            }

            this.SetID();
        }

        /// <summary>
        /// Leaves every field at its default, including a null entity type collection. Only FromXML
        /// and Copy use it, and both fill the fields in afterwards.
        /// </summary>
        private EntityTypeSubGroup()
        {
        }

        #endregion

        #region Xml Functions

        /// <summary>
        /// Reads children by position rather than by name, so the order ID, name, entity types,
        /// usage category is required. Entity types are resolved against masterTypesColl, which
        /// must not be null.
        /// </summary>
        internal static EntityTypeSubGroup FromXML(string subGroupXML, EntityTypeCollection masterTypesColl)
        {
            EntityTypeSubGroup subGroup = null;

            if (masterTypesColl == null)
            {
                throw new ArgumentNullException("masterTypesColl");
            }

            if (string.IsNullOrWhiteSpace(subGroupXML))
            {
                throw new XmlException("Empty XML string.");
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(subGroupXML);

            XmlElement docElement = doc.DocumentElement;

            // The returned text is ignored here; only the call's handling of the root element
            // matters.
            XmlConversionHelper.ExtractXmlElementText(docElement, XmlTags.XmlSubGroupHeader);

            subGroup = new EntityTypeSubGroup();

            // Each step casts the sibling node to XmlElement, so a non-element child such as a
            // comment raises InvalidCastException.
            XmlElement curElement = (XmlElement)docElement.FirstChild;

            subGroup.ID = IDGenerator.CreateGuid(XmlConversionHelper.ExtractXmlElementText(curElement, XmlTags.XmlSubGroupID));

            curElement = (XmlElement)curElement.NextSibling;

            subGroup.Name = XmlConversionHelper.ExtractXmlElementText(curElement, XmlTags.XmlSubGroupName);

            curElement = (XmlElement)curElement.NextSibling;

            if (curElement == null)
            {
                throw new XmlException("Missing EntityTypes XML element tag.");
            }

            // Both flags are passed as true, matching the ToXML call, and the master collection is
            // supplied so entries can be resolved against it.
            subGroup.EntityTypes = EntityTypeCollection.FromXML(curElement.OuterXml, true, true, masterTypesColl);

            curElement = (XmlElement)curElement.NextSibling;

            EntityTypeUsageCategory usageCat;
            // An unparsable usage value does not throw; Usage simply keeps its default.
            if (Enum.TryParse(XmlConversionHelper.ExtractXmlElementText(curElement, XmlTags.XmlSubGroupUsageCat), out usageCat))
            {
                subGroup.Usage = usageCat;
            }

            curElement = (XmlElement)curElement.NextSibling;

            // Anything after the usage element is rejected, so the element count is exactly four.
            if (curElement != null)
            {
                throw new XmlException(string.Format("Unexpected additional XML element ('{0}').", curElement.Name));
            }

            return subGroup;
        }

        /// <summary>
        /// Returns an empty string for a null group. It also returns an empty string when the
        /// entity type collection serializes to blank, so no partial document is produced.
        /// </summary>
        internal static string ToXML(EntityTypeSubGroup subGroup)
        {
            if (subGroup == null)
            {
                return string.Empty;
            }

            XmlDocument doc = new XmlDocument();

            // Create the EntityTypeSubGroup element header
            XmlElement rootElement = doc.CreateElement(XmlTags.XmlSubGroupHeader);

            // Create the ID element
            XmlElement idElement = doc.CreateElement(XmlTags.XmlSubGroupID);
            XmlText idText = doc.CreateTextNode(subGroup.ID.ToString());

            idElement.AppendChild(idText);
            rootElement.AppendChild(idElement);

            // Create the Name element
            XmlElement nameElement = doc.CreateElement(XmlTags.XmlSubGroupName);
            XmlText nameText = doc.CreateTextNode(subGroup.Name);

            nameElement.AppendChild(nameText);
            rootElement.AppendChild(nameElement);

            // Create the EntityTypes (aka collection) element
            string entityTypesXML = EntityTypeCollection.ToXML(subGroup.EntityTypes, true, true);
            if ((string.IsNullOrWhiteSpace(entityTypesXML)))
            {
                return string.Empty;
            }

            XmlDocumentFragment entitiesFragment = doc.CreateDocumentFragment();
            entitiesFragment.InnerXml = entityTypesXML;
            rootElement.AppendChild(entitiesFragment);

            // Create the Usage Category element
            XmlElement usageElement = doc.CreateElement(XmlTags.XmlSubGroupUsageCat);
            // The "g" format writes the enum name, or its number if the value is undefined, and
            // FromXML's Enum.TryParse can read back either form.
            XmlText usageValue = doc.CreateTextNode(Enum.Format(typeof(EntityTypeUsageCategory), subGroup.Usage, "g"));

            usageElement.AppendChild(usageValue);
            rootElement.AppendChild(usageElement);

            // Append the root the document before returning the document as a string.
            doc.AppendChild(rootElement);

            return doc.OuterXml;
        }
        #endregion

        #region Overridden Functions

        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        public EntityTypeSubGroup Copy()
        {
            EntityTypeSubGroup group = new EntityTypeSubGroup();

            // Rebuilding the Guid from its bytes yields an equal ID, so the copy keeps the same
            // identity value.
            group.ID = new Guid(this.ID.ToByteArray());
            group.Name = this.Name;
            // The entity type collection is copied through its own Copy method rather than shared
            // by reference.
            group.EntityTypes = this.EntityTypes.Copy();
            group.Usage = this.Usage;

            return group;
        }

        /// <summary>
        /// Get the First Time member options for all entities in the sub group.
        /// </summary>
        /// <returns>Unique entity type member options visible</returns>
        public EntityTypeMemberOptionCollection GetUniqueVisibleMemberTypes()
        {
            // Deduplicates by member Type. The first visible option found, scanning entity types
            // and then their options in order, is kept.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();

            foreach (EntityType entity in this.EntityTypes)
            {
                foreach (EntityTypeMemberOption member in entity.MemberOptions)
                {
                    if (member.Visible && !memberOptions.Contains(member.Type))
                    {
                        memberOptions.AddMember(member);
                    }
                }
            }

            return memberOptions;
        }

        /// <summary>
        /// Gets the unique names from visible member type.
        /// </summary>
        /// <returns>Unique entity type member option names visible</returns>
        public IEnumerable<string> GetUniqueNamesFromVisibleMemberTypes()
        {
            // Deduplicates by TypeName instead of Type, so two options with different types but
            // the same name appear only once here. List.Contains makes each check linear.
            List<string> memberNames = new List<string>();

            foreach (EntityType entity in this.EntityTypes)
            {
                foreach (EntityTypeMemberOption member in entity.MemberOptions)
                {
                    if (member.Visible && !memberNames.Contains(member.TypeName))
                    {
                        memberNames.Add(member.TypeName);
                    }
                }
            }

            return memberNames;
        }

        #region Internal Functions

        /// <summary>
        ///   Adds an EntityType object to the internal EntityTypeCollection
        ///   object.
        /// </summary>
        internal void AddEntityType(EntityType entity)
        {
            this.EntityTypes.AddEntityType(entity);

            // Usage is taken only when the collection now holds exactly one entity type. Adding a
            // second type with a different usage leaves the group's usage unchanged.
            if (this.EntityTypes.Count == 1)
            {
                this.Usage = this.EntityTypes[0].Usage;
            }
        }

        /// <summary>
        /// Inserts an EntityType object to the internal EntityTypeCollection
        /// object at a specified index.
        /// </summary>
        internal void InsertEntityType(int indexToInsertAt, EntityType entity)
        {
            this.EntityTypes.InsertEntityType(indexToInsertAt, entity);

            if (this.EntityTypes.Count == 1)
            {
                this.Usage = this.EntityTypes[0].Usage;
            }
        }

        /// <summary>
        ///   Removes an EntityType object from the internal EntityTypeCollection
        ///   object.  The Usage property is individually recomputed to reflect
        ///   a change in the collection of EntityType objects.
        /// </summary>
        internal void RemoveEntityType(EntityType entity)
        {
            this.EntityTypes.RemoveEntityType(entity);

            // Usage is reset only when the last entity type is removed. Removing the first of
            // several does not recompute it.
            if (!this.EntityTypes.Any())
            {
                this.Usage = EntityTypeUsageCategory.Unknown;
            }
        }

        internal void ReplaceEntityType(EntityType entityTypeToReplace, EntityType replacementEntityType)
        {
           // Usage is not updated here, even if the replaced entity type was the one Usage came
           // from.
           EntityTypes.ReplaceEntityType(entityTypeToReplace, replacementEntityType);
        }

        internal bool SwapEntityTypePositions(int index1, int index2)
        {
            bool success = false;

            // Out-of-range indexes return false and leave the collection unchanged. Equal valid
            // indexes return true with no effect.
            if ((index1 >= 0) && (index1 < _entityTypes.Count) && (index2 >= 0) && (index2 < _entityTypes.Count))
            {
                EntityType tempEntity = EntityTypes[index1];
                EntityTypes[index1] = EntityTypes[index2];
                EntityTypes[index2] = tempEntity;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Refreshes the sub group's reference to the correct entity type
        /// </summary>
        /// <param name="entityTypes">all the entity types in the entity type collection</param>
        internal bool RefreshEntityTypeReferences(EntityTypeCollection entityTypes)
        {
            bool isRefreshed = false;

            // Because isRefreshed starts false, the OR-assignment simply passes on the
            // collection's result.
            isRefreshed |= this.EntityTypes.RefreshEntityTypeReferences(entityTypes);

            return isRefreshed;
        }

        #endregion

        #region Private Functions

        /// <summary>
        ///   Sets the unique identifier
        /// </summary>
        private void SetID()
        {
            ID = IDGenerator.GenerateGuid();
        }

        private void SetID(string text)
        {
            // Parses the ID from text through IDGenerator.CreateGuid, the same call FromXML uses.
            this.ID = IDGenerator.CreateGuid(text);
        }

        #endregion
    }
}
