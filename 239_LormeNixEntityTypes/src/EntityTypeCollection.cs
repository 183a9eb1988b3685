using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Represents a collection of <see cref="EntityType"/> objects.
    /// </summary>
    /// <seealso cref="System.Collections.ObjectModel.Collection{EntityType}" />
    public class EntityTypeCollection :  Collection<EntityType>
    {
        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the Ids of the <see cref="EntityType">entity types</see> in this collection.
        /// </summary>
        /// <value>
        /// The Ids of the <see cref="EntityType">entity types</see> in this collection.
        /// </value>
        public IEnumerable<Guid> IDs
        {
             get
            {
                // Deferred LINQ query: it is re-evaluated on each enumeration and reflects later
                // changes to the collection.
                return from x in this select x.ID;
            }
        }

        /// <summary>
        /// Gets the names of the <see cref="EntityType">entity types</see> in this collection.
        /// </summary>
        /// <value>
        /// The names of the <see cref="EntityType">entity types</see> in this collection as a string.
        /// </value>
        public List<string> Names
        {
             get
            {
                List<string> names = new List<string>();
                foreach (EntityType et in this)
                    names.Add(et.Name);

                return names;
            }
        }

        /// <summary>
        /// Gets the <see cref="EntityType">entity type</see> with the specified id.
        /// </summary>
        /// <value>
        /// The <see cref="EntityType">entity type</see>.
        /// </value>
        public EntityType this[Guid id]
        {
            get 
            {
                // Guid.Empty never matches, even if an entity type happens to carry an empty ID.
                if (id == Guid.Empty)
                    return null;

                return this.FirstOrDefault(et => (et.ID == id));
            }
        }

        /// <summary>
        /// Gets the <see cref="EntityType">entity type</see> with the specified id.
        /// </summary>
        /// <value>
        /// The <see cref="EntityType">entity type</see>.
        /// </value>
        public EntityType this[Guid? id]
        {
            get
            {
                if (!id.HasValue)
                    return null;

                return this[id.Value];
            }
        }

        #endregion Public Properties

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeCollection"/> class.
        /// </summary>
        public EntityTypeCollection()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeCollection"/> class.
        /// </summary>
        /// <param name="initialCapacity">The initial capacity.</param>
        public EntityTypeCollection(int initialCapacity)
            : base (new List<EntityType>(initialCapacity))
        { }

        #endregion Constructors

        #region Methods

        #region Internal Methods

        #region FromXML

        /// <summary>
		/// Creates a new <see cref="EntityTypeCollection"/> instance from the specified xml.
		/// </summary>
        /// <param name="typesXML">The types XML.</param>
		/// <param name="extractEntityTypeIDsOnly">Flag indicating whether to just extract the collection of entity type ids.</param>
		/// <param name="isActiveCollection">Flag indicating whether to the create the collection as active or obsolete.</param>
		/// <param name="sourceColl">The source collection is needed if just entity type ids are being read from the xml.</param>
        /// <returns>The new <see cref="EntityTypeCollection" /> instance.</returns>
        internal static EntityTypeCollection FromXML(string typesXML, bool extractEntityTypeIDsOnly, bool isActiveCollection, EntityTypeCollection sourceColl)
        {
            // Two modes: full mode reads complete types under an active or obsolete prefixed tag;
            // ID-only mode reads bare IDs under the unprefixed tag and resolves each one against
            // sourceColl.
            EntityTypeCollection workingTypeCollection = null;

            // Test parameters
            if (extractEntityTypeIDsOnly && sourceColl == null)
                throw new ArgumentNullException("sourceColl");

            // Exit if no valid xml.
            if (String.IsNullOrWhiteSpace(typesXML))
                throw new XmlException("Empty XML string.");

            // Load the xml into an XML document
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(typesXML);
            XmlElement objectElement = xmlDoc.DocumentElement;

            // Build the expected node name
            string nodeName = string.Empty;

            // The prefix must match exactly what ToXML writes for the same flags, or the tag check
            // below rejects the document.
            if (!extractEntityTypeIDsOnly)
                nodeName += (isActiveCollection ? XmlTags.XmlActiveIndicator : XmlTags.XmlObsoleteIndicator);

            nodeName += XmlTags.XmlTypeCollectionHeader;

            // Exit if no defined element tag.
            if (objectElement == null)
                throw new XmlException(String.Format("Missing XML element tag ('{0}').", nodeName)); 
        
            // Exit if the element tag name is not the expected one.
            if (objectElement.Name != nodeName)
                throw new XmlException(String.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", 
                                                     objectElement.Name,
                                                     nodeName));

            // Verify that the count of types to be read in is defined.
            XmlAttribute countAttribute = (XmlAttribute)objectElement.Attributes.GetNamedItem(XmlTags.XmlTypeCollectionCount);
            if (countAttribute == null)
                throw new XmlException(String.Format("Missing XML attribute ('{0}') in element '{1}'.",
                                                     XmlTags.XmlTypeCollectionCount,
                                                     nodeName));

            // Convert.ToInt32 throws on a non-numeric count. The count is only checked after every
            // child has been read.
            int typesCount = Convert.ToInt32(countAttribute.Value);

            workingTypeCollection = new EntityTypeCollection();

            // Loop through the whole collection of supported entity types
            foreach (XmlElement typeElement in objectElement.ChildNodes)
            {
                // Extract the individual entity type info
                EntityType workingType = EntityType.FromXML(typeElement.OuterXml, extractEntityTypeIDsOnly);

                if (extractEntityTypeIDsOnly)
                {
                    // Find the entity type in the source collection
                    Guid typeID = workingType.ID;
                    // Need to go back to the source collection to get the actual data
                    workingType = sourceColl.Find(typeID);
                    if (workingType == null)
                        throw new XmlException(string.Format("Unable to find Entity Type with ID {0} to add to the collection.", typeID));

                    workingTypeCollection.Add(workingType);
                }
                else
                    workingTypeCollection.Add(workingType);
            }

            // Exit if count of entity types processed doesn't match the type count.
            if (workingTypeCollection.Count != typesCount)
                throw new XmlException("Number of EntityTypes defined in the collection does not match the collection's Count value.");

            return workingTypeCollection;
        }


        #endregion FromXML

        #region ToXML

		/// <summary>
		/// Gets the XML representation of the collection of entity types using either the whole instances
		/// or just the EntityType ID values.
		/// </summary>
        /// <param name="typesColl">The types collection.</param>
		/// <param name="includeEntityTypeIDsOnly">Flag indicating whether to only include type ID in the resulting XML.</param>
        /// <param name="isActiveCollection">Flag indicating whether to the create the collection as active or obsolete.</param>
        /// <returns>
		/// An xml string that represents the collection of entity types.
		/// </returns>
        internal static string ToXML(EntityTypeCollection typesColl, bool includeEntityTypeIDsOnly, bool isActiveCollection)
        {
            if (typesColl == null)
                return String.Empty;

            // Build the xml structure one piece at a time.
            XmlDocument xmlDoc = new XmlDocument();

            string nodeName = string.Empty;
            // The active or obsolete prefix is written only for full serialisation; ID-only lists
            // always use the bare header tag.
            if (!includeEntityTypeIDsOnly)
                nodeName += (isActiveCollection ? XmlTags.XmlActiveIndicator : XmlTags.XmlObsoleteIndicator);

            nodeName += XmlTags.XmlTypeCollectionHeader;

            XmlElement objectElement = xmlDoc.CreateElement(nodeName);
            // The count is written up front; FromXML rejects the document if the number of
            // children differs.
            objectElement.SetAttribute(XmlTags.XmlTypeCollectionCount, typesColl.Count.ToString());

            // Add each of the individual types
            foreach (EntityType et in typesColl)
            {
                string typeXml = EntityType.ToXML(et, includeEntityTypeIDsOnly);
                // One type that fails to serialise discards the whole collection's XML.
                if (String.IsNullOrWhiteSpace(typeXml))
                    return String.Empty;

                XmlDocumentFragment docFrag = xmlDoc.CreateDocumentFragment();
                docFrag.InnerXml = typeXml;
                objectElement.AppendChild(docFrag);
            }

            xmlDoc.AppendChild(objectElement);

            return xmlDoc.OuterXml;
        }

        #endregion ToXML

        /// <summary>
        /// Finds the <see cref="EntityType">entity type</see> with the specified id.
        /// </summary>
        /// <param name="id">The <see cref="Guid"/> id.</param>
        /// <returns>An <see cref="EntityType"/>.</returns>
        public EntityType Find(Guid id)
        {
            return this[id];
        }


        /// <summary>
        /// Finds the specified name. The search is not case sensitive.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="usage">The usage category.</param>
        /// <returns>The entity type that matches the name provided.</returns>
        public EntityType Find(string name, EntityTypeUsageCategory usage)
        {
            // Matches the full name case-insensitively, not the effective name, so "Front Door"
            // and "frontdoor" do not match here.
            return this.FirstOrDefault(et => ((0 == String.Compare(et.Name, name, true)) &&
                                              (et.Usage == usage)));
        }

        /// <summary>
        /// Finds the by effective name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal EntityType FindByEffectiveName(string name)
        {
            string effectiveName = EntityType.GetEffectiveName(name);

            // Recomputes the effective name of every entry on each call; the first match in
            // collection order wins.
            return this.FirstOrDefault(et => EntityType.GetEffectiveName(et.Name) == effectiveName);
        }

        /// <summary>
        /// Determines whether this collection contains the specified <see cref="Guid"/>.
        /// </summary>
        /// <param name="id">The <see cref="Guid"/>.</param>
        /// <returns>
        ///   <c>true</c> if this collection contains the specified <see cref="Guid"/>; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(Guid id)
        {
            return (null != this.Find(id));
        }

        /// <summary>
        /// Gets the index where the specified id is found.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The index value.</returns>
        internal int IndexOf(Guid id)
        {
            int foundIndex = -1;
            foreach (EntityType foundType in this)
            {
                if (foundType.ID == id)
                {
                    // Uses the reference-based IndexOf to get the position; this gives the first
                    // occurrence of that instance.
                    foundIndex = this.IndexOf(foundType);
                    break;
                }
            }
            return foundIndex;
        }

        /// <summary>
        /// Finds special type
        /// </summary>
        internal EntityType FindSpecialType()
        {
            return this.FirstOrDefault(et => ((et.IsSpecialEntity)));
        }

        /// <summary>
        /// Finds default type
        /// </summary>
        internal EntityType FindDefaultType()
        {
            return this.FirstOrDefault(et => ((et.IsDefaultEntity)));
        }

        /// <summary>
        /// Adds the entity type.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <exception cref="System.ArgumentNullException">The EntityType object to be added is null.</exception>
        internal void AddEntityType(EntityType entity)
        {
            if (entity == null)
                throw new ArgumentNullException("The EntityType object to be added is null.");

            // Additions and insertions with an ID already present are silently ignored, which
            // keeps IDs unique when only these methods are used.
            if (!this.Contains(entity.ID))
                Add(entity);
        }

        /// <summary>
        /// Adds entity types in the collection to this collection.
        /// </summary>
        /// <param name="coll">The types collection.</param>
        /// <exception cref="System.ArgumentNullException">The EntityType collection to be added is null.</exception>
        internal void AddRange(IEnumerable<EntityType> coll)
        {
            if (coll == null)
                throw new ArgumentNullException("The EntityType collection to be added is null.");

            foreach (EntityType coll_entity in coll)
            {
                this.AddEntityType(coll_entity);
            }
        }

        /// <summary>
        /// Inserts the entity type at the specified index.
        /// </summary>
        /// <param name="indexToInsertAt">The index to insert at.</param>
        /// <param name="entity">The entity.</param>
        /// <exception cref="System.ArgumentNullException">The EntityType object to be inserted is null.</exception>
        internal void InsertEntityType(int indexToInsertAt, EntityType entity)
        {
            if (entity == null)
                throw new ArgumentNullException("The EntityType object to be inserted is null.");

            if (!this.Contains(entity.ID))
                Insert(indexToInsertAt, entity);
        }

        /// <summary>
        /// Removes the entity type.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <exception cref="System.ArgumentNullException">The EntityType object to be removed is null.</exception>
        internal void RemoveEntityType(EntityType entity)
        {
            if (entity == null)
                throw new ArgumentNullException("The EntityType object to be removed is null.");

            int indexToRemove = IndexOf(entity.ID);

            if (indexToRemove != -1)
                RemoveAt(indexToRemove);
        }

        /// <summary>
        /// Replaces the entity type.
        /// </summary>
        /// <param name="entityTypeToReplace">The type to replace.</param>
        /// <param name="replacementEntityType">The type to replace it with.</param>
        /// <exception cref="System.ArgumentNullException">Either the EntityType object to be replaced or the EntityType object to replace it with is null.</exception>
        internal void ReplaceEntityType(EntityType entityTypeToReplace, EntityType replacementEntityType)
        {
            if (entityTypeToReplace == null || replacementEntityType == null)
                throw new ArgumentNullException("Either the EntityType object to be replaced or the EntityType object to replace it with is null.");

            int foundIndex = IndexOf(entityTypeToReplace.ID);
            if (foundIndex != -1)
            {
                // The original is removed first, so the replacement can be inserted even when it
                // shares the same ID. If the replacement's ID matches another entry, it is not
                // inserted and the slot is lost.
                this.RemoveAt(foundIndex);
                this.InsertEntityType(foundIndex, replacementEntityType);
            }
        }
        /// <summary>
        /// Refreshes the entity type references.
        /// </summary>
        /// <param name="entityTypes">The entity types.</param>
        /// <returns>true if the entity types are refreshed, otherwise false.</returns>
        internal bool RefreshEntityTypeReferences(EntityTypeCollection entityTypes)
        {
            // Declarations
            bool isRefreshed = false;

            // Loop through the supplied collection
            foreach (EntityType suppliedEntityType in entityTypes)
            {
                // Find corresponding entity in this collection
                int foundIndex = IndexOf(suppliedEntityType.ID);
                if (foundIndex != -1)
                {
                    // Found it
                    this[foundIndex] = suppliedEntityType;
                    isRefreshed = true;
                }
            }

            return isRefreshed;
        }
        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Gets a copy of this entity type collection.
        /// </summary>
        /// <returns>A new EntityTypeCollection instance.</returns>
        public EntityTypeCollection Copy()
        {
            EntityTypeCollection newCollection = new EntityTypeCollection();
            foreach (EntityType et in this)
            {
                // Deep copy: each entity is copied, so the new collection shares no EntityType
                // instances with this one.
                newCollection.Add(et.Copy());
            }

            return newCollection;
        }

        #endregion Public Methods
        #endregion Methods
    }
}
