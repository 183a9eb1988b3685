using System;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    public sealed partial class EntityKey
    {
        /// <summary>
        /// The key of a scheduled or schedulable entry's owner as the scheduling screens (part 183)
        /// build it for their edit permission checks: the id of the owner's business object
        /// metadata, its database id and its owner type (an enum of the administration entities,
        /// which this assembly cannot name; its name is the key's type name where no business
        /// object metadata has the id), with its unique id where known.
        /// </summary>
        public EntityKey(Guid businessObjectMetadataId, long id, Enum ownerType, Guid? uniqueId = null)
            : this(businessObjectMetadataId, id, uniqueId ?? Guid.Empty,
                BusinessEntities.Metadata.GetBusinessObjectMetadata(businessObjectMetadataId)?.Name ?? ownerType?.ToString() ?? string.Empty)
        {
        }
    }
}
