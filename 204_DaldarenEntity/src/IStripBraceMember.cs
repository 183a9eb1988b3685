/*
 * The contract for a wall strip brace member. It pairs a settable reference segment with strip,
 * elevation, local plan and bottom plate view polygons, and with display, material, type and
 * thickness data. It also covers masked drawing buffers, footprint primitives, the strip length,
 * the rebate cut count, and elevation drag-drop moves of the whole member or of one indexed point.
 */
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using System;

namespace Daldaren.Entity
{
    public interface IStripBraceMember : IEntity, IDisplayInWallCutList, ILooseMemberReporting, IManagementAttachable
    {
        LineSeg RefSegment { get; set; }
        PolygonN StripPolygon { get; }
        PolygonN ElevationViewPolygon { get; }
        PolygonN LocalPlanPolygon { get; }
        /// <summary>
        /// The obsolete error flag is true, so any use of this property fails to compile. Callers
        /// must use BottomPolygon with an explicit side or BottomPlateViewPolygon.
        /// </summary>
        [Obsolete("Use BottomPlateViewPoly or BottomPoly(BottomPlateViewSide) to ensure you are getting the polygon you need.", true)]
        PolygonN BottomPoly { get; }
        PolygonN BottomPolygon(BottomPlateViewSide perspective);
        PolygonN BottomPlateViewPolygon { get; }
        DisplayPropertiesBase StripMemberDisplayProps { get; }
        StripBracingProperties Properties { get; }
        MemberType MemberType { get; }
        float Thickness { get; }
        IMaterial StripMaterial { get; }
        string StripMaterialName { get; }
        DisplayPropertiesBase MemberDisplayProperties { get; set; }
        PrimitiveBuffer GetBottomPlateViewDrawingBuffer(Mask mask);
        IWoodWall ParentWall { get; }
        bool DragDropMoveElevationTransform(ITransform transform);
        bool DragDropMovePointElevationTransform(int pointIndex, ITransform transform);
        GroupPrimitive FootprintViewPrimitives { get; }
        float GetStripLength();
        int CountRebateMemberCuts();
    }
}
