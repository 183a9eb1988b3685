using System;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    public sealed partial class EntityKey
    {
        /// <summary>
        /// The key of a business object given with the id of its business object metadata, its
        /// database id and its kind as an enum value (the scheduling screens, part 183, key an entry's
        /// owner by its owner type); the kind's name is the type name, and no unique id is known.
        /// </summary>
        public EntityKey(Guid businessObjectMetadataId, long id, Enum entityType)
            : this(businessObjectMetadataId, id, Guid.Empty, entityType?.ToString() ?? string.Empty)
        {
        }
    }
}
