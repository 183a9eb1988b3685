using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>The thinning forms the wall's components call on a wood wall member.</summary>
    public static class WoodWallMemberThinning
    {
        /// <summary>Thins the member as IWoodWallMember.Thin does, the member keeping the way its material is turned.</summary>
        public static void Thin(this IWoodWallMember member, bool adjustTouchingMembers, float thinDepth, float thinWidth,
            ThinDepthFixedSideType thinDepthFixedSide, ThinWidthFixedSideType thinWidthFixedSide, MaterialSelectionBase mat)
        {
            WallMemberProperties properties = ((IWallMember)member).Properties;
            member.Thin(adjustTouchingMembers, thinDepth, thinWidth, thinDepthFixedSide, thinWidthFixedSide, mat,
                properties == null ? OrientationModification.None : properties.MbrOrientationModification);
        }
    }
}
