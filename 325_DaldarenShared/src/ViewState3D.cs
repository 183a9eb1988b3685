using System;

// In Daldaren.Shared (not Graphics3D): part 020's section cut view reads it with only this
// namespace imported.
namespace Daldaren.Shared
{
    /// <summary>
    /// How a 3D view draws (a renderer reports the ones it supports; a view's saved state holds
    /// the ones in use; a bookmark keeps them as its ViewSubID).
    /// </summary>
    [Flags]
    public enum ViewState3D
    {
        None = 0,
        WireFrame = 1,
        Lighting = 2,
        Outlining = 4,
        OrthographicView = 8,
        Texturing = 16,
        /// <summary>How the faces are shaded: wire frame or lit (a bookmark's own choice).</summary>
        ShadingMask = WireFrame | Lighting,
        /// <summary>What is drawn on the faces: outlines and textures (a bookmark's own choice).</summary>
        SurfaceMask = Outlining | Texturing
    }
}
