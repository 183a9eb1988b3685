using System;
using LormeNix.EntityTypes;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the length rounding and labelling settings are asked for a wall part's material: the
    /// entity type of the wall the part belongs to (its member settings are kept per entity type),
    /// and the part's member kind within that type. Written from its callers (the header's and
    /// the outer stud's label lengths).
    /// </summary>
    internal static class MaterialData
    {
        /// <summary>The entity type of the part's wall; empty when it is in no wall or the wall has none.</summary>
        public static Guid GetEntityTypeID(IEntity entity)
        {
            WoodWall wall = entity as WoodWall ?? entity?.FindParent<WoodWall>();
            return wall != null ? wall.Properties.EntityTypeId : Guid.Empty;
        }

        /// <summary>
        /// The part's member kind: a header (or a header member) is the header, an upright member
        /// a stud, any other wall member a wall member.
        /// </summary>
        public static EntityTypeMember GetEntityTypeMember(IEntity entity)
        {
            if (entity is IHeader)
            {
                return EntityTypeMember.Header;
            }
            WoodWallMember member = entity as WoodWallMember;
            if (member == null)
            {
                return EntityTypeMember.None;
            }
            if (member.Type == Daldaren.Member.MemberType.Header)
            {
                return EntityTypeMember.Header;
            }
            return member.IsVertical ? EntityTypeMember.Stud : EntityTypeMember.WallMember;
        }
    }
}
