using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Member 
{
    /// <summary>
    /// Base member contract for geometry extents, views and trimming; IMember adds the cutting and
    /// drawing operations.
    /// </summary>
    public interface ISimpleMember
    {
        ArrayList ExtractBackPoints();
        ArrayList ExtractFrontPoints();
        float SmallestX { get; }
        float GreatestX { get; }
        float GetWidth();
        float GetTopHeight();
        float GetBottomHeight();
        int GetPly();
        ContactSurfaceCollection ContactSurfaces();
        bool IntersectsPlane(Plane3D thePlane);
        ArrayList ExtractAllPoints();
        /// <summary>
        /// Sign picks which way along vDirection the member is seen.
        /// </summary>
        ArrayList View(ViewDirection vDirection, int Sign); 
        PrimitiveBuffer GetProjectionDrawingBuffer(GroupPrimitive gp, Mask mask);        
        float LongestLength();
        float Length(LineSeg3D refLine);
        /// <summary>
        /// Trims or extends only the given face until it meets the plane.
        /// </summary>
        bool TrimExtendToPlane(Plane3D thePlane, FaceType theFace);  
        
        /// <summary>
        /// Returns the X extents for a 3D Member
        /// </summary>
        /// <param name = "xMin " >Returns the minimum X Value</param>
        /// <param name = "xMax " >Returns the maximum X Value</param>
        void XExtents(out float xMin, out float xMax);

        /// <summary>
        /// Both lists hold one point collection per cut.
        /// </summary>
        List<PointCollection> StartCutPoints { get; }
        List<PointCollection> EndCutPoints { get; }
    }
}
