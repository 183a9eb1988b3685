/*
 * Pairs an entity's database number with its Guid and turns the pair into the KeyValuePair form
 * the events carry.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public struct ContextKeys
    {
        public static ContextKeys Empty;

        public ContextKeys(long databaseId, Guid id)
        {
            DatabaseId = databaseId;
            Id = id;
        }

        public long DatabaseId { get; }
        public Guid Id { get; }

        public KeyValuePair<Guid, long> ToKeyValuePair()
        {
            // Note the order: the Guid becomes the key and the database number the value, which is
            // the reverse of the constructor's parameter order.
            return new KeyValuePair<Guid, long>(Id, DatabaseId);
        }
    }
}
