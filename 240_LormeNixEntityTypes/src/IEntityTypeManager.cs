/*
 * Declares the entity-type service that callers use to look up types, names, IDs, groups, member
 * types and images by ID, name, usage category or entity data. It also covers editing the defined
 * types and getting or setting them in bulk as strings. Many lookups come in pairs, where one
 * overload adds a usage category, a size flag or a results argument to the other.
 */
using LormeNix.EntityTypes.Editors;
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix.EntityTypes
{
  public interface IEntityTypeManager
  {
    bool EditDefinedEntityTypes();
    /// <summary>
    /// This overload takes the four setup views to use for editing, while the parameterless one
    /// takes none.
    /// </summary>
    bool EditDefinedEntityTypes(IEntityTypeTypesSetupView typesSetupView, IEntityTypeMembersSetupView membersSetupView, IEntityTypeGroupsSetupView groupsSetupView, IEntityTypeEditorSettingsSetupView editorSettingsSetupView);
    Guid FindCurrentEntityTypeID(Guid entityTypeId);
    /// <summary>
    /// Returns the matching ID and hands back the results through an out parameter, so a caller
    /// gets both from one call.
    /// </summary>
    Guid FindIdForLegacyTrussName(EntityTypeUsageCategory usage, string oldName, out EntityTypeResults newResults);
    Guid GetDefaultEntityTypeID(EntityTypeUsageCategory usage);
    EntityTypeMember GetDefaultMemberTypeForMember(EntityTypeUsageCategory usage, Guid entityTypeId, EntityTypeMember memberType);
    EntityTypeMember GetDefaultMemberTypeForMember(Guid entityTypeId, EntityTypeMember memberType);
    /// <summary>
    /// The four out strings come in the same order as the parameters of SetDefinedEntityTypeData,
    /// so the output of one lines up with the input of the other.
    /// </summary>
    void GetDefinedEntityTypeData(out string definedEntityTypesData, out string definedEntityTypeGroupsData, out string obsoleteEntityTypesData, out string obsoleteEntityTypeIDMapData);
    List<string> GetDefinedEntityTypeGroupNames();
    EntityTypeGroupCollection GetDefinedEntityTypeGroups();
    List<string> GetDefinedEntityTypeNames();
    List<string> GetDefinedEntityTypeNames(EntityTypeUsageCategory usage);
    EntityTypeCollection GetDefinedEntityTypes();
    EntityTypeCollection GetDefinedEntityTypes(EntityTypeUsageCategory usage);
    EntityType GetEntityType(EntityTypeUsageCategory usage, string name);
    EntityType GetEntityType(Guid entityTypeId);
    EntityType GetEntityType(IEntityTypeData data);
    /// <summary>
    /// With ref, the caller must assign results before the call and the method may overwrite it,
    /// unlike the out parameters elsewhere.
    /// </summary>
    EntityType GetEntityType(IEntityTypeData data, ref EntityTypeResults result);
    List<EntityTypeProperty> GetEntityTypeExcludedProperties(Guid entityTypeId);
    EntityTypeGroup GetEntityTypeGroup(Guid entityTypeGroupId);
    string GetEntityTypeGroupName(Guid entityTypeGroupId);
    Guid GetEntityTypeID(IEntityTypeData data);
    Guid GetEntityTypeID(IEntityTypeData data, ref EntityTypeResults result);
    List<Guid> GetEntityTypeIDsWithIncludedProperty(EntityTypeProperty propertyToFind);
    List<Guid> GetEntityTypeIDsWithIncludedProperty(EntityTypeProperty propertyToFind, EntityTypeUsageCategory usage);
    /// <summary>
    /// Each property setting pairs a property with a bool, and the returned IDs are an IList rather
    /// than the List that the included-property queries return.
    /// </summary>
    IList<Guid> GetEntityTypeIDsWithPropertySettings(IEnumerable<KeyValuePair<EntityTypeProperty, bool>> propertySettings);
    IList<Guid> GetEntityTypeIDsWithPropertySettings(IEnumerable<KeyValuePair<EntityTypeProperty, bool>> propertySettings, EntityTypeUsageCategory usage);
    MemoryStream GetEntityTypeImage(Guid entityTypeId);
    /// <summary>
    /// The largeSize flag picks an image size, while the single-argument overload takes no size.
    /// </summary>
    MemoryStream GetEntityTypeImage(Guid entityTypeId, bool largeSize);
    List<EntityTypeProperty> GetEntityTypeIncludedProperties(Guid entityTypeId);
    string GetEntityTypeName(Guid entityTypeId);
    string GetEntityTypeName(IEntityTypeData data);
    IEnumerable<string> GetEntityTypeNamesInSubGroup(Guid subGroupId);
    EntityTypeGroup GetLabelingGroup();
    EntityTypeGroup GetMaterialsGroup();
    MemoryStream GetMemberTypeImage(Guid entityTypeId, EntityTypeMember memberType);
    string GetMemberTypeName(Guid entityTypeId, EntityTypeMember memberType);
    EntityTypeMember GetMemberTypeToUse(Guid entityTypeId, EntityTypeMember memberType);
    EntityTypeGroup GetRoundingWastageGroup();
    Guid GetSpecialEntityTypeID(EntityTypeUsageCategory usage);
    /// <summary>
    /// The nullable Guid? return lets these report no sub-group ID without a sentinel value.
    /// </summary>
    Guid? GetSubGroupIDByEntityTypeID(Guid entityTypeID, EntityTypeGroup group);
    Guid? GetSubGroupIDByEntityTypeID(Guid entityTypeID, Guid entityTypeGroupID);
    List<EntityTypeMember> GetVisibleMemberTypesForEntityType(Guid entityTypeId);
    bool IsEntityTypeIDaSpecial(Guid entityTypeId);
    bool IsEntityTypeIDObsolete(Guid entityTypeId);
    void SetDefinedEntityTypeData(string definedEntityTypesData, string definedEntityTypeGroupsData, string obsoleteEntityTypesData, string obsoleteEntityTypeIDMapData);
    bool VerifyEntityTypeSupportPropertiesMatch(Guid entityTypeId, EntityTypeResults defaultResults, IEntityTypeData data);
  }
}
