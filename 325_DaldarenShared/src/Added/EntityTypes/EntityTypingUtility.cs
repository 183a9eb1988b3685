using System;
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
    }
}
