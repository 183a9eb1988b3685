using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        /// <summary>
        /// A bottom plate packer as a wall member of the modeled wall (the packer component's
        /// modeled packers): under the packer's parent and with its id, of the packer material,
        /// its outline the packer's in the wall's elevation, its line along the wall through the
        /// packer's middle, set in from the wall's face by the packer's offset, as deep across the
        /// wall as the packer and as wide (in elevation) as it is thick.
        /// </summary>
        public WoodWallMember(BottomPlatePackerMember packer)
            : base(packer.Parent)
        {
            ID = packer.ID;
            Properties = WallMemberProperties.NewInstance(packer.MaterialSelector, MemberType.PlatePacker, MemberReduction.None, true,
                packer.OffsetIntoWall, OrientationModification.None, WallMemberProductionStyle.None, packer.DepthIntoWall, packer.Thickness);
            PolygonN outline = packer.ElevationViewPolygon;
            Poly = outline;
            float middle = (outline.Top() + outline.Bottom()) / 2f;
            CenterSegment = new LineSeg(new FPoint(outline.Left(), middle), new FPoint(outline.Right(), middle));
        }
    }
}
