using System;

using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Member
{
    /// <summary>
    /// Full framing-member contract; extends ISimpleMember with cutting, clipping, bevels,
    /// resizing, moving and the drawing output for each view.
    /// </summary>
    public interface IMember : ISimpleMember
    {
        Daldaren.Geometry.Vector3D GetElevationViewDirection();
        bool IsPoly4();
        bool IsEndClipped(FaceType faceType);
        bool IsClipped { get; }
        bool HasSkewedEnds { get; }
        /// <summary>
        /// Copies the plane cuts of origMember onto this member.
        /// </summary>
        void ApplyPlaneCutsFromAnotherMember(IMember origMember);
        float GetHeight();
        float GetDepth();

        Point3DArray GetAxis();
        float GreatestZ { get; }
        Polygon4 GetBoundingPlanPolygon();
        Plane3D GetFacePlane(FaceType ft);
        ContactSurfaceCollection ContactSurfaces(SurfaceTypes types);
        ArrayList ExtractTopBackPoints();
        ArrayList ExtractTopFrontPoints();
        ArrayList ExtractFacePoints(FaceType type);
        bool IsStartEndTopCut { get; }
        bool IsStartEndUnderCut { get; }
        bool IsEndEndTopCut { get; }
        bool IsEndEndUnderCut { get; }
        float EndCutHeelHeight { get; }
        float EndCutNotchHeight { get; }
        float EndCutNotchLength { get; }
        float StartCutHeelHeight { get; }
        float StartCutNotchHeight { get; }
        float StartCutNotchLength { get; }
        LineSeg3D RightTopSurfaceLine { get; }
        LineSeg3D LeftTopSurfaceLine { get; }
        LineSeg3D RightBottomSurfaceLine { get; }
        /// <summary>
        /// The ply argument selects one board of a multi-ply member.
        /// </summary>
        PolygonN GetPolygonNFromFace(FaceType faceType, int ply);       
        /// <summary>
        /// The common segment is returned through shared, and the bool tells whether one was found.
        /// </summary>
        bool GetTopSharedSegment(FaceType face, LineSeg leftSegment, LineSeg rightSegment, LineSeg refSeg, out LineSeg shared);
        /// <summary>
        /// Gives the planes of the current clips; GetClipPlaneIDs gives their IDs.
        /// </summary>
        List<Plane3D> GetClipPlanes();
        List<Guid> GetClipPlaneIDs();
        /// <summary>
        /// Looks up the clip by the ID passed to ClipToPlane and replaces its plane equation.
        /// </summary>
        void PlaneModified(Guid id, Plane3D planeEqn);
        /// <summary>
        /// Compares the cuts of this member with those of compareTo.
        /// </summary>
        bool CompareCuts(IMember compareTo);
        bool AddSingleBevelCutFace(LineEq trimLine, FaceType theFaceToBevel);
        bool DoubleBevel(LineEq trimLine1, LineEq trimLine2, FaceType theFaceToBevel);
        bool TrimExtendByDistance(float distance, FaceType theFace);
        /// <summary>
        /// Clips the given face to a plane tagged with planeID, so PlaneModified can later reapply
        /// it; a false return comes with errorMessageID set by reference.
        /// </summary>
        bool ClipToPlane(Plane3D thePlane, Guid planeID, float materialDepth, FaceType theFace, bool plumbStart, bool plumbEnd, ref Strings.ID errorMessageID);
        /// <summary>
        /// Same clip with an extra forceMemberCut flag; the overload above takes no such flag.
        /// </summary>
        bool ClipToPlane(Plane3D thePlane, Guid planeID, float materialDepth, FaceType theFace, bool plumbStart, bool plumbEnd, ref Strings.ID errorMessageID, bool forceMemberCut);        
        /// <summary>
        /// Removes the clip on one face only; the overload below takes no face.
        /// </summary>
        void RemoveClipToPlane(FaceType theFace);
        void RemoveClipToPlane();

        /// <summary>
        /// Changes the size and position of the Member
        /// </summary>
        /// <param name="theNewMaterial">Material that will fill this shape</param>
        /// <param name="inPlane">Center, Top, Bottom</param>
        /// <param name="ooPlane">Center, Back, Front</param>
        /// <param name="onEdge">Bool that indicates if the shape is to be made on edge</param>
        /// <param name="numPly"> number of ply in the board</param>
        /// <param name="shapeGrowth"> indicates if growth should happen from back or front </param>
        void ReMember(IMaterial theNewMaterial, InPlaneRefAxis inPlane, OoPlaneRefAxis ooPlane, bool onEdge, int numPly, ShapeGrowth shapeGrowth = ShapeGrowth.FromBack);

        void GetProjectionPrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask standardColorMask);
        void GetProjectionPrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask standardColorMask, Mask webMask,
                                     Mask flangeMask);

        /// <summary>
        /// Takes separate masks for front, back, web and flange, unlike the shorter overload
        /// further down that takes one colour mask.
        /// </summary>
        void GetElevationPrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask frontSideMask, Mask backSideMask, Mask webMask, Mask flangeMask, Point3D reflectPt);

        /// <summary>
        /// The cut outline is also handed back through poly.
        /// </summary>
        void GetCutReportPrimitives(GroupPrimitive gp, Mask mask, out PolygonN poly);

        /// <summary>
        /// Draws Hidden lines for request views
        /// </summary>
        /// <param name="gp">Group primitive holding the drawing primitives</param>
        /// <param name="material">the material of the shape</param>
        /// <param name="colorMask">color mask describing what color should be drawn</param>
        /// <param name="reflectPt">the point that needs to be reflected around and away</param>
        void GetElevationPrimitives(GroupPrimitive gp, IMaterial material, Mask colorMask, Point3D reflectPt);

        /// <summary>
        /// This method is used to pass a geometric transform to the ACE Member
        /// for a member to keep track of and to pass to member's ordering plan if
        /// fixup comes back with member to Release
        /// </summary>
        /// <param name="theTransformation">The geometric transform from a plate to a Member or "brute force" fixup move</param>
        /// <returns>True if no errors</returns>
        bool GeometricTransform(ITransform theTransformation);
        /// <summary>
        /// Moves by the three given distances along X, Y and Z.
        /// </summary>
        void Move(float distanceX, float distanceY, float distanceZ);

        /// <summary>
        /// Returns true if the member has been selected as a target of a plate graphic transform at some point in the design
        /// </summary>
        bool Fixup_HasGeometricTransform { get; }

        /// <summary>
        /// The bUndo flag selects which way the points are transformed.
        /// </summary>
        ArrayList RotateTranslate(ArrayList points, bool bUndo);

        IEnumerable<LineSeg> GetPlanViewWebSegments(IMaterial material);

        void GetPlanViewWebLinePrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask colorMask);

        void GetPlanViewShapePrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask colorMask, FPoint centerPoint, float angle);

        void GetProjectionHollowShapePrimitives(GroupPrimitive gp, IMaterial shapeMaterial, Mask switchMask, Mask colorMask,
                                                FPoint centerPoint, float angle);

        void GetProjectionHollowShapePrimitivesCylinder(GroupPrimitive gp, LineSeg3D centerReference, IMaterial shapeMaterial, Mask switchMask,
                                                        Mask colorMask);

        void GetPlanViewShapePrimitivesCylinder(GroupPrimitive gp, IMaterial shapeMaterial, Mask switchMask, Mask colorMask, FPoint centerPoint);

        /// <summary>
        /// Returns a new IMember rather than this instance.
        /// </summary>
        IMember CreateCopy();
    }
}
