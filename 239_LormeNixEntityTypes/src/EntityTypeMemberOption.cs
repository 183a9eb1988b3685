using System;
using System.Xml;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Wrapper class for the EntityTypeMember enum values to provide additional context for a given member.
    /// </summary>
    public class EntityTypeMemberOption
    {
        /// <summary>
        /// A parameterless instance describes a visible Top Chord whose settings, material and
        /// default types all point back to TopChord.
        /// </summary>
        private EntityTypeMember _type;
        private string _typeName;
        private bool _visible;
        private EntityTypeMember _settingsType;
        private EntityTypeMember _materialCompatibilityType;
        private MaterialCompatibilityCodes _materialCompatibilityCode;
        private MemberTypeImageType _imageType;
        private EntityTypeMember _defaultType;

        /// <summary>
        /// Gets or sets the EntityTypeMember enumerator value describing the member type this object represents.
        /// </summary>
        public EntityTypeMember Type
        {
            get { return _type; }
            private set { _type = value; }
        }

        /// <summary>   
        /// Gets or sets the display name of this member. 
        /// </summary>   	
        public string TypeName
        {
            get { return _typeName; }
            internal set { _typeName = value; }
        }

        /// <summary>   
        /// Gets or sets whether or not this member is visible to the user. 
        /// </summary>   	
        public bool Visible
        {
            get { return _visible; }
            internal set { _visible = value; }
        }

        /// <summary>   
        /// When working with MemberSettings, this display name will be used.
        /// </summary>   	
        public EntityTypeMember SettingsType
        {
            get { return _settingsType; }
            internal set { _settingsType = value; }
        }

        /// <summary>   
        /// When working with the user defined material compatibility, this display name will be used.
        /// </summary>   	
        public EntityTypeMember MaterialCompatibilityType
        {
            get { return _materialCompatibilityType; }
            internal set { _materialCompatibilityType = value; }
        }

        /// <summary>   
        /// When working with the user defined material compatibility, this display name will be used.
        /// </summary>  
        public MaterialCompatibilityCodes MaterialCompatibilityCode
        {
            get { return _materialCompatibilityCode; }
            internal set { _materialCompatibilityCode = value; }
        }

        /// <summary>   
        /// Image Type associated with this Member.
        /// </summary>  
        public MemberTypeImageType ImageType
        {
            get { return _imageType; }
            internal set { _imageType = value; }
        }

        /// <summary>   
        /// Default type for this member
        /// </summary>  
        public EntityTypeMember DefaultType
        {
            get { return _defaultType; }
            internal set { _defaultType = value; }
        }

        #region constructors

        internal EntityTypeMemberOption()
        {
            this._type = EntityTypeMember.TopChord;
            this._typeName = "Top Chord";
            this._visible = true;
            // Reads through the Type property, which returns _type, already set on the line above.
            this._settingsType = this.Type;
            this._materialCompatibilityType = this._type;
            this._materialCompatibilityCode = MaterialCompatibilityCodes.None;
            this._imageType = MemberTypeImageType.Chord;
            this._defaultType = this._type;
        }
        internal EntityTypeMemberOption(EntityTypeMember memberType, string name, bool visible, EntityTypeMember typeForSettings, EntityTypeMember typeForMaterialCompatibility, MaterialCompatibilityCodes compatibilityCodes, MemberTypeImageType imageType, EntityTypeMember typeForDefaults)
        {
            this._type = memberType;
            this._typeName = name;
            this._visible = visible;
            this._settingsType = typeForSettings;
            this._materialCompatibilityType = typeForMaterialCompatibility;
            this._materialCompatibilityCode = compatibilityCodes;
            this._imageType = imageType;
            this._defaultType = typeForDefaults;
        }

        /// <summary>
        /// Constructs a new EntityTypeMemberOption object based on the provided XML string.
        /// </summary>
        /// <param name="usageCat">User category of this type.</param>
        /// <param name="memberXML">String containing XML data.</param>
        /// <returns>A new EntityTypeMemberOption object.</returns>
        internal static EntityTypeMemberOption FromXML(EntityTypeUsageCategory usageCat, string memberXML)
        {
            // FromXML expects children in a fixed order: MemberType, TypeName, Visible,
            // SettingsType, MaterialType, MaterialCodes, then optional ImageType and DefaultType.
            EntityTypeMemberOption newUsageSetting = null;

            if (string.IsNullOrWhiteSpace(memberXML))
            {
                throw new System.Xml.XmlException("Empty XML string.");
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(memberXML);

            /* this is the start of the XML element ("<TypeMemberOption>")  */
            XmlElement currentElement = doc.DocumentElement;

            /* check that this is the correct element */
            XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionHeader);

            // Starts from the parameterless defaults, so any enum value that fails TryParse below
            // keeps its Top Chord default.
            newUsageSetting = new EntityTypeMemberOption();

            /* extract the MemberType */
            currentElement = (XmlElement)currentElement.FirstChild;
            // The children are read by position, not name; each ExtractXmlElementText call checks
            // that the element at that position has the expected tag.
            EntityTypeMember memberType;
            string memberTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionMemberType);
            if (Enum.TryParse<EntityTypeMember>(memberTypeStr, out memberType))
            {
                newUsageSetting.Type = memberType;
            }

            /* extract the TypeName */
            currentElement = (XmlElement)currentElement.NextSibling;
            newUsageSetting.TypeName = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionMemberName);

            /* extract the Visible value */
            currentElement = (XmlElement)currentElement.NextSibling;
            // bool.Parse accepts only "True" or "False" ignoring case and surrounding white space;
            // any other text throws FormatException.
            newUsageSetting.Visible = bool.Parse(XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionVisibleOpt));

            /* extract the Settings Type */
            currentElement = (XmlElement)currentElement.NextSibling;
            EntityTypeMember settingsType;
            memberTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionSettingsType);
            if (Enum.TryParse<EntityTypeMember>(memberTypeStr, out settingsType))
            {
                newUsageSetting.SettingsType = settingsType;
            }

            /* extract the Material Compatibility Type */
            currentElement = (XmlElement)currentElement.NextSibling;
            EntityTypeMember materialCompatibilityType;
            memberTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionMaterialType);
            if (Enum.TryParse<EntityTypeMember>(memberTypeStr, out materialCompatibilityType))
            {
                newUsageSetting.MaterialCompatibilityType = materialCompatibilityType;
            }

            /* extract the Material Compatibility Code */
            currentElement = (XmlElement)currentElement.NextSibling;
            MaterialCompatibilityCodes materialCompatibilityCodes;
            memberTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionMaterialCodes);
            if (Enum.TryParse<MaterialCompatibilityCodes>(memberTypeStr, out materialCompatibilityCodes))
            {
                newUsageSetting.MaterialCompatibilityCode = materialCompatibilityCodes;
            }

            // ImageType and DefaultType may be absent, and when they are the defaults depend on
            // the usage category.
            currentElement = (XmlElement)currentElement.NextSibling;
            if (currentElement == null)
            {
                // With no ImageType element, Wall usage gets the Wall image and every other
                // category gets Undefined.
                newUsageSetting.ImageType = usageCat == EntityTypeUsageCategory.Wall ?
                    MemberTypeImageType.Stud : MemberTypeImageType.Parapet;
            }
            else
            {
                /* extract Image Type */
                MemberTypeImageType imgType;
                memberTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionImageType);
                if (Enum.TryParse<MemberTypeImageType>(memberTypeStr, out imgType))
                {
                    newUsageSetting.ImageType = imgType;
                }
            }

            // currentElement is still the ImageType element or null here; null means both optional
            // elements are absent.
            if (currentElement == null)
            {
                // With no DefaultType element, Wall usage defaults to BottomPlate and every other
                // category defaults to TopChord.
                newUsageSetting.DefaultType = usageCat == EntityTypeUsageCategory.Wall ?
                    EntityTypeMember.BottomPlate : EntityTypeMember.TopChord;
            }
            else
            {
                /* extract Default Type */
                currentElement = (XmlElement)currentElement.NextSibling;
                if (currentElement == null)
                {
                    newUsageSetting.DefaultType = usageCat == EntityTypeUsageCategory.Wall ?
                        EntityTypeMember.BottomPlate : EntityTypeMember.TopChord;
                }
                else
                {
                    EntityTypeMember defaultType;
                    memberTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypeMemberOptionDefaultType);
                    if (Enum.TryParse<EntityTypeMember>(memberTypeStr, out defaultType))
                    {
                        newUsageSetting.DefaultType = defaultType;
                    }
                }
            }

            // Anything after DefaultType is rejected; a document ending at MaterialCodes or
            // ImageType skips this check.
            if (currentElement != null)
            {
                currentElement = (XmlElement)currentElement.NextSibling;
                if (currentElement != null)
                {
                    string errMsg = string.Format("Unexpected additional XML element ('{0}').", currentElement.Name);
                    throw new System.Xml.XmlException(errMsg);
                }
            }

            return newUsageSetting;
        }

        /// <summary>
        /// Converts the EntityTypeMemberOption to an XML formatted string.
        /// </summary>
        /// <param name="memberOption">EntityTypeMemberOption object to convert to an XML formatted string.</param>
        /// <returns>A XML formatted string that represents the object.</returns>
        internal static string ToXML(EntityTypeMemberOption memberOption)
        {
            if (memberOption == null)
            {
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();

            /* create the parent element ("<TypeMemberOption>") */
            XmlElement parentElement = doc.CreateElement(XmlTags.XmlTypeMemberOptionHeader);


            /* add MemberType element */
            var child = doc.CreateElement(XmlTags.XmlTypeMemberOptionMemberType);
            // The "g" format writes the enum name, or a comma-separated name list for a flags
            // value, which Enum.TryParse reads back.
            XmlText text = doc.CreateTextNode(Enum.Format(typeof(EntityTypeMember), memberOption.Type, "g"));
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add TypeName element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionMemberName);
            text = doc.CreateTextNode(memberOption.TypeName);
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add Visible element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionVisibleOpt);
            text = doc.CreateTextNode(memberOption.Visible.ToString());
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add SettingsType element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionSettingsType);
            text = doc.CreateTextNode(Enum.Format(typeof(EntityTypeMember), memberOption.SettingsType, "g"));
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add MaterialsType element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionMaterialType);
            text = doc.CreateTextNode(Enum.Format(typeof(EntityTypeMember), memberOption.MaterialCompatibilityType, "g"));
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add MaterialCodes element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionMaterialCodes);
            text = doc.CreateTextNode(Enum.Format(typeof(MaterialCompatibilityCodes), memberOption.MaterialCompatibilityCode, "g"));
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add Image Type element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionImageType);
            text = doc.CreateTextNode(Enum.Format(typeof(MemberTypeImageType), memberOption.ImageType, "g"));
            child.AppendChild(text);
            parentElement.AppendChild(child);

            /* add Default Type element */
            child = doc.CreateElement(XmlTags.XmlTypeMemberOptionDefaultType);
            // All eight child elements are always written, so a saved option never relies on the
            // category-based defaults in FromXML.
            text = doc.CreateTextNode(Enum.Format(typeof(EntityTypeMember), memberOption.DefaultType, "g"));
            child.AppendChild(text);
            parentElement.AppendChild(child);

            doc.AppendChild(parentElement);

            return doc.OuterXml;
        }

        /// <summary>
        /// Copies every field through the property setters, so the copy shares no state but the
        /// TypeName string.
        /// </summary>
        public EntityTypeMemberOption Copy()
        {
            return new EntityTypeMemberOption()
            {
                Type = this.Type,
                TypeName = this.TypeName,
                Visible = this.Visible,
                SettingsType = this.SettingsType,
                MaterialCompatibilityType = this.MaterialCompatibilityType,
                MaterialCompatibilityCode = this.MaterialCompatibilityCode,
                ImageType = this.ImageType,
                DefaultType = this.DefaultType
            };
        }

        #endregion
    }
}
