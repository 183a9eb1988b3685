using LormeNix.Foundation.Units;
using System;
using System.Xml;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// A EntityTypeEditorSettings class is used as a container to hold application editor
    /// settings for a <see cref="TypeEditorManager"/>.
    /// </summary>
    /// <remarks>
    /// The purpose of this class is to just hold settings common to this solution.
    /// </remarks>     
    internal class EntityTypeEditorSettings
    {
        #region Properties

        /// <summary>Gets or sets the upper length limit on a "Type" name.</summary>
        internal int EntityTypeNameLengthLimit
        {
            get { return _entityTypeNameLengthLimit; }
            set { _entityTypeNameLengthLimit = value; }
        }
        private int _entityTypeNameLengthLimit;

        /// <summary>Gets or sets the upper length limit on a "Group" name.</summary>
        internal int GroupNameLengthLimit
        {
            get { return _groupNameLengthLimit; }
            set { _groupNameLengthLimit = value; }
        }
        private int _groupNameLengthLimit;

        /// <summary>Gets or sets the upper length limit on a "SubGroup" name.</summary>
        internal int SubGroupNameLengthLimit
        {
            get { return _subGroupNameLengthLimit; }
            set { _subGroupNameLengthLimit = value; }
        }
        private int _subGroupNameLengthLimit;

        /// <summary>Gets or sets the upper length limit on a "Type's members" name.</summary>
        internal int MemberTypeNameLengthLimit
        {
            get { return _memberTypeNameLengthLimit; }
            set { _memberTypeNameLengthLimit = value; }
        }
        private int _memberTypeNameLengthLimit;

        /// <summary>
        /// Gets or sets the truss chord profile setting for the Low Pitch TC Profile (Maxmimum pitch degree angle) limit.
        /// This pitch limit value depicts when the first to last vertex line orientation (pitch angle) is no longer
        /// the minimal tolerance allowed.
        /// </summary>
        public float LowPitchTCProfileMaxPitch
        {
            get { return _lowPitchTCProfileMaxPitch; }
            set { _lowPitchTCProfileMaxPitch = value; }
        }
        private float _lowPitchTCProfileMaxPitch;

        /// <summary>
        /// Gets or sets the truss chord profile setting for the maximum height of a step
        /// within a Stepped BC Profile.  This is the maximum length of the vertical line 
        /// of the step that the vertical line can be shortened to if it is shorter than this setting.
        /// </summary>
        public float SteppedBCProfileMaxStepHeight
        {
            get { return _steppedBCProfileMaxStepHeight; }
            set { _steppedBCProfileMaxStepHeight = value; }
        }
        private float _steppedBCProfileMaxStepHeight;

        /// <summary>
        /// Gets or sets the truss chord profile setting for the minimum horizontal segment length used to determine
        /// whether a Stepped BC profile is Vaulted or not.  If the net length of the horizontal segment within
        /// a Stepped BC profile is less then this setting, then the Stepped BC profile would be a Vaulted profile.
        /// </summary>
        public float VaultedSteppedBCProfileMinHorizSegmentLength
        {
            get { return _vaultedSteppedBCProfileMinHorizSegmentLength; }
            set { _vaultedSteppedBCProfileMinHorizSegmentLength = value; }
        }
        private float _vaultedSteppedBCProfileMinHorizSegmentLength;

        /// <summary>
        /// Gets or sets the Wall Plate setting for a gap in which a wall plate end that is close to
        /// another wall plate end's vertex should make a connection to that vertex.
        /// </summary>
        public float WallPlateTouchingMaxEndIntersectionDistance
        {
            get { return _wallPlateTouchingMaxEndIntersectionDistance; }
            set { _wallPlateTouchingMaxEndIntersectionDistance = value; }
        }
        private float _wallPlateTouchingMaxEndIntersectionDistance;

        /// <summary>
        /// Gets or sets the truss chord profile setting for the maximum height of a step
        /// within a Stepped TC Profile.  This is the maximum length of the vertical line 
        /// of the step that the vertical line can be shortened to if it is shorter than this setting.
        /// </summary>
        public float SteppedTCProfileMaxStepHeight
        {
            get { return _steppedTCProfileMaxStepHeight; }
            set { _steppedTCProfileMaxStepHeight = value; }
        }
        private float _steppedTCProfileMaxStepHeight;

        /// <summary>
        /// Gets or sets the truss chord profile setting for the minimum horizontal segment length used to determine
        /// whether a Stepped TC profile is Modified or not.  If the net length of the horizontal segment within
        /// a Stepped TC profile is less then this setting, then the Stepped TC profile would be a Modified profile.
        /// </summary>
        public float SteppedTCProfileMinHorizSegmentLength
        {
            get { return _steppedTCProfileMinHorizSegmentLength; }
            set { _steppedTCProfileMinHorizSegmentLength = value; }
        }
        private float _steppedTCProfileMinHorizSegmentLength;

        #endregion Properties

        #region Static Methods

        /// <summary>
        /// Returns an <see cref="EntityTypeEditorSettings"/> from the provided XML string.
        /// </summary>
        /// <remarks>
        /// Note: Because the Stepped BC/TC Profile max and min changes don't exist in the original release,
        /// they must be specified as optional elements in this method.
        /// </remarks>
        internal static EntityTypeEditorSettings FromXML(string editorSettingsXML) // throws XmlException
        {
            EntityTypeEditorSettings editorSettings = null;

            if (String.IsNullOrWhiteSpace(editorSettingsXML))
            {
                throw new XmlException("Empty XML string.");
            }

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(editorSettingsXML);

            XmlElement settingsElement = xmlDocument.DocumentElement;

            // The return value is discarded. The call only checks that the root element carries
            // the settings header tag.
            XmlConversionHelper.ExtractXmlElementText(settingsElement, XmlTags.XmlSettingsHeader);

            editorSettings = new EntityTypeEditorSettings();
            // The casts assume that every child node is an element. A comment or whitespace node
            // between elements makes the cast throw.
            XmlElement childElement = (XmlElement)settingsElement.FirstChild;
            // Despite the name, this holds a signed int. A limit that fails to parse leaves the
            // field at 0 rather than throwing.
            int uintTextValue;

            if (Int32.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsEntityTypeNameLengthLimit), out uintTextValue))
            {
                editorSettings.EntityTypeNameLengthLimit = uintTextValue;
            }

            // Elements are read by position, so the four name limits must appear first and in this
            // exact order. The tag argument is what rejects an element that is out of place.
            childElement = (XmlElement)childElement.NextSibling;
            if (Int32.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsGroupNameLengthLimit), out uintTextValue))
            {
                editorSettings.GroupNameLengthLimit = uintTextValue;
            }

            childElement = (XmlElement)childElement.NextSibling;
            if (Int32.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsSubGroupNameLengthLimit), out uintTextValue))
            {
                editorSettings.SubGroupNameLengthLimit = uintTextValue;
            }

            childElement = (XmlElement)childElement.NextSibling;
            if (Int32.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsMemberTypeNameLengthLimit), out uintTextValue))
            {
                editorSettings.MemberTypeNameLengthLimit = uintTextValue;
            }

            // When childElement is null here, the document has only the four original limits, and
            // the defaults in the else branch are applied.
            childElement = (XmlElement)childElement.NextSibling;

            /// The following settings did not exist in original version of this enitity type settings
            /// therefore they are optional elements.  If not provided, the default settings are used.
            /// 
            float floatTextValue;
            if (childElement != null)
            {
                // float.TryParse uses the current culture, and so does ToXML. A file written under
                // a comma-decimal culture may fail to parse under another culture, and the value
                // then silently stays at 0.
                if (float.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsLowPitchTCProfileMaxPitch), out floatTextValue))
                {
                    editorSettings.LowPitchTCProfileMaxPitch = floatTextValue;
                }

                // After the first optional element is found, the next three must also be present.
                // The reader does not stop at a missing one, it moves straight on to the next
                // sibling.
                childElement = (XmlElement)childElement.NextSibling;
                if (float.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsSteppedBCProfileMaxStepHeight), out floatTextValue))
                {
                    editorSettings.SteppedBCProfileMaxStepHeight = floatTextValue;
                }

                childElement = (XmlElement)childElement.NextSibling;
                if (float.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsVaultedSteppedBCProfileMinHorizSegmentLength), out floatTextValue))
                {
                    editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength = floatTextValue;
                }

                childElement = (XmlElement)childElement.NextSibling;
                if (float.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsWallPlateTouchingMaxEndIntersectionDistance), out floatTextValue))
                {
                    editorSettings.WallPlateTouchingMaxEndIntersectionDistance = floatTextValue;
                }
            }
            else
            {
                // This default pitch is 5 in the same units as the saved pitch. The length
                // defaults are converted from the default length unit into internal units.
                editorSettings.LowPitchTCProfileMaxPitch = 5f;
                editorSettings.SteppedBCProfileMaxStepHeight = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(900f, default(LengthMeasurementUnit));
                editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(300f, default(LengthMeasurementUnit));
                editorSettings.WallPlateTouchingMaxEndIntersectionDistance = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(300f, default(LengthMeasurementUnit));
            }

            // The null-conditional operator keeps a document with only four elements from throwing
            // here, so the TC settings then take their defaults.
            childElement = (XmlElement) childElement?.NextSibling;
            if (childElement != null)
            {
                if (float.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsSteppedTCProfileMaxStepHeight), out floatTextValue))
                {
                    editorSettings.SteppedTCProfileMaxStepHeight = floatTextValue;
                }

                childElement = (XmlElement)childElement.NextSibling;
                if (float.TryParse(XmlConversionHelper.ExtractXmlElementText(childElement, XmlTags.XmlSettingsSteppedTCProfileMinHorizSegmentLength), out floatTextValue))
                {
                    editorSettings.SteppedTCProfileMinHorizSegmentLength = floatTextValue;
                }
            }
            else
            {
                // These TC defaults mirror the BC step height of 900 and the minimum segment
                // length of 300, both in the default length unit.
                editorSettings.SteppedTCProfileMaxStepHeight = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(900f, default(LengthMeasurementUnit));
                editorSettings.SteppedTCProfileMinHorizSegmentLength = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(300f, default(LengthMeasurementUnit));
            }
            
            // Any element after the ten known settings is rejected, so a newer file with extra
            // settings cannot be loaded by this reader.
            childElement = (XmlElement) childElement?.NextSibling;
            if (childElement != null)
            {
                throw new XmlException(String.Format("Unexpected additional XML element ('{0}').", childElement.Name));
            }

            return editorSettings;
        }

        /// <summary>
        /// Returns a string containing the serialized XML representation of the specified input
        /// <see cref="EntityTypeEditorSettings">EntityTypeEditorSettings</see>.
        /// </summary>
        internal static string ToXML(EntityTypeEditorSettings editorSettings)
        {
            // A null settings object serializes to an empty string, which FromXML rejects.
            if (editorSettings == null)
            {
                return String.Empty;
            }

            XmlDocument xmlDocument = new XmlDocument();

            XmlElement settingsElement = xmlDocument.CreateElement(XmlTags.XmlSettingsHeader);

            XmlElement uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsEntityTypeNameLengthLimit);
            XmlText uintTextNode = xmlDocument.CreateTextNode(editorSettings.EntityTypeNameLengthLimit.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsGroupNameLengthLimit);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.GroupNameLengthLimit.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsSubGroupNameLengthLimit);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.SubGroupNameLengthLimit.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsMemberTypeNameLengthLimit);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.MemberTypeNameLengthLimit.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            /// The following settings did not exist in original version of this enitity type settings
            /// therefore they are optional elements.  If not provided, the default settings are used.
            /// 
            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsLowPitchTCProfileMaxPitch);
            // ToString uses the current culture, which must match the culture in force when
            // FromXML parses the value.
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.LowPitchTCProfileMaxPitch.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsSteppedBCProfileMaxStepHeight);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.SteppedBCProfileMaxStepHeight.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsVaultedSteppedBCProfileMinHorizSegmentLength);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsWallPlateTouchingMaxEndIntersectionDistance);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.WallPlateTouchingMaxEndIntersectionDistance.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsSteppedTCProfileMaxStepHeight);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.SteppedTCProfileMaxStepHeight.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            uintElement = xmlDocument.CreateElement(XmlTags.XmlSettingsSteppedTCProfileMinHorizSegmentLength);
            uintTextNode = xmlDocument.CreateTextNode(editorSettings.SteppedTCProfileMinHorizSegmentLength.ToString());
            uintElement.AppendChild(uintTextNode);
            settingsElement.AppendChild(uintElement);

            xmlDocument.AppendChild(settingsElement);

            return xmlDocument.OuterXml;
        }
        #endregion

        /// <summary>
        /// This method creates a copy of the EntityTypeEditorSettings object.
        /// </summary>       
        public EntityTypeEditorSettings Copy()
        {
            // Every member is a value type, so this member-wise copy is fully independent of the
            // original.
            var editorSettings =  new EntityTypeEditorSettings()
            {
                EntityTypeNameLengthLimit = this.EntityTypeNameLengthLimit,
                GroupNameLengthLimit = this.GroupNameLengthLimit,
                SubGroupNameLengthLimit = this.SubGroupNameLengthLimit,
                MemberTypeNameLengthLimit = this.MemberTypeNameLengthLimit,
                LowPitchTCProfileMaxPitch = this.LowPitchTCProfileMaxPitch,
                SteppedBCProfileMaxStepHeight = this.SteppedBCProfileMaxStepHeight,
                VaultedSteppedBCProfileMinHorizSegmentLength = this.VaultedSteppedBCProfileMinHorizSegmentLength,
                WallPlateTouchingMaxEndIntersectionDistance = this.WallPlateTouchingMaxEndIntersectionDistance,
                SteppedTCProfileMaxStepHeight = this.SteppedTCProfileMaxStepHeight,
                SteppedTCProfileMinHorizSegmentLength = this.SteppedTCProfileMinHorizSegmentLength
            };

            return editorSettings;
        }
    }//....end of EntityTypeEditorSettings class
}
