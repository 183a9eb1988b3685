using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Linq;

using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Represents a group of <see cref="EntityType">entity types</see>.
    /// </summary>
    public class EntityTypeGroup
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// The _id field.
        /// </summary>
        private Guid _id;
        /// <summary>
        /// The _name field.
        /// </summary>
        private string _name;
        /// <summary>
        /// The _subGroups field.
        /// </summary>
        private EntityTypeSubGroupCollection _subGroups;
        /// <summary>
        /// The _entityTypes field.
        /// </summary>
        private EntityTypeCollection _entityTypes;
        /// <summary>
        /// The _isLabelingGroup field.
        /// </summary>
        private bool _isLabelingGroup;
        /// <summary>
        /// The _isMaterialsGroup field.
        /// </summary>
        private bool _isMaterialsGroup;
        /// <summary>
        /// The _isRoundingWastageGroup field.
        /// </summary>
        private bool _isRoundingWastageGroup;

        #endregion Private Fields

        #endregion Fields

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the ID value.
        /// </summary>
        /// <value>
        /// The ID value.
        /// </value>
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

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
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
        /// Gets or sets the sub groups.
        /// </summary>
        /// <value>
        /// The sub groups.
        /// </value>
        public EntityTypeSubGroupCollection SubGroups
        {
            get
            {
                return _subGroups;
            }
            internal set
            {
                _subGroups = value;
            }
        }

        /// <summary>
        /// Gets the number of sub groups.
        /// </summary>
        /// <value>
        /// The number of sub groups.
        /// </value>
        public int NumberOfSubGroups
        {
            get
            {
                // Throws NullReferenceException if SubGroups has not been assigned.
                return _subGroups.Count;
            }
        }

        /// <summary>
        /// Gets the sub group ids.
        /// </summary>
        /// <value>
        /// The sub group i ds.
        /// </value>
        public IEnumerable<Guid> SubGroupIDs
        {
            get
            {
                return _subGroups.IDs;
            }
        }
        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets the entity types.
        /// </summary>
        /// <value>
        /// The entity types.
        /// </value>
        internal EntityTypeCollection EntityTypes
        {
            get
            {
                return _entityTypes;
            }
            set
            {
                _entityTypes = value;
            }
        }

        /// <summary>
        /// Gets the number of entity types.
        /// </summary>
        /// <value>
        /// The number of entity types.
        /// </value>
        internal int NumberOfEntityTypes
        {
            get
            {
                return _entityTypes.Count;
            }
        }

        /// <summary>
        /// Gets the entity type ids.
        /// </summary>
        /// <value>
        /// The entity type i ds.
        /// </value>
        internal IEnumerable<Guid> EntityTypeIDs
        {
            get
            {
                return _entityTypes.IDs;
            }
        }

        /// <summary>
        /// Gets or sets if this is a labeling entity type group.
        /// </summary>
        /// <value>
        /// <c>true</c> if this group contains labeling info; otherwise, <c>false</c>.
        /// </value>
        internal bool IsLabelingGroup
        {
            get
            {
                return _isLabelingGroup;
            }
            set
            {
                _isLabelingGroup = value;
            }
        }

        /// <summary>
        /// Gets or sets if this is a materials entity type group.
        /// </summary>
        /// <value>
        /// <c>true</c> if this group contains materials info; otherwise, <c>false</c>.
        /// </value>
        internal bool IsMaterialsGroup
        {
            get
            {
                return _isMaterialsGroup;
            }
            set
            {
                _isMaterialsGroup = value;
            }
        }

        /// <summary>
        /// Gets or sets if this is a rounding and wastage entity type group.
        /// </summary>
        /// <value>
        /// <c>true</c> if this group contains rounding and wastage info; otherwise, <c>false</c>.
        /// </value>
        internal bool IsRoundingWastageGroup
        {
            get
            {
                return _isRoundingWastageGroup;
            }
            set
            {
                _isRoundingWastageGroup = value;
            }
        }
        #endregion Internal Properties

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeGroup"/> class for labeling, materials, etc... 
        /// callers (i.e., we have an exact id based upon callers requirements).
        /// </summary>
        /// <param name="id">The string representing the exact id of this group.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="subGroups">The sub groups.</param>
        /// <param name="entities">The entities.</param>
        internal EntityTypeGroup(string id, string displayName, EntityTypeSubGroupCollection subGroups, EntityTypeCollection entities)
        {
            // The caller supplies the ID text, so the same text always produces the same group ID
            // across sessions.
            Name = displayName;
            SubGroups = subGroups;
            EntityTypes = entities;

            // Set the ID Guid
            SetID(id);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeGroup"/> class.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        /// <param name="subGroups">The sub groups.</param>
        /// <param name="entities">The entities.</param>
        internal EntityTypeGroup(string displayName, EntityTypeSubGroupCollection subGroups, EntityTypeCollection entities)
        {
            // Without explicit ID text the group gets a freshly generated ID, which is only kept
            // across sessions through XML.
            Name = displayName;
            SubGroups = subGroups;
            EntityTypes = entities;

            // Set the ID Guid
            SetID();
        }


        /// <summary>
        /// Prevents a default instance of the <see cref="EntityTypeGroup"/> class from being created.
        /// </summary>
        private EntityTypeGroup()
        { }

        #endregion Constructors

        #region Methods

        #region Internal Methods

        #region FromXML

        /// <summary>
        /// Creates a new <see cref="EntityTypeGroup"/> instance from the specified xml.
        /// </summary>
        /// <param name="groupXML">The group XML.</param>
        /// <param name="masterTypesColl">The collection of master entity types.</param>
        /// <returns>The new <see cref="EntityTypeGroup" /> instance.</returns>
        internal static EntityTypeGroup FromXML(string groupXML, EntityTypeCollection masterTypesColl)
        {
            EntityTypeGroup workingTypeGroup = null;

            // Exit if we don't have master entity types to test against.
            if (masterTypesColl == null)
                throw new ArgumentNullException("masterTypesColl");

            // Exit if no valid xml.
            if (String.IsNullOrWhiteSpace(groupXML))
                throw new XmlException("Empty XML string.");

            // Load the xml into an XML document
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(groupXML);

            // Retrieve the EntityTypeGroup element
            XmlElement objectElement = xmlDoc.DocumentElement;
            XmlConversionHelper.ExtractXmlElementText(objectElement, XmlTags.XmlGroupHeader);

            workingTypeGroup = new EntityTypeGroup();

            // Extract/test the ID
            XmlElement groupElement = (XmlElement)objectElement.FirstChild;
            workingTypeGroup.ID = IDGenerator.CreateGuid(XmlConversionHelper.ExtractXmlElementText(groupElement, XmlTags.XmlGroupID));

            // Extract/test the name
            groupElement = (XmlElement)groupElement.NextSibling;
            workingTypeGroup.Name = XmlConversionHelper.ExtractXmlElementText(groupElement, XmlTags.XmlGroupName);

            // Extract/test the subgroups
            groupElement = (XmlElement)groupElement.NextSibling;
            if (groupElement == null)
                throw new XmlException("Missing SubGroups XML element tag.");

            workingTypeGroup.SubGroups = EntityTypeSubGroupCollection.FromXML(groupElement.OuterXml, masterTypesColl);

            // Extract/test the entity types
            groupElement = (XmlElement)groupElement.NextSibling;
            if (groupElement == null)
                throw new XmlException("Missing EntityTypes XML element tag.");

            // Group entity types are stored as IDs only and resolved to the shared instances in
            // masterTypesColl; an unknown ID throws.
            workingTypeGroup.EntityTypes = EntityTypeCollection.FromXML(groupElement.OuterXml, true, true, masterTypesColl);

            // Extract/test the optional items
            groupElement = (XmlElement)groupElement.NextSibling;
            if (groupElement != null)
            {
                // The three flags are read in a fixed order; an element missing from the middle
                // shifts the later ones and fails the tag check.
                workingTypeGroup.IsLabelingGroup = Boolean.Parse(XmlConversionHelper.ExtractXmlElementText(groupElement, XmlTags.XmlGroupLabelingGroupOpt));
                groupElement = (XmlElement)groupElement.NextSibling;
            }
            if (groupElement != null)
            {
                workingTypeGroup.IsMaterialsGroup = Boolean.Parse(XmlConversionHelper.ExtractXmlElementText(groupElement, XmlTags.XmlGroupMaterialsGroupOpt));
                groupElement = (XmlElement)groupElement.NextSibling;
            }
            if (groupElement != null)
                workingTypeGroup.IsRoundingWastageGroup = Boolean.Parse(XmlConversionHelper.ExtractXmlElementText(groupElement, XmlTags.XmlGroupRoundingWastageGroupOpt));

            // The coverage check runs only when all three optional flags were present; a document
            // missing the last flag skips it.
            if (groupElement != null)
            {
                groupElement = (XmlElement)groupElement.NextSibling;
                if (groupElement != null)
                    throw new XmlException(String.Format("Unexpected additional XML element ('{0}').", groupElement.Name));

                // Missing entity types is a problem.  Unfortunately, the easiest way to test is to just find which type
                // is missing from the group
                EntityTypeCollection masterTypesColl_copy = new EntityTypeCollection();
                // A shallow working copy holding the same instances, so removal by reference below
                // never changes masterTypesColl.
                masterTypesColl_copy.AddRange(masterTypesColl);

                // First find sub group types
                if (workingTypeGroup.SubGroups != null && workingTypeGroup.SubGroups.Any())
                {
                    foreach (EntityTypeSubGroup group in workingTypeGroup.SubGroups)
                    {
                        foreach (EntityType et in group.EntityTypes)
                        {
                            // Contains and Remove here are the reference-based base collection
                            // overloads. This works because the sub-group and group types were
                            // resolved to the same master instances.
                            if (masterTypesColl_copy.Contains(et))
                                masterTypesColl_copy.Remove(et);
                        }
                    }
                }

                // Then find general group types
                if (masterTypesColl_copy.Any() && workingTypeGroup.EntityTypes != null && workingTypeGroup.EntityTypes.Any())
                {
                    foreach (EntityType et in workingTypeGroup.EntityTypes)
                    {
                        if (masterTypesColl_copy.Contains(et))
                            // found it so remove it
                            masterTypesColl_copy.Remove(et);
                    }
                }

                // If there are any left over, then there is a missing entity type from one of the entity type groups
                if (masterTypesColl_copy.Any())
                    throw new XmlException(String.Format("Missing entity types in entity type group ('{0}').", workingTypeGroup.Name ?? "??"));
            }

            return workingTypeGroup;
        }


        #endregion FromXML

        #region ToXML

		/// <summary>
		/// Gets the XML representation of the specified EntityTypeGroup 
		/// </summary>
		/// <param name="group">The EntityTypeGroup.</param>
		/// <returns>
		/// A xml string that represents the specified group.
		/// </returns>
        internal static string ToXML(EntityTypeGroup group)
        {
            if (group == null)
                return String.Empty;

            // Build the xml structure one piece at a time.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement objectElement = xmlDoc.CreateElement(XmlTags.XmlGroupHeader);

            // Append the EntityTypeGroup ID
            XmlElement groupElement = xmlDoc.CreateElement(XmlTags.XmlGroupID);
            XmlText groupText = xmlDoc.CreateTextNode(group.ID.ToString());
            groupElement.AppendChild(groupText);
            objectElement.AppendChild(groupElement);

            // Append the EntityTypeGroup Name
            groupElement = xmlDoc.CreateElement(XmlTags.XmlGroupName);
            // A null name produces an empty text node, which reads back as whatever
            // ExtractXmlElementText returns for empty content.
            groupText = xmlDoc.CreateTextNode(group.Name);
            groupElement.AppendChild(groupText);
            objectElement.AppendChild(groupElement);

            // Append the EntityTypeSubGroups
            string subGroupXml = EntityTypeSubGroupCollection.ToXML(group.SubGroups);
            if (String.IsNullOrWhiteSpace(subGroupXml))
                return String.Empty;

            XmlDocumentFragment docFrag = xmlDoc.CreateDocumentFragment();
            docFrag.InnerXml = subGroupXml;
            objectElement.AppendChild(docFrag);

            // Append the EntityTypeGroup Entity Types
            string typeXml = EntityTypeCollection.ToXML(group.EntityTypes, true, true);
            if (String.IsNullOrWhiteSpace(typeXml))
                return String.Empty;

            docFrag = xmlDoc.CreateDocumentFragment();
            docFrag.InnerXml = typeXml;
            objectElement.AppendChild(docFrag);

            // Append optional items
            groupElement = xmlDoc.CreateElement(XmlTags.XmlGroupLabelingGroupOpt);
            groupText = xmlDoc.CreateTextNode(group.IsLabelingGroup.ToString());
            groupElement.AppendChild(groupText);
            objectElement.AppendChild(groupElement);

            groupElement = xmlDoc.CreateElement(XmlTags.XmlGroupMaterialsGroupOpt);
            groupText = xmlDoc.CreateTextNode(group.IsMaterialsGroup.ToString());
            groupElement.AppendChild(groupText);
            objectElement.AppendChild(groupElement);

            groupElement = xmlDoc.CreateElement(XmlTags.XmlGroupRoundingWastageGroupOpt);
            groupText = xmlDoc.CreateTextNode(group.IsRoundingWastageGroup.ToString());
            groupElement.AppendChild(groupText);
            objectElement.AppendChild(groupElement);

            xmlDoc.AppendChild(objectElement);

            return xmlDoc.OuterXml;
        }

        #endregion ToXML

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.Name;
        }

        #region Copy

        /// <summary>
        /// Gets a copy of this entity type group.
        /// </summary>
        /// <returns>A new EntityTypeGroup instance.</returns>
        public EntityTypeGroup Copy()
        {
            EntityTypeGroup newEnitityTypeGroup = new EntityTypeGroup()
            {
                ID = new Guid((byte[])this.ID.ToByteArray().Clone()),
                Name = this.Name,
                SubGroups = this.SubGroups.Copy(),
                EntityTypes = this.EntityTypes.Copy(),
                IsLabelingGroup = this.IsLabelingGroup,
                IsMaterialsGroup = this.IsMaterialsGroup,
                IsRoundingWastageGroup = this.IsRoundingWastageGroup
            };

            return newEnitityTypeGroup;
        }

        #endregion Copy

        #endregion Public Members

        #region Group Level Methods

        /// <summary>
        /// Adds the entity type into this group.
        /// </summary>
        /// <remarks>Using this level of update implies no changes to mapping files.</remarks>
        internal void AddEntityType(EntityType entity)
        {
            EntityTypes.AddEntityType(entity);
        }


        /// <summary>
        /// Inserts the entity type into this group.
        /// </summary>
        /// <param name="indexToInsertAt">The index to insert at.</param>
        /// <param name="entity">The entity type.</param>
        /// <remarks>Using this level of update implies no changes to mapping files.</remarks>
        internal void InsertEntityType(int indexToInsertAt, EntityType entity)
        {
            EntityTypes.InsertEntityType(indexToInsertAt, entity);
        }


        /// <summary>
		/// Adds the sub group.
		/// </summary>
		/// <param name="subgroup">The subgroup.</param>
		internal void AddSubGroup(EntityTypeSubGroup subgroup)
		{
			SubGroups.Add(subgroup);
		}


		/// <summary>
		/// Removes the entity type.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <remarks>Using this level of update implies no changes to mapping files.</remarks>
		internal void RemoveEntityType(EntityType entity)
		{
			EntityTypes.RemoveEntityType(entity);
			// Removes from both the group's own list and every sub-group, so the type is gone from
			// the whole group.
			SubGroups.RemoveEntityType(entity);
		}
		
		
		/// <summary>
		/// Replaces the entity type.
		/// </summary>
		/// <param name="entityTypeToReplace">The entity type to replace.</param>
		/// <param name="replacementEntityType">The entity type to replace it with.</param>
		/// <remarks>Using this level of update implies no changes to mapping files.</remarks>
		internal void ReplaceEntityType(EntityType entityTypeToReplace, EntityType replacementEntityType)
		{
			EntityTypes.ReplaceEntityType(entityTypeToReplace, replacementEntityType);
			SubGroups.ReplaceEntityType(entityTypeToReplace, replacementEntityType);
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

            // Non-short-circuit OR, so the sub-groups are refreshed even when the main list
            // already reported a change.
            isRefreshed = isRefreshed | EntityTypes.RefreshEntityTypeReferences(entityTypes);
            isRefreshed = isRefreshed | SubGroups.RefreshEntityTypeReferences(entityTypes);

            return isRefreshed;
        }
		#endregion Group Level Methods

		#region Private Methods

        /// <summary>
        /// Sets the unique instance ID.
        /// </summary>
        private void SetID()
        {
            this.ID = IDGenerator.GenerateGuid();
        }

        /// <summary>
        /// Sets the unique instance ID.
        /// </summary>
        /// <param name="text">The text value.</param>
        private void SetID(string text)
        {
            this.ID = IDGenerator.CreateGuid(text);
        }

		#endregion Private Methods

		#endregion Methods
	}
}
