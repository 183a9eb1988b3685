/*
 * Turns each row of a TypedDataReader into a ChangedEntity marked Modified, with caller delegates
 * building the entity and, in two overloads, giving the parent id and type. Each method reads
 * until Read returns false, leaving the reader consumed; an empty reader gives an empty list.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common
{
    public static class RefreshHelper
    {
        public static List<ChangedEntity> CreateChangedEntities(TypedDataReader reader, Func<TypedDataReader, BaseEntity> createEntity)
        {
            var changedEntities = new List<ChangedEntity>();

            while (reader.Read())
            {
                changedEntities.Add(new ChangedEntity(createEntity(reader), ChangedStatus.Modified));
            }
            return changedEntities;
        }

        public static List<ChangedEntity> CreateChangedEntities<TParent>(TypedDataReader reader, Func<TypedDataReader, Guid> getParentId, Func<TypedDataReader, BaseEntity> createEntity)
        {
            var changedEntities = new List<ChangedEntity>();

            while (reader.Read())
            {
                // The parent type comes from TParent and is the same for all rows, with an empty
                // string as the third constructor argument.
                changedEntities.Add(new ChangedEntity(typeof(TParent), getParentId(reader), string.Empty, createEntity(reader), ChangedStatus.Modified));
            }
            return changedEntities;
        }

        public static List<ChangedEntity> CreateChangedEntities(TypedDataReader reader, Func<TypedDataReader, Guid> getParentId, Func<TypedDataReader, Type> getParentType, Func<TypedDataReader, BaseEntity> createEntity)
        {
            var changedEntities = new List<ChangedEntity>();

            while (reader.Read())
            {
                // Here the parent type is read per row, and the third constructor argument is
                // true.
                changedEntities.Add(new ChangedEntity(getParentType(reader), getParentId(reader), true, createEntity(reader), ChangedStatus.Modified));
            }
            return changedEntities;
        }
    }
}
