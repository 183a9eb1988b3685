using LormeNix.EntityTypes;

namespace Daldaren.Shared
{
    public static partial class EntityTypingUtility
    {
        /// <summary>The organization's floor entity types (as RoofEntityTypes, for floors).</summary>
        public static EntityTypeCollection FloorEntityTypes
        {
            get { return Catalogue.GetDefinedEntityTypes(EntityTypeUsageCategory.Floor) ?? new EntityTypeCollection(); }
        }
    }
}
