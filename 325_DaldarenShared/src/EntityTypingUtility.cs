using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;

namespace Daldaren.Shared
{
    /// <summary>
    /// An entity's type ids checked against the entity type catalogue (the organization's
    /// defined and obsolete entity types).
    /// </summary>
    public static partial class EntityTypingUtility
    {
        private static EntityTypeManager Catalogue
        {
            get { return EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext); }
        }

        /// <summary>
        /// The id as saved when the catalogue knows it (defined, or obsolete and mapped on);
        /// Guid.Empty for none or an id it does not know.
        /// </summary>
        public static Guid ValidateEntityTypeID(Guid entityTypeID)
        {
            if (entityTypeID == Guid.Empty)
                return Guid.Empty;
            EntityTypeManager catalogue = Catalogue;
            return catalogue.GetDefinedEntityTypes().Contains(entityTypeID) || catalogue.IsEntityTypeIDObsolete(entityTypeID) ? entityTypeID : Guid.Empty;
        }

        /// <summary>
        /// The current type the id stands for: itself when defined, the type that replaced it when
        /// obsolete; Guid.Empty when there is none.
        /// </summary>
        public static Guid FindLinkedCurrentEntityTypeID(Guid entityTypeID)
        {
            return entityTypeID == Guid.Empty ? Guid.Empty : Catalogue.FindCurrentEntityTypeID(entityTypeID);
        }

        /// <summary>
        /// The name of the defined entity type; empty when the id is not found.
        /// </summary>
        public static string GetEntityTypeName(Guid entityTypeId)
        {
            return Catalogue.GetEntityTypeName(entityTypeId);
        }

        /// <summary>
        /// The organization's groups of entity types (the detail and material settings' groups).
        /// </summary>
        public static EntityTypeGroupCollection GetDefinedEntityTypeGroups()
        {
            return Catalogue.GetDefinedEntityTypeGroups();
        }

