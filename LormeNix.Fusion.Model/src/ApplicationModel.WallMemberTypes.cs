using System;
using LormeNix.EntityTypes;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The wall member type of an entity type member, so that a wall panel's member is shown by its
    /// wall member alias (the member type name converter of the item screens).
    /// </summary>
    public sealed partial class ApplicationModel
    {
        /// <summary>
        /// The wall member type of the same name as the member (the sill and angled stud members,
        /// named the other way round in the two lists, are matched by meaning); null where the
        /// member is no wall member type.
        /// </summary>
        public static ComponentPieceWallMemberType? GetWallMemberType(EntityTypeMember member)
        {
            switch (member)
            {
                case EntityTypeMember.Angle45DegStud:
                    return ComponentPieceWallMemberType.AngledStud;
                case EntityTypeMember.SillCripple:
                    return ComponentPieceWallMemberType.CrippleSill;
                case EntityTypeMember.SillNailer:
                    return ComponentPieceWallMemberType.BottomNailerSill;
            }

            return Enum.TryParse(member.ToString(), out ComponentPieceWallMemberType wallMemberType) && Enum.IsDefined(typeof(ComponentPieceWallMemberType), wallMemberType)
                ? wallMemberType
                : (ComponentPieceWallMemberType?)null;
        }

        /// <summary>
        /// The loaded alias of the wall member type; empty where there is no wall member type or no alias.
        /// </summary>
        public static string GetWallMemberTypeAlias(ComponentPieceWallMemberType? memberType)
        {
            return memberType.HasValue ? GetWallMemberTypeAlias(memberType.Value) : string.Empty;
        }
    }
}
