using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wood wall member is checked for interference with the wall's other members (the
    /// detector, the auto-interference rules, the shear and subassembly components pass members to
    /// it), with its elevation regions and its component.
    /// </summary>
    public partial class WoodWallMember : IInternalWoodWallInterferenceMember
    {
        /// <summary>
        /// Where the member's left face stands across the wall, measured from the wall's primary face
        /// (as the external interference members measure: the left face is the nearer one unless the
        /// primary face is the right one).
        /// </summary>
        public float LeftSideLocation
        {
            get { return IsPrimarySideRight ? FarSideLocation : NearSideLocation; }
        }

        /// <summary>Where the member's right face stands across the wall, from the primary face.</summary>
        public float RightSideLocation
        {
            get { return IsPrimarySideRight ? NearSideLocation : FarSideLocation; }
        }

        IWoodWallComponent IInternalWoodWallInterferenceMember.ParentComponent
        {
            get { return ParentComponent; }
        }

        private bool IsPrimarySideRight
        {
            get { return ParentWall != null && ParentWall.PrimarySide == WallPrimarySide.Right; }
        }

        private float NearSideLocation
        {
            get { return LocalPlanPolygon[0].Y; }
        }

        private float FarSideLocation
        {
            get { return LocalPlanPolygon[2].Y; }
        }
    }
}
