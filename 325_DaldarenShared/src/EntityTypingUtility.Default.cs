using System;
using LormeNix.EntityTypes;

namespace Daldaren.Shared
{
    public static partial class EntityTypingUtility
    {
        /// <summary>
        /// The catalogue's default entity type for the usage (floor, roof, ...); the model
        /// extractor, part 185, gives it to trusses that carry no type.
        /// </summary>
        public static Guid GetDefaultEntityTypeID(EntityTypeUsageCategory usage)
        {
            return Catalogue.GetDefaultEntityTypeID(usage);
        }
    }
}
