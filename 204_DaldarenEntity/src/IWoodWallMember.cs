using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A framing member of a wood wall (stud, plate, block, header ply, ...): its outline and
    /// fabrication depth, the wall that holds it, and the trims the wall makes to it.
    /// </summary>
    public partial interface IWoodWallMember : IEntity, IWallMember
    {
        IInteractiveWoodWall ContainingWall { get; }

        WallMemberProperties Properties { get; set; }

        Daldaren.Member.MemberType Type { get; }

        float FabricationDepth { get; }

        PolygonN Poly { get; }

        /// <summary>The line through the member's middle, from its start to its end.</summary>
        LineSeg CenterSegment { get; }

        /// <summary>The heights of its outline's top and bottom (its sides and their lines are the
        /// wall member's).</summary>
        float TopHeight { get; }

        float BottomHeight { get; }

        /// <summary>The member's width in elevation, whether it is left loose, and whether it reaches the
        /// wall's primary face.</summary>
        float Width { get; }

        bool IsLooseMember { get; }

        bool TouchesPrimarySide { get; }

        bool TouchesSecondarySide { get; }

        /// <summary>The member in the wall's plan (y from the primary face to the secondary one).</summary>
        PolygonN LocalPlanPolygon { get; }

        /// <summary>Cuts the member's start (or its end) to the line.</summary>
        bool TrimToLine(LineEq line, bool trimStart);

        /// <summary>The member's outline as elevation regions.</summary>
        Region2DCollection Regions { get; }

        /// <summary>The member in the wall's bottom plate view, and its outline drawn there.</summary>
        PolygonN BottomPlateViewPolygon { get; }

        Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer GetBottomPlateViewDrawingBuffer(Daldaren.Shared.Mask mask);

        /// <summary>The component that holds the member, and the wall it stands in.</summary>
        WoodWallComponentEntity ParentComponent { get; }

        IWall ParentWall { get; }

        /// <summary>Moves the member along the wall.</summary>
        void ShiftHorizontally(float distance);

        bool ExtendToLine(LineEq intersectionLine, HitTestDetail.End end);

        bool Create(LineEq refLine, LineEq startLine, LineEq endLine, WallMemberProperties props);

        bool Create(LineEq refLine, LineEq startLineLeft, LineEq startLineRight, LineEq endLineLeft, LineEq endLineRight, WallMemberProperties props);

        bool Create(LineSeg inputSeg, CommonWallProperties.WallReferenceLine inputReference, LineEq startLine, LineEq endLine, WallMemberProperties props);

        /// <summary>Makes the member along the line, cut by its end lines, standing in the wall's plan
        /// where the given outline (in the wall's own plan frame) puts it.</summary>
        bool Create(LineEq refLine, LineEq startLine, LineEq endLine, PolygonN planPoly, WallMemberProperties props);

        bool TrimToPlane(Plane3D plane, bool trimStart);

        bool IntersectsPlane(Plane3D plane);

        int AssemblyGroupID { get; set; }

        bool VerticalMemberTouchesPlate(bool top);

        bool VerticalMemberTouchesPlate(bool top, ref IWoodWallMember plate);

        bool HorizontalMemberTouchesPlate(bool top, ref IWoodWallMember plate);

        void Thin(bool adjustTouchingMembers, float thinDepth, float thinWidth, ThinDepthFixedSideType thinDepthFixedSide, ThinWidthFixedSideType thinWidthFixedSide, MaterialSelectionBase mat, OrientationModification orientationModification);
    }
}
