using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;

using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Represents an entity type object.
    /// </summary>
    public class EntityType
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
        /// The _usage field.
        /// </summary>
        private EntityTypeUsageCategory _usage;
        /// <summary>
        /// The _memberOptions field.
        /// </summary>
        private EntityTypeMemberOptionCollection _memberOptions;
        /// <summary>
        /// The _imageType field.
        /// </summary>
        private EntityTypeImageType _imageType;
        /// <summary>
        /// The _properties field.
        /// </summary>
        private EntityTypePropertyUsageCollection _properties;
        /// <summary>
        /// The _isSpecialEntity field.
        /// </summary>
        private bool _isSpecialEntity;
        /// <summary>
        /// The _isDefaultEntity field.
        /// </summary>
        private bool _isDefaultEntity;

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
        /// Gets or sets the usage category of the EntityType.
        /// </summary>
        /// <value>
        /// The EntityType usage category.
        /// </value>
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
        /// Gets or sets the member options.
        /// </summary>
        /// <value>
        /// The member options.
        /// </value>
        public EntityTypeMemberOptionCollection MemberOptions
        {
            get
            {
                return _memberOptions;
            }
            internal set
            {
                _memberOptions = value;
            }
        }

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets the image type.
        /// </summary>
        /// <value>
        /// The image type.
        /// </value>
        internal EntityTypeImageType ImageType
        {
            get
            {
                return _imageType;
            }
            set
            {
                _imageType = value;
            }
        }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        internal EntityTypePropertyUsageCollection Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is special entity.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is special entity; otherwise, <c>false</c>.
        /// </value>
        internal bool IsSpecialEntity
        {
            get
            {
                return _isSpecialEntity;
            }
            set
            {
                _isSpecialEntity = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default entity.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is default entity; otherwise, <c>false</c>.
        /// </value>
        internal bool IsDefaultEntity
        {
            get
            {
                return _isDefaultEntity;
            }
            set
            {
                _isDefaultEntity = value;
            }
        }


        #endregion Internal Properties

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityType"/> class.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        /// <param name="usageCat">The usage category.</param>
        /// <param name="imageType">The image type.</param>
        /// <param name="typeProperties">The type properties.</param>
        /// <param name="mbrOptions">The MbrOptions value.</param>
        internal EntityType(string displayName, EntityTypeUsageCategory usageCat, 
            EntityTypeImageType imageType, EntityTypePropertyUsageCollection typeProperties, EntityTypeMemberOptionCollection mbrOptions)
        {
            // The ID is derived from the usage category and the effective name, so both must be
            // assigned before SetID runs; setting the name later leaves the ID stale until
            // RebuildID is called.
            _name = displayName;
            _properties = typeProperties;
            _memberOptions = mbrOptions;
            _usage = usageCat;
            _imageType = imageType;

            _isSpecialEntity = false;
            _isDefaultEntity = false;

            // Set the ID Guid
            SetID();
        }


        /// <summary>
        /// Prevents a default instance of the <see cref="EntityType"/> class from being created.
        /// </summary>
        private EntityType()
        { }

        #endregion Constructors
        
        #region Methods

        #region Internal Methods

        #region FromXML

        /// <summary>
        /// Creates a new <see cref="EntityType"/> instance from the specified xml.
        /// </summary>
        /// <param name="typeXML">The type XML.</param>
        /// <param name="extractIDOnly">Flag indicating whether to just extract the ID value.</param>
        /// <returns>The new <see cref="EntityType"/> instance.</returns>
        internal static EntityType FromXML(string typeXML, bool extractIDOnly)
        {
            EntityType workingType = null;

            // Exit if no valid xml.
            if (String.IsNullOrWhiteSpace(typeXML))
                throw new XmlException("Empty XML string.");

            // Load the xml into an XML document
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(typeXML);

            // Retrieve the EntityType element
            XmlElement objectElement = xmlDoc.DocumentElement;
            XmlConversionHelper.ExtractXmlElementText(objectElement, XmlTags.XmlTypeHeader);
            
            // Built through the private constructor so no ID is generated from the name; the ID is
            // taken from the XML as stored.
            workingType = new EntityType();

            // Extract/test the ID
            XmlElement typeElement = (XmlElement)objectElement.FirstChild;
            // Elements are read by position, not by tag lookup: ID, name, usage, image type,
            // member options, property options, then the two optional flags. Reordering the writer
            // in ToXML breaks reading.
            workingType.ID = IDGenerator.CreateGuid(XmlConversionHelper.ExtractXmlElementText(typeElement, XmlTags.XmlTypeID));

            // In ID-only mode the returned instance has a null name and null collections; callers
            // must resolve it against a full collection before use.
            if (extractIDOnly)
                return workingType;

            // Extract/test the name
            typeElement = (XmlElement)typeElement.NextSibling;
            workingType.Name = XmlConversionHelper.ExtractXmlElementText(typeElement, XmlTags.XmlTypeName);

            // Extract/test the usage category
            typeElement = (XmlElement)typeElement.NextSibling;
            EntityTypeUsageCategory tempUsageType;
            // An unrecognised usage value is skipped silently and leaves Usage at the enum
            // default, which then also feeds MemberOptions.FromXML below.
            if (Enum.TryParse<EntityTypeUsageCategory>(XmlConversionHelper.ExtractXmlElementText(typeElement, XmlTags.XmlTypeUsageCat), out tempUsageType))
                workingType.Usage = tempUsageType;

            // Extract/test the image type
            typeElement = (XmlElement)typeElement.NextSibling;
            EntityTypeImageType tempImageType;
            if (Enum.TryParse(XmlConversionHelper.ExtractXmlElementText(typeElement, XmlTags.XmlTypeImageType), out tempImageType))
                workingType.ImageType = tempImageType;

            // Extract/test the member options
            typeElement = (XmlElement)typeElement.NextSibling;
            if (typeElement == null)
                throw new XmlException("Missing MemberOptions XML element tag.");

            // Usage must already be set here, because the member options are parsed in the context
            // of the usage category.
            workingType.MemberOptions = EntityTypeMemberOptionCollection.FromXML(workingType.Usage, typeElement.OuterXml);

            // Extract/test the individual properties options
            typeElement = (XmlElement)typeElement.NextSibling;
            if (typeElement == null)
                throw new XmlException("Missing PropertyOptions XML element tag.");

            workingType.Properties = EntityTypePropertyUsageCollection.FromXML(typeElement.OuterXml);

            // Extract/test the special entity option (this is optional)
            typeElement = (XmlElement)typeElement.NextSibling;
            // The special-entity element is optional so older XML without it still loads; a
            // present but non-boolean value makes Boolean.Parse throw FormatException.
            if (typeElement != null)
                workingType.IsSpecialEntity = Boolean.Parse(XmlConversionHelper.ExtractXmlElementText(typeElement, XmlTags.XmlTypeSpecialEntityOpt));
            else
                workingType.IsSpecialEntity = false;

            // Extract/test the default entity option (this is optional)
            if (typeElement == null)
                workingType.IsDefaultEntity = workingType.IsSpecialEntity;
            else
            {
                typeElement = (XmlElement)typeElement.NextSibling;
                if (typeElement == null)
                    workingType.IsDefaultEntity = workingType.IsSpecialEntity;
                else
                    workingType.IsDefaultEntity = Boolean.Parse(XmlConversionHelper.ExtractXmlElementText(typeElement, XmlTags.XmlTypeDefaultEntityOpt));
            }

            // Exit if there are unexpected additional xml elements.
            if (typeElement != null)
            {
                typeElement = (XmlElement)typeElement.NextSibling;
                if (typeElement != null)
                    throw new XmlException(String.Format("Unexpected additional XML element ('{0}').", typeElement.Name));
            }

            return workingType;
        }

        #endregion FromXML

        #region ToXML

        /// <summary>
        /// Gets the XML representation of the specified EntityType using either the whole instance
        /// or just the EntityType ID value.
        /// </summary>
        /// <param name="entity">The EntityType.</param>
        /// <param name="includeIDOnly">Flag indicating whether to only include type ID in the resulting XML.</param>
        /// <returns>
        /// A xml string that represents the specified entity.
        /// </returns>
        internal static string ToXML(EntityType entity, bool includeIDOnly)
        {
            // A null entity yields an empty string, and the collection writer treats an empty
            // result as failure for the whole collection.
            if (entity == null)
                return String.Empty;

            // Build the xml structure one piece at a time.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement objectElement = xmlDoc.CreateElement(XmlTags.XmlTypeHeader);

            // Append the EntityType ID
            XmlElement typeElement = xmlDoc.CreateElement(XmlTags.XmlTypeID);
            XmlText typeText = xmlDoc.CreateTextNode(entity.ID.ToString());
            typeElement.AppendChild(typeText);
            objectElement.AppendChild(typeElement);

            // Exit if writing out just the type ID only
            if (includeIDOnly)
            {
                xmlDoc.AppendChild(objectElement);
                return xmlDoc.OuterXml;
            }

            // Append the EntityType Name
            typeElement = xmlDoc.CreateElement(XmlTags.XmlTypeName);
            typeText = xmlDoc.CreateTextNode(entity.Name);
            typeElement.AppendChild(typeText);
            objectElement.AppendChild(typeElement);

            // Append the EntityType Usage
            typeElement = xmlDoc.CreateElement(XmlTags.XmlTypeUsageCat);
            // Enum names ("g" format) are written instead of numbers so FromXML can read them back
            // with Enum.TryParse.
            typeText = xmlDoc.CreateTextNode(Enum.Format(typeof(EntityTypeUsageCategory), entity.Usage, "g"));
            typeElement.AppendChild(typeText);
            objectElement.AppendChild(typeElement);

            // Append the EntityType image type
            typeElement = xmlDoc.CreateElement(XmlTags.XmlTypeImageType);
            typeText = xmlDoc.CreateTextNode(Enum.Format(typeof(EntityTypeImageType), entity.ImageType, "g"));
            typeElement.AppendChild(typeText);
            objectElement.AppendChild(typeElement);


            // Append the EntityType member options
            string memberXML = EntityTypeMemberOptionCollection.ToXML(entity.MemberOptions);
            // If either nested collection cannot be serialised, the whole entity serialises to an
            // empty string rather than partial XML.
            if (String.IsNullOrWhiteSpace(memberXML))
                return String.Empty;

            XmlDocumentFragment docFrag = xmlDoc.CreateDocumentFragment();
            docFrag.InnerXml = memberXML;
            objectElement.AppendChild(docFrag);

            // Append the EntityType individual property options
            string propUseXml = EntityTypePropertyUsageCollection.ToXML(entity.Properties);
            if (String.IsNullOrWhiteSpace(propUseXml))
                return String.Empty;

            docFrag = xmlDoc.CreateDocumentFragment();
            docFrag.InnerXml = propUseXml;
            objectElement.AppendChild(docFrag);

            // Append the EntityType special entity option
            typeElement = xmlDoc.CreateElement(XmlTags.XmlTypeSpecialEntityOpt);
            // Boolean.ToString writes "True" or "False", which Boolean.Parse in FromXML accepts.
            typeText = xmlDoc.CreateTextNode(entity.IsSpecialEntity.ToString());
            typeElement.AppendChild(typeText);
            objectElement.AppendChild(typeElement);
                
            // Append the EntityType default entity option
            typeElement = xmlDoc.CreateElement(XmlTags.XmlTypeDefaultEntityOpt);
            typeText = xmlDoc.CreateTextNode(entity.IsDefaultEntity.ToString());
            typeElement.AppendChild(typeText);
            objectElement.AppendChild(typeElement);

            xmlDoc.AppendChild(objectElement);
            
            return xmlDoc.OuterXml;
        }

        #endregion ToXML

        /// <summary>
        /// Gets effective name of a supplied full name.
        /// </summary>
        /// <param name="fullName">The full name.</param>
        /// <returns>A string representing the supplied full name.</returns>
        internal static string GetEffectiveName(string fullName)
        {
            // Keeps only letters and digits, lower-cased; for example "Wall-Panel 2" becomes
            // "wallpanel2". Names differing only in spacing, punctuation or case therefore map to
            // the same ID. A null name throws.
            string effectiveName = "";

            for (int i = 0; i < fullName.Length; i++)
            {
                if (Char.IsLetterOrDigit(fullName[i]))
                    effectiveName += fullName[i].ToString();
            }

            return effectiveName.ToLower();
        }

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
        /// Gets a copy of this entity type.
        /// </summary>
        /// <returns>A new EntityType instance.</returns>
        public EntityType Copy()
        {
            EntityType newEnitityType = new EntityType()
                                            {
                                                ID = new Guid((byte[])this.ID.ToByteArray().Clone()),
                                                Name = this.Name,
                                                Usage = this.Usage,
                                                ImageType = this.ImageType,
                                                MemberOptions = this.MemberOptions.Copy(),
                                                Properties = this.Properties.Copy(),
                                                IsSpecialEntity = this.IsSpecialEntity,
                                                IsDefaultEntity = this.IsDefaultEntity
                                            };

            return newEnitityType;
        }

        #endregion Copy

        /// <summary>
        /// Updates the current EntityType usage category properties to match those of the system
        /// (i.e., updates the properties for new properties or properties that were deleted).
        /// </summary>
        public void SynchronizeWithCurrentEntityTypeProperties()
        {
            Properties.SynchronizeWithCurrentEntityTypeProperties(EntityTypePropertyData.GetCurrentEntityTypeProperties(this.Usage));
        }

        #region EntityTypeProperty methods

        /// <summary>
        /// Gets the entity property setting.
        /// </summary>
        /// <param name="propType">Type of the prop.</param>
        /// <returns>A <see cref="PropertySetting"/>.</returns>
        internal PropertySetting GetEntityPropertySetting(EntityTypeProperty propType)
        {
            // A property with no usage entry reports Ignore rather than null.
            EntityTypePropertyUsage propUse = Properties.Find(propType);
            if (propUse != null)
                return propUse.PropertySetting;
            else
                return PropertySetting.Ignore;
        }

        /// <summary>
        /// Sets the entity property usage.
        /// </summary>
        /// <param name="propType">Type of the prop.</param>
        /// <param name="setting">The setting.</param>
        internal void SetEntityPropertyUsage(EntityTypeProperty propType, PropertySetting setting)
        {
            Properties.SetEntityPropertyUsage(propType, setting);
        }

        /// <summary>
        /// Removes the entity property usage.
        /// </summary>
        /// <param name="propType">Type of the prop.</param>
        internal void RemoveEntityPropertyUsage(EntityTypeProperty propType)
        {
            Properties.Remove(propType);
        }

        /// <summary>
        /// Determines if the properties are equal
        /// </summary>
        /// <param name="propertiesToCompare">The properties to compare.</param>
        /// <returns>true if the properties are the same; otherwise false.</returns>
        internal bool ArePropertiesEqual(EntityTypePropertyUsageCollection propertiesToCompare)
        {
            // Assume they are the same at first
            bool ArePropsEqual = true;

            // I. Rule out obviously different collections
            // A. They don't contain the same number of property usages
            if (Properties.Count != propertiesToCompare.Count)
                return false;

            // II. Test if they are the same or different

            // Test I: Make sure every property in the compare collection is defined in this entity type
            foreach (EntityTypePropertyUsage prop in propertiesToCompare)
            {
                if (Properties.Find(prop.PropertyType) == null)
                {
                    ArePropsEqual = false;
                    break;
                }
            }

            // Exit if we have already found some differences.
            if (ArePropsEqual == false)
                return ArePropsEqual;

            // Test II: Make sure the property settings are the same
            foreach (EntityTypePropertyUsage prop in Properties)
            {
                bool isFound = false;
                foreach (EntityTypePropertyUsage propCompare in propertiesToCompare)
                {
                    // The inner loop does not stop after the first match, so if
                    // propertiesToCompare holds the same type twice, every occurrence must agree
                    // on the setting.
                    if (prop.PropertyType == propCompare.PropertyType)
                    {
                        isFound = true;
                        if (prop.PropertySetting != propCompare.PropertySetting)
                        {
                            ArePropsEqual = false;
                            break;
                        }
                    }
                }

                // Exit if the property wasn't found or if we have already found difference
                if (isFound == false || ArePropsEqual == false)
                {
                    ArePropsEqual = false;
                    break;
                }
            }

            return ArePropsEqual;
        }
        #endregion EntityTypeProperty methods

        /// <summary>
        /// Sets the ID.
        /// </summary>
        internal void RebuildID()
        {
            SetID();
        }

        /// <summary>
        /// Gets a value indicating whether the specified name would produce an ID different from this instance's ID.
        /// </summary>
        /// <param name="nameToCheck">The name to check.</param>
        /// <returns>
        ///   <c>true</c> if the specified name creates a different ID; otherwise, <c>false</c>.
        /// </returns>
        internal bool NameCreatesDifferentID(string nameToCheck)
        {
            // Uses this instance's current Usage, so the answer changes if the usage differs from
            // the one that built the ID.
            Guid newGuid = this.GenerateIDForName(EntityType.GetEffectiveName(nameToCheck));
            return (newGuid != this.ID);
        }

        /// <summary>
        /// Sets the unique instance ID.
        /// </summary>
        private void SetID()
        {
            this.ID = GenerateIDForName(EntityType.GetEffectiveName(this.Name));
        }

        /// <summary>
        /// Generates the ID for provided name.
        /// </summary>
        /// <param name="nameToUse">The name to use.</param>
        private Guid GenerateIDForName(string nameToUse)
        {
            // Example: usage named "Door" and name "Front Door" give the seed "Door_frontdoor".
            // The same name under another usage yields a different ID.
            return IDGenerator.GenerateGuid(Enum.GetName(typeof(EntityTypeUsageCategory), this.Usage) + "_" + nameToUse);
        }
        #endregion Public Methods
        #endregion Methods
    }
}
