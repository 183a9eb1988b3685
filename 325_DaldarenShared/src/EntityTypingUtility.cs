using System;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;

namespace Daldaren.Shared
{
    /// <summary>
    /// The suite's defined entity types, as the program and its exporters look them up: each call
    /// asks the entity type manager of the default data context.
    /// </summary>
    public static class EntityTypingUtility
    {
        /// <summary>
        /// The name of the defined entity type; empty when the id is not found.
        /// </summary>
        public static string GetEntityTypeName(Guid entityTypeId)
        {
            return EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeName(entityTypeId);
        }
    }
}
