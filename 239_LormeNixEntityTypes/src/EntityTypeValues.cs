using System;

namespace LormeNix.EntityTypes
{
    #region Attributes

    /// <summary>
    /// An attribute used to denote the internal (unique) name to use when initializing a specific
    /// enumerated value item.  This the preferred method when determining equality.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Enum | System.AttributeTargets.Property |
        System.AttributeTargets.Field | System.AttributeTargets.Interface,
    AllowMultiple = false, Inherited = true)]
    sealed class NameTagAttribute : Attribute
    {
        /// <summary>Gets the internal name.</summary>
        public string Name { get { return _internalName; } }

        /// <summary>Initializes a new instance of the <see cref="NameTagAttribute" /> class.</summary>
        public NameTagAttribute(string intName)
        {
            // The name is stored as given, including null.
            _internalName = intName;
        }

        private string _internalName;
    }

    /// <summary>
    /// An attribute used to denote the EntityTypeUsageCategory entity type (UsageCategory) to use when defining 
    /// an EntityType member that is to be just associated with a specific EntityTypeUsageCategory EntityType (UsageCategory).
    /// This depicts a many-to-one relationship where many EntityTypeMemberOption items can be associated
    /// with a specific enumerated EntityTypeUsageCategory value item.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Field,
        AllowMultiple = true, Inherited = false)]
    sealed class PropertyUsageCategoryAttribute : Attribute
    {
        /// <summary>Gets the the <see cref="EntityTypeUsageCategory" /> entity type.</summary>
        public EntityTypeUsageCategory Usage { get { return _usage; } }

        /// <summary>Initializes a new instance of the <see cref="PropertyUsageCategoryAttribute" /> class.</summary>
        public PropertyUsageCategoryAttribute(EntityTypeUsageCategory usage)
        {
            _usage = usage;
        }

        private EntityTypeUsageCategory _usage;
    }

    /// <summary>
    /// An attribute used to specify the visibility property for a EntityTypeMemberOption enumerated value.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Field,
        AllowMultiple = false, Inherited = false)]
    sealed class PropertyVisibilityAttribute : Attribute
    {
        /// <summary>Gets the current <see cref="EntityTypeMemberOption" /> visible setting.</summary>
        public bool Visible { get { return _visible; } }
        /// <summary>
        /// This initializer is always overwritten by the constructor, so the value that counts is
        /// the constructor argument.
        /// </summary>
        private bool _visible = true;

        /// <summary>Initializes a new instance of the <see cref="PropertyVisibilityAttribute" /> class.</summary>
        public PropertyVisibilityAttribute(bool visible)
        {
            _visible = visible;
        }
    }

    /// <summary>An attribute used to specify group names.</summary>
    [AttributeUsage(System.AttributeTargets.Field,
        AllowMultiple = false, Inherited = false)]
    sealed class PropertyGroupNameAttribute : Attribute
    {
        /// <summary>Gets the current <see cref="EntityTypeCategoryName" /> group name.</summary>
        public string GroupName { get { return _groupName; } }

        /// <summary>Initializes a new instance of the <see cref="PropertyGroupNameAttribute" /> class.</summary>
        public PropertyGroupNameAttribute(string groupName)
        {
            _groupName = groupName;
        }

        private string _groupName;
    }

    #endregion

    /// <summary>Defined XML tags for the <see cref="EntityTypeCollection"/> class.</summary>
    class XmlTags
    {
        #region Constants
        /// <summary>
        /// These are mutable static fields, not const, so any code in the assembly can reassign a
        /// tag and change both reading and writing for every caller.
        /// </summary>
        internal static string XmlActiveIndicator = "Active";
        internal static string XmlObsoleteIndicator = "Obsolete";

        internal static string XmlTypeCollectionHeader = "DefinedTypes";
        /// <summary>
        /// Several of the collection headers reuse the attribute name "Count", and each is resolved
        /// only within its own element.
        /// </summary>
        internal static string XmlTypeCollectionCount = "Count";

        /// <summary>
        /// "Type" is used both as the type element name and as an attribute name on Property and
        /// Member elements, which is safe because one is an element and the other an attribute.
        /// </summary>
        internal static string XmlTypeHeader = "Type";
        internal static string XmlTypeID = "ID";
        internal static string XmlTypeName = "Name";
        internal static string XmlTypeUsageCat = "UsageCat";
        internal static string XmlTypeImageType = "ImageType";
        internal static string XmlTypeSpecialEntityOpt = "SpecialEntity";
        internal static string XmlTypeDefaultEntityOpt = "DefaultEntity";
        internal static string XmlTypePropertyUsageCollectionHeader = "Properties";
        internal static string XmlTypePropertyUsageCollectionCount = "Count";
        internal static string XmlTypePropertyUsageHeader = "Property";
        internal static string XmlTypePropertyUsagePropType = "Type";
        internal static string XmlTypePropertyUsagePropSetting = "Setting";
        internal static string XmlTypeMemberOptionCollectionHeader = "Members";
        internal static string XmlTypeMemberOptionCollectionCount = "Count";
        internal static string XmlTypeMemberOptionHeader = "Member";
        internal static string XmlTypeMemberOptionMemberType = "Type";
        internal static string XmlTypeMemberOptionMemberName = "Name";
        internal static string XmlTypeMemberOptionVisibleOpt = "Visible";
        internal static string XmlTypeMemberOptionSettingsType = "SettingsType";
        internal static string XmlTypeMemberOptionMaterialType = "MaterialType";
        internal static string XmlTypeMemberOptionMaterialCodes = "MaterialCodes";
        internal static string XmlTypeMemberOptionImageType = "ImageType";
        internal static string XmlTypeMemberOptionDefaultType = "DefaultType";

        /// <summary>
        /// Every collection header has a matching Count attribute, and readers check that attribute
        /// against the number of child elements they find.
        /// </summary>
        internal static string XmlGroupCollectionHeader = "DefinedGroups";
        internal static string XmlGroupCollectionCount = "Count";

        internal static string XmlGroupHeader = "Group";
        internal static string XmlGroupID = "ID";
        internal static string XmlGroupName = "Name";
        internal static string XmlGroupLabelingGroupOpt = "LabelingGroup";
        internal static string XmlGroupMaterialsGroupOpt = "MaterialsGroup";
        internal static string XmlGroupRoundingWastageGroupOpt = "RoundingWastageGroup";

        internal static string XmlSubGroupCollectionHeader = "SubGroups";
        internal static string XmlSubGroupCollectionCount = "Count";

        internal static string XmlSubGroupHeader = "SubGroup";
        internal static string XmlSubGroupID = "ID";
        internal static string XmlSubGroupName = "Name";
        internal static string XmlSubGroupUsageCat = "UsageCat";

        internal static string XmlIDMappingHeader = "IDMappings";
        internal static string XmlIDMappingCount = "Count";

        internal static string XmlIDMapHeader = "IDMap";
        internal static string XmlIDMapOldID = "OldID";
        internal static string XmlIDMapNewID = "NewID";

        internal static string XmlResultsCanEditType = "CanEditType";
        internal static string XmlResultsPropertyCollectionHeader = "PropertyResults";

        /// <summary>
        /// The settings child element names below are read in a fixed order by
        /// EntityTypeEditorSettings.FromXML. Changing the order in which they are written breaks
        /// reading, because the reader walks the elements by position, not by name.
        /// </summary>
        internal static string XmlSettingsHeader = "Settings";
        internal static string XmlSettingsEntityTypeNameLengthLimit = "EntityTypeNameLengthLimit";
        internal static string XmlSettingsGroupNameLengthLimit = "GroupNameLengthLimit";
        internal static string XmlSettingsSubGroupNameLengthLimit = "SubGroupNameLengthLimit";
        internal static string XmlSettingsMemberTypeNameLengthLimit = "MemberTypeNameLengthLimit";
        /// <summary>
        /// The six tags from here down may be absent from older settings documents, and the reader
        /// fills in default values for any that are missing.
        /// </summary>
        internal static string XmlSettingsLowPitchTCProfileMaxPitch = "LowPitchTCProfileMaxPitch";
        internal static string XmlSettingsSteppedBCProfileMaxStepHeight = "SteppedBCProfileMaxStepHeight";
        internal static string XmlSettingsVaultedSteppedBCProfileMinHorizSegmentLength = "VaultedSteppedBCProfileMinHorizSegmentLength";
        internal static string XmlSettingsWallPlateTouchingMaxEndIntersectionDistance = "WallPlateTouchingMaxEndIntersectionDistance";
        internal static string XmlSettingsSteppedTCProfileMaxStepHeight = "SteppedTCProfileMaxStepHeight";
        internal static string XmlSettingsSteppedTCProfileMinHorizSegmentLength = "SteppedTCProfileMinHorizSegmentLength";
        #endregion
    }

}
