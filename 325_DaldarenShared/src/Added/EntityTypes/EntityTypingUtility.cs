using System;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;

namespace Daldaren.Shared
{
    /// <summary>
    /// An entity's type ids checked against the entity type catalogue (the organization's
    /// defined and obsolete entity types).
    /// </summary>
    public static class EntityTypingUtility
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
        public static Guid FindSubGroupID(Guid groupID, Guid entityTypeID, out string subGroupName)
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
    }
}