        /// <summary>
        /// The sub-group of the group that holds the entity type (or is it), and its name;
        /// Guid.Empty and no name when the group or none of its sub-groups has it.
        /// </summary>
        public static Guid FindSubGroupID(this Guid groupID, Guid entityTypeID, out string subGroupName)
        {
            subGroupName = null;
            EntityTypeGroup group = GetDefinedEntityTypeGroups()?.Find(groupID);
            if (group == null)
                return Guid.Empty;
            foreach (EntityTypeSubGroup subGroup in group.SubGroups)
            {
                if (subGroup.ID == entityTypeID || subGroup.EntityTypeIDs.Contains(entityTypeID))
                {
                    subGroupName = subGroup.Name;
                    return subGroup.ID;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// The name the entity type gives one of its members.
        /// </summary>
        public static string GetEntityTypeMemberName(Guid entityTypeId, EntityTypeMember memberType)
        {
            return Catalogue.GetMemberTypeName(entityTypeId, memberType);
        }

        /// <summary>
        /// The name of the defined entity type; the saved name when the id is not found.
        /// </summary>
        public static string GetEntityTypeName(Guid entityTypeId, string savedName)
        {
            string name = GetEntityTypeName(entityTypeId);
            return string.IsNullOrEmpty(name) ? savedName ?? string.Empty : name;
        }

        /// <summary>The organization's roof entity types.</summary>
        public static EntityTypeCollection RoofEntityTypes
        {
            get { return Catalogue.GetDefinedEntityTypes(EntityTypeUsageCategory.Roof) ?? new EntityTypeCollection(); }
        }

        public static List<EntityTypeProperty> GetEntityTypeIncludedProperties(Guid entityTypeId)
        {
            return Catalogue.GetEntityTypeIncludedProperties(entityTypeId) ?? new List<EntityTypeProperty>();
        }

        /// <summary>The special roof type (the one a truss of no other type takes).</summary>
        public static Guid GetSpecialRoofEntityTypeID()
        {
            return Catalogue.GetSpecialEntityTypeID(EntityTypeUsageCategory.Roof);
        }

        /// <summary>The catalogue's special entity type of floors (the type a floor entity of no type of its own is labelled as).</summary>
        public static Guid GetSpecialFloorEntityTypeID()
        {
            return Catalogue.GetSpecialEntityTypeID(EntityTypeUsageCategory.Floor);
        }

        public static string GetSpecialEntityTypeName()
        {
            return GetEntityTypeName(GetSpecialRoofEntityTypeID());
        }

        /// <summary>The default roof type and its name.</summary>
        public static Guid GetDefaultRoofEntityTypeID(out string entityTypeName)
        {
            Guid id = Catalogue.GetDefaultEntityTypeID(EntityTypeUsageCategory.Roof);
            entityTypeName = GetEntityTypeName(id);
            return id;
        }

        /// <summary>The default roof type as a detail settings' identifier.</summary>
        public static DisplayProperties.EntityTypeIdentifier GetDefaultETIforRoofTrusses()
        {
            string name;
            Guid id = GetDefaultRoofEntityTypeID(out name);
            return new DisplayProperties.EntityTypeIdentifier(name, id, EntityTypeUsageCategory.Roof);
        }

        /// <summary>The type that replaced an obsolete id; any other id as it is.</summary>
        public static Guid FindCurrentEntityTypeIDIfObsolete(Guid entityTypeId)
        {
            return Catalogue.IsEntityTypeIDObsolete(entityTypeId) ? Catalogue.FindCurrentEntityTypeID(entityTypeId) : entityTypeId;
        }

        /// <summary>The entity type's member options; none for an unknown type.</summary>
        public static EntityTypeMemberOptionCollection GetEntityTypeMemberOptions(Guid entityTypeId)
        {
            EntityType entityType = Catalogue.GetEntityType(entityTypeId);
            return entityType != null ? entityType.MemberOptions : new EntityTypeMemberOptionCollection();
        }

        /// <summary>
        /// The members of the entity type that take their material from the given member (their
        /// material compatibility type), the member itself left out.
        /// </summary>
        public static List<EntityTypeMember> GetMaterialDependentMember(Guid entityTypeId, EntityTypeMember memberType)
        {
            return GetEntityTypeMemberOptions(entityTypeId).Where(o => o.Type != memberType && o.MaterialCompatibilityType == memberType).Select(o => o.Type).ToList();
        }

        /// <summary>
        /// The member whose settings the entity type's member uses; InvalidTypeMember when the
        /// type or the member is not there.
        /// </summary>
        public static EntityTypeMember GetEntityTypeMemberForSettings(Guid entityTypeId, EntityTypeMember memberType)
        {
            EntityTypeMemberOption option = GetEntityTypeMemberOptions(entityTypeId).Find(memberType);
            return option != null ? option.SettingsType : EntityTypeMember.InvalidTypeMember;
        }

        // The roof truss type names before entity types (the catalogue maps each to its type).
        private static readonly string[] LegacyTrussTypeNames = { "Common Truss", "Valley Truss", "Jack-Closed Truss", "Jack-Partial Truss", "Jack-Open Truss", "Hip Truss", "Special Truss" };

        public static string GetLegacyCommonTrussTypeName()
        {
            return LegacyTrussTypeNames[0];
        }

        /// <summary>
        /// The legacy truss type name whose entity type falls in the same sub-group of the group as
        /// the identifier's; empty when none does.
        /// </summary>
        public static string FindEquivalentLegacyTrussEndCutTypeName(Guid groupID, DisplayProperties.EntityTypeIdentifier identifier)
        {
            if (identifier == null)
                return string.Empty;
            string name;
            Guid subGroup = groupID.FindSubGroupID(identifier.EntityTypeID, out name);
            foreach (string legacyName in LegacyTrussTypeNames)
            {
                EntityTypeResults results;
                Guid id = Catalogue.FindIdForLegacyTrussName(EntityTypeUsageCategory.Roof, legacyName, out results);
                if (id != Guid.Empty && (id == identifier.EntityTypeID || (subGroup != Guid.Empty && groupID.FindSubGroupID(id, out name) == subGroup)))
                    return legacyName;
            }
            return string.Empty;
        }

        /// <summary>
        /// The floor entity type a legacy type name stands for, as the catalogue translates it; a
        /// girder keeps the girder type of that name where the catalogue has one.
        /// </summary>
        public static EntityType MapLegacyTypeToDefinedType(string legacyTypeName, bool girder)
        {
            EntityTypeResults results;
            EntityTypeManager catalogue = Catalogue;
            EntityType girderType = girder ? catalogue.GetEntityType(EntityTypeUsageCategory.Floor, legacyTypeName + " Girder") : null;
            return girderType ?? catalogue.GetEntityType(catalogue.FindIdForLegacyTrussName(EntityTypeUsageCategory.Floor, legacyTypeName, out results));
        }
    }
}
