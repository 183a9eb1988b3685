using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.EntityTypes;

// The typing data of a placed truss or member, which no part holds: written from part 088, whose
// fill-gaps command takes a detail truss's entity type from it (to give the truss that type's
// materials) and whose outlooker and gable framing type their members by it (EntityTypingHelpers).
// It gives what the entity and its connections tell: the usage, the region, the support and
// material flags, the member kinds and the entities it rests on and carries.
namespace Daldaren.Entity
{
    public static class TrussTypeDataCreator
    {
        /// <summary>
        /// The entity type catalogue's truss typing data of the entity: its usage (the entity's own,
        /// else roof) and the region of that usage; whether it carries others (some connection of the
        /// typing data has it as supporter) and the material it carries by usage; a truss's member
        /// kinds (those its materials are chosen for); and for each connection of the typing data it
        /// is in, the kind of building part (roof, floor, wall) at the other end, among the entities
        /// it rests on or those it carries. The chord and chord plane data stay unset.
        /// </summary>
        public static ITrussTypeData CreateTrussTypeData(IStructural entity, IAutoTrussTypeData typingData)
        {
            ITrussTypeData data = (ITrussTypeData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeData");

            EntityTypeUsageCategory usage = UsageOf(entity);
            if (usage == EntityTypeUsageCategory.Unknown)
                usage = EntityTypeUsageCategory.Roof;
            data.Usage = usage;
            data.Region = RegionOf(usage);

            List<ITrussTypingConnection> connections = typingData == null || typingData.AllConnections == null
                ? new List<ITrussTypingConnection>()
                : typingData.AllConnections.Where(c => c != null).ToList();

            ITrussTypeBasicData basic = (ITrussTypeBasicData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeBasicData");
            basic.IsSupportEntity = connections.Any(c => ReferenceEquals(c.SupporterEntity, entity));
            basic.SupportsRoofMaterial = usage == EntityTypeUsageCategory.Roof;
            basic.SupportsFloorMaterial = usage == EntityTypeUsageCategory.Floor;
            data.BasicTrussTypeData = basic;

            ITruss truss = entity as ITruss;
            if (truss != null && truss.Properties != null && truss.Properties.TrussMemberMaterialProperties != null)
                data.MemberTypes = truss.Properties.TrussMemberMaterialProperties.ContainedMemberTypes.Distinct().ToList();

            data.SupportedEntityData = connections
                .Where(c => ReferenceEquals(c.SupportedEntity, entity) && c.SupporterEntity != null)
                .Select(c => ConnectionTo(c.SupporterEntity))
                .ToList();
            data.SupportingEntityData = connections
                .Where(c => ReferenceEquals(c.SupporterEntity, entity) && c.SupportedEntity != null)
                .Select(c => ConnectionTo(c.SupportedEntity))
                .ToList();
            return data;
        }

        private static EntityTypeUsageCategory UsageOf(IStructural entity)
        {
            IDynamicTypedEntity typed = entity as IDynamicTypedEntity;
            if (typed != null)
                return typed.ApplicationUsageCategory;
            if (entity is ICommonWall)
                return EntityTypeUsageCategory.Wall;
            return EntityTypeUsageCategory.Unknown;
        }

        /// <summary>
        /// The building region of a usage: floors and attics their own, every other usage the roof.
        /// </summary>
        private static EntityLocationRegion RegionOf(EntityTypeUsageCategory usage)
        {
            switch (usage)
            {
                case EntityTypeUsageCategory.Floor:
                    return EntityLocationRegion.Floor;
                case EntityTypeUsageCategory.Attic:
                    return EntityLocationRegion.Attic;
                default:
                    return EntityLocationRegion.Roof;
            }
        }

        /// <summary>
        /// A connection to the other entity, which tells of it the building part it belongs to.
        /// </summary>
        private static IEntityConnection ConnectionTo(IStructural other)
        {
            IEntityConnection connection = (IEntityConnection)EntityTypeManager.CreateDataObjectFromInterfaceName("IEntityConnection");
            ITrussTypeBasicData otherData = (ITrussTypeBasicData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeBasicData");
            EntityTypeUsageCategory usage = UsageOf(other);
            otherData.IsPartOfRoof = usage == EntityTypeUsageCategory.Roof || usage == EntityTypeUsageCategory.Truss;
            otherData.IsPartOfFloor = usage == EntityTypeUsageCategory.Floor;
            otherData.IsPartOfWall = usage == EntityTypeUsageCategory.Wall;
            connection.ConnectedEntity = otherData;
            return connection;
        }
    }
}
